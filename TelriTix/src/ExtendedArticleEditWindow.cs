/*
 * Builds and maintains a three-paragraph header at the top of the article in a DevExpress
 * rich-text editor, and handles the editor's setup, teardown and paragraph-alignment buttons.
 * ArticleInfoSetting first removes any header it inserted before, then writes the media logos or
 * names into paragraph 0, the publish date and time into paragraph 1 and a tiny spacer into
 * paragraph 2. The bIsLogoInserted, bIsMediaNameInserted and bIsMediaDateInserted flags are shared
 * across calls so that the next call knows a header is present and must be deleted first. When the
 * editor loads, it applies default formatting for new articles, installs a custom command factory
 * and shrinks oversized images in existing ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;
using Image = System.Drawing.Image;

namespace TelriTix
{
    public partial class ExtendedArticleEditWindow : Window
    {
        /// <summary>
        /// Rebuilds the header from the current form values. The ContentChanged handler is detached
        /// while the document is edited, so the header changes are not treated as user edits, and
        /// it is reattached at the end.
        /// </summary>
        private void ArticleInfoSetting()
        {
            if (bWaitUpdateInfo) return;
            var document = richEdit.Document;
            if (document == null) return;
            richEdit.ContentChanged -= richEdit_ContentChanged;
            // A previous call left three header paragraphs at the top. Deleting paragraph 0 three
            // times removes all of them, because each deletion moves the next paragraph up to
            // index 0.
            if (bIsLogoInserted || bIsMediaNameInserted || bIsMediaDateInserted)
            {
                DocumentRange range = document.Paragraphs[0].Range;
                richEdit.Document.Delete(range);
                range = document.Paragraphs[0].Range;
                richEdit.Document.Delete(range);
                range = document.Paragraphs[0].Range;
                richEdit.Document.Delete(range);
            }

            strMediaName = "";
            // Premium users pick the media from the combo box, where a null selection means no
            // media. Other users type the name into the text box.
            if (bisPremium)
            {
                if (cbeMediaName.EditValue == null)
                    strMediaName = "";
                else
                    strMediaName = cbeMediaName.EditValue.ToString();
            }
            else
            {
                strMediaName = tbMediaName.Text;
            }

            window.MediaData.GetMediaCodeByMediaName(strMediaName);

            // Each entry is either a logo file path or, when no logo file is found for that media,
            // the plain media name. The main media comes first, followed by each extra media in
            // ListExMedia order.
            List<string> logoOrNameList = new List<string>();
            if ((strMediaName != null) && (strMediaName != ""))
            {
                var logopath = "";
                logopath = window.exlogoinfo.GetMediaLogoFilePath(ArticleMode.UserMakeArticle, strMediaName);
                if (logopath != "")
                {
                    logoOrNameList.Add(logopath);
                }
                else
                {
                    logoOrNameList.Add(strMediaName);
                }
            }
            if (ListExMedia.Count > 0)
            {
                foreach (var exmedianame in ListExMedia)
                {
                    window.MediaData.GetMediaCodeByMediaName(exmedianame);
                    var logopath = "";
                    logopath = window.exlogoinfo.GetMediaLogoFilePath(ArticleMode.UserMakeArticle, exmedianame);
                    if (logopath != "")
                    {
                        logoOrNameList.Add(logopath);
                    }
                    else
                    {
                        logoOrNameList.Add(exmedianame);
                    }
                }
            }

            // These flags are cleared here and set again only when an insert succeeds, so they
            // reflect what this call actually wrote into paragraph 0.
            bIsLogoInserted = false;
            bIsMediaNameInserted = false;

            int loopcount = 0;
            int imagecount = 0;
            foreach (var path in logoOrNameList)
            {
                DocumentPosition position;
                // The first entry creates the three empty header paragraphs at the very start of
                // the document and writes at offset 0. Later entries go just before paragraph 0's
                // end mark (End minus 1), after a separating space.
                if (loopcount == 0)
                {
                    position = document.CreatePosition(0);
                    document.Paragraphs.Insert(position);
                    document.Paragraphs.Insert(position);
                    document.Paragraphs.Insert(position);
                    position = document.CreatePosition(0);

                }
                else
                {
                    position = document.CreatePosition(document.Paragraphs[0].Range.End.ToInt() - 1);
                    richEdit.Document.InsertText(position, " ");
                }

                // loopcount counts attempted entries, not successful ones, so a failed logo still
                // causes a space to be added before the next entry.
                loopcount = loopcount + 1;
                string mediapath = path.ToLower();
                // An entry is treated as an image when ".png" or ".jpg" appears anywhere in its
                // lowercased text. Anything else is inserted as text.
                if ((mediapath.IndexOf(".png") > -1) || (mediapath.IndexOf(".jpg") > -1))
                {
                    Image image = null;
                    try
                    {
                        image = Image.FromFile(path);
                        ((Bitmap)image).SetResolution(96, 96);
                        richEdit.Document.Images.Insert(position,
                            DocumentImageSource.FromImage(image));

                        // The logo is looked up by imagecount, which counts the logos inserted so
                        // far. Because logos are written into paragraph 0 in order, the n-th logo
                        // is expected to be image n in the document.
                        DocumentImage img = richEdit.Document.Images[imagecount];
                        // Scales the image so that its height becomes 20 while keeping its aspect
                        // ratio. For example, a height of 60 gives 20/60 ≈ 0.333 on both axes.
                        float scaleFactor = 20f / img.Size.Height;
                        img.ScaleX = scaleFactor;
                        img.ScaleY = scaleFactor;
                        bIsLogoInserted = true;
                        imagecount = imagecount + 1;
                    }
                    catch (Exception e)
                    {
                        // If loading or inserting fails, the image is disposed and the entry is
                        // skipped. Paragraph 0 still keeps whatever was inserted before.
                        if (image != null)
                        {
                            image.Dispose();
                            image = null;
                        }
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }

                }
                else
                {
                    try
                    {
                        richEdit.Document.InsertText(position, path);
                        bIsMediaNameInserted = true;
                    }
                    catch(Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }

            }
            // Paragraph 0 is formatted as bold, black 15-point text with no spacing, left aligned,
            // only when at least one entry was attempted.
            if (loopcount > 0)
            {
                DocumentRange range = document.Paragraphs[0].Range;
                CharacterProperties cp = document.BeginUpdateCharacters(range);
                cp.FontName = "맑은 고딕";
                cp.FontSize = 15;
                cp.ForeColor = System.Drawing.Color.Black;
                cp.Bold = true;
                cp.Italic = false;
                cp.Strikeout = StrikeoutType.None;
                cp.Underline = UnderlineType.None;
                document.EndUpdateCharacters(cp);

                range = document.Paragraphs[0].Range;
                ParagraphProperties paragraphProperties = document.BeginUpdateParagraphs(range);
                paragraphProperties.SpacingBefore = 0;
                paragraphProperties.SpacingAfter = 0;
                paragraphProperties.Alignment = ParagraphAlignment.Left;
                paragraphProperties.LineSpacingType = ParagraphLineSpacing.Single;
                document.EndUpdateParagraphs(paragraphProperties); 
            }

            // The date defaults to now when the date picker is empty. The time is joined from the
            // hour and minute combo boxes as "hour:minute", using each value's ToString.
            DateTime articledatetime = System.DateTime.Now;
            if (dpPubDate.SelectedDate.HasValue)
            {
                articledatetime = dpPubDate.SelectedDate.Value;
            }

            strArticleDate = "";
            strArticleDate = articledatetime.ToString("yyyy-MM-dd");
            strArticleTime = cbPubHour.EditValue.ToString() + ":" + cbPubMinute.EditValue.ToString();

            if (strArticleDate != "")
            {
                try
                {
                    DocumentRange range;
                    // When neither a logo nor a name was written, the three header paragraphs were
                    // never created in the loop, so they are created here before the date is
                    // placed in paragraph 1.
                    if ((!bIsLogoInserted) && (!bIsMediaNameInserted))
                    {
                        var position = document.CreatePosition(0);
                        document.Paragraphs.Insert(position);
                        document.Paragraphs.Insert(position);
                        document.Paragraphs.Insert(position);
                    }
                    // The date and time are inserted at the start of paragraph 1. They use the
                    // font settings for extended article dates and are right aligned with no
                    // spacing.
                    range = document.Paragraphs[1].Range;
                    richEdit.Document.InsertText(range.Start, strArticleDate + " " + strArticleTime);

                    range = document.Paragraphs[1].Range;
                    CharacterProperties cp = document.BeginUpdateCharacters(range);
                    cp.FontName = window.setting.strExtentedArticleDateDefaultFontName;
                    cp.FontSize = window.setting.nExtentedArticleDateDefaultFontSize;
                    cp.ForeColor = window.setting.colExtentedArticleDateDefaultFontColor;
                    cp.Bold = false;
                    cp.Italic = false;
                    cp.Strikeout = StrikeoutType.None;
                    cp.Underline = UnderlineType.None;
                    document.EndUpdateCharacters(cp);

                    ParagraphProperties paragraphProperties = document.BeginUpdateParagraphs(range);
                    paragraphProperties.SpacingBefore = 0;
                    paragraphProperties.SpacingAfter = 0;
                    paragraphProperties.Alignment = ParagraphAlignment.Right;
                    paragraphProperties.LineSpacingType = ParagraphLineSpacing.Single;
                    document.EndUpdateParagraphs(paragraphProperties);

                    // Paragraph 2 is set to 2-point text with no spacing, which makes it a very
                    // thin gap between the header and the article body.
                    range = document.Paragraphs[2].Range;
                    cp = document.BeginUpdateCharacters(range);
                    cp.FontName = "맑은 고딕";
                    cp.FontSize = 2;
                    cp.ForeColor = System.Drawing.Color.Black;
                    cp.Bold = false;
                    cp.Italic = false;
                    cp.Strikeout = StrikeoutType.None;
                    cp.Underline = UnderlineType.None;
                    document.EndUpdateCharacters(cp);

                    paragraphProperties = document.BeginUpdateParagraphs(range);
                    paragraphProperties.SpacingBefore = 0;
                    paragraphProperties.SpacingAfter = 0;
                    paragraphProperties.Alignment = ParagraphAlignment.Right;
                    paragraphProperties.LineSpacingType = ParagraphLineSpacing.Single;
                    document.EndUpdateParagraphs(paragraphProperties);

                    // Setting this flag makes the next call delete the three header paragraphs,
                    // even if no logo or name was inserted.
                    bIsMediaDateInserted = true;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }
            else
            {
                bIsMediaDateInserted = false;
            }
            richEdit.ContentChanged += richEdit_ContentChanged;
        }
        private void cbeMediaName_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {


        }

        private void cbeMediaName_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-022-M-0001");
        }

        /// <summary>
        /// Changing the media only restarts the preview refresh timer. The header itself is rebuilt
        /// elsewhere.
        /// </summary>
        private void cbeMediaName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            PreviewRefreshTimerStart();
        }

        /// <summary>
        /// Runs when the editor control finishes loading. In mode 0 it sets the document's default
        /// character and paragraph formatting from the settings. It then swaps in the custom
        /// command factory, and in modes 1 and 2 it shrinks wide images.
        /// </summary>
        private void richEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (nEditMode == 0)
                {
                    // Default body text uses the configured font, size and color, with 10 points
                    // of space after each paragraph and an exact line spacing taken from
                    // nExtentedArticleContentsDefaultLineSpace.
                    richEdit.Document.DefaultCharacterProperties.FontName = window.setting.strExtentedArticleContentsDefaultFontName;
                    richEdit.Document.DefaultCharacterProperties.FontSize = window.setting.nExtentedArticleContentsDefaultFontSize;
                    System.Drawing.Color color = window.setting.colExtentedArticleContentsDefaultFontColor;
                    richEdit.Document.DefaultCharacterProperties.ForeColor = color;
                    richEdit.Document.DefaultParagraphProperties.SpacingBefore = 0;
                    richEdit.Document.DefaultParagraphProperties.SpacingAfter = 10;
                    richEdit.Document.DefaultParagraphProperties.Alignment = ParagraphAlignment.Left;
                    richEdit.Document.DefaultParagraphProperties.LineSpacingType = ParagraphLineSpacing.Exactly;
                    richEdit.Document.DefaultParagraphProperties.LineSpacing = nExtentedArticleContentsDefaultLineSpace;
                }
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            // The custom factory is built around the editor's existing factory service. The old
            // registration is then removed and replaced by the new one, so all later commands come
            // from the custom factory.
            CustomRichEditCommandFactoryService service = new CustomRichEditCommandFactoryService(richEdit, richEdit.GetService<IRichEditCommandFactoryService>());
            richEdit.RemoveService(typeof(IRichEditCommandFactoryService));
            richEdit.AddService(typeof(IRichEditCommandFactoryService), service);

            if ((nEditMode == 1) || (nEditMode == 2))
            {
                foreach (DocumentImage img in richEdit.Document.Images)
                {
                    // An image whose displayed width is over 1500 is scaled uniformly back to 1500
                    // wide, based on its original width. For example, an original width of 3000
                    // gives a scale of 0.5 on both axes. Images at or under 1500 are left
                    // unchanged.
                    float limitWidth = 1500f;

                    if (img.Size.Width > limitWidth)
                    {
                        float scaleFactor = limitWidth / img.OriginalSize.Width;
                        img.ScaleX = scaleFactor;
                        img.ScaleY = scaleFactor;
                    }
                }
            }

        }
        /// <summary>
        /// On close, a WM_USER message is sent to send_param with zero parameters. The document is
        /// then emptied and the editor disposed and set to null, and any failure is only traced.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Util.SendMessage(send_param, Constants.WM_USER, System.IntPtr.Zero, System.IntPtr.Zero);
            try
            {


                if (richEdit != null)
                {
                    richEdit.Document.SelectAll();
                    richEdit.Document.Delete(richEdit.Document.Selection);
                    richEdit.Dispose();
                    richEdit = null;
                }


            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Left-aligns every paragraph that the current selection touches, after writing the
        /// button's action code to the log.
        /// </summary>
        private void AlignLeftButton_Click(object sender, RoutedEventArgs e)
        {
            var document = richEdit.Document;
            if (document == null) return;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-022-B-0009");
                DocumentRange range = document.Selection;
                ParagraphProperties paragraphProperties = document.BeginUpdateParagraphs(range);
                paragraphProperties.Alignment = ParagraphAlignment.Left;
                document.EndUpdateParagraphs(paragraphProperties);
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Centers every paragraph that the current selection touches. Like the other alignment
        /// buttons, it logs its own action code first and traces any failure instead of throwing.
        /// </summary>
        private void AlignCenterButton_Click(object sender, RoutedEventArgs e)
        {
            var document = richEdit.Document;
            if (document == null) return;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-022-B-0010");
                DocumentRange range = document.Selection;
                ParagraphProperties paragraphProperties = document.BeginUpdateParagraphs(range);
                paragraphProperties.Alignment = ParagraphAlignment.Center;
                document.EndUpdateParagraphs(paragraphProperties);
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }       
        }

        /// <summary>
        /// Right-aligns every paragraph that the current selection touches, after writing this
        /// button's action code to the log.
        /// </summary>
        private void AlignRightButton_Click(object sender, RoutedEventArgs e)
        {
            var document = richEdit.Document;
            if (document == null) return;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-022-B-0011");
                DocumentRange range = document.Selection;
                ParagraphProperties paragraphProperties = document.BeginUpdateParagraphs(range);
                paragraphProperties.Alignment = ParagraphAlignment.Right;
                document.EndUpdateParagraphs(paragraphProperties);
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }        
        }

        /// <summary>
        /// Opens the editor's paragraph formatting dialog through its built-in command, which works
        /// on the current selection. The action is logged first.
        /// </summary>
        private void ParagraphSetButton_Click(object sender, RoutedEventArgs e)
        {
            if (richEdit.Document == null) return;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-022-B-0012");
                DevExpress.XtraRichEdit.Commands.ShowParagraphFormCommand command = new DevExpress.XtraRichEdit.Commands.ShowParagraphFormCommand(richEdit);
                command.Execute();
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
    }
}
