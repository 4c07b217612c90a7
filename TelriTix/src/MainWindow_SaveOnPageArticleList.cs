/*
 * Exports the articles placed on the scrap pages as a table of contents, in a format the user
 * picks in a save dialog. The click handler first scans scrapData.colOnScrapPageArticle to derive
 * two flags that every exporter receives. For the Excel, CSV, HWP and PDF choices it then builds a
 * de-duplicated list of parent articles; for PowerPoint, Word and ODT it dispatches by file
 * extension instead. Which of those last three appear in the dialog depends on which COM ProgIDs
 * are registered. Every failure, thrown or returned, ends in the same error message box, and
 * thrown ones are also written to the log.
 */
using System;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Ionic.Zip;

namespace TelriTix
{
    public partial class MainWindow
    {
        /// <summary>
        /// Nothing is saved unless the dialog returns true. An extension outside the handled ones
        /// or a saving type outside 1–3 leaves bSaveSuccessed false, which ends in the failure
        /// message.
        /// </summary>
        private void btnSaveOnPageArticleList_Click(object sender, RoutedEventArgs e)
        {
            // The action is logged before the empty check, so a click with nothing on the pages is
            // still recorded.
            Log4NetUtil.ActionLogWriteToFile("E-035-B-0012");

            // With no articles on the pages the handler returns silently, with no dialog and no
            // message.
            if (scrapData.colOnScrapPageArticle.Count == 0) return;

            // Taken once so the suggested file name carries the click's date in yyyy-MM-dd form.
            DateTime dateTime = DateTime.Now;

            INI iniSetting = new INI("Setting", ui.strID);

            // Read here only to preselect a radio button. It is read again after the dialog
            // closes, and that second value picks the Excel exporter.
            int nExcelSaveType = setting.nExcelSaveType;

            try
            {

                // The last used save folder is reused while it still exists. An empty setting or a
                // folder that no longer exists falls back to the desktop.
                string tmpFilePath = Properties.Settings.Default.LastFileSavePath;
                if (tmpFilePath == "")
                    tmpFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                else if (!System.IO.Directory.Exists(tmpFilePath))
                    tmpFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                WpfCustomFileDialog.SaveFileDialog<WpfCustomFileDialog.ExcelSaveOptionControl> sfd =
                new WpfCustomFileDialog.SaveFileDialog<WpfCustomFileDialog.ExcelSaveOptionControl>();

                bool bPowerPointInstalled = false;
                bool bWordInstalled = false;

                // Type.GetTypeFromProgID returns null when the ProgID is not registered, so this
                // detects the COM registration of each program, not whether it is running.
                Type powerpnt = Type.GetTypeFromProgID("PowerPoint.Application");
                Type word = Type.GetTypeFromProgID("Word.Application");

                if (powerpnt != null)
                {
                    bPowerPointInstalled = true;
                }
                if (word != null)
                {
                    bWordInstalled = true;
                }

                // The first four filter entries are the same in every branch, so FilterIndex 1 to
                // 4 always means xlsx, csv, hwp and pdf. Indices from 5 on shift with what is
                // installed: with both programs 5 is pptx, with Word alone 5 is docx. That is why
                // those choices are later resolved by extension instead of by index.
                if (bWordInstalled || bPowerPointInstalled)
                {
                    if (bWordInstalled && bPowerPointInstalled)
                    {
                        sfd.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv|HWP File (.hwp)|*.hwp|PDF File (.pdf)|*.pdf|PowerPoint 프레젠테이션 (.pptx)|*.pptx|Word 문서 (.docx)|*.docx|ODT 텍스트 문서 (.odt)|*.odt";
                    }
                    else if (bWordInstalled && !bPowerPointInstalled)
                    {
                        sfd.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv|HWP File (.hwp)|*.hwp|PDF File (.pdf)|*.pdf|Word 문서 (.docx)|*.docx|ODT 텍스트 문서 (.odt)|*.odt";
                    }
                    else if (!bWordInstalled)
                    {
                        if (bPowerPointInstalled)
                        {
                            sfd.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv|HWP File (.hwp)|*.hwp|PDF File (.pdf)|*.pdf|PowerPoint 프레젠테이션 (.pptx)|*.pptx";
                        }
                    }
                }
                else if (!bWordInstalled && !bPowerPointInstalled)
                {
                    sfd.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv|HWP File (.hwp)|*.hwp|PDF File (.pdf)|*.pdf";
                }


                // FileName here is the suggested name without extension; DefaultExt supplies .xlsx
                // when the user types none.
                sfd.FileName = "스크랩 목차_" + dateTime.ToString("yyyy-MM-dd");
                sfd.DefaultExt = ".xlsx";
                sfd.Title = "다른 이름으로 파일 저장";
                sfd.CheckPathExists = true;
                sfd.FileDlgStartLocation = WpfCustomFileDialog.AddonWindowLocation.Bottom;
                sfd.FileDlgDefaultViewMode = WpfCustomFileDialog.NativeMethods.FolderViewMode.Tiles;
                sfd.FileDlgOkCaption = "저장";
                sfd.InitialDirectory = tmpFilePath;
                sfd.FixedSize = false;
                // FilterIndex is 1-based, so 1 preselects the xlsx entry.
                sfd.FilterIndex = 1;

                WpfCustomFileDialog.ExcelSaveOptionControl addControl = new WpfCustomFileDialog.ExcelSaveOptionControl();
                // Stored saving types 1, 2 and 3 map to the table, custom and custom Excel format
                // radio buttons; any other value checks none of them.
                if (nExcelSaveType == 1)
                    addControl.rbSaveTable.IsChecked = true;
                else if (nExcelSaveType == 2)
                    addControl.rbCustom.IsChecked = true;
                else if (nExcelSaveType == 3)
                    addControl.rbSaveCustomExcelFormat.IsChecked = true;

                // ShowDialog returns a nullable bool, and only an explicit true continues. False
                // or null skips the whole export.
                Nullable<bool> btnOkClick = sfd.ShowDialog(this);

                if (btnOkClick == true)
                {
                    string strFileName = sfd.FileName;

                    bool bSaveSuccessed = false;

                    // Re-read so that the value in setting after the dialog closed chooses between
                    // the table, list and custom Excel exporters.
                    nExcelSaveType = setting.nExcelSaveType;

                    // When true, subtitle rows are kept in the list, and each one is also attached
                    // to its parent article's collection during the counting pass.
                    bool bSubArticleChecked = setting.bExcelIncludeSubArticle;

                    int nSkippedRows = 0;
                    bool bEvening = false;
                    bool bGapan = false;

                    // Scans once to set two flags that every exporter receives. Only paper
                    // articles are examined. bGapan (the exporters'
                    // gapan_exist) is set as soon as any serial has "01" at characters 10–11,
                    // and once it is set the evening check is no longer reached for later
                    // articles. Serials shorter than 12 characters would throw here, and the
                    // outer catch reports it as a save failure.
                    foreach (FennevelArticle tmpFennevelArticle in scrapData.colOnScrapPageArticle)
                    {
                        if (tmpFennevelArticle.ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                        {
                            // Characters 10–11 are the last two of the four-character media code
                            // read below, so an article that sets bGapan skips the evening lookup
                            // entirely.
                            if (!bGapan && tmpFennevelArticle.ParentArticle.strSerial.Substring(10, 2) == "01")
                            {
                                bGapan = true;
                            }
                            else if (!bEvening)
                            {
                                // 석간 코드 매체 예외처리
                                string tmpMediaCode = tmpFennevelArticle.ParentArticle.strSerial.Substring(8, 4);

                                // The media code maps to a media name and then to a kind string. A
                                // code missing from either dictionary throws KeyNotFoundException,
                                // which the outer catch turns into the failure message.
                                string tmpMediaName = MediaData.dicCodeMediaName[tmpMediaCode];

                                // Any paper article whose media kind contains the text 석간 sets
                                // bEvening, and nothing in the scan clears it again.
                                if (MediaData.dicMediaNameKind[tmpMediaName].IndexOf("석간") != -1)
                                {
                                    bEvening = true;
                                }
                            }
                        }
                    }

                    // Indices 1 to 4 are the fixed xlsx, csv, hwp and pdf entries; everything
                    // beyond them is chosen by the selected file's extension.
                    if (sfd.FilterIndex < 5)
                    {
                        DateTime dtDateTmp;
                        string dateTmpString = "";
                        string titleTmpString = "";
                        string medianameTmpString = "";

                        // This pass only counts skipped rows into nSkippedRows and, when sub-articles
                        // are included, attaches subtitle entries to their parent's collection.
                        // Consecutive rows with the same date, title and media name count as one
                        // entry, so only the first of a run is kept.
                        foreach (FennevelArticle fennevelArticle in scrapData.colOnScrapPageArticle)
                        {
                            if (!bSubArticleChecked)
                            {
                                if (fennevelArticle.IsHideInTable || fennevelArticle.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                                {
                                    nSkippedRows++;
                                }

                                else if (dateTmpString == fennevelArticle.date_table
                                    && titleTmpString == fennevelArticle.title_table
                                    && medianameTmpString == fennevelArticle.medianame_table)
                                {
                                    nSkippedRows++;
                                }
                                else
                                {
                                    dateTmpString = fennevelArticle.date_table;
                                    titleTmpString = fennevelArticle.title_table;
                                    medianameTmpString = fennevelArticle.medianame_table;
                                }
                            }
                            else
                            {
                                // Only in sub-article mode is a subtitle row appended to its
                                // parent's colFennevelArticle collection.
                                if (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                                {
                                    fennevelArticle.ParentArticle.colFennevelArticle.Add(fennevelArticle);
                                }

                                if (fennevelArticle.IsHideInTable)
                                {
                                    nSkippedRows++;
                                }
                                else if (dateTmpString == fennevelArticle.date_table
                                    && titleTmpString == fennevelArticle.title_table
                                    && medianameTmpString == fennevelArticle.medianame_table
                                    && fennevelArticle.ParentArticle.nArticleMode != ArticleMode.SubTitle)
                                {
                                    nSkippedRows++;
                                }
                                else
                                {
                                    dateTmpString = fennevelArticle.date_table;
                                    titleTmpString = fennevelArticle.title_table;
                                    medianameTmpString = fennevelArticle.medianame_table;
                                }
                            }
                        }

                        // Collects the ParentArticle of each row that survives the same filtering
                        // as the counting pass; only the list exporter (saving type 2 and the CSV
                        // entry) receives it. Example with sub-articles off: rows X, hidden H, X
                        // again with the same date, title and media name, then Y give X and Y. The
                        // hidden row never replaces the remembered values, so the second X still
                        // matches them.
                        System.Collections.Generic.List<Article> colArticles = new System.Collections.Generic.List<Article>();

                        // Reset so the second pass starts comparing from the same state as the
                        // first.
                        dateTmpString = "";
                        titleTmpString = "";
                        medianameTmpString = "";

                        foreach (FennevelArticle fennevelArticle in scrapData.colOnScrapPageArticle)
                        {
                            if (!bSubArticleChecked)
                            {
                                // With sub-articles off, hidden rows and subtitle rows are
                                // dropped. A row is kept only when at least one of its date, title
                                // and media name differs from the last kept row.
                                if (!fennevelArticle.IsHideInTable && fennevelArticle.ParentArticle.nArticleMode != ArticleMode.SubTitle
                                         && (dateTmpString != fennevelArticle.date_table
                                        || titleTmpString != fennevelArticle.title_table
                                        || medianameTmpString != fennevelArticle.medianame_table))
                                {
                                    colArticles.Add(fennevelArticle.ParentArticle);

                                    dateTmpString = fennevelArticle.date_table;
                                    titleTmpString = fennevelArticle.title_table;
                                    medianameTmpString = fennevelArticle.medianame_table;
                                }
                            }
                            else
                            {
                                if (!fennevelArticle.IsHideInTable)
                                {
                                    // A subtitle row is always kept, as the counting pass treats
                                    // it as a new entry even when it repeats the previous row.
                                    if (dateTmpString != fennevelArticle.date_table
                                        || titleTmpString != fennevelArticle.title_table
                                        || medianameTmpString != fennevelArticle.medianame_table
                                        || fennevelArticle.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                                    {
                                        colArticles.Add(fennevelArticle.ParentArticle);

                                        dateTmpString = fennevelArticle.date_table;
                                        titleTmpString = fennevelArticle.title_table;
                                        medianameTmpString = fennevelArticle.medianame_table;
                                    }
                                }
                            }
                        }

                        // CustomMessage is set before the format is chosen; only the xlsx and csv
                        // branches call into this instance.
                        ExcelExportUtil excelExport = new ExcelExportUtil(this);
                        excelExport.CustomMessage = "목차";


                        switch (sfd.FilterIndex)
                        {
                            case 1:

                                // The table and custom-format exporters take only the file name
                                // and the two flags. The list exporter also gets colArticles and
                                // the setting switches for URL in title and statistics. A saving
                                // type outside 1–3 leaves bSaveSuccessed false, so the failure
                                // message follows.
                                if (nExcelSaveType == 1)
                                    bSaveSuccessed = excelExport.OnPageArticleExportToExcel(strFileName, bEvening, bGapan);
                                else if (nExcelSaveType == 2)
                                    bSaveSuccessed = excelExport.ArticleListToExcelFileOnBackground_Added(
                                  colArticles, strFileName, setting.bOnlieArticleSaveExcelUrlInTitle,
                                  setting.bExcelIncludeStatistic, bEvening, bGapan);
                                else if (nExcelSaveType == 3)
                                    bSaveSuccessed = excelExport.OnPageArticleExportToCustomFormatExcel(strFileName, bEvening, bGapan);

                                break;

                            case 3:

                                // The wait cursor is set before the HWP export and cleared after
                                // each way through it.
                                Mouse.OverrideCursor = Cursors.Wait;

                                int userPageSize = 0;

                                // The default page width is mapped to a page size code: 971 gives
                                // 1, 1122 gives 2, and any other width gives 0.
                                if (scrapData.nDefaultPageSizeWidth == 971)
                                    userPageSize = 1;
                                else if (scrapData.nDefaultPageSizeWidth == 1122)
                                    userPageSize = 2;

                                bool bUseCustomHwpForm = false;
                                // The custom HWP form is used only when the user's customization
                                // text contains the marker SM5UserHwpTableEnable.
                                if (ui.strCutomizationInfo.IndexOf("SM5UserHwpTableEnable") != -1)
                                {
                                    bUseCustomHwpForm = true;
                                }

                                if (bUseCustomHwpForm == false)
                                {
                                    // The progress window is shown, owned by the main window, for
                                    // the duration of the synchronous HML save and closed right
                                    // after it.
                                    FileSaveWindow tmpFileSaveWindow = new FileSaveWindow(this, scrapData);
                                    tmpFileSaveWindow.Owner = this;
                                    tmpFileSaveWindow.Show();
                                    bSaveSuccessed = tmpFileSaveWindow.SaveArticleListAsHML(
                                        strFileName, userPageSize, bEvening, bGapan);
                                    tmpFileSaveWindow.Close();

                                    Mouse.OverrideCursor = null;
                                }
                                else
                                {
                                    Mouse.OverrideCursor = null;
                                    ExportTableToCustomFormatHWP expHwp = new ExportTableToCustomFormatHWP(this);
                                    // sfd.FileName is the same path as strFileName. When the
                                    // custom export returns false, the standard HML export runs on
                                    // the same path with the wait cursor back on, so the result
                                    // reflects that second attempt.
                                    bSaveSuccessed = expHwp.SaveArticleListAsCustomHML(sfd.FileName);

                                    if (!bSaveSuccessed)
                                    {
                                        Mouse.OverrideCursor = Cursors.Wait;
                                        FileSaveWindow tmpFileSaveWindow = new FileSaveWindow(this, scrapData);
                                        tmpFileSaveWindow.Owner = this;
                                        tmpFileSaveWindow.Show();
                                        bSaveSuccessed = tmpFileSaveWindow.SaveArticleListAsHML(
                                            strFileName, userPageSize, bEvening, bGapan);
                                        tmpFileSaveWindow.Close();
                                        Mouse.OverrideCursor = null;
                                    }
                                }
                                break;

                            case 2:

                                // The CSV entry uses the same list exporter as saving type 2,
                                // passing the .csv path the user chose.
                                bSaveSuccessed = excelExport.ArticleListToExcelFileOnBackground_Added(
                                 colArticles, strFileName, setting.bOnlieArticleSaveExcelUrlInTitle,
                                 setting.bExcelIncludeStatistic, bEvening, bGapan);

                                break;

                            case 4:

                                // For PDF the FileSaveWindow is only constructed to call
                                // SavePdfTable; unlike the HWP branch, it is not shown or closed
                                // here.
                                FileSaveWindow tmpFileSaveWindow4 = new FileSaveWindow(this, scrapData);
                                bSaveSuccessed = tmpFileSaveWindow4.SavePdfTable(strFileName, bEvening, bGapan);

                                break;


                        }
                        excelExport = null;

                    }
                    else
                    {
                        // Lower-casing lets an extension typed as .PPTX or .Docx still match. Any
                        // other extension falls through the switch with bSaveSuccessed still
                        // false.
                        string extName = Path.GetExtension(sfd.FileName).ToLower();

                        switch (extName)
                        {
                            case ".pptx":
                                // The user is asked only when PowerPoint is running. Yes kills the
                                // first process returned by name and carries on even if that kill
                                // throws; No leaves the handler without any message. With several
                                // PowerPoint processes, only one is killed.
                                if (System.Diagnostics.Process.GetProcessesByName("powerpnt").Length > 0)
                                {
                                    if (CustomMessageBox.Show("PowerPoint 프로그램이 실행되어 있는 경우 저장할 수 없습니다.\n현재 실행된 PowerPoint 프로그램을 강제로 종료하고 저장을 하시겠습니까?", Default.MESSAGEBOX_HEADER,
                                        MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.GetProcessesByName("powerpnt")[0].Kill();
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }

                                PPTExportUtil ppt = new PPTExportUtil(this, scrapData);
                                bSaveSuccessed = ppt.SavePPTTable(strFileName, bEvening, bGapan);

                                break;

                            case ".docx":
                                // Same prompt and kill logic as for PowerPoint, applied to
                                // processes named WINWORD.
                                if (System.Diagnostics.Process.GetProcessesByName("WINWORD").Length > 0)
                                {
                                    if (CustomMessageBox.Show("Word 프로그램이 실행되어 있는 경우 저장할 수 없습니다.\n현재 실행된 Word 프로그램을 강제로 종료하고 저장을 하시겠습니까?", Default.MESSAGEBOX_HEADER,
                                        MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.GetProcessesByName("WINWORD")[0].Kill();
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }

                                string wordType = "word";
                                WordExportUtil wordExport = new WordExportUtil(this, scrapData);
                                // WordExportUtil writes both .docx and .odt; the type string
                                // "word" or "odt" selects the format.
                                bSaveSuccessed = wordExport.SaveWordTable(strFileName, wordType, bEvening, bGapan);

                                break;

                            case ".odt":
                                // ODT output also goes through WordExportUtil, so a running Word
                                // blocks it the same way as .docx.
                                if (System.Diagnostics.Process.GetProcessesByName("WINWORD").Length > 0)
                                {
                                    if (CustomMessageBox.Show("Word 프로그램이 실행되어 있는 경우 저장할 수 없습니다.\n현재 실행된 Word 프로그램을 강제로 종료하고 저장을 하시겠습니까?", Default.MESSAGEBOX_HEADER,
                                        MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.GetProcessesByName("WINWORD")[0].Kill();
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }

                                string wordTypeOdt = "odt";
                                WordExportUtil wordOdt = new WordExportUtil(this, scrapData);
                                bSaveSuccessed = wordOdt.SaveWordTable(strFileName, wordTypeOdt, bEvening, bGapan);

                                break;

                        }

                    }

                    // Activate brings the main window forward before either result box is shown.
                    if (bSaveSuccessed)
                    {
                        Activate();
                        CustomMessageBox.Show("목차 저장 완료했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, true);
                    }
                    else
                    {
                        Activate();
                        CustomMessageBox.Show("목차 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception from the scan, the dialog or an exporter lands here, and the catch
                // does not rethrow.
                System.Diagnostics.Trace.WriteLine(ex.Message);

                // HResult is printed as eight hex digits, so -2147467259 becomes 80004005.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "btnSaveOnPageArticleList_Click() Error Mgs: "
                    + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                // TargetSite can be null, so the null-conditional keeps this log line from
                // throwing.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                Activate();
                CustomMessageBox.Show("목차 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }
    }
}
