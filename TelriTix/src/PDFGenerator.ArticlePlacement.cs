/*
 * Places one article's image and overlays at the article's position on the current PDF page, and
 * returns whether placement finished. It first chooses the image source: a cached or newly written
 * gamma-corrected JPEG, a double-resolution copy, or a composite rendered by the article itself.
 * It then derives scale ratios from the article's on-page size and original pixel size. From these
 * it builds nested templates: an optional header band, the cut or split image, highlight markers,
 * cut areas and an optional outline. Text-box articles, rotation, hidden search text, link
 * annotations and bookmarks are added last. It shares current_page, pdoc, adj_dpi_x/adj_dpi_y,
 * weak_bmp/weak_gamma_bmp and window with the rest of the class. An OutOfMemoryException or
 * ArgumentException removes the last page, saves, and posts a retry message to the main window, at
 * most ten times in a chain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Spire.Pdf;
using Spire.Pdf.Actions;
using Spire.Pdf.Annotations;
using Spire.Pdf.Barcode;
using Spire.Pdf.Graphics;
using Spire.Pdf.HtmlConverter;
using Spire.Pdf.Widget;
using Spire.Pdf.General;
using System.Runtime.InteropServices;
using System.Printing;
using System.Diagnostics;
using System.Windows.Documents;

using System.Security.Cryptography;
using System.Text;

using log4net;

namespace TelriTix
{
    public partial class PDFGenerator
    {
        

        /// <summary>
        /// Returns true only when the whole try block runs to its end. It returns false when there
        /// is no current page, when the article's original pixel size has a zero side, or when
        /// anything throws. _nAttempt carries the retry count into the out-of-memory handling.
        /// _PDFMoveToTablePageIndex set to -1 disables the jump button, and _totalpagecount is used
        /// only in the page-number text.
        /// </summary>
        public bool PlaceFennevelArticleOnPage(FennevelArticle da, ScrapPage sp, bool EnableHighlight, bool EnableArticleOutline, bool EnablePageNumber, bool EnableTextBoxToImage, bool PDFBookmarkMake, SettingData set_data, string filepath, int _nAttempt, int _index, int _totalpagecount, bool _useHighResImage, int _PDFMoveToTablePageIndex)
        {
            // The profile is read only for the jump-button image name and height ratio further
            // down.
            INI profile = new INI("Setting", window.ui.strID);

            bool placed = false;
            // Without a page there is nothing to draw on, so the method leaves at once. This also
            // skips the canvas flush at the end, which needs a page.
            if (this.current_page == null)
            {
                return placed;
            }

            // The page's client size is the target coordinate space. Every pixel value below is
            // converted into it through adj_dpi_x/adj_dpi_y and fowPer2Pixel.
            SizeF FowPagePercent = current_page.GetClientSize();

            // Page units per scaled pixel. The page pixel width is rounded to the nearest integer
            // by adding 0.5 before the int cast. Example: client width 595, nPageSizeWidth 1000,
            // adj_dpi_x 1.0 gives 1000.5, truncated to 1000, so fowPer2Pixel is 0.595.
            float fowPer2Pixel = FowPagePercent.Width / (int)(sp.nPageSizeWidth * adj_dpi_x + 0.5f); //파일의 pixel 크기를 현재 고객사의 pixel 크기로 변환

            // filename may be swapped below for a gamma, double-size or rendered file.
            // origin_filename follows it and is the file reread when the image must be cropped in
            // memory.
            string filename = da.ParentArticle.strArticleImageLocalPath;

            string origin_filename = filename;

            // Becomes 2 only when a double-resolution file is chosen. Every ratio below divides by
            // it, so the article keeps the same size on the page while carrying twice the pixels.
            double zoom_ratio = 1.0f;

            // A gamma of 1 or 0 means no correction, so both values skip this branch.
            if (da.fGammaValue != 1.0f && da.fGammaValue != 0.0f)
            {
                // Double resolution is used only for whole articles: not split and with no child
                // articles. Split and composite images are sized from other files later.
                if (_useHighResImage && !da.IsSplitted && da.colFennevelArticle.Count == 0)
                {
                    // A ".gamma2x" file from an earlier run is reused as is, with no new gamma
                    // pass.
                    if (File.Exists(filename + ".gamma2x"))
                    {
                        filename = filename + ".gamma2x";
                        origin_filename = filename;

                        zoom_ratio = 2.0f;
                    }
                    else
                    {
                        try
                        {
                            String fn = filename + ".gamma2x";

                            // Loads the source, builds the gamma-adjusted copy and disposes the
                            // source at once. The weak references are class fields, and their
                            // Target is read right after creation. The AdjustGamma overload with
                            // the extra argument 2 is used only in this double-resolution branch,
                            // and its output is treated as zoom 2 below.
                            weak_bmp = new WeakReference(System.Drawing.Image.FromFile(filename));

                            weak_gamma_bmp = new WeakReference(ImageTools.AdjustGamma((System.Drawing.Image)weak_bmp.Target, da.fGammaValue, 2));
                            ((System.Drawing.Image)weak_bmp.Target).Dispose();
                            


                            ImageCodecInfo myImageCodecInfo;
                            System.Drawing.Imaging.Encoder myEncoder;
                            EncoderParameter myEncoderParameter;
                            EncoderParameters myEncoderParameters;


                            // Get an ImageCodecInfo object that represents the JPEG codec.
                            myImageCodecInfo = GetEncoder(ImageFormat.Jpeg);

                            // for the Save method.
                            myEncoder = System.Drawing.Imaging.Encoder.Quality;

                            // Create an EncoderParameters object.
                            // An EncoderParameters object has an array of EncoderParameter
                            // objects. In this case, there is only one
                            // EncoderParameter object in the array.
                            myEncoderParameters = new EncoderParameters(1);

                            // Save the bitmap as a JPEG file with quality level 90.
                            myEncoderParameter = new EncoderParameter(myEncoder, 90L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            ((Bitmap)weak_gamma_bmp.Target).Save(fn, myImageCodecInfo, myEncoderParameters);
                            ((Bitmap)weak_gamma_bmp.Target).Dispose();

                            // The file is switched to only when the save really produced it. If
                            // anything threw, filename stays the original and zoom_ratio stays 1.
                            if (File.Exists(fn))
                            {
                                filename = fn;
                                origin_filename = filename;

                                zoom_ratio = 2.0f;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed gamma pass only logs, and placement goes on with the
                            // uncorrected image.
                            Trace.WriteLine(e.Message);
                        }
                    }

                }
                else
                {
                    // Single-resolution path: same caching scheme with a ".gamma" suffix and
                    // zoom_ratio left at 1.
                    if (File.Exists(filename + ".gamma"))
                    {
                        filename = filename + ".gamma";
                        origin_filename = filename;
                    }
                    else
                    {
                        try
                        {
                            String fn = filename + ".gamma";

                            weak_bmp = new WeakReference(System.Drawing.Image.FromFile(filename));
                            // This AdjustGamma call has no extra argument. It is also the form
                            // used when a cut article reloads its source further down.
                            weak_gamma_bmp = new WeakReference(ImageTools.AdjustGamma((System.Drawing.Image)weak_bmp.Target, da.fGammaValue));
                            ((System.Drawing.Image)weak_bmp.Target).Dispose();


                            // Get an ImageCodecInfo object that represents the JPEG codec.
                            ImageCodecInfo myImageCodecInfo;
                            System.Drawing.Imaging.Encoder myEncoder;
                            EncoderParameter myEncoderParameter;
                            EncoderParameters myEncoderParameters;


                            // Get an ImageCodecInfo object that represents the JPEG codec.
                            myImageCodecInfo = GetEncoder(ImageFormat.Jpeg);

                            // for the Save method.
                            myEncoder = System.Drawing.Imaging.Encoder.Quality;

                            // Create an EncoderParameters object.
                            // An EncoderParameters object has an array of EncoderParameter
                            // objects. In this case, there is only one
                            // EncoderParameter object in the array.
                            myEncoderParameters = new EncoderParameters(1);

                            // Save the bitmap as a JPEG file with quality level 90.
                            myEncoderParameter = new EncoderParameter(myEncoder, 90L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            ((Bitmap)weak_gamma_bmp.Target).Save(fn, myImageCodecInfo, myEncoderParameters);
                            ((Bitmap)weak_gamma_bmp.Target).Dispose();

                            // As above, the corrected file is adopted only if it exists after the
                            // save.
                            if (File.Exists(fn))
                            {
                                filename = fn;
                                origin_filename = filename;
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors are logged, and the original file stays in use.
                            Trace.WriteLine(e.Message);
                        }
                    }
                }
            }
            else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle)
            {
                // Online articles without gamma correction can use a double-size copy, under the
                // same whole-article condition as the gamma2x path.
                if (_useHighResImage && !da.IsSplitted && da.colFennevelArticle.Count == 0)
                {
                    // The copy's name joins the directory name, the base name plus "x2", and the
                    // extension.
                    string filepath2x = Path.GetDirectoryName(filename) +
                        Path.GetFileNameWithoutExtension(filename) + "x2" + Path.GetExtension(filename);

                    if (File.Exists(filepath2x))
                    {
                        filename = filepath2x;
                        origin_filename = filepath2x;

                        zoom_ratio = 2.0f;
                    }
                    else
                    {
                        // When ImageTools.ImageSizeDouble reports success, the new file is used at
                        // zoom 2. Otherwise the original stays at zoom 1.
                        if (ImageTools.ImageSizeDouble(filename, filepath2x))
                        {
                            filename = filepath2x;
                            origin_filename = filepath2x;

                            zoom_ratio = 2.0f;
                        }
                    }
                }
            }



            // Both ratios below divide by the original pixel size, so a zero side stops placement
            // and returns false before anything is drawn.
            if (da.ParentArticle.sizeOrgArticlePixel.Width == 0 || da.ParentArticle.sizeOrgArticlePixel.Height == 0)
                return placed;

            try
            {
                Spire.Pdf.Graphics.PdfImage im = null;

                double X_ratio, Y_ratio;

                // Composite articles, and text-box articles when text boxes are turned into
                // images, are rendered by the article into a JPEG named by its GUID under the
                // scrap folder. That rendering replaces whatever source was chosen above.
                if (da.colFennevelArticle.Count > 0 || (EnableTextBoxToImage && da.ParentArticle.nArticleMode.Equals(ArticleMode.TextBoxArticle)))
                {
                    filename = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + da.strGUID;

                    // The highlight flag is passed into the rendering, so composite images carry
                    // their highlights already. That is why marker drawing below is limited to
                    // articles without children.
                    System.Windows.Size? size = da.SaveToImageFile(filename, "jpg", 90, EnableHighlight, true, false);

                    // A null size means rendering failed. Emptying filename makes the next check
                    // skip loading, so im stays null.
                    if (size == null)
                        filename = "";
                }

                // If no image can be loaded, im stays null and the whole image section is skipped.
                // Only the text-box drawing can then put something on the page.
                if (filename.Equals("") == false && File.Exists(filename))
                {
                    origin_filename = filename;
                    im = Spire.Pdf.Graphics.PdfImage.FromFile(origin_filename);
                }

                // Initial ratios map original article pixels to on-page pixels. Example: on-page
                // width 500, original width 1000, zoom 2 gives 500 / 2000 = 0.25, so a
                // 2000-pixel-wide double-size image shrinks to 500 pixels. These values are also
                // what the text-box, link and search-text areas use when im is null.
                X_ratio = da.sizeOnPagePixel.Width / (da.ParentArticle.sizeOrgArticlePixel.Width * zoom_ratio);
                Y_ratio = da.sizeOnPagePixel.Height / (da.ParentArticle.sizeOrgArticlePixel.Height * zoom_ratio);

                // The outline margin setting is in pixels and is converted into page units per
                // side, so it scales with the page like everything else.
                Thickness thmArticle = new Thickness();
                thmArticle.Left = ((double)set_data.nArticleOutlineMargin) * (double)adj_dpi_x * fowPer2Pixel;
                thmArticle.Right = ((double)set_data.nArticleOutlineMargin) * (double)adj_dpi_x * fowPer2Pixel;
                thmArticle.Top = ((double)set_data.nArticleOutlineMargin) * (double)adj_dpi_y * fowPer2Pixel;
                thmArticle.Bottom = ((double)set_data.nArticleOutlineMargin) * (double)adj_dpi_y * fowPer2Pixel;

                // tpl starts page-sized and is resized to the article once an image exists. A
                // text-box article without an image keeps this size until it is trimmed further
                // down.
                PdfTemplate tpl = new PdfTemplate(FowPagePercent.Width, FowPagePercent.Height);
                // Stays 0 in this method and is used only as the vertical offset when tpl is put
                // into the outline template.
                float shiftTableHeight = 0;

                // Height in page units of the header band drawn above the article image. Marker,
                // cut-area and outline positions are all shifted down by it.
                float shift_down = 0.0f;


                if (im != null)
                {

                    // A composite image was rendered at its own size, so the ratio is taken
                    // against the loaded image directly and zoom_ratio is not involved.
                    if (da.colFennevelArticle.Count > 0)
                    {
                        
                        X_ratio = da.sizeOnPagePixel.Width / im.Width;
                        Y_ratio = da.sizeOnPagePixel.Height / im.Height;
                    }
                    else
                    {
                        X_ratio = da.sizeOnPagePixel.Width / (da.ParentArticle.sizeOrgArticlePixel.Width * zoom_ratio);
                        Y_ratio = da.sizeOnPagePixel.Height / (da.ParentArticle.sizeOrgArticlePixel.Height * zoom_ratio);
                    }


                    // Article size in page units. Example: image width 2000, X_ratio 0.25,
                    // adj_dpi_x 1, fowPer2Pixel 0.595 gives 2000 × 0.25 × 0.595 = 297.5.
                    float im_w_percent = (float)(im.Width * X_ratio * adj_dpi_x * fowPer2Pixel);
                    float im_h_percent = (float)(im.Height * Y_ratio * adj_dpi_y * fowPer2Pixel);

                    // The page number is drawn straight onto the page canvas, centered in a band
                    // of PageNumberBottomMargin height at the page bottom. Each call with this
                    // flag set draws it.
                    if(EnablePageNumber)
                    {
                        // "CUR" becomes the running PDF page count and "TOT" the total. Example:
                        // "CUR / TOT" on page 3 of 10 gives "3 / 10".
                        string value = set_data.PageNumberFormat;
                        value = value.Replace("CUR", window.pdfState.PDFPageCount.ToString());
                        value = value.Replace("TOT", _totalpagecount.ToString());
                            

                        current_page.Canvas.DrawString(value,
                                                     new PdfTrueTypeFont(new Font(set_data.PageNumberFontName, set_data.PageNumberFontSize), true),
                                                     new PdfSolidBrush(set_data.PageNumberFontColor),
                                                     new RectangleF(0, FowPagePercent.Height - set_data.PageNumberBottomMargin, FowPagePercent.Width, set_data.PageNumberBottomMargin),
                                                     new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Top));
                    }

                    // A page index of -1 means no jump button is wanted.
                    if(_PDFMoveToTablePageIndex != -1)
                    {
                        // Empty ini values fall back to the built-in button image name and a
                        // height ratio of 0.019.
                        string buttonimagename = profile.GetString("SaveOption", "PDFMoveToTableButtonImageName");
                        if (buttonimagename == "")
                            buttonimagename = "MoveToTableButton.jpg";

                        string h_ratio = profile.GetString("SaveOption", "PDFMoveToTableButtonImageHeightRatio");
                        if (h_ratio == "")
                            h_ratio = "0.019";

                        // Parsed with the invariant culture so the decimal point works in any
                        // locale. A malformed ini value throws and lands in the outer catch, which
                        // stops placement.
                        float height_ratio = float.Parse(h_ratio, System.Globalization.CultureInfo.InvariantCulture);

                        // The button image is loaded from the "button" folder under the skin path.
                        PdfImage button = Spire.Pdf.Graphics.PdfImage.FromFile(window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + buttonimagename);

                        if(button != null && button.Width > 0 && button.Height > 0)
                        {
                            // The button's height is a share of the longer page side, and its
                            // width follows the image's aspect ratio. Example: page 595×842 and
                            // ratio 0.019 give h ≈ 16.0; a 200×50 image gives w ≈ 64.0.
                            float wh_ratio = (float)button.Width / (float)button.Height;

                            float h = Math.Max(FowPagePercent.Width, FowPagePercent.Height) * height_ratio;
                            float w = h * wh_ratio;

                            // The corner margin is 0.5% of the longer side, about 4.2 on an
                            // 842-unit page.
                            float margin_px = Math.Max(FowPagePercent.Width, FowPagePercent.Height) * 0.005f;

                            // Anchors the button at the bottom-right corner, inset by the margin
                            // on both axes.
                            RectangleF rf = new RectangleF(FowPagePercent.Width - w - margin_px, FowPagePercent.Height - h - margin_px, w, h);
                            current_page.Canvas.DrawImage(button, rf);




                            // An invisible action annotation over the button rectangle jumps to
                            // the given page index with fit-to-page view. Border 0 and an empty
                            // color keep it from being drawn.
                            PdfGoToAction action = new PdfGoToAction(new PdfDestination(_PDFMoveToTablePageIndex, new PointF(0, 0), 1.0f) { Mode = PdfDestinationMode.FitToPage });
                            PdfActionAnnotation annotation = new PdfActionAnnotation(rf, action);
                            annotation.Border = new PdfAnnotationBorder(0);
                            annotation.Color = PdfRGBColor.Empty;
                            annotation.Text = "목차로 돌아가기";
                            (current_page as PdfNewPage).Annotations.Add(annotation);
                        }
                    }




                    // The article rectangle starts at the template origin. It moves down only if a
                    // header band is added.
                    RectangleF articleRect = new RectangleF(0, 0, im_w_percent, im_h_percent);

                    // Shrinks tpl from page size to the article's image size before the header
                    // band may enlarge it.
                    tpl.Reset(new SizeF(articleRect.Width, articleRect.Height));

                    // Each entry is either {true, PdfImage, RectangleF} for an image or {false,
                    // text, font, brush, RectangleF} for text. They are drawn onto ptArticle only
                    // after the image, markers and cut areas, so they sit on top.
                    List<object[]> articleDrawInformation = new List<object[]>();

                    // A header band is built only when the article asks for its data to be shown
                    // and has no child articles.
                    if (da.bShowFennevelArticleData)
                    {
                        if (da.colFennevelArticle.Count.Equals(0))
                        {
                            // Width of the last header image. Text that can't fit to its right is
                            // stacked below instead.
                            float shift_left = 0.0f;

                            foreach (ArticleData ad in da.colArticleData)
                            {
                                try
                                {
                                    bool bIsImage = false;
                                    string strImagePath = "";
                                    TextBlock textBlock = null;

                                    // Pixel height of a header image. For text items it stays 0.
                                    float shift_height = 0.0f;
                                    if (ad is ArticleImageData)
                                    {
                                        strImagePath = (ad as ArticleImageData).strImagePath;
                                        shift_height = (float)(ad as ArticleImageData).dImageHeight;
                                        bIsImage = true;
                                    }
                                    else if (ad is ArticleLogoData)
                                    {
                                        System.Windows.Controls.Image img = (ad as ArticleLogoData).image;

                                        strImagePath = da.ParentArticle.strArticleLogoImageLocalPath;

                                        shift_height = (float)(ad as ArticleLogoData).dImageHeight;
                                        bIsImage = true;
                                    }
                                    else if (ad is ArticleTextData)
                                    {
                                        textBlock = (ad as ArticleTextData).textBlock;
                                    }
                                    else if (ad is ArticleInfoData)
                                    {
                                        textBlock = (ad as ArticleInfoData).textBlock;
                                    }

                                    // Images are scaled to the requested height while keeping
                                    // their aspect ratio. Example: a 200×80 image at height 40
                                    // gives zoom 0.5 and width 100 × adj_dpi_x.
                                    if (bIsImage)
                                    {
                                        PdfImage image = PdfImage.FromFile(strImagePath);
                                        double zoom = shift_height / image.Height;
                                        float scaled_width = (float)(image.Width * zoom * adj_dpi_x);
                                        articleDrawInformation.Add(new object[] { bIsImage, image, new RectangleF(0, 0, scaled_width * fowPer2Pixel, (float)(shift_height * fowPer2Pixel * adj_dpi_y)) });

                                        // These are plain assignments, so each later image
                                        // replaces the earlier width and band height instead of
                                        // adding to them.
                                        shift_left = scaled_width;
                                        shift_down = shift_height * adj_dpi_y * fowPer2Pixel;
                                    }
                                    else
                                    {
                                        // Text is measured and right-aligned against the article
                                        // rectangle, or against values derived from the cut
                                        // rectangle when the article is cut.
                                        RectangleF rect = articleRect;

                                        {
                                            // For a cut article, the cut rectangle's edges and the
                                            // image size are scaled into page units. They replace
                                            // rect for measuring and positioning the text.
                                            if (da.rectArticleCut.Equals(new Rect()) == false)
                                            {
                                                float adjusted_x = (float)X_ratio * adj_dpi_x * fowPer2Pixel;
                                                float adjusted_y = (float)Y_ratio * adj_dpi_y * fowPer2Pixel;

                                                float extracted_left = (float)da.rectArticleCut.Left * adjusted_x;
                                                float extracted_top = (float)da.rectArticleCut.Top * adjusted_y;
                                                float extracted_right = (float)(im.Width - (da.rectArticleCut.Left + da.rectArticleCut.Width)) * adjusted_x;
                                                float extracted_bottom = (float)(im.Height - (da.rectArticleCut.Top + da.rectArticleCut.Height)) * adjusted_y;

                                                rect = new RectangleF(extracted_left, extracted_top, extracted_right, extracted_bottom);
                                            }
                                        }



                                        // Boldness comes from whichever of the two text item types
                                        // this is. Any other type stays regular.
                                        bool isBold = false;
                                        if (ad is ArticleTextData)
                                        {
                                            isBold = (ad as ArticleTextData).bShowArticleInfoFontBold;
                                        }
                                        else if (ad is ArticleInfoData)
                                        {
                                            isBold = (ad as ArticleInfoData).bShowArticleInfoFontBold;
                                        }

                                        // The font size is scaled the same way as image pixels, so
                                        // text keeps its size relative to the article.
                                        PdfTrueTypeFont font = new PdfTrueTypeFont(new Font(textBlock.FontFamily.Source, (float)(textBlock.FontSize * adj_dpi_x * fowPer2Pixel), isBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular), true);
                                        // The OS major and minor version are joined and parsed as
                                        // a number. For example, 6.1 is below 6.2 and takes the
                                        // bundled font file, while 10.0 does not.
                                        if (double.Parse(Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor, System.Globalization.CultureInfo.InvariantCulture) < 6.2 && textBlock.FontFamily.ToString().Equals("맑은 고딕"))
                                        {
                                            //WINDOWS8이 아니면 PDF가 깨지기 때문에(-_-;) 개발사에 요청하여 WINDOWS 버전, STYLE에 따라 적용 가능하다고 하여 삽입.
                                            font = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + Path.DirectorySeparatorChar + (isBold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(textBlock.FontSize * adj_dpi_x * fowPer2Pixel));
                                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                        }

                                        // Measured with word wrap, so long text reports a
                                        // multi-line height within the width limit.
                                        SizeF sizeText = font.MeasureString(textBlock.Text,
                                                                                new SizeF(
                                                                                    rect.Width - 5, // 1 pixel되는 부분이 없도록 하기 위함.
                                                                                    FowPagePercent.Height),
                                                                                new PdfStringFormat() { WordWrap = PdfWordWrapType.Word });
                                        // The foreground is cast to a solid brush. Any other brush
                                        // type throws, and the per-item catch drops just this
                                        // item.
                                        System.Windows.Media.Color color = ((System.Windows.Media.SolidColorBrush)textBlock.Foreground).Color;


                                        // If the text is wider than the room right of the last
                                        // image, it is placed on its own row at the current band
                                        // bottom and grows the band. Example: rect width 300,
                                        // shift_left 100, text width 250: 200 < 250, so it goes at
                                        // y = shift_down and the band grows by the text height.
                                        if ((rect.Width - shift_left) < sizeText.Width)
                                        {
                                            articleDrawInformation.Add(new object[] { bIsImage, textBlock.Text, font, new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(color.R, color.G, color.B))), new RectangleF(rect.Width - sizeText.Width, shift_down, sizeText.Width, sizeText.Height) });
                                            shift_down += sizeText.Height;
                                        }
                                        else
                                        {
                                            articleDrawInformation.Add(new object[] { bIsImage, textBlock.Text, font, new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(color.R, color.G, color.B))), new RectangleF(rect.Width - sizeText.Width, 0, sizeText.Width, sizeText.Height) });
                                            // Otherwise the text shares the top row, and the band
                                            // is only made tall enough to hold it.
                                            if (shift_down < sizeText.Height)
                                                shift_down = sizeText.Height;
                                        }
                                    }
                                }
                                catch (Exception ew)
                                {
                                    // A failing item is logged and skipped, so the remaining
                                    // header items still get placed.
                                    Trace.WriteLine(ew.Message);
                                }
                            }
                            // The template grows by the band height so the image below keeps its
                            // full size.
                            tpl.Reset(new SizeF(articleRect.Width, articleRect.Height + shift_down));


                            // Paints the band white so the header reads on a plain background.
                            tpl.Graphics.DrawRectangle(
                                new PdfSolidBrush(new PdfRGBColor(255, 255, 255)),
                                new RectangleF(articleRect.Left, articleRect.Top, articleRect.Width, shift_down));



                            PdfTemplate upper = new PdfTemplate(articleRect.Width, shift_down);

                            tpl.Graphics.DrawTemplate(upper,
                                new PointF(articleRect.Left, articleRect.Top));
                            upper.Graphics.Flush();
                            // Moves the article rectangle below the band, so the image is drawn
                            // under the header.
                            articleRect = new RectangleF(articleRect.Left, articleRect.Top + shift_down, articleRect.Width, articleRect.Height);
                        }
                    }

                    // ptArticle gets the image, highlights, cut areas and header items. It is
                    // sized like tpl, band included.
                    PdfTemplate ptArticle = new PdfTemplate(new SizeF(tpl.Width, tpl.Height));

                    // A cut article draws only part of its source. That part comes from a split
                    // file when available, otherwise from an in-memory crop.
                    if (da.rectArticleCut.Equals(new Rect()) == false)
                    {
                        // The source path is rebuilt from the original image here, and gamma uses
                        // the single-resolution ".gamma" file, whatever file was picked above.
                        string filename2 = da.ParentArticle.strArticleImageLocalPath;
                        string splitFilename = "";
                        if(da.fGammaValue != 1.0f && da.fGammaValue != 0.0f)
                        {
                            if (File.Exists(filename2 + ".gamma"))
                            {
                                filename2 = filename2 + ".gamma";
                            }
                            else
                            {
                                try
                                {
                                    String fn = filename2 + ".gamma";

                                    weak_bmp = new WeakReference(System.Drawing.Image.FromFile(filename2));
                                    weak_gamma_bmp = new WeakReference(ImageTools.AdjustGamma((System.Drawing.Image)weak_bmp.Target, da.fGammaValue));
                                    ((System.Drawing.Image)weak_bmp.Target).Dispose();

                                    // Get an ImageCodecInfo object that represents the JPEG codec.
                                    ImageCodecInfo myImageCodecInfo = GetEncoder(ImageFormat.Jpeg);

                                    // Create an EncoderParameters object.
                                    // An EncoderParameters object has an array of EncoderParameter
                                    // objects. In this case, there is only one
                                    // EncoderParameter object in the array.
                                    EncoderParameters myEncoderParameters = new EncoderParameters(1);

                                    // Save the bitmap as a JPEG file with quality level 90.
                                    EncoderParameter myEncoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                                    myEncoderParameters.Param[0] = myEncoderParameter;
                                    ((Bitmap)weak_gamma_bmp.Target).Save(fn, myImageCodecInfo, myEncoderParameters);
                                    ((Bitmap)weak_gamma_bmp.Target).Dispose();

                                    if (File.Exists(fn))
                                    {
                                        filename2 = fn;
                                    }
                                }
                                catch (Exception e)
                                {
                                    Trace.WriteLine(e.Message);
                                }
                            }
                        }
                        

                        // The file extension is used to splice the split index into the file name.
                        string ext = Path.GetExtension(filename2);

                        // These article modes keep their parts in numbered files. Example: "a.jpg"
                        // with nSplitIndex 3 becomes "a_cr0003.jpg".
                        if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            if (da.nSplitIndex > -1)
                                splitFilename = filename2.Replace(ext, "_cr" + da.nSplitIndex.ToString("D4") + ext);

                            // If the split file is missing, ImageTools.SplitArticleImageToFiles
                            // regenerates all parts of the parent article, and the name is checked
                            // again. Failure leaves splitFilename empty, which selects the crop
                            // fallback.
                            if (splitFilename == "" || File.Exists(splitFilename) == false)
                            {
                                if (ImageTools.SplitArticleImageToFiles(da.ParentArticle))
                                {
                                    splitFilename = filename2.Replace(ext, "_cr" + da.nSplitIndex.ToString("D4") + ext);

                                    if (File.Exists(splitFilename) == false)
                                        splitFilename = "";
                                }
                                else
                                    splitFilename = "";
                            }

                            if (splitFilename != "" && File.Exists(splitFilename) == false)
                                splitFilename = "";
                        }

                        // Tells the crop fallback below whether the split file was loaded and
                        // drawn.
                        bool bImageSplitLoad = false;

                        // The split part replaces im, so the ratios and the article size are
                        // recomputed from its dimensions before drawing.
                        if (splitFilename != "")
                        {
                            im = PdfImage.FromFile(splitFilename);

                            if (im != null)
                            {
                                if (da.colFennevelArticle.Count > 0)
                                {
                                    X_ratio = da.sizeOnPagePixel.Width / im.Width;
                                    Y_ratio = da.sizeOnPagePixel.Height / im.Height;
                                }
                                else
                                {
                                    X_ratio = da.sizeOnPagePixel.Width / (da.ParentArticle.sizeOrgArticlePixel.Width * zoom_ratio);
                                    Y_ratio = da.sizeOnPagePixel.Height / (da.ParentArticle.sizeOrgArticlePixel.Height * zoom_ratio);
                                }

                                im_w_percent = (float)(im.Width * X_ratio * adj_dpi_x * fowPer2Pixel);
                                im_h_percent = (float)(im.Height * Y_ratio * adj_dpi_y * fowPer2Pixel);


                                articleRect = new RectangleF(articleRect.Left, articleRect.Top, im_w_percent, im_h_percent);
                                ptArticle.Graphics.DrawImage(im, articleRect);

                                bImageSplitLoad = true;
                            }
                        }

                        // Fallback: crop the loaded source file in memory. The crop starts at the
                        // cut's top-left, and its size is the PdfImage size minus the cut's far
                        // edges. Example: image width 1000, cut Left 100 and Width 300 give a crop
                        // 600 pixels wide starting at x = 100.
                        if (bImageSplitLoad == false)
                        {
                            System.Drawing.Image img = System.Drawing.Image.FromFile(origin_filename);
                            System.Windows.Size szCut = new System.Windows.Size(im.Width - (da.rectArticleCut.Left + da.rectArticleCut.Width), im.Height - (da.rectArticleCut.Top + da.rectArticleCut.Height));

                            // A crop under one pixel on either side sets ptArticle to null. That
                            // skips drawing the image, markers, cut areas and outline, and tpl
                            // keeps what it had.
                            if (szCut.Width >= 1 && szCut.Height >= 1)
                            {
                                Bitmap bitmap_src = (Bitmap)img;
                                img = bitmap_src.Clone(new Rectangle((int)da.rectArticleCut.Left, (int)da.rectArticleCut.Top, (int)szCut.Width, (int)szCut.Height), img.PixelFormat);

                                im = PdfImage.FromImage(img);

                                if (da.colFennevelArticle.Count > 0)
                                {
                                    X_ratio = (double)da.sizeOnPagePixel.Width / im.Width;
                                    Y_ratio = (double)da.sizeOnPagePixel.Height / im.Height;
                                }
                                else
                                {
                                    X_ratio = da.sizeOnPagePixel.Width / (da.ParentArticle.sizeOrgArticlePixel.Width * zoom_ratio);
                                    Y_ratio = da.sizeOnPagePixel.Height / (da.ParentArticle.sizeOrgArticlePixel.Height * zoom_ratio);
                                }

                                im_w_percent = (float)(im.Width * X_ratio * adj_dpi_x * fowPer2Pixel);
                                im_h_percent = (float)(im.Height * Y_ratio * adj_dpi_y * fowPer2Pixel);


                                articleRect = new RectangleF(articleRect.Left, articleRect.Top, im_w_percent, im_h_percent);
                                ptArticle.Graphics.DrawImage(im, articleRect);

                                img.Dispose();
                                img = null;
                            }
                            else
                            {
                                ptArticle = null;
                            }
                        }
                    }
                    else
                    {
                        // An uncut article draws the whole image into the rectangle, below any
                        // header band.
                        ptArticle.Graphics.DrawImage(im, articleRect);
                    }

                    // Offsets that move marker and cut-area coordinates from the uncut article
                    // into the cut image's space.
                    int shift_x, shift_y;

                    // ptArticle is placed on tpl at its origin. Markers, cut areas and header
                    // items are drawn into ptArticle after this call.
                    if (ptArticle != null)
                    {
                        tpl.Graphics.DrawTemplate(ptArticle,
                            new PointF()
                            );

                        ptArticle.Graphics.Flush();

                        // Example: cut X 100 and marker Left 150 give 150 + (-100) = 50 pixels
                        // from the cut's left edge. For an uncut article the offsets are 0.
                        shift_x = (int)-da.rectArticleCut.X;
                        shift_y = (int)-da.rectArticleCut.Y;

                        // Markers are drawn only when highlighting is on for both the export and
                        // the article, and only for articles without children.
                        if (EnableHighlight && da.bShowHighlight && da.colFennevelArticle.Count <= 0)
                        {

                            foreach (Marker marker in da.colMarker)
                            {
                                // Each marker saves and restores the graphics state, so its
                                // transparency doesn't carry over to the next marker or to the
                                // header text.
                                PdfGraphicsState state = ptArticle.Graphics.Save();

                                // When both alphas are nonzero, the stroke transparency set second
                                // is the one in effect for this marker.
                                if (marker.colorMarkerFillColor.A != 0)
                                    ptArticle.Graphics.SetTransparency(marker.colorMarkerFillColor.A / 255.0f);
                                if (marker.colorMarkerStrokeColor.A != 0)
                                    ptArticle.Graphics.SetTransparency(marker.colorMarkerStrokeColor.A / 255.0f);

                                // Marker pixels go through the cut offset, DPI, page scale, ratio
                                // and zoom, and the top is shifted by the band. Example: Left 150,
                                // shift_x -100, adj 1, fowPer2Pixel 0.5, X_ratio 0.25, zoom 2 give
                                // 50 × 0.5 × 0.25 × 2 = 12.5 from articleRect.Left.
                                RectangleF rcNew = new RectangleF(articleRect.Left + ((float)(marker.markerRect.Left + shift_x) * adj_dpi_x * fowPer2Pixel * (float)X_ratio * (float)zoom_ratio),
                                                                            shift_down + ((float)(marker.markerRect.Top + shift_y) * adj_dpi_y * fowPer2Pixel * (float)Y_ratio * (float)zoom_ratio),
                                                                            (float)(marker.markerRect.Width * adj_dpi_x * fowPer2Pixel * (float)X_ratio * (float)zoom_ratio),
                                                                            (float)(marker.markerRect.Height * adj_dpi_x * fowPer2Pixel * (float)Y_ratio * (float)zoom_ratio));
                                // A marker that sticks out past the left edge is trimmed to start
                                // at 0.
                                if(rcNew.X < 0 && rcNew.Right> 0)
                                {
                                    rcNew.Width += rcNew.X;
                                    rcNew.X = 0;
                                }

                                // A marker reaching up into the header band is trimmed to start at
                                // the band bottom. Example: Y 10, bottom 40, band 20: the height
                                // drops by 10 and Y becomes 20.
                                if(rcNew.Y<shift_down && rcNew.Bottom> shift_down)
                                {
                                    rcNew.Height += rcNew.Y - shift_down;
                                    rcNew.Y = shift_down;
                                }

                                // The stroke width is scaled like marker coordinates, without
                                // zoom, and reduced to 80%.
                                if (marker.colorMarkerStrokeColor.A != 0)
                                {
                                    ptArticle.Graphics.DrawRectangle(new PdfPen(
                                                                            new PdfRGBColor(marker.colorMarkerStrokeColor.R, marker.colorMarkerStrokeColor.G, marker.colorMarkerStrokeColor.B),
                                                                            (float)(marker.dMarkerStrokeThickness * adj_dpi_x * fowPer2Pixel * X_ratio) * 0.8f),
                                                                        rcNew);
                                }

                                // The fill is drawn after the stroke, so it paints over the inner
                                // half of the border.
                                if (marker.colorMarkerFillColor.A != 0)
                                {
                                    ptArticle.Graphics.DrawRectangle(new PdfSolidBrush(
                                                                         new PdfRGBColor(marker.colorMarkerFillColor.R, marker.colorMarkerFillColor.G, marker.colorMarkerFillColor.B)),
                                                                          rcNew);
                                }
                                ptArticle.Graphics.Restore(state);
                            }
                        }


                        // Cut areas are filled with their own color at their mapped position,
                        // shifted down by the band. Empty rectangles are skipped.
                        foreach (FennevelArticle.CuttedRect cr in da.colCuttedRect)
                        {
                            if (cr.cutRect.IsEmpty == false)
                            {
                                // zoom_ratio can become 2 only when _useHighResImage is true. With
                                // the flag off, zoom_ratio is 1 and both branches compute the same
                                // rectangle.
                                if (_useHighResImage == false)
                                {
                                    ptArticle.Graphics.DrawRectangle(new PdfSolidBrush(
                                                                            new PdfRGBColor(cr.colorMarkerFillColor.R, cr.colorMarkerFillColor.G, cr.colorMarkerFillColor.B)),
                                                                            new RectangleF((float)((shift_x + cr.Left) * adj_dpi_x * fowPer2Pixel * (float)X_ratio),
                                                                                            (float)((shift_y + cr.Top) * adj_dpi_y * fowPer2Pixel * (float)Y_ratio) + shift_down,
                                                                                            (float)(cr.Width * adj_dpi_x * fowPer2Pixel * (float)X_ratio),
                                                                                            (float)(cr.Height * adj_dpi_y * fowPer2Pixel * (float)Y_ratio)));
                                }
                                else
                                {
                                    ptArticle.Graphics.DrawRectangle(new PdfSolidBrush(
                                                                            new PdfRGBColor(cr.colorMarkerFillColor.R, cr.colorMarkerFillColor.G, cr.colorMarkerFillColor.B)),
                                                                            new RectangleF((float)((shift_x + cr.Left) * adj_dpi_x * fowPer2Pixel * (float)X_ratio * (float)zoom_ratio),
                                                                                            (float)((shift_y + cr.Top) * adj_dpi_y * fowPer2Pixel * (float)Y_ratio * (float)zoom_ratio) + shift_down,
                                                                                            (float)(cr.Width * adj_dpi_x * fowPer2Pixel * (float)X_ratio * (float)zoom_ratio),
                                                                                            (float)(cr.Height * adj_dpi_y * fowPer2Pixel * (float)Y_ratio * (float)zoom_ratio)));
                                }

                            }
                        }



                        // Header images and texts go last, drawn over the image, markers and cut
                        // areas.
                        foreach (object[] drawInfo in articleDrawInformation)
                        {
                            if ((bool)drawInfo[0])
                                ptArticle.Graphics.DrawImage((PdfImage)drawInfo[1], (RectangleF)drawInfo[2]);
                            else
                            {
                                PdfTrueTypeFont pt = (PdfTrueTypeFont)drawInfo[2];
                                ptArticle.Graphics.DrawString(drawInfo[1].ToString(), pt, (PdfBrush)drawInfo[3], (RectangleF)drawInfo[4]);
                            }
                        }


                        // Final article template without an outline: image plus band.
                        PdfTemplate ptTemp = new PdfTemplate(im_w_percent, im_h_percent + shift_down);

                        // With an outline, the template grows by the border on both sides plus the
                        // margin on each side, and tpl is drawn inset by those amounts.
                        if (EnableArticleOutline)
                        {
                            // Image articles never get an outline, even when outlines are turned
                            // on.
                            if (da.ParentArticle.nArticleMode.Equals(ArticleMode.ImageArticle) == false)
                            {
                                // Example: image width 300, thickness 1, margins 5 each give 300 +
                                // 2 + 10 = 312.
                                SizeF szTemplateWithBorder = new SizeF(im_w_percent + set_data.fArticleOutlineThickness * 2.0f + (float)thmArticle.Left + (float)thmArticle.Right,
                                                                         im_h_percent + shift_down + set_data.fArticleOutlineThickness * 2.0f + (float)thmArticle.Top + (float)thmArticle.Bottom);

                                ptTemp = new PdfTemplate(szTemplateWithBorder.Width, szTemplateWithBorder.Height);
                                PdfSolidBrush myPen = new PdfSolidBrush(set_data.colorArticleOutline);
                                // articleRect.Left is still 0 here, so the content starts exactly
                                // one border thickness and one margin in from the template edge.
                                ptTemp.Graphics.DrawTemplate(tpl,
                                    new PointF(articleRect.Left + set_data.fArticleOutlineThickness + (float)thmArticle.Left,
                                                shiftTableHeight + set_data.fArticleOutlineThickness + (float)thmArticle.Top));
                                //Draw outline
                                ptTemp.Graphics.DrawRectangle(
                                                         new PdfPen(myPen, (float)set_data.fArticleOutlineThickness),
                                                                new RectangleF(articleRect.Left,
                                                                            shiftTableHeight,
                                                                            articleRect.Width + set_data.fArticleOutlineThickness * 2.0f + (float)thmArticle.Left + (float)thmArticle.Right,
                                                                            articleRect.Height + shift_down + set_data.fArticleOutlineThickness * 2.0f + (float)thmArticle.Top + (float)thmArticle.Bottom));
                            }
                            else
                                ptTemp.Graphics.DrawTemplate(tpl, new PointF(articleRect.Left, shiftTableHeight));
                        }
                        else
                            ptTemp.Graphics.DrawTemplate(tpl, new PointF(articleRect.Left, shiftTableHeight));

                        // Later steps (text box, rotation, links, bookmarks) use the wrapped
                        // template and its size.
                        tpl = ptTemp;
                    }
                }


                // A text-box article not turned into an image is drawn as real PDF text over
                // whatever tpl holds.
                if (da.ParentArticle.nArticleMode.Equals(ArticleMode.TextBoxArticle) && EnableTextBoxToImage == false)
                {
                    // The layout origin is fixed at (0,0), so the text box always starts at the
                    // template origin.
                    System.Windows.Point pointTBLayoutRootCanvas = new System.Windows.Point(0, 0);

                    // The box size is the original article size mapped through the ratios, and
                    // those ratios already include zoom_ratio.
                    RectangleF rectTB = new RectangleF(
                                            (float)(pointTBLayoutRootCanvas.X * adj_dpi_x * fowPer2Pixel * X_ratio),
                                            (float)(pointTBLayoutRootCanvas.Y * adj_dpi_y * fowPer2Pixel * Y_ratio),
                                            (float)(da.ParentArticle.sizeOrgArticlePixel.Width * adj_dpi_x * fowPer2Pixel * X_ratio),
                                            (float)(da.ParentArticle.sizeOrgArticlePixel.Height * adj_dpi_y * fowPer2Pixel * Y_ratio));

                    // Bold, italic and underline are combined as flags on top of the regular
                    // style.
                    System.Drawing.FontStyle tbfs = System.Drawing.FontStyle.Regular;
                    if (da.ParentArticle.ftTBFont.Bold) tbfs |= System.Drawing.FontStyle.Bold;
                    if (da.ParentArticle.ftTBFont.Italic) tbfs |= System.Drawing.FontStyle.Italic;
                    if (da.ParentArticle.ftTBFont.Underline) tbfs |= System.Drawing.FontStyle.Underline;
                    // The font size is scaled by DPI and page scale and given in points.
                    PdfTrueTypeFont tbfont = new PdfTrueTypeFont(new Font(da.ParentArticle.ftTBFont.FontFamily, (float)(da.ParentArticle.ftTBFont.Size * adj_dpi_x * fowPer2Pixel), tbfs, GraphicsUnit.Point), true);
                    // Same OS-version test as for header text. Here the bundled file is chosen
                    // from the text box's bold flag only.
                    if (double.Parse(Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor, System.Globalization.CultureInfo.InvariantCulture) < 6.2 && da.ParentArticle.ftTBFont.Name.Equals("맑은 고딕"))
                    {
                        //WINDOWS8이 아니면 PDF가 깨지기 때문에(-_-;) 개발사에 요청하여 WINDOWS 버전, STYLE에 따라 적용 가능하다고 하여 삽입.
                        tbfont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + Path.DirectorySeparatorChar + (da.ParentArticle.ftTBFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(da.ParentArticle.ftTBFont.Size * adj_dpi_x * fowPer2Pixel));
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                    }


                    // An opaque text box is backed with white so page content behind it does not
                    // show through.
                    if (da.ParentArticle.isTBBackgroundTransparent == false)
                    {
                        tpl.Graphics.DrawRectangle(
                        new PdfSolidBrush(new PdfRGBColor(255, 255, 255)),
                        rectTB);
                    }


                    // The text comes from the parent article's text-box string for this piece.
                    string strText = da.ParentArticle.GetTextBoxArticleString("", da, false, false);

                    // WPF alignments map to PDF ones. Any value other than Center or Right/Bottom,
                    // such as Stretch, falls back to Left/Top.
                    PdfTextAlignment pta = PdfTextAlignment.Left;
                    PdfVerticalAlignment pva = PdfVerticalAlignment.Top;

                    if (da.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Center)
                        pta = PdfTextAlignment.Center;
                    else if (da.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Right)
                        pta = PdfTextAlignment.Right;

                    if (da.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Center)
                        pva = PdfVerticalAlignment.Middle;
                    else if (da.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Bottom)
                        pva = PdfVerticalAlignment.Bottom;

                    // Word wrap breaks lines at word boundaries inside the box width.
                    PdfStringFormat psf = new PdfStringFormat(pta, pva);
                    psf.WordWrap = PdfWordWrapType.Word;
                    psf.LineLimit = false;

                    tpl.Graphics.DrawString(strText,
                        tbfont,
                        new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(da.ParentArticle.colTBText.R, da.ParentArticle.colTBText.G, da.ParentArticle.colTBText.B))),
                        rectTB,
                        psf);

                    // The border is drawn only for a positive thickness and a color other than
                    // opaque white. It is stroked with no fill, so the text stays visible.
                    if ((da.ParentArticle.dTBBorderLineThickness > 0) && da.ParentArticle.colTBBorder != System.Windows.Media.Colors.White)
                    {
                        tpl.Graphics.DrawRectangle(new PdfPen(new PdfRGBColor(System.Drawing.Color.FromArgb(da.ParentArticle.colTBBorder.R, da.ParentArticle.colTBBorder.G, da.ParentArticle.colTBBorder.B)),
                                        (float)da.ParentArticle.dTBBorderLineThickness),
                                        (PdfBrush)null, rectTB);
                    }

                    // With no image, tpl is still page-sized from its creation and shift_down is
                    // 0. It is copied into a template the size of the box so the later sizing uses
                    // the box.
                    if (im == null)
                    {
                        PdfTemplate tpl2 = new PdfTemplate(rectTB.Width, rectTB.Height + shift_down);

                        tpl2.Graphics.DrawTemplate(tpl, new PointF(rectTB.Left, rectTB.Top));

                        tpl = tpl2;
                    }

                }

                // pt2 applies the article's rotation: 1, 2 and 3 turn it by 90, 180 and 270
                // degrees, and any other value leaves it upright.
                PdfTemplate pt2 = new PdfTemplate(tpl.Width, tpl.Height);

                switch (da.nRotateArticle)
                {
                    // Quarter turns swap width and height, and the translation moves the turned
                    // content back inside the template. Example: a 300×100 article becomes 100×300
                    // with a shift of 100 on x.
                    case 1:
                        pt2.Reset(new SizeF(pt2.Height, pt2.Width));
                        pt2.Graphics.TranslateTransform(pt2.Width, 0);
                        pt2.Graphics.RotateTransform(90);
                        break;
                    // A half turn keeps the size and shifts by the full width and height.
                    case 2:
                        pt2.Graphics.TranslateTransform(pt2.Width, pt2.Height);
                        pt2.Graphics.RotateTransform(180);
                        break;
                    case 3:
                        pt2.Reset(new SizeF(pt2.Height, pt2.Width));
                        pt2.Graphics.TranslateTransform(0, pt2.Height);
                        pt2.Graphics.RotateTransform(270);
                        break;
                }

                

                // Hidden search text: title, subtitle and contents, with line breaks in the
                // contents flattened, drawn in white at 0.01 size. PDF text extraction finds it
                // without it being seen. It goes on the canvas before the article template, so the
                // article is drawn over it.
                if (window.setting.EnablePDFArticleTextSearchEnable)
                {
                    //PDF 2016.01.08 PDFIUM에서 사용할수 있도록 text 추가;
                    string textForPDFStore = da.ParentArticle.strTitle + "\r\n" + da.ParentArticle.strSubTitle + "\r\n" + da.ParentArticle.strContents.Replace("\r\n", " ").Replace("\n", " ");
                    // For these modes the text area is inset 10 units on each side of the final
                    // template. Other modes use the original article size mapped through the
                    // ratios.
                    if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        RectangleF rectTxt = new RectangleF(
                            (float)(da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel) + 10,
                            (float)(da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel) + 10,
                            tpl.Width - 20,
                            tpl.Height - 20);
                        current_page.Canvas.DrawString(textForPDFStore,
                                    new PdfTrueTypeFont(new Font("굴림", 0.01f), true),
                                    new PdfSolidBrush(System.Drawing.Color.White),
                                    rectTxt);
                    }
                    else
                    {
                        RectangleF rectTxt = new RectangleF(
                            (float)(da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel) + 0,
                            (float)(da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel) + 0,
                            (float)(da.ParentArticle.sizeOrgArticlePixel.Width * adj_dpi_x * fowPer2Pixel * X_ratio),
                            (float)(da.ParentArticle.sizeOrgArticlePixel.Height * adj_dpi_y * fowPer2Pixel * Y_ratio));
                        current_page.Canvas.DrawString(textForPDFStore,
                                    new PdfTrueTypeFont(new Font("굴림", 0.01f), true),
                                    new PdfSolidBrush(System.Drawing.Color.White),
                                    rectTxt);
                    }
                }


                // tpl goes into pt2 after the rotation transform is set, so it comes out turned.
                pt2.Graphics.DrawTemplate(tpl, new PointF(0, 0));

                tpl.Graphics.Flush();


                // The rotated template is placed at the article's page position, converted from
                // pixels into page units. Example: X 200, adj 1, fowPer2Pixel 0.595 gives 119.
                current_page.Canvas.DrawTemplate(pt2,
                    new PointF((float)da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel,
                                (float)da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel)
                    );

                pt2.Graphics.Flush();



                // For these modes the link comes only from the user-made link URL. An empty URL
                // adds no annotation.
                if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    string articleLinkURL = "";

                    
                    if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)
                    {
                        articleLinkURL = da.ParentArticle.strUserMakeArticleLinkURL;
                    }


                    // The invisible URL annotation covers the same inset area as the search text.
                    // Border 0 and an empty color keep it from being drawn.
                    if (articleLinkURL != "")
                    {
                        RectangleF rectTxt = new RectangleF(
                        (float)(da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel) + 10,
                        (float)(da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel) + 10,
                        tpl.Width - 20,
                        tpl.Height - 20);
                        PdfUriAnnotation urlMain = new PdfUriAnnotation(rectTxt, articleLinkURL);
                        urlMain.Border = new PdfAnnotationBorder(0);
                        urlMain.Color = PdfRGBColor.Empty;

                    
                        (current_page as PdfNewPage).Annotations.Add(urlMain);
                    }
                }
                else
                {
                    // Other modes link through the user URL link field, over the article's mapped
                    // original size.
                    if (da.ParentArticle.strArticleUserURLLink != "")
                    {
                        RectangleF rectTxt = new RectangleF(
                            (float)(da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel) + 0,
                            (float)(da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel) + 0,
                            (float)(da.ParentArticle.sizeOrgArticlePixel.Width * adj_dpi_x * fowPer2Pixel * X_ratio),
                            (float)(da.ParentArticle.sizeOrgArticlePixel.Height * adj_dpi_y * fowPer2Pixel * Y_ratio));
                        PdfUriAnnotation urlMain = new PdfUriAnnotation(rectTxt, da.ParentArticle.strArticleUserURLLink);
                        urlMain.Border = new PdfAnnotationBorder(0);
                        urlMain.Color = PdfRGBColor.Empty;
                    


                        (current_page as PdfNewPage).Annotations.Add(urlMain);


                    }
                }

                // A bookmark is added per article, pointing at the top-left of the same area that
                // the link uses for its mode.
                if (PDFBookmarkMake)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        RectangleF rectTxt = new RectangleF(
                        (float)(da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel) + 10,
                        (float)(da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel) + 10,
                        tpl.Width - 20,
                        tpl.Height - 20);

                        PdfDestination des = new PdfDestination((current_page as PdfNewPage), new PointF(rectTxt.X, rectTxt.Y));
                        // The bookmark title is the index followed by the table title. Example:
                        // index 3 and "Economy" give "3. Economy".
                        pdoc.Bookmarks.Add("" + _index + ". " + da.title_table).Action = new PdfGoToAction(des);
                    }
                    else
                    {
                        RectangleF rectTxt = new RectangleF(
                            (float)(da.pointOnPagePixel.X * adj_dpi_x * fowPer2Pixel) + 0,
                            (float)(da.pointOnPagePixel.Y * adj_dpi_y * fowPer2Pixel) + 0,
                            (float)(da.ParentArticle.sizeOrgArticlePixel.Width * adj_dpi_x * fowPer2Pixel * X_ratio),
                            (float)(da.ParentArticle.sizeOrgArticlePixel.Height * adj_dpi_y * fowPer2Pixel * Y_ratio));

                        PdfDestination des = new PdfDestination((current_page as PdfNewPage), new PointF(rectTxt.X, rectTxt.Y));
                        pdoc.Bookmarks.Add("" + _index + ". " + da.title_table).Action = new PdfGoToAction(des);
                    }
                }



                // Reached only when every step above succeeded. It is the single place that
                // reports success.
                placed = true;

                im = null;
            }
            catch (Exception ex)
            {
                // Logs the error with its HResult as eight hex digits, followed by the help link,
                // source, stack trace and target site.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                Type exType = ex.GetType();
                // The type is matched exactly, so subclasses such as ArgumentNullException don't
                // trigger a retry.
                if (exType.Equals(typeof(OutOfMemoryException)) || exType.Equals(typeof(ArgumentException)))
                {
                    // The post-increment compares the old count, so counts 0 through 9 retry and
                    // the log shows the new value. Example: 9 retries as attempt 10, and 10 fails.
                    if (_nAttempt++ < 10)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "insufficient Memoty - try again - " + _nAttempt.ToString() + " attempt");
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "current page is " + window.pdfState.PDFPageCount.ToString());
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Memory is " + GC.GetTotalMemory(false).ToString());

                        // The last page is dropped and the partial document is saved under the
                        // same path with the attempt count. The main window then continues from
                        // this state.
                        pdoc.Pages.RemoveAt(pdoc.Pages.Count - 1);
                        SavePDF(filepath, _nAttempt);

                        // Snapshot of path, page count, attempt count and cover/table page count
                        // that the retry needs.
                        PDFInfo info = new PDFInfo()
                        {
                            PDFFilePath = window.pdfState.PDFFilePath,
                            PDFpagecount = window.pdfState.PDFPageCount,
                            nAttempt = _nAttempt,
                            PDFCoverTablePageCount = window.pdfState.PDFCoverTablePageCount
                        };
                        // The PDFInfo block is copied into unmanaged memory and handed to the main
                        // window with WM_USER_PDF_RETRY. Nothing in this method frees that block, so
                        // the receiver of the message owns it.
                        IntPtr infoPtr = Marshal.AllocHGlobal(Marshal.SizeOf<PDFInfo>(info));
                        // fDeleteOld is false because the block was just allocated and holds
                        // nothing to release.
                        Marshal.StructureToPtr<PDFInfo>(info, infoPtr, false);
                        // PostMessage only queues the message, so this method still returns false
                        // and the retry runs later on the main window.
                        Util.PostMessage(window.MainWinHandle, MainWindow.WM_USER_PDF_RETRY, infoPtr, IntPtr.Zero);
                    }
                    else
                    {
                        // After ten attempts the failure is only logged, and no further retry is
                        // posted.
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "insufficient Memoty - Failed");
                    }
                }
            }

            // Flushes the page canvas on the normal path and after any caught exception. The two
            // early returns above skip it.
            current_page.Canvas.Flush();

            return placed;
        }
    }
}
