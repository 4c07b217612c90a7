/*
 * Lets the user insert images, edit the title and format text in the article's rich-text editor,
 * and re-applies default fonts and keyword highlighting to the whole document. Images come from
 * the clipboard (a bitmap, or an http/https URL ending in an image extension) or from a file
 * dialog. Each image is copied into the temp folder under a GUID name, placed in its own centered
 * paragraph at the caret, and scaled down to fit a box. The title text box updates the document's
 * first paragraph only after a 500 ms timer restarted by each key release. The link image inserted
 * by one button is kept in link_di so the delete button can remove it later.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using TextBox = System.Windows.Controls.TextBox;
using System.ComponentModel;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Xpf.RichEdit;

namespace TelriTix
{
    public partial class ExtendedArticleEditWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets an image path from the clipboard or a file dialog, copies the file to the temp
        /// folder, and inserts it at the caret in a new paragraph scaled to the configured width
        /// and height. Any failure after the path is chosen is logged by Trace and leaves the
        /// document as far as it got.
        /// </summary>
        private void AddImageButton_Click(object sender, RoutedEventArgs e)
        {
            Document doc = richEdit.Document;
            if (doc == null)
            {
                return;
            }

            //Log
            Log4NetUtil.ActionLogWriteToFile("E-022-B-0013");

            bool bImageCopy = false;
            string strImagePath = "";

            // A clipboard bitmap is checked first; text is only looked at when there is no bitmap.
            if (System.Windows.Clipboard.ContainsImage())
            {
                // On Yes the bitmap is written as a JPEG under a GUID name in the temp folder. On
                // No, bImageCopy stays false, so the file dialog below opens instead.
                if (System.Windows.MessageBoxResult.Yes == CustomMessageBox.Show("클립보드에 복사된 이미지를 추가하시겠습니까?\r\n\r\n파일을 직접 선택하시려면 '아니요'를 클릭해주세요.",
                    Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                {
                    try
                    {
                        string strGenFileName = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                        BitmapSource image = System.Windows.Clipboard.GetImage();

                        using (FileStream stream = new FileStream(strGenFileName, FileMode.Create))
                        {
                            JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                            jpegEncoder.Frames.Add(BitmapFrame.Create(image));
                            jpegEncoder.Save(stream);
                        }

                        // The path is used only if the file really exists after saving; an encoder
                        // failure is caught below and leaves the dialog as the fallback.
                        if (File.Exists(strGenFileName))
                        {
                            strImagePath = strGenFileName;
                            bImageCopy = true;
                        }
                    }
                    catch (Exception ex0)
                    {
                        Trace.WriteLine(ex0.Message);
                    }
                }
            }
            else if (System.Windows.Clipboard.ContainsText())
            {
                string strfileExtension = "";
                bool bUrlformat = false;
                try
                {
                    string strClipboardText = System.Windows.Clipboard.GetText();
                    string strClipboardTextUpper = strClipboardText.ToUpper();

                    if (strClipboardTextUpper.IndexOf("HTTPS://") == 0 ||
                        strClipboardTextUpper.IndexOf("HTTP://") == 0)
                    {
                        string strLastFourLetter = "";
                        string strLastFiveLetter = "";

                        int nQuestionMarkIndex = strClipboardTextUpper.IndexOf("?");

                        if (nQuestionMarkIndex != -1)
                        {
                            strLastFourLetter = strClipboardTextUpper.Substring(nQuestionMarkIndex - 4, 4);
                            strLastFiveLetter = strClipboardTextUpper.Substring(nQuestionMarkIndex - 5, 5);
                        }
                        else
                        {
                            strLastFourLetter = strClipboardTextUpper.Substring(strClipboardTextUpper.Length - 4, 4);
                            strLastFiveLetter = strClipboardTextUpper.Substring(strClipboardTextUpper.Length - 5, 5);
                        }

                        if (strLastFourLetter == ".JPG")
                        {
                            strfileExtension = ".jpg";
                            bUrlformat = true;
                        }
                        else if (strLastFourLetter == ".PNG")
                        {
                            strfileExtension = ".png";
                            bUrlformat = true;
                        }
                        else if (strLastFourLetter == ".BMP")
                        {
                            strfileExtension = ".bmp";
                            bUrlformat = true;
                        }
                        else if (strLastFiveLetter == ".JPEG")
                        {
                            strfileExtension = ".jpeg";
                            bUrlformat = true;
                        }
                    }

                    if (bUrlformat)
                    {
                        if (System.Windows.MessageBoxResult.Yes == CustomMessageBox.Show("클립보드에 복사된 이미지를 추가하시겠습니까?\r\n\r\n파일을 직접 선택하시려면 '아니요'를 클릭해주세요.",
                            Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                        {
                            // The downloaded file keeps the extension found above, so
                            // Image.FromFile and the copy step later see a matching file type.
                            string strGenFileName = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + strfileExtension;

                            // This sets the protocol for the whole process to TLS 1.2 before
                            // WebClient connects.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            WebClient webClient = new WebClient();
                            // The download uses the clipboard text in its original case, not the
                            // uppercased copy, because URL paths can be case-sensitive.
                            webClient.DownloadFile(strClipboardText, strGenFileName);

                            if (File.Exists(strGenFileName))
                            {
                                strImagePath = strGenFileName;
                                bImageCopy = true;
                            }
                        }
                    }
                }
                catch (Exception ex0)
                {
                    Trace.WriteLine(ex0.Message);
                }
            }

            // Reached when nothing usable came from the clipboard: No was chosen, the text was not
            // an image URL, or saving or downloading failed. Cancelling the dialog ends the
            // handler without changing the document.
            if (!bImageCopy || strImagePath == "")
            {
                //웹에서 다운받은 사진이 없을 경우 파일 열기 다이얼로그 호출
                Microsoft.Win32.OpenFileDialog OpenFileDlg = new Microsoft.Win32.OpenFileDialog();
                OpenFileDlg.Multiselect = false;
                OpenFileDlg.Filter = "Image files (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
                OpenFileDlg.Title = "이미지 파일 선택";
                bool? dr = OpenFileDlg.ShowDialog();

                //사진 열기 취소시
                if (dr != true)
                    return;

                strImagePath = OpenFileDlg.FileName;
            }

            Image img = null;

            try
            {
                // If the chosen path no longer exists, the handler returns silently. If the copy
                // fails, the path still points to the source file and insertion goes on from
                // there.
                if (File.Exists(strImagePath))
                {
                    //사진 URL 다운로드시 임시저장소에 저장한 파일은 원본파일이 삭제-변경-덮어쓰기 되도 영향을 끼치지 않기 위해 이경로에서 복사
                    string strGenFileName = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + System.IO.Path.GetExtension(strImagePath);
                    try
                    {
                        File.Copy(strImagePath, strGenFileName);
                        strImagePath = strGenFileName;
                    }
                    catch (Exception ex0)
                    {
                        Trace.WriteLine(ex0.Message);
                    }
                }
                else
                {
                    return;
                }

                // There is no caret position when the document has no caret, and nothing is
                // inserted then.
                DocumentPosition position = doc.CaretPosition;

                if (position == null)
                    return;

                // The paragraph before the inserted one is the one that will hold the image.
                Paragraph oParagraph = doc.Paragraphs.Insert(position);

                // If that earlier paragraph starts at offset 0, it is the document's first
                // paragraph, which TitleChangeTimer_Tick and ApplyDefaultFont treat as the title.
                // One more paragraph is then inserted, so the Index - 1 step below lands on a
                // paragraph after the first one.
                if (doc.Paragraphs[oParagraph.Index - 1].Range.Start.ToInt() == 0) // 문서의 처음이면 한 줄 붙여넣기
                {
                    oParagraph = doc.Paragraphs.Insert(oParagraph.Range.End);
                }

                oParagraph = doc.Paragraphs[oParagraph.Index - 1];

                // The caret is moved to the start of the host paragraph, and its position is read
                // back so the image goes there and not at the old caret.
                doc.CaretPosition = oParagraph.Range.Start;
                position = doc.CaretPosition;

                // Setting 96 DPI before insertion makes the size the document reports, and so the
                // scaling below, depend on the pixel count and not on the DPI stored in the file.
                img = Image.FromFile(strImagePath);
                ((Bitmap)img).SetResolution(96, 96);


                if (position == null)
                    return;

                DocumentImage di = doc.Images.Insert(position, DocumentImageSource.FromImage(img));

                // The scale is the smaller of the two ratios, capped at 1, so images only shrink
                // and keep their aspect ratio. Example: a 600 x 400 box and a 1200 x 600 image
                // give 0.5 and 0.667, so the scale is 0.5. A 300 x 200 image gives 2 and 2, capped
                // to 1.
                float fHorizontalRatio = (float)window.setting.nExtentedArticleImageInsertWidth / di.Size.Width;
                float fVercialRatio = (float)window.setting.nExtentedArticleImageInsertHeight / di.Size.Height;

                float fRatio = fHorizontalRatio;

                if (fHorizontalRatio > fVercialRatio)
                    fRatio = fVercialRatio;

                if (fRatio > 1)
                    fRatio = 1;

                di.ScaleX = fRatio;
                di.ScaleY = fRatio;

                try
                {
                    // The image paragraph is centered with single line spacing. ApplyDefaultFont
                    // later leaves the paragraph layout of image-holding paragraphs alone, so this
                    // layout stays.
                    ParagraphProperties optionsParagraph = richEdit.Document.BeginUpdateParagraphs(oParagraph.Range);
                    optionsParagraph.Alignment = ParagraphAlignment.Center;
                    optionsParagraph.LineSpacingType = ParagraphLineSpacing.Single;
                    richEdit.Document.EndUpdateParagraphs(optionsParagraph);
                }
                catch (Exception e4) { Trace.WriteLine(e4.Message); }

                // The caret moves to the start of the paragraph after the image, so typing goes on
                // below it.
                doc.CaretPosition = doc.Paragraphs[oParagraph.Index + 1].Range.Start;
            }
            catch (Exception ex)
            {
                // The image is disposed only on failure; on success the Image object is not
                // released here.
                if (img != null)
                {
                    img.Dispose();
                    img = null;
                }

                Trace.WriteLine(ex.Message);
            }
        }


        private void tbTitle_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Fires 500 ms after the last title key release (see tbTitle_KeyUp). It replaces the first
        /// paragraph's text with the title box text and reapplies the title formatting. The timer
        /// is stopped first, so each burst of typing causes one update.
        /// </summary>
        private void TitleChangeTimer_Tick(object sender, EventArgs e)
        {
            if (richEdit == null)
            {
                return;
            }

            TitleChangeTimer.Stop();

            try
            {
                string text = tbTitle.Text;

                Paragraph p = richEdit.Document.Paragraphs[0];

                // Length - 1 leaves out the paragraph mark, so deleting the range clears the text
                // but keeps the first paragraph in place. The new text is then inserted at its old
                // start.
                int iLength = p.Range.Length - 1;
                DocumentPosition pStart = p.Range.Start;

                DocumentRange range = richEdit.Document.CreateRange(p.Range.Start, iLength);
                richEdit.Document.Delete(range);
                richEdit.Document.InsertText(pStart, text);


                // The paragraph is fetched again after the edit, so its range covers the newly
                // inserted text.
                p = richEdit.Document.Paragraphs[0];
                DocumentRange dr = p.Range;

                // These values come from window.setting, while ApplyDefaultFont uses this window's
                // own title fields. The two can differ if those fields were changed separately.
                CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(dr);

                cp.Bold = true;
                cp.FontName = window.setting.strExtentedArticleTitleDefaultFontName;

                // A hidden title is kept in the document but shrunk to size 1 and colored white,
                // not removed.
                if (HideTitle)
                {
                    cp.FontSize = 1;
                    cp.ForeColor = Color.White;
                }
                else
                {
                    cp.FontSize = window.setting.nExtentedArticleTitleDefaultFontSize;
                    cp.ForeColor = window.setting.colExtentedArticleTitleDefaultFontColor;
                }

                richEdit.Document.EndUpdateCharacters(cp);

                p.SpacingBefore = 0;
                p.SpacingAfter = 10;
                p.Alignment = ParagraphAlignment.Left;
                p.LineSpacingType = ParagraphLineSpacing.Single;

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

            }
        }

        /// <summary>
        /// Runs the debounce for the title: each key release restarts a 500 ms timer, so the update
        /// happens once typing pauses. Example: releases at 0, 200 and 400 ms give one tick at
        /// about 900 ms. Key releases are ignored until bInit is set.
        /// </summary>
        private void tbTitle_KeyUp(object sender, KeyEventArgs e)
        {
            if (!bInit)
            {
                return;
            }

            // The timer is created on the first key release after bInit and reused after that, so
            // only one Tick handler is ever attached.
            if (TitleChangeTimer == null)
            {
                TitleChangeTimer = new DispatcherTimer();
                TitleChangeTimer.Interval = TimeSpan.FromMilliseconds(500);
                TitleChangeTimer.Tick += new EventHandler(TitleChangeTimer_Tick);
            }

            // Stopping before Start resets the interval, so an already running countdown starts
            // over.
            if (TitleChangeTimer.IsEnabled)
            {
                TitleChangeTimer.Stop();
            }

            TitleChangeTimer.Start();
        }

        private void tbTitle_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //Log
            Log4NetUtil.ActionLogWriteToFile("E-022-M-0004");
        }

        private void tbTitle_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void richEdit_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void richEdit_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Applies the chosen font to the current selection through a Begin/EndUpdateCharacters
        /// pair. Errors such as a null selected item are logged by Trace.
        /// </summary>
        private void cbFont_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Document doc = richEdit.Document;
            if (doc == null)
            {
                return;
            }

            try
            {
                string strFontName = (string)cbFont.SelectedItem;

                //Log
                Log4NetUtil.ActionLogWriteToFile("E-022-M-0006");

                DocumentRange range = doc.Selection;
                CharacterProperties props = doc.BeginUpdateCharacters(range);
                props.FontName = strFontName;
                doc.EndUpdateCharacters(props);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void cbFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Document doc = richEdit.Document;
            if (doc == null)
            {
                return;
            }

            try
            {
                // The selected value is converted through its string form, so a non-numeric item
                // throws and is logged by the catch.
                float nFontSize = float.Parse(cbFontSize.SelectedValue.ToString());

                //Log
                Log4NetUtil.ActionLogWriteToFile("E-022-M-0007");

                DocumentRange range = doc.Selection;
                CharacterProperties props = doc.BeginUpdateCharacters(range);
                props.FontSize = nFontSize;
                doc.EndUpdateCharacters(props);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void ceFontColors_ColorChanged(object sender, RoutedEventArgs e)
        {
            Document doc = richEdit.Document;
            if (doc == null)
            {
                return;
            }

            try
            {
                // The WPF color is copied field by field, including alpha, into the System.Drawing
                // color the document API uses.
                System.Windows.Media.Color color = ceFontColors.Color;

                //Log
                Log4NetUtil.ActionLogWriteToFile("E-022-M-0008");

                DocumentRange range = doc.Selection;
                CharacterProperties props = doc.BeginUpdateCharacters(range);
                props.ForeColor = Color.FromArgb(color.A, color.R, color.G, color.B);
                doc.EndUpdateCharacters(props);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void RichEditControl_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only switches the UI to link mode (hides the add grid, shows delete, enables the link
        /// text box); no image is inserted.
        /// </summary>
        private void buttonAddLink_Click(object sender, RoutedEventArgs e)
        {
            gridAddLink.Visibility = Visibility.Hidden;
            buttonDelLink.Visibility = Visibility.Visible;
            tbLink.IsEnabled = true;
        }

        /// <summary>
        /// Works like AddImageButton_Click, but with the fixed urllink.png from the skin folder and
        /// a fixed 250 x 600 box. The inserted image is remembered in link_di for
        /// buttonDelLink_Click.
        /// </summary>
        private void buttonAddLinkWithImage_Click(object sender, RoutedEventArgs e)
        {
            Document doc = richEdit.Document;
            if (doc == null)
            {
                return;
            }

            string strImagePath = window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "urllink.png";

            Image img = null;

            // If urllink.png is missing, the caret has no position, or the image position is null,
            // the handler returns early and the UI is not switched to link mode. Caught exceptions
            // still reach the switch at the end.
            try
            {
                if (File.Exists(strImagePath))
                {
                    //사진 URL 다운로드시 임시저장소에 저장한 파일은 원본파일이 삭제-변경-덮어쓰기 되도 영향을 끼치지 않기 위해 이경로에서 복사
                    string strGenFileName = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + System.IO.Path.GetExtension(strImagePath);
                    try
                    {
                        File.Copy(strImagePath, strGenFileName);
                        strImagePath = strGenFileName;
                    }
                    catch (Exception ex0)
                    {
                        Trace.WriteLine(ex0.Message);
                    }
                }
                else
                {
                    return;
                }

                DocumentPosition position = doc.CaretPosition;

                if (position == null)
                    return;

                Paragraph oParagraph = richEdit.Document.Paragraphs.Insert(position);


                if (doc.Paragraphs[oParagraph.Index - 1].Range.Start.ToInt() == 0) // 문서의 처음이면 한 줄 붙여넣기
                {
                    oParagraph = doc.Paragraphs.Insert(oParagraph.Range.End);
                }

                oParagraph = doc.Paragraphs[oParagraph.Index - 1];

                doc.CaretPosition = oParagraph.Range.Start;
                position = doc.CaretPosition;

                img = Image.FromFile(strImagePath);
                ((Bitmap)img).SetResolution(96, 96);


                if (position == null)
                    return;

                DocumentImage di = doc.Images.Insert(position, DocumentImageSource.FromImage(img));

                // Example: a 500 x 100 image gives 0.5 and 6, so the scale is 0.5. A 100 x 100
                // image gives 2.5 and 6, capped to 1.
                float fHorizontalRatio = (float)250 / di.Size.Width;
                float fVercialRatio = (float)600 / di.Size.Height;

                float fRatio = fHorizontalRatio;

                if (fHorizontalRatio > fVercialRatio)
                    fRatio = fVercialRatio;

                if (fRatio > 1)
                    fRatio = 1;

                di.ScaleX = fRatio;
                di.ScaleY = fRatio;

                try
                {
                    ParagraphProperties optionsParagraph = richEdit.Document.BeginUpdateParagraphs(oParagraph.Range);
                    optionsParagraph.Alignment = ParagraphAlignment.Center;
                    optionsParagraph.LineSpacingType = ParagraphLineSpacing.Single;
                    richEdit.Document.EndUpdateParagraphs(optionsParagraph);

                    // link_di is set only after the paragraph formatting succeeds. If that step
                    // throws, the image stays in the document but the delete button cannot find
                    // it.
                    link_di = di;

                }
                catch (Exception e4) { Trace.WriteLine(e4.Message); }

                doc.CaretPosition = doc.Paragraphs[oParagraph.Index + 1].Range.Start;
            }
            catch (Exception ex)
            {
                if (img != null)
                {
                    img.Dispose();
                    img = null;
                }

                Trace.WriteLine(ex.Message);
            }

            gridAddLink.Visibility = Visibility.Hidden;
            buttonDelLink.Visibility = Visibility.Visible;
            tbLink.IsEnabled = true;
        }

        /// <summary>
        /// Returns the UI to its state before link mode and clears the link text. If a link image
        /// was recorded, it deletes it, with the caret placed where the image was.
        /// </summary>
        private void buttonDelLink_Click(object sender, RoutedEventArgs e)
        {
            //Log
            Log4NetUtil.ActionLogWriteToFile("E-022-B-0019");

            gridAddLink.Visibility = Visibility.Visible;
            buttonDelLink.Visibility = Visibility.Hidden;
            tbLink.IsEnabled = false;
            tbLink.Text = "";
            if (link_di != null)
            {
                try
                {
                    richEdit.Document.CaretPosition = link_di.Range.Start;
                    richEdit.Document.Delete(link_di.Range);

                    richEdit.ScrollToCaret();
                    // link_di is cleared only when the delete succeeds. After a failure it still
                    // refers to the image, so a later click tries again.
                    link_di = null;
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }
        }

        private void tbLink_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reformats the whole document: the first paragraph as the title, every other paragraph as
        /// body text, then highlights keywords outside the title. Skipped while
        /// ApplyKeywordProcessing is set. A wait cursor is shown for the duration and reset even
        /// after a caught error, then the preview refresh is started.
        /// </summary>
        public void ApplyDefaultFont()
        {
            if (ApplyKeywordProcessing) return;

            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                ParagraphCollection pc = richEdit.Document.Paragraphs;
                int i = 0;

                foreach (var p in pc)
                {
                    DocumentRange dr = p.Range;

                    CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(dr);
                    // i counts paragraphs in document order, so i == 0 is the title paragraph.
                    // Underline is cleared on every paragraph so old keyword underlines are
                    // removed before highlighting again.
                    if(i == 0)
                    {
                        cp.Bold = true;
                        cp.FontName = strExtentedArticleTitleDefaultFontName;

                        if (HideTitle)
                        {
                            cp.FontSize = 1;
                            cp.ForeColor = Color.White;
                            cp.Underline = UnderlineType.None;
                        }
                        else
                        {
                            cp.FontSize = nExtentedArticleTitleDefaultFontSize;
                            cp.ForeColor = colExtentedArticleTitleDefaultFontColor;
                            cp.Underline = UnderlineType.None;

                        }
                    }
                    else
                    {
                        cp.Bold = false;
                        cp.FontSize = nExtentedArticleContentsDefaultFontSize;
                        cp.FontName = strExtentedArticleContentsDefaultFontName;
                        cp.ForeColor = colExtentedArticleContentsDefaultFontColor;
                        cp.Underline = UnderlineType.None;
                        cp.Bold = false;
                    }
                    
                    richEdit.Document.EndUpdateCharacters(cp);

                    if(i == 0)
                    {
                        p.SpacingBefore = 0;
                        p.SpacingAfter = 10;
                        p.Alignment = ParagraphAlignment.Left;
                        p.LineSpacingType = ParagraphLineSpacing.Single;
                    }
                    else
                    {
                        // A paragraph holds an image if some image starts inside [Start, End).
                        // Such paragraphs keep their existing layout, such as the centering set on
                        // insert, but still get the body character formatting above.
                        bool bInclude = false;
                        foreach (var di in richEdit.Document.Images)
                        {
                            if(p.Range.Start <= di.Range.Start && p.Range.End > di.Range.Start)
                            {
                                bInclude = true;
                                break;
                            }
                        }
                        if (!bInclude)
                        {
                            p.SpacingBefore = 0;
                            p.SpacingAfter = nExtentedArticleContentsDefaultParagraphSpace;
                            p.Alignment = ParagraphAlignment.Left;
                            // Exactly spacing fixes the line height at
                            // nExtentedArticleContentsDefaultLineSpace whatever the font size.
                            // cbFontContentsSize_SelectionChanged keeps the line-space box from
                            // going below the font size.
                            p.LineSpacingType = ParagraphLineSpacing.Exactly;
                            p.LineSpacing = nExtentedArticleContentsDefaultLineSpace;
                        }

                    }
                    i++;
                }

                // Keywords are separated by spaces, and empty entries are dropped. Example: "news
                // sports" gives "news" and "sports". Each match is found with default search
                // options.
                foreach(var item in strKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    foreach (var findResult in richEdit.Document.FindAll(item, SearchOptions.None))
                    {
                        // A match is skipped if either its start or its end lies in the title
                        // paragraph, so the title never gets keyword styling.
                        if (richEdit.Document.Paragraphs[0].Range.Contains(findResult.Start) || richEdit.Document.Paragraphs[0].Range.Contains(findResult.End))
                        {
                            continue;
                        }

                        CharacterProperties cp = richEdit.Document.BeginUpdateCharacters(findResult);
                        // Underline is added only when the setting enables it; color and bold are
                        // always applied to keyword matches.
                        if (window.setting.bOnlineHighlightUnderlineEnable)
                        {
                            cp.Underline = UnderlineType.Single;
                        }
                        cp.ForeColor = window.setting.HighlightOnlineTextColor;
                        cp.Bold = true;
                        richEdit.Document.EndUpdateCharacters(cp);

                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }


            System.Windows.Input.Mouse.OverrideCursor = null;

            PreviewRefreshTimerStart();
        }

        /// <summary>
        /// Keeps the body line-space text box valid when the font size changes; it only updates the
        /// box and does not touch the document. Input that is not a number, or is 0 or less, or 100
        /// or more, is replaced by the configured default.
        /// </summary>
        private void cbFontContentsSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit || cbFontContentsSize.SelectedItem == null) return;

            Log4NetUtil.ActionLogWriteToFile("E-024-M-0016");

            // The initial 18 is never used: TryParse always overwrites lineSpace, and the default
            // is used on failure.
            int lineSpace = 18;

            if (int.TryParse(tbContentsParagraphLineSpace.Text.Trim(), out lineSpace))
            {
                if (lineSpace <= 0 || lineSpace >= 100)
                {
                    lineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace;
                }
            }
            else
            {
                lineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace;
            }

            // The line space must be at least the font size. Example: size 20 with a line space of
            // 18 becomes 25, which is written back to the box.
            if (lineSpace < (int)cbFontContentsSize.SelectedItem)
            {
                lineSpace = (int)cbFontContentsSize.SelectedItem + 5;
                tbContentsParagraphLineSpace.Text = lineSpace.ToString();
            }
        }
    }
}
