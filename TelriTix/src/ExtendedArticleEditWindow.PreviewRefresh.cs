/*
 * Renders a preview image of the article being edited in the rich editor, and handles the edit
 * window's image list, title hiding, default-font panel, keyword highlighting and extra-media
 * chips. Several handlers call PreviewRefreshTimerStart, which restarts PreviewRefreshTimer; if a
 * refresh is already running, it retries every 500 ms through PreviewWaitTimer instead. When the
 * tick fires, it exports the document to HTML and adds a media and date header. It then writes the
 * result to a temp file and turns it into an image through PreviewImageMake or HtmlCapture.
 * cur_html_string keeps the last exported HTML so unchanged content is not rendered again, and
 * PreviewRefreshWorking marks a refresh in progress. The font panel copies the window's
 * default-font fields into its controls when opened and writes them back on apply, and the add and
 * delete handlers keep ListExMedia and panelExMediaList in step.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.Export;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Spire.Pdf.Annotations;
using System.Windows.Interop;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Web;
using WpfScreenHelper;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Web.WebView2.Core;
using System.Windows.Forms.Integration;
using System.Security.Cryptography;
using System.Management;
using System.Security.Policy;
using System.Windows.Controls.Ribbon;
using System.Net.Http.Headers;
using System.IO.IsolatedStorage;
using DevExpress.Office;
using System.Windows.Forms.VisualStyles;

namespace TelriTix
{
    /// <summary>
    /// ExtendedArticleEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExtendedArticleEditWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region 미리보기

        /// <summary>
        /// Runs one preview refresh. It normalizes the plain text to decide whether there is
        /// anything to show, collects the media header entries, and exports the document as HTML
        /// with extra styles and a header block injected. When the HTML differs from the last run,
        /// it writes the HTML to a temp file and renders it to an image. Exceptions clear the
        /// preview and the busy indicator.
        /// </summary>
        private void PreviewRefreshTimer_Tick(object sender, System.EventArgs e)
        {
            if (richEdit == null) return;
            // The timer is stopped first, so each PreviewRefreshTimerStart yields at most one
            // tick; the timer fires again only after another start call.
            PreviewRefreshTimer.Stop();

            // While this flag is true, PreviewRefreshTimerStart defers through PreviewWaitTimer
            // instead of starting this timer again.
            PreviewRefreshWorking = true;

            busyWaitPreview.IsBusy = true;

            try
            {
                string strText = richEdit.Document.Text;
                strText = strText.Trim();

                // Every occurrence of the trimmed title is removed from the body text, not only
                // the first line, so the title by itself never counts toward the length check
                // below.
                if (tbTitle.Text.Trim() != "")
                {
                    strText = strText.Replace(tbTitle.Text.Trim(), "");
                }

                // Each Replace pass roughly halves a run of blank lines: a run of n newlines
                // becomes ceil(n/2). Four passes bring any run of up to 16 newlines down to one,
                // for example 16→8→4→2→1. A run of 17 still leaves two.
                strText = strText.Replace("\r\n", "\n");
                strText = strText.Replace("\n\n", "\n");
                strText = strText.Replace("\n\n", "\n");
                strText = strText.Replace("\n\n", "\n");
                strText = strText.Replace("\n\n", "\n");

                int nImageCount = richEdit.Document.Images.Count;

                // Fewer than 10 characters of body text and no images counts as empty. The preview
                // is blanked, and cur_html_string is reset so the next non-empty export is always
                // treated as a change. For example, a title plus body "abc" gives length 3 and
                // clears the preview.
                if (strText.Length < 10 && nImageCount < 1)
                {
                    cur_html_string = "";
                    PreviewImage.Source = null;

                    busyWaitPreview.IsBusy = false;
                    Mouse.OverrideCursor = null;

                    PreviewRefreshWorking = false;
                    return;                    
                }

                string mediaHeaderHtml = "";
                string strMedia = "";

                // Premium mode takes the media name from the cbeMediaName combo box (null becomes
                // ""); otherwise it uses the free text in tbMediaName.
                if (bisPremium)
                {
                    if (cbeMediaName.EditValue == null)
                        strMedia = "";
                    else
                        strMedia = cbeMediaName.EditValue.ToString();
                }
                else
                {
                    strMedia = tbMediaName.Text;
                }

                List<string> listMedia = new List<string>();

                if (strMedia != "")
                {
                    string mediacode = window.MediaData.GetMediaCodeByMediaName(strMedia);

                    string medialogopath = "";

                    {
                        // When a logo file path is found, it replaces the name in the header list;
                        // an empty path falls back to the plain media name.
                        medialogopath = window.exlogoinfo.GetMediaLogoFilePath(ArticleMode.UserMakeArticle, strMedia);
                    }

                    if (medialogopath == "")
                        listMedia.Add(strMedia);
                    else
                        listMedia.Add(medialogopath);
                }

                //기타 매체
                if (ListExMedia.Count > 0)
                {
                    // Extra media from the chip list follow the main medium in the header, in the
                    // order they were added, each resolved to a logo path or kept as a name in the
                    // same way.
                    foreach (string strExMedia in ListExMedia)
                    {
                        string mediacode = window.MediaData.GetMediaCodeByMediaName(strExMedia);

                        string medialogopath = "";

                        {
                            medialogopath = window.exlogoinfo.GetMediaLogoFilePath(ArticleMode.UserMakeArticle, strExMedia);
                        }

                        if (medialogopath != "")
                            listMedia.Add(medialogopath);
                        else
                            listMedia.Add(strExMedia);
                    }
                }

                mediaHeaderHtml = "";
                int i = 0;
                // Builds the header by joining entries with single spaces. Any entry containing
                // ".png" or ".jpg" (case-insensitive) becomes a 74×26 img tag, and every other
                // entry is inserted as raw text. For example, ["a.png", "Foo"] gives the img tag
                // for a.png followed by " Foo".
                foreach (string strMediaLogoPath in listMedia)
                {
                    string lowerLogoPath = strMediaLogoPath.ToLower();

                    if (i > 0)
                        mediaHeaderHtml += " ";

                    if (lowerLogoPath.IndexOf(".png") > -1 || lowerLogoPath.IndexOf(".jpg") > -1)
                    {
                        mediaHeaderHtml += @"<img id=""logoimage"" src=""" + strMediaLogoPath + @""" width=""74"" height=""26"" alt="""" style=""border-width:0px;"" />";
                    }
                    else
                    {
                        mediaHeaderHtml += strMediaLogoPath;
                    }

                    i++;
                }

                // The publish date falls back to today when the date picker has no selection, and
                // is formatted as yyyy-MM-dd.
                DateTime dt = DateTime.Now;
                if (dpPubDate.SelectedDate.HasValue)
                    dt = dpPubDate.SelectedDate.Value;
                string strDate = dt.ToString("yyyy-MM-dd");

                // The time is the hour and minute edit values joined with ":" as they format
                // themselves. If either value is null, ToString throws, and the catch below clears
                // the preview.
                string strTime = cbPubHour.EditValue.ToString() + ":" + cbPubMinute.EditValue.ToString();


                string strTitle = "";
                // Only the first non-empty line of the title is kept. It is written back into
                // tbTitle, so a refresh also collapses a multi-line title in the text box itself.
                string[] titleLines = tbTitle.Text.Trim().Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                if (titleLines.Length > 0)
                    strTitle = titleLines[0];

                tbTitle.Text = strTitle.Trim();

                HtmlDocumentExporterOptions options = new HtmlDocumentExporterOptions();
                // EmbedImages puts the document's pictures inline in the HTML, so the temp file
                // renders without separate image files.
                options.EmbedImages = true;

                string strHtmlContentOnlyBody = richEdit.Document.GetHtmlText(((SubDocument)richEdit.Document).Range, (DevExpress.Office.Services.IUriProvider)null, options);

                string strSetFontColor = "000000";
                System.Drawing.Color cc = window.setting.colExtentedArticleDateDefaultFontColor;
                // Builds the date color as six hex digits from R, G and B, dropping alpha. For
                // example, (255, 0, 128) becomes "FF0080".
                strSetFontColor = string.Format("{0:X2}{1:X2}{2:X2}", cc.R, cc.G, cc.B);

                string strSetFontFamily = "맑은 고딕";
                strSetFontFamily = window.setting.strExtentedArticleDateDefaultFontName;

                string strSetFontSize = "10";
                strSetFontSize = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                string strReplacestr = "";
                // The exporter's own opening style tag is replaced by the same tag followed by
                // these rules. The exporter's rules therefore still follow, and the body is
                // limited to 590px. Only the date class takes its color, font and size from the
                // settings.
                strReplacestr = @"<style type=""text/css"">
body{width:590px}
.cs95E872D0{text-align:left;text-indent:0pt;margin:0pt 0pt 0pt 0pt}
.cs9974A64D{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:15pt;font-weight:bold;font-style:normal;}
.cs1157FFE2{text-align:right;text-indent:0pt;margin:0pt 0pt 0pt 0pt}
.cs42333351{color:#" + strSetFontColor + ";background-color:transparent;font-family:" + strSetFontFamily + ";font-size:" + strSetFontSize + @"pt;font-weight:normal;font-style:normal;}
.cs4F3668CB{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:2pt;font-weight:normal;font-style:normal;}";
                strHtmlContentOnlyBody = strHtmlContentOnlyBody.Replace(@"<style type=""text/css"">", strReplacestr);

                // The header block is inserted right after the body tag, ahead of the exported
                // content. It holds a left-aligned media row, a right-aligned date and time row,
                // and a 2pt non-breaking-space spacer. If the exporter output lacks an exact
                // "<body>" or style tag string, Replace leaves it unchanged and the header or
                // styles are missing.
                strReplacestr = @"<body>
<h1 class=""cs95E872D0"">
<span class=""cs9974A64D"">" + mediaHeaderHtml + @"</span></h1>
<h1 class=""cs1157FFE2"">
<span class=""cs42333351"">" + strDate + " " + strTime + @"</span></h1>
<h1 class=""cs1157FFE2"">
<span class=""cs4F3668CB"">&nbsp;</span></h1>";
                strHtmlContentOnlyBody = strHtmlContentOnlyBody.Replace(@"<body>", strReplacestr);


                //메일 내보내기시 날짜에 시간을 출력하지 않을 경우
                if (cbTimePrint.IsChecked == false)
                {
                    string strDateTimeChange = strDate + " " + strTime;

                    strHtmlContentOnlyBody = strHtmlContentOnlyBody.Replace(strDateTimeChange, strDate);
                }


                // Rendering only happens when the HTML changed since the last refresh. Identical
                // output just clears the busy indicator, which avoids writing another temp file.
                if (strHtmlContentOnlyBody != "" && cur_html_string != strHtmlContentOnlyBody)
                {
                    cur_html_string = strHtmlContentOnlyBody;

                    // Each render gets a new GUID-named .html file in the configured temp folder,
                    // so earlier preview files are not overwritten.
                    string fname = window.li.strTempPath + @"\" + new Util().MakeGUID() + ".html";
                    File.WriteAllText(fname, strHtmlContentOnlyBody);

                    // On this early return PreviewRefreshWorking is not reset here, unlike the
                    // other exits.
                    if (!File.Exists(fname))
                    {
                        cur_html_string = "";
                        PreviewImage.Source = null;

                        busyWaitPreview.IsBusy = false;
                        Mouse.OverrideCursor = null;

                        return;
                    }

                    // In the default mode PreviewImageMake is tried first, and a true result ends
                    // the refresh. Otherwise, and always in old mode, an HtmlCapture loads the
                    // file URL with 0.25 as its second argument and reports through
                    // hc_HtmlPreviewImageCapture.
                    if (!window.setting.bEnableOnlineArticleMakeOldMode)
                    {
                        if (PreviewImageMake(fname) == true)
                        {
                            busyWaitPreview.IsBusy = false;
                            Mouse.OverrideCursor = null;
                            
                            PreviewRefreshWorking = false;

                            return;
                        }

                        // On the HtmlCapture path this method does not clear busyWaitPreview; only
                        // PreviewRefreshWorking is reset when the method falls through to its end.
                        HtmlCapture capture2 = new HtmlCapture();
                        capture2.HtmlImageCapture += new HtmlCapture.HtmlCaptureEvent(hc_HtmlPreviewImageCapture);
                        capture2.Create("file:///" + fname, 0.25);
                    }
                    else
                    {
                        HtmlCapture capture2 = new HtmlCapture();
                        capture2.HtmlImageCapture += new HtmlCapture.HtmlCaptureEvent(hc_HtmlPreviewImageCapture);
                        capture2.Create("file:///" + fname, 0.25);
                    }
                }
                else
                {
                    busyWaitPreview.IsBusy = false;
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                cur_html_string = "";
                PreviewImage.Source = null;

                busyWaitPreview.IsBusy = false;
                Mouse.OverrideCursor = null;
            }

            PreviewRefreshWorking = false;
        }

        /// <summary>
        /// Restarts the refresh delay on every call, so a burst of edits produces one refresh after
        /// the last one. Nothing starts while an article is being made or when PreviewRefreshTimer
        /// is null. Any pending tick is cancelled even when the window is 800 px wide or narrower,
        /// and in that case no refresh is scheduled.
        /// </summary>
        private void PreviewRefreshTimerStart()
        {
            if (PreviewRefreshTimer != null && !IsMakeArticleProcessing)
            {
                if (PreviewRefreshTimer.IsEnabled == true)
                    PreviewRefreshTimer.Stop();

                if (this.Width > 800)
                {
                    // If a refresh is still running, the request is parked on PreviewWaitTimer,
                    // which is created once and reused. Stopping and starting it again resets its
                    // 500 ms countdown.
                    if (PreviewRefreshWorking == true)
                    {
                        if (PreviewWaitTimer == null)
                        {
                            PreviewWaitTimer = new DispatcherTimer();
                            PreviewWaitTimer.Tick += new EventHandler(PreviewWaitTimer_Tick); // Timer가 가동되면 Timer_Tick 이벤트를 호출한다.
                            PreviewWaitTimer.Interval = TimeSpan.FromMilliseconds(500); // 0.5초마다 이벤트를 발생시킨다.
                        }

                        if (PreviewWaitTimer.IsEnabled == true)
                            PreviewWaitTimer.Stop();

                        PreviewWaitTimer.Start();
                    }
                    else
                        PreviewRefreshTimer.Start();
                }
            }
        }


        /// <summary>
        /// Fires once, then calls PreviewRefreshTimerStart again. That call either starts the
        /// refresh timer or, if the previous refresh is still busy, waits another 500 ms.
        /// </summary>
        private void PreviewWaitTimer_Tick(object sender, System.EventArgs e)
        {
            PreviewWaitTimer.Stop();

            PreviewRefreshTimerStart();
        }
        #endregion


        /// <summary>
        /// The delete button's DataContext is the DocumentImage of its row. The caret is moved to
        /// the image start before the range is deleted, so it stays at the removed spot, and
        /// ScrollToCaret brings that spot into view. This handler does not request a preview
        /// refresh.
        /// </summary>
        private void btnImageDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DevExpress.XtraRichEdit.API.Native.DocumentImage docImage = (((Button)sender).DataContext as DevExpress.XtraRichEdit.API.Native.DocumentImage);
                if (docImage != null)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-022-B-0017");

                    richEdit.Document.CaretPosition = docImage.Range.Start;
                    richEdit.Document.Delete(docImage.Range);
                    richEdit.ScrollToCaret();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void lvImageList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Clicking an image in the list selects that image's range in the editor and scrolls to
        /// it; other item types are ignored by the as-cast.
        /// </summary>
        private void lvImageList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.XtraRichEdit.API.Native.DocumentImage docImage = (lvImageList.SelectedItem as DevExpress.XtraRichEdit.API.Native.DocumentImage);
                if (docImage != null)
                {
                    richEdit.Document.CaretPosition = docImage.Range.Start;
                    richEdit.Document.Selection = docImage.Range;

                    richEdit.ScrollToCaret();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Treats the first paragraph as the title, and only when the document has more than one
        /// paragraph. Hiding shrinks it to 4pt white text with no spacing after. Showing restores
        /// the size and color from window.setting, not from this window's title font fields, and
        /// uses 10 spacing after. A preview refresh is requested either way.
        /// </summary>
        private void cbHideTitle_Click(object sender, RoutedEventArgs e)
        {
            HideTitle = (bool)cbHideTitle.IsChecked;


            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                ParagraphCollection pc = richEdit.Document.Paragraphs;

                if (pc.Count > 1)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-022-B-0005");
                    DevExpress.XtraRichEdit.API.Native.Paragraph p = pc[0];

                    DocumentRange range = p.Range;

                    // Character changes are applied inside a
                    // BeginUpdateCharacters/EndUpdateCharacters pair, which must be closed with
                    // the same properties object for the edits to take effect.
                    CharacterProperties cp = ((SubDocument)richEdit.Document).BeginUpdateCharacters(range);

                    if (HideTitle)
                    {
                        cp.FontSize = (float)4;
                        cp.ForeColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        cp.FontSize = window.setting.nExtentedArticleTitleDefaultFontSize;
                        cp.ForeColor = window.setting.colExtentedArticleTitleDefaultFontColor;
                    }

                    ((SubDocument)richEdit.Document).EndUpdateCharacters(cp);

                    if (HideTitle)
                        p.SpacingAfter = 0;
                    else
                        p.SpacingAfter = 10;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            Mouse.OverrideCursor = null;

            PreviewRefreshTimerStart();
        }


        /// <summary>
        /// Copies the font panel's controls into this window's default-font fields, hides the panel
        /// and applies the result through ApplyDefaultFont. The title and contents font names fall
        /// back to "맑은 고딕" when nothing is selected.
        /// </summary>
        private void btnDefaultFontSetApplyA_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-B-0008");

            ArticleFontSetGrid.Visibility = Visibility.Hidden;
            DefaultFontSetGridEx.Visibility = Visibility.Hidden;

            if (cbFontTitleA.SelectedItem != null)
                strExtentedArticleTitleDefaultFontName = (string)cbFontTitleA.SelectedItem;
            else
                strExtentedArticleTitleDefaultFontName = "맑은 고딕";

            // With no size selected, the current size is kept.
            if (cbFontTitleSizeA.SelectedItem != null)
                nExtentedArticleTitleDefaultFontSize = (int)cbFontTitleSizeA.SelectedItem;

            System.Windows.Media.Color cmedia = ceFontTitleColorsA.Color;
            // The WPF color picker value is converted to a System.Drawing color, keeping alpha,
            // because the stored fields use that type.
            colExtentedArticleTitleDefaultFontColor = System.Drawing.Color.FromArgb(cmedia.A, cmedia.R, cmedia.G, cmedia.B);

            if (cbFontContentsA.SelectedItem != null)
                strExtentedArticleContentsDefaultFontName = (string)cbFontContentsA.SelectedItem;
            else
                strExtentedArticleContentsDefaultFontName = "맑은 고딕";

            if (cbFontContentsSizeA.SelectedItem != null)
                nExtentedArticleContentsDefaultFontSize = (int)cbFontContentsSizeA.SelectedItem;

            System.Windows.Media.Color cmedia2 = ceFontContentsColorsA.Color;
            colExtentedArticleContentsDefaultFontColor = System.Drawing.Color.FromArgb(cmedia2.A, cmedia2.R, cmedia2.G, cmedia2.B);

            // Line spacing is accepted only from 1 to 99. Unparsable or out-of-range text reverts
            // to the current stored value.
            int nline = 18;
            if (int.TryParse(tbContentsParagraphLineSpaceA.Text.Trim(), out nline))
            {
                if (nline > 0 && nline < 100)
                    nExtentedArticleContentsDefaultLineSpace = nline;
                else
                    nline = nExtentedArticleContentsDefaultLineSpace;
            }
            else
                nline = nExtentedArticleContentsDefaultLineSpace;

            // Line spacing may not be smaller than the contents font size, which was just updated
            // above; if it is, it becomes that size plus 5. For example, font size 20 with line
            // spacing 18 gives 25. The text box is then rewritten with the stored value.
            if (nline < nExtentedArticleContentsDefaultFontSize)
            {
                nline = nExtentedArticleContentsDefaultFontSize + 5;
                nExtentedArticleContentsDefaultLineSpace = nline;
            }

            tbContentsParagraphLineSpaceA.Text = nExtentedArticleContentsDefaultLineSpace.ToString();

            // Paragraph spacing follows the same 1–99 rule but has no font-size check; rejected
            // input keeps the stored value, which is written back to the box.
            int nspaces = 8;
            if (int.TryParse(tbContentsParagraphSpaceA.Text.Trim(), out nspaces))
            {
                if (nspaces > 0 && nspaces < 100)
                    nExtentedArticleContentsDefaultParagraphSpace = nspaces;
            }

            tbContentsParagraphSpaceA.Text = nExtentedArticleContentsDefaultParagraphSpace.ToString();

            ApplyDefaultFont();
        }

        /// <summary>
        /// Discards the edits in the panel by reloading every control from the stored fields, then
        /// hides the panel without applying anything.
        /// </summary>
        private void btnDefaultFontSetCancelA_Click(object sender, RoutedEventArgs e)
        {
            cbFontTitleSizeA.Text = nExtentedArticleTitleDefaultFontSize.ToString();
            cbFontTitleA.Text = strExtentedArticleTitleDefaultFontName;

            System.Drawing.Color c = colExtentedArticleTitleDefaultFontColor;
            ceFontTitleColorsA.Color = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);

            cbFontContentsSizeA.Text = nExtentedArticleContentsDefaultFontSize.ToString();
            cbFontContentsA.Text = strExtentedArticleContentsDefaultFontName;

            System.Drawing.Color c2 = colExtentedArticleContentsDefaultFontColor;
            ceFontContentsColorsA.Color = System.Windows.Media.Color.FromArgb(c2.A, c2.R, c2.G, c2.B);

            tbContentsParagraphLineSpaceA.Text = nExtentedArticleContentsDefaultLineSpace.ToString();

            tbContentsParagraphSpaceA.Text = nExtentedArticleContentsDefaultParagraphSpace.ToString();


            ArticleFontSetGrid.Visibility = Visibility.Hidden;
            DefaultFontSetGridEx.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Ignored until bInit is set and while nothing is selected. It checks the line-spacing
        /// text against the newly chosen size and only adjusts the text box; the stored field
        /// changes only on apply. For example, choosing 24 with "18" in the box changes the box to
        /// "29".
        /// </summary>
        private void cbFontContentsSizeA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit || cbFontContentsSizeA.SelectedItem == null)
                return;

            Log4NetUtil.ActionLogWriteToFile("E-023-M-0005");

            int nline = 18;
            if (int.TryParse(tbContentsParagraphLineSpaceA.Text.Trim(), out nline))
            {
                if (nline <= 0 || nline >= 100)
                {
                    nline = nExtentedArticleContentsDefaultLineSpace;
                }
            }
            else
                nline = nExtentedArticleContentsDefaultLineSpace;

            if (nline < (int)cbFontContentsSizeA.SelectedItem)
            {
                nline = (int)cbFontContentsSizeA.SelectedItem + 5;
                tbContentsParagraphLineSpaceA.Text = nline.ToString();
            }
        }

        /// <summary>
        /// Opens the font panel after loading its controls from the stored fields, the same values
        /// Cancel restores. The panel is shown even if loading throws.
        /// </summary>
        private void btnArticleFontSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cbFontTitleSizeA.Text = nExtentedArticleTitleDefaultFontSize.ToString();
                cbFontTitleA.Text = strExtentedArticleTitleDefaultFontName;

                System.Drawing.Color c = colExtentedArticleTitleDefaultFontColor;
                ceFontTitleColorsA.Color = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);

                cbFontContentsSizeA.Text = nExtentedArticleContentsDefaultFontSize.ToString();
                cbFontContentsA.Text = strExtentedArticleContentsDefaultFontName;

                System.Drawing.Color c2 = colExtentedArticleContentsDefaultFontColor;
                ceFontContentsColorsA.Color = System.Windows.Media.Color.FromArgb(c2.A, c2.R, c2.G, c2.B);

                tbContentsParagraphLineSpaceA.Text = nExtentedArticleContentsDefaultLineSpace.ToString();

                tbContentsParagraphSpaceA.Text = nExtentedArticleContentsDefaultParagraphSpace.ToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }


            ArticleFontSetGrid.Visibility = Visibility.Visible;
            DefaultFontSetGridEx.Visibility = Visibility.Visible;
        }

        private void btnApplyKeyword_Click(object sender, RoutedEventArgs e)
        {
            strKeywords = tbKeywords.Text.Trim();

            Log4NetUtil.ActionLogWriteToFile("E-022-B-0016");

            ApplyKeyword();
        }

        /// <summary>
        /// Splits strKeywords on spaces, so an empty string yields no keywords and only the reset
        /// runs. The first pass resets every paragraph except the first (title) to no underline,
        /// not bold, and the default contents color. This also removes any bold or underline
        /// applied by hand in the body.
        /// </summary>
        private void ApplyKeyword()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            ApplyKeywordProcessing = true;

            string[] keywords = strKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                ParagraphCollection pc = richEdit.Document.Paragraphs;
                int i = 0;
                foreach (DevExpress.XtraRichEdit.API.Native.Paragraph pp in pc)
                {
                    if (i != 0)
                    {
                        DocumentRange range = pp.Range;

                        CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(range);
                        cp.Underline = UnderlineType.None;
                        cp.ForeColor = colExtentedArticleContentsDefaultFontColor;
                        cp.Bold = false;


                        richEdit.Document.EndUpdateCharacters(cp);
                    }

                    i++;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }


            foreach (string strWord in keywords)
            {
                // SearchOptions.None sets neither the case-sensitive nor the whole-word flag, so a
                // keyword also matches inside longer words and in any letter case.
                IEnumerable<DocumentRange> rs = richEdit.Document.FindAll(strWord, SearchOptions.None);

                foreach (DocumentRange r in rs)
                {
                    // A match is formatted only when neither its start nor its end lies in the
                    // first paragraph, so the title is never highlighted. Underline is added only
                    // when the setting enables it, while color and bold always apply.
                    if(richEdit.Document.Paragraphs[0].Range.Contains(r.Start) == false && richEdit.Document.Paragraphs[0].Range.Contains(r.End) == false)
                    {
                        CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(r);
                        if (window.setting.bOnlineHighlightUnderlineEnable)
                            cp.Underline = UnderlineType.Single;
                        cp.ForeColor = window.setting.HighlightOnlineTextColor;
                        cp.Bold = true;

                        richEdit.Document.EndUpdateCharacters(cp);
                    }                    
                }
            }

            Mouse.OverrideCursor = null;


            // The preview refresh is requested before ApplyKeywordProcessing is cleared.
            PreviewRefreshTimerStart();


            ApplyKeywordProcessing = false;

        }


        /// <summary>
        /// Shows the description area under the preview and reserves 55 px of bottom margin for it
        /// when checked; unchecked, it hides the area and removes the margin.
        /// </summary>
        private void cbArticleAutoCut_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-022-B-0020");

            if (cbArticleAutoCut.IsChecked == true)
            {
                borderPreviewImage.Margin = new Thickness(5, 5, 5, 55);
                borderPreviewDesc.Visibility = Visibility.Visible;
            }
            else
            {
                borderPreviewImage.Margin = new Thickness(5, 5, 5, 0);
                borderPreviewDesc.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Builds one extra-media chip: a name label and an "X" button in a bordered horizontal
        /// panel. The border's DataContext is the label and the button's DataContext is the border.
        /// ButtonExMediaDel_Click uses this chain to find both the chip and the name. The caller
        /// adds the returned border to panelExMediaList.
        /// </summary>
        private System.Windows.Controls.Border MakeNewExMediaBorder(string medianame)
        {
            System.Windows.Controls.Label mediaNameLabel = new System.Windows.Controls.Label();
            mediaNameLabel.Content = medianame;
            mediaNameLabel.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            mediaNameLabel.Padding = new Thickness(5, 0, 5, 0);

            System.Windows.Controls.Button buttonMediaDel = new System.Windows.Controls.Button();
            buttonMediaDel.Content = "X";
            buttonMediaDel.Width = 20;
            buttonMediaDel.Padding = new Thickness(-2, -2, 0, 0);
            buttonMediaDel.Margin = new Thickness(0, -1, -1, -1);
            buttonMediaDel.Click += new System.Windows.RoutedEventHandler(ButtonExMediaDel_Click);

            System.Windows.Controls.StackPanel chipPanel = new System.Windows.Controls.StackPanel();
            chipPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            chipPanel.DataContext = mediaNameLabel;
            chipPanel.Children.Add(mediaNameLabel);
            chipPanel.Children.Add(buttonMediaDel);


            System.Windows.Controls.Border border = new System.Windows.Controls.Border();
            border.DataContext = mediaNameLabel;

            border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            border.BorderThickness = new Thickness(1, 1, 1, 1);
            border.Margin = new Thickness(5, 3, 5, 3);
            
            border.Child = chipPanel;
            buttonMediaDel.DataContext = border;

            return border;
        }

        /// <summary>
        /// Follows the button → border → label chain to recover the media name. The name is removed
        /// from ListExMedia and the chip from the panel only if the name is still in the list. The
        /// count text is then refreshed and a preview refresh requested.
        /// </summary>
        private void ButtonExMediaDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Border border = (sender as System.Windows.Controls.Button).DataContext as System.Windows.Controls.Border;

                if (border != null)
                {
                    string medianame = (border.DataContext as System.Windows.Controls.Label).Content as string;

                    if (ListExMedia.Exists(x => x == medianame))
                    {
                        ListExMedia.Remove(medianame);

                        panelExMediaList.Children.Remove(border);

                        OnPropertyChanged("ExMediaCountString");

                        PreviewRefreshTimerStart();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Bound count text for the extra-media list, for example "(3)" for three entries, and
        /// "(0)" while the list is null.
        /// </summary>
        public string ExMediaCountString
        {
            get
            {
                if (ListExMedia == null)
                    return "(0)";
                else
                    return "(" + ListExMedia.Count.ToString() + ")";
            }
        }

        /// <summary>
        /// Adds the trimmed combo box value as a new extra medium. Empty values and exact,
        /// case-sensitive duplicates are ignored. On success the chip is created, the combo box is
        /// cleared, the count text is refreshed and the preview is scheduled.
        /// </summary>
        private void btnAddExMedia_Click(object sender, RoutedEventArgs e)
        {
            if (cbeMediaNameEx.EditValue == null)
                return;

            string strNewMediaName = cbeMediaNameEx.EditValue.ToString().Trim();

            if (strNewMediaName != "" && !ListExMedia.Exists(x => x == strNewMediaName))
            {
                ListExMedia.Add(strNewMediaName);

                System.Windows.Controls.Border newMediaBorder = MakeNewExMediaBorder(strNewMediaName);
                panelExMediaList.Children.Add(newMediaBorder);

                cbeMediaNameEx.EditValue = "";

                OnPropertyChanged("ExMediaCountString");

                PreviewRefreshTimerStart();
            }
        }

        /// <summary>
        /// Scrolls the chip strip 50 px left, clamped at 0. For example, offset 30 goes to 0, and
        /// nothing happens when already at 0.
        /// </summary>
        private void btnExMediaListScrollLeft_Click(object sender, RoutedEventArgs e)
        {
            double nLeft = svExMediaList.HorizontalOffset;
            if (nLeft != 0)
            {
                nLeft -= 50;
                if (nLeft < 0)
                    nLeft = 0;

                svExMediaList.ScrollToHorizontalOffset(nLeft);
            }
        }

        /// <summary>
        /// Scrolls the chip strip 50 px right, clamped at ScrollableWidth, and does nothing when
        /// already at the end.
        /// </summary>
        private void btnExMediaListScrollRight_Click(object sender, RoutedEventArgs e)
        {
            double nLeft = svExMediaList.HorizontalOffset;
            if (nLeft != svExMediaList.ScrollableWidth)
            {
                nLeft += 50;
                if (nLeft > svExMediaList.ScrollableWidth)
                    nLeft = svExMediaList.ScrollableWidth;

                svExMediaList.ScrollToHorizontalOffset(nLeft);
            }
        }

        /// <summary>
        /// Turns the vertical wheel into horizontal 50 px steps: a positive Delta scrolls left, and
        /// zero or negative scrolls right, clamped as with the buttons. e.Handled is not set, so
        /// the event keeps routing.
        /// </summary>
        private void svExMediaList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            double nLeft = svExMediaList.HorizontalOffset;
            if (e.Delta > 0)
            {
                if (nLeft != 0)
                {
                    nLeft -= 50;
                    if (nLeft < 0)
                        nLeft = 0;

                    svExMediaList.ScrollToHorizontalOffset(nLeft);
                }
            }
            else
            {
                if (nLeft != svExMediaList.ScrollableWidth)
                {
                    nLeft += 50;
                    if (nLeft > svExMediaList.ScrollableWidth)
                        nLeft = svExMediaList.ScrollableWidth;

                    svExMediaList.ScrollToHorizontalOffset(nLeft);
                }
            }
        }

        /// <summary>
        /// This handler and the focus, selection and color-change handlers after it only write a
        /// fixed action code to the log; none of them changes any state.
        /// </summary>
        private void tbKeywords_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-022-M-0015");
        }

        private void tbLink_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-022-M-0018");
        }

        private void cbFontTitleA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-M-0001");
        }

        private void cbFontTitleSizeA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-M-0002");
        }

        private void ceFontTitleColorsA_ColorChanged(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-M-0003");
        }

        private void cbFontContentsA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-M-0004");
        }

        private void ceFontContentsColorsA_ColorChanged(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-M-0006");
        }

        private void tbContentsParagraphLineSpaceA_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-023-M-0007");
        }

        private void tbContentsParagraphSpaceA_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void cbFontTitle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0009");
        }

        private void cbFontTitleSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0010");
        }

        private void ceFontTitleColors_ColorChanged(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0011");
        }

        private void cbFontDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0012");
        }

        private void cbFontDateSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0013");
        }

        private void ceFontDateColors_ColorChanged(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0014");
        }
    }
}
