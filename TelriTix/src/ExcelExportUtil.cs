/*
 * Exports news articles, scrapped-page articles and press releases to CSV or .xlsx files. Each CSV
 * path calls a Get...ColumnInfo method, which refills the shared lisColumnInfo. A Make...DataTable
 * method then turns the items into a DataTable of strings, and the table is written line by line
 * with commas. The .xlsx paths build a DevExpress Spreadsheet workbook in memory: one follows a
 * table template chosen through INI files, one follows a per-user CustomExcelFormat XML file, and
 * the list exports pick their columns from the window settings. The background entry points copy
 * their arguments into fields and start a shared BackgroundWorker, which calls
 * ArticleListToExcelFile with those fields; the completion handler then reports failure and clears
 * the stored list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// 기사, 보도자료 엑셀 저장 
    /// </summary>
    public class ExcelExportUtil
    {
        /// <summary>
        /// Owning window, stored by the constructor. Every export reaches the scrap data, settings,
        /// media tables, tree grid and busy indicator through it, and no method checks it for null
        /// before use.
        /// </summary>
        MainWindow window;
        /// <summary>
        /// Article list handed over by the background entry points, because the worker's DoWork
        /// handler takes no arguments. The completion handler clears this list and sets the field
        /// to null after every run, so it only holds data between a start call and the end of that
        /// run.
        /// </summary>
        private List<Article> listArticle;
        /// <summary>
        /// Target path stored for the background export. ArticleListToExcelFile later uses its
        /// extension to pick CSV or .xlsx, so the same field can lead to either format.
        /// </summary>
        private string strFilePath;
        /// <summary>
        /// Stored copy of the caller's urlInTitle flag. The worker passes it unchanged to
        /// ArticleListToExcelFile, and only the .xlsx list export makes use of it.
        /// </summary>
        private bool urlInTitle;
        /// <summary>
        /// Page-name selector for the .xlsx list export. Both background entry points overwrite it,
        /// false by default. ArticleListExportToExcel reads the field directly rather than taking a
        /// parameter, so a direct call uses whatever the last background call stored.
        /// </summary>
        private bool bIsSearchList;
        /// <summary>
        /// Stored copy of the caller's addStatistic flag. The worker forwards it as addStatistics,
        /// which decides whether the statistics sheet is added to the workbook.
        /// </summary>
        private bool addStatistic;
        /// <summary>
        /// Field value set only by ArticleListToExcelFileOnBackground_Added and forwarded by the
        /// worker. Because the object outlives each export, the value stays in place until that
        /// method is called again.
        /// </summary>
        private bool sukgan_exist;
        private bool gapan_exist;
        /// <summary>
        /// Optional column order for the .xlsx list export. It is replaced only when a background
        /// call passes a non-null list, so an order once given also applies to later calls that
        /// pass none. Null or empty selects the built-in default order.
        /// </summary>
        private List<string> listColumnOrder;
        /// <summary>
        /// Public and kept between calls. OnPageArticleExportToExcel assigns it only when a listed
        /// table's id equals the default table id, and the range check there rejects -1 or any
        /// position beyond the rebuilt table list.
        /// </summary>
        public int CurTableIndex = -1;

        /// <summary>
        /// Only stores the window. No column list, table list or worker handler is prepared until
        /// an export method runs.
        /// </summary>
        public ExcelExportUtil(MainWindow _window)
        {
            window = _window;
        }

        /// <summary>
        /// Table list rebuilt by OnPageArticleExportToExcel on each call. CurTableIndex is a
        /// 1-based position into it, and -1 means no table was chosen.
        /// </summary>
        private ObservableCollection<ContentsTable> colTable = new ObservableCollection<ContentsTable>();
        /// <summary>
        /// Shared column list, cleared and refilled by each Get...ColumnInfo method before the
        /// matching Make...DataTable call reads it.
        /// </summary>
        private List<ColumnHeader> lisColumnInfo = new List<ColumnHeader>();
        /// <summary>
        /// One worker for the whole lifetime of this object. Both background entry points attach
        /// handlers to it and start it, and the backgroundWorker property exposes it and can
        /// replace it.
        /// </summary>
        BackgroundWorker _backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Prefix for the failure message shown when a background save fails.
        /// </summary>
        public string CustomMessage = "선택기사";

        /// <summary>
        /// 출력대상 칼럼정보 확인하기
        /// </summary>
        private void GetFennevelArticleColumnInfo()
        {
            // Cleared first so columns from an earlier export never mix with this one. The callers
            // check Count right afterwards to decide whether any file can be written.
            lisColumnInfo.Clear();

            // Column settings come from the INI named "ExportOption", section ExcelOption, key
            // Columns. Entries are separated by '|', and each entry holds a display name, a data
            // key and an optional width, separated by '◆'.
            INI ini = new INI("ExportOption");
            string columns = ini.GetString("ExcelOption", "Columns");

            // An empty value means nothing was configured, so a built-in list is used instead.
            // This fallback has eight columns and starts with the page index column, which only
            // this scrapped-page reader offers.
            if (columns == "")
            {
                // Each entry reads name◆key◆width. For example "기사 제목◆title◆70" gives a column
                // shown as 기사 제목 that is filled from the title, with width 70. The keys must be
                // ones MakeDataTableFromOnPageArticle recognises.
                columns = "용지◆pageindex◆5|기사 제목◆title◆70|매체명◆media◆12|페이지◆paperpage◆9|카테고리◆category◆10|기자◆reporter◆17|발행일◆date◆12|URL◆articleurl◆70";
            }

            // RemoveEmptyEntries drops the blanks created by doubled or trailing '|', so "a◆b||"
            // yields a single entry instead of three.
            string[] cols = columns.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string col in cols)
            {
                // Split on '◆' without removing empty parts. An entry with one part, or with four
                // or more, matches neither branch below and is dropped without any message.
                string[] c = col.Split(new char[] { '◆' });
                if (c.Length == 2)      // 칼럼이름, 칼럼타입
                {
                    // Entries with an empty name or key are ignored. A two-part entry is accepted
                    // without a width, so its width keeps the ColumnHeader default.
                    if (c[0] != "" && c[1] != "")
                    {
                        ColumnHeader h = new ColumnHeader();
                        h.name = c[0];
                        h.data = c[1];
                        lisColumnInfo.Add(h);
                    }
                }
                else if (c.Length == 3) // 칼럼이름, 칼럼타입, 칼럼사이즈
                {
                    if (c[0] != "" && c[1] != "")
                    {
                        ColumnHeader h = new ColumnHeader();
                        h.name = c[0];
                        h.data = c[1];
                        // The width must be an integer. A non-numeric width makes int.Parse throw,
                        // and nothing in this method catches it.
                        h.width = int.Parse(c[2]);
                        lisColumnInfo.Add(h);
                    }
                }
            }
        }

        /// <summary>
        /// ++ 지면기사 관련 ++
        /// </summary>
        private DataTable MakeDataTableFromOnPageArticle()
        {
            // Declared outside the try so the catch can replace it with null. Callers therefore
            // receive either a complete table or null, never a partly filled one.
            DataTable dt = null;
            try
            {
                // Columns are added in lisColumnInfo order, named by display name, and each row
                // below adds its values in the same order. Two entries with the same display name
                // make Columns.Add throw, and the method then returns null.
                dt = new DataTable();
                foreach (ColumnHeader col in lisColumnInfo)
                    dt.Columns.Add(col.name);

                // Key of the last written row. It starts empty, so a first non-sub-title article
                // whose title, media and date are all empty strings counts as a repeat and is
                // skipped.
                string date = "";
                string title = "";
                string medianame = "";
                // Reads the window's current scrap list directly, so the table reflects the list
                // as it stands at the moment of the call.
                foreach (FennevelArticle da in window.scrapData.colOnScrapPageArticle)
                {
                    string readtitle = da.ParentArticle.strTitle;
                    string readmedianame = da.ParentArticle.strMediaData;
                    string readdate = da.ParentArticle.strMediaDate;

                    // A row is dropped when it is hidden or when it repeats the previous row's
                    // title, media and date. Sub-title entries pass in both cases, because the
                    // continue is reached only for other modes.
                    if (da.IsHideInTable || (readtitle == title && readmedianame == medianame && readdate == date))
                    {
                        if (da.ParentArticle.nArticleMode != ArticleMode.SubTitle)
                            continue;
                    }

                    // The key is updated only for rows that are written. A hidden or repeated
                    // article therefore never becomes the reference for the next comparison.
                    title = readtitle;
                    medianame = readmedianame;
                    date = readdate;

                    // One string per column in lisColumnInfo order, so every row carries exactly
                    // Columns.Count values.
                    List<string> lis = new List<string>();

                    foreach (ColumnHeader col in lisColumnInfo)
                    {
                        string s = "";
                        // Data keys without a match leave the cell empty, so an unknown key in the
                        // INI gives a blank column instead of an error.
                        if (col.data == "title") s = da.ParentArticle.strTitle;
                        else if (col.data == "pageindex") s = da.index;
                        else if (col.data == "paperpage") s = da.ParentArticle.strPageName;
                        else if (col.data == "category") s = da.ParentArticle.strCategory;
                        else if (col.data == "reporter") s = da.ParentArticle.strReporter;
                        else if (col.data == "date") s = da.ParentArticle.strMediaDate;
                        else if (col.data == "media") s = da.ParentArticle.strMediaData;
                        else if (col.data == "articleurl") s = da.ParentArticle.strOnlineArticleURL;

                        // Commas become the full-width "，" because the CSV writers join fields
                        // with plain commas and do no quoting.
                        s = s.Replace(",", "，");
                        lis.Add(s);
                    }

                    // Rows.Add takes an object array and maps its values to the columns by
                    // position. A string array is accepted for it, so the first value goes to the
                    // first column.
                    string[] arr = lis.ToArray();
                    dt.Rows.Add(arr);
                }
            }
            catch (Exception ex)
            {
                // Each catch block in this class follows the same logging layout: the message with
                // HResult as eight hex digits, then help link, source, stack trace and target
                // site, each on its own log line.
                Trace.WriteLine(ex.Message);
                string strMsg = "ExcelExportUtil.MakeDataTableFromOnPageArticle() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));

                // Drops the partly built table, so no caller can write half a file from it.
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Like GetFennevelArticleColumnInfo, but without "pageindex" in the default list. Each
        /// column must also appear in setting.strColumnsCSV to be kept.
        /// </summary>
        private void GetArticleColumnInfo()
        {
            // Shares lisColumnInfo with the other column readers, so it has to run immediately
            // before MakeDataTableFromArticleList reads the list.
            lisColumnInfo.Clear();

            // Same INI key as the scrapped-page reader, so one configured list serves both
            // exports. Only the built-in fallback differs.
            INI ini = new INI("ExportOption");
            string columns = ini.GetString("ExcelOption", "Columns");
            if (columns == "")
            {
                columns = "기사 제목◆title◆70|매체명◆media◆12|페이지◆paperpage◆9|카테고리◆category◆10|기자◆reporter◆17|발행일◆date◆12|URL◆articleurl◆70";
            }

            string[] cols = columns.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // strColumnsCSV holds the user's CSV column choices, separated by '|'. An empty
            // setting leaves colsCsv empty, which filters out every column, and the caller then
            // returns false.
            string[] colsCsv = window.setting.strColumnsCSV.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            // strColumnsCSV entries may be plain names or "x◆name" pairs. If any entry contains
            // '◆', every entry is reduced to its second part before the names are compared.
            var hascsv = colsCsv.Count(x => !x.IndexOf("◆").Equals(-1));
            // For example "a◆기사 제목|b◆매체명" becomes {"기사 제목", "매체명"}. These are compared with the
            // display names in the INI list, not with the data keys.
            if (!hascsv.Equals(0))
                colsCsv = colsCsv.Select(x => x.Split(new string[] { "◆" }, StringSplitOptions.None)[1]).ToArray();
            // The INI order, not the order of strColumnsCSV, decides the column order in the file.
            foreach (string col in cols)
            {
                string[] c = col.Split(new char[] { '◆' });
                if (c.Length == 2)      // 칼럼이름, 칼럼타입
                {
                    // Contains on a string array is an exact, case-sensitive comparison, so a
                    // display name must match character for character to be kept.
                    if ((c[0] != "") && (c[1] != "") && colsCsv.Contains(c[0]))
                    {
                        ColumnHeader h = new ColumnHeader();
                        h.name = c[0];
                        h.data = c[1];
                        lisColumnInfo.Add(h);
                    }
                }
                else if (c.Length == 3)  // 칼럼이름, 칼럼타입, 칼럼사이즈
                {
                    if (c[0] != "" && c[1] != "" && colsCsv.Contains(c[0]))
                    {
                        ColumnHeader h = new ColumnHeader();
                        h.name = c[0];
                        h.data = c[1];
                        // Same width parsing as the scrapped-page reader: a non-numeric width
                        // throws out of this method, because there is no catch here.
                        h.width = int.Parse(c[2]);
                        lisColumnInfo.Add(h);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an article list into CSV rows. Entries repeating the previous title, media and
        /// date are skipped, and only neighbouring repeats are detected. It returns null on any
        /// exception.
        /// </summary>
        private DataTable MakeDataTableFromArticleList(List<Article> listAr)
        {
            DataTable dt = null;
            try
            {
                // Same column layout as the scrapped-page table: display names as column names, in
                // lisColumnInfo order.
                dt = new DataTable();
                foreach (ColumnHeader col in lisColumnInfo)
                    dt.Columns.Add(col.name);

                string date = "";
                string title = "";
                string medianame = "";

                // With grouped export switched on in the tree grid, each article's SubArticle
                // children are inserted right after it. The caller's list object is not changed;
                // only the local parameter is rebound to the new list.
                if (window.ScrapListTreeViewGrid.scrapGroupToExcel == true)
                {
                    List<Article> Arr = new List<Article>();
                    foreach (Article ar in listAr)
                    {
                        Arr.Add(ar);
                        if (ar.SubArticle != null)
                        {
                            foreach (Article ar1 in ar.SubArticle)
                            {
                                Arr.Add(ar1);
                            }
                        }
                    }

                    listAr = Arr;
                }


                // Walks the expanded list when grouped export is on, so child articles pass
                // through the same repeat check as the top-level ones.
                foreach (Article ar in listAr)
                {
                    string readtitle = ar.strTitle;
                    string readmedianame = ar.strMediaData;
                    string readdate = ar.strMediaDate;
                    // A child whose title, media and date equal those of the row before it, often
                    // its parent, is skipped like any other neighbouring repeat.
                    if (readtitle == title && readmedianame == medianame && readdate == date) continue;

                    title = readtitle;
                    medianame = readmedianame;
                    date = readdate;

                    // One value per column is collected, whichever branch builds the row.
                    List<string> lis = new List<string>();
                    // A sub-title row puts its text in the first column and pads the rest with
                    // empty strings, so the row still has one value per column.
                    if (ar.nArticleMode == ArticleMode.SubTitle)
                    {
                        string s = ar.strTitle;
                        s = s.Replace(",", ", ");
                        lis.Add(s);
                        // Pads with Count - 1 empty strings after the title. With three columns
                        // the row becomes [title, "", ""].
                        for (int i = 0; i < lisColumnInfo.Count - 1; i++)
                        {
                            lis.Add("");
                        }
                    }
                    else
                    {
                        foreach (ColumnHeader col in lisColumnInfo)
                        {
                            string s = "";
                            if (col.data == "title")
                            {
                                // When grouped export is on, child articles are marked with a
                                // "[관련기사]" prefix on the title.
                                if (ar.TopArticle != null && window.ScrapListTreeViewGrid.scrapGroupToExcel == true)
                                {
                                    s = "[관련기사] " + ar.strTitle;
                                }
                                else
                                {
                                    s = ar.strTitle;
                                }
                            }
                            else if (col.data == "paperpage") s = ar.strPageName;
                            else if (col.data == "category") s = ar.strCategory;
                            else if (col.data == "reporter") s = ar.strReporter;
                            else if (col.data == "date") s = ar.strMediaDate.Substring(0, 10);
                            else if (col.data == "media") s = ar.strMediaData;
                            else if (col.data == "articleurl") s = ar.strOnlineArticleURL;

                            // The date column above keeps only Substring(0, 10), so "2020-01-05
                            // 13:40" becomes "2020-01-05". A date shorter than ten characters
                            // makes Substring throw, and the whole table becomes null.
                            s = s.Replace(",", "，");
                            lis.Add(s);
                        }
                    }


                    // Both branches add exactly one value per column, so Rows.Add always receives
                    // a full row.
                    string[] arr = lis.ToArray();
                    dt.Rows.Add(arr);
                }
            }
            catch (Exception ex)
            {
                // Same logging layout as the scrapped-page table. The null result then surfaces in
                // the CSV writer as a false return.
                Trace.WriteLine(ex.Message);
                string strMsg = "ExcelExportUtil.MakeDataTableFromArticleList() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                dt = null;
            }
            return dt;
        }
        #region << 보도자료 관련 >>

        /// <summary>
        /// Press-release columns are fixed in code. Unlike the article columns, they are not read
        /// from the INI.
        /// </summary>
        private void GetPressReleaseColumnInfo()
        {
            // Clears the shared list, then fills it with the fixed press-release columns.
            lisColumnInfo.Clear();

            // Seven fixed entries in name◆key◆width form. The keys must match those that
            // MakeDataTableFromPressReleaseList reads, otherwise the column stays blank.
            string columns = "구분◆category◆8" + "|" +
                             "보도자료 제목◆title◆70" + "|" +
                             "발행일◆date◆12" + "|" +
                             "엠바고◆embargo◆12" + "|" +
                             "작성부서◆department◆12" + "|" +
                             "작성자◆writer◆12" + "|" +
                             "링크◆url◆70" + "";

            string[] cols = columns.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string col in cols)
            {
                string[] c = col.Split(new char[] { '◆' });
                // Only three-part entries are accepted here, which all seven built-in entries are,
                // so every column carries a width.
                if ((c.Length == 3) && (c[0] != "") && (c[1] != ""))
                {
                    ColumnHeader h = new ColumnHeader();
                    h.name = c[0];
                    h.data = c[1];
                    h.width = int.Parse(c[2]);
                    lisColumnInfo.Add(h);
                }
            }
        }

        /// <summary>
        /// One row per press release with no de-duplication. Commas are replaced the same way as
        /// for articles. It returns null on any exception.
        /// </summary>
        private DataTable MakeDataTableFromPressReleaseList(List<PressRelease> _list)
        {
            DataTable dt = null;
            try
            {
                // Same layout rule as the article tables: display names as column names, and
                // values added in lisColumnInfo order.
                dt = new DataTable();
                foreach (ColumnHeader col in lisColumnInfo)
                    dt.Columns.Add(col.name);

                // An empty list gives a table with columns but no rows, so the CSV then holds only
                // the header line.
                foreach (PressRelease pr in _list)
                {
                    List<string> lis = new List<string>();

                    foreach (ColumnHeader col in lisColumnInfo)
                    {
                        string s = "";
                        if (col.data == "title") s = pr.Title;
                        else if (col.data == "category") s = pr.CategoryName;
                        else if (col.data == "date") s = pr.PubDate;
                        else if (col.data == "embargo") s = pr.Embargo;
                        else if (col.data == "department") s = pr.Department;
                        else if (col.data == "writer") s = pr.Writer;
                        else if (col.data == "url") s = pr.OutLink;

                        // If a property read above is null, Replace throws NullReferenceException,
                        // and the catch turns the whole result into null.
                        s = s.Replace(",", "，");
                        lis.Add(s);
                    }

                    string[] arr = lis.ToArray();
                    dt.Rows.Add(arr);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                string strMsg = "ExcelExportUtil.MakeDataTableFromPressReleaseList() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                dt = null;
            }

            return dt;
        }

        #endregion

        /// <summary>
        /// Writes the scrapped-page articles as CSV using the "ExportOption" column list. It
        /// returns false when no column is configured or anything fails. The header line uses
        /// column display names.
        /// </summary>
        public bool OnPageArticleSaveToCSVFile(string strFilePath)
        {
            // Refills lisColumnInfo from the INI. The default list here includes the page index
            // column, and an empty result means no file is created.
            GetFennevelArticleColumnInfo();
            if (lisColumnInfo.Count == 0) return false;

            try
            {
                // dt is null when building failed. Reading dt.Columns below then throws, and the
                // catch returns false instead of writing a file.
                DataTable dt = MakeDataTableFromOnPageArticle();

                Encoding utf8 = Encoding.UTF8;
                // UTF-8 with a byte-order mark. An existing file is overwritten.
                StreamWriter sw = new StreamWriter(strFilePath, false, utf8);

                // Header line: one display name per column, separated by commas, with no comma
                // after the last.
                int ColNum = dt.Columns.Count;
                for (int i = 0; i < ColNum; i++)
                {
                    sw.Write(dt.Columns[i]);
                    if (i < ColNum - 1)
                        sw.Write(",");
                }
                sw.Write(sw.NewLine);
                // Each data line writes ColNum fields. A DBNull cell becomes an empty field, so
                // the number of commas per line stays the same.
                foreach (DataRow row in dt.Rows)
                {
                    for (int i = 0; i < ColNum; i++)
                    {
                        if (!Convert.IsDBNull(row[i]))
                            sw.Write(row[i].ToString());
                        if (i < ColNum - 1)
                            sw.Write(",");
                    }
                    sw.Write(sw.NewLine);
                }

                // Close flushes the buffered text and releases the file, and only after it does
                // the method report true.
                sw.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Logged with the usual layout. The method returns false and does not rethrow.
                Trace.WriteLine(ex.Message);
                string strMsg = "ExcelExportUtil.OnPageArticleSaveToCSVFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));

                return false;
            }
        }

        /// <summary>
        /// Converts a 0-based column index to Excel column letters: 0 → "A", 25 → "Z", 26 → "AA",
        /// 27 → "AB", 701 → "ZZ", 702 → "AAA". The remainder gives the last letter. (num / 26) - 1
        /// is the index of the prefix, and -1 means there is none.
        /// </summary>
        public string DecToAlphabet(int num)
        {
            // The remainder gives the last letter. For example num = 53 gives rest = 1, which is
            // 'B'.
            int rest = num % 26;

            // A one-byte buffer holding the ASCII code of 'A', which the remainder then shifts to
            // the right letter.
            byte[] b = System.Text.Encoding.ASCII.GetBytes("A");
            // Adds the remainder to the ASCII code of 'A'. rest is 0..25 for non-negative num, so
            // the result stays between 'A' and 'Z'.
            b[0] += (byte)rest;
            string letters = System.Text.Encoding.ASCII.GetString(b);

            // For 53, (53 / 26) - 1 = 1, so the prefix is DecToAlphabet(1) = "B" and the result is
            // "BB".
            num = (num / 26) - 1;
            // The recursion ends once the prefix index drops to -1, which happens for every input
            // below 26.
            if (num > -1)
            {
                // Prefix letters are inserted in front, so higher-order letters come first, as in
                // Excel column names.
                letters = letters.Insert(0, DecToAlphabet(num));
            }
            return letters;
        }

        /// <summary>
        /// Builds the scrapped-page .xlsx from the default table template. Template tables come
        /// first, then the user's own tables. CurTableIndex is 1-based across both lists, so with 3
        /// template tables, user table 2 gives index 5. The method returns false if the chosen
        /// table has no column headers. Layout and save errors are logged and rethrown.
        /// </summary>
        public bool OnPageArticleExportToExcel(string filepath, bool sukgan_exist, bool gapan_exist)
        {
            // Stays false on every early return. It is set to true only after the workbook has
            // been saved.
            bool bRet = false;

            // The table list is rebuilt from the INI files on every call, so template order and
            // user tables reflect the current settings.
            colTable.Clear();
            // Template tables are read from Table\[Template]\Table and the user's own from
            // Table\<user id>\Table. Count in section Table gives how many numbered sections to
            // read, and 0 if the key is missing.
            INI iniTable = new INI(@"Table" + @"\" + "[Template]" + @"\" + "Table");
            int nTableCount = iniTable.GetInteger("Table", "Count", 0);

            INI iniTable_user = new INI(@"Table" + @"\" + window.ui.strID + @"\" + "Table");
            int nTableCount_user = iniTable_user.GetInteger("Table", "Count", 0);

            // The user INI names the default table by id. That id may belong to a template table
            // or to one of the user's own tables.
            string strTableIDDefault = iniTable_user.GetString("Table", "Default");

            //표 기본설정
            #region 기본 표(피드백 제외된 표에 대해서는 기본표로 돌려진다.)
            for (int i = 1; i <= nTableCount; ++i)
            {
                // Sections are named Table01, Table02 and so on, built from i formatted with at
                // least two digits.
                string strTableName = iniTable.GetString("Table" + i.ToString("D2"), "Name");
                string strTableID = iniTable.GetString("Table" + i.ToString("D2"), "TableID");

                // Entries with an empty name or id are not added to colTable.
                if (strTableName == "" || strTableID == "")
                    continue;

                // Each listed table gets its own ContentsTable, and IsUserMakeTable false marks it
                // as coming from the template folder.
                ContentsTable ct = new ContentsTable(window, strTableID, strTableName);
                ct.IsUserMakeTable = false;
                colTable.Add(ct);

                // When the user has no default stored yet, the first template table becomes the
                // default and is written back to the user INI.
                if (strTableIDDefault == "" && i == 1)
                {
                    strTableIDDefault = strTableID;
                    iniTable_user.SetString("Table", "Default", strTableIDDefault);
                }

                if (strTableIDDefault == strTableID)
                {
                    CurTableIndex = i;
                    ct.IsDefaultTable = true;
                    // Only the default table loads its layout file, and its colHeader is what the
                    // export reads below. The other tables are only listed.
                    ct.LoadTableFile(!ct.IsUserMakeTable, false);
                }
            }
            #endregion

            #region 사용자 표
            // User tables are numbered after the template tables, which is why CurTableIndex adds
            // nTableCount below.
            for (int i = 1; i <= nTableCount_user; ++i)
            {
                string strTableName = iniTable_user.GetString("Table" + i.ToString("D2"), "Name");
                string strTableID = iniTable_user.GetString("Table" + i.ToString("D2"), "TableID");

                if (strTableName == "" || strTableID == "")
                    continue;

                ContentsTable ct = new ContentsTable(window, strTableID, strTableName);
                ct.IsUserMakeTable = true;
                colTable.Add(ct);

                if (strTableIDDefault == strTableID)
                {
                    CurTableIndex = i + nTableCount;
                    ct.IsDefaultTable = true;
                    // For a user table !IsUserMakeTable is false, so LoadTableFile receives false
                    // as its first argument, while template tables pass true.
                    ct.LoadTableFile(!ct.IsUserMakeTable, false);
                }
            }
            #endregion

            // If no table matched the default id, CurTableIndex keeps its earlier value, -1 on
            // first use. An index outside the table list ends the export here with false.
            if (CurTableIndex < 1 || CurTableIndex > colTable.Count || colTable[CurTableIndex - 1].colHeader.Count == 0)
                return bRet;
            try
            {
                // The workbook is built fully in memory. Nothing touches the target path until the
                // delete and SaveDocument at the end.
                DevExpress.Spreadsheet.Workbook book = new DevExpress.Spreadsheet.Workbook();
                DevExpress.Spreadsheet.Worksheet sheet = book.Worksheets[0];
                // Default width of 18 characters for columns without their own width.
                // AutoFitColumns at the end resizes the columns that hold data.
                sheet.DefaultColumnWidthInCharacters = 18;

                // The chosen table. Its colHeader, colArticleCell and style properties drive every
                // part of the sheet layout below.
                ContentsTable ctTmp = colTable[CurTableIndex - 1];
                #region << 표적용 >>
                // With no scrapped articles, the sheet only receives the timestamp message in the
                // else branch.
                if (window.scrapData.colOnScrapPageArticle.Count > 0)
                {
                    if (ctTmp == null)
                    {
                        return bRet;
                    }
                    if (ctTmp.colHeader == null)
                    {
                        return bRet;
                    }

                    // Key of the last kept entry for the first pass.
                    string date = "";
                    string title = "";
                    string medianame = "";

                    ObservableCollection<FennevelArticle> colFennevelArticleInsertSubTitle = new ObservableCollection<FennevelArticle>();
                    // Builds the row list: every sub-title entry plus each visible article that
                    // differs from the previous one in date, title or media. A sub-title entry
                    // also becomes the new comparison key.
                    foreach (FennevelArticle da in window.scrapData.colOnScrapPageArticle)
                    {
                        if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                        {
                            colFennevelArticleInsertSubTitle.Add(da);
                            date = da.date_table;
                            title = da.title_table;
                            medianame = da.medianame_table;
                        }
                        else
                        {
                            if (da.IsHideInTable)
                                continue;

                            if (date != da.date_table || title != da.title_table || medianame != da.medianame_table)
                            {
                                colFennevelArticleInsertSubTitle.Add(da);
                                date = da.date_table;
                                title = da.title_table;
                                medianame = da.medianame_table;
                            }
                        }

                    }

                    ObservableCollection<ContentsTableSubTitle> colContentsTableSubTitle = new ObservableCollection<ContentsTableSubTitle>();
                    // One subtitle style object is created per sub-title entry, in list order. The
                    // content loop takes them back in the same order through nSubTitlePos.
                    foreach (FennevelArticle da in colFennevelArticleInsertSubTitle)
                    {
                        if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                        {
                            // Each style object copies the table's subtitle format, font, margin
                            // and alignments as they are at this point.
                            ContentsTableSubTitle sc = new ContentsTableSubTitle(ctTmp.SubtitleFormat, ctTmp.SubtitleFont);
                            sc.SubMargin = ctTmp.SubtitleMargin;
                            sc.SubHAlign = ctTmp.SubtitleHAlign;
                            sc.SubVAlign = ctTmp.SubtitleVAlign;
                            colContentsTableSubTitle.Add(sc);
                        }
                    }



                    // Date tokens in the title and date lines use the moment of export, not the
                    // article dates.
                    DateTime dtToday = DateTime.Now;

                    // MainHeaderIndex is always 0 here. It serves both as the top row index and as
                    // column index 0 when the title, date and sub-title text are written.
                    int MainHeaderIndex = 0;
                    int nFirstPageOnlyCount = 0;
                    int dateIndex = 0;
                    // Row layout from the top: main title (if first-page-only), then the date
                    // line, then a merged subject line, then the header row (if visible), then
                    // content. With both options on, sublineIndex = 1, headerIndex = 3, and
                    // content starts at row 4, or row 3 without a header.
                    if (ctTmp.MainTitleFirstPageOnly == true)
                    {
                        nFirstPageOnlyCount++;
                        dateIndex++;
                    }
                    if (ctTmp.DateFirstPageOnly == true)
                    {
                        dateIndex++;
                    }
                    int sublineIndex = MainHeaderIndex + nFirstPageOnlyCount;
                    int headerIndex = sublineIndex + dateIndex;
                    // cellIndex equals headerIndex. Content starts at cellIndex + 1 when a header
                    // row is shown, otherwise at cellIndex itself.
                    int cellIndex = headerIndex;
                    // All template font sizes and heights are scaled by 0.6 when written to the
                    // sheet. For example, a template font size of 20 becomes 12.
                    double dSheetScale = 0.6;


                    int nColumnHeader = 0;
                    foreach (ContentsTableColumnHeader col in ctTmp.colHeader)
                    {
                        // Only visible columns with non-zero width and type 0 count. This count
                        // sets the width of the merged title, date and sub-title rows.
                        if (col.HeaderHide == false && col.HeaderWidth != 0 && col.nType == 0)
                            nColumnHeader++;
                    }
                    DevExpress.Spreadsheet.Range rngFomart_FirstPageOnly;

                    #region ==Write First Page Head==
                    if (ctTmp.MainTitleFirstPageOnly == true)
                    {
                        string strLTRB_FirstPageOnly = DecToAlphabet(nColumnHeader - 1) + (MainHeaderIndex).ToString();
                        // FromLTRB takes zero-based left column, top row, right column and bottom
                        // row. With four visible columns this spans columns 0 to 3 of row 0, that
                        // is A1:D1.
                        rngFomart_FirstPageOnly = sheet.Range.FromLTRB(0, MainHeaderIndex, nColumnHeader - 1, MainHeaderIndex);
                        // Merging makes the title one cell across all visible columns. The text is
                        // written into its top-left cell further down.
                        DevExpress.Spreadsheet.RangeExtensions.Merge(rngFomart_FirstPageOnly);
                        rngFomart_FirstPageOnly.Font.Name = ctTmp.MainTitleFont.Name;
                        // TxtDeco "1" means a single underline. Any other value, empty included,
                        // clears the underline.
                        if (ctTmp.MainTitleTxtDeco == "1")
                        {
                            rngFomart_FirstPageOnly.Font.UnderlineType = DevExpress.Spreadsheet.UnderlineType.Single;
                        }
                        else
                        {
                            rngFomart_FirstPageOnly.Font.UnderlineType = DevExpress.Spreadsheet.UnderlineType.None;
                        }
                        rngFomart_FirstPageOnly.Font.Size = (ctTmp.MainTitleFont.Size) * dSheetScale;
                        rngFomart_FirstPageOnly.Font.Bold = ctTmp.MainTitleFont.Bold;
                        rngFomart_FirstPageOnly.Font.Italic = ctTmp.MainTitleFont.Italic;
                        // The colour is rebuilt from its A, R, G and B components as a
                        // System.Drawing.Color for the spreadsheet font.
                        rngFomart_FirstPageOnly.Font.Color = System.Drawing.Color.FromArgb(ctTmp.MainTitleFontColor.A, ctTmp.MainTitleFontColor.R, ctTmp.MainTitleFontColor.G, ctTmp.MainTitleFontColor.B); ;

                        // Alignment values other than Left, Center and Right set nothing, so the
                        // range keeps its default horizontal alignment.
                        if (ctTmp.MainTitleTextAlign == TextAlignment.Left)
                        {
                            rngFomart_FirstPageOnly.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                        }
                        else if (ctTmp.MainTitleTextAlign == TextAlignment.Center)
                        {
                            rngFomart_FirstPageOnly.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;

                        }
                        else if (ctTmp.MainTitleTextAlign == TextAlignment.Right)
                        {
                            rngFomart_FirstPageOnly.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;

                        }
                        if (ctTmp.MainTitleVAlign == VerticalAlignment.Top)
                        {
                            rngFomart_FirstPageOnly.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                        }
                        else if (ctTmp.MainTitleVAlign == VerticalAlignment.Center)
                        {
                            rngFomart_FirstPageOnly.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                        }
                        else if (ctTmp.MainTitleVAlign == VerticalAlignment.Bottom)
                        {
                            rngFomart_FirstPageOnly.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                        }
                        // Row height is scaled like the font. For example a template height of 40
                        // becomes 24.
                        rngFomart_FirstPageOnly.RowHeight = (ctTmp.MainTitleHeight) * dSheetScale;

                        string strFormat_H = ctTmp.MainTitleText;
                        // Tokens are matched in full including their "%%" delimiters, so a longer
                        // token like %%YYYY%% is never partly consumed by %%YY%%.
                        strFormat_H = strFormat_H.Replace("%%날짜%%", dtToday.ToString("yyyy년 MM월 dd일"));
                        strFormat_H = strFormat_H.Replace("%%YYYY%%", dtToday.ToString("yyyy"));
                        strFormat_H = strFormat_H.Replace("%%YY%%", dtToday.ToString("yy"));
                        strFormat_H = strFormat_H.Replace("%%MM%%", dtToday.ToString("MM"));
                        // %%MMM%% uses the en-US short month name, for example "Jan", whatever the
                        // culture of the machine running the export.
                        strFormat_H = strFormat_H.Replace("%%MMM%%", dtToday.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                        if (strFormat_H.Contains("%%M%%"))
                        {
                            string s = "%%M%%";
                            // "M " with a trailing space forces the custom month number, because
                            // "M" alone is the month-day pattern. The added space is then cut off.
                            // January gives "1".
                            s = s.Replace("%%M%%", dtToday.ToString("M "));
                            s = s.Substring(0, s.Length - 1);
                            strFormat_H = strFormat_H.Replace("%%M%%", s);
                        }
                        // %%DD%% is replaced before %%D%% is checked. A template with both gets
                        // the two-digit day for the first and the day without leading zero for the
                        // second.
                        strFormat_H = strFormat_H.Replace("%%DD%%", dtToday.ToString("dd"));
                        if (strFormat_H.Contains("%%D%%"))
                        {
                            string s = "%%D%%";
                            // Same trick as for %%M%%. "d " gives the day with a trailing space,
                            // which is then cut off, so the fifth day becomes "5".
                            s = s.Replace("%%D%%", dtToday.ToString("d "));
                            s = s.Substring(0, s.Length - 1);
                            strFormat_H = strFormat_H.Replace("%%D%%", s);
                        }
                        // The ko-KR short weekday is followed by "요일", for example "월요일". The
                        // ja-JP and en-US tokens give the short day name in those languages.
                        strFormat_H = strFormat_H.Replace("%%요일%%", dtToday.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                        strFormat_H = strFormat_H.Replace("%%WEEK%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        strFormat_H = strFormat_H.Replace("%%WK%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        strFormat_H = strFormat_H.Replace("%%WE%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                        strFormat_H = strFormat_H.Replace("%%WH%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                        // The text goes into A1, the top-left cell of the merged title range.
                        sheet.Cells[MainHeaderIndex, MainHeaderIndex].SetValueFromText(strFormat_H);
                    }
                    #endregion

                    #region ==Write First Page Date==
                    if (ctTmp.DateFirstPageOnly == true)
                    {
                        string strLTRB_DateFirstPageOnly = DecToAlphabet(nColumnHeader - 1) + (sublineIndex).ToString();
                        // Same merged-row layout as the title, at row sublineIndex: row 1 when the
                        // title line is shown, row 0 when it is not.
                        DevExpress.Spreadsheet.Range rngFomart_DateFirstPageOnly = sheet.Range.FromLTRB(0, sublineIndex, nColumnHeader - 1, sublineIndex);
                        DevExpress.Spreadsheet.RangeExtensions.Merge(rngFomart_DateFirstPageOnly);
                        rngFomart_DateFirstPageOnly.Font.Name = ctTmp.DateFont.Name;
                        // Same underline rule as the title: "1" gives a single underline, anything
                        // else none.
                        if (ctTmp.DateTxtDeco == "1")
                        {
                            rngFomart_DateFirstPageOnly.Font.UnderlineType = DevExpress.Spreadsheet.UnderlineType.Single;
                        }
                        else
                        {
                            rngFomart_DateFirstPageOnly.Font.UnderlineType = DevExpress.Spreadsheet.UnderlineType.None;
                        }
                        rngFomart_DateFirstPageOnly.Font.Size = (ctTmp.DateFont.Size) * dSheetScale;
                        rngFomart_DateFirstPageOnly.Font.Bold = ctTmp.DateFont.Bold;
                        rngFomart_DateFirstPageOnly.Font.Italic = ctTmp.DateFont.Italic;
                        rngFomart_DateFirstPageOnly.Font.Color = System.Drawing.Color.FromArgb(ctTmp.DateFontColor.A, ctTmp.DateFontColor.R, ctTmp.DateFontColor.G, ctTmp.DateFontColor.B); ;

                        if (ctTmp.DateHAlign == System.Windows.HorizontalAlignment.Left)
                        {
                            rngFomart_DateFirstPageOnly.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                        }
                        else if (ctTmp.DateHAlign == System.Windows.HorizontalAlignment.Center)
                        {
                            rngFomart_DateFirstPageOnly.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;

                        }
                        else if (ctTmp.DateHAlign == System.Windows.HorizontalAlignment.Right)
                        {
                            rngFomart_DateFirstPageOnly.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;

                        }
                        if (ctTmp.DateVAlign == VerticalAlignment.Top)
                        {
                            rngFomart_DateFirstPageOnly.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                        }
                        else if (ctTmp.DateVAlign == VerticalAlignment.Center)
                        {
                            rngFomart_DateFirstPageOnly.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                        }
                        else if (ctTmp.DateVAlign == VerticalAlignment.Bottom)
                        {
                            rngFomart_DateFirstPageOnly.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                        }
                        // Date row height gets the same 0.6 scale as the other template values.
                        rngFomart_DateFirstPageOnly.RowHeight = (ctTmp.DateHeight) * dSheetScale;

                        // DateFormat takes the same tokens as the title text, and all of them are
                        // resolved from today's date.
                        string strFormat_D = ctTmp.DateFormat;
                        strFormat_D = strFormat_D.Replace("%%날짜%%", dtToday.ToString("yyyy년 MM월 dd일"));
                        strFormat_D = strFormat_D.Replace("%%YYYY%%", dtToday.ToString("yyyy"));
                        strFormat_D = strFormat_D.Replace("%%YY%%", dtToday.ToString("yy"));
                        strFormat_D = strFormat_D.Replace("%%MM%%", dtToday.ToString("MM"));
                        strFormat_D = strFormat_D.Replace("%%MMM%%", dtToday.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                        if (strFormat_D.Contains("%%M%%"))
                        {
                            string s = "%%M%%";
                            s = s.Replace("%%M%%", dtToday.ToString("M "));
                            s = s.Substring(0, s.Length - 1);
                            strFormat_D = strFormat_D.Replace("%%M%%", s);
                        }


                        strFormat_D = strFormat_D.Replace("%%DD%%", dtToday.ToString("dd"));
                        if (strFormat_D.Contains("%%D%%"))
                        {
                            string s = "%%D%%";
                            s = s.Replace("%%D%%", dtToday.ToString("d "));
                            s = s.Substring(0, s.Length - 1);
                            strFormat_D = strFormat_D.Replace("%%D%%", s);
                        }
                        strFormat_D = strFormat_D.Replace("%%요일%%", dtToday.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                        strFormat_D = strFormat_D.Replace("%%WEEK%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        strFormat_D = strFormat_D.Replace("%%WK%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        strFormat_D = strFormat_D.Replace("%%WE%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                        strFormat_D = strFormat_D.Replace("%%WH%%", dtToday.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                        // The date text goes into column A of the date row, the top-left cell of
                        // its merged range.
                        sheet.Cells[sublineIndex, MainHeaderIndex].SetValueFromText(strFormat_D);
                    }
                    #endregion

                    #region ==Write Subject Line==
                    // The subject line is merged over every header column, including hidden ones,
                    // and is left empty with a fixed height of 15.
                    string strLTRB = DecToAlphabet(ctTmp.colHeader.Count - 1) + (sublineIndex + 1).ToString();
                    // The letter-based reference is only built as text. The merge itself uses
                    // numeric coordinates from column 0 to the last header column on row
                    // sublineIndex + 1.
                    DevExpress.Spreadsheet.Range rngFomart_Subject = sheet.Range.FromLTRB(0, sublineIndex + 1, ctTmp.colHeader.Count - 1, sublineIndex + 1);
                    DevExpress.Spreadsheet.RangeExtensions.Merge(rngFomart_Subject);
                    // The height of 15 is set directly, without the 0.6 scale applied to template
                    // values.
                    rngFomart_Subject.RowHeight = 15;
                    #endregion

                    #region ==Write Column Header==
                    // With HeaderVisible false no header row is written, and content starts at
                    // cellIndex instead of cellIndex + 1.
                    if (ctTmp.HeaderVisible == true)
                    {
                        int nColumnHeaderIndex = 0;
                        DevExpress.Spreadsheet.Range rngFomart_Header = null;
                        foreach (ContentsTableColumnHeader col2 in ctTmp.colHeader)
                        {
                            // Hidden, zero-width and non-type-0 columns are skipped without
                            // advancing nColumnHeaderIndex. The visible headers are therefore
                            // packed leftwards with no gaps.
                            if (col2.HeaderWidth == 0 || col2.HeaderHide == true || col2.nType != 0)
                                continue;

                            string strLTRB_Header = DecToAlphabet(nColumnHeaderIndex) + (headerIndex).ToString();

                            // Each visible header is styled as its own single cell at the packed
                            // column nColumnHeaderIndex.
                            rngFomart_Header = sheet.Range.FromLTRB(nColumnHeaderIndex, headerIndex, nColumnHeaderIndex, headerIndex);

                            rngFomart_Header.Font.Name = col2.HeaderFont.Name;
                            rngFomart_Header.Font.Size = (col2.HeaderFont.Size) * dSheetScale;
                            rngFomart_Header.Font.Bold = col2.HeaderFont.Bold;
                            rngFomart_Header.Font.Italic = col2.HeaderFont.Italic;
                            rngFomart_Header.Font.Color = System.Drawing.Color.FromArgb(col2.HeaderFontColor.A, col2.HeaderFontColor.R, col2.HeaderFontColor.G, col2.HeaderFontColor.B); ;

                            if (col2.HeaderHAlign == System.Windows.HorizontalAlignment.Left)
                            {
                                rngFomart_Header.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                            }
                            else if (col2.HeaderHAlign == System.Windows.HorizontalAlignment.Center)
                            {
                                rngFomart_Header.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;

                            }
                            else if (col2.HeaderHAlign == System.Windows.HorizontalAlignment.Right)
                            {
                                rngFomart_Header.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;

                            }

                            if (col2.HeaderVAlign == VerticalAlignment.Top)
                            {
                                rngFomart_Header.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                            }
                            else if (col2.HeaderVAlign == VerticalAlignment.Center)
                            {
                                rngFomart_Header.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                            }
                            else if (col2.HeaderVAlign == VerticalAlignment.Bottom)
                            {
                                rngFomart_Header.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                            }

                            // The header text goes into the same packed column that was just
                            // styled, so text and format stay together.
                            sheet.Cells[headerIndex, nColumnHeaderIndex].SetValueFromText(col2.HeaderText);
                            nColumnHeaderIndex++;
                        }
                        // The fill and height are applied once over the whole header row, from
                        // column A to the last visible header.
                        rngFomart_Header = sheet.Range.FromLTRB(0, headerIndex, nColumnHeaderIndex - 1, headerIndex);
                        rngFomart_Header.FillColor = System.Drawing.Color.FromArgb(ctTmp.HeaderBackGroundColor.A, ctTmp.HeaderBackGroundColor.R, ctTmp.HeaderBackGroundColor.G, ctTmp.HeaderBackGroundColor.B);
                        // Header height is scaled by 0.6 like the fonts, for example 30 becomes
                        // 18.
                        rngFomart_Header.RowHeight = (ctTmp.HeaderHeight) * dSheetScale;
                    }
                    #endregion


                    #region ==Write Contents Area==
                    //For, Contents
                    int nRowIndex = 0;
                    // Position in colContentsTableSubTitle, advanced once for each sub-title row
                    // written.
                    int nSubTitlePos = 0;

                    // Counts written article rows for %%INDEX%%. Sub-title rows do not advance it,
                    // so the numbering runs on across groups.
                    int nArticlePos = 0;
                    // Number of list entries passed over so far. Subtracting it from nRowIndex
                    // gives the sheet row with no gaps.
                    int nArticleSkipRow = 0;

                    // The comparison key is reset to empty strings before the content loop.
                    date = "";
                    title = "";
                    medianame = "";
                    nRowIndex = 0;
                    for (; nRowIndex < colFennevelArticleInsertSubTitle.Count; nRowIndex++)
                    {
                        FennevelArticle da = colFennevelArticleInsertSubTitle[nRowIndex];
                        // Hidden and repeated entries still advance nRowIndex. Subtracting
                        // nArticleSkipRow removes the gaps they would otherwise leave in the
                        // sheet.
                        if (da.IsHideInTable || (date == da.date_table && title == da.title_table && medianame == da.medianame_table))
                        {
                            nArticleSkipRow++;
                            continue;
                        }

                        // Sub-title rows become one merged row across the visible columns, styled
                        // like the title rows.
                        if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                        {
                            string strLTRB_ContentsSubTitle = DecToAlphabet(nColumnHeader - 1) + (nRowIndex - nArticleSkipRow + cellIndex + 1).ToString();
                            // Row example: header shown, cellIndex = 3, nRowIndex = 4 and one
                            // entry skipped: 4 - 1 + 3 + 1 = 7, which Excel shows as row 8.
                            DevExpress.Spreadsheet.Range rngFomart_Contents = sheet.Range.FromLTRB(0, (nRowIndex - nArticleSkipRow + ((ctTmp.HeaderVisible == true) ? (cellIndex + 1) : cellIndex)), nColumnHeader - 1, (nRowIndex - nArticleSkipRow + ((ctTmp.HeaderVisible == true) ? (cellIndex + 1) : cellIndex)));
                            DevExpress.Spreadsheet.RangeExtensions.Merge(rngFomart_Contents);

                            // Level-1 sub-titles use the group style, and all other levels use the
                            // normal subtitle style.
                            if (da.se_subtitle.nSubLevel == 1)
                            {
                                rngFomart_Contents.Font.Name = ctTmp.SubtitleGroupFont.Name;
                                rngFomart_Contents.Font.Size = (ctTmp.SubtitleGroupFont.Size) * dSheetScale;
                                rngFomart_Contents.Font.Bold = ctTmp.SubtitleGroupFont.Bold;
                                rngFomart_Contents.Font.Italic = ctTmp.SubtitleGroupFont.Italic;
                                rngFomart_Contents.Font.Color = System.Drawing.Color.FromArgb(ctTmp.SubtitleGroupFontColor.A, ctTmp.SubtitleGroupFontColor.R, ctTmp.SubtitleGroupFontColor.G, ctTmp.SubtitleGroupFontColor.B); ;

                                if (ctTmp.SubtitleGroupHAlign == HorizontalAlignment.Left)
                                {
                                    rngFomart_Contents.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                                }
                                else if (ctTmp.SubtitleGroupHAlign == HorizontalAlignment.Center)
                                {
                                    rngFomart_Contents.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;

                                }
                                else if (ctTmp.SubtitleGroupHAlign == HorizontalAlignment.Right)
                                {
                                    rngFomart_Contents.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;

                                }
                                if (ctTmp.SubtitleGroupVAlign == VerticalAlignment.Top)
                                {
                                    rngFomart_Contents.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                                }
                                else if (ctTmp.SubtitleGroupVAlign == VerticalAlignment.Center)
                                {
                                    rngFomart_Contents.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                                }
                                else if (ctTmp.SubtitleGroupVAlign == VerticalAlignment.Bottom)
                                {
                                    rngFomart_Contents.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                                }

                                rngFomart_Contents.FillColor = System.Drawing.Color.FromArgb(ctTmp.SubtitleGroupBackGroundColor.A, ctTmp.SubtitleGroupBackGroundColor.R, ctTmp.SubtitleGroupBackGroundColor.G, ctTmp.SubtitleGroupBackGroundColor.B);
                                rngFomart_Contents.RowHeight = (ctTmp.SubtitleGroupHeight) * dSheetScale;
                            }
                            else
                            {
                                rngFomart_Contents.Font.Name = ctTmp.SubtitleFont.Name;
                                rngFomart_Contents.Font.Size = (ctTmp.SubtitleFont.Size) * dSheetScale;
                                rngFomart_Contents.Font.Bold = ctTmp.SubtitleFont.Bold;
                                rngFomart_Contents.Font.Italic = ctTmp.SubtitleFont.Italic;
                                rngFomart_Contents.Font.Color = System.Drawing.Color.FromArgb(ctTmp.SubtitleFontColor.A, ctTmp.SubtitleFontColor.R, ctTmp.SubtitleFontColor.G, ctTmp.SubtitleFontColor.B); ;

                                if (ctTmp.SubtitleHAlign == HorizontalAlignment.Left)
                                {
                                    rngFomart_Contents.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                                }
                                else if (ctTmp.SubtitleHAlign == HorizontalAlignment.Center)
                                {
                                    rngFomart_Contents.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;

                                }
                                else if (ctTmp.SubtitleHAlign == HorizontalAlignment.Right)
                                {
                                    rngFomart_Contents.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;

                                }
                                if (ctTmp.SubtitleVAlign == VerticalAlignment.Top)
                                {
                                    rngFomart_Contents.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                                }
                                else if (ctTmp.SubtitleVAlign == VerticalAlignment.Center)
                                {
                                    rngFomart_Contents.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                                }
                                else if (ctTmp.SubtitleVAlign == VerticalAlignment.Bottom)
                                {
                                    rngFomart_Contents.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                                }

                                rngFomart_Contents.FillColor = System.Drawing.Color.FromArgb(ctTmp.SubtitleBackGroundColor.A, ctTmp.SubtitleBackGroundColor.R, ctTmp.SubtitleBackGroundColor.G, ctTmp.SubtitleBackGroundColor.B);
                                rngFomart_Contents.RowHeight = (ctTmp.SubtitleHeight) * dSheetScale;
                            }

                            ContentsTableSubTitle scSub = colContentsTableSubTitle[nSubTitlePos];
                            // The chosen table's SubtitleFormat supplies the text. %%Subtitle%% is
                            // replaced with the sub-title entry's title, and any other text is
                            // kept as written.
                            string strFormat_Sub = colTable[CurTableIndex - 1].SubtitleFormat;
                            strFormat_Sub = strFormat_Sub.Replace("%%Subtitle%%", da.ParentArticle.strTitle);

                            // The sub-title text goes into column A, the top-left cell of the
                            // merged range.
                            sheet.Cells[(nRowIndex - nArticleSkipRow + ((ctTmp.HeaderVisible == true) ? (cellIndex + 1) : cellIndex)), MainHeaderIndex].SetValueFromText(strFormat_Sub);

                            nSubTitlePos++;
                        }
                        else
                        {
                            DevExpress.Spreadsheet.Range rngFomart = null;
                            int nPackedCol = 0;
                            // Cells are looked up by template column position, but written to the
                            // packed position nPackedCol. colArticleCell must have at least as many
                            // entries as colHeader.
                            for (int col3 = 0; col3 < ctTmp.colHeader.Count; col3++)
                            {
                                ContentsTableArticleCell tcCell = ctTmp.colArticleCell[col3];
                                // The skip test reads the cell's own width and hide flags but the
                                // header's type, so cell and header settings are checked side by
                                // side for the same column.
                                if (tcCell.CellWidth == 0 || tcCell.CellHide == true || ctTmp.colHeader[col3].nType != 0)
                                    continue;

                                string strLTRB_Contents = DecToAlphabet(nPackedCol) + (nRowIndex - nArticleSkipRow + cellIndex + 1).ToString();
                                // Same row formula as the sub-title rows, one cell wide at the
                                // packed column.
                                rngFomart = sheet.Range.FromLTRB(nPackedCol, nRowIndex - nArticleSkipRow + ((ctTmp.HeaderVisible == true) ? (cellIndex + 1) : cellIndex), nPackedCol, nRowIndex - nArticleSkipRow + ((ctTmp.HeaderVisible == true) ? (cellIndex + 1) : cellIndex));

                                rngFomart.Font.Name = tcCell.CellFont.Name;
                                rngFomart.Font.Size = (tcCell.CellFont.Size) * dSheetScale;
                                rngFomart.Font.Bold = tcCell.CellFont.Bold;
                                rngFomart.Font.Italic = tcCell.CellFont.Italic;
                                rngFomart.Font.Color = System.Drawing.Color.FromArgb(tcCell.CellTextColor.A, tcCell.CellTextColor.R, tcCell.CellTextColor.G, tcCell.CellTextColor.B); ;
                                // Every content cell gets the table's single background colour,
                                // whatever its column.
                                rngFomart.FillColor = System.Drawing.Color.FromArgb(ctTmp.ContentsBackGroundColor.A, ctTmp.ContentsBackGroundColor.R, ctTmp.ContentsBackGroundColor.G, ctTmp.ContentsBackGroundColor.B);
                                if (tcCell.CellHAlign == System.Windows.HorizontalAlignment.Left)
                                {
                                    rngFomart.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                                }
                                else if (tcCell.CellHAlign == System.Windows.HorizontalAlignment.Center)
                                {
                                    rngFomart.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;

                                }
                                else if (tcCell.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                {
                                    rngFomart.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;

                                }

                                if (tcCell.CellVAlign == VerticalAlignment.Top)
                                {
                                    rngFomart.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                                }
                                else if (tcCell.CellVAlign == VerticalAlignment.Center)
                                {
                                    rngFomart.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                                }
                                else if (tcCell.CellVAlign == VerticalAlignment.Bottom)
                                {
                                    rngFomart.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                                }
                                // The "@" text format keeps page numbers and dates as typed text.
                                rngFomart.NumberFormat = "@";

                                //셀 데이터작성
                                string strFormat_Contents = tcCell.CellTextFormat;
                                // %%INDEX%% is 1-based, so the first article row shows 1.
                                strFormat_Contents = strFormat_Contents.Replace("%%INDEX%%", (nArticlePos + 1).ToString());
                                // %%TITLE_LINK%% is turned into %%TITLE%% first so the next
                                // Replace fills both with the same title. In this layout no
                                // hyperlink is created.
                                strFormat_Contents = strFormat_Contents.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                // Title, media, category and the other plain tokens come from the
                                // entry's *_table fields, the values prepared for the table
                                // display.
                                strFormat_Contents = strFormat_Contents.Replace("%%TITLE%%", da.title_table);
                                strFormat_Contents = strFormat_Contents.Replace("%%MEDIA%%", da.medianame_table);
                                strFormat_Contents = strFormat_Contents.Replace("%%CATEGORY%%", da.category_table);
                                strFormat_Contents = strFormat_Contents.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                                strFormat_Contents = strFormat_Contents.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);

                                // %%PAGE%% removes "면", trims and upper-cases the page name, for
                                // example "a3 면" → "A3". %%PAGE_M%% keeps the name as stored.
                                string s = da.pagename_table.Replace("면", "");
                                s = s.Trim();
                                s = s.ToUpper();
                                strFormat_Contents = strFormat_Contents.Replace("%%PAGE%%", s);
                                strFormat_Contents = strFormat_Contents.Replace("%%PAGE_M%%", da.pagename_table);
                                // %%PAPERPAGE%% takes the entry's own index, the same value the
                                // CSV export writes for "pageindex".
                                strFormat_Contents = strFormat_Contents.Replace("%%PAPERPAGE%%", da.index);
                                strFormat_Contents = strFormat_Contents.Replace("%%REPORTER%%", da.reporter_table);
                                // %%DATE%% is replaced before the date-part tokens, so it always
                                // receives the stored date text unchanged.
                                strFormat_Contents = strFormat_Contents.Replace("%%DATE%%", da.date_table);

                                string dd = da.date_table;
                                // Only dates with at least 8 digits after removing dashes fill the
                                // date-part tokens. Shorter values leave those tokens in the text
                                // unchanged.
                                dd = dd.Replace("-", "");
                                if (dd.Length >= 8)
                                {
                                    string dd_yyyy = dd.Substring(0, 4);
                                    string dd_mm = dd.Substring(4, 2);
                                    string dd_dd = dd.Substring(6, 2);
                                    // "2020-01-05" becomes "20200105", read as 2020, 1, 5.
                                    // Non-digits or an impossible date such as month 13 throw, and
                                    // the outer catch logs and rethrows.
                                    DateTime dt = new DateTime(int.Parse(dd_yyyy), int.Parse(dd_mm), int.Parse(dd_dd));

                                    strFormat_Contents = strFormat_Contents.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                    strFormat_Contents = strFormat_Contents.Replace("%%YY%%", dt.ToString("yy"));
                                    strFormat_Contents = strFormat_Contents.Replace("%%MM%%", dt.ToString("MM"));
                                    // Unlike the title and date lines, %%MMM%% in content cells
                                    // uses "MMMM", the full English month name such as "January".
                                    strFormat_Contents = strFormat_Contents.Replace("%%MMM%%", dt.ToString("MMMM", new System.Globalization.CultureInfo("en-US")));
                                    // "%M" and "%d" give the month and day without leading zero,
                                    // for example 5 for May, and %%MM%% and %%DD%% above have
                                    // already taken their own tokens.
                                    strFormat_Contents = strFormat_Contents.Replace("%%M%%", dt.ToString("%M"));
                                    strFormat_Contents = strFormat_Contents.Replace("%%DD%%", dt.ToString("dd"));
                                    strFormat_Contents = strFormat_Contents.Replace("%%D%%", dt.ToString("%d"));
                                }

                                // Media type names come from the table's own naming options when
                                // set, otherwise from fixed Korean labels. Modes other than paper,
                                // online or broadcast give an empty value.
                                if (ctTmp.MediaTypeNameOption != null)
                                {
                                    string mediaTypeName = "";
                                    if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                    {
                                        mediaTypeName = ctTmp.MediaTypeNameOption.paperArticleName;
                                    }
                                    else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                    {
                                        mediaTypeName = ctTmp.MediaTypeNameOption.onlineArticleName;
                                    }
                                    else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                    {
                                        mediaTypeName = ctTmp.MediaTypeNameOption.airnewsArticleName;
                                    }
                                    strFormat_Contents = strFormat_Contents.Replace("%%MEDIA_TYPE%%", mediaTypeName);
                                }
                                else
                                {
                                    string mediaTypeName = "";
                                    if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                    {
                                        mediaTypeName = "지면";
                                    }
                                    else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                    {
                                        mediaTypeName = "온라인";
                                    }
                                    else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                    {
                                        mediaTypeName = "방송";
                                    }
                                    strFormat_Contents = strFormat_Contents.Replace("%%MEDIA_TYPE%%", mediaTypeName);
                                }

                                // The column is nPackedCol + MainHeaderIndex, which equals
                                // nPackedCol because MainHeaderIndex is 0.
                                sheet.Cells[nRowIndex - nArticleSkipRow + ((ctTmp.HeaderVisible == true) ? (cellIndex + 1) : cellIndex), nPackedCol + MainHeaderIndex].SetValueFromText(strFormat_Contents);
                                nPackedCol++;
                            }
                            // The row height is applied through the last formatted cell, so it
                            // sets the height of the whole row. If every column is skipped,
                            // rngFomart is still null at this point.
                            rngFomart.RowHeight = (ctTmp.ContentsHeight) * dSheetScale;
                            nArticlePos++;
                        }
                    }
                    #endregion
                }
                else  //검색기사 없다할 때, 
                #endregion
                {
                    #region ==Empty Articles Message==
                    // With no articles, a timestamp and a fixed message are written to B2 and C2,
                    // so the saved file is not empty.
                    string timestr = DateTime.Now.ToString("s");
                    timestr = timestr.Replace(':', '-');
                    timestr = timestr.Replace("T", "__");
                    sheet.Cells[1, 1].SetValueFromText(timestr);
                    sheet.Cells[1, 2].SetValueFromText("No error occured");
                    #endregion
                }

                // Auto-fit runs after all cells are written, so it can override the row heights
                // set from the template.
                DevExpress.Spreadsheet.RangeExtensions.AutoFitColumns(sheet.GetDataRange());
                DevExpress.Spreadsheet.RangeExtensions.AutoFitRows(sheet.GetDataRange());


                // The old file is removed first, so if SaveDocument then fails no file is left at
                // the path.
                if (File.Exists(filepath) == true)
                {
                    File.Delete(filepath);
                }
                book.SaveDocument(filepath);

                bRet = true;
            }
            catch (Exception ex)
            {
                // Logged in full, then rethrown. Callers must catch exceptions themselves, because
                // false only comes from the checks before the try.
                Trace.WriteLine(ex.Message);
                string strMsg = "ExcelExportUtil.OnPageArticleExportToExcel() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));

                throw ex;
            }

            return bRet;
        }



        /// <summary>
        /// Builds the scrapped-page .xlsx from the user's CustomExcelFormat XML stored in the
        /// application data folder under the user id. It returns false when that file is missing or
        /// does not load. Layout exceptions are logged and rethrown.
        /// </summary>
        public bool OnPageArticleExportToCustomFormatExcel(string filepath, bool sukgan_exist, bool gapan_exist)
        {
            bool bRet = false;
            // Per-user layout file named CustomExcelFormat_<user id>.xml in the application data
            // folder.
            string fileFormat = window.li.strApplicationDataPath + @"\" + "CustomExcelFormat_" + window.ui.strID + ".xml";
            if (File.Exists(fileFormat) == false)
                return bRet;

            CustomExcelFormat cef = new CustomExcelFormat(window);
            // A failed load ends the method before any workbook is created.
            if (cef.LoadFile(fileFormat) == false)
                return bRet;

            try
            {
                DevExpress.Spreadsheet.Workbook book = new DevExpress.Spreadsheet.Workbook();
                DevExpress.Spreadsheet.Worksheet sheet = book.Worksheets[0];

                // Margins are read in the unit active at assignment time, so Centimeter must be
                // set before the six margin values.
                book.Unit = DevExpress.Office.DocumentUnit.Centimeter;
                DevExpress.Spreadsheet.Margins mg = sheet.ActiveView.Margins;
                // Values are taken as centimetres because of the unit set just above.
                mg.Left = cef.SheetOption_Margin_Left;
                mg.Top = cef.SheetOption_Margin_Top;
                mg.Right = cef.SheetOption_Margin_Right;
                mg.Bottom = cef.SheetOption_Margin_Bottom;
                mg.Header = cef.SheetOption_Margin_Header;
                mg.Footer = cef.SheetOption_Margin_Footer;

                // Both values are stored as enum names. An unknown name makes Enum.Parse throw,
                // which aborts the whole export through the catch below.
                sheet.ActiveView.Orientation = (DevExpress.Spreadsheet.PageOrientation)Enum.Parse(typeof(DevExpress.Spreadsheet.PageOrientation), cef.SheetOption_PageOrientation);
                sheet.ActiveView.PaperKind = (System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), cef.SheetOption_PaperKind);
                // Zoom of the sheet view, taken from the format file as stored.
                sheet.ActiveView.Zoom = cef.SheetOption_Zoom;

                DevExpress.Spreadsheet.WorksheetPrintOptions op = sheet.PrintOptions;
                // Fit-to-page and a fixed scale are exclusive. Only one of the two groups of print
                // settings is applied.
                if (cef.SheetOption_PrintFitToPage == true)
                {
                    op.FitToPage = cef.SheetOption_PrintFitToPage;
                    op.FitToWidth = cef.SheetOption_PrintFitToWidth;
                    op.FitToHeight = cef.SheetOption_PrintFitToHeight;
                }
                else
                {
                    op.Scale = cef.SheetOption_PrintScale;
                }
                // PrintRange is an A1-style reference such as "A1:F40". An empty string keeps the
                // default print area.
                if (cef.SheetOption_PrintRange != "")
                {
                    sheet.SetPrintRange(sheet.Range.Parse(cef.SheetOption_PrintRange));
                }

                if (cef == null)
                {
                    return bRet;
                }

                #region ==Write Text==
                // Each free text item is written to its own cell, expanded with today's date, then
                // optionally merged, filled and bordered.
                DevExpress.Spreadsheet.Range rng;
                foreach (CustomExcelFormatText cefText in cef.listText)
                {
                    // TextCell is an A1 reference. Range.Parse throws on an invalid one, which
                    // aborts the whole export through the outer catch.
                    rng = sheet.Range.Parse(cefText.TextCell);

                    rng.Font.Name = cefText.FontName;
                    // Font sizes here are used as stored, without the 0.6 scale of the template
                    // export.
                    rng.Font.Size = (double)cefText.FontSize;
                    rng.Font.Bold = cefText.FontBold;
                    rng.Font.Italic = cefText.FontItalic;
                    rng.Font.Color = cefText.TextColor;
                    if (cefText.HAlign == HorizontalAlignment.Left)
                    {
                        rng.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                    }
                    else if (cefText.HAlign == HorizontalAlignment.Center)
                    {
                        rng.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                    }
                    else if (cefText.HAlign == HorizontalAlignment.Right)
                    {
                        rng.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;
                    }

                    if (cefText.VAlign == VerticalAlignment.Top)
                    {
                        rng.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                    }
                    else if (cefText.VAlign == VerticalAlignment.Center)
                    {
                        rng.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                    }
                    else if (cefText.VAlign == VerticalAlignment.Bottom)
                    {
                        rng.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                    }

                    // When both options are set, wrapping wins. ShrinkToFit is applied only when
                    // WordWrap is off.
                    if (cefText.WordWrap == true)
                    {
                        rng.Alignment.WrapText = true;
                    }
                    else if (cefText.CellFit == true)
                    {
                        rng.Alignment.ShrinkToFit = true;
                    }

                    // Row heights are given in points, so the unit is switched before every
                    // RowHeight assignment. Later sections switch it again.
                    book.Unit = DevExpress.Office.DocumentUnit.Point;
                    rng.RowHeight = (double)cefText.RowHeight;

                    // 텍스트 치환
                    string strText = cefText.String;

                    // Date tokens in free text always use today's date. Both lower- and upper-case
                    // spellings are accepted, for example %%yyyy%% and %%YYYY%%.
                    DateTime dt = DateTime.Today;
                    // The Contains guards only skip Replace when a token is absent, so the result
                    // is the same as calling Replace directly.
                    if (strText.Contains("%%날짜%%")) strText = strText.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));

                    if (strText.Contains("%%yyyy%%") || strText.Contains("%%YYYY%%"))
                    {
                        strText = strText.Replace("%%yyyy%%", dt.ToString("yyyy"));
                        strText = strText.Replace("%%YYYY%%", dt.ToString("yyyy"));
                    }
                    if (strText.Contains("%%mm%%") || strText.Contains("%%MM%%"))
                    {
                        strText = strText.Replace("%%mm%%", dt.ToString("MM"));
                        strText = strText.Replace("%%MM%%", dt.ToString("MM"));
                    }

                    // %%MMM%% is the English short month name here, for example "Jan", unlike the
                    // full name used in the template export's content cells.
                    if (strText.Contains("%%MMM%%")) strText = strText.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));

                    if (strText.Contains("%%dd%%") || strText.Contains("%%DD%%"))
                    {
                        strText = strText.Replace("%%dd%%", dt.ToString("dd"));
                        strText = strText.Replace("%%DD%%", dt.ToString("dd"));
                    }

                    if (strText.Contains("%%m%%") || strText.Contains("%%M%%"))
                    {
                        // "%M" and "%d" force the single custom specifier. This gives "1" for
                        // January, not the month-day pattern that a bare "M" means.
                        strText = strText.Replace("%%m%%", dt.ToString("%M"));
                        strText = strText.Replace("%%M%%", dt.ToString("%M"));
                    }

                    if (strText.Contains("%%d%%") || strText.Contains("%%D%%"))
                    {
                        strText = strText.Replace("%%d%%", dt.ToString("%d"));
                        strText = strText.Replace("%%D%%", dt.ToString("%d"));
                    }

                    if (strText.Contains("%%요일%%")) strText = strText.Replace("%%요일%%", dt.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));

                    if (strText.Contains("%%week%%") || strText.Contains("%%WEEK%%"))
                    {
                        strText = strText.Replace("%%week%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        strText = strText.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                    }
                    if (strText.Contains("%%WK%%")) strText = strText.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                    // %%WE%% gives the en-US short day name, for example "Mon", and %%WH%% the
                    // ja-JP short day name.
                    if (strText.Contains("%%WE%%")) strText = strText.Replace("%%WE%%", dt.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                    if (strText.Contains("%%WH%%")) strText = strText.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                    // The expanded text is assigned as the cell value of the text cell itself, not
                    // of the merge range.
                    rng.Value = strText;

                    DevExpress.Spreadsheet.Range rngM;
                    // With no merge range the formatting below applies to the text cell itself.
                    // Otherwise it applies to the merged block.
                    if (cefText.TextMergeCell == "")
                        rngM = rng;
                    else
                    {
                        // TextMergeCell is a range such as "B2:D2" parsed in A1 style.
                        // MergeCellsMode.Default merges it into one cell.
                        rngM = sheet.Range.Parse(cefText.TextMergeCell, DevExpress.Spreadsheet.ReferenceStyle.A1);
                        DevExpress.Spreadsheet.RangeExtensions.Merge(rngM, DevExpress.Spreadsheet.MergeCellsMode.Default);
                    }

                    // White is treated as "no fill" and leaves the cell untouched.
                    if (cefText.FillColor != System.Drawing.Color.White)
                        rngM.FillColor = cefText.FillColor;

                    // Borders go around the merged block, or around the single text cell when
                    // there is no merge. Each side gets its own line style and colour.
                    DevExpress.Spreadsheet.Borders border = rngM.Borders;
                    // Border thickness strings must be BorderLineStyle enum names. Enum.Parse
                    // throws on anything else.
                    border.LeftBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cefText.OutBorder.Left_Thickness);
                    border.LeftBorder.Color = cefText.OutBorder.Left_Color;
                    border.RightBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cefText.OutBorder.Right_Thickness);
                    border.RightBorder.Color = cefText.OutBorder.Right_Color;

                    border.TopBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cefText.OutBorder.Top_Thickness);
                    border.TopBorder.Color = cefText.OutBorder.Top_Color;
                    border.BottomBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cefText.OutBorder.Bottom_Thickness);
                    border.BottomBorder.Color = cefText.OutBorder.Bottom_Color;
                }
                #endregion

                //For, Contents
                int nRowIndex;
                int nColIndex;
                // The table is anchored at StartCell. Columns extend rightwards from
                // LeftColumnIndex, and rows go downwards from TopRowIndex.
                DevExpress.Spreadsheet.Range startPos = sheet.Range.Parse(cef.table.StartCell);
                // Zero-based indexes of the anchor. For example StartCell "B3" gives TopRowIndex 2
                // and LeftColumnIndex 1.
                int TopRowIndex = startPos.TopRowIndex;
                int LeftColumnIndex = startPos.LeftColumnIndex;
                int nTotalColumn = cef.table.listCol.Count;

                #region ==Write Column==
                int rowOffset = 0;
                // With a visible header, the first data row is one below the anchor. rowOffset
                // then grows by one per article row.
                if (cef.table.HeaderVisible == true) rowOffset = 1;

                nColIndex = 0;
                // One pass per configured column, from left to right. The width is set even when
                // the header row is hidden.
                foreach (CustomExcelFormatColumn cef_col in cef.table.listCol)
                {
                    // The header cell for this column sits on the anchor row, one column right of
                    // the previous one.
                    DevExpress.Spreadsheet.Range rngCol = sheet.Range.FromLTRB(LeftColumnIndex + nColIndex, TopRowIndex, LeftColumnIndex + nColIndex, TopRowIndex);

                    // ColumnWidthInCharacters is set under the Document unit. The header row
                    // height in points is set only once, on the first column.
                    book.Unit = DevExpress.Office.DocumentUnit.Document;
                    // Width in characters, as stored in the format file.
                    rngCol.ColumnWidthInCharacters = cef_col.Width;


                    // Header styling, borders and text are written only with a visible header.
                    // Otherwise this loop only sets the widths.
                    if (cef.table.HeaderVisible == true)
                    {
                        rngCol.Font.Name = cef_col.Header_FontName;
                        rngCol.Font.Size = (double)cef_col.Header_FontSize;
                        rngCol.Font.Bold = cef_col.Header_FontBold;
                        rngCol.Font.Italic = cef_col.Header_FontItalic;
                        rngCol.Font.Color = cef_col.Header_TextColor;
                        if (cef_col.Header_HAlign == HorizontalAlignment.Left)
                        {
                            rngCol.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                        }
                        else if (cef_col.Header_HAlign == HorizontalAlignment.Center)
                        {
                            rngCol.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                        }
                        else if (cef_col.Header_HAlign == HorizontalAlignment.Right)
                        {
                            rngCol.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;
                        }

                        if (cef_col.Header_VAlign == VerticalAlignment.Top)
                        {
                            rngCol.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                        }
                        else if (cef_col.Header_VAlign == VerticalAlignment.Center)
                        {
                            rngCol.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                        }
                        else if (cef_col.Header_VAlign == VerticalAlignment.Bottom)
                        {
                            rngCol.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                        }

                        if (cef_col.Header_WordWrap == true)
                        {
                            rngCol.Alignment.WrapText = true;
                        }
                        else if (cef_col.Header_CellFit == true)
                        {
                            rngCol.Alignment.ShrinkToFit = true;
                        }

                        if (nColIndex == 0)
                        {
                            book.Unit = DevExpress.Office.DocumentUnit.Point;
                            rngCol.RowHeight = (double)cef.table.HeaderHeight;
                        }

                        // As with the free text, a white fill is skipped and the cell keeps no
                        // fill.
                        if (cef_col.Header_FillColor != System.Drawing.Color.White)
                            rngCol.FillColor = cef_col.Header_FillColor;

                        DevExpress.Spreadsheet.Borders border = rngCol.Borders;
                        border.LeftBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Header_OutBorder.Left_Thickness);
                        border.LeftBorder.Color = cef_col.Header_OutBorder.Left_Color;
                        border.RightBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Header_OutBorder.Right_Thickness);
                        border.RightBorder.Color = cef_col.Header_OutBorder.Right_Color;

                        border.TopBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Header_OutBorder.Top_Thickness);
                        border.TopBorder.Color = cef_col.Header_OutBorder.Top_Color;
                        border.BottomBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Header_OutBorder.Bottom_Thickness);
                        border.BottomBorder.Color = cef_col.Header_OutBorder.Bottom_Color;

                        //셀 데이터작성
                        rngCol.Value = cef_col.Header_String;
                    }
                    nColIndex++;
                }
                #endregion

                #region ==Write Contents==
                // The same de-duplication as the template export: sub-title entries are kept and
                // reset the comparison key. Hidden articles are dropped, and an article matching
                // the previous date, title and media is skipped. Only neighbouring duplicates are
                // removed.
                if (window.scrapData.colOnScrapPageArticle.Count > 0)
                {
                    // Key of the last kept entry, used only by the filtering pass below.
                    string date = "";
                    string title = "";
                    string medianame = "";

                    ObservableCollection<FennevelArticle> colFennevelArticleInsertSubTitle = new ObservableCollection<FennevelArticle>();
                    // The filtered list keeps the order of the window's scrap list.
                    foreach (FennevelArticle da in window.scrapData.colOnScrapPageArticle)
                    {
                        if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                        {
                            colFennevelArticleInsertSubTitle.Add(da);
                            date = da.date_table;
                            title = da.title_table;
                            medianame = da.medianame_table;
                        }
                        else
                        {
                            if (da.IsHideInTable)
                                continue;

                            if (date != da.date_table || title != da.title_table || medianame != da.medianame_table)
                            {
                                colFennevelArticleInsertSubTitle.Add(da);
                                // A paper article with no body text is fetched from the server
                                // synchronously here, so %%CONTENTS_FIRST_100%% below has text to
                                // use.
                                if (da.ParentArticle.strContents == "" && da.ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                                    da.ParentArticle.GetPaperArticlesDataFromServerNoThread_V2(0);

                                date = da.date_table;
                                title = da.title_table;
                                medianame = da.medianame_table;
                            }
                        }
                    }

                    // %%INDEX%% starts at 1 and advances only on non-sub-title rows. Sub-title
                    // entries write no row in this layout.
                    nRowIndex = 1;
                    foreach (FennevelArticle da in colFennevelArticleInsertSubTitle)
                    {
                        // This test reads bIsSubtitle, whereas the filtering pass above checks
                        // nArticleMode for sub-titles.
                        if (da.bIsSubtitle == false)
                        {
                            nColIndex = 0;
                            // Columns are written from LeftColumnIndex rightwards, one cell per
                            // configured column, on row TopRowIndex + rowOffset.
                            foreach (CustomExcelFormatColumn cef_col in cef.table.listCol)
                            {
                                // For example, anchor B3 with a visible header puts the first
                                // article on row index 3 (Excel row 4), starting at column B.
                                DevExpress.Spreadsheet.Range rngCon = sheet.Range.FromLTRB(LeftColumnIndex + nColIndex, TopRowIndex + rowOffset, LeftColumnIndex + nColIndex, TopRowIndex + rowOffset);
                                if (nColIndex == 0)
                                {
                                    book.Unit = DevExpress.Office.DocumentUnit.Point;
                                    // ContentsHeight is in points. The unit is switched again
                                    // because the header loop may have left it on Document.
                                    rngCon.RowHeight = (double)cef.table.ContentsHeight;
                                }
                                rngCon.Font.Name = cef_col.Contents_FontName;
                                rngCon.Font.Size = (double)cef_col.Contents_FontSize;
                                rngCon.Font.Bold = cef_col.Contents_FontBold;
                                rngCon.Font.Italic = cef_col.Contents_FontItalic;
                                rngCon.Font.Color = cef_col.Contents_TextColor;
                                if (cef_col.Contents_HAlign == HorizontalAlignment.Left)
                                {
                                    rngCon.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                                }
                                else if (cef_col.Contents_HAlign == HorizontalAlignment.Center)
                                {
                                    rngCon.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                                }
                                else if (cef_col.Contents_HAlign == HorizontalAlignment.Right)
                                {
                                    rngCon.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Right;
                                }

                                if (cef_col.Contents_VAlign == VerticalAlignment.Top)
                                {
                                    rngCon.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Top);
                                }
                                else if (cef_col.Contents_VAlign == VerticalAlignment.Center)
                                {
                                    rngCon.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                                }
                                else if (cef_col.Contents_VAlign == VerticalAlignment.Bottom)
                                {
                                    rngCon.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Bottom);
                                }

                                if (cef_col.Contents_WordWrap == true)
                                {
                                    rngCon.Alignment.WrapText = true;
                                }
                                else if (cef_col.Contents_CellFit == true)
                                {
                                    rngCon.Alignment.ShrinkToFit = true;
                                }

                                if (cef_col.Contents_FillColor != System.Drawing.Color.White)
                                    rngCon.FillColor = cef_col.Contents_FillColor;

                                DevExpress.Spreadsheet.Borders border = rngCon.Borders;
                                border.LeftBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Contents_OutBorder.Left_Thickness);
                                border.LeftBorder.Color = cef_col.Contents_OutBorder.Left_Color;
                                border.RightBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Contents_OutBorder.Right_Thickness);
                                border.RightBorder.Color = cef_col.Contents_OutBorder.Right_Color;

                                border.TopBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Contents_OutBorder.Top_Thickness);
                                border.TopBorder.Color = cef_col.Contents_OutBorder.Top_Color;
                                border.BottomBorder.LineStyle = (DevExpress.Spreadsheet.BorderLineStyle)Enum.Parse(typeof(DevExpress.Spreadsheet.BorderLineStyle), cef_col.Contents_OutBorder.Bottom_Thickness);
                                border.BottomBorder.Color = cef_col.Contents_OutBorder.Bottom_Color;

                                // 텍스트 치환
                                string strText = cef_col.Contents_String;

                                //날짜 형식 처리
                                string z_date = da.date_table;
                                // Only the first 10 characters are kept, which drops any time
                                // part, and dashes are removed: "2020-01-05 13:40" becomes
                                // "20200105". If it does not parse as yyyyMMdd, today's date is
                                // used instead, for example for manually made articles.
                                if (z_date.Length > 10)
                                    z_date = z_date.Substring(0, 10);
                                z_date = z_date.Replace("-", "");

                                // ParseExact with "yyyyMMdd" needs exactly eight digits. "2020015"
                                // fails, and today's date is used instead.
                                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                                DateTime dt;
                                try
                                {
                                    dt = DateTime.ParseExact(z_date, "yyyyMMdd", ci);   //매뉴얼 기사와 같은 경우 처리
                                }
                                catch (Exception e)
                                {
                                    // A parse failure is only traced. The row is still written,
                                    // with today's date in the date tokens.
                                    dt = DateTime.Today;
                                    Trace.WriteLine(e.Message);
                                }

                                // Same date tokens as the free text, but resolved from the
                                // article's date instead of today's.
                                if (strText.Contains("%%날짜%%")) strText = strText.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));

                                if (strText.Contains("%%yyyy%%") || strText.Contains("%%YYYY%%"))
                                {
                                    strText = strText.Replace("%%yyyy%%", dt.ToString("yyyy"));
                                    strText = strText.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                }
                                if (strText.Contains("%%mm%%") || strText.Contains("%%MM%%"))
                                {
                                    strText = strText.Replace("%%mm%%", dt.ToString("MM"));
                                    strText = strText.Replace("%%MM%%", dt.ToString("MM"));
                                }

                                if (strText.Contains("%%MMM%%")) strText = strText.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));

                                if (strText.Contains("%%dd%%") || strText.Contains("%%DD%%"))
                                {
                                    strText = strText.Replace("%%dd%%", dt.ToString("dd"));
                                    strText = strText.Replace("%%DD%%", dt.ToString("dd"));
                                }

                                if (strText.Contains("%%m%%") || strText.Contains("%%M%%"))
                                {
                                    strText = strText.Replace("%%m%%", dt.ToString("%M"));
                                    strText = strText.Replace("%%M%%", dt.ToString("%M"));
                                }

                                if (strText.Contains("%%d%%") || strText.Contains("%%D%%"))
                                {
                                    strText = strText.Replace("%%d%%", dt.ToString("%d"));
                                    strText = strText.Replace("%%D%%", dt.ToString("%d"));
                                }

                                if (strText.Contains("%%요일%%")) strText = strText.Replace("%%요일%%", dt.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));

                                if (strText.Contains("%%week%%") || strText.Contains("%%WEEK%%"))
                                {
                                    strText = strText.Replace("%%week%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                    strText = strText.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                }
                                if (strText.Contains("%%WK%%")) strText = strText.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                if (strText.Contains("%%WE%%")) strText = strText.Replace("%%WE%%", dt.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                                if (strText.Contains("%%WH%%")) strText = strText.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));

                                //문자열 매핑처리
                                strText = strText.Replace("%%INDEX%%", nRowIndex.ToString());
                                // As elsewhere, %%TITLE_LINK%% is turned into %%TITLE%% first, so
                                // the next Replace fills both with the same title.
                                strText = strText.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                strText = strText.Replace("%%TITLE%%", da.title_table);
                                strText = strText.Replace("%%MEDIA%%", da.medianame_table);
                                strText = strText.Replace("%%CATEGORY%%", da.category_table);
                                strText = strText.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                                strText = strText.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);

                                // Link priority is the same as in the list export: user link, then
                                // online URL, then matched URL. A hyperlink is added to the cell
                                // only when a link exists. A failure to add it is only traced.
                                if (strText.IndexOf("%%URL%%") != -1)
                                {
                                    string linkURL = "";
                                    if (da.ParentArticle.strUserMakeArticleLinkURL != "")
                                        linkURL = da.ParentArticle.strUserMakeArticleLinkURL;
                                    if (linkURL == "" && da.ParentArticle.strOnlineArticleURL != "")
                                        linkURL = da.ParentArticle.strOnlineArticleURL;
                                    if (linkURL == "" && da.ParentArticle.strMatchingOnlineArticleURL != "")
                                        linkURL = da.ParentArticle.strMatchingOnlineArticleURL;

                                    strText = strText.Replace("%%URL%%", linkURL);

                                    try
                                    {
                                        if (linkURL != "")
                                        {
                                            // The hyperlink covers this one content cell, and true
                                            // marks the address as external.
                                            sheet.Hyperlinks.Add(rngCon, linkURL, true);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }
                                }

                                // Only 4-character page names are kept, and the second character
                                // must be a digit. Anything else clears pagename_table on the
                                // article itself, not just in this cell, so later columns of the
                                // same row also see the empty value.
                                string s = da.pagename_table;
                                if (s.Length != 4)
                                {
                                    da.pagename_table = "";
                                    s = da.pagename_table;
                                }
                                else
                                {
                                    char c1 = s[1];
                                    char c2 = s[2];
                                    if (!char.IsDigit(c1) || !char.IsDigit(c1))
                                    {
                                        da.pagename_table = "";
                                        s = da.pagename_table;
                                    }
                                }

                                // "면" is removed for %%PAGE%%, while %%PAGE_M%% keeps the full
                                // name.
                                s = s.Replace("면", "");
                                s = s.Trim();
                                s = s.ToUpper();
                                strText = strText.Replace("%%PAGE%%", s);
                                strText = strText.Replace("%%PAGE_M%%", da.pagename_table);
                                // %%PAPERPAGE%% here reads the index of the parent scrap page,
                                // while the template export uses the entry's own index.
                                strText = strText.Replace("%%PAPERPAGE%%", da.ParentScrapPage.index);
                                strText = strText.Replace("%%REPORTER%%", da.reporter_table);
                                strText = strText.Replace("%%DATE%%", da.date_table);

                                // 크기
                                strText = strText.Replace("%%SIZE%%", da.ParentArticle.PaperArticleSizeString);

                                // 내용미리보기(100자)
                                string content = da.ParentArticle.strContents.Replace("\r\n", " ");
                                // When the paper body is empty, the online article body is used
                                // instead.
                                if (content == "")
                                    content = da.ParentArticle.strOnlineArticleContents.Replace("\r\n", " ");

                                // After CRLF pairs, lone '\n' characters also become spaces, so
                                // the preview stays on one line.
                                content = content.Replace("\n", " ");
                                // For example a 250-character body keeps characters 0 to 99.
                                if (content.Length > 100)
                                    content = content.Substring(0, 100);
                                strText = strText.Replace("%%CONTENTS_FIRST_100%%", content);

                                string mediacategory = "";
                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    //지면
                                    string code = da.ParentArticle.strSerial.Substring(8, 4);
                                    // code is characters 8 to 11 of the serial. A serial shorter
                                    // than twelve characters makes Substring throw and aborts the
                                    // export.
                                    if (code != "")
                                    {
                                        // The code is mapped to a media name, and that name to a
                                        // kind string. Each lookup is guarded with ContainsKey, so
                                        // a missing entry leaves mediacategory empty.
                                        if (window.MediaData.dicCodeMediaName.ContainsKey(code) == true)
                                        {
                                            string name = window.MediaData.dicCodeMediaName[code];
                                            if (name != "")
                                            {
                                                if (window.MediaData.dicMediaNameKind.ContainsKey(name) == true)
                                                {
                                                    // Substring(1) keeps everything after the first
                                                    // character of the stored kind.
                                                    mediacategory = window.MediaData.dicMediaNameKind[name].Substring(1);
                                                }
                                            }
                                        }
                                    }

                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                {
                                    // Online articles are looked up by their media code, or by
                                    // name when the code is empty.
                                    string code = da.ParentArticle.strOnlineArticleMediaCode;
                                    string name = da.ParentArticle.strMediaData;

                                    // Online media are searched in three groups in a fixed order:
                                    // newspapers, then broadcast, then magazines. The first match
                                    // wins. A match is by code, or by media name only when the
                                    // article has no code.
                                    bool ret = false;
                                    foreach (MediumKind temp in window.MediaData.colOnlinePaperMediumKinds)
                                    {
                                        if (ret == true)
                                            break;

                                        foreach (MediumName temp1 in temp.colServicePaper)
                                        {
                                            if (temp1.strCode == code)
                                            {
                                                mediacategory = temp.strKind;
                                                ret = true;
                                                break;
                                            }
                                            if (code == "" && temp1.strName == name)
                                            {
                                                mediacategory = temp.strKind;
                                                ret = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (ret == false)
                                    {
                                        foreach (MediumKind temp in window.MediaData.colOnlineBroadcastMediumKinds)
                                        {
                                            if (ret == true)
                                                break;

                                            foreach (MediumName temp1 in temp.colServicePaper)
                                            {
                                                if (temp1.strCode == code)
                                                {
                                                    mediacategory = temp.strKind;
                                                    ret = true;
                                                    break;
                                                }
                                                if (code == "" && temp1.strName == name)
                                                {
                                                    mediacategory = temp.strKind;
                                                    ret = true;
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                    if (ret == false)
                                    {
                                        foreach (MediumKind temp in window.MediaData.colOnlineMagazineMediumKinds)
                                        {
                                            if (ret == true)
                                                break;

                                            foreach (MediumName temp1 in temp.colServicePaper)
                                            {
                                                if (temp1.strCode == code)
                                                {
                                                    mediacategory = temp.strKind;
                                                    ret = true;
                                                    break;
                                                }
                                                if (code == "" && temp1.strName == name)
                                                {
                                                    mediacategory = temp.strKind;
                                                    ret = true;
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                }
                                // Modes other than paper and online leave %%MEDIA_CATEGORY%%
                                // empty.
                                strText = strText.Replace("%%MEDIA_CATEGORY%%", mediacategory);

                                // The default label covers online and other modes. Paper modes
                                // give "지면", and sub-title and text-box entries give an empty
                                // value.
                                string mediatype = "인터넷";
                                // Paper modes override the default label.
                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    mediatype = "지면";
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle || da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                                {
                                    mediatype = "";
                                }
                                strText = strText.Replace("%%MEDIA_TYPE%%", mediatype);
                                // Writes the expanded text into this column's cell of the current
                                // row.
                                rngCon.SetValueFromText(strText);
                                nColIndex++;
                            }
                            // The next article goes one row down. The row height in points is set
                            // only when writing the first column of each row.
                            rowOffset++;
                            nRowIndex++;
                        }
                    }
                }
                #endregion

                // The old file is deleted before saving, as in the template export.
                if (File.Exists(filepath) == true)
                {
                    File.Delete(filepath);
                }
                book.SaveDocument(filepath);

                bRet = true;
            }
            catch (Exception ex)
            {
                // Logged and rethrown, as in the template export. false only comes from the checks
                // made before the try.
                Trace.WriteLine(ex.Message);
                string strMsg = "ExcelExportUtil.OnPageArticleExportToCustomFormatExcel() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                throw ex;
            }
            return bRet;
        }

        /// <summary>
        /// Single entry point for saving an article list. The file extension alone picks the
        /// format: ".csv" writes a flat comma-separated table and ".xlsx" goes to
        /// ArticleListExportToExcel. Any other extension returns false without writing anything.
        /// The comparison is case-insensitive, so ".XLSX" also works. sukgan_exist and gapan_exist
        /// are accepted but are not passed on to either writer.
        /// </summary>
        public bool ArticleListToExcelFile(List<Article> _list, string _strFilePath, bool urlInTitle, bool addStatistic, bool sukgan_exist, bool gapan_exist)
        {
            bool bRet = false;

            string strFilePath = _strFilePath;

            // Stays -1 until an extension matches. Any other extension returns before it is
            // changed.
            int nType = -1;
            try
            {
                // Path.GetExtension throws on illegal path characters. The catch below logs that
                // case and returns false, so the caller never sees the exception.
                if (Path.GetExtension(strFilePath).ToLower() == ".csv")
                {
                    // 0 selects the CSV branch below.
                    nType = 0;
                }
                else if (Path.GetExtension(strFilePath).ToLower() == ".xlsx")
                {
                    nType = 1;
                }
                else
                {
                    return bRet;    // 지원되는 확장자가 아닐 경우
                }
            }
            catch (Exception e)
            {
                // Unlike later failures, this one is only logged, and the method returns false.
                Trace.WriteLine(e.Message);
                string strMsg = "ExcelExportUtil.ArticleListToExcelFile() Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != e.TargetSite ? e.TargetSite.ToString() : ""));
                return bRet;
            }

            #region ==CSV export==
            if (nType == 0)
            {
                // Columns come from the "ExportOption" INI and are kept only if they are also
                // chosen in setting.strColumnsCSV. If nothing survives, no file is created.
                GetArticleColumnInfo();
                if (lisColumnInfo.Count == 0)
                    return false;

                try
                {
                    // MakeDataTableFromArticleList returns null on any failure. Reading dt.Columns
                    // then throws, and the catch below turns that into a false result.
                    DataTable dt = MakeDataTableFromArticleList(_list);

                    Encoding utf8 = Encoding.UTF8;
                    // Encoding.UTF8 writes a byte-order mark at the start of the file. The second
                    // argument false truncates an existing file instead of appending to it.
                    StreamWriter sw = new StreamWriter(strFilePath, false, utf8);

                    // The header and data loops share ColNum, so every line has ColNum - 1 commas.
                    int ColNum = dt.Columns.Count;
                    for (int i = 0; i < ColNum; i++)
                    {
                        // A DataColumn's ToString() returns its caption, which is the display name
                        // such as "기사 제목", so the first line holds the header names.
                        sw.Write(dt.Columns[i]);
                        if (i < ColNum - 1)
                            sw.Write(",");
                    }
                    // sw.NewLine is the writer's line terminator, which defaults to
                    // Environment.NewLine.
                    sw.Write(sw.NewLine);
                    foreach (DataRow row in dt.Rows)
                    {
                        for (int i = 0; i < ColNum; i++)
                        {
                            // Every cell already had "," replaced by the full-width "，", so a
                            // plain comma here is always a field separator. No quoting is applied
                            // to any field.
                            if (!Convert.IsDBNull(row[i]))
                                sw.Write(row[i].ToString());
                            if (i < ColNum - 1)
                                sw.Write(",");
                        }
                        sw.Write(sw.NewLine);
                    }

                    sw.Close();
                    bRet = true;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    string strMsg = "ExcelExportUtil.ArticleListToExcelFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                    bRet = false;
                }
            }
            #endregion

            else if (nType == 1)
            {
                // The .xlsx writer rethrows on failure instead of returning false, and no catch
                // here covers this call. Its exceptions reach the caller, for example the worker's
                // e.Error.
                bRet = ArticleListExportToExcel(_list, strFilePath, urlInTitle, addStatistic);
            }
            return bRet;


        }
        /// <summary>
        /// Builds the .xlsx for an article list on sheet "기사 목록". Which columns appear is decided
        /// in two steps: dixHeader lists every possible column with a false flag, then
        /// setting.strColumnsXLSX flips the chosen ones to true. Exceptions are logged and
        /// rethrown, so the background worker's e.Error branch reports the failure.
        /// </summary>
        public bool ArticleListExportToExcel(List<Article> _listArticle, string filepath, bool urlInTitle, bool addStatistics)
        {
            bool bRet = false;
            // Holds the current row's title. The sub-title branch writes it as the merged row
            // text.
            string strTitle = "";
            try
            {
                DevExpress.Spreadsheet.Workbook book = new DevExpress.Spreadsheet.Workbook();
                DevExpress.Spreadsheet.Worksheet sheet = book.Worksheets[0];
                // The sheet is named before any cell is written, so the saved file shows 기사 목록 as
                // its first tab.
                sheet.Name = "기사 목록";
                sheet.DefaultColumnWidthInCharacters = 18;

                // This is a local copy. The short-link renames further down alter only this copy
                // and never the stored setting.
                var selColsXLSX = window.setting.strColumnsXLSX;

                // An empty list skips all column work. Only the timestamp message is written, and
                // the file is still saved with a true result.
                if (_listArticle.Count > 0)
                {
                    DateTime dtToday = DateTime.Now;
                    // Row 0 holds the headers. All article rows are placed relative to it.
                    int rowOffset = 0;

                    // Widths are collected per written header, in header order, and applied
                    // afterwards to columns A, B, C and so on.
                    List<int> colSizes = new List<int>();

                    // The key pairs a header label with the placeholder that is expanded per row,
                    // for example ("매체명", "%%MEDIA%%"). The bool records whether the user selected
                    // the column. Columns are written in the order this dictionary is enumerated,
                    // so the order of the Add calls is the column order in the sheet.
                    Dictionary<KeyValuePair<string, string>, bool> dixHeader = new Dictionary<KeyValuePair<string, string>, bool>();
                    // "연번" and "구분" are always offered first, whatever order listColumnOrder
                    // gives.
                    dixHeader.Add(new KeyValuePair<string, string>("연번", "%%INDEX%%"), false);
                    dixHeader.Add(new KeyValuePair<string, string>("구분", "%%ARTICLE_MODE%%"), false);
                    // With no explicit order, a fixed default order is used. Otherwise only names
                    // recognised by the switch are added, in the caller's order, and unknown names
                    // are silently ignored.
                    if (this.listColumnOrder == null || this.listColumnOrder.Count == 0)
                    {
                        // When urlInTitle is set, the title column uses %%TITLE_URL%%. That cell
                        // then becomes a hyperlink whose display text is the title.
                        dixHeader.Add(new KeyValuePair<string, string>("기사 제목", !urlInTitle ? "%%TITLE%%" : "%%TITLE_URL%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("매체명", "%%MEDIA%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("페이지", "%%PAGE%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("카테고리", "%%CATEGORY%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("기자", "%%REPORTER%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("발행일", "%%DATE%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("검색어", "%%KEYWORDS%%"), false);
                        dixHeader.Add(new KeyValuePair<string, string>("분석", "%%NAGATIVE%%"), false);
                    }
                    else
                    {
                        // A name appearing twice in listColumnOrder adds the same key twice.
                        // Dictionary.Add then throws ArgumentException, which aborts the export
                        // through the catch.
                        foreach (var item in this.listColumnOrder)
                        {
                            switch (item)
                            {
                                case "분석":
                                    dixHeader.Add(new KeyValuePair<string, string>("분석", "%%NAGATIVE%%"), false);
                                    break;
                                case "기사 제목":
                                    dixHeader.Add(new KeyValuePair<string, string>("기사 제목", !urlInTitle ? "%%TITLE%%" : "%%TITLE_URL%%"), false);
                                    break;
                                case "매체명":
                                    dixHeader.Add(new KeyValuePair<string, string>("매체명", "%%MEDIA%%"), false);
                                    break;
                                // The order list uses "날짜", but the column is stored under the
                                // label "발행일". The later matching against strColumnsXLSX uses the
                                // label, not the order name.
                                case "날짜":
                                    dixHeader.Add(new KeyValuePair<string, string>("발행일", "%%DATE%%"), false);
                                    break;
                                case "지면정보":
                                    dixHeader.Add(new KeyValuePair<string, string>("페이지", "%%PAGE%%"), false);
                                    break;
                                case "검색어":
                                    dixHeader.Add(new KeyValuePair<string, string>("검색어", "%%KEYWORDS%%"), false);
                                    break;
                                case "기자명":
                                    dixHeader.Add(new KeyValuePair<string, string>("기자", "%%REPORTER%%"), false);
                                    break;
                                case "카테고리":
                                    dixHeader.Add(new KeyValuePair<string, string>("카테고리", "%%CATEGORY%%"), false);
                                    break;
                                case "크기":
                                    dixHeader.Add(new KeyValuePair<string, string>("크기", "%%SIZE%%"), false);
                                    break;
                            }

                        }
                    }
                    // "크기" is always offered: it is added here at the end unless the order list
                    // has already placed it.
                    if (!dixHeader.ContainsKey(new KeyValuePair<string, string>("크기", "%%SIZE%%")))
                        dixHeader.Add(new KeyValuePair<string, string>("크기", "%%SIZE%%"), false);
                    // These columns always come after the ordered ones, in this fixed order.
                    dixHeader.Add(new KeyValuePair<string, string>("부제목", "%%SUB_TITLE%%"), false);
                    dixHeader.Add(new KeyValuePair<string, string>("영상포함", "%%VideoClip%%"), false);
                    dixHeader.Add(new KeyValuePair<string, string>("댓글 수", "%%CommentCount%%"), false);
                    dixHeader.Add(new KeyValuePair<string, string>("기사 시리얼", "%%ArticleSerial%%"), false);
                    // With short links on, the URL column shows the word "링크" as a clickable cell
                    // instead of the full address. The selection string is renamed to match the
                    // new label so the user's choice of "기사URL" still selects it.
                    if (window.setting.bEnableShortLinkOnExcel == false)
                        dixHeader.Add(new KeyValuePair<string, string>("기사URL", "%%URL%%"), false);
                    else
                    {
                        dixHeader.Add(new KeyValuePair<string, string>("기사URL 링크", "%%URL_LINK%%"), false);
                        selColsXLSX = selColsXLSX.Replace("기사URL", "기사URL 링크");
                    }
                    // The Naver collection-URL column exists only when Naver media is enabled. Its
                    // short-link variant is renamed the same way as the article URL.
                    if (window.setting.NaverMediaEnable == true)
                    {
                        // Plain Naver URL column when short links are off, otherwise the link
                        // column with its renamed selection.
                        if (window.setting.bEnableShortLinkOnExcel == false)
                            dixHeader.Add(new KeyValuePair<string, string>("Naver수집URL", "%%NAVER_URL%%"), false);
                        else
                        {
                            dixHeader.Add(new KeyValuePair<string, string>("Naver수집 링크", "%%NAVER_URL_LINK%%"), false);
                            selColsXLSX = selColsXLSX.Replace("Naver수집URL", "Naver수집 링크");
                        }
                    }
                    // 설정 데이타 형식 [이름◆이름/코드|이름◆이름/코드...]
                    string[] strs = selColsXLSX.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] str_ckb;
                    foreach (string str in strs)
                    {
                        if (str.Equals(""))
                            continue;

                        // Each selected entry has the form "something◆label". Only entries that
                        // split into exactly two parts are considered, and the second part must
                        // equal a dixHeader label exactly.
                        str_ckb = str.Split(new string[] { "◆" }, StringSplitOptions.RemoveEmptyEntries);

                        if (str_ckb.Length.Equals(2))
                        {
                            // Matching is by label only. The placeholder part of the key plays no
                            // part.
                            var col = dixHeader.FirstOrDefault(x => x.Key.Key.Equals(str_ckb[1]));
                            // FirstOrDefault returns the default pair when no label matches.
                            // Comparing against that default skips unknown labels instead of
                            // indexing with a null key.
                            if (!col.Equals(default(KeyValuePair<KeyValuePair<string, string>, bool>)))
                            {
                                // Assigning a new value to an existing key does not change the
                                // key's place in the enumeration order, so columns stay in their
                                // Add order.
                                dixHeader[col.Key] = true;
                            }
                        }
                    }

                    // colOffset is the next header column and, after the loop, the number of
                    // selected columns.
                    int colOffset = 0;
                    foreach (KeyValuePair<KeyValuePair<string, string>, bool> item in dixHeader)
                    {
                        if (item.Value == true)
                        {
                            KeyValuePair<string, string> value = item.Key;
                            string headerLabel = value.Key;

                            string strLTRB_Header = DecToAlphabet(colOffset) + rowOffset.ToString();
                            // Header cells are styled bold and centred one at a time. The grey
                            // fill is applied to the whole row afterwards.
                            DevExpress.Spreadsheet.Range rngFomart_Header = sheet.Range.FromLTRB(colOffset, rowOffset, colOffset, rowOffset);
                            rngFomart_Header.Font.Bold = true;
                            rngFomart_Header.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                            rngFomart_Header.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                            // Header labels are written as text at row rowOffset in the next free
                            // column.
                            sheet.Cells[rowOffset, colOffset].SetValueFromText(headerLabel);

                            // Widths are in millimetres, because book.Unit is set to Millimeter
                            // before they are applied below. They are collected in the same order
                            // the header cells are written, one per selected column. A label
                            // missing from this switch adds no width, which shifts every later
                            // width one column to the left.
                            switch (headerLabel)
                            {
                                case "기사 제목":
                                case "부제목":
                                    colSizes.Add(150);
                                    break;
                                case "매체명":
                                case "카테고리":
                                case "크기":
                                case "기자":
                                case "기사URL 링크":
                                case "검색어":
                                    colSizes.Add(33);
                                    break;
                                case "페이지":
                                case "분석":
                                    colSizes.Add(15);
                                    break;
                                case "발행일":
                                    colSizes.Add(30);
                                    break;
                                case "Naver수집 링크":
                                    colSizes.Add(32);
                                    break;
                                case "기사URL":
                                case "Naver수집URL":
                                    colSizes.Add(100);
                                    break;
                                case "영상포함":
                                case "댓글 수":
                                case "연번":
                                case "구분":
                                    colSizes.Add(15);
                                    break;
                                case "기사 시리얼":
                                    colSizes.Add(35);
                                    break;
                            }
                            colOffset++;
                        }
                    }
                    // If no column is selected, the method returns false before any file is
                    // written.
                    if (colOffset.Equals(0))
                        return false;

                    // The fill range runs from column A to the last selected column of the header
                    // row.
                    DevExpress.Spreadsheet.Range rngFomart_HeaderRange = sheet.Range.FromLTRB(0, rowOffset, colOffset - 1, rowOffset);

                    rngFomart_HeaderRange.FillColor = System.Drawing.Color.FromArgb(255, 200, 200, 200);

                    // ColumnWidth is read in the current book.Unit, so this must be set before the
                    // loop that applies colSizes.
                    book.Unit = DevExpress.Office.DocumentUnit.Millimeter;

                    int i = 1;
                    foreach (int width in colSizes)
                    {
                        // Column letters come from the index: i = 1 gives "A" and i = 3 gives "C".
                        // This only yields plain single letters.
                        char c = (char)(65 + i - 1);
                        // sheet.Columns["A"] selects the whole column by its letter. ColumnWidth
                        // is read in millimetres because of the unit set above.
                        sheet.Columns[c.ToString()].ColumnWidth = width;
                        i++;
                    }


                    #region ==Write Contents==
                    //For, Contents
                    int nRowIndex;
                    int nArticlePos = 0;

                    nRowIndex = 0;

                    // When grouped export is on, each article is followed immediately by its
                    // SubArticle children. The children are later marked with "[관련기사]" and grey
                    // text. This rebinds only the local parameter; the caller's list is not
                    // changed.
                    if (window.ScrapListTreeViewGrid.scrapGroupToExcel == true)
                    {
                        List<Article> Arr = new List<Article>();
                        foreach (Article ar in _listArticle)
                        {
                            Arr.Add(ar);
                            if (ar.SubArticle != null)
                            {
                                foreach (Article ar1 in ar.SubArticle)
                                {
                                    Arr.Add(ar1);
                                }
                            }
                        }

                        _listArticle = Arr;
                    }

                    nRowIndex = 0;
                    // Sheet row is nRowIndex + rowOffset + 1. Row 0 holds the headers, so article
                    // 0 lands on row 1, which Excel shows as row 2.
                    for (; nRowIndex < _listArticle.Count; nRowIndex++)
                    {
                        // Rows follow the list order, expanded with children when grouped export
                        // is on.
                        Article da = _listArticle[nRowIndex];

                        // Stored before the branch, so the sub-title branch can write it directly.
                        strTitle = da.strTitle;
                        DevExpress.Spreadsheet.Range rngFomart = null;
                        int nColIndex = 0;
                        // Sub-title rows span all selected columns as one merged, bold cell.
                        // Level-1 sub-titles are also coloured blue.
                        if (da.nArticleMode == ArticleMode.SubTitle)
                        {
                            // The merged range spans as many columns as are selected. With 5
                            // selected, it covers columns 0 to 4.
                            rngFomart = sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex + dixHeader.Count(x => x.Value) - 1, nRowIndex + rowOffset + 1);
                            DevExpress.Spreadsheet.RangeExtensions.Merge(rngFomart);
                            rngFomart.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                            rngFomart.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);
                            rngFomart.NumberFormat = "@";

                            rngFomart.Font.Bold = true;

                            // This reads colFennevelArticle[0] of the sub-title article, so a
                            // sub-title must carry at least one FennevelArticle.
                            if (da.colFennevelArticle[0].se_subtitle.nSubLevel == 1)
                                rngFomart.Font.Color = System.Drawing.Color.Blue;
                            // The title goes into column A, the top-left cell of the merged range.
                            sheet.Cells[nRowIndex + rowOffset + 1, nColIndex].SetValueFromText(strTitle);

                        }
                        else
                        {
                            // Columns follow dixHeader order, and only selected ones are written,
                            // so cell positions match the header row.
                            foreach (KeyValuePair<KeyValuePair<string, string>, bool> item in dixHeader)
                            {
                                if (item.Value == true)
                                {
                                    string strLTRB_Contents = this.DecToAlphabet(nColIndex) + (nRowIndex + rowOffset + 1).ToString();
                                    rngFomart = sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex, nRowIndex + rowOffset + 1);
                                    rngFomart.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                                    rngFomart.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);

                                    // The "@" text format stops Excel from turning dates, numbers
                                    // or leading zeros into other values.
                                    rngFomart.NumberFormat = "@";
                                    // Child rows added by grouped export are shown in grey text.
                                    if (da.TopArticle != null && window.ScrapListTreeViewGrid.scrapGroupToExcel == true)
                                    {
                                        rngFomart.Font.Color = System.Drawing.Color.Gray;
                                    }

                                    KeyValuePair<string, string> value = item.Key;
                                    // headerCode starts as the column's placeholder and is
                                    // expanded in place into the cell text.
                                    string headerCode = value.Value;

                                    // For URL and sub-title columns, a paper article whose
                                    // matching data has not been checked is fetched from the
                                    // server synchronously on this worker thread before the cell
                                    // is filled. This can make the export slow for large lists.
                                    if (headerCode.IndexOf("URL") != -1 || headerCode.IndexOf("SUB_TITLE") != -1)
                                    {
                                        if (da.nArticleMode == ArticleMode.PaperArticle && da.bIsCheckedMatchingAndSubtitle == false)
                                        {
                                            da.GetPaperArticlesDataFromServerNoThread_V2(1);
                                        }
                                    }

                                    // Link priority: the user-made link first, then the online
                                    // article URL, then the matched online URL. The first
                                    // non-empty one wins.
                                    string linkURL = "";
                                    if (da.strUserMakeArticleLinkURL != "")
                                        linkURL = da.strUserMakeArticleLinkURL;
                                    if (linkURL == "" && da.strOnlineArticleURL != "")
                                        linkURL = da.strOnlineArticleURL;
                                    if (linkURL == "" && da.strMatchingOnlineArticleURL != "")
                                        linkURL = da.strMatchingOnlineArticleURL;

                                    // OnlineRefLink supplies the Naver collection link. It is used
                                    // only by the two NAVER_URL columns.
                                    string linkURLNaver = da.OnlineRefLink;

                                    if (linkURL != "")
                                    {
                                        // A hyperlink is added only when the column's placeholder
                                        // refers to the URL. A failure to add it is only traced,
                                        // so the cell still gets its text.
                                        if (headerCode.IndexOf("%%URL%%") != -1)
                                        {
                                            try
                                            {
                                                sheet.Hyperlinks.Add(sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex, nRowIndex + rowOffset + 1), linkURL, true);
                                            }
                                            catch (Exception e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }
                                        }
                                        // The short-link column gets the same hyperlink, while its
                                        // text becomes a fixed word further down.
                                        if (headerCode.IndexOf("%%URL_LINK%%") != -1)
                                        {
                                            try
                                            {
                                                sheet.Hyperlinks.Add(sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex, nRowIndex + rowOffset + 1), linkURL, true);
                                            }
                                            catch (Exception e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }
                                        }
                                        if (headerCode.IndexOf("%%TITLE_URL%%") != -1)
                                        {
                                            try
                                            {
                                                // The extra argument sets the hyperlink's display
                                                // text to the article title, so the cell shows the
                                                // title rather than the address.
                                                sheet.Hyperlinks.Add(sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex, nRowIndex + rowOffset + 1), linkURL, true, da.strTitle);
                                            }
                                            catch (Exception e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }
                                        }
                                    }

                                    if (linkURLNaver != "")
                                    {
                                        // Naver columns get a hyperlink to linkURLNaver on the
                                        // same terms as the article URL columns, and failures are
                                        // likewise only traced.
                                        if (headerCode.IndexOf("%%NAVER_URL%%") != -1)
                                        {
                                            try
                                            {
                                                sheet.Hyperlinks.Add(sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex, nRowIndex + rowOffset + 1), linkURLNaver, true);
                                            }
                                            catch (Exception e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }
                                        }
                                        if (headerCode.IndexOf("%%NAVER_URL_LINK%%") != -1)
                                        {
                                            try
                                            {
                                                sheet.Hyperlinks.Add(sheet.Range.FromLTRB(nColIndex, nRowIndex + rowOffset + 1, nColIndex, nRowIndex + rowOffset + 1), linkURLNaver, true);
                                            }
                                            catch (Exception e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }
                                        }
                                    }

                                    // %%INDEX%% counts only article rows. Sub-title rows do not
                                    // advance nArticlePos, so the numbering stays continuous
                                    // across them.
                                    headerCode = headerCode.Replace("%%INDEX%%", (nArticlePos + 1).ToString());
                                    string s = "";
                                    // Only paper, online and broadcast articles get a mode label.
                                    // Every other mode leaves "구분" empty.
                                    switch (da.nArticleMode)
                                    {
                                        case ArticleMode.PaperArticle:
                                            s = "지면";
                                            break;
                                        case ArticleMode.OnlineArticle:
                                            s = "온라인";
                                            break;
                                        case ArticleMode.AirNewsArticle:
                                            s = "방송";
                                            break;
                                    }
                                    headerCode = headerCode.Replace("%%ARTICLE_MODE%%", s);

                                    // Grouped child rows get the "[관련기사]" prefix in every form of
                                    // the title token.
                                    if (da.TopArticle != null && window.ScrapListTreeViewGrid.scrapGroupToExcel == true)
                                    {
                                        headerCode = headerCode.Replace("%%TITLE_URL%%", "[관련기사] " + da.strTitle);
                                        headerCode = headerCode.Replace("%%TITLE%%", "[관련기사] " + da.strTitle);
                                        // %%TITLE_URL%% and %%TITLE_LINK%% must be replaced before
                                        // %%TITLE%%. The else branch instead rewrites
                                        // %%TITLE_LINK%% into %%TITLE%% first, so that one Replace
                                        // fills both.
                                        headerCode = headerCode.Replace("%%TITLE_LINK%%", "[관련기사] " + da.strTitle);
                                    }
                                    else
                                    {
                                        // Ordinary rows take the plain title for all three title
                                        // tokens.
                                        headerCode = headerCode.Replace("%%TITLE_URL%%", da.strTitle);
                                        headerCode = headerCode.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                        headerCode = headerCode.Replace("%%TITLE%%", da.strTitle);
                                    }

                                    headerCode = headerCode.Replace("%%MEDIA%%", da.strMediaData);
                                    headerCode = headerCode.Replace("%%CATEGORY%%", da.strCategory);
                                    // Search-result lists keep their page name in a separate
                                    // field, chosen by the bIsSearchList flag stored by the
                                    // background entry point.
                                    if (bIsSearchList == false)
                                    {
                                        headerCode = headerCode.Replace("%%PAGE%%", da.strPageName);
                                        headerCode = headerCode.Replace("%%PAGE_M%%", da.strPageName);
                                    }
                                    else
                                    {
                                        headerCode = headerCode.Replace("%%PAGE%%", da.strPageNameInSerachList);
                                        headerCode = headerCode.Replace("%%PAGE_M%%", da.strPageNameInSerachList);
                                    }
                                    // %%SIZE%% is the paper article's size text, placed as stored.
                                    headerCode = headerCode.Replace("%%SIZE%%", da.PaperArticleSizeString);

                                    headerCode = headerCode.Replace("%%REPORTER%%", da.strReporter);

                                    // Parentheses are stripped so "(12)" is written as "12".
                                    headerCode = headerCode.Replace("%%CommentCount%%", da.strNaverCommentCount.Replace("(", "").Replace(")", ""));
                                    headerCode = headerCode.Replace("%%ArticleSerial%%", da.strSerial);

                                    // An empty ExcelArticleDateFormat writes the stored date as it
                                    // is. Otherwise the format's tokens are filled from the parsed
                                    // date.
                                    if (window.setting.ExcelArticleDateFormat == "")
                                        headerCode = headerCode.Replace("%%DATE%%", da.strMediaDate);
                                    else
                                    {
                                        string format = window.setting.ExcelArticleDateFormat;

                                        string dd = da.strMediaDate;
                                        // Removing spaces, dashes and colons reduces the date to
                                        // its digits. For example, "2020-01-05 13:40" becomes
                                        // "202001051340" (12 digits), and "2020-01-05" becomes
                                        // "20200105" (8 digits).
                                        dd = dd.Replace(" ", "");
                                        dd = dd.Replace("-", "");
                                        dd = dd.Replace(":", "");
                                        //Excel 날짜형식 자동변환 조건에 따라 처리 yyyy-mm-dd 형식의 경우와 yyyymmddhhmm형식의 경우에 대한 예외처리 부분. 
                                        if (dd.Length == 8)
                                        {
                                            // Eight digits are read as yyyyMMdd, so "20200105"
                                            // gives 2020, 1, 5. Non-digits or an impossible date
                                            // throw and abort the export through the catch.
                                            int d_yyyy = int.Parse(dd.Substring(0, 4));
                                            int d_mm = int.Parse(dd.Substring(4, 2));
                                            int d_dd = int.Parse(dd.Substring(6, 2));
                                            DateTime dt = new DateTime(d_yyyy, d_mm, d_dd);

                                            format = format.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                            format = format.Replace("%%YY%%", dt.ToString("yy"));
                                            format = format.Replace("%%MM%%", dt.ToString("MM"));
                                            format = format.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                                            // On a full DateTime, "M" and "d" are single-character
                                            // standard patterns: "M" gives month and day, "d"
                                            // gives the short date. They do not give the bare
                                            // month or day number the way "%M" and "%d" do.
                                            format = format.Replace("%%M%%", dt.ToString("M"));
                                            format = format.Replace("%%DD%%", dt.ToString("dd"));
                                            format = format.Replace("%%D%%", dt.ToString("d"));
                                            //기사 등록일 정보에는 시, 분 정보가 없으므로 비워둠
                                            format = format.Replace("%%HH%%", "");
                                            format = format.Replace("%%mm%%", "");
                                            format = format.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                            format = format.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                            // No culture is given here, so the weekday name
                                            // follows the current thread culture.
                                            format = format.Replace("%%WE%%", dt.ToString("ddd"));
                                            format = format.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                                            // With no time in the source, 시, 분 and ':' are removed
                                            // from the whole format, then spaces trimmed. For
                                            // example "%%YYYY%%-%%MM%%-%%DD%% %%HH%%:%%mm%%"
                                            // becomes "2020-01-05".
                                            format = format.Replace("시", "");
                                            format = format.Replace("분", "");
                                            format = format.Replace(":", "");
                                            format = format.Trim();
                                        }
                                        else if (dd.Length >= 12)
                                        {
                                            int d_yyyy = int.Parse(dd.Substring(0, 4));
                                            int d_mm = int.Parse(dd.Substring(4, 2));
                                            int d_dd = int.Parse(dd.Substring(6, 2));
                                            int d_hh = int.Parse(dd.Substring(8, 2));
                                            int d_mi = int.Parse(dd.Substring(10, 2));
                                            DateTime dt = new DateTime(d_yyyy, d_mm, d_dd, d_hh, d_mi, 0);

                                            // Same date tokens as the eight-digit case, plus
                                            // %%HH%% and %%mm%% filled from the time.
                                            format = format.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                            format = format.Replace("%%YY%%", dt.ToString("yy"));
                                            format = format.Replace("%%MM%%", dt.ToString("MM"));
                                            format = format.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                                            format = format.Replace("%%M%%", dt.ToString("M"));
                                            format = format.Replace("%%DD%%", dt.ToString("dd"));
                                            format = format.Replace("%%D%%", dt.ToString("d"));
                                            format = format.Replace("%%HH%%", dt.ToString("HH"));
                                            format = format.Replace("%%mm%%", dt.ToString("mm"));
                                            format = format.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                            format = format.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                            format = format.Replace("%%WE%%", dt.ToString("ddd"));
                                            format = format.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                                        }
                                        else
                                        {
                                            // Dates that reduce to anything other than 8 or at
                                            // least 12 digits are written unchanged.
                                            format = da.strMediaDate;
                                        }
                                        headerCode = headerCode.Replace("%%DATE%%", format);
                                    }

                                    headerCode = headerCode.Replace("%%KEYWORDS%%", da.strSearchResultKeywords);

                                    var sentimentText = "";
                                    if (da.IsSentimentRateInfoExist == true)
                                    {
                                        // Sentiment mapping: any positive value except 99 is "긍정",
                                        // 0 is "중립" and -1 is "부정". 99, other negatives, and a
                                        // missing rate all leave the cell empty.
                                        if (da.Sentiment > 0 && da.Sentiment != 99)
                                        {
                                            sentimentText = "긍정";
                                        }
                                        else if (da.Sentiment == 0)
                                        {
                                            sentimentText = "중립";
                                        }
                                        else if (da.Sentiment == -1)
                                        {
                                            sentimentText = "부정";
                                        }
                                    }
                                    headerCode = headerCode.Replace("%%NAGATIVE%%", sentimentText);

                                    var strsubtitle = da.strSubTitle;
                                    // The repeated "\n\n" → "\n" passes collapse runs of blank
                                    // lines before the final pass turns each newline into a space.
                                    // Four passes fully collapse runs of up to 16 newlines. For
                                    // example, "a\r\n\r\n\r\nb" becomes "a b".
                                    strsubtitle = strsubtitle.Replace("\r\n", "\n");
                                    strsubtitle = strsubtitle.Replace("\n\n", "\n");
                                    strsubtitle = strsubtitle.Replace("\n\n", "\n");
                                    strsubtitle = strsubtitle.Replace("\n\n", "\n");
                                    strsubtitle = strsubtitle.Replace("\n\n", "\n");
                                    strsubtitle = strsubtitle.Replace("\n", " ");
                                    headerCode = headerCode.Replace("%%SUB_TITLE%%", strsubtitle);

                                    headerCode = headerCode.Replace("%%URL%%", linkURL);

                                    // The short-link column shows a fixed word only when an
                                    // address exists. Without a link the cell stays empty and no
                                    // hyperlink was added above.
                                    if (linkURL != "")
                                    {
                                        headerCode = headerCode.Replace("%%URL_LINK%%", "링크");
                                    }
                                    else
                                    {
                                        headerCode = headerCode.Replace("%%URL_LINK%%", "");
                                    }
                                    headerCode = headerCode.Replace("%%NAVER_URL%%", linkURLNaver);
                                    if (linkURLNaver != "")
                                    {
                                        // The Naver short-link column shows the fixed text "수집 링크"
                                        // only when a Naver link exists.
                                        headerCode = headerCode.Replace("%%NAVER_URL_LINK%%", "수집 링크");
                                    }
                                    else
                                    {
                                        headerCode = headerCode.Replace("%%NAVER_URL_LINK%%", "");
                                    }

                                    // %%VideoClip%% shows "포함" when the article has a video clip,
                                    // otherwise nothing.
                                    if (da.bIsExistVideoClipOnNews == true)
                                        headerCode = headerCode.Replace("%%VideoClip%%", "포함");
                                    else
                                        headerCode = headerCode.Replace("%%VideoClip%%", "");

                                    // The cell was formatted as text with "@" above, so the
                                    // expanded string stays text.
                                    sheet.Cells[nRowIndex + rowOffset + 1, nColIndex].SetValueFromText(headerCode);
                                    nColIndex++;
                                }
                            }
                            // Advances once per article row, after all of that row's columns are
                            // written.
                            nArticlePos++;
                        }
                    }
                    #endregion


                    // 엑셀에 통계 출력
                    if (addStatistics == true)
                    {
                        // The statistics sheet is added as a second sheet named 통계.
                        DevExpress.Spreadsheet.Worksheet sheetStatistics = book.Worksheets.Add("통계");
                        sheetStatistics.Cells[0, 0].SetValueFromText("매체명");
                        sheetStatistics.Cells[0, 1].SetValueFromText("지면");
                        sheetStatistics.Cells[0, 2].SetValueFromText("온라인");
                        // With broadcast enabled there are five columns: name, paper, online,
                        // broadcast and total. Otherwise there are four.
                        if (window.MediaData.AirNewsEnable == true)
                        {
                            sheetStatistics.Cells[0, 3].SetValueFromText("방송");
                            sheetStatistics.Cells[0, 4].SetValueFromText("합계");
                        }
                        else
                        {
                            sheetStatistics.Cells[0, 3].SetValueFromText("합계");
                        }

                        List<ExcelSaveMediaCount> lst = new List<ExcelSaveMediaCount>();
                        int totalPaper = 0;
                        int totalOnline = 0;
                        int totalAirnews = 0;
                        int total = 0;
                        // Counts use the full _listArticle, including the children inserted by
                        // grouped export.
                        foreach (Article ar in _listArticle)
                        {
                            // One row per distinct strMediaData value, matched with exact string
                            // equality.
                            ExcelSaveMediaCount emc = lst.Find(x => x.MediaName == ar.strMediaData);
                            if (emc == null)
                            {
                                emc = new ExcelSaveMediaCount();
                                emc.MediaName = ar.strMediaData;
                                lst.Add(emc);
                            }
                            // Each counted article raises its media row's per-mode and total
                            // counters as well as the overall totals.
                            switch (ar.nArticleMode)
                            {
                                case ArticleMode.PaperArticle:
                                case ArticleMode.CropPaperArticle:
                                    emc.MediaCountPaper++;
                                    emc.MediaCountTotal++;
                                    totalPaper++;
                                    total++;
                                    break;
                                case ArticleMode.OnlineArticle:
                                case ArticleMode.UserMakeArticle:
                                // AefCompatibleArticle is counted as online here, although the
                                // "구분" column above leaves it blank. Modes not listed add to no
                                // counter.
                                case ArticleMode.AefCompatibleArticle:
                                    emc.MediaCountOnline++;
                                    emc.MediaCountTotal++;
                                    totalOnline++;
                                    total++;
                                    break;
                                case ArticleMode.AirNewsArticle:
                                    emc.MediaCountAriNews++;
                                    emc.MediaCountTotal++;
                                    totalAirnews++;
                                    total++;
                                    break;
                            }
                        }

                        #region ==Write Background Color==
                        // Endpoint is the last column index of the statistics table: 3 (D, "합계")
                        // normally and 4 (E) when the broadcast column is added.
                        int Endpoint = 3;
                        if (window.MediaData.AirNewsEnable == true)
                        {
                            Endpoint = 4;
                        }
                        DevExpress.Spreadsheet.Range rngFomart_Header = sheetStatistics.Range.FromLTRB(0, 0, Endpoint, 0);
                        rngFomart_Header.FillColor = System.Drawing.Color.FromArgb(255, 200, 200, 200);
                        #endregion
                        // Media rows are sorted by name using the default string comparer. The
                        // totals row goes directly below the last media row at index lst.Count +
                        // 1.
                        lst = lst.OrderBy(x => x.MediaName).ToList();
                        for (int j = 0; j < lst.Count; j++)
                        {
                            ExcelSaveMediaCount count = lst[j];
                            // Row j + 1, because row 0 holds the headers. Counts are written as
                            // numbers with SetValue, names as text.
                            sheetStatistics.Cells[j + 1, 0].SetValueFromText(count.MediaName);
                            sheetStatistics.Cells[j + 1, 1].SetValue(count.MediaCountPaper);
                            sheetStatistics.Cells[j + 1, 2].SetValue(count.MediaCountOnline);
                            if (window.MediaData.AirNewsEnable == true)
                            {
                                sheetStatistics.Cells[j + 1, 3].SetValue(count.MediaCountAriNews);
                                sheetStatistics.Cells[j + 1, 4].SetValue(count.MediaCountTotal);
                            }
                            else
                            {
                                sheetStatistics.Cells[j + 1, 3].SetValue(count.MediaCountTotal);
                            }
                        }
                        sheetStatistics.Cells[lst.Count + 1, 0].SetValueFromText("합계");
                        sheetStatistics.Cells[lst.Count + 1, 1].SetValue(totalPaper);
                        sheetStatistics.Cells[lst.Count + 1, 2].SetValue(totalOnline);
                        if (window.MediaData.AirNewsEnable == true)
                        {
                            sheetStatistics.Cells[lst.Count + 1, 3].SetValue(totalAirnews);
                            sheetStatistics.Cells[lst.Count + 1, 4].SetValue(total);
                        }
                        else
                        {
                            sheetStatistics.Cells[lst.Count + 1, 3].SetValue(total);
                        }


                        #region ==Write Background Color==
                        // The totals row is filled in a lighter grey than the header row, across
                        // the same columns.
                        DevExpress.Spreadsheet.Range rngFomartTotal_Header = sheetStatistics.Range.FromLTRB(0, lst.Count + 1, Endpoint, lst.Count + 1);
                        rngFomartTotal_Header.FillColor = System.Drawing.Color.FromArgb(255, 220, 220, 220);
                        #endregion
                        // Auto-fit runs after all statistics are written, so the widths follow the
                        // longest media name.
                        DevExpress.Spreadsheet.RangeExtensions.AutoFitColumns(sheetStatistics.GetDataRange());
                        DevExpress.Spreadsheet.RangeExtensions.AutoFitRows(sheetStatistics.GetDataRange());

                        // Adding the statistics sheet would leave it active. Switching back makes
                        // the file open on the article list.
                        book.Worksheets.ActiveWorksheet = sheet;
                    }



                }
                else  //검색기사 없다할 때, 
                {
                    #region ==Empty Articles Message==
                    // Sortable format with ':' and 'T' replaced. For example,
                    // "2020-01-05T13:40:00" becomes "2020-01-05__13-40-00", written to B2 with a
                    // fixed message in C2.
                    string timestr = DateTime.Now.ToString("s");
                    timestr = timestr.Replace(':', '-');
                    timestr = timestr.Replace("T", "__");
                    sheet.Cells[1, 1].SetValueFromText(timestr);
                    sheet.Cells[1, 2].SetValueFromText("No error occured");
                    #endregion
                }

                //Save
                if (File.Exists(filepath) == true)
                {
                    // The old file is removed before saving, as in the other .xlsx writers.
                    File.Delete(filepath);
                }
                book.SaveDocument(filepath);

                bRet = true;
            }
            catch (Exception ex)
            {
                // This catch logs before tracing, the reverse of the other blocks. Failures here
                // never come back as false, because the exception is rethrown.
                string strMsg = "ExcelExportUtil.ArticleListExportToExcel() Error : " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                Trace.WriteLine(ex.Message);
                throw ex;
            }

            return bRet;
        }

        /// <summary>
        /// 보도자료 리스트 csv 및 엑셀(*.xlsx) 파일로 저장
        /// </summary>
        /// <param name="_list">PressRelease List</param>
        /// <param name="_strFilePath">저장할 파일명(csv, xlsx)</param>
        public bool PressReleaseListToExcelFile(List<PressRelease> _list, string _strFilePath)
        {
            bool bRet = false;

            string strFilePath = _strFilePath;

            // Starts at 0. Every path that reaches the branches below has set it from the
            // extension.
            int nType = 0;
            try
            {
                if (Path.GetExtension(strFilePath).ToLower() == ".csv")
                {
                    nType = 0;
                }
                else if (Path.GetExtension(strFilePath).ToLower() == ".xlsx")
                {
                    nType = 1;
                }
                else
                {
                    return bRet;
                }
            }
            catch (Exception e)
            {
                // An exception from the extension check is only traced, and the method returns
                // false.
                Trace.WriteLine(e.Message);
                return bRet;
            }

            #region ==CSV export==
            if (nType == 0)
            {
                // Fixed columns, so the count check below holds as long as the built-in list is
                // not emptied.
                GetPressReleaseColumnInfo();

                if (lisColumnInfo.Count == 0)
                    return false;

                try
                {
                    // Same writer layout as the article CSV: a header line of display names, then
                    // one line per press release.
                    DataTable dt = MakeDataTableFromPressReleaseList(_list);

                    Encoding utf8 = Encoding.UTF8;
                    StreamWriter sw = new StreamWriter(strFilePath, false, utf8);

                    int ColNum = dt.Columns.Count;
                    for (int i = 0; i < ColNum; i++)
                    {
                        sw.Write(dt.Columns[i]);
                        if (i < ColNum - 1)
                            sw.Write(",");
                    }
                    sw.Write(sw.NewLine);
                    foreach (DataRow row in dt.Rows)
                    {
                        for (int i = 0; i < ColNum; i++)
                        {
                            if (!Convert.IsDBNull(row[i]))
                                sw.Write(row[i].ToString());
                            if (i < ColNum - 1)
                                sw.Write(",");
                        }
                        sw.Write(sw.NewLine);
                    }

                    sw.Close();
                    bRet = true;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    string strMsg = "ExcelExportUtil.PressReleaseListToExcelFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                    bRet = false;
                }
            }
            #endregion
            else if (nType == 1)
                bRet = PressReleaseListExportToExcel(_list, strFilePath);

            // A CSV failure comes back as false, while an .xlsx failure arrives as an exception
            // from the writer.
            return bRet;
        }

        /// <summary>
        /// Every press-release column is always written, with fixed widths in millimetres applied
        /// to columns A to G in the same order as the headers. Errors are logged and rethrown.
        /// </summary>
        public bool PressReleaseListExportToExcel(List<PressRelease> _list, string filepath)
        {
            bool bRet = false;

            try
            {
                // New in-memory workbook. Nothing is written until SaveDocument at the end.
                DevExpress.Spreadsheet.Workbook book = new DevExpress.Spreadsheet.Workbook();

                DevExpress.Spreadsheet.Worksheet sheet = book.Worksheets[0];
                sheet.DefaultColumnWidthInCharacters = 18;

                DateTime dtToday = DateTime.Now;

                //마이크로소프트는 첫행이 0

                int rowOffset = 0;
                // Widths are added together with the headers below, so entry k of colSizes is the
                // width for column k.
                List<int> colSizes = new List<int>();

                Dictionary<KeyValuePair<string, string>, bool> dixHeader = new Dictionary<KeyValuePair<string, string>, bool>();

                // The bool true marks every column as written. Each width is added right after its
                // header so the two lists stay aligned.
                dixHeader.Add(new KeyValuePair<string, string>("구분", "%%CATEGORY%%"), true);
                colSizes.Add(20);
                dixHeader.Add(new KeyValuePair<string, string>("보도자료 제목", "%%TITLE%%"), true);
                colSizes.Add(150);
                dixHeader.Add(new KeyValuePair<string, string>("발행일", "%%DATE%%"), true);
                colSizes.Add(40);
                dixHeader.Add(new KeyValuePair<string, string>("엠바고", "%%EMBARGO%%"), true);
                colSizes.Add(40);
                dixHeader.Add(new KeyValuePair<string, string>("작성부서", "%%DEPARTMENT%%"), true);
                colSizes.Add(40);
                dixHeader.Add(new KeyValuePair<string, string>("작성자", "%%WRITER%%"), true);
                colSizes.Add(30);
                dixHeader.Add(new KeyValuePair<string, string>("링크", "%%URL%%"), true);
                colSizes.Add(100);

                int colOffset = 0;


                #region ==Write Header==
                // All seven entries are true, so the headers fill A1 to G1 in insertion order.
                foreach (KeyValuePair<KeyValuePair<string, string>, bool> item in dixHeader)
                {
                    if (item.Value == true)
                    {
                        KeyValuePair<string, string> value = item.Key;
                        string headerLabel = value.Key;

                        string strLTRB_Header = DecToAlphabet(colOffset) + rowOffset.ToString();
                        DevExpress.Spreadsheet.Range rngFomart_Header = sheet.Range.FromLTRB(colOffset, rowOffset, colOffset, rowOffset);
                        rngFomart_Header.Font.Bold = true;
                        rngFomart_Header.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                        rngFomart_Header.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);

                        sheet.Cells[rowOffset, colOffset].SetValueFromText(headerLabel);

                        colOffset++;
                    }
                }
                if (colOffset.Equals(0))
                    return false;

                DevExpress.Spreadsheet.Range rngFomart_HeaderRange = sheet.Range.FromLTRB(0, rowOffset, colOffset - 1, rowOffset);
                rngFomart_HeaderRange.FillColor = System.Drawing.Color.FromArgb(255, 200, 200, 200);

                // The widths below are read as millimetres because of this unit.
                book.Unit = DevExpress.Office.DocumentUnit.Millimeter;

                int i = 1;
                foreach (int width in colSizes)
                {
                    // i = 1 gives 'A' and i = 7 gives 'G'.
                    char c = (char)(65 + i - 1);
                    sheet.Columns[c.ToString()].ColumnWidth = width;
                    i++;
                }

                int nRowIndex = 0;
                int nArticlePos = 0;
                #endregion

                #region ==Write Contents==
                //For, Contents
                nRowIndex = 0;
                nArticlePos = 0;
                // An empty list writes only the header row and still saves the file.
                for (; nRowIndex < _list.Count; nRowIndex++)
                {
                    PressRelease ar = _list[nRowIndex];

                    int nColumnHeader = 0;
                    DevExpress.Spreadsheet.Range rngFomart = null;

                    //---------본문.---------
                    {
                        nColumnHeader = 0;
                        foreach (KeyValuePair<KeyValuePair<string, string>, bool> item in dixHeader)
                        {
                            if (item.Value == true)
                            {
                                string strLTRB_Contents = DecToAlphabet(nColumnHeader) + (nRowIndex + rowOffset + 1).ToString();
                                // Row nRowIndex + 1, so the first press release lands on row index
                                // 1, which Excel shows as row 2.
                                rngFomart = sheet.Range.FromLTRB(nColumnHeader, nRowIndex + rowOffset + 1, nColumnHeader, nRowIndex + rowOffset + 1);
                                rngFomart.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                                rngFomart.Alignment.Vertical = (DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center);

                                // The text format keeps dates and numbers exactly as they were
                                // typed.
                                rngFomart.NumberFormat = "@";

                                KeyValuePair<string, string> value = item.Key;
                                string strFormat_Contents = value.Value;

                                strFormat_Contents = strFormat_Contents.Replace("%%CATEGORY%%", ar.CategoryName);
                                // Same folding of %%TITLE_LINK%% into %%TITLE%% as in the article
                                // exports.
                                strFormat_Contents = strFormat_Contents.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                strFormat_Contents = strFormat_Contents.Replace("%%TITLE%%", ar.Title);

                                strFormat_Contents = strFormat_Contents.Replace("%%DATE%%", ar.PubDate);
                                strFormat_Contents = strFormat_Contents.Replace("%%EMBARGO%%", ar.Embargo);
                                strFormat_Contents = strFormat_Contents.Replace("%%DEPARTMENT%%", ar.Department);
                                strFormat_Contents = strFormat_Contents.Replace("%%WRITER%%", ar.Writer);
                                // The link column receives OutLink as plain text. No hyperlink is
                                // added in this export.
                                strFormat_Contents = strFormat_Contents.Replace("%%URL%%", ar.OutLink);

                                sheet.Cells[nRowIndex + rowOffset + 1, nColumnHeader].SetValueFromText(strFormat_Contents);
                                nColumnHeader++;
                            }
                        }
                    }
                    nArticlePos++;
                }
                #endregion

                if (File.Exists(filepath) == true)
                {
                    File.Delete(filepath);
                }
                // The file is saved only after every row has been written.
                book.SaveDocument(filepath);

                bRet = true;
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so a caller sees failures here as exceptions rather than as
                // false.
                string strMsg = "ExcelExportUtil.PressReleaseListExportToExcel() Error : " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (null != ex.TargetSite ? ex.TargetSite.ToString() : ""));
                Trace.WriteLine(ex.Message);
                throw ex;
            }

            return bRet;
        }



        /// <summary>
        /// Stores the arguments in fields, shows the busy indicator and starts the export on the
        /// shared BackgroundWorker. It returns false, with the busy indicator already shown, if the
        /// worker is still running. _listColumnOrder replaces the stored order only when given.
        /// </summary>
        public bool ArticleListToExcelFileOnBackground_Added(List<Article> _list, string _strFilePath, bool _urlInTitle, bool _addStatistic, bool _sukgan_exist, bool _gapan_exist, List<string> _listColumnOrder = null, bool _bIsSearchList = false)
        {
            // Every argument goes into a field because DoWork takes no parameters. A second call
            // before the worker reads them overwrites the values.
            listArticle = _list;
            strFilePath = _strFilePath;
            urlInTitle = _urlInTitle;
            addStatistic = _addStatistic;
            bIsSearchList = _bIsSearchList;
            sukgan_exist = _sukgan_exist;
            gapan_exist = _gapan_exist;
            if (_listColumnOrder != null)
            {
                this.listColumnOrder = _listColumnOrder;
            }
            // The busy indicator and wait cursor are reset only in RunWorkerCompleted.
            window.busyMainWindow.BusyContent = "엑셀 파일 저장중...";
            window.busyMainWindow.IsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;
            // Reset so that a success from an earlier run is not reported for this one.
            bSaveRet = false;

            // These handlers are attached on every call, to the one worker kept for the lifetime
            // of this object.
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            // backgroundWorker is the property that returns _backgroundWorker, so all three
            // handlers attach to the same worker.
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);

            // RunWorkerAsync throws InvalidOperationException on a worker that is already running,
            // so the start is guarded by IsBusy.
            if (!_backgroundWorker.IsBusy)
            {
                _backgroundWorker.RunWorkerAsync();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same as ArticleListToExcelFileOnBackground_Added, but it does not set sukgan_exist or
        /// gapan_exist, so those keep their last values. It does not report whether the worker
        /// started.
        /// </summary>
        public void ArticleListToExcelFileOnBackground(List<Article> _list, string _strFilePath, bool _urlInTitle, bool _addStatistic, List<string> _listColumnOrder = null, bool _bIsSearchList = false)
        {
            // Field copies for DoWork, as in the _Added variant.
            listArticle = _list;
            strFilePath = _strFilePath;
            urlInTitle = _urlInTitle;
            addStatistic = _addStatistic;
            bIsSearchList = _bIsSearchList;
            if (_listColumnOrder != null)
            {
                this.listColumnOrder = _listColumnOrder;
            }

            // Same busy indicator and wait cursor as the _Added variant, reset by the completion
            // handler.
            window.busyMainWindow.BusyContent = "엑셀 파일 저장중...";
            window.busyMainWindow.IsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;
            bSaveRet = false;

            // Same handler attachment as the _Added variant, on the same shared worker.
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);

            // If the worker is busy, nothing starts and nothing is reported to the caller.
            if (!_backgroundWorker.IsBusy)
            {
                _backgroundWorker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Exposes the worker. Assigning a new one replaces the field that both entry points use,
        /// while handlers already attached stay on the old worker.
        /// </summary>
        public BackgroundWorker backgroundWorker
        {
            get
            {
                return _backgroundWorker;
            }
            set
            {
                _backgroundWorker = value;
            }
        }
        /// <summary>
        /// Runs on a worker thread. The Excel path reads window settings and may fetch article data
        /// from the server from here. Its return value is stored in bSaveRet for the completion
        /// handler.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The field values are read once, when the work starts. The result goes to bSaveRet
            // instead of e.Result.
            bSaveRet = ArticleListToExcelFile(listArticle, strFilePath, urlInTitle, addStatistic, sukgan_exist, gapan_exist);
        }
        /// <summary>
        /// Result of the last background save. Each entry point resets it to false, and the
        /// completion handler reads it.
        /// </summary>
        bool bSaveRet = false;
        /// <summary>
        /// Runs when the worker finishes. It clears the wait cursor and busy indicator, then shows
        /// the failure message when the work was cancelled, threw an exception, or returned false.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises RunWorkerCompleted through the synchronisation context
            // captured when RunWorkerAsync was called, so this handler can change the cursor and
            // window when that call came from the UI thread.
            Mouse.OverrideCursor = null;

            // All three outcomes restore the busy indicator and window the same way. Only the
            // condition for showing the failure message differs.
            if (e.Cancelled == true)
            {
                // 작업취소시
                window.busyMainWindow.BusyContent = "잠시만 기다려주세요...";
                window.busyMainWindow.IsBusy = false;
                window.Activate();
                // The message starts with CustomMessage, so callers can change its subject by
                // setting that field beforehand.
                CustomMessageBox.Show(CustomMessage + " 엑셀 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
            else if (e.Error != null)
            {
                // 예외 발생시
                window.busyMainWindow.BusyContent = "잠시만 기다려주세요...";
                window.busyMainWindow.IsBusy = false;
                window.Activate();
                CustomMessageBox.Show(CustomMessage + " 엑셀 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);

            }
            else
            {
                window.busyMainWindow.BusyContent = "잠시만 기다려주세요...";
                window.busyMainWindow.IsBusy = false;
                window.Activate();
                // A normal finish shows the message only when the save returned false, for example
                // for an unsupported extension or an empty column selection.
                if (bSaveRet == false)
                    CustomMessageBox.Show(CustomMessage + " 엑셀 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);
            }

            // After every run, the article list is cleared and released and grouped export is
            // switched off. Clearing also empties the list the caller passed in, since the same
            // instance was stored.
            listArticle.Clear();
            listArticle = null;
            window.ScrapListTreeViewGrid.scrapGroupToExcel = false;
        }

        /// <summary>
        /// Attached with WorkerReportsProgress set. DoWork makes no ReportProgress call, so this
        /// handler does not run during the export.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
    }
}
