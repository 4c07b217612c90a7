/*
 * Builds a Word document from the current scrap data and writes it to strFilePath. Save options
 * come from the per-user setting INI. The target path is resolved first, and any existing file
 * there is moved into the temp folder so it can be put back if the save fails. Pages then go into
 * one WordGenerator in a fixed order: an optional cover rendered by an off-screen window, an
 * optional contents table laid out from a template or user table, then one page per scrap page in
 * the chosen range. Window work goes through the dispatcher, progress goes to _backgroundWorker,
 * and the outcome is left in bSaveRet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Web;
using System.Diagnostics;

using System.Windows.Interop;

using Microsoft.Win32;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace TelriTix
{
	public partial class WordExportUtil : Window
	{
        /// <summary>
        /// Every exit before the final save leaves the field bSaveRet as it was, so only a run that
        /// reaches the end writes a save result there. The cover, contents and page steps each have
        /// their own try block. A failure in one of them is traced, and the later steps still run.
        /// </summary>
        public bool SaveWordFile()
        {             
            // Nothing assigns ret after this line. The early exits return ret, with two
            // exceptions: the overwrite refusal returns false directly, and the empty-table
            // shortcut returns true.
            bool ret = false;
            // Stays empty unless an existing target file was moved aside. The final cleanup tests
            // File.Exists on this path, which is false for an empty string, so nothing is restored
            // or deleted when nothing was moved.
            string TempFileMovePath = "";

            // These three values are taken from strFilePath below and are only used to build the
            // fallback name in the same folder. Example: report.docx gives the extension .docx and
            // the name report.docx.
            string strExt = "";
            string strFilename = "";
            string strDir = "";

            // Settings are read from a section keyed by the user ID, so each user keeps separate
            // save options. Each getter below is given a section, a key and, as its last argument,
            // the fallback value this code supplies.
            INI iniForSetting = new INI("Setting", window.ui.strID);
            


            int PageImageResolution = iniForSetting.GetInteger("SaveOption", "PageImageResolution", 0);
            int ArticleImageCompressRatio = iniForSetting.GetInteger("SaveOption", "ArticleImageCompressRatio", 100);
            int ArticleImageSizeRatio = iniForSetting.GetInteger("SaveOption", "ArticleImageSizeRatio", 100);


            // EnableHighlight is handed to each article's image rendering on the scrap pages.
            // EnableArticleOutline is handed to AddPicture for those article images. Neither flag
            // affects the cover or the contents page.
            bool EnableHighlight = iniForSetting.GetBoolean("SaveOption", "EnableHighlight", true);
            bool EnableArticleOutline = iniForSetting.GetBoolean("SaveOption", "EnableArticleOutline", true);

            // The cover is built only when EnableSaveCover is on and this is not a table-only
            // save. The contents page is built when EnableSaveTable is on or when bTableOnly
            // forces it.
            bool EnableSaveCover = iniForSetting.GetBoolean("SaveOption", "EnableSaveCover", true);
            bool EnableSaveTable = iniForSetting.GetBoolean("SaveOption", "EnableSaveTable", true);
            // When on, each scrap page's number comes from that page's own index string, not from
            // its position in the exported range.
            bool EnablePageNumber = iniForSetting.GetBoolean("SaveOption", "EnablePageNumber", true);
            // Copied to papersize below and passed to the generator and to every page constructor,
            // so all pages share one size mode.
            int PdfPaperSizeMode = iniForSetting.GetInteger("SaveOption", "PdfPaperSizeMode", 0);

            int PDFCompressRatio = iniForSetting.GetInteger("SaveOption", "PDFCompressRatio", 100);
            // When neither page setting is stored, From defaults to 1 and To to the page count,
            // which exports every scrap page. Example: five pages give From 1 and To 5, which
            // become indexes 0 to 4 after the decrement.
            int SavePageFrom = iniForSetting.GetInteger("SaveOption", "SavePageFrom", 1);
            // The default is taken from the page count at the moment of reading. Pages added later
            // are not covered by a stored value.
            int SavePageTo = iniForSetting.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);


            // The contents page is portrait (rotate code 0) only when this equals the Portrait
            // value. Any other stored number makes it rotated (code 1).
            int PageOrient = iniForSetting.GetInteger("SaveOption", "PageOrient", (int)enumPageOrientMode.Portrait);

            // Stored in a field rather than a local, so the open-after-save choice is kept after
            // this method returns.
            FileOpenEnable = iniForSetting.GetBoolean("SaveOption", "OpenFile", false);


            // The setting is 1-based and becomes a 0-based start. SavePageTo stays exclusive and
            // is capped at the page count. Example: From 1, To 3 exports indexes 0 to 2.
            SavePageFrom--;
            // A stored From of 0 or less is −1 or lower after the decrement and is raised to the
            // first page here.
            if (SavePageFrom < 0)
            {
                SavePageFrom = 0;
            }
            // After these two checks, if To is not above From, the page loop runs zero times and
            // the progress division inside it is never reached.
            if (SavePageTo > scrapData.colScrapPage.Count)
            {
                SavePageTo = scrapData.colScrapPage.Count;
            }

            int papersize = PdfPaperSizeMode;
              
            

            // Example for the clamp below: a stored 30 becomes 50, a stored 120 becomes 100, and
            // 80 is kept.
            int nPDFCompressRatio = PDFCompressRatio;

            // Compression is clamped to the range 50–100.
            if (nPDFCompressRatio > 100)
            {
                nPDFCompressRatio = 100;
            }
            else if (nPDFCompressRatio < 50)
            {
                nPDFCompressRatio = 50;                
            }

            // An empty target path ends the method at once with false, before any file is moved or
            // any prompt is shown.
            if (strFilePath != "")
            {
                strExt = Path.GetExtension(strFilePath);
                // Path.GetFileName keeps the extension, so the Replace below can find the
                // extension text inside the name.
                strFilename = Path.GetFileName(strFilePath);
                // Path.GetDirectoryName returns the folder without a trailing separator, so one
                // separator is added when a candidate path is joined.
                strDir = Path.GetDirectoryName(strFilePath);


                // Candidate fallback name: the extension gains a "_new" prefix on the dot.
                // Example: "a.docx" becomes "a_new.docx", then "a_new_new.docx" while the name
                // exists. The Replace acts on every occurrence of the extension text in the name.
                string filename = strFilename.Replace(strExt, strExt.Replace(".", "_new."));
                // The candidate path sits in the same folder as the original target.
                string strNewFile = strDir + Path.DirectorySeparatorChar + filename;
                // The loop stops at the first candidate that does not exist at the time of the
                // check.
                while (File.Exists(strNewFile))
                {
                    // Each pass rewrites the current candidate, so the extension text gains one
                    // more _new prefix per pass.
                    filename = filename.Replace(strExt, strExt.Replace(".", "_new."));
                    strNewFile = strDir + Path.DirectorySeparatorChar + filename;
                }

                // Moving the existing file to the temp folder tests whether another program holds
                // it. The moved file is kept until the save ends and is put back if it fails.
                if (File.Exists(strFilePath))
                {

                    // The temp name is a fresh GUID with no extension. It only holds the old file
                    // until the end of this method.
                    TempFileMovePath = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID(); 

                    try
                    {
                        // On success the original path is free. The new document is written where
                        // the old file was, while the old content waits at TempFileMovePath.
                        File.Move(strFilePath, TempFileMovePath);
                    }
                    catch (Exception ee)
                    {
                        // Only the message is traced. The user sees the generic in-use prompt
                        // below, not the cause of the failure.
                        System.Diagnostics.Trace.WriteLine(ee.Message);
                        
                        // The move failed, so the user may save under the _new name instead.
                        // Cancel aborts the export. The prompt goes through the dispatcher, as the
                        // background save's thread cannot open a window.
                        if(this.Dispatcher.Invoke(() => CustomMessageBox.Show(strFilename + " 파일을 다른 프로그램에서 사용중입니다.\n" + filename + " 파일로 저장하시려면 '확인' 취소하시려면 '취소'를 클릭해주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true)) == MessageBoxResult.Cancel)
                        {
                            // Cancel returns false here. The move failed, so nothing was taken
                            // away and TempFileMovePath names no file.
                            return ret;
                        }
                        // strFilePath is a field, so switching it to the fallback path also moves
                        // the final save and the restore step to that path.
                        strFilename = filename;
                        // From here on, strFilePath names the fallback file, which did not exist
                        // when the loop above checked it.
                        strFilePath = strNewFile;
                    }



                }
            }
            else
            {
                return ret;
            }


            // This check only finds a file when the move above failed and the user chose to keep
            // the original path. In every other case the file has already been moved away.
            if (File.Exists(strFilePath))
            {
                // The name is taken after the last backslash only.
                string strfilenamewithoutPath = strFilePath.Substring(strFilePath.LastIndexOf('\\')+1);

                // OK lets the export go on, and WordSaveAS writes over the existing file. Cancel
                // leaves that file untouched.
                if (this.Dispatcher.Invoke(() => CustomMessageBox.Show("'" + strfilenamewithoutPath +"' 파일이 존재합니다. 덮어 쓰시겠습니까?",
                    Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true)) == MessageBoxResult.Cancel)
                {
                    // This exit returns false directly and leaves the file at strFilePath as it
                    // was.
                    return false;
                }

            }


            // One generator collects every page of the document. The cover, contents and scrap
            // pages are appended to its m_vtPages in that order and written in a single WordSaveAS
            // call at the end.
            FileGenerator.WordGenerator gen = new FileGenerator.WordGenerator(window, papersize);
            
            // 페이지 사이즈 모드 (가로폭(mm), 세로폭(mm), 가로폭(inch), 세로폭(inch))
            gen.m_nPageSize = papersize;
            gen.m_StrFileFomat = strFileFomat;
            // Page numbering for the generator. The cover pre-increments this to 1, the contents
            // page reuses the current value, and each scrap page pre-increments it again. Example:
            // with a cover the pages get 1, 1, 2, 3; without one they get 0, 1, 2.
            int startPageIndex = 0;



            // A failure anywhere in the cover step is only traced. The document is still built,
            // just without a cover.
            try
            {
                if (EnableSaveCover && !bTableOnly)
                {

                    // The cover window is a WPF window, so it is built and rendered on the UI
                    // thread. It is shown off-screen at (−2000, −2000) so it never appears to the
                    // user.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                        {

                            // The false argument goes to the cover window's constructor. The
                            // window is created, shown, rendered and closed inside this one
                            // dispatcher call, so it does not outlive the render.
                            CoverEditWindow coverwindow = new CoverEditWindow(window, false);

                            coverwindow.WindowStartupLocation = WindowStartupLocation.Manual;
                            coverwindow.Left = -2000;
                            coverwindow.Top = -2000;
                            coverwindow.Show();

                            int icoverwaitcount = 0;
                            // Waits in 100 ms steps for the window to report it is ready, up to
                            // 1001 tries (about 100 seconds). Sleeping here blocks the UI thread
                            // itself.
                            while (icoverwaitcount <= 1000)
                            {
                                // bInitWindow is the cover window's ready flag. If it never turns
                                // true, the loop ends after its tries, and the cover is rendered
                                // in whatever state the window is in.
                                if (!coverwindow.bInitWindow)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    icoverwaitcount++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // CoverFilePath is a field holding a GUID-named temp path with no
                            // extension. That same path is given to AddPicture below as the cover
                            // image.
                            CoverFilePath = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                            bool rotateWord = false;
                            // Renders the cover to a temp image file. rotateWord reports whether
                            // the page must be rotated in Word, and maps to rotate flag 1.
                            System.Drawing.Size originalImageSizeInPixel = coverwindow.SaveToImageFileRotate(CoverFilePath, ".jpg", 3, 80, -1, out rotateWord);

                            // The window is closed once the image file and its pixel size exist.
                            // Only those two are used from here on.
                            coverwindow.Close();
                            coverwindow = null;

                            {
                                // The rendered pixel size is passed to AddPicture with the target
                                // rectangle, so the generator gets the source size of the
                                // stretched image.
                                int iImageWidth = originalImageSizeInPixel.Width;
                                int iImageHeight = originalImageSizeInPixel.Height;

                                int iImageRotate = 0;
                                if (rotateWord == true)
                                {
                                    iImageRotate = 1;
                                }

                                // The cover takes page index 1. The table page reuses that same
                                // startPageIndex value without incrementing it.
                                FileGenerator.WordGenerator.CWordPage pWordPage = new FileGenerator.WordGenerator.CWordPage(++startPageIndex, 15, papersize, iImageRotate /*Rotate */);
                                // The image is stretched over the whole page.
                                pWordPage.AddPicture(false, CoverFilePath, new Rect(0, 0, gen.m_PageWidth, gen.m_PageHeight), iImageWidth, iImageHeight, "png", false, false, "", 0, true, "");
                                // Added before the contents page is built, so the cover comes
                                // first in m_vtPages.
                                gen.m_vtPages.Add(pWordPage);
                                // Counts cover pages on the generator. This method adds at most
                                // one.
                                gen.nCoverPagesCount++;
                            }


                        }));

                }
                


            }
            catch(Exception ee)
            {
                Trace.WriteLine(ee.Message);
            }




            

            // Table
            try
            {
                if (EnableSaveTable || bTableOnly)
                {
                    // With no article on any scrap page, the method returns true before the
                    // contents table and the pages are added, and before the document is saved.
                    if (window.scrapData.colOnScrapPageArticle.Count == 0)
                    {
                        // This early return skips the WordSaveAS call at the end.
                        return true;
                    }

                    // The contents page takes the current startPageIndex, which is 1 after a cover
                    // and 0 without one. The last argument is the rotate code: 0 for portrait and
                    // 1 otherwise.
                    FileGenerator.WordGenerator.CWordPage pWordPage = new FileGenerator.WordGenerator.CWordPage(startPageIndex, 15, papersize,
                        PageOrient.Equals((int)enumPageOrientMode.Portrait) ? 0 : 1);


                    // Stays null until a template or user table with the default ID is found and
                    // loaded.
                    ContentsTable ctTable = null;
                    // Template tables are listed in a shared INI under Table, [Template], Table,
                    // with no user ID in the path. The user's own tables are in a folder named by
                    // the user ID.
                    INI iniForTempUserTable = new INI("Table" + Path.DirectorySeparatorChar + "[Template]" + Path.DirectorySeparatorChar + "Table");
                    // Entries are numbered from 1 to Count. A Count of 0 means the template loop
                    // does not run.
                    int itemp_count = iniForTempUserTable.GetInteger("Table", "Count", 0);

                    INI iniForUserTable = new INI("Table" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "Table");
                    // The count of the user's own table entries. It limits the fallback search
                    // below.
                    int iu_count = iniForUserTable.GetInteger("Table", "Count", 0);
                    // The saved default table ID. When it is empty, the template loop may fill it
                    // from entry 01.
                    string strDefaultTableID = iniForUserTable.GetString("Table", "Default");


                    // The first template entry whose Name and TableID are both non-empty becomes
                    // the user's default when none is saved. The choice is written back to the
                    // user's INI file.
                    for (int it = 1; it <= itemp_count; it++)
                    {
                        // Entry sections are named Table plus a two-digit number. Example: it 1
                        // gives Table01 and it 12 gives Table12.
                        string temp_name = iniForTempUserTable.GetString("Table" + it.ToString("D2"), "Name");
                        string temp_id = iniForTempUserTable.GetString("Table" + it.ToString("D2"), "TableID");
                        if (temp_name != "" && temp_id != "")
                        {
                            // The default is taken only from entry 01. If entry 01 has an empty
                            // name or ID, strDefaultTableID stays empty, and then no template or
                            // user table can match it.
                            if (strDefaultTableID == "" && it == 1)
                            {
                                strDefaultTableID = temp_id;
                                // Writing the chosen ID back means the next export finds a saved
                                // default and skips this choice.
                                iniForUserTable.SetString("Table", "Default", strDefaultTableID);
                            }

                            if (strDefaultTableID == temp_id)
                            {
                                // Matching is by TableID. The name only labels the table object.
                                ctTable = new ContentsTable(window, temp_id, temp_name);
                                ctTable.IsUserMakeTable = false;
                                // LoadTableFile gets true for a template and false for a user-made
                                // table, the inverse of IsUserMakeTable.
                                ctTable.LoadTableFile(!ctTable.IsUserMakeTable);


                                // Stops at the first match, so later entries with the same ID are
                                // ignored.
                                break;
                            }

                        }
                    }
                    // User-made tables are searched only when no template matched the default ID.
                    if (ctTable == null)
                    {
                        // User entries use the same Table01, Table02 numbering, in the user's own
                        // INI.
                        for (int iu = 1; iu <= iu_count; iu++)
                        {
                            string u_name = iniForUserTable.GetString("Table" + iu.ToString("D2"), "Name");
                            string u_id = iniForUserTable.GetString("Table" + iu.ToString("D2"), "TableID");
                            if (u_name != "" && u_id != "" && u_name != "" && u_id != "")
                            {
                                // Only a non-empty ID equal to the saved default is taken, so an
                                // empty default never selects a user table.
                                if (strDefaultTableID == u_id)
                                {
                                    ctTable = new ContentsTable(window, u_id, u_name);
                                    ctTable.IsUserMakeTable = true;
                                    // Same load call as for templates, here with false because the
                                    // table is user-made.
                                    ctTable.LoadTableFile(!ctTable.IsUserMakeTable);
                                    break;
                                }
                            }
                        }
                    }


                    // Template coordinates use a 1000-unit-wide page. Example: a page width of 595
                    // gives rate_wid 0.595, so a margin of 50 becomes 29.75.
                    double rate_wid = pWordPage.m_PageWidth / 1000.0;
                    // Vertical template units are also per mille of the page. Example: a page
                    // height of 842 gives rate_hei 0.842, so a top margin of 100 becomes 84.2.
                    double rate_hei = pWordPage.m_PageHeight / 1000.0;

                    // Line thicknesses scale against a 1122-unit page height rather than 1000.
                    double rate_wid_double_height = pWordPage.m_PageHeight / 1122.0;
                    // Stays 1 for an unrotated contents page, so fonts scale by rate_wid alone.
                    double fontRate = 1.0;
                    // For a rotated page the vertical scales are taken from the page width. Fonts
                    // are scaled by height/width so text keeps its size relative to the short
                    // side.
                    if (pWordPage.m_nPageRoate == 1)
                    {
                        // On a rotated page the vertical template scale is taken from the page
                        // width, the same base as the horizontal one.
                        rate_hei = pWordPage.m_PageWidth / 1000.0;
                        rate_wid_double_height = pWordPage.m_PageWidth / 1122.0;
                        // Example: a rotated page of width 842 and height 595 gives fontRate
                        // 595/842, about 0.707, which shrinks every font on the contents page by
                        // that factor.
                        fontRate = pWordPage.m_PageHeight / pWordPage.m_PageWidth;
                    }

                    // ctTable stays null if no template or user table matched, and the first
                    // access then throws. The enclosing catch tells the user, and the export goes
                    // on without a contents page (a table-only save fails).
                    gen.tkTableMargin = new Thickness(ctTable.TableMargin.Left * rate_wid, ctTable.TableMargin.Top * rate_hei, ctTable.TableMargin.Right * rate_wid, ctTable.TableMargin.Bottom * rate_hei);
                    
                    // The running article number written into %%INDEX%%. It starts at 1 and
                    // advances only for article rows kept in the table.
                    int index = 1;

                    // A second reader on the same per-user settings. It is used for the table date
                    // and the media order.
                    INI ini = new INI("Setting", window.ui.strID);

                    // Convert.ToDateTime throws on an empty or unparsable saved date, and the
                    // whole contents page is then skipped through the catch.
                    DateTime dt = Convert.ToDateTime(ini.GetString("SaveOption", "TableContentDate"));
                    // The table's article list is rebuilt from scratch for this export, so
                    // anything it held after loading is dropped.
                    ctTable.colScrap.Clear();

                    // These trackers start empty. The first visible article is therefore always
                    // listed, unless its date, title and media name are all empty strings.
                    string date = "";
                    string title = "";
                    string medianame = "";

                    // Articles hidden from the table are skipped. Only consecutive repeats of the
                    // same date, title and media name collapse to one entry, so identical articles
                    // that are not adjacent are each listed.
                    foreach (FennevelArticle na in window.scrapData.colOnScrapPageArticle)
                    {
                        // Hidden articles are not compared, so they do not reset the repeat
                        // tracking either. An article hidden between two equal ones still lets the
                        // second one collapse.
                        if (na.IsHideInTable == false)
                        {
                            // Example: three adjacent articles with equal date, title and media
                            // name add only the first. A fourth with a different title is added
                            // and becomes the new comparison.
                            if(date != na.date_table || title != na.title_table || medianame != na.medianame_table)
                            {
                                ctTable.colScrap.Add(na);
                                date = na.date_table;
                                title = na.title_table;
                                medianame = na.medianame_table;
                            }
                            
                        }

                    }

                    // 신문 순서 지정 적용....
                    if (ctTable.EnableMediaSort)
                    {
                        // The stored order is read from the Media section of the per-user
                        // settings.
                        string strMediaSortOrder = ini.GetString("Media", "Order");
                        // Custom ordering applies only when the user option is on and an order is
                        // stored. Otherwise the else branch sorts everything by media name.
                        if (window.setting.bUserMediaOrderEnable && strMediaSortOrder != "")
                        {
                       
                            // lt_specific holds articles whose media is in the custom order and
                            // lt_others holds the rest. lt_specific_sorted holds the first group
                            // rearranged into the stored sequence.
                            List<FennevelArticle> lt_specific = new List<FennevelArticle>();
                            List<FennevelArticle> lt_others = new List<FennevelArticle>();
                            List<FennevelArticle> lt_specific_sorted = new List<FennevelArticle>();

                            // The stored order is a '|'-separated list of media codes. Empty
                            // segments are dropped.
                            string[] arrSplit = strMediaSortOrder.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                            // Media names of the custom order, in stored order. Codes that fail to
                            // translate are simply absent.
                            List<string> lt_media_names = new List<string>();
                            foreach (string code in arrSplit)
                            {
                                try
                                {
                                    // Codes missing from dicCodeMediaName throw
                                    // KeyNotFoundException here. They are logged and left out of
                                    // the ordering.
                                    lt_media_names.Add(window.MediaData.dicCodeMediaName[code]);
                                }
                                catch (Exception ee)
                                {
                                    // Only the message is traced. The remaining codes are still
                                    // translated.
                                    System.Diagnostics.Trace.WriteLine(ee.Message);
                                }
                            }



                            // 지정된 매체와 나머지 매체 분류
                            foreach (FennevelArticle da in ctTable.colScrap)
                            {
                                // Articles are matched by media name, not by code, once the codes
                                // are translated.
                                if (lt_media_names.IndexOf(da.medianame_table) != -1)
                                {
                                    lt_specific.Add(da);
                                }
                                else
                                {
                                    lt_others.Add(da);
                                }

                            }
                            // 지정된 매체 순서에 맞게 정렬
                            foreach (string mediaName in lt_media_names)
                            {
                                // The outer loop walks the custom names in order. The inner loop
                                // keeps the existing order among articles of one media, so
                                // articles are grouped per media in the chosen sequence.
                                foreach (FennevelArticle da in lt_specific)
                                {
                                    if (mediaName == da.medianame_table)
                                    {
                                        lt_specific_sorted.Add(da);
                                    }
                                }
                            }

                            // 나머지는 매체이름 오름차순 정렬
                            lt_others.Sort(new FennevelArticleMediaNameComparer());

                            // The list is emptied and refilled, first with the ordered media and
                            // then with the rest.
                            ctTable.colScrap.Clear();

                            // 정렬이 적용된 지정만매체를 우선 추가


                            foreach (FennevelArticle da in lt_specific_sorted)
                            {
                                // Articles of the custom-ordered media are added without the
                                // subtitle filter that the remaining articles get below.
                                ctTable.colScrap.Add(da);
                            }


                            // 나머지를 추가
                            // 단, 부제가 아닌 것만
                            foreach (FennevelArticle da in lt_others)
                            {
                                // Subtitle entries among the remaining media are left out of the
                                // table.
                                if(da.bIsSubtitle == false)
                                {
                                    ctTable.colScrap.Add(da);
                                }
                            }



                            lt_specific.Clear();
                            lt_specific = null;

                            lt_others.Clear();
                            lt_others = null;

                            lt_specific_sorted.Clear();
                            lt_specific_sorted = null;
                        }
                        else
                        {
                            // Without a custom order, every listed article is copied out, sorted
                            // by media name and copied back.
                            List<FennevelArticle> lt_all = new List<FennevelArticle>();
                            foreach (FennevelArticle da in ctTable.colScrap)
                            {
                                lt_all.Add(da);
                            }

                            // List.Sort is unstable, so articles sharing a media name may change
                            // their relative order.
                            lt_all.Sort(new FennevelArticleMediaNameComparer());

                            ctTable.colScrap.Clear();
                            foreach (FennevelArticle da in lt_all)
                            {
                                // 부제가 아닌 것만
                                if (da.bIsSubtitle == false)
                                {
                                    // As in the custom-order branch, subtitle entries are left out
                                    // here.
                                    ctTable.colScrap.Add(da);
                                }
                            }


                            lt_all.Clear();
                            lt_all = null;
                        }
                    }


                    // Background panels are drawn on the contents page before the titles and the
                    // table are added.
                    foreach (ContentsTableBackgroundPanel bp in ctTable.listBackPanel)
                    {
                        // A panel with an image name draws the image. Otherwise it draws its text
                        // contents.
                        if (bp.strBackImageName != "")    // 이미지
                        {
                            // Panel images are kept in an Image folder inside the table's own
                            // folder. A missing file is skipped without error.
                            string imagepath = ctTable.CurTableFolder + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + bp.strBackImageName;
                            if (File.Exists(imagepath))
                            {
                                // Image.FromFile holds a lock on the file for as long as the image
                                // object lives.
                                System.Drawing.Image cai = System.Drawing.Image.FromFile(imagepath);
                                if (cai != null)
                                {
                                    int iImageWidth = 0;
                                    int iImageHeight = 0;

                                    // The pixel size is passed to AddPicture as the source size.
                                    // An image that reports zero width or height is skipped.
                                    iImageWidth = cai.Width;
                                    iImageHeight = cai.Height;

                                    if (iImageWidth > 0 && iImageHeight > 0)
                                    {
                                        double wordWidth, wordHeight, wordLeft, wordTop;

                                        // Panel rectangles are in template units and are scaled to
                                        // the page. Example: Left 100 and Width 300 on rate_wid
                                        // 0.595 give 59.5 and 178.5.
                                        wordLeft = bp.rtPosition.Left * rate_wid;
                                        wordTop = bp.rtPosition.Top * rate_hei;
                                        wordWidth = bp.rtPosition.Width * rate_wid;
                                        wordHeight = bp.rtPosition.Height * rate_hei;

                                        // The first argument passes the panel's last-page-only
                                        // flag to the generator. The format label "jpg" is a fixed
                                        // string here.
                                        pWordPage.AddPicture(bp.bIsLastPageOnly, imagepath, new Rect(wordLeft, wordTop, wordWidth, wordHeight), iImageWidth, iImageHeight, "jpg", false, false, "", 0, false, "");
                                    }
                                }
                            }




                        }
                        else
                        {
                            // Panel text goes through the same token replacement as the main
                            // title, the date and the user items, all based on the table date dt.
                            string text = bp.Contents;

                            // The Korean long-date token is replaced first. %%MM%% is replaced
                            // before %%MMM%%, and %%M%% runs last, so it only fills what the
                            // longer tokens left behind.
                            text = text.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                            // Month and day tokens come in padded and unpadded forms. Example: for
                            // a month of 3, %%MM%% gives 03 and %%M%% gives 3.
                            text = text.Replace("%%YYYY%%", dt.ToString("yyyy"));
                            text = text.Replace("%%YY%%", dt.ToString("yy"));
                            text = text.Replace("%%MM%%", dt.ToString("MM"));
                            // %%MMM%% uses the English abbreviated month name, whatever the
                            // current culture.
                            text = text.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                            // The % prefix makes M a single custom format specifier. A bare "M"
                            // would be read as the standard month-day pattern.
                            text = text.Replace("%%M%%", dt.ToString("%M"));
                            text = text.Replace("%%DD%%", dt.ToString("dd"));
                            text = text.Replace("%%D%%", dt.ToString("%d"));
                            // Weekday tokens take abbreviated day names from fixed cultures:
                            // Korean for %%요일%%, %%WEEK%% and %%WK%%, English for %%WE%% and
                            // Japanese for %%WH%%.
                            text = text.Replace("%%요일%%", dt.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                            text = text.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                            text = text.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                            text = text.Replace("%%WE%%", dt.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                            text = text.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));

                            // %%JOSUKGA%% resolves by priority: an evening-street edition (가판)
                            // wins over evening (석간), which wins over morning (조간). %%JOSUK%% only
                            // distinguishes evening from morning.
                            if (gapan_exist == true)
                            {
                                text = text.Replace("%%JOSUKGA%%", "가판");
                            }
                            else
                            {
                                if (sukgan_exist == true)
                                {
                                    text = text.Replace("%%JOSUKGA%%", "석간");
                                }
                                else
                                {
                                    text = text.Replace("%%JOSUKGA%%", "조간");
                                }

                            }

                            if (sukgan_exist == true)
                            {
                                text = text.Replace("%%JOSUK%%", "석간");
                            }
                            else
                            {
                                text = text.Replace("%%JOSUK%%", "조간");
                            }

                            // The _T tokens use the clock at export time, not the table date.
                            // Before 12:00 gives morning, before 17:00 gives evening, and later
                            // gives 가판.
                            DateTime dttt = DateTime.Now;
                            // The hour is read once per panel, so both _T tokens in the same text
                            // agree with each other.
                            int hourx = dttt.Hour;
                            if (hourx < 12)  // 조간
                            {
                                // Example: an export at 13:30 gives hour 13, so %%JOSUKGA_T%% and
                                // %%JOSUK_T%% both get the evening value.
                                text = text.Replace("%%JOSUKGA_T%%", "조간");
                            }
                            else if (hourx < 17) // 석간
                            {
                                text = text.Replace("%%JOSUKGA_T%%", "석간");
                            }
                            else                // 밤
                            {
                                text = text.Replace("%%JOSUKGA_T%%", "가판");
                            }


                            if (hourx < 12)  // 조간
                            {
                                text = text.Replace("%%JOSUK_T%%", "조간");
                            }
                            else          // 석간                               
                            {
                                text = text.Replace("%%JOSUK_T%%", "석간");
                            }




                            // Alignment codes passed to the generator: 0 for left or other, 1 for
                            // center, 2 for right.
                            int almethod = 0;
                            if (bp.ContentsAlign == TextAlignment.Right)
                            {
                                almethod = 2;
                            }
                            else if(bp.ContentsAlign == TextAlignment.Center)
                            {
                                almethod = 1;
                            }

                            // Panel text is never underlined. Only the main title and the date
                            // read a decoration setting.
                            bool bunderline = false;

                            // The text box is scaled from template units the same way as the panel
                            // images.
                            Rect rectContents = new Rect(bp.rtPosition.Left * rate_wid, bp.rtPosition.Top * rate_hei, bp.rtPosition.Width * rate_wid, bp.rtPosition.Height * rate_hei);
                            // The font size is scaled by rate_wid/100 and then by the rotation
                            // factor. Example: size 1000 on a 595-wide page gives 5.95.
                            pWordPage.AddText(bp.bIsLastPageOnly, rectContents, bp.ContentsFont.FontFamily.Name, text, bp.ContentsColor.R,
                                bp.ContentsColor.G, bp.ContentsColor.B,
                                bp.ContentsFont.Bold, bunderline, bp.ContentsFont.Italic, bp.ContentsFont.Size * rate_wid / 100.0 * fontRate, almethod, 1, false, 255, 255, 255, new Thickness(0), 0, 0, 0 ,0, 0, 0);




                        }
                    }




                    // 주제목
                    if (ctTable.MainTitleText.CompareTo("") != 0)
                    {
                        // The main title is drawn only when its text is non-empty. It goes through
                        // the same tokens as the panels.
                        string text = ctTable.MainTitleText;


                        // This token list is repeated for panels, main title, date and user items.
                        // A change to one token set has to be made in every copy to keep them
                        // alike.
                        text = text.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                        text = text.Replace("%%YYYY%%", dt.ToString("yyyy"));
                        text = text.Replace("%%YY%%", dt.ToString("yy"));
                        text = text.Replace("%%MM%%", dt.ToString("MM"));
                        text = text.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                        text = text.Replace("%%M%%", dt.ToString("%M"));
                        text = text.Replace("%%DD%%", dt.ToString("dd"));
                        text = text.Replace("%%D%%", dt.ToString("%d"));
                        text = text.Replace("%%요일%%", dt.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                        text = text.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        text = text.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        text = text.Replace("%%WE%%", dt.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                        text = text.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));


                        if (gapan_exist == true)
                        {
                            text = text.Replace("%%JOSUKGA%%", "가판");
                        }
                        else
                        {
                            if (sukgan_exist == true)
                            {
                                text = text.Replace("%%JOSUKGA%%", "석간");
                            }
                            else
                            {
                                text = text.Replace("%%JOSUKGA%%", "조간");
                            }

                        }

                        if (sukgan_exist == true)
                        {
                            text = text.Replace("%%JOSUK%%", "석간");
                        }
                        else
                        {
                            text = text.Replace("%%JOSUK%%", "조간");
                        }

                        // As for the panels, the _T tokens follow the export clock, not the table
                        // date.
                        DateTime dttt = DateTime.Now;
                        int hourx = dttt.Hour;
                        if (hourx < 12)  // 조간
                        {
                            text = text.Replace("%%JOSUKGA_T%%", "조간");
                        }
                        else if (hourx < 17) // 석간
                        {
                            text = text.Replace("%%JOSUKGA_T%%", "석간");
                        }
                        else                // 밤
                        {
                            text = text.Replace("%%JOSUKGA_T%%", "가판");
                        }


                        if (hourx < 12)  // 조간
                        {
                            text = text.Replace("%%JOSUK_T%%", "조간");
                        }
                        else          // 석간                               
                        {
                            text = text.Replace("%%JOSUK_T%%", "석간");
                        }

                        // For this user ID, a literal "조석간" in the main title is also replaced
                        // according to the export hour.
                        if (window.ui.strID == "bizinfo")
                        {
                            // Uses the same hour thresholds as %%JOSUKGA_T%% for this literal
                            // replacement.
                            if (hourx < 12)  // 조간
                            {                                
                                text = text.Replace("조석간", "조간");
                            }
                            else if (hourx < 17) // 석간
                            {
                                text = text.Replace("조석간", "석간");
                            }
                            else                // 밤
                            {
                                text = text.Replace("조석간", "가판");
                            }

                        }



                        // Alignment of the text inside the title box: 0 for left, 1 for center and
                        // 2 for right, the same codes as the panels.
                        int almethod = 0;
                        if (ctTable.MainTitleTextAlign == TextAlignment.Center)
                        {
                            almethod = 1;
                        }
                        else if (ctTable.MainTitleTextAlign == TextAlignment.Right)
                        {
                            almethod = 2;
                        }



                        // Vertical alignment of the text inside the box: 0 for top or other, 1 for
                        // center and 2 for bottom.
                        int almethod_V = 0;
                        if (ctTable.MainTitleTextVAlign == VerticalAlignment.Center)
                        {
                            almethod_V = 1;
                        }
                        else if (ctTable.MainTitleTextVAlign == VerticalAlignment.Bottom)
                        {
                            almethod_V = 2;
                        }


                        // These codes place the title box itself on the page, separately from how
                        // the text sits inside the box.
                        int almethod_M = 0;
                        if (ctTable.MainTitleHAlign == HorizontalAlignment.Center)
                        {
                            almethod_M = 1;
                        }
                        else if (ctTable.MainTitleHAlign == HorizontalAlignment.Right)
                        {
                            almethod_M = 2;
                        }


                        int almethod_M_V = 0;
                        if (ctTable.MainTitleVAlign == VerticalAlignment.Center)
                        {
                            almethod_M_V = 1;
                        }
                        else if (ctTable.MainTitleVAlign == VerticalAlignment.Bottom)
                        {
                            almethod_M_V = 2;
                        }
                        double iTopMargin;
                        // Left alignment, code 0, keeps the plain left margin as the box's left
                        // edge.
                        double iLeftMargin = ctTable.MainTitleMargin.Left;
                        // A centred title is placed inside the 1000-unit width after both margins.
                        // Example: width 1000, margins 50 and 50, title 400 gives left
                        // (1000−100−400)/2+50 = 300.
                        if (almethod_M == 1)
                        {
                            double iTableWidth = 1000;
                            iLeftMargin = (iTableWidth - ctTable.MainTitleMargin.Left - ctTable.MainTitleMargin.Right - ctTable.MainTitleSize.Width) / 2 + ctTable.MainTitleMargin.Left;

                        }
                        else if (almethod_M == 2)
                        {
                            // Example: width 1000, a title of 400 and a right margin of 50 give a
                            // left edge of 550.
                            double iTableWidth = 1000;
                            // Right alignment places the title's right edge at the right margin.
                            iLeftMargin = iTableWidth - ctTable.MainTitleSize.Width - ctTable.MainTitleMargin.Right;
                        }

                        
                        // Top alignment keeps the plain top margin. The center and bottom codes
                        // replace it below.
                        iTopMargin = ctTable.MainTitleMargin.Top;
                        if (almethod_M_V == 1)
                        {
                            double iTableHeight = ctTable.MainTitleHeight;
                            // Vertical centering works in the title band height, shifted by top
                            // minus bottom margin.
                            iTopMargin = (iTableHeight - ctTable.MainTitleSize.Height) / 2 + ctTable.MainTitleMargin.Top - ctTable.MainTitleMargin.Bottom;
                        }
                        else if (almethod_M_V == 2)
                        {
                            double iTableHeight = ctTable.MainTitleHeight;
                            // Example: a band height of 120, a title height of 40 and a bottom
                            // margin of 10 put the title's top at 70.
                            iTopMargin = iTableHeight - ctTable.MainTitleSize.Height - ctTable.MainTitleMargin.Bottom;
                        }



                        bool bunderline = false;
                        // The decoration string "1" turns on underline. Any other value leaves it
                        // off.
                        if (ctTable.MainTitleTxtDeco == "1")
                        {
                            bunderline = true;
                        }



                        // Position and size are scaled on each axis separately, so on a rotated
                        // page vertical values go through the width-based rate_hei.
                        Rect rect = new Rect(iLeftMargin*rate_wid, iTopMargin*rate_hei,
                            ctTable.MainTitleSize.Width*rate_wid, ctTable.MainTitleSize.Height* rate_hei);



                        // 밑줄 추가
                        pWordPage.AddText(false, rect, ctTable.MainTitleFont.FontFamily.Name, text, ctTable.MainTitleFontColor.R,
                            ctTable.MainTitleFontColor.G, ctTable.MainTitleFontColor.B, ctTable.MainTitleFont.Bold, bunderline, ctTable.MainTitleFont.Italic, ctTable.MainTitleFont.Size * rate_wid / 100.0 * fontRate, almethod, almethod_V, false,
                            ctTable.MainTitleUnderLineColor.R, ctTable.MainTitleUnderLineColor.G, ctTable.MainTitleUnderLineColor.B
                            , new Thickness(0, 0, 0, ctTable.MainTitleUnderLineThickness.Bottom * rate_wid_double_height)
                            , ctTable.MainTitleUnderLineColor.R, ctTable.MainTitleUnderLineColor.G, ctTable.MainTitleUnderLineColor.B, 0, 0, 0);



                    }

                    


                    // 제호 날짜 위치
                    int topMarginDate = 0;

                    

                    //날짜
                    if (ctTable.DateFormat.CompareTo("") != 0)
                    {
                        // The date block is placed below the main title band. It is offset by
                        // MainTitleHeight in the rectangle below.
                        topMarginDate = (int)ctTable.MainTitleHeight;
                        
                        
                        // The date line is drawn only when DateFormat is non-empty. Its tokens and
                        // hour rules match the main title, without the per-user literal
                        // replacement.
                        string text = ctTable.DateFormat;


                        text = text.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                        text = text.Replace("%%YYYY%%", dt.ToString("yyyy"));
                        text = text.Replace("%%YY%%", dt.ToString("yy"));
                        text = text.Replace("%%MM%%", dt.ToString("MM"));
                        text = text.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                        text = text.Replace("%%M%%", dt.ToString("%M"));
                        text = text.Replace("%%DD%%", dt.ToString("dd"));
                        text = text.Replace("%%D%%", dt.ToString("%d"));
                        text = text.Replace("%%요일%%", dt.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                        text = text.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        text = text.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        text = text.Replace("%%WE%%", dt.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                        text = text.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));


                        if (gapan_exist == true)
                        {
                            text = text.Replace("%%JOSUKGA%%", "가판");
                        }
                        else
                        {
                            if (sukgan_exist == true)
                            {
                                text = text.Replace("%%JOSUKGA%%", "석간");
                            }
                            else
                            {
                                text = text.Replace("%%JOSUKGA%%", "조간");
                            }

                        }

                        if (sukgan_exist == true)
                        {
                            text = text.Replace("%%JOSUK%%", "석간");
                        }
                        else
                        {
                            text = text.Replace("%%JOSUK%%", "조간");
                        }

                        DateTime dttt = DateTime.Now;
                        int hourx = dttt.Hour;
                        if (hourx < 12)  // 조간
                        {
                            text = text.Replace("%%JOSUKGA_T%%", "조간");
                        }
                        else if (hourx < 17) // 석간
                        {
                            text = text.Replace("%%JOSUKGA_T%%", "석간");
                        }
                        else                // 밤
                        {
                            text = text.Replace("%%JOSUKGA_T%%", "가판");
                        }


                        if (hourx < 12)  // 조간
                        {
                            text = text.Replace("%%JOSUK_T%%", "조간");
                        }
                        else          // 석간                               
                        {
                            text = text.Replace("%%JOSUK_T%%", "석간");
                        }


                        int almethod = 0;
                        if (ctTable.DateTextAlign == TextAlignment.Center)
                        {
                            almethod = 1;
                        }
                        else if (ctTable.DateTextAlign == TextAlignment.Right)
                        {
                            almethod = 2;
                        }



                        int almethod_V = 0;
                        if (ctTable.DateTextVAlign == VerticalAlignment.Center)
                        {
                            almethod_V = 1;
                        }
                        else if (ctTable.DateTextVAlign == VerticalAlignment.Bottom)
                        {
                            almethod_V = 2;
                        }


                        // Unlike the main title, the date's left edge is set in one chain that
                        // covers all three codes, starting from 0.
                        double iLeftMargin = 0;
                        int almethod_M = 0;
                        if (ctTable.DateHAlign == HorizontalAlignment.Center)
                        {
                            almethod_M = 1;
                        }
                        else if (ctTable.DateHAlign == HorizontalAlignment.Right)
                        {
                            almethod_M = 2;
                        }

                        if (almethod_M == 0)
                        {
                            // Left alignment keeps the plain date margin as the left edge.
                            iLeftMargin = ctTable.DateMargin.Left;
                        }
                        else if (almethod_M == 1)
                        {
                            double iTableWidth = 1000;
                            // Example: width 1000, margins 40 and 60, and a date box of 300 give
                            // (1000−100−300)/2+40 = 340.
                            iLeftMargin = (iTableWidth - ctTable.DateMargin.Left - ctTable.DateMargin.Right - ctTable.DateSize.Width) / 2 + ctTable.DateMargin.Left;
                        }
                        else if (almethod_M == 2)
                        {
                            double iTableWidth = 1000;
                            iLeftMargin = iTableWidth - ctTable.DateSize.Width - ctTable.DateMargin.Right;
                        }



                        double iTopMargin = 0;
                        int almethod_M_V = 0;
                        if (ctTable.DateVAlign == VerticalAlignment.Center)
                        {
                            almethod_M_V = 1;
                        }
                        else if (ctTable.DateVAlign == VerticalAlignment.Bottom)
                        {
                            almethod_M_V = 2;
                        }

                        if (almethod_M_V == 0)
                        {
                            // Top alignment keeps the plain top margin of the date.
                            iTopMargin = ctTable.DateMargin.Top;
                        }
                        else if (almethod_M_V == 1)
                        {
                            double iTableHeight = ctTable.DateHeight;
                            // Example: a date band of 60, a box of 30, a top margin of 10 and a
                            // bottom margin of 4 give (60−30)/2+10−4 = 21.
                            iTopMargin = (iTableHeight - ctTable.DateSize.Height) / 2 + ctTable.DateMargin.Top - ctTable.DateMargin.Bottom;


                        }
                        else if (almethod_M_V == 2)
                        {
                            double iTableHeight = ctTable.DateHeight;
                            iTopMargin = iTableHeight - ctTable.DateSize.Height - ctTable.DateMargin.Bottom;

                        }



                        bool bunderline = false;
                        if (ctTable.DateTxtDeco == "1")
                        {
                            bunderline = true;
                        }


                        // The text box is grown when the date box is shorter than 1.2 times the
                        // font size. Example: font 20 in a box of 18 adds 24−18 = 6 units.
                        float fextraemargin = (float)(ctTable.DateFont.Size * 1.2);
                        if (fextraemargin > ctTable.DateSize.Height)
                        {
                            fextraemargin = (float)(ctTable.DateFont.Size * 1.2) - (float)ctTable.DateSize.Height;
                        }
                        else
                        {
                            fextraemargin = 0;
                        }


                        // The top is the main title band plus the date's own offset, so the date
                        // sits in its band below the title. Example: band 120 and offset 21 on
                        // rate_hei 0.842 give about 118.7.
                        pWordPage.AddText(false, new Rect(iLeftMargin*rate_wid, (ctTable.MainTitleHeight + iTopMargin)*rate_hei, ctTable.DateSize.Width*rate_wid, (ctTable.DateSize.Height+ fextraemargin) * rate_hei),
                            ctTable.DateFont.FontFamily.Name, text, ctTable.DateFontColor.R,
                            ctTable.DateFontColor.G, ctTable.DateFontColor.B, ctTable.DateFont.Bold, bunderline, ctTable.DateFont.Italic, ctTable.DateFont.Size * rate_wid / 100.0 * fontRate, almethod, almethod_V, false, 0, 0, 0 , new Thickness(0),0, 0, 0, 0, 0, 0);


                    }


                    // 페이지 위치 .

                    bool ntableborderthickness = false;
                    // A table frame is drawn only when the left border is thicker than 1 unit. The
                    // other sides do not affect this flag.
                    if (ctTable.TableBorderThickness.Left > 1)
                    {
                        ntableborderthickness = true;
                    }

                    // The table starts below the title and date bands and takes the page width
                    // minus the left and right margins.
                    FileGenerator.WordGenerator.cWordTable wdTable = pWordPage.AddTable(0, (int)(ctTable.MainTitleHeight*rate_hei + ctTable.DateHeight*rate_hei), (int)(pWordPage.m_PageWidth - (ctTable.TableMargin.Left + ctTable.TableMargin.Right) * rate_wid),
                        (int)(ctTable.TableMargin.Left * rate_wid), (int)(ctTable.TableMargin.Top * rate_hei),
                        (int)(ctTable.TableMargin.Right * rate_wid), (int)(ctTable.TableMargin.Bottom * rate_hei), ntableborderthickness,
                        new Thickness(ctTable.TableBorderThickness.Left * rate_wid_double_height, ctTable.TableBorderThickness.Top * rate_wid_double_height,
                            ctTable.TableBorderThickness.Right * rate_wid_double_height, ctTable.TableBorderThickness.Bottom * rate_wid_double_height), ctTable.TableBorderColor.R, ctTable.TableBorderColor.G, ctTable.TableBorderColor.B);


                    // Counts table entries from the top, header included. It equals
                    // ntotal_head_count until the first article has been counted.
                    int nRowIndex = 0;

                    // 1 when a header row exists and 0 otherwise. It is compared with nRowIndex to
                    // find the first body entry, and with span start rows later.
                    int ntotal_head_count = 0;

                    

                    if (ctTable.HeaderVisible == true)
                    {
                        // The header row's height and bottom line are scaled like the other table
                        // rows, and the header background colour fills it.
                        FileGenerator.WordGenerator.cWordTable.cWordRow wdrow = wdTable.AddRow((int)(ctTable.HeaderHeight*rate_hei), ctTable.HeaderBackGroundColor.R,
                            ctTable.HeaderBackGroundColor.G, ctTable.HeaderBackGroundColor.B,
                            ctTable.HeaderBottomLineColor.R,
                            ctTable.HeaderBottomLineColor.G, ctTable.HeaderBottomLineColor.B, new Thickness(ctTable.HeaderBottomLineThickness.Left * rate_wid_double_height, ctTable.HeaderBottomLineThickness.Top * rate_wid_double_height,
                            ctTable.HeaderBottomLineThickness.Right * rate_wid_double_height, ctTable.HeaderBottomLineThickness.Bottom * rate_wid_double_height), false, "", "");



                        wdrow.HeaderVisible = true;
                        // Hidden headers and zero-width headers produce no cell, so the header row
                        // can have fewer cells than there are header definitions.
                        foreach (ContentsTableColumnHeader ch in ctTable.colHeader)
                        {
                            if (ch.HeaderHide == false)
                            {
                                if (ch.HeaderWidth != 0)
                                {
                                    // Example: a header width of 200 on rate_wid 0.595 gives a
                                    // cell 119 units wide after the int cast.
                                    double width = (ch.HeaderWidth * rate_wid);

                                    int almethod = 0;
                                            if (ch.HeaderHAlign == HorizontalAlignment.Right)
                                            {
                                                almethod = 2;
                                            }
                                            else if (ch.HeaderHAlign == HorizontalAlignment.Center)
                                            {
                                                almethod = 1;
                                            }

                                    // For this user ID, header cells get no border. Everyone else
                                    // gets a bottom separator.
                                    if (window.ui.strID == "bizinfo")
                                    {
                                        wdrow.AddCell((int)width, ch.HeaderText, ch.HeaderFont.Size * rate_wid / 100.0 * fontRate, ch.HeaderFont.FontFamily.Name, ch.HeaderFontColor.R, ch.HeaderFontColor.G, ch.HeaderFontColor.B, almethod,
                                        ch.HeaderFont.Bold, false, FileGenerator.WordGenerator.cWordTable.cBorder.None,
                                        ctTable.HeaderSeparatorColor.R,
                                        ctTable.HeaderSeparatorColor.G,
                                        ctTable.HeaderSeparatorColor.B, new Thickness(
                                        ctTable.HeaderSeparatorThickness.Left * rate_wid_double_height,
                                        ctTable.HeaderSeparatorThickness.Top * rate_wid_double_height,
                                        ctTable.HeaderSeparatorThickness.Right * rate_wid_double_height,
                                        ctTable.HeaderSeparatorThickness.Bottom * rate_wid_double_height
                                        ), false, "", "");
                                    }
                                    else
                                    {
                                        wdrow.AddCell((int)width, ch.HeaderText, ch.HeaderFont.Size * rate_wid / 100.0 * fontRate, ch.HeaderFont.FontFamily.Name, ch.HeaderFontColor.R, ch.HeaderFontColor.G, ch.HeaderFontColor.B, almethod,
                                        ch.HeaderFont.Bold, false, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom,
                                        ctTable.HeaderSeparatorColor.R,
                                        ctTable.HeaderSeparatorColor.G,
                                        ctTable.HeaderSeparatorColor.B, new Thickness(
                                        ctTable.HeaderSeparatorThickness.Left * rate_wid_double_height,
                                        ctTable.HeaderSeparatorThickness.Top * rate_wid_double_height,
                                        ctTable.HeaderSeparatorThickness.Right * rate_wid_double_height,
                                        ctTable.HeaderSeparatorThickness.Bottom * rate_wid_double_height
                                        ), false, "", "");
                                    }



                                }
                            }
                        }
                        // The header is counted once, so both counters now stand at 1.
                        ntotal_head_count++;
                        nRowIndex++;
                    }


                    
                    // Holds the previous article's media name. It starts empty, so the first
                    // article's name is blanked only if that name is empty too.
                    string ll_media_name = "";


                    // Maps a subtitle title to { row index, cell text, header column index,
                    // covered row count }. Each entry is in insertion order, and the code relies
                    // on Last() and ElementAt(i) following that order. Dictionary<TKey,TValue>
                    // keeps it only while no entry is removed, and none is removed here.
                    Dictionary<string, object[]> dic_sel_subtitle = new Dictionary<string, object[]>();

                    foreach (FennevelArticle da in ctTable.colScrap)
                    {
                        bool bRemove;

                        // Reset for each article. True means this article's media name is blanked
                        // in every cell.
                        bRemove = false;

                        // With EnableSameMediaHide, repeats of the previous article's media name
                        // are blanked. The logo, the %%MEDIA%% text and the short-name match below
                        // all see the empty value.
                        if (ll_media_name == da.medianame_table)
                        {
                            // Blanking happens only when the table enables hiding of repeated
                            // media. Otherwise every row shows its media.
                            if (ctTable.EnableSameMediaHide == true)
                            {
                                bRemove = true;
                            }
                        }

                        // Updated before the subtitle check, so a subtitle's media name also
                        // counts as the previous one for the next article.
                        ll_media_name = da.medianame_table;


                        // A subtitle gets its own full-width row only when spanning is off for its
                        // level: level 1 uses EnableSpanSubtitleGroup and level 2 uses
                        // EnableSpanSubtitle. When spanning is on, the subtitle is instead carried
                        // as a merged cell over the article rows.
                        if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle && ((da.se_subtitle.nSubLevel.Equals(1) && ctTable.EnableSpanSubtitleGroup == false) || (da.se_subtitle.nSubLevel.Equals(2) && ctTable.EnableSpanSubtitle == false)))
                        {
                            // Level 1 uses the group height. Any other level uses the plain
                            // subtitle height.
                            double rowheight = da.se_subtitle.nSubLevel.Equals(1) ? ctTable.SubtitleGroupHeight : ctTable.SubtitleHeight;
                            // A configured row height of zero hides this subtitle level entirely.
                            // No row is added and nothing is recorded in the span map.
                            if (rowheight.Equals(0))
                            {
                                // continue skips the nRowIndex increment at the end of the loop
                                // body, so a hidden subtitle does not count as the first body
                                // entry.
                                continue;
                            }

                            int almethod = 0;

                            string text;

                            text = "";
                            if (da.se_subtitle.nSubLevel.Equals(1))
                            {
                                if (ctTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                {
                                    almethod = 2;
                                }
                                else if (ctTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Center)
                                {
                                    almethod = 1;
                                }

                                // A subtitle row is one cell as wide as the sum of all visible,
                                // non-zero-width article cells. Hidden or zero-width cells add
                                // nothing, so the row matches the article rows' width.
                                double divwidth = 0;
                                // Example: visible cells of 100, 500 and 0 template units on
                                // rate_wid 0.595 give a merged width of 59.5 + 297.5 = 357.
                                foreach (ContentsTableArticleCell cell in ctTable.colArticleCell)
                                {
                                    if (false == cell.CellHide)
                                    {
                                        if (cell.CellWidth != 0)
                                        {
                                            double width = (cell.CellWidth * rate_wid);
                                            divwidth += width;
                                        }
                                    }
                                }

                                // The top line colour and thickness are passed separately from the
                                // bottom line. The last argument is true only while no article has
                                // been counted yet, so the first body entry after the header can
                                // be told apart.
                                FileGenerator.WordGenerator.cWordTable.cWordRow addrow = wdTable.AddRow((int)(ctTable.SubtitleGroupHeight * rate_hei), ctTable.SubtitleGroupBackGroundColor.R,
                                    ctTable.SubtitleGroupBackGroundColor.G, ctTable.SubtitleGroupBackGroundColor.B,
                                    ctTable.SubtitleGroupBottomLineColor.R,
                                    ctTable.SubtitleGroupBottomLineColor.G, ctTable.SubtitleGroupBottomLineColor.B, new Thickness(
                                    ctTable.SubtitleGroupBottomLineThickness.Left * rate_wid_double_height,
                                    ctTable.SubtitleGroupBottomLineThickness.Top * rate_wid_double_height,
                                    ctTable.SubtitleGroupBottomLineThickness.Right * rate_wid_double_height,
                                    ctTable.SubtitleGroupBottomLineThickness.Bottom * rate_wid_double_height)
                                    , true, "", "", ctTable.SubtitleGroupTopLineColor.R,
                                    ctTable.SubtitleGroupTopLineColor.G, ctTable.SubtitleGroupTopLineColor.B,
                                    new Thickness(
                                    ctTable.SubtitleGroupTopLineThickness.Left * rate_wid_double_height,
                                    ctTable.SubtitleGroupTopLineThickness.Top * rate_wid_double_height,
                                    ctTable.SubtitleGroupTopLineThickness.Right * rate_wid_double_height,
                                    ctTable.SubtitleGroupTopLineThickness.Bottom * rate_wid_double_height),
                                    (nRowIndex.Equals(ntotal_head_count)) ? true : false);


                                text = ctTable.SubtitleGroupFormat;
                                // %%SubtitleGroup%% is filled with the parent article's title. Any
                                // other text in the format is kept.
                                text = text.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);

                                // A single cell covers the merged width computed above.
                                addrow.AddCell((int)(divwidth), text, ctTable.SubtitleGroupFont.Size * rate_wid / 100.0 * fontRate, ctTable.SubtitleGroupFont.FontFamily.Name, ctTable.SubtitleGroupFontColor.R, ctTable.SubtitleGroupFontColor.G, ctTable.SubtitleGroupFontColor.B, almethod,
                                 ctTable.SubtitleGroupFont.Bold, true, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom, 0, 0, 0, new Thickness(0), false, "", "");
                                // Marks the cell as a group subtitle (1). A plain subtitle below
                                // uses 2.
                                addrow.m_vtCell[addrow.m_vtCell.Count - 1].n_SType = 1;
                            }
                            else
                            {


                                if (ctTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                {
                                    almethod = 2;
                                }
                                else if (ctTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Center)
                                {
                                    almethod = 1;
                                }

                                // The width is worked out the same way as for a group row.
                                double divwidth = 0;
                                foreach (ContentsTableArticleCell cell in ctTable.colArticleCell)
                                {
                                    if (false == cell.CellHide)
                                    {
                                        if (cell.CellWidth != 0)
                                        {
                                            double width = (cell.CellWidth * rate_wid);
                                            divwidth += width;
                                        }
                                    }
                                }

                                FileGenerator.WordGenerator.cWordTable.cWordRow addrow = wdTable.AddRow((int)(ctTable.SubtitleHeight * rate_hei), ctTable.SubtitleBackGroundColor.R,
                                    ctTable.SubtitleBackGroundColor.G, ctTable.SubtitleBackGroundColor.B,
                                    ctTable.SubtitleBottomLineColor.R,
                                    ctTable.SubtitleBottomLineColor.G, ctTable.SubtitleBottomLineColor.B, new Thickness(
                                    ctTable.SubtitleBottomLineThickness.Left * rate_wid_double_height,
                                    ctTable.SubtitleBottomLineThickness.Top * rate_wid_double_height,
                                    ctTable.SubtitleBottomLineThickness.Right * rate_wid_double_height,
                                    ctTable.SubtitleBottomLineThickness.Bottom * rate_wid_double_height)
                                    , true, "", "", ctTable.SubtitleTopLineColor.R,
                                    ctTable.SubtitleTopLineColor.G, ctTable.SubtitleTopLineColor.B,
                                    new Thickness(
                                    ctTable.SubtitleTopLineThickness.Left * rate_wid_double_height,
                                    ctTable.SubtitleTopLineThickness.Top * rate_wid_double_height,
                                    ctTable.SubtitleTopLineThickness.Right * rate_wid_double_height,
                                    ctTable.SubtitleTopLineThickness.Bottom * rate_wid_double_height),
                                    (nRowIndex.Equals(ntotal_head_count)) ? true : false);


                                text = ctTable.SubtitleFormat;
                                text = text.Replace("%%Subtitle%%", da.ParentArticle.strTitle);

                                addrow.AddCell((int)(divwidth), text, ctTable.SubtitleFont.Size * rate_wid / 100.0 * fontRate, ctTable.SubtitleFont.FontFamily.Name, ctTable.SubtitleFontColor.R, ctTable.SubtitleFontColor.G, ctTable.SubtitleFontColor.B, almethod,
                                 ctTable.SubtitleFont.Bold, true, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom, 0, 0, 0, new Thickness(0), false, "", "");
                                addrow.m_vtCell[addrow.m_vtCell.Count - 1].n_SType = 2;
                            }
                            // Only the first subtitle with a given title is recorded. A later one
                            // with the same title still gets its own row but no new map entry.
                            if (dic_sel_subtitle.ContainsKey(da.ParentArticle.strTitle) == false)
                            {
                                // The third value is the header column whose nType equals the
                                // subtitle level. The span is written into that column. FindIndex
                                // returns −1 when no header matches.
                                dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { wdTable.m_vtRow.Count - 1, text, ctTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0 }); // Last cell 단일행 text span 처리용
                            }
                        }
                        else
                        {
                            // The row is named A plus the article serial.
                            string reportname = "A" + da.ParentArticle.strSerial;
                            string linkurl = "";
                            // When both are present, the online article URL overrides the
                            // user-entered link. The value is URL-encoded for the row link.
                            if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)   // 사용자 직접 입력 기사
                            {
                                linkurl = da.ParentArticle.strUserMakeArticleLinkURL;
                            }
                            if (da.ParentArticle.strOnlineArticleURL.CompareTo("") != 0)
                            {
                                linkurl = da.ParentArticle.strOnlineArticleURL;
                            }
                            // UrlEncode turns spaces into + and escapes reserved characters. An
                            // empty URL stays empty.
                            linkurl = HttpUtility.UrlEncode(linkurl);

                            string celllinkurl = "";
                            // The cell link prefers the online URL and falls back to the matched
                            // online URL. Unlike the row link, it is not encoded.
                            if (da.ParentArticle.strOnlineArticleURL != "")
                            {
                                celllinkurl = da.ParentArticle.strOnlineArticleURL;
                            }
                            if (celllinkurl == "" && da.ParentArticle.strMatchingOnlineArticleURL != "")
                            {
                                celllinkurl = da.ParentArticle.strMatchingOnlineArticleURL;
                            }

                            // The row gets the encoded link and the report name. The cells below
                            // get the unencoded cell link separately.
                            FileGenerator.WordGenerator.cWordTable.cWordRow addrow = wdTable.AddRow((int)(ctTable.ContentsHeight*rate_hei), ctTable.ContentsBackGroundColor.R,
                                ctTable.ContentsBackGroundColor.G, ctTable.ContentsBackGroundColor.B,
                                ctTable.ContentsRowLineColor.R,
                                ctTable.ContentsRowLineColor.G, ctTable.ContentsRowLineColor.B,
                                new Thickness(ctTable.ContentsRowLineThickness.Left * rate_wid_double_height,
                                ctTable.ContentsRowLineThickness.Top * rate_wid_double_height, ctTable.ContentsRowLineThickness.Right * rate_wid_double_height,
                                ctTable.ContentsRowLineThickness.Bottom * rate_wid_double_height), false, linkurl, reportname);


                            #region 기사 1st row

                            // Every article row under a spanned subtitle adds one to the count of
                            // rows the latest subtitle covers. Example: a group followed by three
                            // articles gives the group a row span of 3.
                            if (dic_sel_subtitle.Count > 0 && da.bIsSubtitle == false)
                            {
                                // When a level-2 subtitle follows a level-1 group, the enclosing
                                // group must also grow by one row. The walk goes backwards to the
                                // nearest group and stops there, so only one group is extended.
                                if (dic_sel_subtitle.Count >= 2)
                                {
                                    // First throws when no subtitle in colSubtitle carries that
                                    // title. The outer catch then drops the whole contents page.
                                    FennevelArticle lastSubtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));

                                    // Walks the older entries from newest to oldest.
                                    for (int i = dic_sel_subtitle.Count - 2; i >= 0; i--)
                                    {
                                        FennevelArticle prevSubtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(i).Key));

                                        // The extension applies only when subtitle spanning is on,
                                        // the newest entry is level 2 and the older one is level
                                        // 1.
                                        if (ctTable.EnableSpanSubtitle && lastSubtitle.se_subtitle.nSubLevel.Equals(2) && prevSubtitle.se_subtitle.nSubLevel.Equals(1))
                                        {
                                            // The count is stored boxed in the object array. It is
                                            // unboxed, increased and stored back.
                                            dic_sel_subtitle.ElementAt(i).Value[3] = (int)dic_sel_subtitle.ElementAt(i).Value[3] + 1;
                                            break;
                                        }
                                    }
                                }
                                // Always bumps the most recent subtitle, even when the backward
                                // walk already bumped an enclosing group.
                                dic_sel_subtitle.Last().Value[3] = (int)dic_sel_subtitle.Last().Value[3] + 1;
                            }



                            // Set when a cell turns out to carry subtitle text. The row is then
                            // removed once it is built.
                            bool bLineAdd = false;





                            // The first row uses the table's first cell set. Hidden and zero-width
                            // cells produce nothing, which keeps these rows as wide as the
                            // subtitle rows.
                            foreach (ContentsTableArticleCell cell in ctTable.colArticleCell)
                            {
                                if (false == cell.CellHide)
                                {
                                    if (cell.CellWidth != 0)
                                    {
                                        double width = 0;

                                        width = (cell.CellWidth * rate_wid);

                                        int almethod = 0;
                                        if (cell.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                        {
                                            almethod = 2;
                                        }
                                        else if (cell.CellHAlign == System.Windows.HorizontalAlignment.Center)
                                        {
                                            almethod = 1;
                                        }

                                        // Each cell starts from its template format and is filled
                                        // token by token.
                                        string text = cell.CellTextFormat;

                                        // Example: the third article kept in the table shows 3.
                                        text = text.Replace("%%INDEX%%", index.ToString());

                                        bool clickable = false;
                                        // Only a cell whose whole format is exactly %%TITLE%% or
                                        // %%TITLE_LINK%% is clickable and can be highlighted.
                                        if (text.CompareTo("%%TITLE%%") == 0 || text.CompareTo("%%TITLE_LINK%%") == 0)
                                        {
                                            clickable = true;
                                        }
                                        // Both title tokens end up as the article title. Only the
                                        // clickable flag records that one of them was used.
                                        text = text.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                        text = text.Replace("%%TITLE%%", da.title_table);


                                        // A format with %%LINEBREAK_SUB%% keeps the subtitle on a
                                        // new line only when the article has one. Otherwise
                                        // everything from the marker to the end is cut off.
                                        if (text.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                        {
                                            if (text.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                            {
                                                if (da.subtitle_table == "")
                                                {
                                                    // Example: a format of
                                                    // %%TITLE%%%%LINEBREAK_SUB%%%%ARTICLE_SUBTITLE%% for
                                                    // an article with no subtitle keeps only the title.
                                                    text = text.Remove(text.IndexOf("%%LINEBREAK_SUB%%"), text.Length - text.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                                else
                                                {
                                                    // The marker becomes a CRLF line break placed before
                                                    // the subtitle text.
                                                    text = text.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                                    text = text.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                                }
                                            }
                                            else
                                            {
                                                // When the format has no subtitle token, the marker
                                                // and everything after it are dropped.
                                                text = text.Remove(text.IndexOf("%%LINEBREAK_SUB%%"), text.Length - text.IndexOf("%%LINEBREAK_SUB%%"));
                                            }

                                        }
                                        else if (text.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                        {
                                            text = text.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                        }


                                        // Only a cell that is exactly %%MEDIA%% can show a logo. A
                                        // logo cell is added as an image and the rest of the text
                                        // handling is skipped.
                                        if (text.CompareTo("%%MEDIA%%") == 0)
                                        {

                                            // Logo handling applies only when the cell is exactly
                                            // %%MEDIA%%. Mixed text further down always gets the
                                            // media name as text.
                                            if (ctTable.UseMediaLogo == true)
                                            {
                                                string logopng = "";
                                                // The logo path depends on the article mode and the
                                                // media name. An empty result falls back to text.
                                                logopng = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                                                if (logopng != "")
                                                {
                                                    if (bRemove == false)
                                                    {


                                                        // The logo's fill mode is passed as its number in
                                                        // text form, together with the cell alignment, the
                                                        // separator thickness and the cell width.
                                                        addrow.AddImage(ctTable.MediaLogoWidth, ctTable.MediaLogoHeight, ((int)ctTable.LogoFillMode).ToString(),
                                                            cell.CellHAlign, cell.CellVAlign,
                                                            new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height,
                                                        ctTable.ContentsSeparatorThickness.Top * rate_wid_double_height,
                                                        ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height,
                                                        ctTable.ContentsSeparatorThickness.Bottom * rate_wid_double_height
                                                        ),logopng, (int)width);


                                                        // continue ends this cell's handling here. No text
                                                        // cell is added for it, and the subtitle check below
                                                        // is skipped.
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // A repeated media keeps the logo cell as text, and
                                                        // that text is emptied.
                                                        text = text.Replace("%%MEDIA%%", "");
                                                    }


                                                }
                                                else
                                                {
                                                    // Without a logo file the media name is written as
                                                    // text, or blanked when it repeats.
                                                    if (bRemove == false)
                                                    {
                                                        text = text.Replace("%%MEDIA%%", da.medianame_table);
                                                    }
                                                    else
                                                    {
                                                        text = text.Replace("%%MEDIA%%", "");
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                if (bRemove == false)
                                                {
                                                    text = text.Replace("%%MEDIA%%", da.medianame_table);
                                                }
                                                else
                                                {
                                                    text = text.Replace("%%MEDIA%%", "");
                                                }
                                            }

                                        }
                                        else if (text.IndexOf("%%MEDIA%%") > -1)
                                        {
                                            if (bRemove == false)
                                            {
                                                text = text.Replace("%%MEDIA%%", da.medianame_table);
                                            }
                                            else
                                            {
                                                text = text.Replace("%%MEDIA%%", "");
                                            }
                                        }

                                        // For this user ID, full media names are shortened. The
                                        // match is on the whole cell text, so only cells holding
                                        // just the name are shortened.
                                        if (window.ui.strID == "bizinfo")
                                        {
                                            if (text == "경향신문")
                                            {
                                                text = "경향";
                                            }
                                            else if (text == "국민일보")
                                            {
                                                text = "국민";
                                            }
                                            else if (text == "동아일보")
                                            {
                                                text = "동아";
                                            }
                                            else if (text == "서울신문")
                                            {
                                                text = "서울";
                                            }
                                            else if (text == "세계일보")
                                            {
                                                text = "세계";
                                            }
                                            else if (text == "아시아투데이")
                                            {
                                                text = "아투";
                                            }
                                            else if (text == "조선일보")
                                            {
                                                text = "조선";
                                            }
                                            else if (text == "중앙일보")
                                            {
                                                text = "중앙";
                                            }
                                            else if (text == "한겨레신문")
                                            {
                                                text = "한겨레";
                                            }
                                            else if (text == "한국일보")
                                            {
                                                text = "한국";
                                            }
                                            else if (text == "매일경제")
                                            {
                                                text = "매경";
                                            }
                                            else if (text == "머니투데이")
                                            {
                                                text = "머니";
                                            }
                                            else if (text == "서울경제")
                                            {
                                                text = "서경";
                                            }
                                            else if (text == "파이낸셜뉴스")
                                            {
                                                text = "파이";
                                            }
                                            else if (text == "한국경제")
                                            {
                                                text = "한경";
                                            }
                                            else if (text == "전자신문")
                                            {
                                                text = "전자";
                                            }
                                            else if (text == "디지털타임스")
                                            {
                                                text = "디타";
                                            }
                                            else if (text == "내일신문")
                                            {
                                                text = "내일";
                                            }
                                            else if (text == "문화일보")
                                            {
                                                text = "문화";
                                            }
                                            else if (text == "헤럴드경제")
                                            {
                                                text = "헤경";
                                            }
                                            else if (text == "아시아경제")
                                            {
                                                text = "아경";
                                            }
                                        }


                                        // Category, user media category and type alias are filled
                                        // straight from the article.
                                        text = text.Replace("%%CATEGORY%%", da.category_table);
                                        text = text.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                                        text = text.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);

                                        // A subtitle row's cell text is replaced outright by the
                                        // subtitle format. Ordinary articles have the subtitle
                                        // tokens blanked.
                                        if (da.bIsSubtitle)
                                        {
                                            if (da.se_subtitle.nSubLevel.Equals(1))
                                            {
                                                text = ctTable.SubtitleGroupFormat;
                                                text = text.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                                            }
                                            else
                                            {
                                                text = ctTable.SubtitleFormat;
                                                text = text.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                                            }
                                        }
                                        else
                                        {
                                            text = text.Replace("%%SubtitleGroup%%", "");
                                            text = text.Replace("%%Subtitle%%", "");
                                        }






                                        // The "면" suffix is stripped, the rest trimmed and
                                        // upper-cased. %%PAGE_L2%% keeps the last two characters
                                        // of a three-character page. Example: "A12면" gives "A12"
                                        // for %%PAGE%% and "12" for %%PAGE_L2%%.
                                        string pageName = da.pagename_table.Replace("면", "");
                                        pageName = pageName.Trim();
                                        pageName = pageName.ToUpper();
                                        // Example: " 3면 " becomes "3" for %%PAGE%% once the suffix
                                        // is removed and the spaces are trimmed.
                                        text = text.Replace("%%PAGE%%", pageName);


                                        string pageNameL2 = pageName;

                                        // Only a page name of exactly three characters is cut.
                                        // Shorter or longer names pass through unchanged.
                                        if (pageNameL2.Length == 3)
                                        {
                                            pageNameL2 = pageNameL2.Substring(1, 2);
                                        }


                                        text = text.Replace("%%PAGE_L2%%", pageNameL2);
                                        // %%PAGE_M%% keeps the page name untouched, suffix
                                        // included.
                                        text = text.Replace("%%PAGE_M%%", da.pagename_table);
                                        // %%PAPERPAGE%% is the article's index string.
                                        text = text.Replace("%%PAPERPAGE%%", da.index);

                                        text = text.Replace("%%REPORTER%%", da.reporter_table);
                                        // %%DATE%% keeps the article's date text unchanged. The
                                        // split date tokens below are filled only when the date
                                        // passes the length check.
                                        text = text.Replace("%%DATE%%", da.date_table);
                                        // The date is read by fixed positions, as year at 0–3,
                                        // month at 5–6 and day at 8–9. That assumes a separator
                                        // after the year and after the month, as in "2020-01-05".
                                        // A date without separators passes the length check but is
                                        // cut at the wrong positions.
                                        if (da.date_table.Replace("-", "").Replace(".", "").Length >= 8)
                                        {
                                            // Int32.Parse and the DateTime constructor throw on
                                            // non-digits or out-of-range values. The outer catch
                                            // then drops the contents page.
                                            string year = da.date_table.Substring(0, 4);
                                            string month = da.date_table.Substring(5, 2);
                                            string day = da.date_table.Substring(8, 2);
                                            DateTime dtArticle = new DateTime(Int32.Parse(year), Int32.Parse(month), Int32.Parse(day));

                                            text = text.Replace("%%YYYY%%", dtArticle.ToString("yyyy"));
                                            text = text.Replace("%%YY%%", dtArticle.ToString("yy"));
                                            text = text.Replace("%%MM%%", dtArticle.ToString("MM"));
                                            // Unlike the table-date tokens, %%MMM%% here gives the
                                            // full English month name.
                                            text = text.Replace("%%MMM%%", dtArticle.ToString("MMMM", new System.Globalization.CultureInfo("en-US")));
                                            text = text.Replace("%%M%%", dtArticle.ToString("%M"));
                                            text = text.Replace("%%DD%%", dtArticle.ToString("dd"));
                                            text = text.Replace("%%D%%", dtArticle.ToString("%d"));
                                        }



                                        // Media-type labels come from the table's option when it
                                        // is set. Otherwise fixed Korean labels are used. Other
                                        // article modes get an empty label.
                                        if (ctTable.MediaTypeNameOption != null)
                                        {
                                            // Articles in other modes get an empty label in both
                                            // branches.
                                            string mediaTypeName = "";
                                            if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                            {
                                                mediaTypeName = ctTable.MediaTypeNameOption.paperArticleName;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                            {
                                                mediaTypeName = ctTable.MediaTypeNameOption.onlineArticleName;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                            {
                                                mediaTypeName = ctTable.MediaTypeNameOption.airnewsArticleName;
                                            }
                                            text = text.Replace("%%MEDIA_TYPE%%", mediaTypeName);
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
                                            text = text.Replace("%%MEDIA_TYPE%%", mediaTypeName);
                                        }

                                        // Subtitle entries add no cells on this row. Their text
                                        // only takes part in the check below.
                                        if (da.bIsSubtitle == false)
                                        {

                                            // A highlighted article's clickable title uses the
                                            // table's highlight color. All other cells use the
                                            // cell color.
                                            if ((clickable == true && da.IsHighlightInTable == true) == false)
                                            {
                                                addrow.AddCell((int)width, text, (cell.CellFont.Size * rate_wid / 100.0 * fontRate), cell.CellFont.FontFamily.Name, cell.CellTextColor.R, cell.CellTextColor.G, cell.CellTextColor.B, almethod,
                                                 cell.CellFont.Bold, false, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom,
                                                 ctTable.ContentsSeparatorColor.R,
                                                 ctTable.ContentsSeparatorColor.G,
                                                 ctTable.ContentsSeparatorColor.B, new Thickness(
                                                 ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height,
                                                 ctTable.ContentsSeparatorThickness.Top * rate_wid_double_height,
                                                 ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height,
                                                 ctTable.ContentsSeparatorThickness.Bottom * rate_wid_double_height
                                                 ), clickable, celllinkurl, "");
                                            }
                                            else
                                            {

                                                addrow.AddCell((int)width, text, cell.CellFont.Size * rate_wid / 100.0 * fontRate, cell.CellFont.FontFamily.Name, ctTable.ContentsHighlightTextColor.R, ctTable.ContentsHighlightTextColor.G, ctTable.ContentsHighlightTextColor.B, almethod,
                                                cell.CellFont.Bold, false, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom,
                                                 ctTable.ContentsSeparatorColor.R,
                                                 ctTable.ContentsSeparatorColor.G,
                                                 ctTable.ContentsSeparatorColor.B, new Thickness(
                                                 ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height,
                                                 ctTable.ContentsSeparatorThickness.Top * rate_wid_double_height,
                                                 ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height,
                                                 ctTable.ContentsSeparatorThickness.Bottom * rate_wid_double_height
                                                 ), clickable, celllinkurl, "");


                                            }
                                        }

                                        // The subtitle check looks at the cell's format, not the
                                        // replaced text. It matches only when the subtitle
                                        // placeholder actually became real text.
                                        if ((cell.CellTextFormat.Contains("%%Subtitle%%") || cell.CellTextFormat.Contains("%%SubtitleGroup%%")) == true)
                                        {
                                            // The text must be non-empty and free of leftover
                                            // subtitle tokens. For an ordinary article those
                                            // tokens were blanked, so an empty result means no
                                            // match.
                                            if (text.Equals("") == false && text.Contains("%%SubtitleGroup%%") == false && text.Contains("%%Subtitle%%") == false)
                                            {
                                                if (dic_sel_subtitle.ContainsKey(da.ParentArticle.strTitle) == false)
                                                {
                                                    // The row index is recorded as Count − 1, before any
                                                    // removal at the end of this article. That is the
                                                    // position the span will be written at.
                                                    dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { wdTable.m_vtRow.Count - 1, text, ctTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0 }); // Last cell 단일행 text span 처리용
                                                }
                                                bLineAdd = true;
                                                // Stops filling this row once a subtitle cell is
                                                // found. The row is about to be dropped, so the
                                                // remaining cells do not matter.
                                                break;
                                            }
                                        }


                                    }


                                }
                            }
                            #endregion



                            // A second row per article is built only when the table marks it
                            // visible. The link and report name are worked out again by the same
                            // rules.
                            if (ctTable.ArticleCell2ndVisible == true)
                            {
                                reportname = "A" + da.ParentArticle.strSerial;
                                linkurl = "";
                                if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)   // 사용자 직접 입력 기사
                                {
                                    linkurl = da.ParentArticle.strUserMakeArticleLinkURL;
                                }
                                if (da.ParentArticle.strOnlineArticleURL.CompareTo("") != 0)
                                {
                                    linkurl = da.ParentArticle.strOnlineArticleURL;
                                }
                                linkurl = HttpUtility.UrlEncode(linkurl);

                                // The second row uses its own row line colour and thickness, with
                                // the same height and background as the first.
                                addrow = wdTable.AddRow((int)(ctTable.ContentsHeight*rate_hei), ctTable.ContentsBackGroundColor.R,
                                    ctTable.ContentsBackGroundColor.G, ctTable.ContentsBackGroundColor.B,
                                    ctTable.ContentsRowLineColor2nd.R,
                                    ctTable.ContentsRowLineColor2nd.G, ctTable.ContentsRowLineColor2nd.B,
                                    new Thickness(ctTable.ContentsRowLineThickness2nd.Left * rate_wid_double_height,
                                    ctTable.ContentsRowLineThickness2nd.Top * rate_wid_double_height, ctTable.ContentsRowLineThickness2nd.Right * rate_wid_double_height,
                                    ctTable.ContentsRowLineThickness2nd.Bottom * rate_wid_double_height), false, linkurl, reportname);



                                #region 기사 2nd

                                // The span counts grow again for this row. Example: a group over
                                // two articles with two rows each ends with a span of 4.
                                if (dic_sel_subtitle.Count > 0 && da.bIsSubtitle == false)
                                {
                                    if (dic_sel_subtitle.Count >= 2)
                                    {
                                        FennevelArticle lastSubtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));

                                        for (int i = dic_sel_subtitle.Count - 2; i >= 0; i--)
                                        {
                                            FennevelArticle prevSubtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(i).Key));

                                            if (ctTable.EnableSpanSubtitle && lastSubtitle.se_subtitle.nSubLevel.Equals(2) && prevSubtitle.se_subtitle.nSubLevel.Equals(1))
                                            {
                                                dic_sel_subtitle.ElementAt(i).Value[3] = (int)dic_sel_subtitle.ElementAt(i).Value[3] + 1;
                                                break;
                                            }
                                        }
                                    }
                                    dic_sel_subtitle.Last().Value[3] = (int)dic_sel_subtitle.Last().Value[3] + 1;
                                }



                                // Reset here, so only this row's cells decide whether a row is
                                // removed below.
                                bLineAdd = false;


                                // The second row uses its own cell set when one is defined.
                                // Otherwise it repeats the first-row cells.
                                foreach (ContentsTableArticleCell cell in (ctTable.colArticleCell2nd.Count != 0 ? (IEnumerable<ContentsTableArticleCell>)ctTable.colArticleCell2nd : ctTable.colArticleCell))
                                {
                                    if (false == cell.CellHide)
                                    {
                                        if (cell.CellWidth != 0)
                                        {
                                            double width = 0;

                                            width = (cell.CellWidth * rate_wid);


                                            int almethod = 0;
                                            if (cell.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                            {
                                                almethod = 2;
                                            }
                                            else if (cell.CellHAlign == System.Windows.HorizontalAlignment.Center)
                                            {
                                                almethod = 1;
                                            }

                                            // From here on the cell text is filled exactly as for
                                            // the first row.
                                            string text = cell.CellTextFormat;




                                            // The article number is the same on both rows, because
                                            // index advances only after the second row.
                                            text = text.Replace("%%INDEX%%", index.ToString());

                                            bool clickable = false;
                                            if (text.CompareTo("%%TITLE%%") == 0 || text.CompareTo("%%TITLE_LINK%%") == 0)
                                            {
                                                clickable = true;
                                            }
                                            text = text.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                            text = text.Replace("%%TITLE%%", da.title_table);


                                            if (text.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                            {
                                                if (text.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                                {
                                                    if (da.subtitle_table == "")
                                                    {
                                                        text = text.Remove(text.IndexOf("%%LINEBREAK_SUB%%"), text.Length - text.IndexOf("%%LINEBREAK_SUB%%"));
                                                    }
                                                    else
                                                    {
                                                        text = text.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                                        text = text.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                                    }
                                                }
                                                else
                                                {
                                                    text = text.Remove(text.IndexOf("%%LINEBREAK_SUB%%"), text.Length - text.IndexOf("%%LINEBREAK_SUB%%"));
                                                }

                                            }
                                            else if (text.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                            {
                                                text = text.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                            }

                                            // Same logo rules as the first row. A logo cell in the
                                            // second row also ends that cell with continue.
                                            if (text.CompareTo("%%MEDIA%%") == 0)
                                            {
                                                if (ctTable.UseMediaLogo == true)
                                                {
                                                    string logopng = "";
                                                    logopng = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                                                    if (logopng != "")
                                                    {
                                                        if (bRemove == false)
                                                        {
                                                            addrow.AddImage(ctTable.MediaLogoWidth, ctTable.MediaLogoHeight, ((int)ctTable.LogoFillMode).ToString(),
                                                                cell.CellHAlign, cell.CellVAlign,
                                                                new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height,
                                                            ctTable.ContentsSeparatorThickness.Top * rate_wid_double_height,
                                                            ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height,
                                                            ctTable.ContentsSeparatorThickness.Bottom * rate_wid_double_height
                                                            ), logopng, (int)width);

                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            text = text.Replace("%%MEDIA%%", "");
                                                        }


                                                    }
                                                    else
                                                    {
                                                        if (bRemove == false)
                                                        {
                                                            text = text.Replace("%%MEDIA%%", da.medianame_table);
                                                        }
                                                        else
                                                        {
                                                            text = text.Replace("%%MEDIA%%", "");
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (bRemove == false)
                                                    {
                                                        text = text.Replace("%%MEDIA%%", da.medianame_table);
                                                    }
                                                    else
                                                    {
                                                        text = text.Replace("%%MEDIA%%", "");
                                                    }
                                                }

                                            }
                                            else if (text.IndexOf("%%MEDIA%%") > -1)
                                            {
                                                if (bRemove == false)
                                                {
                                                    text = text.Replace("%%MEDIA%%", da.medianame_table);
                                                }
                                                else
                                                {
                                                    text = text.Replace("%%MEDIA%%", "");
                                                }
                                            }

                                            if (window.ui.strID == "bizinfo")
                                            {
                                                if (text == "경향신문")
                                                {
                                                    text = "경향";
                                                }
                                                else if (text == "국민일보")
                                                {
                                                    text = "국민";
                                                }
                                                else if (text == "동아일보")
                                                {
                                                    text = "동아";
                                                }
                                                else if (text == "서울신문")
                                                {
                                                    text = "서울";
                                                }
                                                else if (text == "세계일보")
                                                {
                                                    text = "세계";
                                                }
                                                else if (text == "아시아투데이")
                                                {
                                                    text = "아투";
                                                }
                                                else if (text == "조선일보")
                                                {
                                                    text = "조선";
                                                }
                                                else if (text == "중앙일보")
                                                {
                                                    text = "중앙";
                                                }
                                                else if (text == "한겨레신문")
                                                {
                                                    text = "한겨레";
                                                }
                                                else if (text == "한국일보")
                                                {
                                                    text = "한국";
                                                }
                                                else if (text == "매일경제")
                                                {
                                                    text = "매경";
                                                }
                                                else if (text == "머니투데이")
                                                {
                                                    text = "머니";
                                                }
                                                else if (text == "서울경제")
                                                {
                                                    text = "서경";
                                                }
                                                else if (text == "파이낸셜뉴스")
                                                {
                                                    text = "파이";
                                                }
                                                else if (text == "한국경제")
                                                {
                                                    text = "한경";
                                                }
                                                else if (text == "전자신문")
                                                {
                                                    text = "전자";
                                                }
                                                else if (text == "디지털타임스")
                                                {
                                                    text = "디타";
                                                }
                                                else if (text == "내일신문")
                                                {
                                                    text = "내일";
                                                }
                                                else if (text == "문화일보")
                                                {
                                                    text = "문화";
                                                }
                                                else if (text == "헤럴드경제")
                                                {
                                                    text = "헤경";
                                                }
                                                else if (text == "아시아경제")
                                                {
                                                    text = "아경";
                                                }
                                            }


                                            text = text.Replace("%%CATEGORY%%", da.category_table);
                                            text = text.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                                            text = text.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);

                                            if (da.bIsSubtitle)
                                            {
                                                if (da.se_subtitle.nSubLevel.Equals(1))
                                                {
                                                    text = ctTable.SubtitleGroupFormat;
                                                    text = text.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                                                }
                                                else
                                                {
                                                    text = ctTable.SubtitleFormat;
                                                    text = text.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                                                }
                                            }
                                            else
                                            {
                                                text = text.Replace("%%SubtitleGroup%%", "");
                                                text = text.Replace("%%Subtitle%%", "");
                                            }






                                            string pageName = da.pagename_table.Replace("면", "");
                                            pageName = pageName.Trim();
                                            pageName = pageName.ToUpper();
                                            text = text.Replace("%%PAGE%%", pageName);


                                            string pageNameL2 = pageName;

                                            if (pageNameL2.Length == 3)
                                            {
                                                pageNameL2 = pageNameL2.Substring(1, 2);
                                            }


                                            text = text.Replace("%%PAGE_L2%%", pageNameL2);
                                            text = text.Replace("%%PAGE_M%%", da.pagename_table);
                                            text = text.Replace("%%PAPERPAGE%%", da.index);
                                            text = text.Replace("%%REPORTER%%", da.reporter_table);
                                            text = text.Replace("%%DATE%%", da.date_table);
                                            if (da.date_table.Replace("-", "").Replace(".", "").Length >= 8)
                                            {
                                                string year = da.date_table.Substring(0, 4);
                                                string month = da.date_table.Substring(5, 2);
                                                string day = da.date_table.Substring(8, 2);
                                                DateTime dtArticle = new DateTime(Int32.Parse(year), Int32.Parse(month), Int32.Parse(day));

                                                text = text.Replace("%%YYYY%%", dtArticle.ToString("yyyy"));
                                                text = text.Replace("%%YY%%", dtArticle.ToString("yy"));
                                                text = text.Replace("%%MM%%", dtArticle.ToString("MM"));
                                                text = text.Replace("%%MMM%%", dtArticle.ToString("MMMM", new System.Globalization.CultureInfo("en-US")));
                                                text = text.Replace("%%M%%", dtArticle.ToString("%M"));
                                                text = text.Replace("%%DD%%", dtArticle.ToString("dd"));
                                                text = text.Replace("%%D%%", dtArticle.ToString("%d"));
                                            }




                                            if (ctTable.MediaTypeNameOption != null)
                                            {
                                                string mediaTypeName = "";
                                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                                {
                                                    mediaTypeName = ctTable.MediaTypeNameOption.paperArticleName;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                                {
                                                    mediaTypeName = ctTable.MediaTypeNameOption.onlineArticleName;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                                {
                                                    mediaTypeName = ctTable.MediaTypeNameOption.airnewsArticleName;
                                                }
                                                text = text.Replace("%%MEDIA_TYPE%%", mediaTypeName);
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
                                                text = text.Replace("%%MEDIA_TYPE%%", mediaTypeName);
                                            }


                                            if (da.bIsSubtitle == false)
                                            {



                                                if ((clickable == true && da.IsHighlightInTable == true) == false)
                                                {
                                                    // Second-row cells use the second separator colour.
                                                    addrow.AddCell((int)width, text, (cell.CellFont.Size * rate_wid / 100.0 * fontRate), cell.CellFont.FontFamily.Name, cell.CellTextColor.R, cell.CellTextColor.G, cell.CellTextColor.B, almethod,
                                                     cell.CellFont.Bold, false, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom,
                                                     ctTable.ContentsSeparatorColor2nd.R,
                                                     ctTable.ContentsSeparatorColor2nd.G,
                                                     ctTable.ContentsSeparatorColor2nd.B, new Thickness(
                                                     ctTable.ContentsSeparatorThickness2nd.Left * rate_wid_double_height,
                                                     ctTable.ContentsSeparatorThickness2nd.Top * rate_wid_double_height,
                                                     ctTable.ContentsSeparatorThickness2nd.Right * rate_wid_double_height,
                                                     ctTable.ContentsRowLineThickness2nd.Bottom * rate_wid_double_height
                                                     ), clickable, celllinkurl, "");
                                                }
                                                else
                                                {

                                                    addrow.AddCell((int)width, text, cell.CellFont.Size * rate_wid / 100.0 * fontRate, cell.CellFont.FontFamily.Name, ctTable.ContentsHighlightTextColor.R, ctTable.ContentsHighlightTextColor.G, ctTable.ContentsHighlightTextColor.B, almethod,
                                                    cell.CellFont.Bold, false, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom,
                                                     ctTable.ContentsSeparatorColor2nd.R,
                                                     ctTable.ContentsSeparatorColor2nd.G,
                                                     ctTable.ContentsSeparatorColor2nd.B, new Thickness(
                                                     ctTable.ContentsSeparatorThickness2nd.Left * rate_wid_double_height,
                                                     ctTable.ContentsSeparatorThickness2nd.Top * rate_wid_double_height,
                                                     ctTable.ContentsSeparatorThickness2nd.Right * rate_wid_double_height,
                                                     ctTable.ContentsRowLineThickness2nd.Bottom * rate_wid_double_height
                                                     ), clickable, celllinkurl, "");


                                                }
                                            }

                                            // Same subtitle detection as the first row, checked
                                            // here against the second-row cell formats.
                                            if ((cell.CellTextFormat.Contains("%%Subtitle%%") || cell.CellTextFormat.Contains("%%SubtitleGroup%%")) == true)
                                            {
                                                if (text.Equals("") == false && text.Contains("%%SubtitleGroup%%") == false && text.Contains("%%Subtitle%%") == false)
                                                {
                                                    if (dic_sel_subtitle.ContainsKey(da.ParentArticle.strTitle) == false)
                                                    {
                                                        // Recorded at the second row's index, which is the
                                                        // last row in the table at this point.
                                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { wdTable.m_vtRow.Count - 1, text, ctTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0 }); // Last cell 단일행 text span 처리용
                                                    }
                                                    bLineAdd = true;
                                                    break;
                                                }
                                            }

                                        }


                                    }
                                }

                                #endregion





                                if (bLineAdd == true)
                                {
                                    // A row whose cells carried subtitle text is taken back out,
                                    // so that text appears only as a spanned cell. The article
                                    // index is not advanced for it, which keeps the %%INDEX%%
                                    // numbers contiguous.
                                    wdTable.m_vtRow.RemoveAt(wdTable.m_vtRow.Count - 1);
                                }
                                else
                                {
                                    // The article number advances once per article, after both
                                    // rows are built.
                                    index++;
                                }



                            }
                            else
                            {
                                if (bLineAdd == true)
                                {
                                    // Same removal as in the two-row layout, applied when only the
                                    // first row is built.
                                    wdTable.m_vtRow.RemoveAt(wdTable.m_vtRow.Count - 1);
                                }
                                else
                                {
                                    // Same single advance of the article number as in the two-row
                                    // case.
                                    index++;
                                }
                            }
                        }


                        // Set again after the row is built. This gives the same value as the
                        // assignment before the subtitle branch.
                        ll_media_name = da.medianame_table;

                        // Counts every article, including skipped zero-height subtitles, which are
                        // passed over by continue before reaching this line.
                        nRowIndex++;
                        

                    }






                    

                    // Keyed by the row index where a span starts. The value is { sub level, rows
                    // spanned }. Only the first subtitle starting at a given row is recorded, so
                    // the level checks below use that subtitle's level.
                    Dictionary<int, int[]> lt_row_subtitle_count = new Dictionary<int, int[]>();
                    // Turns each recorded subtitle into a merged cell, in the order the subtitles
                    // were met.
                    foreach (KeyValuePair<string, object[]> item in dic_sel_subtitle)
                    {
                        // Looked up again to read its level. A missing title throws and ends the
                        // contents page through the catch.
                        FennevelArticle da = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(item.Key));
                        
                        // Subtitles whose level has spanning turned off were already given their
                        // own rows, so they get no merged cell.
                        if (da.se_subtitle.nSubLevel.Equals(1) && ctTable.EnableSpanSubtitleGroup == false || da.se_subtitle.nSubLevel.Equals(2) && ctTable.EnableSpanSubtitle == false)
                        {
                            // Subtitles with their own rows still built up span counts, and those
                            // counts are ignored here.
                            continue;
                        }

                        // Index of the table row where the merged cell starts.
                        int idx_insert = (int)item.Value[0];
                        // Number of rows the merged cell covers.
                        int row_num = (int)item.Value[3];
                        // Header column index for the subtitle level. It selects which cell of the
                        // starting row is merged.
                        int col_num = (int)item.Value[2];

                        // A subtitle with no article rows under it has nothing to span.
                        if (row_num.Equals(0))
                        {
                            continue;
                        }
                        
                        if(lt_row_subtitle_count.ContainsKey(idx_insert) == false)
                        {
                            lt_row_subtitle_count.Add(idx_insert, new int[] { da.se_subtitle.nSubLevel, row_num });
                        }

                        // Four border sets for the merged rows. Each is a list of key and border
                        // pairs built by match_neighbor from one thickness and four colours, in
                        // left, top, right, bottom order.
                        List<List<KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>>> lt_bd = new List<List<KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>>>();
                        // Four border sets are built. Index 0 is the group top, 1 the group
                        // bottom, 2 the subtitle top and 3 the subtitle bottom. Each mixes the
                        // contents separator for the sides with the subtitle or row line for the
                        // top and bottom edges.
                        lt_bd.Add(FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.SubtitleGroupTopLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.ContentsRowLineThickness.Bottom * rate_wid_double_height),
                            new byte[][] {
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleGroupTopLineColor.R, ctTable.SubtitleGroupTopLineColor.G, ctTable.SubtitleGroupTopLineColor.B },
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.ContentsRowLineColor.R, ctTable.ContentsRowLineColor.G, ctTable.ContentsRowLineColor.B }
                            }));
                        // Group bottom set: side separators, the row line on top and the group
                        // bottom line at the bottom.
                        lt_bd.Add(FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.ContentsRowLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.SubtitleGroupBottomLineThickness.Bottom * rate_wid_double_height),
                            new byte[][] {
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.ContentsRowLineColor.R, ctTable.ContentsRowLineColor.G, ctTable.ContentsRowLineColor.B },
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleGroupBottomLineColor.R, ctTable.SubtitleGroupBottomLineColor.G, ctTable.SubtitleGroupBottomLineColor.B }
                            }));
                        // Subtitle top set: like the group top set, but with the subtitle's top
                        // line.
                        lt_bd.Add(FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.SubtitleTopLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.ContentsRowLineThickness.Bottom * rate_wid_double_height),
                            new byte[][] {
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleTopLineColor.R, ctTable.SubtitleTopLineColor.G, ctTable.SubtitleTopLineColor.B },
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.ContentsRowLineColor.R, ctTable.ContentsRowLineColor.G, ctTable.ContentsRowLineColor.B }
                            }));
                        // Subtitle bottom set: like the group bottom set, but with the subtitle's
                        // bottom line.
                        lt_bd.Add(FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.ContentsRowLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.SubtitleBottomLineThickness.Bottom * rate_wid_double_height),
                            new byte[][] {
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.ContentsRowLineColor.R, ctTable.ContentsRowLineColor.G, ctTable.ContentsRowLineColor.B },
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleBottomLineColor.R, ctTable.SubtitleBottomLineColor.G, ctTable.SubtitleBottomLineColor.B }
                            }));

                        // Flags the merged cell. A column index of −1 throws here, and the catch
                        // drops the contents page.
                        wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_bSpanSub = true;

                        // When the row's first span is a group, a level-2 subtitle starting on the
                        // same row borrows the group's top border.
                        if(lt_row_subtitle_count[idx_insert][0].Equals(1))
                        {
                            lt_bd[2] = lt_bd[0];
                        }
                        // Counts the spanned subtitles whose last covered row is this row (start
                        // index + rows − 1). More than one means a level-2 subtitle ends on the
                        // same row as a group, and the level-2 bottom edge then takes the group's
                        // bottom line.
                        int count_subtitle_group_in_row = lt_row_subtitle_count.Where(x => (x.Key + x.Value[1] - 1).Equals(idx_insert)).Count();
                        bool exist_depth2 = count_subtitle_group_in_row > 1;

                        // Only the last covered row gets its cells' n_SType set, to 2 for a
                        // subtitle and 1 for a group. Every cell count is taken from the starting
                        // row.
                        for (int i = idx_insert; i < idx_insert + row_num; i++)
                        {
                            for (int idx = 0; idx < wdTable.m_vtRow[idx_insert].m_vtCell.Count; idx++)
                            {
                                // Example: a span starting at row 4 over 3 rows marks only the
                                // cells of row 6.
                                if (i.Equals(idx_insert + row_num - 1))
                                {
                                    if (da.se_subtitle.nSubLevel.Equals(2))
                                    {
                                        wdTable.m_vtRow[i].m_vtCell[idx].n_SType = 2;
                                    }
                                    else
                                    {
                                        wdTable.m_vtRow[i].m_vtCell[idx].n_SType = 1;
                                    }
                                }
                            }
                        }

                        // A single-row span is both first and last row, so the bottom border set
                        // is rebuilt to carry the top line as well.
                        if (row_num.Equals(1))
                        {
                            // Group border for a one-row span, carrying the top and bottom lines
                            // together.
                            lt_bd[1] = FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.SubtitleGroupTopLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.SubtitleGroupBottomLineThickness.Bottom * rate_wid_double_height),
                            new byte[][] {
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleGroupTopLineColor.R, ctTable.SubtitleGroupTopLineColor.G, ctTable.SubtitleGroupTopLineColor.B },
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleGroupBottomLineColor.R, ctTable.SubtitleGroupBottomLineColor.G, ctTable.SubtitleGroupBottomLineColor.B }
                            });
                            // Subtitle border for a one-row span, carrying the top and bottom
                            // lines together.
                            lt_bd[3] = FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.SubtitleTopLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.SubtitleBottomLineThickness.Bottom * rate_wid_double_height),
                            new byte[][] {
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleTopLineColor.R, ctTable.SubtitleTopLineColor.G, ctTable.SubtitleTopLineColor.B },
                                new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                new byte[] { ctTable.SubtitleBottomLineColor.R, ctTable.SubtitleBottomLineColor.G, ctTable.SubtitleBottomLineColor.B }
                            });

                        }

                        // When the row starts with a group, the subtitle's bottom border follows
                        // the group's bottom border.
                        if (lt_row_subtitle_count[idx_insert][0].Equals(1))
                        {
                            lt_bd[3] = lt_bd[1];
                        }

                        // Row span and text are written into the starting row's cell. The later
                        // rows keep their own cells beneath the merge.
                        wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Rowspan = row_num;
                        // The text is the one stored when the subtitle was recorded.
                        wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_string = item.Value[1].ToString();


                        int almethod = 0;
                        if (da.se_subtitle.nSubLevel.Equals(1))
                        {
                            if (ctTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                            {
                                almethod = 2;
                            }
                            else if (ctTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Center)
                            {
                                almethod = 1;
                            }

                            // The group's top set goes on the starting row and its bottom set on
                            // the last covered row. For a one-row span both land on the same row,
                            // and the bottom set, rebuilt above, is the one that stays.
                            wdTable.m_vtRow[idx_insert].WdBorder = lt_bd[0];
                            wdTable.m_vtRow[idx_insert + row_num - 1].WdBorder = lt_bd[1];

                            // The top edge is cleared (key 0) under a visible header that already
                            // draws a bottom line, or under a previous subtitle row. This keeps
                            // the two lines from both being drawn.
                            if (idx_insert.Equals(ntotal_head_count) && ctTable.HeaderBottomLineThickness.Bottom != 0 && ctTable.HeaderVisible ||
                                idx_insert > 0 && wdTable.m_vtRow[idx_insert - 1].bSubTitle)
                            {
                                wdTable.m_vtRow[idx_insert].WdBorder[1] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.m_vtRow[idx_insert].WdBorder[1].Value);
                            }

                            // If the span reaches the last table row and the table has a bottom
                            // border, the row's own bottom edge is cleared so the table border
                            // draws it. The value part is copied from the starting row.
                            if (wdTable.m_vtRow.Count.Equals(idx_insert + row_num) && ctTable.TableBorderThickness.Bottom != 0)
                            {
                                wdTable.m_vtRow[idx_insert + row_num - 1].WdBorder[3] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.m_vtRow[idx_insert].WdBorder[3].Value);
                            }

                            // The merged cell takes the group font, colour, alignment and weight,
                            // replacing what the article cell had set there.
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_size = ctTable.SubtitleGroupFont.Size * rate_wid / 100.0 * fontRate;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_font = ctTable.SubtitleGroupFont.FontFamily.Name;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Red = ctTable.SubtitleGroupFontColor.R;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Green = ctTable.SubtitleGroupFontColor.G;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Blue = ctTable.SubtitleGroupFontColor.B;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_nAlign = almethod;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_bBold = ctTable.SubtitleGroupFont.Bold;
                            // The starting row takes the subtitle background through the
                            // HeaderBackGround fields.
                            wdTable.m_vtRow[idx_insert].HeaderBackGroundR = ctTable.SubtitleGroupBackGroundColor.R;
                            wdTable.m_vtRow[idx_insert].HeaderBackGroundG = ctTable.SubtitleGroupBackGroundColor.G;
                            wdTable.m_vtRow[idx_insert].HeaderBackGroundB = ctTable.SubtitleGroupBackGroundColor.B;
                        }
                        else
                        {
                            if (ctTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                            {
                                almethod = 2;
                            }
                            else if (ctTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Center)
                            {
                                almethod = 1;
                            }

                            // The level-2 top set goes on the starting row. It may be the group's
                            // top set borrowed above.
                            wdTable.m_vtRow[idx_insert].WdBorder = lt_bd[2];
                            // Uses the bitwise &, which evaluates both sides, on two bools. The
                            // result is the same as &&.
                            if(row_num.Equals(1) & exist_depth2)
                            {
                                // Example: a one-row level-2 span that ends on the same row as a
                                // group gets the subtitle's top line and the group's bottom line.
                                lt_bd[3] = FileGenerator.WordGenerator.match_neighbor(new Thickness(ctTable.ContentsSeparatorThickness.Left * rate_wid_double_height, ctTable.SubtitleTopLineThickness.Top * rate_wid_double_height, ctTable.ContentsSeparatorThickness.Right * rate_wid_double_height, ctTable.SubtitleGroupBottomLineThickness.Bottom * rate_wid_double_height),
                                new byte[][] {
                                    new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                    new byte[] { ctTable.SubtitleTopLineColor.R, ctTable.SubtitleTopLineColor.G, ctTable.SubtitleTopLineColor.B },
                                    new byte[] { ctTable.ContentsSeparatorColor.R, ctTable.ContentsSeparatorColor.G, ctTable.ContentsSeparatorColor.B },
                                    new byte[] { ctTable.SubtitleGroupBottomLineColor.R, ctTable.SubtitleGroupBottomLineColor.G, ctTable.SubtitleGroupBottomLineColor.B }
                                });
                            }
                            // Assigned after the possible rebuild, so the last covered row takes
                            // the final bottom set.
                            wdTable.m_vtRow[idx_insert + row_num - 1].WdBorder = lt_bd[3];

                            if (idx_insert.Equals(ntotal_head_count) && ctTable.HeaderBottomLineThickness.Bottom != 0 && ctTable.HeaderVisible ||
                                idx_insert > 0 && wdTable.m_vtRow[idx_insert - 1].bSubTitle)
                            {
                                wdTable.m_vtRow[idx_insert].WdBorder[1] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.m_vtRow[idx_insert].WdBorder[1].Value);
                            }

                            if (wdTable.m_vtRow.Count.Equals(idx_insert + row_num) && ctTable.TableBorderThickness.Bottom != 0)
                            {
                                wdTable.m_vtRow[idx_insert + row_num - 1].WdBorder[3] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.m_vtRow[idx_insert].WdBorder[3].Value);
                            }

                            // As for groups, the merged cell's font and colour are replaced with
                            // the subtitle style.
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_size = ctTable.SubtitleFont.Size * rate_wid / 100.0 * fontRate;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_font = ctTable.SubtitleFont.FontFamily.Name;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Red = ctTable.SubtitleFontColor.R;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Green = ctTable.SubtitleFontColor.G;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_Blue = ctTable.SubtitleFontColor.B;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_nAlign = almethod;
                            wdTable.m_vtRow[idx_insert].m_vtCell[col_num].m_bBold = ctTable.SubtitleFont.Bold;
                            wdTable.m_vtRow[idx_insert].HeaderBackGroundR = ctTable.SubtitleBackGroundColor.R;
                            wdTable.m_vtRow[idx_insert].HeaderBackGroundG = ctTable.SubtitleBackGroundColor.G;
                            wdTable.m_vtRow[idx_insert].HeaderBackGroundB = ctTable.SubtitleBackGroundColor.B;
                        }



                    }



                    // User items are appended as extra rows below the table. Before that, the
                    // table's outer bottom, left and right borders are moved onto the existing
                    // rows and cleared on the table, so the frame ends at the last article row and
                    // does not enclose the user items.
                    if (ctTable.lt_user_items.Count > 0)
                    {
                        // The last article row takes over the table's bottom border.
                        wdTable.m_vtRow[wdTable.m_vtRow.Count - 1].WdBorder[3] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(wdTable.WdBorder[3].Key, wdTable.WdBorder[3].Value);
                        // The table's own bottom edge is then cleared, keeping the value part.
                        wdTable.WdBorder[3] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.WdBorder[3].Value);

                        // Every row takes the side borders, header and subtitle rows included.
                        foreach (FileGenerator.WordGenerator.cWordTable.cWordRow r in wdTable.m_vtRow)
                        {
                            for (int idx = 0; idx < r.m_vtCell.Count; idx++)
                            {
                                if (idx.Equals(0))
                                {
                                    // The first cell of each row takes the table's left border and
                                    // the last cell takes the right border. A row with one cell
                                    // gets both.
                                    r.WdBorder[0] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(wdTable.WdBorder[0].Key, wdTable.WdBorder[0].Value);
                                }

                                if (idx.Equals(r.m_vtCell.Count - 1))
                                {
                                    r.WdBorder[2] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(wdTable.WdBorder[2].Key, wdTable.WdBorder[2].Value);
                                }
                            }
                        }

                        // The side borders are cleared on the table once they have been copied to
                        // its rows.
                        wdTable.WdBorder[0] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.WdBorder[0].Value);
                        wdTable.WdBorder[2] = new KeyValuePair<int, FileGenerator.WordGenerator.cWordTable.cBorder>(0, wdTable.WdBorder[2].Value);

                        // Each user item becomes one extra row after the table body, in list
                        // order.
                        foreach (UserItem item in ctTable.lt_user_items)
                        {
                            // User item rows are white with zero-width lines, so they show no row
                            // border.
                            FileGenerator.WordGenerator.cWordTable.cWordRow addrow = wdTable.AddRow((int)(item.ItemSize.Height*rate_hei), 255, 255, 255, 255, 255, 255, new Thickness(0), true, "", "");

                            // User items go through the table-date tokens only. No edition or hour
                            // tokens are replaced here.
                            string text = item.ItemFormat;



                            text = text.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                            text = text.Replace("%%YYYY%%", dt.ToString("yyyy"));
                            text = text.Replace("%%YY%%", dt.ToString("yy"));
                            text = text.Replace("%%MM%%", dt.ToString("MM"));
                            text = text.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                            text = text.Replace("%%M%%", dt.ToString("%M"));
                            text = text.Replace("%%DD%%", dt.ToString("dd"));
                            text = text.Replace("%%D%%", dt.ToString("%d"));
                            text = text.Replace("%%요일%%", dt.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                            text = text.Replace("%%WEEK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                            text = text.Replace("%%WK%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                            text = text.Replace("%%WE%%", dt.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                            text = text.Replace("%%WH%%", dt.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));



                            int almethod = 0;
                            if (item.ItemHAlign == System.Windows.HorizontalAlignment.Right)
                            {
                                almethod = 2;
                            }
                            else if (item.ItemHAlign == System.Windows.HorizontalAlignment.Center)
                            {
                                almethod = 1;
                            }

                            // The font spec is parsed as "font name|size|bold" by index. Index 0
                            // goes to the font name, 1 to the size and 2 to bold, whatever the
                            // inline note says. Items with fewer than three fields get an empty
                            // row with no cell.
                            string[] arr_item_font_prop = item.ItemFont.Split(new string[] { "|" }, StringSplitOptions.None); // 폰트 사이즈|폰트명|굵기

                            if (arr_item_font_prop.Count() >= 3)
                            {
                                // The cell spans the full table width. double.Parse and bool.Parse
                                // throw on bad fields, and the outer catch then drops the contents
                                // page.
                                addrow.AddCell(wdTable.Width, text, double.Parse(arr_item_font_prop[1]) * rate_wid / 100.0 * fontRate, arr_item_font_prop[0], item.ItemFontColor.R, item.ItemFontColor.G, item.ItemFontColor.B, almethod,
                                    bool.Parse(arr_item_font_prop[2]), true, FileGenerator.WordGenerator.cWordTable.cBorder.Bottom, 255, 255, 255, new Thickness(0), false, "", "");
                            }




                        }


                    }






                    // The contents page is appended after the cover and before the scrap pages.
                    gen.m_vtPages.Add(pWordPage);
                    // The final save checks this count when the save is table-only.
                    gen.nTablePagesCount++;
                }



            }

            catch (Exception ee)
            {
                Trace.WriteLine(ee.Message);

                // A table-only save is not written and fails below, and its caller reports that.
                // Otherwise the user is told, on the UI thread, that the file has no contents page.
                if (!bTableOnly)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        CustomMessageBox.Show("목차를 만들지 못해 목차 없이 저장합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                    }));
                }
            }






            // Page
            for (int pageindex = SavePageFrom; pageindex < SavePageTo && !bTableOnly; pageindex++)
            {

                // The loop index is 0-based, after the From and To adjustments at the top.
                ScrapPage sp = scrapData.colScrapPage[pageindex];
                FileGenerator.WordGenerator.CWordPage pWordPage;
                try
                {


                    // Each scrap page gets the next page index after the cover.
                    startPageIndex = startPageIndex + 1;
                    // Each scrap page is created from its own size, offsets and rotation, while
                    // sharing the paper size mode.
                    pWordPage = new FileGenerator.WordGenerator.CWordPage(startPageIndex, 15, papersize
                        , 0, 0, true,
                        
                        sp.nPageSizeWidth
                        , sp.OffsetLeftTop.Width
                        , sp.OffsetLeftTop.Height, sp.OffsetRightBottom.Width, sp.OffsetRightBottom.Height
                        , sp.nRotate
                        );

                    //페이지 배경 그림
                    try
                    {
                        int ImageDrawType = sp.scrapPageBackground.ImageDrawType;


                        // Stays empty if the page has neither image path, and then no background
                        // is added.
                        string bgPath = "";

                        // The background path is read on the UI thread. Rotated pages prefer the
                        // horizontal image and others prefer the vertical one, each falling back
                        // to the other.
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            // A rotation code of 0 counts as upright. Any other value prefers the
                            // horizontal image.
                            if (sp.nRotate != 0)
                            {
                                if (sp.scrapPageBackground.strPageHorImagePath != "")
                                {
                                    bgPath = sp.scrapPageBackground.strPageHorImagePath;
                                }
                                else if (sp.scrapPageBackground.strPageVerImagePath != "")
                                {
                                    bgPath = sp.scrapPageBackground.strPageVerImagePath;
                                }

                            }
                            else
                            {
                                if (sp.scrapPageBackground.strPageVerImagePath != "")
                                {
                                    bgPath = sp.scrapPageBackground.strPageVerImagePath;
                                }
                                else if (sp.scrapPageBackground.strPageHorImagePath != "")
                                {
                                    bgPath = sp.scrapPageBackground.strPageHorImagePath;
                                }
                            }
                        }));


                        if (bgPath != "")
                        {
                            // A path that no longer exists is skipped without a message.
                            if (File.Exists(bgPath))
                            {
                                // The background is re-encoded as a JPEG at quality 90 into a
                                // fresh temp file under a GUID name. That file is what gets
                                // embedded.
                                System.Drawing.Bitmap chkimg2 = new System.Drawing.Bitmap(bgPath);

                                if (chkimg2 != null)
                                {
                                    // The source size is read before the bitmap is disposed,
                                    // because AddPicture needs it afterwards.
                                    int iImageWidth = chkimg2.Width;
                                    int iImageHeight = chkimg2.Height;



                                    

                                    System.Drawing.Imaging.ImageCodecInfo codeinfo;
                                    System.Drawing.Imaging.EncoderParameter paramter;
                                    System.Drawing.Imaging.EncoderParameters eps;

                                    // The JPEG encoder and its quality parameter are set up for
                                    // each page.
                                    codeinfo = ImageTools.GetEncoderInfo("image/jpeg");
                                    paramter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);

                                    eps = new System.Drawing.Imaging.EncoderParameters(1);
                                    eps.Param[0] = paramter;


                                    

                                    // The GUID name is new for each page. The existence check only
                                    // guards against a clash.
                                    string newfilepath = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                                    if (File.Exists(newfilepath))
                                    {
                                        File.Delete(newfilepath);
                                    }

                                    chkimg2.Save(newfilepath, codeinfo, eps);
                                    // Disposing right after the save releases the source bitmap
                                    // before the rest of the page is built.
                                    chkimg2.Dispose();




                                    if(iImageWidth > 0 && iImageHeight > 0)
                                    {
                                        // The background is stretched to the full page size.
                                        pWordPage.AddPicture(false, newfilepath, new Rect(0, 0, pWordPage.m_PageWidth, pWordPage.m_PageHeight), iImageWidth, iImageHeight, "jpg", true, false, "", 0, false, "");
                                    }



                                }


                            }

                        }



                    }
                    catch (Exception ee2)
                    {
                        Trace.WriteLine(ee2.Message);
                    }
                    


                    // Article layout runs on the UI thread at background priority, and this call
                    // waits for it to finish before the page is added to the generator.
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                    {
                        // Scale from scrap-page pixels to Word page units. Example: width 595 over
                        // 1190 px gives 0.5.
                        double rate_wid = (double)pWordPage.m_PageWidth / (double)sp.nPageSizeWidth;
                        // Vertical scale from scrap-page pixels to Word page units, for an
                        // unrotated page.
                        double rate_hei = (double)pWordPage.m_PageHeight / (double)sp.nPageSizeHeight;



                        // Articles are placed in the order of colSortedScrapArticles.
                        foreach (FennevelArticle da in sp.colSortedScrapArticles)
                        {
                            // The article image is rendered first. An empty path means there is
                            // nothing to place, and the article is skipped below.
                            string filePath = da.MakeDefaultScrapImageFile(EnableHighlight, false, true);

                            // A short pause and a forced collection follow each rendered article
                            // image, on the UI thread.
                            System.Threading.Thread.Sleep(10);
                            System.GC.Collect();


                            if (filePath == "")
                            {
                                continue;
                            }

                            // The rendered image size. It is used as the picture's source size
                            // and, for composite articles, as the scale base.
                            Size SizeOfImage = da.ScrapImageSize;

                            // Articles with zero original width or height are skipped.
                            if (da.ParentArticle.sizeOrgArticlePixel.Width != 0)
                            {
                                if (da.ParentArticle.sizeOrgArticlePixel.Height != 0)
                                {

                                    // For a rotated page the axes swap, and this persists for
                                    // later articles on the same page.
                                    if (sp.nRotate != 0)
                                    {
                                        rate_hei = (double)pWordPage.m_PageWidth / (double)sp.nPageSizeHeight;
                                        // Example: a Word page 595 wide and 842 high over a scrap
                                        // page of 1190 by 1684 gives rate_wid 842/1190, about
                                        // 0.708, and rate_hei 595/1684, about 0.353.
                                        rate_wid = (double)pWordPage.m_PageHeight / (double)sp.nPageSizeWidth;
                                    }

                                    double ratateArticle_wid = 0;
                                    double ratateArticle_hei = 0;

                                    // Composite articles scale by on-page size over image size,
                                    // with the head height added to the height. Single articles
                                    // scale against their original pixel size.
                                    if (da.colFennevelArticle.Count > 0)
                                    {
                                        ratateArticle_wid = da.sizeOnPagePixel.Width / SizeOfImage.Width;
                                        // Example: an on-page height of 300 plus a head of 50 over
                                        // an image height of 700 gives 0.5.
                                        ratateArticle_hei = (da.sizeOnPagePixel.Height + da.dHeadHeightPixel) / SizeOfImage.Height;
                                    }
                                    else
                                    {
                                        ratateArticle_wid = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                                        // Example: an on-page width of 200 over an original width
                                        // of 400 gives 0.5.
                                        ratateArticle_hei = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                                    }


                                    // Example: a position of (100, 200) with both rates at 0.5
                                    // gives (50, 100), and an image 400 wide with an article ratio
                                    // of 0.5 gives a width of 100.
                                    Rect rect = new Rect(da.pointOnPagePixel.X * rate_wid, da.pointOnPagePixel.Y * rate_hei,
                                        SizeOfImage.Width * rate_wid * ratateArticle_wid, SizeOfImage.Height * ratateArticle_hei * rate_hei);



                                    // Text-box articles are placed as text in the same rectangle
                                    // instead of as a picture.
                                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                                    {
                                        int almethod = 0;
                                        if (da.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Right)
                                        {
                                            almethod = 2;
                                        }
                                        else if (da.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Center)
                                        {
                                            almethod = 1;
                                        }

                                        int almethod_V = 0;
                                        if (da.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Bottom)
                                        {
                                            almethod_V = 2;
                                        }
                                        else if (da.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Center)
                                        {
                                            almethod_V = 1;
                                        }



                                        // Underline and italic come straight from the text box's
                                        // font.
                                        bool bunderline = da.ParentArticle.ftTBFont.Underline;
                                        bool bitalic = da.ParentArticle.ftTBFont.Italic;

                                        DateTime todayDate = DateTime.Today;
                                        // The text box's string is built by its parent article
                                        // from these fixed arguments.
                                        string text = da.ParentArticle.GetTextBoxArticleString("", da, false, false);


                                        // Text-box articles are drawn as text with their own
                                        // border. The font size is not multiplied by the table's
                                        // rotation factor.
                                        pWordPage.AddText(false, rect, da.ParentArticle.ftTBFont.Name, text, da.ParentArticle.colTBText.R, da.ParentArticle.colTBText.G, da.ParentArticle.colTBText.B, da.ParentArticle.ftTBFont.Bold, bunderline, bitalic, da.ParentArticle.ftTBFont.Size*rate_wid/100.0, almethod, almethod_V, true, 0, 0, 0, new Thickness(da.ParentArticle.dTBBorderLineThickness), 0, 0, 0
                                            , da.ParentArticle.colTBBorder.R, da.ParentArticle.colTBBorder.G, da.ParentArticle.colTBBorder.B);
                                    }
                                    else
                                    {
                                        // The generator needs the original page size to place
                                        // pictures.
                                        pWordPage.m_norgPageSizeHeight = sp.nPageSizeHeight;
                                        // Set from the same scrap page for every picture article,
                                        // so the values are the same each time.
                                        pWordPage.m_norgPageSizeWidth = sp.nPageSizeWidth;


                                        // The link and report name follow the same rules as the
                                        // contents table rows.
                                        string reportname = "A" + da.ParentArticle.strSerial;
                                        string linkurl = "";
                                        if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)   // 사용자 직접 입력 기사
                                        {
                                            linkurl = da.ParentArticle.strUserMakeArticleLinkURL;
                                        }
                                        if (da.ParentArticle.strOnlineArticleURL.CompareTo("") != 0)
                                        {
                                            linkurl = da.ParentArticle.strOnlineArticleURL;
                                        }
                                        linkurl = HttpUtility.UrlEncode(linkurl);

                                        // The article image is embedded from
                                        // strScrapImageFilePath. The filePath returned above is
                                        // only checked for emptiness.
                                        pWordPage.AddPicture(false, da.strScrapImageFilePath, rect, (int)SizeOfImage.Width, (int)SizeOfImage.Height, "png", false, EnableArticleOutline, linkurl, da.nRotateArticle, false, reportname);
                                    }
                                }
                            }

                        }

                    }));



                    if (EnablePageNumber == true)
                    {
                        // Turns on page numbering for this page.
                        pWordPage.m_bStartPageNum = true;
                        // Int32.Parse throws on a non-numeric page index. The catch then drops
                        // this page.
                        pWordPage.m_nPageNum = Int32.Parse(sp.index);
                    }
                    // A page is added only when no step above threw. A failed page is left out,
                    // but the progress step below still runs.
                    gen.m_vtPages.Add(pWordPage);
                }
                catch(Exception ecd)
                {
                    Trace.WriteLine(ecd.Message);
                }
                
                // Example: max 100 with indexes 0 to 3 reports 50 after index 1. max is multiplied
                // first, so the integer division does not drop to zero early.
                _backgroundWorker.ReportProgress(max * (pageindex + 1 - SavePageFrom) / (SavePageTo - SavePageFrom));
            }
            
            // The save result goes to bSaveRet. The method's own return value is ret, set to false
            // at the start. A table-only save without its table page is not written, so it fails
            // and the moved original file is put back.
            bSaveRet = (!bTableOnly || gen.nTablePagesCount > 0) && gen.WordSaveAS(strFilePath);
            try
            {
                // Nothing to restore or delete when no file was moved aside.
                if (File.Exists(TempFileMovePath))
                {
                    if (!bSaveRet)
                    {
                        // File.Delete does not throw for a missing file, so after a failed save
                        // that wrote nothing the old file can still be moved back.
                        File.Delete(strFilePath);
                        File.Move(TempFileMovePath, strFilePath);
                    }
                    else
                        File.Delete(TempFileMovePath);
                }
            }
            catch (Exception ce)
            {
                // A failed restore or cleanup is only traced, so the moved file may stay in the
                // temp folder.
                System.Diagnostics.Trace.WriteLine(ce.Message);
            }



            return ret;
        }
	}
}
