/*
 * Handles the default-format panel, mirrors the caret's font into the toolbar, and builds a
 * rendered preview image of the article. The format panel writes title, date and contents font
 * settings into the shared window.setting object, and can also copy them into this window's own
 * fields before calling ApplyDefaultFont. A preview refresh adds media names or logos and the
 * publish date to the editor's exported HTML and writes it to a temp file. That file is rendered
 * either synchronously by PreviewImageMake or asynchronously by HtmlCapture, whose callback
 * hc_HtmlPreviewImageCapture shows the image. When auto-cut is checked, both render paths overlay
 * red page-break lines and page numbers sized from the current scrap page's proportions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


using DevExpress.Xpf.RichEdit;
using ComboBox = System.Windows.Controls.ComboBox;
using UtilResources = TelriTix.Properties;
using DevExpress.XtraRichEdit.API.Native;
using Base = TelriTix;

namespace TelriTix
{
    /// <summary>
    /// ExtendedArticleEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExtendedArticleEditWindow : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        #region [Method]: Default Font Setting

        /// <summary>
        /// Saves the panel's values into window.setting in order: name, size and colour for title,
        /// date and contents, then line and paragraph spacing. An empty font selection falls back
        /// to the named default font. It asks whether to push the values into the open document
        /// only after saving.
        /// </summary>
        private void btnDefaultFontSetApply_Click(object sender, RoutedEventArgs e) // 기본서식값 설정 적용
        {
            // Logs the action first, so the entry is written before any setting changes.
            Log4NetUtil.ActionLogWriteToFile("E-024-B-0019");

            DefaultFontSetGrid.Visibility = Visibility.Collapsed; // 숨김
            DefaultFontSetGridEx.Visibility = Visibility.Collapsed; // 숨김

            // 이값들은 본문에 적용되는 값으로...
            if (cbFontTitle.SelectedItem != null) { window.setting.strExtentedArticleTitleDefaultFontName = (string)cbFontTitle.SelectedItem; }
            else { window.setting.strExtentedArticleTitleDefaultFontName = "맑은 고딕"; }
            // With no size selected, the saved size is kept.
            if (cbFontTitleSize.SelectedItem != null) { window.setting.nExtentedArticleTitleDefaultFontSize = (int)cbFontTitleSize.SelectedItem; }
            // The colour editor gives a WPF colour, so it is copied channel by channel, alpha
            // included, into the GDI+ colour type the settings store.
            System.Windows.Media.Color colorFontTitle = ceFontTitleColors.Color;
            window.setting.colExtentedArticleTitleDefaultFontColor = System.Drawing.Color.FromArgb(colorFontTitle.A, colorFontTitle.R, colorFontTitle.G, colorFontTitle.B);

            if (cbFontDate.SelectedItem != null) { window.setting.strExtentedArticleDateDefaultFontName = (string)cbFontDate.SelectedItem; }
            else { window.setting.strExtentedArticleDateDefaultFontName = "맑은 고딕"; }
            if (cbFontDateSize.SelectedItem != null) { window.setting.nExtentedArticleDateDefaultFontSize = (int)cbFontDateSize.SelectedItem; }
            System.Windows.Media.Color colorFontDate = ceFontDateColors.Color;
            window.setting.colExtentedArticleDateDefaultFontColor = System.Drawing.Color.FromArgb(colorFontDate.A, colorFontDate.R, colorFontDate.G, colorFontDate.B);

            if (cbFontContents.SelectedItem != null) { window.setting.strExtentedArticleContentsDefaultFontName = (string)cbFontContents.SelectedItem; }
            else { window.setting.strExtentedArticleContentsDefaultFontName = "맑은 고딕"; }
            if (cbFontContentsSize.SelectedItem != null) { window.setting.nExtentedArticleContentsDefaultFontSize = (int)cbFontContentsSize.SelectedItem; }
            System.Windows.Media.Color colorFontContents = ceFontContentsColors.Color;
            window.setting.colExtentedArticleContentsDefaultFontColor = System.Drawing.Color.FromArgb(colorFontContents.A, colorFontContents.R, colorFontContents.G, colorFontContents.B);

            // TryParse always overwrites nValue, so 18 is never used. A parsed value from 1 to 99
            // is saved. Blank text, non-numbers, 0 or 100 and above keep the saved line space, and
            // nValue takes that saved value for the check below.
            int nValue = 18;
            if (int.TryParse(tbContentsParagraphLineSpace.Text.Trim(), out nValue))
            {
                if (nValue > 0 && nValue < 100)
                {
                    window.setting.nExtentedArticleContentsDefaultLineSpace = nValue;
                }
                else
                {
                    nValue = window.setting.nExtentedArticleContentsDefaultLineSpace;
                }
            }
            else
            {
                nValue = window.setting.nExtentedArticleContentsDefaultLineSpace;
            }

            // 줄간격이 폰트크기 보다 작으면 
            if (nValue < window.setting.nExtentedArticleContentsDefaultFontSize)
            {
                // The line space is raised to font size plus 5 and saved, even when the typed
                // value was in range. Example: contents size 20 with a typed 12 gives 25.
                nValue = window.setting.nExtentedArticleContentsDefaultFontSize + 5;
                window.setting.nExtentedArticleContentsDefaultLineSpace = nValue;
            }
            // Writes the stored value back into the box, so a rejected or raised entry is replaced
            // on screen.
            tbContentsParagraphLineSpace.Text = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();

            // Paragraph spacing has the same 1 to 99 range but no check against the font size;
            // invalid input leaves the saved value in place.
            int nValue2 = 8;
            if (int.TryParse(tbContentsParagraphSpace.Text.Trim(), out nValue2))
            {
                if (nValue2 > 0 && nValue2 < 100)
                {
                    window.setting.nExtentedArticleContentsDefaultParagraphSpace = nValue2;
                }
            }

            tbContentsParagraphSpace.Text = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

            // On Yes, only the title and contents values and the two spacings are copied into this
            // window's fields. The date values stay in window.setting alone, which is where the
            // preview reads them.
            if (CustomMessageBox.Show("현재 본문에 바로 적용하시겠습니까?", UtilResources.Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
            {
                nExtentedArticleTitleDefaultFontSize = window.setting.nExtentedArticleTitleDefaultFontSize;
                strExtentedArticleTitleDefaultFontName = window.setting.strExtentedArticleTitleDefaultFontName;
                colExtentedArticleTitleDefaultFontColor = window.setting.colExtentedArticleTitleDefaultFontColor;

                nExtentedArticleContentsDefaultFontSize = window.setting.nExtentedArticleContentsDefaultFontSize;
                strExtentedArticleContentsDefaultFontName = window.setting.strExtentedArticleContentsDefaultFontName;
                colExtentedArticleContentsDefaultFontColor = window.setting.colExtentedArticleContentsDefaultFontColor;

                nExtentedArticleContentsDefaultLineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace;
                nExtentedArticleContentsDefaultParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace;

                // Called last, after all eight window fields hold the new values.
                ApplyDefaultFont();
            }
        }

        /// <summary>
        /// Restores the font controls from window.setting by setting their Text and colours, then
        /// hides both panels. The two spacing boxes are not reset here.
        /// </summary>
        private void btnDefaultFontSetCancel_Click(object sender, RoutedEventArgs e) // 기본서식값 설정 취소
        {
            cbFontTitleSize.Text = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();
            cbFontTitle.Text = window.setting.strExtentedArticleTitleDefaultFontName;
            System.Drawing.Color colorFontTitle = window.setting.colExtentedArticleTitleDefaultFontColor;
            ceFontTitleColors.Color = System.Windows.Media.Color.FromArgb(colorFontTitle.A, colorFontTitle.R, colorFontTitle.G, colorFontTitle.B);

            cbFontDateSize.Text = window.setting.nExtentedArticleDateDefaultFontSize.ToString();
            cbFontDate.Text = window.setting.strExtentedArticleDateDefaultFontName;
            System.Drawing.Color colorFontDate = window.setting.colExtentedArticleDateDefaultFontColor;
            ceFontDateColors.Color = System.Windows.Media.Color.FromArgb(colorFontDate.A, colorFontDate.R, colorFontDate.G, colorFontDate.B);

            cbFontContentsSize.Text = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();
            cbFontContents.Text = window.setting.strExtentedArticleContentsDefaultFontName;
            System.Drawing.Color colorFontContents = window.setting.colExtentedArticleContentsDefaultFontColor;
            ceFontContentsColors.Color = System.Windows.Media.Color.FromArgb(colorFontContents.A, colorFontContents.R, colorFontContents.G, colorFontContents.B);

            DefaultFontSetGrid.Visibility = Visibility.Collapsed;
            DefaultFontSetGridEx.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows both panels. The controls keep whatever they held when last hidden, so after Apply
        /// they show the applied values.
        /// </summary>
        private void btnDefaultFontSet_Click(object sender, RoutedEventArgs e)
        {
            DefaultFontSetGrid.Visibility = System.Windows.Visibility.Visible;
            DefaultFontSetGridEx.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region [Method]:
        /// <summary>
        /// Copies the font name, size and colour at the selection or caret into the toolbar
        /// controls. The three change handlers are detached first so that setting these controls
        /// does not fire them and write formatting back into the document. Because the catch does
        /// not rethrow, the handlers are reattached on both paths.
        /// </summary>
        public void GetFontData()
        {
            cbFont.SelectionChanged -= this.cbFont_SelectionChanged;
            cbFontSize.SelectionChanged -= this.cbFontSize_SelectionChanged;
            ceFontColors.ColorChanged -= this.ceFontColors_ColorChanged;

            try
            {
                DocumentRange selectionRange = this.richEdit.Document.Selection;
                // With an empty selection, a one-character range starting at the caret is read, so
                // the toolbar shows the character after the caret.
                if (selectionRange.Length == 0)
                {
                    selectionRange = richEdit.Document.CreateRange(richEdit.Document.CaretPosition, 1);
                }
                // The properties object from BeginUpdateCharacters is handed back to
                // EndUpdateCharacters once all three values have been read.
                CharacterProperties characterProperties = this.richEdit.Document.BeginUpdateCharacters(selectionRange);
                cbFont.Text = characterProperties.FontName;
                // Size and colour are nullable and have no value when the range mixes formats;
                // then the size box is blanked and the colour shows white. A size of 10.5 is shown
                // as "10" because of the int cast.
                if (characterProperties.FontSize.HasValue)
                {
                    cbFontSize.Text = ((int)(characterProperties.FontSize.Value)).ToString();
                }
                else
                {
                    cbFontSize.Text = "";
                }
                if (characterProperties.ForeColor.HasValue)
                {
                    var foreColor = characterProperties.ForeColor.Value;
                    ceFontColors.Color = System.Windows.Media.Color.FromArgb(foreColor.A, foreColor.R, foreColor.G, foreColor.B);
                }
                else
                {
                    ceFontColors.Color = System.Windows.Media.Colors.White;
                }

                this.richEdit.Document.EndUpdateCharacters(characterProperties);
            }
            catch (Exception ex)
            {
                // On any failure all three controls are cleared, and the message goes only to the
                // trace output.
                cbFontSize.Text = "";
                cbFont.Text = "";
                ceFontColors.Color = System.Windows.Media.Colors.White;
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            cbFont.SelectionChanged += this.cbFont_SelectionChanged;
            cbFontSize.SelectionChanged += this.cbFontSize_SelectionChanged;
            ceFontColors.ColorChanged += this.ceFontColors_ColorChanged;
        }
        #endregion

        #region [Event]: RichEdit
        /// <summary>
        /// Key and mouse-up events refresh the toolbar after the caret or selection has moved.
        /// </summary>
        private void richEdit_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            GetFontData();
        }
        private void richEdit_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetFontData();
        }
        private void richEdit_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetFontData();
        }
        #endregion

        #region [Event]: Preview
        /// <summary>
        /// A preview column width of 0 means the preview is closed. Opening widens the window by
        /// 329, the column's width, and raises MinWidth. Closing undoes both and stops the timer.
        /// </summary>
        private void btnPreviewOpenClose_Click(object sender, RoutedEventArgs e)
        {
            if (columnMainGrid.Width == new GridLength(0))
            {
                Log4NetUtil.ActionLogWriteToFile("E-022-B-0003");

                this.Width = this.Width + 329;
                this.MinWidth = 975;

                columnMainGrid.Width = new GridLength(329);
                btnPreviewOpenClose.Content = "미리보기 닫기 ◀";

                // A running timer is stopped before PreviewRefreshTimerStart is called.
                if (PreviewRefreshTimer.IsEnabled) PreviewRefreshTimer.Stop();

                PreviewRefreshTimerStart();
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-022-B-0024");
                this.MinWidth = 646;
                this.Width = this.Width - 329;

                columnMainGrid.Width = new GridLength(0);
                btnPreviewOpenClose.Content = "미리보기 열기 ▶";

                if (PreviewRefreshTimer != null)
                {
                    PreviewRefreshTimer.Stop();
                }

                // Clears the busy overlay so it does not stay set while the preview is hidden.
                busyWaitPreview.IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a preview page from the editor content plus a media and date header, writes it to
        /// a temp HTML file and starts rendering. The busy state it sets is cleared by whichever
        /// render path finishes.
        /// </summary>
        private void btnRefreshPreView_Click(object sender, RoutedEventArgs e)
        {
            string media_str = "";
            string date_str = "";

            // Premium mode reads the media name from the combo's EditValue, with null treated as
            // empty; otherwise it reads the plain text box.
            if (bisPremium)
            {
                if (cbeMediaName.EditValue == null)
                {
                    media_str = "";
                }
                else
                {
                    media_str = cbeMediaName.EditValue.ToString();
                }
            }
            else
            {
                media_str = tbMediaName.Text;
            }

            #region >> 로고경로찾기.

            // Collects, in order, the main media followed by each entry of ListExMedia. Each entry
            // is a logo file path when one is found, otherwise the media name itself.
            List<string> listExtMediaEx = new List<string>();

            if (media_str != "")
            {
                window.MediaData.GetMediaCodeByMediaName(media_str);
                string media_logo_file_path = "";

                media_logo_file_path = window.exlogoinfo.GetMediaLogoFilePath(Base.ArticleMode.UserMakeArticle, media_str);

                // An empty path means no logo is registered, so the name is kept as text.
                if (media_logo_file_path == "")
                {
                    listExtMediaEx.Add(media_str);
                }
                else
                {
                    listExtMediaEx.Add(media_logo_file_path);
                }
            }

            if (ListExMedia.Count > 0)
            {
                foreach (string exStr in ListExMedia)
                {
                    window.MediaData.GetMediaCodeByMediaName(exStr);
                    string media_logo_file_path = "";

                    media_logo_file_path = window.exlogoinfo.GetMediaLogoFilePath(Base.ArticleMode.UserMakeArticle, exStr);

                    if (media_logo_file_path != "")
                    {
                        listExtMediaEx.Add(media_logo_file_path);
                    }
                    else
                    {
                        listExtMediaEx.Add(exStr);
                    }
                }
            }

            string media_name_final = "";
            int media_count = 0;

            // Joins the entries with single spaces. Example: "A" with logo "c:\l\a.png" and "B"
            // with none gives an img tag, then " B".
            foreach (string strmedia in listExtMediaEx)
            {
                string vmedia = strmedia.ToLower();

                if (media_count > 0)
                {
                    media_name_final += " ";
                }

                // Matching is a substring test on the lowercased text, so any entry containing
                // ".png" or ".jpg" becomes a 74x26 img. The src keeps the entry's original case.
                if (vmedia.IndexOf(".png") > -1 || vmedia.IndexOf(".jpg") > -1)
                {
                    media_name_final += "<img id=\"logoimage\" src=\"" + strmedia + "\" width=\"74\" height=\"26\" alt=\"\" style=\"border-width:0px;\" />";
                }
                else
                {
                    media_name_final += strmedia;
                }

                media_count++;
            }

            #endregion

            // An empty date picker falls back to the current moment; only the yyyy-MM-dd part is
            // shown.
            DateTime article_date = DateTime.Now;

            if (dpPubDate.SelectedDate.HasValue)
            {
                article_date = dpPubDate.SelectedDate.Value;
            }

            date_str = article_date.ToString("yyyy-MM-dd");

            string title_str = "";
            // Keeps only the first non-empty line of the title: CR is removed and the text is
            // split on LF. The title box is overwritten with that line, so a multi-line title is
            // cut to one line on every refresh. Example: "Hello \r\nWorld" becomes "Hello".
            string[] strTitleArr = tbTitle.Text.Trim().Replace("\r", "").Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (strTitleArr.Length > 0)
            {
                title_str = strTitleArr[0];
            }

            tbTitle.Text = title_str.Trim();

            #region  >>제목, 날짜 삽입.
            // Exports the whole document as HTML, with CustomUriProvider passed for the document's
            // resource URIs.
            string htmlstring = richEdit.Document.GetHtmlText(richEdit.Document.Range, new CustomUriProvider());

            var colord = System.Drawing.Color.Black;

            string font_color_date = "000000";
            colord = window.setting.colExtentedArticleDateDefaultFontColor;

            // The date colour becomes six hex digits with alpha dropped. Example: R=255, G=0, B=16
            // gives "FF0010".
            font_color_date = $"{colord.R:X2}{colord.G:X2}{colord.B:X2}";

            string font_name_date = "맑은 고딕";
            font_name_date = window.setting.strExtentedArticleDateDefaultFontName;

            string font_size_date = "10";
            font_size_date = window.setting.nExtentedArticleDateDefaultFontSize.ToString();


            // Replacing the opening style tag puts these rules ahead of the exported ones. The
            // title class is fixed at 15pt bold, the date class takes the saved date font, and the
            // third class is a 2pt spacer. If the exported HTML lacks this exact tag, nothing is
            // inserted.
            string insert_before_string = "<style type=\"text/css\">\r\n" +
                                          "body{width:590px}\r\n" +
                                          ".cs95E872D0{text-align:left;text-indent:0pt;margin:0pt 0pt 0pt 0pt}\r\n" +
                                          ".cs9974A64D{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:15pt;font-weight:bold;font-style:normal;}\r\n" +
                                          ".cs1157FFE2{text-align:right;text-indent:0pt;margin:0pt 0pt 0pt 0pt}\r\n" +
                                          ".cs42333351{color:#" + font_color_date + ";background-color:transparent;font-family:" + font_name_date + ";font-size:" + font_size_date + "pt;font-weight:normal;font-style:normal;}\r\n" +
                                          ".cs4F3668CB{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:2pt;font-weight:normal;font-style:normal;}";
            // string.Replace changes every occurrence of the tag, not just the first.
            htmlstring = htmlstring.Replace("<style type=\"text/css\">", insert_before_string);

            // Right after the body tag, three headings are inserted: media names left-aligned, the
            // date right-aligned, then a tiny spacer line.
            insert_before_string = "<body>\r\n" +
                                   "<h1 class=\"cs95E872D0\">\r\n" +
                                   "<span class=\"cs9974A64D\">" + media_name_final + "</span></h1>\r\n" +
                                   "<h1 class=\"cs1157FFE2\">\r\n" +
                                   "<span class=\"cs42333351\">" + date_str + "</span></h1>\r\n" +
                                   "<h1 class=\"cs1157FFE2\">\r\n" +
                                   "<span class=\"cs4F3668CB\">&nbsp;</span></h1>";
                htmlstring = htmlstring.Replace("<body>", insert_before_string);

            // Adds a trailing non-breaking-space paragraph just before the closing body tag.
            insert_before_string = "<p class=\"cs3A447A38\"><span class=\"cs42333350\">&nbsp;</span></p></body>";
            htmlstring = htmlstring.Replace("</body>", insert_before_string);

            #endregion

            #region >> html파일 생성 후 PreviewImageMake(htmlfilepath) 로 Bitmap.
            // A GUID file name under window.li.strTempPath gives each refresh its own file.
            string output_html_file_path = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".html";
            File.WriteAllText(output_html_file_path, htmlstring);
            // If the file is missing, the preview is cleared and the method returns before the
            // busy state is set, so there is nothing to reset.
            if (File.Exists(output_html_file_path) == false)
            {
                this.PreviewImage.Source = null;
                return;
            }

            // Busy overlay and wait cursor stay on until a render path clears them. On the
            // HtmlCapture path this method returns with them still set, and the capture callback
            // clears them.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            busyWaitPreview.IsBusy = true;

            // When the old-mode flag is off, the synchronous renderer is tried first, and
            // HtmlCapture at 0.25 is used only if it returns false. When the flag is on,
            // HtmlCapture is always used.
            if (window.setting.bEnableOnlineArticleMakeOldMode == false)
            {
                if (PreviewImageMake(output_html_file_path))
                {
                    busyWaitPreview.IsBusy = false;
                    Mouse.OverrideCursor = null;
                }
                else
                {
                    HtmlCapture hc = new HtmlCapture();
                    hc.HtmlImageCapture += new HtmlCapture.HtmlCaptureEvent(hc_HtmlPreviewImageCapture); // 이미지 완료후 이벤트 받음
                    hc.Create("file:///" + output_html_file_path, 0.25);
                }
            }
            else
            {
                HtmlCapture hc = new HtmlCapture();
                hc.HtmlImageCapture += new HtmlCapture.HtmlCaptureEvent(hc_HtmlPreviewImageCapture); // 이미지 완료후 이벤트 받음
                hc.Create("file:///" + output_html_file_path, 0.25);
            }
            #endregion
        }
        #endregion

        #region [Method]:
        /// <summary>
        /// Completion handler for HtmlCapture. A null image clears cur_html_string and the preview.
        /// Otherwise the bitmap is saved as a temp JPEG, loaded back through
        /// BitmapImageFromFileNoCache and shown, and then the page overlays are rebuilt.
        /// </summary>
        void hc_HtmlPreviewImageCapture(object sender, Uri url, System.Drawing.Bitmap image)
        {
            if (image == null)
            {
                cur_html_string = "";
                this.PreviewImage.Source = null;
                busyWaitPreview.IsBusy = false;
                Mouse.OverrideCursor = null;
                return;
            }

            try
            {
                string output_jpg_file_path = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";

                // rszFile and output_jpg_file_path name the same file.
                string rszFile = output_jpg_file_path;

                // Jpeg image quality
                long quality = 80;
                // Get image codec.
                ImageCodecInfo myImageCodecInfo = ImageTools.GetEncoderInfo("image/jpeg");
                // A single encoder parameter sets JPEG quality to 80 on the 0 to 100 scale.
                System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                // Create an EncoderParameters object.
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, quality);
                myEncoderParameters.Param[0] = myEncoderParameter;
                // Save the image.
                image.Save(rszFile, myImageCodecInfo, myEncoderParameters);

                // Only clears the local reference; the bitmap object is not disposed here.
                image = null;

                // All overlay sizes below come from this image's Width and Height.
                BitmapImage target_Image = ImageTools.BitmapImageFromFileNoCache(rszFile);

                this.PreviewImage.Source = target_Image;

                // Both overlay stacks are cleared on every refresh, so old lines and numbers
                // disappear even when auto-cut is unchecked.
                spPreviewImage.Children.Clear();
                spPreviewImagePage.Children.Clear();

                if (cbArticleAutoCut.IsChecked == true)
                {
                    // (page total height - 상하단 여백높이) / (page total width - 좌우 여백넓이) => 페이지 이미지의 높이/넓이 비율
                    double target_ratio = (ScrapPageUtil.CurrentEditPage.nPageSizeHeight - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Height - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Height) / (ScrapPageUtil.CurrentEditPage.nPageSizeWidth - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Width - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Width);

                    //  1 : 가로형 0 : 세로형
                    if (ScrapPageUtil.CurrentEditPage.nRotate == 1)
                    {
                        // nRotate 1 inverts the ratio to usable width over usable height.
                        target_ratio = (ScrapPageUtil.CurrentEditPage.nPageSizeWidth - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Width - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Width) / (ScrapPageUtil.CurrentEditPage.nPageSizeHeight - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Height - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Height);
                    }


                    // Page band height in image units, truncated. Example: width 600 and ratio
                    // 1.458 give 874.
                    int page_height = (int)(target_Image.Width * target_ratio);

                    // The smallest leftover that still counts as its own page: a tenth of the
                    // width, so 60 for a width of 600.
                    int margin_checker = (int)(target_Image.Width * 0.1);


                    // Each pass of this loop marks one full page: a red 2px line at the bottom of
                    // the page band and a centred page number inside it. The loop stops at page 99
                    // at most. If page_height is 0 (zero-width image or a zero ratio), the first
                    // test never fires and all 99 passes run.
                    for (int i = 1; i < 100; i++)
                    {
                        // The loop stops once the next page would run past the image, or once less
                        // than a tenth of the image width would be left below it. In the second
                        // case that short leftover is counted as the last page. Example: width
                        // 600, ratio 1.4 gives page_height 840 and margin_checker 60. With an
                        // image height of 1700, page 2 ends at 1680, so only 20 is left; 60 > 20
                        // stops the loop at i=2, and that page runs to the bottom of the image.
                        if ((i * page_height > target_Image.Height) || (margin_checker > target_Image.Height - (i * page_height)))
                        {
                            // Centres the last number in the band from the end of the last full
                            // page to the image bottom; 30 is the label height. Example: height
                            // 1700, page 840, i=2 gives (1700-840-30)/2 = 415. Negative results
                            // become 0.
                            int add_gap = (((int)target_Image.Height) - (page_height * (i - 1)) - 30) / 2;
                            if (add_gap < 1) { add_gap = 0; }


                            TextBlock tb = new TextBlock();
                            // Page numbers are bold semi-transparent blue (alpha 180), 30 high.
                            tb.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(180, 0, 0, 255));
                            tb.FontWeight = FontWeights.Bold;
                            tb.FontSize = 30;
                            tb.Text = (i).ToString();
                            tb.Height = 30;
                            tb.HorizontalAlignment = HorizontalAlignment.Center;
                            tb.VerticalAlignment = VerticalAlignment.Top;
                            tb.Margin = new Thickness(0, add_gap, 0, add_gap);

                            spPreviewImagePage.Children.Add(tb);


                            // No red line is drawn under the last page; the loop ends after its
                            // number.
                            break;
                        }

                        // Each red line spans the full image width.
                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                        rect.Fill = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        rect.Width = target_Image.Width;
                        rect.Height = 2;
                        // Each rectangle is stacked in spPreviewImage, so a top margin of
                        // page_height-1 puts each red line just above the next page's start. This
                        // only lines up with the image because the rectangles are added one per
                        // full page.
                        rect.Margin = new Thickness(0, page_height - 1, 0, 0);

                        spPreviewImage.Children.Add(rect);


                        // The numbers in spPreviewImagePage are also stacked. Top and bottom
                        // margins of (page_height-30)/2 plus the 30px height add up to exactly
                        // one page band, which keeps each number centred in its page.
                        int add_gap_ex = (page_height - 30) / 2;

                        TextBlock tbEx = new TextBlock();
                        tbEx.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(180, 0, 0, 255));
                        tbEx.FontWeight = FontWeights.Bold;
                        tbEx.FontSize = 30;
                        tbEx.Text = (i).ToString();
                        tbEx.Height = 30;
                        tbEx.HorizontalAlignment = HorizontalAlignment.Center;
                        tbEx.VerticalAlignment = VerticalAlignment.Top;
                        tbEx.Margin = new Thickness(0, add_gap_ex, 0, add_gap_ex);

                        spPreviewImagePage.Children.Add(tbEx);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while saving, loading or building overlays clears the preview image,
                // and the message goes to trace. The cursor and busy resets below run either way.
                this.PreviewImage.Source = null;
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Reached after both success and a caught failure, ending the busy state set by
            // btnRefreshPreView_Click.
            Mouse.OverrideCursor = null;
            busyWaitPreview.IsBusy = false;
        }

        /// <summary>
        /// Synchronous renderer: converts the HTML file to a temp JPEG with ImageTools, shows it
        /// and builds the same page overlays as the capture callback. It returns false when
        /// conversion fails or anything throws, and the caller then falls back to HtmlCapture.
        /// </summary>
        private bool PreviewImageMake(string htmlfilepath)
        {
            bool bResult = false;

            try
            {
                string output_jpg_file_path = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                // On failure nothing in the UI has changed yet, so the caller's fallback starts
                // from a clean state.
                if (ImageTools.HtmlFileToImageFile(htmlfilepath, output_jpg_file_path, "jpg", 0.5f, 300) == false)
                {
                    return bResult;
                }

                BitmapImage target_Image = ImageTools.BitmapImageFromFileNoCache(output_jpg_file_path);

                // The image is shown before the overlays are built. If a later step throws, this
                // image stays and false is still returned.
                this.PreviewImage.Source = target_Image;

                spPreviewImage.Children.Clear();
                spPreviewImagePage.Children.Clear();

                if (cbArticleAutoCut.IsChecked == true)
                {
                    // (page total height - 상하단 여백높이) / (page total width - 좌우 여백넓이) => 페이지 이미지의 높이/넓이 비율
                    double target_ratio = (ScrapPageUtil.CurrentEditPage.nPageSizeHeight - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Height - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Height) / (ScrapPageUtil.CurrentEditPage.nPageSizeWidth - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Width - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Width);

                    //  1 : 가로형 0 : 세로형
                    if (ScrapPageUtil.CurrentEditPage.nRotate == 1)
                    {
                        target_ratio = (ScrapPageUtil.CurrentEditPage.nPageSizeWidth - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Width - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Width) / (ScrapPageUtil.CurrentEditPage.nPageSizeHeight - ScrapPageUtil.CurrentEditPage.OffsetLeftTop.Height - ScrapPageUtil.CurrentEditPage.OffsetRightBottom.Height);
                    }


                    // Same page-band math as the capture callback: width times ratio, truncated.
                    int page_height = (int)(target_Image.Width * target_ratio);

                    int margin_checker = (int)(target_Image.Width * 0.1);


                    for (int i = 1; i < 100; i++)
                    {
                        if ((i * page_height > target_Image.Height) || (margin_checker > target_Image.Height - (i * page_height)))
                        {
                            int add_gap = (((int)target_Image.Height) - (page_height * (i - 1)) - 30) / 2;
                            if (add_gap < 1) { add_gap = 0; }


                            TextBlock tb = new TextBlock();
                            tb.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(180, 0, 0, 255));
                            tb.FontWeight = FontWeights.Bold;
                            tb.FontSize = 30;
                            tb.Text = (i).ToString();
                            tb.Height = 30;
                            tb.HorizontalAlignment = HorizontalAlignment.Center;
                            tb.VerticalAlignment = VerticalAlignment.Top;
                            // Here the last number's margins are add_gap + 15 on each side.
                            // Example: add_gap 415 gives margins of 430.
                            tb.Margin = new Thickness(0, add_gap + 15, 0, add_gap + 15);

                            spPreviewImagePage.Children.Add(tb);


                            break;
                        }

                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                        rect.Fill = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        rect.Width = target_Image.Width;
                        rect.Height = 2;
                        rect.Margin = new Thickness(0, page_height - 1, 0, 0);

                        spPreviewImage.Children.Add(rect);


                        int add_gap_ex = (page_height - 30) / 2;

                        TextBlock tbEx = new TextBlock();
                        tbEx.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(180, 0, 0, 255));
                        tbEx.FontWeight = FontWeights.Bold;
                        tbEx.FontSize = 30;
                        tbEx.Text = (i).ToString();
                        tbEx.Height = 30;
                        tbEx.HorizontalAlignment = HorizontalAlignment.Center;
                        tbEx.VerticalAlignment = VerticalAlignment.Top;
                        tbEx.Margin = new Thickness(0, add_gap_ex, 0, add_gap_ex);

                        spPreviewImagePage.Children.Add(tbEx);
                    }
                }

                // True only once the image and any overlays were built without an exception.
                bResult = true;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller sees only false.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return bResult;
        }
        #endregion
    }
}
