/*
 * Imports a scrap-book file into the main window's scrap data in three stages. Open3mf runs an
 * external helper executable that converts a .3mf or .vmf file into a text file in a fresh temp
 * folder, shows a progress window on its own STA thread while it polls for that output, and then
 * passes the output to Load3mf. Load3mf sorts the text into raw blocks held in instance lists:
 * group folders, scrap-list entries, LMS entries, the book block, pages with their clippings,
 * backgrounds and subtitle lines. Load3mfScrapData then uses those lists in a fixed order (groups,
 * scrap list, LMS, paper size, pages, subtitles), so that the group-number and serial-rewrite
 * dictionaries are filled before the later passes read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// Holds both the conversion state (progress-window handle and output path) and the parsed
    /// block lists between Load3mf and Load3mfScrapData. One instance should not run two imports at
    /// once, because the lists are cleared and refilled on each Load3mf call.
    /// </summary>
    public class ConverFor3mf
    {
        /// <summary>
        /// Main window whose li paths, scrapData collections, temp box and editors the import reads
        /// and changes.
        /// </summary>
        private readonly MainWindow window;
        /// <summary>
        /// Native handle of the progress window. It is reset to IntPtr.Zero before each progress
        /// thread starts and set by that thread after Show. Any PBM_SETPOS or WM_THREAD_STOP sent
        /// before that assignment goes to IntPtr.Zero.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;
        /// <summary>
        /// Path where the converted file is expected: the new temp folder plus the input's own file
        /// name. It stays set after Open3mf returns.
        /// </summary>
        public string outfilepath = "";

        public ConverFor3mf(MainWindow _window)
        {
            window = _window;
        }

        /// <summary>
        /// Converts and loads one file. It returns without any message unless the extension is
        /// exactly ".3mf" or ".vmf" and the file exists. The comparison is case-sensitive, so
        /// "book.3MF" is ignored. After conversion it calls Load3mf on the helper's output. Any
        /// exception escaping the steps shows a message box and stops the progress window.
        /// </summary>
        public void Open3mf(string filepath, bool bPremiumDownMode = false)
        {
            try
            {
                string filename = Path.GetFileName(filepath);
                string strExtname = Path.GetExtension(filename);
                if ((strExtname != ".3mf" && strExtname != ".vmf") || !File.Exists(filepath))
                    return;

                // Each run gets its own GUID-named folder under window.li.strTempPath. The folder
                // is deleted first if it somehow exists, so an old output file cannot satisfy the
                // existence check after polling.
                string temppath = $"{window.li.strTempPath}{Path.DirectorySeparatorChar}{new Util().MakeGUID()}";
                if (Directory.Exists(temppath))
                    Directory.Delete(temppath, true);

                Directory.CreateDirectory(temppath);

                string exepath = $"{window.li.strAppPath}{Path.DirectorySeparatorChar}AEFImageMaker.exe";
                // The helper is expected to write a file with the input's name into the temp
                // folder. For example, input "C:\in\book.3mf" gives
                // "<strTempPath>\<guid>\book.3mf".
                outfilepath = $"{temppath}{Path.DirectorySeparatorChar}{filename}";
                try
                {
                    // Every running instance of the helper is killed before a new one starts.
                    // Completion is detected by no process of that name remaining, so a leftover
                    // instance would keep the poll loop waiting. Kill failures are only traced.
                    foreach (var p in System.Diagnostics.Process.GetProcessesByName("AEFImageMaker"))
                    {
                        p.Kill();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                // Window size and screen rectangle are read here on the UI thread, because the
                // progress thread cannot touch the main window's properties. Only the copied
                // values (rt_window, pt) cross into the lambda.
                RECT rt_window;
                double width = window.ActualWidth;
                double height = window.ActualHeight;
                Util.GetWindowRect(new WindowInteropHelper(window).Handle, out rt_window);

                string msg = "파일 변환 중...";
                send_param = IntPtr.Zero;
                // Centre of the main window in window-relative units. The thread adds
                // rt_window.Left and Top to turn it into a screen position. For example, Left 100,
                // width 800 and a 300-wide progress window give wnd.Left = 100 + (400 - 150) =
                // 350.
                System.Windows.Point pt = new System.Windows.Point(width / 2, height / 2);
                // rt_window is boxed into a single object. It is passed to the progress window
                // through Tag and also waited on below. Monitor.Wait can only return early if
                // something pulses this same object.
                Object _lockobj = rt_window;
                // The progress window is created, positioned manually, shown and given its own
                // message loop by Dispatcher.Run on this thread. The loop keeps running until that
                // dispatcher shuts down, which the WM_THREAD_STOP messages sent later are meant to
                // trigger.
                Thread th = new Thread(() =>
                {
                    ProgressWindow wnd = null;
                    wnd = new ProgressWindow(0, msg);
                    wnd.Left = rt_window.Left + (pt.X - (wnd.Width / 2));
                    wnd.Top = rt_window.Top + (pt.Y - (wnd.Height / 2));
                    wnd.WindowStartupLocation = WindowStartupLocation.Manual;
                    wnd.Tag = _lockobj;
                    wnd.Show();
                    send_param = new WindowInteropHelper(wnd).Handle;
                    // Resets the progress bar position to zero as soon as the window handle
                    // exists.
                    Util.SendMessage(send_param, Util.PBM_SETPOS, (IntPtr)0, (IntPtr)0);
                    Dispatcher.Run();
                });
                // A WPF window needs an STA thread, and the apartment state must be set before
                // Start.
                th.SetApartmentState(ApartmentState.STA);
                th.Start();
                // Waits at most 2000 ms for a pulse on _lockobj. On timeout it logs an error and
                // sends WM_THREAD_STOP to whatever handle send_param holds at that moment, then
                // continues with the conversion either way.
                lock (_lockobj)
                {
                    if (!Monitor.Wait(_lockobj, 2000))
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                        Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                    }
                }

                // The helper gets one argument string of input path and output folder joined by
                // "||". For example: "C:\in\book.3mf||C:\tmp\<guid>".
                System.Diagnostics.Process.Start(exepath, filepath + "||" + temppath);

                // Each pass sleeps 10 ms and the counter stops the loop once it exceeds 100000.
                // That is 100001 passes, so at least about 1000 seconds of sleeping plus
                // process-enumeration time, before giving up without completion.
                int nTimeoutValue = 0;
                bool bProcessComplete = false;
                try
                {
                    while (true)
                    {
                        if (nTimeoutValue > 100000)
                            break;
                        Thread.Sleep(10);
                        // Completion needs both conditions: no helper process remains, and the
                        // output file exists. If the helper exits without output, polling
                        // stops without completion.
                        if (System.Diagnostics.Process.GetProcessesByName("AEFImageMaker").Length == 0)
                        {
                            // After the helper disappears, a 100 ms pause runs before checking for
                            // the output file.
                            Thread.Sleep(100);
                            if (File.Exists(outfilepath))
                            {
                                bProcessComplete = true;
                                break;
                            }
                            break;
                        }
                        nTimeoutValue++;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    bProcessComplete = false;
                }
                // The progress window is told to stop on every path out of polling: success,
                // timeout, helper exiting without output, or an exception while polling.
                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);

                if (!bProcessComplete)
                    return;

                if (File.Exists(outfilepath))
                {
                    // A wait cursor and a hidden owned LoadingWindow bracket Load3mf.
                    // Load3mfScrapData is async void, so Load3mf can return at its first pending
                    // download. The window may then close and the cursor reset before the
                    // page-building work finishes.
                    Mouse.OverrideCursor = Cursors.Wait;
                    LoadingWindow loadingLoader = new LoadingWindow("스크랩 내용 불러오는 중...")
                    {
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = window
                    };
                    loadingLoader.Hide();
                    Load3mf(outfilepath);
                    loadingLoader.Close();
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                // The exception text is appended to the fixed message prefix. WM_THREAD_STOP is
                // sent again so the progress thread does not outlive a failure that happened after
                // it started.
                CustomMessageBox.Show("열기 실패 " + ex.Message, Default.MESSAGEBOX_HEADER, true);
                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Raw text blocks collected by Load3mf. Each entry is the block's header line followed by
        /// its non-blank body lines, joined with "\r\n". Load3mfScrapData splits them back on
        /// "\r\n" and then on "::".
        /// </summary>
        List<string> listScrapListFolderString = new List<string>();
        List<string> listScrapListArticleString = new List<string>();
        List<string> listLMSArticleString = new List<string>();
        /// <summary>
        /// Only the last "OBJ::ScrapBook" block in the file is kept; an earlier one is overwritten.
        /// </summary>
        string ScrapBookString = "";
        /// <summary>
        /// Pages in file order. Each ConvertScrapPage carries its own header block and the
        /// "OBJ::Scrap::" clipping blocks that followed it.
        /// </summary>
        List<ConvertScrapPage> listScrapPage = new List<ConvertScrapPage>();
        List<string> listScrapPageBackgroundString = new List<string>();
        /// <summary>
        /// Unlike the other lists, this one holds individual body lines from
        /// "OBJ::SubtitleLocation" blocks, not whole blocks.
        /// </summary>
        List<string> listScrapSubtitleString = new List<string>();

        /// <summary>
        /// Parses the converted text file and fills the block lists, then calls Load3mfScrapData.
        /// If the file is missing it returns before clearing the old state is used, and no import
        /// happens.
        /// </summary>
        public void Load3mf(string filepath)
        {
            try
            {
                // All lists are cleared first, so a second import through the same instance does
                // not mix in blocks from the previous file.
                listScrapListFolderString.Clear();
                listScrapListArticleString.Clear();
                listLMSArticleString.Clear();
                ScrapBookString = "";
                listScrapPage.Clear();
                listScrapPageBackgroundString.Clear();
                listScrapSubtitleString.Clear();

                string[] lines;
                // The converted file is read with code page 51949.
                if (File.Exists(filepath))
                    lines = File.ReadAllLines(filepath, System.Text.Encoding.GetEncoding(51949));
                else
                    return;

                string article_path = $"{window.li.strTempPath}{Path.DirectorySeparatorChar}{new Util().MakeGUID()}{Path.DirectorySeparatorChar}";

                int nline = 0;

                ConvertScrapPage cPage = null;

                // Dispatches on the start of each line. The prefixes do not collide:
                // "OBJ::ScrapPage::" does not start with "OBJ::Scrap::" because "Page" follows
                // "Scrap". "OBJ::ScrapListFolder::Folder" does not start with "OBJ::ScrapList::".
                // The book block needs an exact trimmed match, so "OBJ::ScrapBookBg" reaches its
                // own branch further down.
                while (nline < lines.Length)
                {
                    string strline = lines[nline];
                    // Blank lines, "SET::" lines and lines starting with "end" (including the
                    // terminator left behind by each block reader) are consumed one at a time.
                    if (strline.Trim() == "")
                    {
                        nline++;
                        continue;
                    }
                    else if (strline.IndexOf("SET::") == 0)
                    {
                        nline++;
                        continue;
                    }
                    else if (strline.IndexOf("end") == 0)
                    {
                        nline++;
                        continue;
                    }
                    else if (strline.IndexOf("OBJ::ScrapListFolder::Folder") == 0)
                    {
                        // Each block reader advances before reading, so the header line is not
                        // read twice. It stops on the first line that starts with "end" and leaves
                        // that line for the outer loop to skip. If the file ends before an "end"
                        // line, indexing past the array throws, the outer catch traces it, and
                        // Load3mfScrapData is never called.
                        string artlistFolderString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            artlistFolderString += "\r\n" + innerstrline;
                        }
                        listScrapListFolderString.Add(artlistFolderString);
                    }
                    else if (strline.IndexOf("OBJ::ScrapList::") == 0)
                    {
                        string artlistString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            artlistString += "\r\n" + innerstrline;
                        }
                        listScrapListArticleString.Add(artlistString);
                    }
                    else if (strline.IndexOf("OBJ::LMS::") == 0)
                    {
                        string lmsString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            lmsString += "\r\n" + innerstrline;
                        }
                        listLMSArticleString.Add(lmsString);
                    }
                    else if (strline.Trim() == "OBJ::ScrapBook")
                    {
                        // Lines starting with "end" end the block. A line such as "endnote" would
                        // also end it, because only the prefix is tested.
                        string scrapBookString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            scrapBookString += "\r\n" + innerstrline;
                        }
                        ScrapBookString = scrapBookString;
                    }
                    else if (strline.IndexOf("OBJ::ScrapPage::") == 0)
                    {
                        string scrapPageString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            scrapPageString += "\r\n" + innerstrline;
                        }
                        // cPage always points at the most recently read page. Clipping blocks are
                        // attached to it, and clippings that appear before any page block are
                        // dropped.
                        cPage = new ConvertScrapPage();
                        cPage.ScrapPageString = scrapPageString;
                        listScrapPage.Add(cPage);
                    }
                    else if (strline.IndexOf("OBJ::Scrap::") == 0)
                    {
                        string scrapString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            scrapString += "\r\n" + innerstrline;
                        }
                        if (cPage != null)
                            cPage.listScrapArticleString.Add(scrapString);
                    }
                    else if (strline.IndexOf("AEF::") == 0)
                    {
                        // An "AEF::" header such as "AEF::A123::x" yields "A123.aef". After
                        // removing the prefix, "::" is found at index 4 and the name is cut there.
                        // The name must be non-empty, so "::" has to be at index 1 or later.
                        string aefstring = strline;
                        string filename = strline.Replace("AEF::", "").Trim();
                        if (filename != null && filename != "" && filename.IndexOf("::") >= 1)
                        {
                            filename = filename.Substring(0, filename.IndexOf("::"));
                            filename += ".aef";
                            string filefullpath_n = article_path + filename;
                            bool bIsImageData = false;
                            // This reader has no "end" terminator. It scans until the next line
                            // that starts with "OBJ::", "AEF::" or "IMG::", and leaves that line
                            // for the outer loop. Lines from "<Image Files>" onward are kept out
                            // of aefstring.
                            while (true)
                            {
                                nline++;
                                string innerstrline = lines[nline];
                                if (innerstrline.IndexOf("OBJ::") == 0 ||
                                    innerstrline.IndexOf("AEF::") == 0 ||
                                    innerstrline.IndexOf("IMG::") == 0)
                                    break;
                                // The "<Image Files>" test comes before the blank-line skip, so
                                // the marker is seen even though body blanks are dropped.
                                if (innerstrline.IndexOf("<Image Files>") == 0)
                                    bIsImageData = true;
                                else if (innerstrline.Trim() == "")
                                    continue;
                                if (!bIsImageData)
                                    aefstring += "\r\n" + innerstrline;
                            }
                        }
                    }
                    else if (strline.IndexOf("IMG::") == 0)
                    {
                        // "IMG::" headers are named the same way as AEF ones but with ".png".
                        // Their body lines are skipped up to the next marker line.
                        string imageFileName = strline.Replace("IMG::", "").Trim();
                        if (imageFileName != null && imageFileName != "" && imageFileName.IndexOf("::") >= 1)
                        {
                            imageFileName = imageFileName.Substring(0, imageFileName.IndexOf("::"));
                            imageFileName += ".png";
                            string filefullpath_n = article_path + imageFileName;

                            while (true)
                            {
                                nline++;
                                string innerstrline = lines[nline];
                                if (innerstrline.IndexOf("OBJ::") == 0 ||
                                    innerstrline.IndexOf("AEF::") == 0 ||
                                    innerstrline.IndexOf("IMG::") == 0)
                                    break;
                                if (innerstrline.Trim() == "")
                                    continue;
                            }
                        }
                    }
                    else if (strline.IndexOf("OBJ::ScrapBookBg") == 0)
                    {
                        string scrapBookBgString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            scrapBookBgString += "\r\n" + innerstrline;
                        }
                        listScrapPageBackgroundString.Add(scrapBookBgString);
                    }
                    else if (strline.IndexOf("OBJ::MultiMode") == 0)
                    {
                        // MultiMode blocks are read through to their "end" so their body lines are
                        // not mistaken for other entries. The text is not stored.
                        string multiModeString = strline;
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            multiModeString += "\r\n" + innerstrline;
                        }
                    }
                    else if (strline.IndexOf("OBJ::SubtitleLocation") == 0)
                    {
                        while (true)
                        {
                            nline++;
                            string innerstrline = lines[nline];
                            if (innerstrline.IndexOf("end") == 0)
                                break;
                            if (innerstrline.Trim() == "")
                                continue;
                            // Each non-blank body line becomes one subtitle entry.
                            listScrapSubtitleString.Add(innerstrline);
                        }
                    }
                    else
                    {
                        // Any other line is skipped one at a time.
                        nline++;
                    }
                }

                // The converted file's path is passed on so Load3mfScrapData can find the
                // extracted images and .aef files in the same folder.
                Load3mfScrapData(filepath);
            }
            catch (Exception ex)
            {
                // Exceptions are only traced. The user sees no message, and nothing from the
                // partly read file is applied.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Applies the parsed blocks to window.scrapData. The whole body sits in one try, so an
        /// exception in the group, scrap-list, LMS or paper-size passes ends the import at that
        /// point. Clippings have their own inner try. Being async void, it runs synchronously only
        /// up to its first pending await, and callers cannot wait for it.
        /// </summary>
        private async void Load3mfScrapData(string path)
        {
            try
            {
            // Directory of the converted file. Clipping images and .aef files are looked up here
            // and must resolve inside it.
            string folderpath = Path.GetDirectoryName(path);
            Dictionary<string, string> dicScrapGroup = new Dictionary<string, string>();

            // Each folder block gives one group. Key "0" is the group number and key "1" the
            // title, both split on "::" with empty parts removed. For example, "1::Sports" gives
            // the title "Sports". A line like "1::" has only one part and is ignored.
            foreach (string innerstring in listScrapListFolderString)
            {
                string[] inneritem = innerstring.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string grp_num = "";
                string grp_title = "";
                foreach (string item in inneritem)
                {
                    string[] items = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length <= 1)
                        continue;
                    switch (items[0])
                    {
                        case "0":
                            grp_num = items[1];
                            break;
                        case "1":
                            grp_title = items[1];
                            break;
                    }
                }
                // A group needs both a number and a title. Otherwise it is not registered and
                // clippings referring to it get no group.
                if (grp_num == "" || grp_title == "")
                    continue;

                // Dictionary.Add throws on a repeated group number, which ends the whole import in
                // the outer catch.
                dicScrapGroup.Add(grp_num, grp_title);
                bool IsGroupExist = false;
                // Groups are matched by title. A new ScrapGroup is created only when none already
                // has that name, so importing the same file twice does not duplicate groups.
                foreach (ScrapGroup group in window.scrapData.colScrapGroup)
                {
                    if (group.strName == grp_title)
                    {
                        IsGroupExist = true;
                        break;
                    }
                }
                if (!IsGroupExist)
                {
                    ScrapGroup newgroup = new ScrapGroup(grp_title, window.scrapData);
                    window.scrapData.colScrapGroup.Add(newgroup);
                }
            }

            // Maps an original serial to the "_UC" serial generated for it. The scrap-list, LMS
            // and clipping passes share it, so one original serial resolves to one rewritten
            // serial across all three.
            Dictionary<string, string> dicSerialToUCSerial = new Dictionary<string, string>();
            foreach (string innerstring in listScrapListArticleString)
            {
                string[] inneritem = innerstring.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // The mode code after "OBJ::ScrapList::" selects the article type: SA, SOA, SAE,
                // TB or SI. Any other code leaves the ImageArticle default.
                string artModeString = inneritem[0].Replace("OBJ::ScrapList::", "");
                ArticleMode artmode = ArticleMode.ImageArticle;
                switch (artModeString)
                {
                    case "SA":
                        artmode = ArticleMode.PaperArticle;
                        break;
                    case "SOA":
                        artmode = ArticleMode.OnlineArticle;
                        break;
                    case "SAE":
                        artmode = ArticleMode.AefCompatibleArticle;
                        break;
                    case "TB":
                        artmode = ArticleMode.TextBoxArticle;
                        break;
                    case "SI":
                        artmode = ArticleMode.ImageArticle;
                        break;
                }

                string strTitle = "";
                string strSerial = "";
                string strCategory = "";
                string strCoordinate = "";
                string strReporter = "";
                string strScrapGroup = "";
                foreach (string item in inneritem)
                {
                    string[] items = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length <= 1)
                        continue;
                    // The listed keys are skipped with continue, which moves to the next line of
                    // the block. Only keys 3, 22, 24, 25, 26 and 28 are used. A key outside both
                    // groups is ignored as well.
                    switch (items[0])
                    {
                        case "1":
                            continue;
                        case "2":
                            continue;
                        case "29":
                            continue;
                        case "30":
                            continue;
                        case "31":
                            continue;
                        case "32":
                            continue;
                        case "33":
                            continue;
                        case "34":
                            continue;
                        case "36":
                            continue;
                        case "39":
                            continue;
                        case "51":
                            continue;
                        case "52":
                            continue;
                        case "54":
                            continue;
                        case "60":
                            continue;
                        case "61":
                            continue;
                        case "62":
                            continue;
                        case "63":
                            continue;
                        case "65":
                            continue;
                        case "70":
                            continue;
                        case "100":
                            continue;
                        // Key 3 is turned into a group title through dicScrapGroup. An unknown
                        // number throws KeyNotFoundException inside this small try, which is
                        // traced, and strScrapGroup stays empty.
                        case "3":
                            try { strScrapGroup = dicScrapGroup[items[1].Trim()]; }
                            catch (Exception ex)
                            { System.Diagnostics.Trace.WriteLine(ex.Message); }
                            break;
                        case "22":
                            strTitle = items[1].Trim();
                            break;
                        case "24":
                            strReporter = items[1].Trim();
                            break;
                        case "25":
                            strSerial = items[1].Trim();
                            break;
                        case "26":
                            strCategory = items[1].Trim();
                            break;
                        case "28":
                            strCoordinate = items[1].Trim();
                            break;
                    }
                }
                // Only paper articles are created in this pass; scrap-list entries of other modes
                // are read and dropped.
                if (artmode == ArticleMode.PaperArticle)
                {
                    Article article = new Article(window.si, window);
                    // If the character at index 15 is not a digit, the serial is replaced with its
                    // first 15 characters plus "_UC" and the time as HHmmss plus four-digit
                    // milliseconds. For example, at 09:05:07.042 "ABCDEFGHIJKLMNOX" becomes
                    // "ABCDEFGHIJKLMNO_UC0905070042". A serial shorter than 16 characters throws
                    // here and ends the import.
                    if (strSerial[15] < '0' || strSerial[15] > '9') // 숫자 체크 시 문자 뒤쪽 부분 체크
                    {
                        DateTime dt = DateTime.Now;
                        string str_guId = strSerial.Substring(0, 15) + "_UC" + dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2") + dt.Millisecond.ToString("D4");

                        // When the original serial is already a key, the key is altered, not the
                        // new serial. The first 15 characters get three upper-cased GUID
                        // characters appended, repeated until unused. The _UC value built above is
                        // still what the article receives.
                        while (dicSerialToUCSerial.ContainsKey(strSerial)) // 중복 체크
                        {
                            strSerial = strSerial.Substring(0, 15) + new Util().MakeGUID().Substring(0, 3).ToUpper();
                        }
                        dicSerialToUCSerial.Add(strSerial, str_guId);
                        strSerial = str_guId;
                    }
                    article.strSerial = strSerial;
                    article.strCategory = strCategory;
                    article.strTitle = strTitle;
                    article.strReporter = strReporter;
                    article.strCoordinate = strCoordinate;
                    // The page name is taken from characters 12 to 14, upper-cased, with the "면"
                    // suffix. A rewritten serial is always longer than 15, so this applies to it.
                    if (strSerial.Length > 15)
                        article.strPageName = strSerial.Substring(12, 3).ToUpper() + "면";
                    // This is the first await in the method. If the download does not finish
                    // synchronously, control goes back to Load3mf and Open3mf from here.
                    await article.DownloadArticleFile();
                    // The group is assigned by exact title. An entry whose key 3 was missing or
                    // unknown matches only a group whose name is empty.
                    foreach (ScrapGroup group in window.scrapData.colScrapGroup)
                    {
                        if (group.strName == strScrapGroup)
                        {
                            article.Temp_ScrapGroup = group;
                            break;
                        }
                    }
                    article.bIsScrapped = true;
                }
            }
            // Scale factor applied to every clipping coordinate and text-box font size. It starts
            // at 1 and changes only when the book block selects paper code 1 or 2.
            double dPaperRatio = 1;
            foreach (string innerstring in listLMSArticleString)
            {
                string[] inneritem = innerstring.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string artModeString = inneritem[0].Replace("OBJ::LMS::", "");
                ArticleMode artmode = ArticleMode.ImageArticle;
                switch (artModeString)
                {
                    case "SA":
                        artmode = ArticleMode.PaperArticle;
                        break;
                    case "SOA":
                        artmode = ArticleMode.OnlineArticle;
                        break;
                    case "SAE":
                        artmode = ArticleMode.AefCompatibleArticle;
                        break;
                    case "TB":
                        artmode = ArticleMode.TextBoxArticle;
                        break;
                    case "SI":
                        artmode = ArticleMode.ImageArticle;
                        break;
                }

                string strTitle = "";
                string strSerial = "";
                string strCategory = "";
                string strCoordinate = "";
                string strReporter = "";
                foreach (string item in inneritem)
                {
                    string[] items = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length <= 1)
                        continue;
                    switch (items[0])
                    {
                        case "1":
                            continue;
                        case "2":
                            continue;
                        case "29":
                            continue;
                        case "30":
                            continue;
                        case "31":
                            continue;
                        case "32":
                            continue;
                        case "33":
                            continue;
                        case "34":
                            continue;
                        case "39":
                            continue;
                        case "51":
                            continue;
                        case "52":
                            continue;
                        case "54":
                            continue;
                        case "60":
                            continue;
                        case "61":
                            continue;
                        case "62":
                            continue;
                        case "63":
                            continue;
                        case "65":
                            continue;
                        case "70":
                            continue;
                        case "100":
                            continue;
                        case "3":
                            try { string str_id = dicScrapGroup[items[1].Trim()]; }
                            catch (Exception ex)
                            { System.Diagnostics.Trace.WriteLine(ex.Message); }
                            break;
                        case "22":
                            strTitle = items[1].Trim();
                            break;
                        case "24":
                            strReporter = items[1].Trim();
                            break;
                        case "25":
                            strSerial = items[1].Trim();
                            break;
                        case "26":
                            strCategory = items[1].Trim();
                            break;
                        case "28":
                            strCoordinate = items[1].Trim();
                            break;
                    }
                }
                List<Article> lstTempArticle = new List<Article>();
                if (artmode == ArticleMode.PaperArticle)
                {
                    Article article = null;
                    // Same serial rewrite as the scrap-list pass, but an existing mapping is
                    // reused first. An LMS entry for a serial already seen there therefore gets
                    // the same "_UC" serial and can find that article below.
                    if (strSerial[15] < '0' || strSerial[15] > '9') // 숫자 체크 시 문자 뒤쪽 부분 체크
                    {
                        string str_guId = "";
                        if (dicSerialToUCSerial.ContainsKey(strSerial))
                            str_guId = dicSerialToUCSerial[strSerial];
                        if (str_guId == "")
                        {
                            DateTime dt = DateTime.Now;
                            str_guId = strSerial.Substring(0, 15) + "_UC" + dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2") + dt.Millisecond.ToString("D4");
                            dicSerialToUCSerial.Add(strSerial, str_guId);
                        }
                        if (str_guId != "")
                        {
                            strSerial = str_guId;
                        }
                    }
                    // An article already in colScrapArticle with the same serial is reused. Only
                    // when none exists is a new one filled from the parsed fields and downloaded.
                    foreach (Article ar in window.scrapData.colScrapArticle)
                    {
                        if (ar.strSerial == strSerial)
                        {
                            article = ar;
                            break;
                        }
                    }
                    if (article == null)
                    {
                        article = new Article(window.si, window);
                        article.strSerial = strSerial;
                        article.strCategory = strCategory;
                        article.strTitle = strTitle;
                        article.strReporter = strReporter;
                        article.strCoordinate = strCoordinate;
                        if (strSerial.Length > 15)
                            article.strPageName = strSerial.Substring(12, 3).ToUpper() + "면";

                        await article.DownloadArticleFile();
                    }
                    lstTempArticle.Add(article);
                }
                // Called once per LMS block. The list holds one article for paper entries and is
                // empty for any other mode.
                window.gridScrapTempBox.AddArticlesToScrapTempBox(lstTempArticle, false, true);
            }

            // The defaults 793 by 1122 stay in effect unless the book block's key "0" gives paper
            // code 1 or 2.
            string str_paper = "";
            string str_paper_r = "";
            int nPWidth = 793;
            int nPHeight = 1122;
            if (ScrapBookString != "")
            {
                string[] inneritem = ScrapBookString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in inneritem)
                {
                    string[] items = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length <= 1)
                        continue;
                    switch (items[0])
                    {
                        case "0":
                            str_paper_r = items[1].Trim();
                            break;
                        case "3":
                            str_paper = items[1].Trim();
                            break;
                    }
                }

                // Key "0" must be an integer. If it is missing, int.Parse throws and the import
                // ends before any page is built. Code 1 gives 971 by 1375 with ratio 971/793,
                // about 1.2245. Code 2 gives 1122 by 1587 with ratio 1122/793, about 1.4149. Any
                // other value keeps the defaults and ratio 1.
                int npp = int.Parse(str_paper_r);
                if (npp == 1)
                {
                    nPWidth = 971;
                    nPHeight = 1375;
                    dPaperRatio = (double)nPWidth / (double)793;
                }
                else if (npp == 2)
                {
                    nPWidth = 1122;
                    nPHeight = 1587;
                    dPaperRatio = (double)nPWidth / (double)793;
                }
                // Only when SetPageSize reports a change is the visible editor told to re-apply
                // the paper size. The single-page editor is checked before the multi-page one.
                if (window.scrapData.SetPageSize(nPWidth, nPHeight))
                {
                    if (window.FennevelSingleEditor.IsVisible)
                        window.FennevelSingleEditor.SetPaperSizeChangeApply();
                    else if (window.FennevelMultiEditor.IsVisible)
                        window.FennevelMultiEditor.SetPaperSizeChangeApply();
                }
            }

            // Pages are handled in file order. The header number comes from "OBJ::ScrapPage::N",
            // and key "1" with value "1" asks for a rotated page.
            foreach (ConvertScrapPage cPage in listScrapPage)
            {
                string[] items = cPage.ScrapPageString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                int nPageIdx = int.Parse(items[0].Replace("OBJ::ScrapPage::", ""));
                int nRotate = 0;
                foreach (string item in items)
                {
                    string[] itemvalue = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    if (itemvalue.Length <= 1)
                        continue;
                    switch (itemvalue[0])
                    {
                        case "1":
                            if (itemvalue[1] == "1")
                                nRotate = 1;
                            break;
                        case "2":
                            continue;
                    }
                }
                ScrapPage curpage = null;
                // Page number 1 reuses the last existing page, which throws if the collection is
                // empty. Any other non-zero number appends a new page. Number 0 leaves curpage
                // null, and clippings placed through AddFennevelAritcleAndPageEx then fail in
                // their catch.
                if (nPageIdx == 1)
                {
                    curpage = window.scrapData.colScrapPage[window.scrapData.colScrapPage.Count - 1];
                    // RotateScrapPage is called only when the page's current rotation and the
                    // requested one differ: requested 1 on a page at 0, or requested 0 on a page
                    // that is not 0.
                    if (curpage.nRotate == 0 && nRotate == 1)
                        ScrapPageUtil.RotateScrapPage(curpage);
                    else if (curpage.nRotate != 0 && nRotate == 0)
                        ScrapPageUtil.RotateScrapPage(curpage);
                }
                else if (nPageIdx != 0)
                {
                    curpage = ScrapPageUtil.AddScrapPage();
                    if (curpage.nRotate == 0 && nRotate == 1)
                        ScrapPageUtil.RotateScrapPage(curpage);
                    else if (curpage.nRotate != 0 && nRotate == 0)
                        ScrapPageUtil.RotateScrapPage(curpage);
                }

                // Each clipping has its own try, so a parse or placement failure is traced and the
                // remaining clippings of the page still load.
                foreach (string scrapString in cPage.listScrapArticleString)
                {
                    try
                    {
                        string[] lines;
                        lines = scrapString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        string artModeString = lines[0].Replace("OBJ::Scrap::", "");
                        ArticleMode artmode = ArticleMode.ImageArticle;
                        switch (artModeString)
                        {
                            case "SA":
                                artmode = ArticleMode.PaperArticle;
                                break;
                            case "SOA":
                                artmode = ArticleMode.OnlineArticle;
                                break;
                            case "SAE":
                                artmode = ArticleMode.AefCompatibleArticle;
                                break;
                            case "TB":
                                artmode = ArticleMode.TextBoxArticle;
                                break;
                            case "SI":
                                artmode = ArticleMode.ImageArticle;
                                break;
                        }

                        string strTitle = "";
                        string strSerial = "";
                        string strCategory = "";
                        string strCoordinate = "";
                        string strReporter = "";
                        string strScrapCoordinate = "";

                        string strEtc = "";
                        string strImageSize = "";
                        string strImageFile = "";

                        string strDescription = "";
                        string strPageHeader = "";
                        string strPageSize = "";
                        string strOnlineContents = "";
                        string strAefImageIndex = "";

                        string strTBFontColor = "";
                        foreach (string l in lines)
                        {
                            string[] ls = l.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                            if (ls.Length <= 1)
                                continue;
                            switch (ls[0])
                            {
                                case "60":
                                    continue;
                                case "61":
                                    continue;
                                case "62":
                                    continue;
                                case "63":
                                    continue;
                                case "65":
                                    continue;
                                case "70":
                                    continue;
                                case "100":
                                    continue;
                                case "1": // 이미지 크기
                                    try { strImageSize = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "3":
                                    try { string str_id = dicScrapGroup[ls[1].Trim()]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "6": // 이미지 파일명
                                    try { strImageFile = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                // Key 12 holds the clipping's coordinates on the page.
                                case "12": // 스크랩 좌표
                                    try { strScrapCoordinate = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "13": // 글상자 폰트
                                    try { strEtc = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "15": // 글상자 내용
                                    try { strDescription = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "17": // 글상자 타이틀
                                    try { strPageHeader = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "22": // 기사 제목
                                    try { strTitle = ls[1].Trim(); }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "24": // 기사 기자명
                                    try { strReporter = ls[1].Trim(); }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "25": // 기사 시리얼
                                    try { strSerial = ls[1].Trim(); }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "26": // 기사 분류
                                    try { strCategory = ls[1].Trim(); }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "28":
                                    try { strCoordinate = ls[1].Trim(); }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "32":
                                    try { string strTBFontColorBA = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "35": // 온라인기사 컨텐츠
                                    try { strOnlineContents = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "36":
                                    try { strPageSize = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "37":
                                    try { strAefImageIndex = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                                case "54": // 글상자 색
                                    try { strTBFontColor = ls[1]; }
                                    catch (Exception ex)
                                    { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                    break;
                            }
                        }
                        // An existing article is first looked up by the serial exactly as written
                        // in the clipping, before any "_UC" rewrite. A match is placed again only
                        // if it is a paper article, but it marks the clipping as handled for every
                        // mode.
                        bool IsAdded = false;
                        foreach (Article ar in window.scrapData.colScrapArticle)
                        {
                            if (ar.strSerial == strSerial)
                            {
                                double pointLeft = 0;
                                double pointTop = 0;
                                double sizeWidth = 100;
                                double sizeHeight = 30;
                                // The coordinate value is "x1,y1,x2,y2" and needs at least four
                                // parts; otherwise the clipping keeps 100 by 30 at (0,0). With
                                // ratio 1, "100,200,300,400" gives left 227.6, top 462 and width
                                // 454. That width is at least 350, so 30 is subtracted from 452 to
                                // give height 422.
                                string[] xy = strScrapCoordinate.Split(new char[] { ',' });
                                if (xy.Length > 3)
                                {
                                    pointLeft = double.Parse(xy[0]) * 2.276 * dPaperRatio;
                                    pointTop = double.Parse(xy[1]) * 2.26 * dPaperRatio + 10;
                                    sizeWidth = (double.Parse(xy[2]) - double.Parse(xy[0])) * 2.27 * dPaperRatio;
                                    double addv = 30;
                                    // Narrower paper clippings lose more height. Scaled widths
                                    // under 150 subtract 90, under 250 subtract 70, and under 350
                                    // subtract 50. For example, "0,0,50,100" gives width 113.5 and
                                    // height 226 - 90 = 136.
                                    if (sizeWidth < 150) addv += 60;
                                    else if (sizeWidth < 250) addv += 40;
                                    else if (sizeWidth < 350) addv += 20;
                                    sizeHeight = (double.Parse(xy[3]) - double.Parse(xy[1])) * 2.26 * dPaperRatio - addv;
                                }
                                if (ar.nArticleMode == ArticleMode.PaperArticle)
                                {
                                    // bAddScrapPageWork is set false before size, position and
                                    // display flags are assigned, and true only after. New
                                    // property assignments belong between the two.
                                    FennevelArticle newdahamiArticle = ar.AddFennevelAritcleAndPage(curpage);
                                    newdahamiArticle.bAddScrapPageWork = false;
                                    newdahamiArticle.strGUID = new Util().MakeGUID();
                                    newdahamiArticle.sizeOnPagePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                                    newdahamiArticle.pointOnPagePixel = new System.Windows.Point(pointLeft, pointTop);
                                    newdahamiArticle.bShowFennevelArticleData = true;
                                    newdahamiArticle.bShowHighlight = true;
                                    newdahamiArticle.bAddScrapPageWork = true;
                                }
                                IsAdded = true;
                                break;
                            }
                        }
                        if (IsAdded)
                            continue;

                        if (artmode == ArticleMode.PaperArticle)
                        {
                            Article article = null;
                            // Here the "_UC" rewrite happens before the lookup. A paper clipping
                            // whose raw serial was not found above can still match an article
                            // created under its rewritten serial in an earlier pass.
                            if (strSerial[15] < '0' || strSerial[15] > '9') // 숫자 체크 시 문자 뒤쪽 부분 체크
                            {
                                string str_guId = "";
                                if (dicSerialToUCSerial.ContainsKey(strSerial))
                                    str_guId = dicSerialToUCSerial[strSerial];
                                if (str_guId == "")
                                {
                                    DateTime dt = DateTime.Now;
                                    str_guId = strSerial.Substring(0, 15) + "_UC" + dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2") + dt.Millisecond.ToString("D4");
                                    dicSerialToUCSerial.Add(strSerial, str_guId);
                                }
                                if (str_guId != "")
                                {
                                    strSerial = str_guId;
                                }
                            }
                            foreach (Article ar in window.scrapData.colScrapArticle)
                            {
                                if (ar.strSerial == strSerial)
                                {
                                    article = ar;
                                    break;
                                }
                            }
                            if (article == null)
                            {
                                article = new Article(window.si, window);
                                article.strSerial = strSerial;
                                article.strCategory = strCategory;
                                article.strTitle = strTitle;
                                article.strReporter = strReporter;
                                article.strCoordinate = strCoordinate;
                                if (strSerial.Length > 15)
                                    article.strPageName = strSerial.Substring(12, 3).ToUpper() + "면";

                                await article.DownloadArticleFile();
                            }

                            double pointLeft = 0;
                            double pointTop = 0;
                            double sizeWidth = 100;
                            double sizeHeight = 30;
                            string[] xy = strScrapCoordinate.Split(new char[] { ',' });
                            if (xy.Length > 3)
                            {
                                pointLeft = double.Parse(xy[0]) * 2.276 * dPaperRatio;
                                pointTop = double.Parse(xy[1]) * 2.26 * dPaperRatio + 10;
                                sizeWidth = (double.Parse(xy[2]) - double.Parse(xy[0])) * 2.27 * dPaperRatio;
                                double addv = 30;
                                if (sizeWidth < 150) addv += 60;
                                else if (sizeWidth < 250) addv += 40;
                                else if (sizeWidth < 350) addv += 20;
                                sizeHeight = (double.Parse(xy[3]) - double.Parse(xy[1])) * 2.26 * dPaperRatio - addv;
                            }
                            // The download is awaited again even for an article just downloaded.
                            // If it reports failure or the local image file is missing, the thread
                            // is blocked for 100 ms and one more download is attempted before
                            // placement.
                            if (!await article.DownloadArticleFile() || !File.Exists(article.strArticleImageLocalPath))
                            {
                                Thread.Sleep(100);
                                await article.DownloadArticleFile();
                            }
                            FennevelArticle newdahamiArticle = article.AddFennevelAritcleAndPage(curpage);
                            newdahamiArticle.bAddScrapPageWork = false;
                            newdahamiArticle.strGUID = new Util().MakeGUID();
                            newdahamiArticle.sizeOnPagePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                            newdahamiArticle.pointOnPagePixel = new System.Windows.Point(pointLeft, pointTop);
                            newdahamiArticle.bShowFennevelArticleData = true;
                            newdahamiArticle.bShowHighlight = true;
                            newdahamiArticle.bAddScrapPageWork = true;
                        }
                        else if (artmode == ArticleMode.TextBoxArticle)
                        {
                            // Text boxes get a new article every time, dated today as yyyyMMdd.
                            // Key 17 becomes the title and key 15 the text. Unlike paper
                            // clippings, their rectangle has no +10 top offset and no height
                            // reduction.
                            Article article = new Article(window.si, window, artmode, DateTime.Today.ToString("yyyyMMdd"), "글상자");
                            article.strTitle = strPageHeader;
                            article.strTBText = strDescription;
                            double pointLeft = 0;
                            double pointTop = 0;
                            double sizeWidth = 100;
                            double sizeHeight = 30;
                            string[] xy = strScrapCoordinate.Split(new char[] { ',' });
                            if (xy.Length > 3)
                            {
                                pointLeft = double.Parse(xy[0]) * 2.276 * dPaperRatio;
                                pointTop = double.Parse(xy[1]) * 2.26 * dPaperRatio;
                                sizeWidth = (double.Parse(xy[2]) - double.Parse(xy[0])) * 2.27 * dPaperRatio;
                                sizeHeight = (double.Parse(xy[3]) - double.Parse(xy[1])) * 2.26 * dPaperRatio;
                            }
                            try
                            {
                                if (strTBFontColor != "")
                                {
                                    // The colour is stored as a decimal integer whose hex digits
                                    // run in blue-green-red order. For example 1193046 is "123456"
                                    // in hex, which gives R=0x56, G=0x34, B=0x12, so the digit
                                    // pairs are read from the right.
                                    int color = int.Parse(strTBFontColor);
                                    string strHex = color.ToString("X6");
                                    string strBlue = strHex.Substring(0, 2);
                                    string strGreen = strHex.Substring(2, 2);
                                    int nRed = Convert.ToInt32(strHex.Substring(4, 2), 16);
                                    int nGreen = Convert.ToInt32(strGreen, 16);
                                    int nBlue = Convert.ToInt32(strBlue, 16);
                                    article.colTBText = Color.FromArgb(255, (byte)nRed, (byte)nGreen, (byte)nBlue);
                                }
                                else
                                {
                                    article.colTBText = Colors.Black;
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.Message);
                                article.colTBText = Colors.Black;
                            }
                            article.szTB = new System.Windows.Size(sizeWidth, sizeHeight);
                            article.ptTBPosition = new System.Windows.Point(pointLeft, pointTop);
                            article.sizeOrgArticlePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                            // Key 13 is a '|' separated style string that needs at least 17
                            // fields. Fields 3, 4, 10, 11, 13, 15 and 16 give size, italic,
                            // underline, weight, family, alignment and background transparency.
                            // With fewer fields the article keeps its default font and alignment.
                            string[] values = strEtc.Split(new char[] { '|' });
                            if (values.Length > 16)
                            {
                                string sizestr = values[3];
                                string italicstr = values[4];
                                string weightstr = values[11];
                                string familystr = values[13];
                                string alignstr = values[15];
                                string transpstr = values[16];
                                string underlinestr = values[10];
                                // The font size is scaled by 1.5 and by the paper ratio and
                                // measured in pixels. For example, "10" on code-1 paper gives 10 ×
                                // 1.5 × 1.2245, about 18.4 px. A non-numeric size throws and the
                                // clipping is skipped.
                                float fsize = (float.Parse(sizestr) * 1.5f) * (float)dPaperRatio;
                                System.Drawing.Font strFont = new System.Drawing.Font(familystr, fsize, System.Drawing.GraphicsUnit.Pixel);
                                // Each style is toggled with XOR on a font that starts regular,
                                // and each flag is applied once, so every set flag adds exactly
                                // its own style. Weight must be exactly "700" for bold.
                                if (weightstr == "700")
                                {
                                    strFont = new System.Drawing.Font(strFont, strFont.Style ^ System.Drawing.FontStyle.Bold);
                                }
                                if (italicstr == "1")
                                {
                                    strFont = new System.Drawing.Font(strFont, strFont.Style ^ System.Drawing.FontStyle.Italic);
                                }
                                if (underlinestr == "1")
                                {
                                    strFont = new System.Drawing.Font(strFont, strFont.Style ^ System.Drawing.FontStyle.Underline);
                                }
                                article.ftTBFont = strFont;
                                // Alignment values 0, 1 and 2 map to left, centre and right. Any
                                // other value leaves alignHorTBTextBox as the Article sets it.
                                if (alignstr == "0")
                                {
                                    article.alignHorTBTextBox = System.Windows.HorizontalAlignment.Left;
                                }
                                else if (alignstr == "1")
                                {
                                    article.alignHorTBTextBox = System.Windows.HorizontalAlignment.Center;
                                }
                                else if (alignstr == "2")
                                {
                                    article.alignHorTBTextBox = System.Windows.HorizontalAlignment.Right;
                                }
                                // Only "1" makes the background transparent; every other value,
                                // including empty, makes it opaque.
                                if (transpstr == "1")
                                {
                                    article.isTBBackgroundTransparent = true;
                                }
                                else
                                {
                                    article.isTBBackgroundTransparent = false;
                                }
                            }
                            // AddFennevelAritcleAndPageEx is used for text boxes and images. The
                            // object it returns is used unconditionally, so a null page ends this
                            // clipping in the catch.
                            FennevelArticle newdahamiArticle = null;
                            if (curpage != null)
                                newdahamiArticle = article.AddFennevelAritcleAndPageEx(curpage);
                            newdahamiArticle.bAddScrapPageWork = false;
                            newdahamiArticle.strGUID = new Util().MakeGUID();
                            newdahamiArticle.sizeOnPagePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                            newdahamiArticle.pointOnPagePixel = new System.Windows.Point(pointLeft, pointTop);
                            // Text boxes are hidden in the table (IsHideInTable true), while both
                            // AEF variants set false and the image branch leaves the default. All
                            // three clear colArticleData.
                            newdahamiArticle.IsHideInTable = true;
                            newdahamiArticle.colArticleData.Clear();
                            newdahamiArticle.bAddScrapPageWork = true;
                        }
                        else if (artmode == ArticleMode.AefCompatibleArticle)
                        {
                            double width = 0;
                            double height = 0;
                            // Key 1 is "width,height" of the original image. With fewer than two
                            // parts the original size is 0 by 0.
                            string[] strsiz = strImageSize.Split(new char[] { ',' });
                            if (strsiz.Length > 1)
                            {
                                width = double.Parse(strsiz[0]);
                                height = double.Parse(strsiz[1]);
                            }
                            double pointLeft = 0;
                            double pointTop = 0;
                            double sizeWidth = 100;
                            double sizeHeight = 30;
                            string[] xy = strScrapCoordinate.Split(new char[] { ',' });
                            if (xy.Length > 3)
                            {
                                pointLeft = double.Parse(xy[0]) * 2.276 * dPaperRatio;
                                pointTop = double.Parse(xy[1]) * 2.26 * dPaperRatio;
                                sizeWidth = (double.Parse(xy[2]) - double.Parse(xy[0])) * 2.27 * dPaperRatio;
                                sizeHeight = (double.Parse(xy[3]) - double.Parse(xy[1])) * 2.26 * dPaperRatio;
                            }
                            // Key 37 is a zero-based image index, but files are numbered from 1.
                            // For example, serial "S1" with index 0 looks for "<folder>\S1_1.png".
                            // An empty or non-numeric index throws and skips the clipping.
                            int nimgpage = int.Parse(strAefImageIndex);
                            string strTempImageFile = folderpath + Path.DirectorySeparatorChar + strSerial + "_" + (nimgpage + 1) + ".png";
                            // A candidate path that resolves outside the converted file's folder,
                            // for example through ".." in the serial, skips the clipping.
                            if (!IsInFolder(folderpath, strTempImageFile))
                                continue;
                            // The image is copied under a new GUID name into
                            // window.li.strScrapArticlePath. A failed copy is only traced, and the
                            // article still gets this path.
                            string tempimgpath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".png";
                            try
                            {
                                if (File.Exists(strTempImageFile))
                                    File.Copy(strTempImageFile, tempimgpath);
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.Message);
                            }
                            string strTempAefFile = folderpath + Path.DirectorySeparatorChar + strSerial + ".aef";
                            if (!IsInFolder(folderpath, strTempAefFile))
                                continue;
                            // The .aef file must also sit inside the folder. Its content decides
                            // between a plain image article and an AEF-compatible article built
                            // from serial and image index.
                            if(IsImageAefArticle(strTempAefFile))
                            {
                                artmode = ArticleMode.ImageArticle;
                                Article article = new Article(window.si, window, artmode, DateTime.Today.ToString("yyyyMMdd"), "이미지");
                                article.strTitle = strTitle;
                                article.sizeOrgArticlePixel = new System.Windows.Size(width, height);
                                article.strArticleImageLocalPath = tempimgpath;
                                // Key 36 is split on the ":|:|" separator. The second field
                                // becomes media data, and the content text has each "$r$n" turned
                                // into a CRLF.
                                string[] values = strPageSize.Split(new string[] { ":|:|" }, StringSplitOptions.None);
                                string strMediaData = "";
                                if (values.Length > 1)
                                {
                                    strMediaData = values[1];
                                }
                                article.strMediaData = strMediaData;
                                article.strContents = strOnlineContents.Replace("$r$n", "\r\n");
                                // ReadAefFile runs after the fields above are set. It fills dates
                                // only where its own rules allow and overwrites strMediaDate.
                                ReadAefFile(article, strTempAefFile);
                                FennevelArticle newdahamiArticle = null;
                                if (curpage != null)
                                    newdahamiArticle = article.AddFennevelAritcleAndPageEx(curpage);
                                newdahamiArticle.bAddScrapPageWork = false;
                                newdahamiArticle.strGUID = new Util().MakeGUID();
                                newdahamiArticle.sizeOnPagePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                                newdahamiArticle.pointOnPagePixel = new System.Windows.Point(pointLeft, pointTop);
                                newdahamiArticle.IsHideInTable = false;
                                newdahamiArticle.colArticleData.Clear();
                                newdahamiArticle.bAddScrapPageWork = true;
                            }
                            else
                            {
                                Article article = new Article(window, strImageFile, strSerial, nimgpage, tempimgpath);
                                article.strTitle = strTitle;
                                article.sizeOrgArticlePixel = new System.Windows.Size(width, height);
                                string[] values = strPageSize.Split(new string[] { ":|:|" }, StringSplitOptions.None);
                                string strMediaData = "";
                                if (values.Length > 1)
                                {
                                    strMediaData = values[1];
                                }
                                // A fifth field is read as Unix seconds and converted with the
                                // Windows zone ID "Korea Standard Time". For example, 0 is
                                // 1970-01-01 00:00 UTC, stored as "197001010900" and "1970-01-01".
                                // An unknown zone ID or a bad number throws and skips the
                                // clipping.
                                if (values.Length > 4)
                                {
                                    long ntime = long.Parse(values[4]);
                                    DateTime dt = new DateTime(1970, 1, 1).AddSeconds(ntime);
                                    TimeZoneInfo korea = TimeZoneInfo.FindSystemTimeZoneById("Korea Standard Time");
                                    var converted = TimeZoneInfo.ConvertTimeFromUtc(dt, korea);
                                    article.strOnlineArticleDateTime = converted.ToString("yyyyMMddHHmm");
                                    article.strMediaDate = converted.ToString("yyyy-MM-dd");
                                }
                                article.strMediaData = strMediaData;
                                article.strContents = strOnlineContents.Replace("$r$n", "\r\n");
                                // ReadAefFile keeps the date-time set above because it fills
                                // strOnlineArticleDateTime only when empty. It does replace
                                // strMediaDate with the file's DateInfo value or today's date.
                                ReadAefFile(article, strTempAefFile);
                                FennevelArticle newdahamiArticle = null;
                                if (curpage != null)
                                    newdahamiArticle = article.AddFennevelAritcleAndPageEx(curpage);
                                newdahamiArticle.bAddScrapPageWork = false;
                                newdahamiArticle.sizeOnPagePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                                newdahamiArticle.pointOnPagePixel = new System.Windows.Point(pointLeft, pointTop);
                                newdahamiArticle.IsHideInTable = false;
                                newdahamiArticle.colArticleData.Clear();
                                newdahamiArticle.bAddScrapPageWork = true;
                            }
                        }
                        else if (artmode == ArticleMode.ImageArticle)
                        {
                            double width = 0;
                            double height = 0;
                            string[] strsiz = strImageSize.Split(new char[] { ',' });
                            if (strsiz.Length > 1)
                            {
                                width = double.Parse(strsiz[0]);
                                height = double.Parse(strsiz[1]);
                            }
                            double pointLeft = 0;
                            double pointTop = 0;
                            double sizeWidth = 100;
                            double sizeHeight = 30;
                            string[] xy = strScrapCoordinate.Split(new char[] { ',' });
                            if (xy.Length > 3)
                            {
                                pointLeft = double.Parse(xy[0]) * 2.276 * dPaperRatio;
                                pointTop = double.Parse(xy[1]) * 2.26 * dPaperRatio;
                                sizeWidth = (double.Parse(xy[2]) - double.Parse(xy[0])) * 2.27 * dPaperRatio;
                                sizeHeight = (double.Parse(xy[3]) - double.Parse(xy[1])) * 2.26 * dPaperRatio;
                            }
                            // Image clippings look for "<key 6>.png" in the folder first, then the
                            // same path with ".png" replaced by ".jpg". Both candidates must
                            // resolve inside the folder, and the clipping is skipped when neither
                            // file exists.
                            string strTempImageFile = folderpath + Path.DirectorySeparatorChar + strImageFile + ".png";
                            if (!IsInFolder(folderpath, strTempImageFile))
                                continue;
                            if (!File.Exists(strTempImageFile))
                                strTempImageFile = strTempImageFile.Replace(".png", ".jpg");
                            if (!IsInFolder(folderpath, strTempImageFile))
                                continue;
                            if (!File.Exists(strTempImageFile))
                                continue;

                            // The copy keeps the source extension, so a .jpg stays .jpg under its
                            // new GUID name.
                            string tempimgpath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + Path.GetExtension(strTempImageFile);
                            try
                            {
                                if(File.Exists(strTempImageFile))
                                    File.Copy(strTempImageFile, tempimgpath);
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.Message);
                            }

                            Article article = new Article(window.si, window, artmode, DateTime.Today.ToString("yyyyMMdd"), "이미지");
                            article.strTitle = strTitle;
                            article.sizeOrgArticlePixel = new System.Windows.Size(width, height);
                            article.strArticleImageLocalPath = tempimgpath;
                            FennevelArticle newdahamiArticle = null;
                            if (curpage != null)
                                newdahamiArticle = article.AddFennevelAritcleAndPageEx(curpage);
                            newdahamiArticle.bAddScrapPageWork = false;
                            newdahamiArticle.strGUID = new Util().MakeGUID();
                            newdahamiArticle.sizeOnPagePixel = new System.Windows.Size(sizeWidth, sizeHeight);
                            newdahamiArticle.pointOnPagePixel = new System.Windows.Point(pointLeft, pointTop);
                            newdahamiArticle.colArticleData.Clear();
                            newdahamiArticle.bAddScrapPageWork = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }
                curpage = null;
            }

            foreach (string innerstring in listScrapSubtitleString)
            {
                // Each subtitle line must split on "||" into exactly three non-empty parts: the
                // second is a zero-based index into colOnScrapPageArticleWOSubtitle and the third
                // is an article serial. Lines with any other count are skipped. A non-numeric
                // index throws and ends this method.
                string[] inneritem = innerstring.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                if (inneritem.Length == 3)
                {
                    int nscrappageidx = int.Parse(inneritem[1].Trim());
                    string strSerial = inneritem[2].Trim();
                    if (nscrappageidx < 0 || nscrappageidx >= window.scrapData.colOnScrapPageArticleWOSubtitle.Count)
                        continue;
                    // The subtitle title comes from an Article built from the serial alone. It is
                    // attached at level 2 to the article at the given index, counted after all
                    // clippings above were placed.
                    Article m_cArticle = new Article(window, strSerial);
                    SubtitleExp_DIV newsub = new SubtitleExp_DIV();
                    newsub.str_Name = m_cArticle.strTitle;
                    newsub.nSubLevel = 2;
                    window.scrapData.AddSubtitleEXP(window.scrapData.colOnScrapPageArticleWOSubtitle[nscrappageidx], newsub);
                }
            }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Fills date fields from an .aef file and, for AefCompatibleArticle mode only, its
        /// description and image list. Nothing changes when the file is missing. Each section has
        /// its own try, so a failure in one does not stop the next.
        /// </summary>
        void ReadAefFile(Article ar, string aefpath)
        {
            if (File.Exists(aefpath))
            {
                // The .aef file is read whole, with the same code page 51949 as the converted
                // file.
                string all = File.ReadAllText(aefpath, System.Text.Encoding.GetEncoding(51949));
                int bIdx = -1;
                int eIdx = -1;
                string tempstr = "";
                bIdx = all.IndexOf("<DateInfo>");
                eIdx = all.IndexOf("</DateInfo>");
                try
                {
                    // The offset 10 is the length of "<DateInfo>", so the substring is the text
                    // between the tags. The check also rejects empty content and a closing tag
                    // placed before the opening one.
                    if (bIdx > -1 && eIdx > -1 && eIdx > bIdx && eIdx - bIdx - 10 > 0)
                    {
                        tempstr = all.Substring(bIdx + 10, eIdx - bIdx - 10);
                        // Spaces are removed and the year, month and day markers are turned into
                        // dashes, with dots also becoming dashes. "yyyy년 MM월 dd일" and "yyyy.MM.dd"
                        // both become "yyyy-MM-dd". No zero padding is added.
                        tempstr = tempstr.Replace(" ", "");
                        tempstr = tempstr.Replace("년", "-");
                        tempstr = tempstr.Replace("월", "-");
                        tempstr = tempstr.Replace("일", "");
                        tempstr = tempstr.Replace(".", "-");
                        ar.strMediaDate = tempstr;
                        // strOnlineArticleDateTime is filled only when empty, as the dashed date
                        // without dashes plus "0000". A value already set from the clipping's
                        // timestamp is kept.
                        if (ar.strOnlineArticleDateTime == "")
                            ar.strOnlineArticleDateTime = tempstr.Replace("-", "") + "0000";
                    }
                    else
                    {
                        // Without usable DateInfo, today's date is used in both formats.
                        tempstr = DateTime.Now.ToString("yyyy-MM-dd");
                        ar.strMediaDate = tempstr;
                        if (ar.strOnlineArticleDateTime == "")
                            ar.strOnlineArticleDateTime = DateTime.Now.ToString("yyyyMMdd") + "0000";
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                // Other modes stop after the dates, so their description and image fields are not
                // touched.
                if (ar.nArticleMode != ArticleMode.AefCompatibleArticle)
                    return;
                string strcontent = "";
                bIdx = all.IndexOf("<Description>");
                eIdx = all.IndexOf("</Description>");
                try
                {
                    // 13 is the length of "<Description>". Line endings are first collapsed to
                    // "\n" and then expanded, so existing CRLF pairs do not become "\r\r\n".
                    if (bIdx > -1 && eIdx > -1 && eIdx > bIdx && eIdx - bIdx - 13 > 0)
                    {
                        strcontent = all.Substring(bIdx + 13, eIdx - bIdx - 13);
                        strcontent = strcontent.Replace("\r\n", "\n");
                        strcontent = strcontent.Replace("\n", "\r\n");
                        ar.strAefCompatibleArticleContentsString = strcontent;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                bIdx = all.IndexOf("<image>");
                eIdx = all.IndexOf("</image>");
                try
                {
                    // 7 is the length of "<image>". Each non-empty line inside is split on '▩',
                    // and its second field names an image file; any directory part is dropped.
                    if (bIdx > -1 && eIdx > -1 && eIdx > bIdx && eIdx - bIdx - 7 > 0)
                    {
                        tempstr = all.Substring(bIdx + 7, eIdx - bIdx - 7);
                        string[] lines = tempstr.Replace("\r\n", "\n").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        string imageFileList = "";
                        foreach (string l in lines)
                        {
                            string[] ls = l.Split(new char[] { '▩' }, StringSplitOptions.RemoveEmptyEntries);
                            if (ls.Length > 1)
                            {
                                string lStr = ls[1];
                                lStr = Path.GetFileName(lStr);
                                // Source images are read from a subfolder named by
                                // ar.strAefCompatibleArticleGUID next to the .aef. Copies go into
                                // strScrapArticlePath and overwrite a file of the same name there.
                                string realFilePath = Path.GetDirectoryName(aefpath) + Path.DirectorySeparatorChar + ar.strAefCompatibleArticleGUID + Path.DirectorySeparatorChar + lStr;
                                string realSaveFilePath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + lStr;
                                try
                                {
                                    if (File.Exists(realSaveFilePath))
                                        File.Delete(realSaveFilePath);
                                    File.Copy(realFilePath, realSaveFilePath);
                                    // Only successful copies are listed, each followed by "|". For
                                    // example, "a.png|b.png|". A failed copy is traced and left
                                    // out.
                                    imageFileList += lStr + "|";
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex.Message);
                                }
                            }
                        }
                        ar.strAefCompatibleArticleImageFileList = imageFileList;
                    }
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

        private static bool IsInFolder(string folder, string path)
        {
            // The folder is normalised to end with exactly one separator, so "C:\tmp\ab\x.png" is
            // not counted as inside "C:\tmp\a". Both paths are made absolute first, which resolves
            // ".." parts, and the prefix test ignores case.
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true only if the .aef text contains
        /// "&lt;ImageArticleMode&gt;1&lt;/ImageArticleMode&gt;" exactly. A missing file or a read
        /// error gives false, which sends the clipping down the AEF-compatible path.
        /// </summary>
        bool IsImageAefArticle(string aefpath)
        {
            bool ret = false;
            if (File.Exists(aefpath))
            {
                try
                {
                    string all = File.ReadAllText(aefpath, System.Text.Encoding.GetEncoding(51949));
                    if(all.IndexOf("<ImageArticleMode>1</ImageArticleMode>") != -1)
                    {
                        ret = true;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
            return ret;
        }
    }
}
