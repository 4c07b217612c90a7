/*
 * Builds and saves articles from the rich-text editor in the article edit window. Timers drive the
 * editing: edits restart a paragraph timer that restyles the title and body, and a title timer
 * copies the first paragraph into tbTitle. The format fields are loaded from window.setting in
 * ResetData and read by the paragraph timer and MakeArticle. MakeArticle copies the form onto an
 * Article. It then has MakeArticleHtml add a header, has SaveArticleFiles archive and render the
 * result, and places the image before resetting or closing the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.Serialization.Json;
using System.IO;
using Spire.Pdf;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit;
using System.Diagnostics;
using DevExpress.Xpf.Editors;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Media;
using System.Linq;
using Path = System.IO.Path;
using DevExpress.Office.Services;
using DevExpress.XtraRichEdit.Services;
using SizeF = System.Drawing.SizeF;
using WpfCursors = System.Windows.Input.Cursors;

namespace TelriTix
{
    public partial class ExtendedArticleEditWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds the media choices of both media combo boxes from window.pi. When no premium
        /// media types are loaded yet, it calls GetMediaInfo_New first. Names are gathered across
        /// every region with duplicates dropped, sorted with the default string comparer, and added
        /// to cbeMediaName and cbeMediaNameEx in the same order, so the two lists match. When
        /// window.pi is null, both combos are left empty.
        /// </summary>
        private void GetPremiumMediaList()
        {
            if (window.pi != null && window.pi.listPremiumMediaType.Count == 0)
            {
                window.pi.GetMediaInfo_New();
            }

            // Clearing first keeps repeated calls from stacking the same entries again.
            listMediaName.Clear();
            cbeMediaName.Items.Clear();
            cbeMediaNameEx.Items.Clear();

            if (window.pi != null && window.pi.listPremiumMediaType.Count > 0)
            {
                foreach (PremiumMediaType Region in window.pi.listPremiumMediaType)
                {
                    foreach (PremiumMedia Media in Region.listlPremiumMedia)
                    {
                        // A name listed under two regions is added only once.
                        if (listMediaName.Contains(Media.MediaName) == false)
                        {
                            listMediaName.Add(Media.MediaName);
                        }
                    }
                }
            }
            listMediaName.Sort();

            foreach (string MediaName in listMediaName)
            {
                cbeMediaName.Items.Add(MediaName);
                cbeMediaNameEx.Items.Add(MediaName);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the window to a blank article so another can be made without reopening it;
        /// MakeArticle calls it after a list-only save. The timers are stopped first so a pending
        /// tick cannot restyle or re-render the document while it is being emptied.
        /// </summary>
        public void ResetData()
        {
            if (RichEditParagraphChangeTimer != null)
                RichEditParagraphChangeTimer.Stop();
            if (TitleTBChangeTimer != null)
                TitleTBChangeTimer.Stop();

            if (PreviewRefreshTimer != null)
                PreviewRefreshTimer.Stop();

            cur_html_string = "";

            busyWaitPreview.IsBusy = false;
            svPreviewImage.ScrollToVerticalOffset(0);
            PreviewImage.Source = null;
            spPreviewImage.Children.Clear();
            spPreviewImagePage.Children.Clear();

            // ContentChanged is detached while the document is emptied, so the delete does not
            // restart the paragraph timer, schedule a preview or copy an empty title into tbTitle.
            // It is reattached right after.
            this.richEdit.ContentChanged -= new EventHandler(richEdit_ContentChanged);
            richEdit.Document.SelectAll();
            DevExpress.XtraRichEdit.API.Native.DocumentRange r = richEdit.Document.Selection;
            richEdit.Document.Delete(r);
            this.richEdit.ContentChanged += new EventHandler(richEdit_ContentChanged);
            lvImageList.ItemsSource = null;

            DevExpress.XtraRichEdit.API.Native.DocumentPosition p = richEdit.Document.CreatePosition(0);
            richEdit.Document.CaretPosition = p;

            // bWaitUpdateInfo stays true, and EditValueChanged is detached, while the media fields
            // are cleared, so clearing them is not handled as a new media choice.
            bWaitUpdateInfo = true;
            cbeMediaName.EditValueChanged -= cbeMediaName_EditValueChanged;
            cbeMediaName.EditValue = "";
            cbeMediaName.SelectedIndex = -1;
            cbeMediaName.EditValueChanged += cbeMediaName_EditValueChanged;
            tbMediaName.Text = "";
            bWaitUpdateInfo = false;

            // The title box is cleared with its TextChanged handler detached, so the blank text is
            // not pushed back into the document.
            tbTitle.TextChanged -= new TextChangedEventHandler(tbTitle_TextChanged);
            tbTitle.Text = "";
            tbTitle.TextChanged += new TextChangedEventHandler(tbTitle_TextChanged);
            // The link controls return to their add state: the add grid is shown, the delete
            // button is hidden, and the link box is disabled and empty.
            gridAddLink.Visibility = Visibility.Visible;
            buttonDelLink.Visibility = Visibility.Collapsed;
            tbLink.IsEnabled = false;
            tbLink.Text = "";

            bIsLogoInserted = false;
            bIsMediaNameInserted = false;
            bIsMediaDateInserted = false;

            // The title and body font, color and spacing fields are reloaded from window.setting,
            // dropping values left over from the previous article. The paragraph timer and
            // MakeArticle read these fields.
            nExtentedArticleTitleDefaultFontSize = window.setting.nExtentedArticleTitleDefaultFontSize;
            strExtentedArticleTitleDefaultFontName = window.setting.strExtentedArticleTitleDefaultFontName;
            colExtentedArticleTitleDefaultFontColor = window.setting.colExtentedArticleTitleDefaultFontColor;

            nExtentedArticleContentsDefaultFontSize = window.setting.nExtentedArticleContentsDefaultFontSize;
            strExtentedArticleContentsDefaultFontName = window.setting.strExtentedArticleContentsDefaultFontName;
            colExtentedArticleContentsDefaultFontColor = window.setting.colExtentedArticleContentsDefaultFontColor;

            nExtentedArticleContentsDefaultLineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace;
            nExtentedArticleContentsDefaultParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace;

            // The extra media are removed from both the list and its panel, and ExMediaCountString
            // is raised so bound count text refreshes.
            cbeMediaNameEx.EditValue = "";
            ListExMedia.Clear();
            panelExMediaList.Children.Clear();
            OnPropertyChanged("ExMediaCountString");
        }

        /// <summary>
        /// Registers CustomUriProvider when the editor offers a URI provider service. It then sets
        /// the font toolbar to the default body font, size and color from settings.
        /// </summary>
        private void richEdit_DocumentLoaded(object sender, EventArgs e)
        {
            IUriProviderService provider = this.richEdit.GetService<IUriProviderService>();
            if (provider != null)
            {
                provider.RegisterProvider(new CustomUriProvider());
            }

            cbFont.Text = window.setting.strExtentedArticleContentsDefaultFontName;
            cbFontSize.Text = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();
            // Settings keep a System.Drawing.Color, and the WPF color editor needs a media color,
            // so the four channels are copied as ARGB; A=255, R=0, G=0, B=0 gives opaque black.
            System.Drawing.Color c = window.setting.colExtentedArticleContentsDefaultFontColor;
            ceFontColors.Color = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Runs once per start, because it stops its own timer. It removes leading empty paragraphs
        /// and copies the first line of the first paragraph into tbTitle.
        /// </summary>
        private void TitleTBChangeTimer_Tick(object sender, EventArgs e)
        {
            if (richEdit == null)
                return;

            TitleTBChangeTimer.Stop();

            try
            {
                string strTitle = "";
                // A first paragraph shorter than 2 holds nothing but its paragraph mark. It is
                // deleted and the new first paragraph is checked, three times in all, so at most
                // three leading empty paragraphs go per tick.
                DevExpress.XtraRichEdit.API.Native.DocumentRange r = richEdit.Document.Paragraphs[0].Range;
                if (r.Length < 2)
                {
                    richEdit.Document.Delete(r);
                    r = richEdit.Document.Paragraphs[0].Range;
                }
                if (r.Length < 2)
                {
                    richEdit.Document.Delete(r);
                    r = richEdit.Document.Paragraphs[0].Range;
                }
                if (r.Length < 2)
                {
                    richEdit.Document.Delete(r);
                    r = richEdit.Document.Paragraphs[0].Range;
                }

                // Only a first paragraph longer than two characters updates the title; a length of
                // exactly 2 leaves tbTitle as it is.
                if (r.Length > 2)
                {
                    string strDocText = richEdit.Document.GetText(r);
                    // Carriage returns are dropped and the text is split on line feeds without
                    // empty pieces, so "\r\nHeadline\r\n" gives the title "Headline".
                    string[] text = strDocText.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    if (text.Length > 0)
                    {
                        strTitle = text[0];
                    }

                    // The handler is detached so writing tbTitle does not feed back into the
                    // document.
                    tbTitle.TextChanged -= new TextChangedEventHandler(tbTitle_TextChanged);
                    tbTitle.Text = strTitle;
                    tbTitle.TextChanged += new TextChangedEventHandler(tbTitle_TextChanged);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs on each edit once bInit is set, unless textChanging marks a change made by code. It
        /// pushes back the paragraph timer, schedules a preview refresh, rebuilds the image list
        /// and syncs tbTitle with the first paragraph.
        /// </summary>
        private void richEdit_ContentChanged(object sender, EventArgs e)
        {
            if (bInit == false || textChanging == true)
            {
                return;
            }

            try
            {
                if (richEdit.Document.Paragraphs.Count > 0)
                {
                    if (RichEditParagraphChangeTimer != null)
                    {
                        // Stopping before Start restarts the interval, so steady typing keeps
                        // delaying the restyling tick until edits pause.
                        if (RichEditParagraphChangeTimer.IsEnabled)
                        {
                            RichEditParagraphChangeTimer.Stop();
                        }
                        RichEditParagraphChangeTimer.Start();
                    }

                    PreviewRefreshTimerStart();
                }

                // A new list is bound each time, so lvImageList shows the images the document
                // holds now.
                List<DevExpress.XtraRichEdit.API.Native.DocumentImage> imageCollection = new List<DevExpress.XtraRichEdit.API.Native.DocumentImage>();
                foreach (DevExpress.XtraRichEdit.API.Native.DocumentImage image in richEdit.Document.Images)
                {
                    imageCollection.Add(image);
                }
                lvImageList.ItemsSource = imageCollection;

                // The title is the first paragraph minus its last character, the paragraph mark; a
                // range of length 9 yields its first 8 characters.
                DevExpress.XtraRichEdit.API.Native.Paragraph Paragraph = richEdit.Document.Paragraphs[0];
                int subLength = Paragraph.Range.Length - 1;
                int startPosition = Paragraph.Range.Start;
                DevExpress.XtraRichEdit.API.Native.DocumentRange newRange = richEdit.Document.CreateRange(Paragraph.Range.Start, subLength);
                string strTitle = richEdit.Document.GetText(newRange);
                string Title = tbTitle.Text;
                // Both sides are trimmed before comparing, so tbTitle is only written when the
                // text really differs.
                if (strTitle.Trim() != Title.Trim())
                {
                    tbTitle.Text = strTitle.Trim();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Restyles the whole document, but only when the paragraph count differs from
        /// ParagraphCountOld, so edits inside one paragraph trigger nothing; it also skips while
        /// ApplyKeywordProcessing is set. The first paragraph gets the title style and the rest the
        /// body style. Then each space-separated keyword from strKeywords is highlighted outside
        /// the title.
        /// </summary>
        private void RichEditParagraphChangeTimer_Tick(object sender, EventArgs e)
        {
            if (richEdit == null)
                return;
            if (ApplyKeywordProcessing == true)
            {
                return;
            }

            try
            {
                if (ParagraphCountOld != richEdit.Document.Paragraphs.Count)
                {
                    // The count is stored before restyling, so a later tick repeats the work only
                    // if the number of paragraphs changes again.
                    ParagraphCountOld = richEdit.Document.Paragraphs.Count;

                    // The wait cursor is cleared after the inner try, so it is reset even when
                    // restyling throws.
                    System.Windows.Input.Mouse.OverrideCursor = WpfCursors.Wait;
                    try
                    {
                        ParagraphCollection paragraphs = richEdit.Document.Paragraphs;

                        int i = 0;
                        foreach (Paragraph Paragraph in paragraphs)
                        {
                            DocumentRange p = Paragraph.Range;
                            CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(p);

                            if (i == 0)
                            {
                                cp.Bold = true;
                                cp.FontName = strExtentedArticleTitleDefaultFontName;
                                // With HideTitle set, the title stays in the document as 1 pt
                                // white text; otherwise it takes the title size and color.
                                if (HideTitle)
                                {
                                    cp.FontSize = 1.0f;
                                    cp.ForeColor = System.Drawing.Color.White;
                                }
                                else
                                {
                                    cp.FontSize = nExtentedArticleTitleDefaultFontSize;
                                    cp.ForeColor = colExtentedArticleTitleDefaultFontColor;
                                }
                            }
                            else
                            {
                                cp.Bold = false;
                                cp.FontSize = nExtentedArticleContentsDefaultFontSize;
                                cp.FontName = strExtentedArticleContentsDefaultFontName;
                                cp.ForeColor = colExtentedArticleContentsDefaultFontColor;
                            }
                            richEdit.Document.EndUpdateCharacters(cp);

                            if (i == 0)
                            {
                                Paragraph.SpacingBefore = 0;
                                Paragraph.SpacingAfter = 10;
                                Paragraph.Alignment = ParagraphAlignment.Left;
                                Paragraph.LineSpacingType = ParagraphLineSpacing.Single;
                            }
                            else
                            {
                                // A body paragraph that holds an image keeps its own spacing, so
                                // the exact line spacing meant for text is not applied to a line
                                // with a picture.
                                bool bHasImage = false;
                                foreach (DevExpress.XtraRichEdit.API.Native.DocumentImage image in richEdit.Document.Images)
                                {
                                    // An image belongs to a paragraph when its start lies in
                                    // [paragraph start, paragraph end); a paragraph spanning 20 to
                                    // 35 claims an image at 20 but not one at 35.
                                    if (Paragraph.Range.Start <= image.Range.Start &&
                                        Paragraph.Range.End > image.Range.Start)
                                    {
                                        bHasImage = true;
                                        break;
                                    }
                                }

                                if (bHasImage == false)
                                {
                                    Paragraph.SpacingBefore = 0;
                                    Paragraph.SpacingAfter = nExtentedArticleContentsDefaultParagraphSpace;
                                    Paragraph.Alignment = ParagraphAlignment.Left;
                                    Paragraph.LineSpacingType = ParagraphLineSpacing.Exactly;
                                    Paragraph.LineSpacing = nExtentedArticleContentsDefaultLineSpace;
                                }
                            }

                            i++;
                        }

                        // Splitting on spaces with empty entries dropped turns "tax  rate" into
                        // "tax" and "rate". Each is searched with SearchOptions.None.
                        string[] keywords = strKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string keyword in keywords)
                        {
                            DocumentRange[] searchRanges = richEdit.Document.FindAll(keyword, SearchOptions.None);
                            foreach (DocumentRange searchRange in searchRanges)
                            {
                                // A match with either end inside the title paragraph is skipped,
                                // so the title keeps its format. Other matches become bold in the
                                // online highlight color, with a single underline when that
                                // setting is on.
                                if (richEdit.Document.Paragraphs[0].Range.Contains(searchRange.Start) == false &&
                                    richEdit.Document.Paragraphs[0].Range.Contains(searchRange.End) == false)
                                {
                                    CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(searchRange);
                                    if (window.setting.bOnlineHighlightUnderlineEnable == true)
                                    {
                                        cp.Underline = UnderlineType.Single;
                                    }
                                    cp.ForeColor = window.setting.HighlightOnlineTextColor;
                                    cp.Bold = true;
                                    richEdit.Document.EndUpdateCharacters(cp);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// Cancels the window: it stops all three timers so none fires on a closing window, and
        /// sets DialogResult false so ShowDialog returns false. If setting DialogResult throws, as
        /// WPF does for a window not opened with ShowDialog, the catch still closes the window.
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                if (RichEditParagraphChangeTimer != null)
                    RichEditParagraphChangeTimer.Stop();
                if (TitleTBChangeTimer != null)
                    TitleTBChangeTimer.Stop();
                if (PreviewRefreshTimer != null)
                    PreviewRefreshTimer.Stop();
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                this.Close();
            }
        }

        private void buttonAddToScrapList_Click(object sender, RoutedEventArgs e)
        {
            // With AddToScrapListOnly true, MakeArticle files the article in the scrap list and
            // resets the window for the next one instead of closing it.
            AddToScrapListOnly = true;
            MakeArticle();
        }

        private void buttonAddToScrapPage_Click(object sender, RoutedEventArgs e)
        {
            // With the flag false, MakeArticle places the image on a scrap page and closes the
            // window with a true result.
            AddToScrapListOnly = false;
            MakeArticle();
        }

        /// <summary>
        /// Makes the article from the editor. Its HTML (the media and date header over the
        /// document, as the preview shows it) goes into the article's .eaz as data.html, where this
        /// window and the image maker read it back, and is rendered to the article image. A new
        /// article goes to the scrap list, and the window is emptied for the next one, or onto a
        /// page; an article opened from a page is updated and its placements are replaced.
        /// </summary>
        private void MakeArticle()
        {
            // Guards against re-entry: a second click while an article is being made is ignored.
            if (IsMakeArticleProcessing || richEdit == null)
                return;

            // Only the first non-empty line of tbTitle becomes the title. A blank title shows a
            // message and returns before any flag, timer or cursor changes.
            string[] titles = tbTitle.Text.Trim().Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (titles.Length == 0)
            {
                CustomMessageBox.Show("제목을 입력해주세요.", Default.MESSAGEBOX_HEADER);
                return;
            }

            // The preview timer is stopped so no preview render runs while files are written. The
            // flag and cursor are reset in finally, including on the early return after a failed
            // image.
            IsMakeArticleProcessing = true;
            PreviewRefreshTimer.Stop();
            Mouse.OverrideCursor = WpfCursors.Wait;
            try
            {
                // Premium articles take their media from the combo, where null gives ""; other
                // articles take the typed name.
                string strMedia = tbMediaName.Text.Trim();
                if (bisPremium)
                    strMedia = cbeMediaName.EditValue == null ? "" : cbeMediaName.EditValue.ToString();
                // Without a picked date the current date is used. The time joins the hour and
                // minute editor values, so "9" and "05" give "9:05".
                DateTime dt = dpPubDate.SelectedDate.HasValue ? dpPubDate.SelectedDate.Value : DateTime.Now;
                string strTime = cbPubHour.EditValue + ":" + cbPubMinute.EditValue;

                // In edit mode 1 with fennevelArticle set, its parent article is updated in place.
                // Otherwise a new user-made article is created from the date as yyyyMMdd and the
                // media name.
                Article article = fennevelArticle != null && nEditMode == 1 ? fennevelArticle.ParentArticle : new Article(window.si, window, ArticleMode.UserMakeArticle, dt.ToString("yyyyMMdd"), strMedia);
                article.strTitle = titles[0].Trim();
                article.strMediaData = strMedia;
                article.strMediaDate = dt.ToString("yyyy-MM-dd");
                article.strOnlineArticleDateTime = article.strMediaDate + " " + strTime;
                article.bPrintTime = cbTimePrint.IsChecked == true;
                // A copy is stored so that later changes to ListExMedia, such as ResetData
                // clearing it, leave the saved article's list intact.
                article.listExMediaOnlineArticle = new List<string>(ListExMedia);
                article.strSearchResultKeywords = tbKeywords.Text.Trim();
                article.strUserMakeArticleLinkURL = tbLink.Text.Trim();
                // The plain text of the whole document becomes the contents, and the current
                // format fields are stored on the article with it.
                article.strContents = richEdit.Document.Text;
                article.nExtentedArticleTitleDefaultFontSize = nExtentedArticleTitleDefaultFontSize;
                article.strExtentedArticleTitleDefaultFontName = strExtentedArticleTitleDefaultFontName;
                article.colExtentedArticleTitleDefaultFontColor = colExtentedArticleTitleDefaultFontColor;
                article.nExtentedArticleContentsDefaultFontSize = nExtentedArticleContentsDefaultFontSize;
                article.strExtentedArticleContentsDefaultFontName = strExtentedArticleContentsDefaultFontName;
                article.colExtentedArticleContentsDefaultFontColor = colExtentedArticleContentsDefaultFontColor;
                article.nExtentedArticleContentsDefaultParagraphLineSpace = nExtentedArticleContentsDefaultLineSpace;
                if (article.nArticleMode == ArticleMode.OnlineArticle)
                    article.UserEditedOnlineArticle = true;

                // The HTML is built first and then saved and rendered. An empty path means neither
                // the direct conversion nor the image maker window produced an image.
                string strImagePath = SaveArticleFiles(article, MakeArticleHtml(strMedia, article.strMediaDate, strTime));
                if (strImagePath == "")
                {
                    CustomMessageBox.Show("기사 이미지를 만들지 못하였습니다.", Default.MESSAGEBOX_HEADER);
                    return;
                }

                // Edit mode 1 replaces the article's image on its page. List-only mode records the
                // image path and marks the article scrapped. Otherwise the image is added to a
                // page under AefGUID. In both page cases the autosplit checkbox is passed along.
                bool autosplit = cbArticleAutoCut.IsChecked == true;
                if (nEditMode == 1)
                    ScrapPageUtil.EditExtendedArticleImageOnScrapPage(strImagePath, fennevelArticle, autosplit);
                else if (AddToScrapListOnly)
                {
                    article.strArticleImageLocalPath = strImagePath;
                    article.bIsScrapped = true;
                }
                else
                    ScrapPageUtil.AddExtendedArticleImageOnScrapPage(strImagePath, article, autosplit, AefGUID);

                // bSaveOK is set before the window resets or closes, so it records the success
                // either way.
                bSaveOK = true;
                if (AddToScrapListOnly)
                    ResetData();
                else
                {
                    Mouse.OverrideCursor = null;
                    CloseWindowOK();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                IsMakeArticleProcessing = false;
            }
        }

        /// <summary>
        /// Accepts the window: it stops the paragraph and title timers and sets DialogResult true,
        /// so ShowDialog returns true.
        /// </summary>
        private void CloseWindowOK()
        {
            if (RichEditParagraphChangeTimer != null)
                RichEditParagraphChangeTimer.Stop();
            if (TitleTBChangeTimer != null)
                TitleTBChangeTimer.Stop();
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Writes the article's HTML as data.html into &lt;serial&gt;.eaz in the scrap folder and renders it to
        /// the next free &lt;serial&gt;_N.jpg there; returns the image path, or "" when no image came out.
        /// </summary>
        private string SaveArticleFiles(Article article, string html)
        {
            // Each serial gets its own folder under the temp path; CreateDirectory does nothing if
            // the folder exists.
            string temppath = window.li.strTempPath + Path.DirectorySeparatorChar + article.strSerial;
            Directory.CreateDirectory(temppath);
            // The window opens data.rtf before the .eaz; an older one would hide this edit.
            File.Delete(temppath + Path.DirectorySeparatorChar + "data.rtf");
            string htmlfile = temppath + Path.DirectorySeparatorChar + "data.html";
            // WriteAllText replaces any earlier data.html for this serial.
            File.WriteAllText(htmlfile, html);

            string eazpath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + ".eaz";
            // The archive holds only data.html, at its root because the directory path is empty,
            // and it is saved with a password. The .eaz path is then recorded on the article.
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                zip.Password = "ARCHIVE_PASSWORD_PLACEHOLDER";
                zip.AddFile(htmlfile, "");
                zip.Save(eazpath);
            }
            article.strUserArticleEAZFilePath = eazpath;

            // The first unused index wins: if _0.jpg and _1.jpg exist, the loop checks _0 and _1,
            // then stops at _2.jpg.
            int fileidx = 0;
            string outpath;
            do
            {
                outpath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + "_" + fileidx + ".jpg";
                fileidx++;
            } while (File.Exists(outpath));
            if (ImageTools.HtmlFileToImageFile(htmlfile, outpath, "jpg", 1.0f, 0))
                return outpath;

            // As the page editor does, the image maker window renders the .eaz when the direct
            // conversion fails; it records the image on the article, which keeps its old one here.
            string strOldImagePath = article.strArticleImageLocalPath;
            // In edit mode 1 with fennevelArticle set, the window renders that article; otherwise
            // it renders the new article as .jpg. It is placed manually at Left 0, Top 5000 and
            // shown modally, so the code waits until it finishes.
            ExtendedArticleImageMakeWindow w = fennevelArticle != null && nEditMode == 1 ? new ExtendedArticleImageMakeWindow(window, fennevelArticle) : new ExtendedArticleImageMakeWindow(window, article, ".jpg");
            w.WindowStartupLocation = WindowStartupLocation.Manual;
            w.Left = 0;
            w.Top = 5000;
            w.ShowDialog();
            // Success shows as a changed image path; an unchanged path returns "". The old path is
            // put back so that MakeArticle decides where the new image is recorded.
            outpath = article.strArticleImageLocalPath == strOldImagePath ? "" : article.strArticleImageLocalPath;
            article.strArticleImageLocalPath = strOldImagePath;
            return outpath;
        }

        /// <summary>
        /// The document's HTML with the header the preview shows: the media names or logos, the
        /// date (and time when it is printed) and a thin spacer, the three paragraphs this window
        /// drops again when it opens the article.
        /// </summary>
        private string MakeArticleHtml(string strMedia, string strDate, string strTime)
        {
            // The main media comes first when not empty, then the extra media in order, joined by
            // spaces; "A" with "B" and "C" gives "A B C".
            List<string> listMedia = new List<string>();
            if (strMedia != "")
                listMedia.Add(strMedia);
            listMedia.AddRange(ListExMedia);

            string bodystring = "";
            foreach (string strName in listMedia)
            {
                // A name that has a logo file becomes a 74 by 26 img tag; a name without one is
                // written as plain text.
                string strLogoPath = window.exlogoinfo.GetMediaLogoFilePath(ArticleMode.UserMakeArticle, strName);
                if (bodystring != "")
                    bodystring += " ";
                if (strLogoPath != "")
                    bodystring += @"<img id=""logoimage"" src=""" + strLogoPath + @""" width=""74"" height=""26"" alt="""" style=""border-width:0px;"" />";
                else
                    bodystring += strName;
            }

            // The date color is written as six hex digits without alpha; R=255, G=0, B=16 gives
            // "#FF0010". The time is appended only when cbTimePrint is checked.
            System.Drawing.Color cc = window.setting.colExtentedArticleDateDefaultFontColor;
            string strDateTime = cbTimePrint.IsChecked == true ? strDate + " " + strTime : strDate;

            // EmbedImages keeps the document's pictures inside the HTML, so data.html renders
            // without separate image files.
            DevExpress.XtraRichEdit.Export.HtmlDocumentExporterOptions options = new DevExpress.XtraRichEdit.Export.HtmlDocumentExporterOptions();
            options.EmbedImages = true;
            string html = richEdit.Document.GetHtmlText(((SubDocument)richEdit.Document).Range, (IUriProvider)null, options);
            // The style rules, including the 590px body width, are inserted right after the
            // exporter's opening style tag. If that exact tag is not in the output, Replace
            // changes nothing and the rules are not added.
            html = html.Replace(@"<style type=""text/css"">", @"<style type=""text/css"">
body{width:590px}
.cs95E872D0{text-align:left;text-indent:0pt;margin:0pt 0pt 0pt 0pt}
.cs9974A64D{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:15pt;font-weight:bold;font-style:normal;}
.cs1157FFE2{text-align:right;text-indent:0pt;margin:0pt 0pt 0pt 0pt}
.cs42333351{color:#" + string.Format("{0:X2}{1:X2}{2:X2}", cc.R, cc.G, cc.B) + ";background-color:transparent;font-family:" + window.setting.strExtentedArticleDateDefaultFontName + ";font-size:" + window.setting.nExtentedArticleDateDefaultFontSize + @"pt;font-weight:normal;font-style:normal;}
.cs4F3668CB{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:2pt;font-weight:normal;font-style:normal;}");
            // The header goes directly after the exact "<body>" tag: the media line left-aligned,
            // the date right-aligned, then a 2pt spacer. As with the style tag, a differently
            // written body tag leaves the HTML without the header.
            return html.Replace(@"<body>", @"<body>
<h1 class=""cs95E872D0"">
<span class=""cs9974A64D"">" + bodystring + @"</span></h1>
<h1 class=""cs1157FFE2"">
<span class=""cs42333351"">" + strDateTime + @"</span></h1>
<h1 class=""cs1157FFE2"">
<span class=""cs4F3668CB"">&nbsp;</span></h1>");
        }
    }
}
