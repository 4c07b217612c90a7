/*
 * Exports, prints and refreshes a single article: it builds a file name from article fields and a
 * naming-mode setting, then saves the article as JPG, PNG or PDF through a save dialog or into a
 * folder. It can also compose a PNG with a logo and date header, or print a rendered image fitted
 * to the page. Each save or print path first checks sizeOrgArticlePixel and, when either dimension
 * is zero, downloads the article file and checks the size again before going on. Rendering is done
 * by a FennevelArticle built over this article, whose sizeOnPagePixel is set from
 * sizeOrgArticlePixel before any save call. It also asks a server to rebuild the article file and
 * compares CRCs to decide on a re-download, fetches an online summary from a JSON service, and
 * exposes properties that raise change notifications.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using FontFamily = System.Drawing.FontFamily;
using FontStyle = System.Drawing.FontStyle;
using Image = System.Drawing.Image;
using Point = System.Windows.Point;
using Region = System.Drawing.Region;
using Size = System.Windows.Size;

namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// Lets the user pick a path and format, then renders the article there. It is async void,
        /// so callers cannot await it. Every failure after the dialog opens is reported by message
        /// box rather than thrown. The chosen extension is stored in settings, so the next dialog
        /// preselects the same format.
        /// </summary>
        public async void SaveToFileWithSaveWindow()
        {
            // strSerial is the fallback name. It stays in place for naming mode 2 and for any
            // value other than 0, 1 or 3, since only those three branches overwrite it.
            string filename = strSerial;

            SaveFileDialog dlgSave = new SaveFileDialog();

            // Mode 0 joins media, title and media date with underscores; media A, title B and date
            // C give A_B_C before cleaning.
            if( window.setting.nTypeArticleSaveFileName == 0 )
            {
                filename = "";
                filename += $"{strMediaData}_";
                filename += $"{strTitle}_";
                filename += $"{strMediaDate}";
                // Cleaning runs after the join, so characters coming from any of the three fields
                // are treated alike.
                filename = new Util().CleanFileName(filename);
            }
            else if( window.setting.nTypeArticleSaveFileName == 1 )
            {
                filename = "";
                filename += $"{strMediaDate}_";
                filename += $"{strMediaData}_";

                // The page name is used when there is one; the title is used only when the page
                // name is exactly empty.
                if( strPageName != "" )
                {
                    filename += $"{strPageName}";
                }
                else
                {
                    filename += $"{strTitle}";
                }

                filename = new Util().CleanFileName(filename);
            }
            else if( window.setting.nTypeArticleSaveFileName == 3 )
            {
                // Mode 3 starts from a user template in which %%NAME%% tokens are replaced with
                // article values; any text outside the tokens is kept as typed.
                filename = window.setting.strCustomArticleSaveFileName;

                string date = strMediaDate;

                // Only the first 10 characters, the length of yyyy-MM-dd, are parsed, so a media
                // date followed by a time part still parses.
                if( date.Length > 10 )
                {
                    date = date.Substring(0, 10);
                }

                CultureInfo culture = CultureInfo.CreateSpecificCulture("ko-KR");

                DateTime d;

                // ParseExact throws on any text that does not match yyyy-MM-dd exactly. The catch
                // substitutes today's date, so the date tokens are always filled, though possibly
                // with the save day rather than the media date.
                try
                {
                    d = DateTime.ParseExact(date, "yyyy-MM-dd", culture);
                }
                catch( Exception ex )
                {
                    d = DateTime.Today;

                    Trace.WriteLine(ex.Message);
                }

                // TITLE_LINK is first rewritten to TITLE, so both tokens end up as the plain
                // title. This must run before the TITLE replacement.
                filename = filename.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                filename = filename.Replace("%%TITLE%%", strTitle);
                filename = filename.Replace("%%MEDIA%%", strMediaData);
                filename = filename.Replace("%%CATEGORY%%", strCategory);
                filename = filename.Replace("%%PAGE%%", strPageName);
                filename = filename.Replace("%%REPORTER%%", strReporter);
                filename = filename.Replace("%%DATE%%", d.ToString("yyyy-MM-dd"));
                filename = filename.Replace("%%YYYY%%", d.ToString("yyyy"));
                filename = filename.Replace("%%YY%%", d.ToString("yy"));
                filename = filename.Replace("%%MM%%", d.ToString("MM"));
                // MMM is formatted with en-US, so the abbreviated month name is English whatever
                // the system culture is.
                filename = filename.Replace("%%MMM%%", d.ToString("MMM", new CultureInfo("en-US")));
                // The % prefix makes M and d single custom specifiers; a bare "M" or "d" would be
                // read as a standard date pattern. For month 3 and day 5, %%MM%% gives 03, %%M%%
                // gives 3, %%DD%% gives 05 and %%D%% gives 5.
                filename = filename.Replace("%%M%%", d.ToString("%M"));
                filename = filename.Replace("%%DD%%", d.ToString("dd"));
                filename = filename.Replace("%%D%%", d.ToString("%d"));
                // SAVETIME uses the current clock rather than the media date: hours, minutes and
                // seconds in 24-hour form, for example 142305.
                filename = filename.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                filename = filename.Replace("%%SIZE_WIDTH%%", PaperArticleRealWidth_mm);
                filename = filename.Replace("%%SIZE_HEIGHT%%", PaperArticleRealHeight_mm);
                filename = new Util().CleanFileName(filename);

                // A cleaned result shorter than three characters, such as a template that cleans
                // down to almost nothing, is replaced by the serial.
                if( filename.Length < 3 )
                {
                    filename = strSerial;
                }
            }

            dlgSave.FileName = filename;
            // The three filter entries are JPG, PNG and PDF in that order. FilterIndex counts from
            // 1, so the values set below select them.
            dlgSave.Filter = "JPEG Image (.jpg)|*.jpg|PNG Image (.png)|*.png|PDF 파일 (.pdf)|*.pdf";

            // Only the three known extensions preselect a filter; any other stored value leaves
            // the dialog's default.
            if( window.setting.strLastArticleSaveFileExt == ".jpg" )
            {
                dlgSave.FilterIndex = 1;
            }
            else if( window.setting.strLastArticleSaveFileExt == ".png" )
            {
                dlgSave.FilterIndex = 2;
            }
            else if( window.setting.strLastArticleSaveFileExt == ".pdf" )
            {
                dlgSave.FilterIndex = 3;
            }

            try
            {
                if( dlgSave.ShowDialog() == true )
                {
                    bool Enable = false;

                    string filepath = dlgSave.FileName;
                    // GetExtension keeps the leading dot, for example .png, which is the same form
                    // compared above and stored for next time. The comparisons below are exact
                    // string matches.
                    string ext = Path.GetExtension(filepath);

                    window.setting.strLastArticleSaveFileExt = ext;

                    FennevelArticle da = new FennevelArticle(window, this, false);

                    // A zero width or height means the article image has not been loaded. The
                    // download is awaited and the size checked again, so a download that reports
                    // success but leaves a zero size still counts as failure.
                    if( sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0 )
                    {
                        // These two flags are reset just before each download call, here and in
                        // the other download paths of this class.
                        bDownSate = false;
                        bLoop = true;

                        if( await DownloadArticleFile() )
                        {
                            if( sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0 )
                            {
                                Enable = false;
                            }
                            else
                            {
                                Enable = true;
                            }
                        }
                        else
                        {
                            Enable = false;
                        }
                    }
                    else
                    {
                        Enable = true;
                    }

                    if( Enable )
                    {
                        // The renderer works from the article's original pixel size, so this must
                        // be set before any SaveToImageFile call.
                        da.sizeOnPagePixel = sizeOrgArticlePixel;

                        if( ext == ".pdf" )
                        {
                            // PDF output is built from an intermediate JPG written to the temp
                            // folder under a GUID name, so each save gets its own file. The JPG is
                            // rendered with 2.0 where the image branch passes 1.0, and the outline
                            // setting is not passed on.
                            string tempImgFilepath = $"{window.li.strTempPath}{Path.DirectorySeparatorChar}{new Util().MakeGUID()}.jpg";

                            // A null result from SaveToImageFile is the only render-failure signal
                            // checked.
                            if( da.SaveToImageFile(tempImgFilepath, ".jpg", 100, true, true, true, 2.0, 0, 0, 0, 0, false) != null )
                            {
                                // The JPG is placed alone on an A4 page and the PDF is written to
                                // the path the user chose. The three PDF failure messages below
                                // share one text, so only the log tells a failed SavePDF apart
                                // from a failed render or placement.
                                PDFGenerator pg = new PDFGenerator(window, Spire.Pdf.PdfPageSize.A4);

                                bool isCreatePDF = pg.PlaceSingleImageOnPage(tempImgFilepath);

                                if( isCreatePDF )
                                {
                                    try
                                    {
                                        pg.SavePDF(dlgSave.FileName, 0);

                                        string _filename = dlgSave.FileName;

                                        // The message shows only the part after the last
                                        // backslash. With no backslash, LastIndexOf returns -1 and
                                        // the whole path is shown.
                                        CustomMessageBox.Show($"{_filename.Substring(_filename.LastIndexOf('\\') + 1)}저장이 완료되었습니다.",
                                                              Default.MESSAGEBOX_HEADER,
                                                              true);
                                    }
                                    catch( Exception ex )
                                    {
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $"{ex.Message} (Error Code : 0x{ex.HResult:X8})");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : {ex.HelpLink}");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : {ex.Source}");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : {ex.StackTrace}");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : {ex.TargetSite}");

                                        CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 PDF 파일을 생성할 수 없습니다)",
                                                              Default.MESSAGEBOX_HEADER,
                                                              MessageBoxButton.OK,
                                                              MessageBoxImage.Error,
                                                              true);
                                    }
                                }
                                else
                                {
                                    CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 PDF 파일을 생성할 수 없습니다)",
                                                          Default.MESSAGEBOX_HEADER,
                                                          MessageBoxButton.OK,
                                                          MessageBoxImage.Error,
                                                          true);
                                }
                            }
                            else
                            {
                                CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 PDF 파일을 생성할 수 없습니다)",
                                                      Default.MESSAGEBOX_HEADER,
                                                      MessageBoxButton.OK,
                                                      MessageBoxImage.Error,
                                                      true);
                            }
                        }
                        else
                        {
                            // JPG and PNG are written straight to the chosen path, and the
                            // extension passed on still carries its dot.
                            if( da.SaveToImageFile(filepath, ext, 100, true, true, true, 1.0, 0, 0, 0, 0, window.setting.bArticleSaveOutlineEnable) != null )
                            {
                                string _filename = dlgSave.FileName;

                                CustomMessageBox.Show($"{_filename.Substring(_filename.LastIndexOf('\\') + 1)}저장이 완료되었습니다.",
                                                      Default.MESSAGEBOX_HEADER,
                                                      true);
                            }
                            else
                            {
                                CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 이미지 파일을 생성할 수 없습니다)",
                                                      Default.MESSAGEBOX_HEADER,
                                                      MessageBoxButton.OK,
                                                      MessageBoxImage.Error,
                                                      true);
                            }
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("저장이 실패했습니다.\r\n(ERROR : 기사 파일을 찾을수 없습니다)",
                                              Default.MESSAGEBOX_HEADER,
                                              MessageBoxButton.OK,
                                              MessageBoxImage.Error,
                                              true);
                    }
                }
            }
            catch( Exception ex )
            {
                // Any exception from the dialog, the download or rendering lands here. Its details
                // are logged line by line and its message is shown to the user.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $"{ex.Message} (Error Code : 0x{ex.HResult:X8})");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : {ex.HelpLink}");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : {ex.Source}");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : {ex.StackTrace}");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : {ex.TargetSite}");

                CustomMessageBox.Show($"저장이 실패했습니다.\r\n(ERROR : {ex.Message})",
                                      Default.MESSAGEBOX_HEADER,
                                      MessageBoxButton.OK,
                                      MessageBoxImage.Error,
                                      true);
            }
        }

        /// <summary>
        /// Saves the article into a folder without a dialog and reports success as a bool. It is
        /// synchronous and uses DownloadArticleFileNoThread, so it blocks the caller while a
        /// download runs; any exception is traced and yields false. When _index is 0 or more it
        /// prefixes the name as four digits, for example 7 gives 0007_, so the names sort in index
        /// order.
        /// </summary>
        public bool SaveToSingleImageFile(string _folder,
                                          string _filepath,
                                          string _ext,
                                          int _index = -1,
                                          bool _OutlineEnable = false)
        {
            bool Enable = false;

            try
            {
                string filename = "";

                // Uses the same naming modes as the dialog save, plus mode 2, which uses the
                // serial alone. Any other mode leaves the name empty, so only the index prefix, if
                // any, and the extension remain, for example .png.
                if( window.setting.nTypeArticleSaveFileName == 0 )
                {
                    if( _index > -1 )
                    {
                        filename = _index.ToString("D4") + "_";
                    }
                    else
                    {
                        filename = "";
                    }

                    filename += $"{strMediaData}_";
                    filename += $"{strTitle}_";
                    filename += $"{strMediaDate}";
                    filename = new Util().CleanFileName(filename);
                }
                else if( window.setting.nTypeArticleSaveFileName == 1 )
                {
                    if( _index > -1 )
                    {
                        filename = _index.ToString("D4") + "_";
                    }
                    else
                    {
                        filename = "";
                    }

                    filename += $"{strMediaDate}_";
                    filename += $"{strMediaData}_";

                    if( strPageName != "" )
                    {
                        filename += $"{strPageName}";
                    }
                    else
                    {
                        filename += $"{strTitle}";
                    }

                    filename = new Util().CleanFileName(filename);
                }
                else if( window.setting.nTypeArticleSaveFileName == 2 )
                {
                    if( _index > -1 )
                    {
                        filename = _index.ToString("D4") + "_";
                    }
                    else
                    {
                        filename = "";
                    }

                    filename += $"{strSerial}";
                    filename = new Util().CleanFileName(filename);
                }
                else if( window.setting.nTypeArticleSaveFileName == 3 )
                {
                    if( _index > -1 )
                    {
                        filename = _index.ToString("D4") + "_";
                    }
                    else
                    {
                        filename = "";
                    }

                    // In mode 3 the index prefix becomes part of the template text before token
                    // replacement and cleaning. If the cleaned result is under three characters,
                    // the serial replaces it and the prefix is dropped.
                    filename += window.setting.strCustomArticleSaveFileName;

                    string date = strMediaDate;

                    if( date.Length > 10 )
                    {
                        date = date.Substring(0, 10);
                    }

                    CultureInfo culture = CultureInfo.CreateSpecificCulture("ko-KR");

                    DateTime d;

                    try
                    {
                        d = DateTime.ParseExact(date, "yyyy-MM-dd", culture);
                    }
                    catch( Exception ex )
                    {
                        d = DateTime.Today;

                        Trace.WriteLine(ex.Message);
                    }

                    filename = filename.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                    filename = filename.Replace("%%TITLE%%", strTitle);
                    filename = filename.Replace("%%MEDIA%%", strMediaData);
                    filename = filename.Replace("%%CATEGORY%%", strCategory);
                    filename = filename.Replace("%%PAGE%%", strPageName);
                    filename = filename.Replace("%%REPORTER%%", strReporter);
                    filename = filename.Replace("%%DATE%%", d.ToString("yyyy-MM-dd"));
                    filename = filename.Replace("%%YYYY%%", d.ToString("yyyy"));
                    filename = filename.Replace("%%YY%%", d.ToString("yy"));
                    filename = filename.Replace("%%MM%%", d.ToString("MM"));
                    filename = filename.Replace("%%MMM%%", d.ToString("MMM", new CultureInfo("en-US")));
                    filename = filename.Replace("%%M%%", d.ToString("%M"));
                    filename = filename.Replace("%%DD%%", d.ToString("dd"));
                    filename = filename.Replace("%%D%%", d.ToString("%d"));
                    filename = filename.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                    filename = filename.Replace("%%SIZE_WIDTH%%", PaperArticleRealWidth_mm);
                    filename = filename.Replace("%%SIZE_HEIGHT%%", PaperArticleRealHeight_mm);
                    filename = new Util().CleanFileName(filename);

                    if( filename.Length < 3 )
                    {
                        filename = strSerial;
                    }
                }

                // _ext is joined with a dot, so callers pass it without one; png gives name.png.
                filename = filename + "." + _ext;

                string filepath = _folder + Path.DirectorySeparatorChar + filename;

                // A non-empty _filepath replaces both the folder and the generated name.
                if( _filepath != "" )
                {
                    filepath = _filepath;
                    filename = Path.GetFileName(filepath);
                }

                bool ret = false;

                FennevelArticle da = new FennevelArticle(window, this, false);

                // Only online articles are checked for a missing size and downloaded. Every other
                // mode is saved at whatever size it already has, including zero.
                if( nArticleMode == ArticleMode.OnlineArticle )
                {
                    if( sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0 )
                    {
                        bDownSate = false;
                        bLoop = true;

                        if( DownloadArticleFileNoThread() )
                        {
                            if( sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0 )
                            {
                                ret = false;
                            }
                            else
                            {
                                ret = true;
                            }
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                    else
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = true;
                }

                if( ret )
                {
                    da.sizeOnPagePixel = sizeOrgArticlePixel;


                    // Success means a non-null result from the scrap-list renderer. A null result
                    // leaves Enable false with no message.
                    if( da.SaveToImageFileOnScrapList(filepath, _ext, _OutlineEnable) != null )
                    {
                        Enable = true;
                    }
                }
            }
            catch( Exception ex )
            {
                Trace.WriteLine(ex.Message);
            }

            return Enable;
        }

        /// <summary>
        /// Builds a PNG of only the article's outlined area, topped by a 40-pixel strip holding a
        /// 140 by 40 logo on the left and a right-aligned header of date, page and category. It
        /// works only for online articles. It returns false for other modes or on any exception,
        /// such as an unreadable image or a serial too short for the substrings below.
        /// </summary>
        public bool SaveToImageFile(string filepath)
        {
            if( nArticleMode != ArticleMode.OnlineArticle )
            {
                return false;
            }

            Image orgImg = null;
            Image logoImg = null;
            Bitmap dstImg = null;

            try
            {
                LocalInfo li = window.li;

                GraphicsPath clipPath = new GraphicsPath();

                // The outline points at scale 1.0 are joined by straight segments into one path;
                // with fewer than two points no segment is added.
                var col = GetCoordinateCollection(1.0, 0, 0);

                for( int i = 1; i < col.Count; i++ )
                {
                    PointF pt0 = new PointF((float)col[i - 1].X, (float)col[i - 1].Y);
                    PointF pt1 = new PointF((float)col[i].X, (float)col[i].Y);

                    clipPath.AddLine(pt0, pt1);
                }

                Region clipRegion = new Region(clipPath);

                // The path bounds give the output width and the offset that moves the outline to
                // the bitmap origin.
                RectangleF clipRect = clipPath.GetBounds();

                // The source is the full downloaded article image; only the part inside the
                // outline is copied into the output.
                orgImg = Image.FromFile(strArticleImageLocalPath);

                if( orgImg == null )
                {
                    return false;
                }

                // The logo file name is the four serial characters starting at index 8, so the
                // serial must be at least 12 characters long.
                logoImg = Image.FromFile($"{li.strLogoPath}{Path.DirectorySeparatorChar}{strSerial.Substring(8, 4)}.png");

                // The starting height is the clip height plus the 40-pixel logo strip; the bitmap
                // may be rebuilt taller once the header has been measured.
                dstImg = new Bitmap((int)clipRect.Width, (int)clipRect.Height + 40);

                Graphics g = Graphics.FromImage(dstImg);

                CultureInfo koCulture = CultureInfo.CreateSpecificCulture("ko-KR");

                // The first eight serial characters are read as yyyyMMdd and written in Korean
                // long form with the weekday name. Text that is not a valid date throws and ends
                // in the catch.
                string headerText = DateTime.ParseExact(strSerial.Substring(0, 8), "yyyyMMdd", koCulture).ToString("yyyy년 M월 d일 dddd", koCulture);

                headerText += $" {strPageName} {strCategory}";

                Brush fillBrush = new SolidBrush(Color.Black);

                Font headerFont = new Font(new FontFamily("맑은 고딕"), 25, FontStyle.Bold, GraphicsUnit.Pixel);

                // Far alignment on both axes makes each DrawString point the bottom-right corner
                // of its text, so every line ends at the right edge of the bitmap.
                StringFormat drawFormat = new StringFormat
                {
                    Alignment = StringAlignment.Far,
                    LineAlignment = StringAlignment.Far
                };

                SizeF headerTextSize = g.MeasureString(headerText, headerFont);

                // addHeight is the height of one text line and nCount the number of extra lines.
                // Together with 40 they give the vertical offset where the article area starts.
                var addHeight = 0;
                var nCount = 1;

                // When the text does not fit beside the 140-pixel logo, the bitmap is made again
                // with extra rows of text height. Inside this branch the inner width test always holds,
                // so nCount is always 2 here. For example, with a clip height of 800 and a text
                // height of 34, the bitmap is 800 + 68 + 40 = 908 pixels high.
                if( (int)clipRect.Width < 140 + (int)headerTextSize.Width )
                {
                    if( dstImg != null )
                    {
                        dstImg = null;

                        if( ( (int)clipRect.Width - 140 < (int)headerTextSize.Width ) == true )
                        {
                            nCount = 2;
                        }
                        else
                        {
                            nCount = 1;
                        }

                        addHeight = (int)headerTextSize.Height;

                        dstImg = new Bitmap((int)clipRect.Width, (int)clipRect.Height + addHeight * nCount + 40);

                        if( g != null )
                        {
                            g = Graphics.FromImage(dstImg);
                        }
                    }
                }
                else
                {
                    addHeight = 0;
                }

                // Clearing to white fills the header strip and every pixel outside the outline,
                // since the image is drawn only inside the clip.
                g.Clear(Color.White);

                // Translate the clipping region to the origin.
                clipRegion.Translate(-clipRect.X, -clipRect.Y + addHeight * nCount + 40);

                // Set the clipping region of the graphics.
                g.SetClip(clipRegion, CombineMode.Intersect);

                // Center the image on the portion of the original image displayed.
                g.DrawImage(orgImg, -clipRect.X, -clipRect.Y + addHeight * nCount + 40, orgImg.Width, orgImg.Height);

                // Reset the clipping region.
                g.ResetClip();

                // The logo is stretched into a fixed 140 by 40 box at the top left, whatever its
                // own size. It is drawn after ResetClip, so the outline does not cut it.
                g.DrawImage(logoImg,
                            new RectangleF(0, 0, 140, 40),
                            new RectangleF(0, 0, logoImg.Width, logoImg.Height),
                            GraphicsUnit.Pixel);

                // Wrapping uses the same test that made the bitmap taller, so a second row exists
                // whenever this branch runs.
                if( (int)clipRect.Width - 140 < (int)headerTextSize.Width )
                {
                    bool textDrawn = false;
                    // Prefixes grow one character at a time until one is wider than the whole
                    // bitmap, and the line breaks before that character. If 30 characters fit and
                    // 31 do not, the first row gets 30 characters with its bottom at addHeight +
                    // 40. The rest goes to the second row with its bottom at 2 * addHeight + 40,
                    // just above the article area.
                    for( int i = 0; i < headerText.Length + 1; ++i )
                    {
                        SizeF size = g.MeasureString(headerText.Substring(0, i), headerFont);
                        if( (int)clipRect.Width < (int)size.Width )
                        {
                            g.DrawString(headerText.Substring(0, i - 1),
                                         headerFont,
                                         fillBrush,
                                         (int)clipRect.Width,
                                         (addHeight + 40),
                                         drawFormat);

                            g.DrawString(headerText.Substring(i - 1, headerText.Length + 1 - i),
                                         headerFont,
                                         fillBrush,
                                         (int)clipRect.Width,
                                         (addHeight * nCount + 40),
                                         drawFormat);

                            textDrawn = true;
                            break;
                        }
                    }

                    // When the text is wider than the space beside the logo but narrower than the
                    // whole bitmap, no prefix overflows. It is then drawn as one line in the first
                    // extra row, and the second row stays blank.
                    if( !textDrawn )
                    {
                        g.DrawString(headerText,
                                     headerFont,
                                     fillBrush,
                                     (int)clipRect.Width,
                                     (addHeight + 40),
                                     drawFormat);
                    }
                }
                else
                {
                    // With no extra rows addHeight is 0, so the header sits right-aligned in the
                    // logo strip with its bottom at 40.
                    g.DrawString(headerText,
                                 headerFont,
                                 fillBrush,
                                 (int)clipRect.Width,
                                 (addHeight + 40),
                                 drawFormat);
                }

                // The bitmap is saved as PNG whatever extension filepath carries.
                dstImg.Save(filepath, System.Drawing.Imaging.ImageFormat.Png);
                dstImg.Dispose();
                dstImg = null;

                g.Dispose();
                g = null;

                if( orgImg != null )
                {
                    orgImg.Dispose();
                    orgImg = null;
                }

                if( logoImg != null )
                {
                    logoImg.Dispose();
                    logoImg = null;
                }

                // A full collection is forced after the large bitmaps are released, on both the
                // success and the failure path.
                GC.Collect();

                return true;
            }
            catch( Exception ex )
            {
                if( dstImg != null )
                {
                    dstImg.Dispose();
                    dstImg = null;
                }

                if( orgImg != null )
                {
                    orgImg.Dispose();
                    orgImg = null;
                }

                if( logoImg != null )
                {
                    logoImg.Dispose();
                    logoImg = null;
                }

                Trace.WriteLine(ex.Message);
            }

            GC.Collect();

            return false;
        }

        /// <summary>
        /// Renders the article to a temporary PNG and prints it on one page through the print
        /// dialog. It is async void, so callers cannot await it. It returns without any message
        /// when the download or render fails or the file is missing.
        /// </summary>
        public async void PrintSingleArticle()
        {
            FennevelArticle da = new FennevelArticle(window, this, false);

            bool Enable = false;

            if( sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0 )
            {
                bDownSate = false;
                bLoop = true;

                if( await DownloadArticleFile() )
                {
                    if( sizeOrgArticlePixel.Width == 0 || sizeOrgArticlePixel.Height == 0 )
                    {
                        Enable = false;
                    }
                    else
                    {
                        Enable = true;
                    }
                }
                else
                {
                    Enable = false;
                }
            }
            else
            {
                Enable = true;
            }

            if( Enable )
            {
                da.sizeOnPagePixel = sizeOrgArticlePixel;

                // The GUID name gives each print its own temporary file in the temp folder.
                string filepath = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".png";

                if( da.SaveToImageFile(filepath, "png", 100, true, true, true, 1.0, 0, 0, 0, 0, false) != null )
                {
                    if( !File.Exists(filepath) )
                    {
                        return;
                    }

                    BitmapImage imageData = ImageTools.BitmapImageFromUri(new Uri(filepath));

                    PrintDialog pd = new PrintDialog();
                    // bIsDialogOpened is raised around the dialog and lowered after printing or
                    // cancelling.
                    window.bIsDialogOpened = true;

                    if( pd.ShowDialog() == true )
                    {
                        //인쇄 출력 여백 설정
                        Size offSetSize = new Size(( pd.PrintableAreaWidth * 0.05 ), ( pd.PrintableAreaWidth * 0.05 ));

                        // The margin is 5% of the printable width on every side, height included.
                        // A printable area of 800 by 1100 gives a margin of 40 and a usable area
                        // of 720 by 1020.
                        Size printableSize = new Size(( pd.PrintableAreaWidth - offSetSize.Width * 2 ),
                                                      ( pd.PrintableAreaHeight - offSetSize.Height * 2 ));

                        // A usable area wider than it is tall counts as landscape for the
                        // auto-rotate choice below.
                        bool PrintableAreaRotate = false;

                        if( printableSize.Height < printableSize.Width )
                        {
                            PrintableAreaRotate = true;
                        }

                        // Rotation is considered only when auto-rotate is on and the article is
                        // online. Otherwise the image is placed upright: at the top if align-top
                        // is on for the listed modes, else centered.
                        if( window.setting.bEnableArticlePrintAutoRotatePaper == false ||
                           nArticleMode != ArticleMode.OnlineArticle )
                        {
                            if( window.setting.bEnableOnlineArticlePrintAlignTop &&
                               ( nArticleMode == ArticleMode.OnlineArticle ||
                                nArticleMode == ArticleMode.UserMakeArticle ||
                                nArticleMode == ArticleMode.AirNewsArticle ||
                                nArticleMode == ArticleMode.AefCompatibleArticle ) )
                            {
                                double resolutionRatio, resizeRatio, imageLeft, imageTop;

                                // resolutionRatio maps the loaded image's width back to
                                // sizeOrgPixel units, so the drawn size equals sizeOrgPixel times
                                // resizeRatio. resizeRatio is the largest scale at which both
                                // sides fit. With sizeOrgPixel 1440 by 2000 in a 720 by 1020 area,
                                // it is min(0.5, 0.51) = 0.5, giving 720 by 1000 when the image
                                // has the same shape.
                                resolutionRatio = sizeOrgPixel.Width / imageData.Width;
                                resizeRatio = Math.Min(( printableSize.Width / sizeOrgPixel.Width ),
                                                        ( printableSize.Height / sizeOrgPixel.Height ));
                                imageLeft = ( printableSize.Width - imageData.Width * resolutionRatio * resizeRatio ) / 2
                                            + offSetSize.Width;
                                // Top-aligned means the image starts at the top margin and is
                                // centered only horizontally. With the numbers above, left is (720
                                // - 720) / 2 + 40 = 40 and top is 40.
                                imageTop = 0 + offSetSize.Height;

                                DrawingVisual dv = new DrawingVisual();

                                DrawingContext dc = dv.RenderOpen();
                                dc.DrawImage(imageData,
                                            new System.Windows.Rect
                                            {
                                                X = imageLeft,
                                                Y = imageTop,
                                                Width = imageData.Width * resolutionRatio * resizeRatio,
                                                Height = imageData.Height * resolutionRatio * resizeRatio
                                            });
                                dc.Close();

                                pd.PrintVisual(dv, "기사 인쇄");
                            }
                            else
                            {
                                double resolutionRatio, resizeRatio, imageLeft, imageTop;

                                resolutionRatio = sizeOrgPixel.Width / imageData.Width;
                                resizeRatio = Math.Min(( printableSize.Width / sizeOrgPixel.Width ),
                                                        ( printableSize.Height / sizeOrgPixel.Height ));
                                imageLeft = ( printableSize.Width - imageData.Width * resolutionRatio * resizeRatio ) / 2
                                            + offSetSize.Width;
                                // Centered on both axes; with the numbers above, top is (1020 -
                                // 1000) / 2 + 40 = 50.
                                imageTop = ( printableSize.Height - imageData.Height * resolutionRatio * resizeRatio ) / 2
                                           + offSetSize.Height;

                                DrawingVisual dv = new DrawingVisual();

                                DrawingContext dc = dv.RenderOpen();
                                dc.DrawImage(imageData,
                                             new System.Windows.Rect
                                             {
                                                 X = imageLeft,
                                                 Y = imageTop,
                                                 Width = imageData.Width * resolutionRatio * resizeRatio,
                                                 Height = imageData.Height * resolutionRatio * resizeRatio
                                             });
                                dc.Close();

                                pd.PrintVisual(dv, "기사 인쇄");
                            }
                        }
                        else
                        {
                            // The image prints upright when its orientation matches the usable
                            // area's, landscape on landscape or portrait on portrait. A square
                            // image matches neither test and goes to the rotated branch.
                            if( ( sizeOrgPixel.Width > sizeOrgPixel.Height && PrintableAreaRotate == true ) ||
                               ( sizeOrgPixel.Width < sizeOrgPixel.Height && PrintableAreaRotate == false ) )
                            {
                                double resolutionRatio, resizeRatio, imageLeft, imageTop;

                                resolutionRatio = sizeOrgPixel.Width / imageData.Width;
                                resizeRatio = Math.Min(( printableSize.Width / sizeOrgPixel.Width ),
                                                        ( printableSize.Height / sizeOrgPixel.Height ));
                                imageLeft = ( printableSize.Width - imageData.Width * resolutionRatio * resizeRatio ) / 2
                                            + offSetSize.Width;
                                imageTop = ( printableSize.Height - imageData.Height * resolutionRatio * resizeRatio ) / 2
                                           + offSetSize.Height;

                                DrawingVisual dv = new DrawingVisual();

                                DrawingContext dc = dv.RenderOpen();
                                dc.DrawImage(imageData,
                                             new System.Windows.Rect
                                             {
                                                 X = imageLeft,
                                                 Y = imageTop,
                                                 Width = imageData.Width * resolutionRatio * resizeRatio,
                                                 Height = imageData.Height * resolutionRatio * resizeRatio
                                             });
                                dc.Close();

                                pd.PrintVisual(dv, "기사 인쇄");
                            }
                            else
                            {
                                double resolutionRatio, resizeRatio, imageLeft, imageTop;

                                resolutionRatio = sizeOrgPixel.Width / imageData.Width;
                                // In the rotated case, the fit and the layout are computed in a
                                // frame where the usable width and height are swapped, and the
                                // margins swap with them.
                                resizeRatio = Math.Min(( printableSize.Height / sizeOrgPixel.Width ),
                                                        ( printableSize.Width / sizeOrgPixel.Height ));
                                imageLeft = ( printableSize.Height - imageData.Width * resolutionRatio * resizeRatio ) / 2
                                            + offSetSize.Height;
                                imageTop = ( printableSize.Width - imageData.Height * resolutionRatio * resizeRatio ) / 2
                                           + offSetSize.Width;

                                DrawingVisual dv = new DrawingVisual();

                                DrawingContext dc = dv.RenderOpen();
                                dc.DrawImage(imageData,
                                             new System.Windows.Rect
                                             {
                                                 X = imageLeft,
                                                 Y = imageTop,
                                                 Width = imageData.Width * resolutionRatio * resizeRatio,
                                                 Height = imageData.Height * resolutionRatio * resizeRatio
                                             });

                                // A 90-degree rotation turns the drawing clockwise about the
                                // origin, which moves it to negative x. Translating by the full
                                // printable width, the usable width plus both margins, brings it
                                // back onto the page.
                                TransformGroup transformGroup = new TransformGroup();
                                transformGroup.Children.Add(new RotateTransform(90));
                                transformGroup.Children.Add(new TranslateTransform(printableSize.Width + offSetSize.Width + offSetSize.Width,
                                                                                   0));

                                dv.Transform = transformGroup;

                                dc.Close();

                                pd.PrintVisual(dv, "기사 인쇄");
                            }
                        }
                    }

                    window.bIsDialogOpened = false;
                }
            }
        }

        /// <summary>
        /// Opens the article info window in view mode as a modal child of the main window; an
        /// exception while showing it is only traced.
        /// </summary>
        public void ShowArticleInfoWindow()
        {
            FennevelArticleInfoEditWindow dai = new FennevelArticleInfoEditWindow(window, null, this, ArticleInfoViewMode.View);
            try
            {
                dai.Owner = window;
                dai.ShowDialog();
            }
            catch( Exception ex )
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Setting the collection always raises PropertyChanged, even when the same instance is
        /// assigned again, so bindings re-read it.
        /// </summary>
        public ObservableCollection<Article> colScrapArticle
        {
            get => _colScrapArticle;
            set
            {
                _colScrapArticle = value;
                OnPropertyChanged("colScrapArticle");
            }
        }

        /// <summary>
        /// Asks the search API server to rebuild this article's file, then compares the server's
        /// CRC with the CRC of the local article image. Equal CRCs return true with no download. A
        /// missing local file or a different CRC deletes the local thumbnail, zeroes
        /// sizeOrgArticlePixel and returns the result of a synchronous re-download. A reply without
        /// SUCCESS, or any exception, returns false.
        /// </summary>
        public bool ServerArticleFileReMake()
        {
            bool ret = false;

            string url = $"http://{window.si.GetServerAddress("SEARCH_API_SERVER")}/custom/paperRebuild";

            // The dummy GUID makes each request body different.
            string postData = $"articleSerial={strSerial}&dummy={new Util().MakeGUID()}";

            try
            {
                string strRecvData = si.GetHttpData(url, postData, 1, false, 30000);

                strRecvData = strRecvData.Trim();

                // The CRC is taken from the second non-empty line of the trimmed reply, with its
                // CRC: label removed. A reply with only one line throws on the index and ends in
                // the catch, returning false.
                if( strRecvData.IndexOf("SUCCESS") != -1 )
                {
                    string orgFileCRC = strRecvData.Split(new char[]
                    {
                        '\n'
                    }, StringSplitOptions.RemoveEmptyEntries)[1].Replace("CRC:", "").Trim();

                    string localFileCRC = "";

                    if( strArticleImageLocalPath != "" && File.Exists(strArticleImageLocalPath) )
                    {
                        localFileCRC = new Util().GetCRCFromFile(strArticleImageLocalPath);
                    }

                    if( localFileCRC == "" )
                    {
                        // The path property is blanked while the file is deleted, then set back to
                        // the same value even if the delete failed; a delete error is only traced.
                        string oldFilePath = strThmImageLocalPath;

                        try
                        {
                            if( strThmImageLocalPath != "" && File.Exists(strThmImageLocalPath) )
                            {
                                strThmImageLocalPath = "";
                                Thread.Sleep(10);
                                File.Delete(oldFilePath);
                            }
                        }
                        catch( Exception ex )
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        strThmImageLocalPath = oldFilePath;

                        // Zero is the value the save and print methods in this class test to
                        // decide whether to download.
                        sizeOrgArticlePixel = new Size(0, 0);

                        ret = DownloadArticleFileNoThread();
                    }
                    else if( orgFileCRC == localFileCRC )
                    {
                        // Matching CRCs mean the local file already matches the server's, so
                        // nothing is downloaded.
                        ret = true;
                    }
                    else
                    {
                        // Takes the same steps as the missing-file case: delete the thumbnail,
                        // reset the size, download again.
                        string oldFilePath = strThmImageLocalPath;

                        try
                        {
                            if( strThmImageLocalPath != "" && File.Exists(strThmImageLocalPath) )
                            {
                                strThmImageLocalPath = "";
                                Thread.Sleep(10);
                                File.Delete(oldFilePath);
                            }
                        }
                        catch( Exception ex )
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        strThmImageLocalPath = oldFilePath;

                        sizeOrgArticlePixel = new Size(0, 0);

                        ret = DownloadArticleFileNoThread();
                    }
                }
            }
            catch( Exception ex )
            {
                Trace.WriteLine(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Fetches a summary of an online article from the crawl server and stores it in
        /// strOnlineArticleSummaryContents. It returns false with a warning when the server info is
        /// missing, the reply is empty, the status or error_code field is absent, or status is not
        /// success. Otherwise it returns true, even when no summary was found or parsing threw, and
        /// in that case the stored summary is empty.
        /// </summary>
        public bool DownloadOnlineArticleSummaryData()
        {
            if( si == null )
            {
                CustomMessageBox.Show("요약문을 가져오지 못했습니다.",
                                      Default.MESSAGEBOX_HEADER,
                                      MessageBoxButton.OK,
                                      MessageBoxImage.Warning,
                                      true);

                return false;
            }

            string ret = "";

            string url = $"http://{si.GetServerAddress("ONLINE_CRAWL_SERVER")}/api_summary.php";
            string post = $"id={window.ui.strID}&article_id={strSerial}&source=online&dummy={new Util().MakeGUID()}";

            // The request carries the user ID and the serial; an empty reply is treated as a
            // failure.
            string recvMsg = si.GetHttpData(url, post, 1, false, 20000);

            if( recvMsg == "" )
            {
                CustomMessageBox.Show("요약문을 가져오지 못했습니다.",
                                      Default.MESSAGEBOX_HEADER,
                                      MessageBoxButton.OK,
                                      MessageBoxImage.Warning,
                                      true);

                return false;
            }

            // JsonReaderWriterFactory presents the JSON reply as XML, with a root element named
            // root and one element per member, so it can be queried with XPath.
            byte[] data = Encoding.UTF8.GetBytes(recvMsg);
            XmlDocument doc = new XmlDocument();

            XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(data, XmlDictionaryReaderQuotas.Max);

            try
            {
                if( reader.IsEmptyElement == false )
                {
                    doc.Load(reader);
                    reader.Close();

                    XmlNode rootNode = doc.SelectSingleNode("//root");

                    // The // paths search the whole document, not only the direct children of
                    // root, and return the first match in document order.
                    XmlNode statusNode = rootNode.SelectSingleNode("//status");

                    if( statusNode == null )
                    {
                        CustomMessageBox.Show("요약문을 가져오지 못했습니다.",
                                              Default.MESSAGEBOX_HEADER,
                                              MessageBoxButton.OK,
                                              MessageBoxImage.Warning,
                                              true);

                        return false;
                    }

                    string status = statusNode.InnerText;

                    XmlNode errCodeNode = rootNode.SelectSingleNode("//error_code");

                    if( errCodeNode == null )
                    {
                        CustomMessageBox.Show("요약문을 가져오지 못했습니다.",
                                              Default.MESSAGEBOX_HEADER,
                                              MessageBoxButton.OK,
                                              MessageBoxImage.Warning,
                                              true);

                        return false;
                    }

                    string errCode = errCodeNode.InnerText;

                    if( status != "success" )
                    {
                        // Error code S1 gets its own message, saying the body was too long to
                        // summarize; every other failure shares the generic one.
                        if( errCode == "S1" )
                        {
                            CustomMessageBox.Show("본문 내용이 너무 길어서 요약문을 처리하지 못했습니다.",
                                                  Default.MESSAGEBOX_HEADER,
                                                  MessageBoxButton.OK,
                                                  MessageBoxImage.Warning,
                                                  true);
                        }
                        else
                        {
                            CustomMessageBox.Show("요약문을 가져오지 못했습니다.",
                                                  Default.MESSAGEBOX_HEADER,
                                                  MessageBoxButton.OK,
                                                  MessageBoxImage.Warning,
                                                  true);
                        }

                        return false;
                    }

                    XmlNode modeNode = rootNode.SelectSingleNode("//mode");

                    if( modeNode != null )
                    {
                        string mode = modeNode.InnerText;
                    }

                    XmlNode sourceNode = rootNode.SelectSingleNode("//source");

                    if( sourceNode != null )
                    {
                        string source = sourceNode.InnerText;
                    }

                    XmlNode qtimeNode = rootNode.SelectSingleNode("//qtime");

                    if( qtimeNode != null )
                    {
                        string qtime = qtimeNode.InnerText;
                    }

                    XmlNode resultNode = rootNode.SelectSingleNode("//result");

                    // Only a result whose first child is named summary is used. A result with no
                    // children throws on FirstChild and is caught, which leaves the summary empty.
                    if( resultNode != null && resultNode.FirstChild.Name == "summary" )
                    {
                        ret = resultNode.FirstChild.InnerText;

                        // HTML entities are decoded before the newlines are normalized.
                        ret = System.Web.HttpUtility.HtmlDecode(ret);

                        // Line breaks become LF, doubled LFs are collapsed twice, then every LF
                        // becomes CRLF. Runs of two to four breaks end as one: four become two
                        // after the first pass and one after the second, while five end as two.
                        ret = ret.Replace("\r\n", "\n");
                        ret = ret.Replace("\n\n", "\n");
                        ret = ret.Replace("\n\n", "\n");
                        ret = ret.Replace("\n", "\r\n");
                    }
                }
            }
            catch( Exception ex )
            {
                Trace.WriteLine(ex.Message);
            }

            // The summary is stored even when empty, replacing any earlier value.
            strOnlineArticleSummaryContents = ret;
            return true;
        }

        /// <summary>
        /// Every assignment raises PropertyChanged for IsNegativeArticle; there is no equality
        /// check.
        /// </summary>
        public bool IsNegativeArticle
        {
            get => _IsNegativeArticle;
            set
            {
                _IsNegativeArticle = value;
                OnPropertyChanged("IsNegativeArticle");
            }
        }

        /// <summary>
        /// Besides Sentiment itself, the setter notifies IsSentimentRateInfoExist, so bindings on
        /// that property refresh whenever the sentiment is set.
        /// </summary>
        public int Sentiment
        {
            get => _Sentiment;
            set
            {
                _Sentiment = value;
                OnPropertyChanged("Sentiment");
                OnPropertyChanged("IsSentimentRateInfoExist");
            }
        }
    }
}
