/*
 * Places one article image onto the current PDF page, and can also build a stand-alone page
 * holding a single centred image. The article method scales the article's pixel geometry into page
 * points and applies the article's rotation with a saved canvas transform. Under that transform it
 * draws hidden search text, an optional outline and the image. It then restores the canvas and
 * adds link annotations and a bookmark in unrotated page coordinates. Both methods draw on the
 * shared current_page and pdoc fields. The article method needs current_page to exist already,
 * while the single-image method creates its own page.
 */
using log4net.Core;
using Spire.Pdf;
using Spire.Pdf.Actions;
using Spire.Pdf.Annotations;
using Spire.Pdf.General;
using Spire.Pdf.Graphics;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace TelriTix
{
    public partial class PDFGenerator
    {
        /// <summary>
        /// Returns true once the drawing steps finish, even if the scrap image file was missing and
        /// nothing was drawn. Returns false if there is no current page, the original article size
        /// is zero, or an exception was caught. For OutOfMemoryException or ArgumentException it
        /// may also drop the last page, save the file and post a retry message to the main window.
        /// </summary>
        public bool PlaceFennevelArticleOnPageDirectDraw(FennevelArticle da, ScrapPage sp, bool EnableHighlight, bool EnableArticleOutline, bool EnablePageNumber, bool EnableTextBoxToImage, bool PDFBookmarkMake, SettingData set_data, string filepath, int _nAttempt, int _index, int _totalpagecount, bool _useHighResImage, int _PDFMoveToTablePageIndex)
        {
            INI ini = new INI("Setting", window.ui.strID);
            bool ret = false;

            if (current_page == null)
                return ret;

            System.Drawing.SizeF sz = current_page.GetClientSize();
            // Converts page pixels to canvas points; the pixel width times adj_dpi_x is rounded to
            // an integer first. For example, 2480 pixels at 0.24 gives 595.2, which rounds to 595,
            // so a 595-point client width gives fZoom 1.0.
            float fZoom = sz.Width / (int)(sp.nPageSizeWidth * adj_dpi_x + 0.5f);
            double resize_rate = 0.0;

            string strImgUrl = da.ParentArticle.strArticleImageLocalPath;

            // A zero original width or height would make the resize rates below divide by zero, so
            // such articles are rejected before anything is drawn.
            if (da.ParentArticle.sizeOrgArticlePixel.Width == 0.0 || da.ParentArticle.sizeOrgArticlePixel.Height == 0.0)
                return ret;

            try
            {
                // Replaces the article's stored image path with a freshly rendered scrap file; the
                // highlight flag and the high-resolution choice are passed through.
                strImgUrl = da.MakeDefaultScrapImageFile(EnableHighlight, false, true, _useHighResImage, 90);
                Thread.Sleep(10);
                GC.Collect();

                PdfImage img = null;
                // A missing file leaves img null, which skips all drawing below but still reports
                // success.
                if (File.Exists(strImgUrl))
                {
                    img = PdfImage.FromFile(strImgUrl);
                }

                resize_rate = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                double resize_rateH = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;

                // The configured outline margin is in page pixels and is scaled like every other
                // coordinate. Only Left is read later, for all four sides.
                Thickness outline = new Thickness();
                outline.Left = ((double)set_data.nArticleOutlineMargin) * adj_dpi_x * fZoom;
                outline.Top = ((double)set_data.nArticleOutlineMargin) * adj_dpi_y * fZoom;
                outline.Right = ((double)set_data.nArticleOutlineMargin) * adj_dpi_x * fZoom;
                outline.Bottom = ((double)set_data.nArticleOutlineMargin) * adj_dpi_y * fZoom;

                if (img != null)
                {
                    // When the article has sub-articles, the scale is taken from the rendered
                    // image's own size rather than from the parent article's original pixel size.
                    if (da.colFennevelArticle.Count > 0)
                    {
                        resize_rate = da.sizeOnPagePixel.Width / img.Width;
                        resize_rateH = da.sizeOnPagePixel.Height / img.Height;
                    }
                    else
                    {
                        resize_rate = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                        resize_rateH = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                    }

                    if (EnablePageNumber)
                    {
                        // CUR and TOT are plain text tokens; for example, "CUR / TOT" with page
                        // count 3 and total 10 becomes "3 / 10". The string is centred in a band
                        // as tall as the bottom margin at the foot of the page.
                        string strPageNumber = set_data.PageNumberFormat;
                        strPageNumber = strPageNumber.Replace("CUR", window.pdfState.PDFPageCount.ToString());
                        strPageNumber = strPageNumber.Replace("TOT", _totalpagecount.ToString());
                        current_page.Canvas.DrawString(strPageNumber, new PdfTrueTypeFont(new Font(set_data.PageNumberFontName, (float)set_data.PageNumberFontSize), true), new PdfSolidBrush(set_data.PageNumberFontColor), new RectangleF(0, sz.Height - set_data.PageNumberBottomMargin, sz.Width, set_data.PageNumberBottomMargin), new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Top));
                    }

                    // An index of -1 means no table-of-contents button; any other value is the
                    // page index the button jumps to.
                    if(_PDFMoveToTablePageIndex != -1)
                    {
                        string PDFMoveToTableButtonImageName = ini.GetString("SaveOption", "PDFMoveToTableButtonImageName");
                        if(PDFMoveToTableButtonImageName == "")
                        {
                            PDFMoveToTableButtonImageName = "MoveToTableButton.jpg";
                        }

                        string str_PDFMoveToTableButtonImageHeightRatio = ini.GetString("SaveOption", "PDFMoveToTableButtonImageHeightRatio");
                        if(str_PDFMoveToTableButtonImageHeightRatio == "")
                        {
                            str_PDFMoveToTableButtonImageHeightRatio = "0.019";
                        }

                        // The ratio is always written with a dot, as "0.019", so it is parsed
                        // culture-independently.
                        float PDFMoveToTableButtonImageHeightRatio = float.Parse(str_PDFMoveToTableButtonImageHeightRatio, System.Globalization.CultureInfo.InvariantCulture);

                        // The button image is read from the skin's button folder under the name
                        // from the INI file, or under the default name when none is set.
                        PdfImage pdfImage = PdfImage.FromFile(window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + PDFMoveToTableButtonImageName);
                        if (pdfImage != null && pdfImage.Width > 0 && pdfImage.Height > 0)
                        {
                            float pdfImageWidthHeightRatio = (float)pdfImage.Width / (float)pdfImage.Height;
                            // The button height is a fraction of the page's longer side, and the
                            // width keeps the image's aspect ratio. On an 842-point page with
                            // ratio 0.019, the button is about 16 points high, with a 4.21-point
                            // gap from the right and bottom edges.
                            float dbH = Math.Max(sz.Width, sz.Height) * PDFMoveToTableButtonImageHeightRatio;
                            float dbW = dbH * pdfImageWidthHeightRatio;
                            float marginRightBottom = Math.Max(sz.Width, sz.Height) * 0.005f;
                            System.Drawing.RectangleF rectPDFMoveToTablePageButtonImage = new System.Drawing.RectangleF(sz.Width - dbW - marginRightBottom, sz.Height - dbH - marginRightBottom, dbW, dbH);
                            current_page.Canvas.DrawImage(pdfImage, rectPDFMoveToTablePageButtonImage);
                            // The clickable area matches the drawn button and opens the target
                            // page fitted to the window.
                            PdfGoToAction goToAction = new PdfGoToAction(new PdfDestination(_PDFMoveToTablePageIndex, new PointF(0, 0), 1f) { Mode = Spire.Pdf.General.PdfDestinationMode.FitToPage });
                            PdfActionAnnotation actAnn = new PdfActionAnnotation(rectPDFMoveToTablePageButtonImage, goToAction);
                            // A zero border and an empty colour keep the annotation from drawing a
                            // visible frame over the button.
                            actAnn.Border = new PdfAnnotationBorder(0);
                            actAnn.Color = PdfRGBColor.Empty;
                            actAnn.Text = "목차로 돌아가기";
                            (current_page as PdfNewPage).Annotations.Add(actAnn);
                        }
                    }

                    // Position and size go from page pixels to points. The size subtracts the
                    // scaled cut region from the on-page size, and the height also adds the header
                    // height.
                    double x2 = da.pointOnPagePixel.X * adj_dpi_x * fZoom;
                    double y2 = da.pointOnPagePixel.Y * adj_dpi_y * fZoom;
                    double width = (da.sizeOnPagePixel.Width - (da.rectArticleCut.Left + da.rectArticleCut.Width) * resize_rate) * adj_dpi_x * fZoom;
                    double height = (da.sizeOnPagePixel.Height + da.HeaderHeightPixel - (da.rectArticleCut.Top + da.rectArticleCut.Height) * resize_rateH) * adj_dpi_y * fZoom;

                    // The link annotations and the bookmark are added on the unrotated page, so
                    // they take the article's area there; a 90 or 270 degree turn swaps its width
                    // and height.
                    RectangleF rectOnPage = (da.nRotateArticle == 1 || da.nRotateArticle == 3) ? new RectangleF((float)x2, (float)y2, (float)height, (float)width) : new RectangleF((float)x2, (float)y2, (float)width, (float)height);

                    // Rotation codes 1 to 3 mean quarter turns of 90, 180 and 270 degrees. Each
                    // one saves the canvas state, rotates and translates the canvas, and remaps x2
                    // and y2 into the rotated space. For example, code 1 uses the old y as the new
                    // x and measures the new y back from the page width.
                    Spire.Pdf.Graphics.PdfGraphicsState savedCanvasState = null;
                    switch (da.nRotateArticle)
                    {
                        case 0:
                            break;
                        case 1:
                            {
                                savedCanvasState = current_page.Canvas.Save();
                                current_page.Canvas.RotateTransform(90);
                                current_page.Canvas.TranslateTransform(0, -sz.Width);

                                x2 = y2;
                                y2 = sz.Width - height - (da.pointOnPagePixel.X * adj_dpi_x * fZoom);

                            }
                            break;
                        case 2:
                            {
                                savedCanvasState = current_page.Canvas.Save();
                                current_page.Canvas.RotateTransform(180);
                                current_page.Canvas.TranslateTransform(-sz.Width, -sz.Height);

                                x2 = sz.Width - width - (da.pointOnPagePixel.X * adj_dpi_x * fZoom);
                                y2 = sz.Height - height - (da.pointOnPagePixel.Y * adj_dpi_y * fZoom);
                            }
                            break;
                        case 3:
                            {
                                savedCanvasState = current_page.Canvas.Save();
                                current_page.Canvas.RotateTransform(270);
                                current_page.Canvas.TranslateTransform(-sz.Height, 0);

                                y2 = x2;
                                x2 = sz.Height - width - (da.pointOnPagePixel.Y * adj_dpi_y * fZoom);

                            }
                            break;
                        default:
                            break;
                    }
                    // The rect is in rotated canvas space, so the searchable text, outline and
                    // image share it.
                    RectangleF rect = new RectangleF((float)x2, (float)y2, (float)width, (float)height);

                    // The article text is drawn in white at a 0.01-point font size inside the
                    // image rectangle, before the image, so the page text can be searched while
                    // the image covers it. Line breaks in the body become spaces.
                    if (window.setting.EnablePDFArticleTextSearchEnable == true)
                    {
                        string strArticleText = da.ParentArticle.strTitle + "\r\n" + da.ParentArticle.strSubTitle + "\r\n" + da.ParentArticle.strContents.Replace("\r\n", " ").Replace("\n", " ");
                        current_page.Canvas.DrawString(strArticleText, new PdfTrueTypeFont(new Font("굴림", 0.01f), true), new PdfSolidBrush(Color.White), rect);
                    }

                    if (EnableArticleOutline == true)
                    {
                        // Image articles and text-box articles get no outline, even when outlines
                        // are enabled.
                        if (da.ParentArticle.nArticleMode.Equals(ArticleMode.ImageArticle) == false)
                        {
                            if (da.ParentArticle.nArticleMode.Equals(ArticleMode.TextBoxArticle) == false)
                            {
                                PdfSolidBrush solidBrush = new PdfSolidBrush(set_data.colorArticleOutline);
                                float margin = (float)outline.Left;
                                // The rectangle grows by the pen thickness plus the margin on
                                // every side. With thickness 2 and margin 3, the left edge moves
                                // out by 5 and the width grows by 10.
                                current_page.Canvas.DrawRectangle(new PdfPen(solidBrush, set_data.fArticleOutlineThickness), new RectangleF(rect.Left - set_data.fArticleOutlineThickness - margin, rect.Top - set_data.fArticleOutlineThickness - margin, rect.Width + set_data.fArticleOutlineThickness + set_data.fArticleOutlineThickness + margin + margin, rect.Height + set_data.fArticleOutlineThickness + set_data.fArticleOutlineThickness + margin + margin));
                            }
                        }

                    }

                    current_page.Canvas.DrawImage(img, rect);

                    // The saved state is restored for every rotated article, so the annotations
                    // below use unrotated page coordinates.
                    switch (da.nRotateArticle)
                    {
                        case 0:
                            break;
                        case 1:
                        case 2:
                        case 3:
                            {
                                if (savedCanvasState != null)
                                {
                                    current_page.Canvas.Restore(savedCanvasState);
                                }
                            }
                            break;
                        default:
                            break;
                    }

                    // Online, user-made and news-feed articles link to their user-made link URL.
                    // All other modes use the article's user URL link. In both cases a link is
                    // added only when the URL is not empty.
                    if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        string strURL = "";
                        if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)
                        {
                            strURL = da.ParentArticle.strUserMakeArticleLinkURL;
                        }

                        if (strURL != "")
                        {
                            PdfUriAnnotation link = new PdfUriAnnotation(rectOnPage, strURL);
                            link.Border = new PdfAnnotationBorder(0);
                            link.Color = PdfRGBColor.Empty;
                            (current_page as PdfNewPage).Annotations.Add(link);
                        }
                    }
                    else
                    {
                        if (da.ParentArticle.strArticleUserURLLink != "")
                        {
                            PdfUriAnnotation link = new PdfUriAnnotation(rectOnPage, da.ParentArticle.strArticleUserURLLink);
                            link.Border = new PdfAnnotationBorder(0);
                            link.Color = PdfRGBColor.Empty;
                            (current_page as PdfNewPage).Annotations.Add(link);
                        }
                    }

                    if (PDFBookmarkMake == true)
                    {
                        // The bookmark points at the top-left corner of the article's unrotated
                        // area, under the title "index. title".
                        PdfDestination dest = new PdfDestination((current_page as PdfNewPage), new PointF(rectOnPage.X, rectOnPage.Y));

                        pdoc.Bookmarks.Add(_index.ToString() + ". " + da.title_table).Action = new PdfGoToAction(dest);
                    }
                }
                ret = true;
                img = null;
            }
            catch (Exception ex)
            {
                // Every caught exception is logged with its HRESULT in hexadecimal and its
                // diagnostic fields. Only the two exact types below, and not subclasses, lead to a
                // retry.
                string res = ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, res);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                var exType = ex.GetType();
                if (exType.Equals(typeof(OutOfMemoryException)) || exType.Equals(typeof(ArgumentException)))
                {
                    // The post-increment allows attempts that start at counts 0 through 9, so the
                    // logged number runs from 1 to 10. Once the count reaches 10, only a failure
                    // line is logged.
                    if (_nAttempt++ < 10)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "insufficient Memoty - try again - " + _nAttempt.ToString() + " attempt");
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "current page is " + window.pdfState.PDFPageCount.ToString());
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Memory is " + System.GC.GetTotalMemory(false));

                        // The partly built last page is removed, and the document is saved with
                        // the new attempt count before the retry is requested.
                        pdoc.Pages.RemoveAt(pdoc.Pages.Count - 1);
                        SavePDF(filepath, _nAttempt);

                        // The retry message carries the output path, the page count, the attempt
                        // count and the cover/table page count, so the receiver can resume from
                        // this state.
                        PDFInfo pdfinfo = new PDFInfo();
                        pdfinfo.PDFFilePath = window.pdfState.PDFFilePath;
                        pdfinfo.PDFpagecount = window.pdfState.PDFPageCount;
                        pdfinfo.nAttempt = _nAttempt;
                        pdfinfo.PDFCoverTablePageCount = window.pdfState.PDFCoverTablePageCount;
                        // The unmanaged block is handed to the main window with the posted
                        // message; nothing here frees it, so ownership passes to whoever handles
                        // WM_USER_PDF_RETRY.
                        IntPtr ptrInfo = Marshal.AllocHGlobal(Marshal.SizeOf(pdfinfo));
                        Marshal.StructureToPtr(pdfinfo, ptrInfo, false);

                        Util.PostMessage(window.MainWinHandle, MainWindow.WM_USER_PDF_RETRY, ptrInfo, IntPtr.Zero);
                    }
                    else
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "insufficient Memoty - Failed");
                    }
                }
            }

            // Flushing runs whether or not an exception was caught; current_page is known to be
            // non-null because of the check at the start.
            current_page.Canvas.Flush();

            return ret;
        }

        /// <summary>
        /// Adds a new page of current_Size with no margins and draws the image on it centred. The
        /// image is scaled down to fit within the canvas less 50 points in each direction, and
        /// never scaled up. An empty path or a missing file returns false without adding a page. If
        /// an exception is thrown after the page is added, the error is logged, false is returned
        /// and the page stays in the document.
        /// </summary>
        public bool PlaceSingleImageOnPage(string imgfilepath)
        {
            if (imgfilepath != "")
            {
                if (File.Exists(imgfilepath) == true)
                {
                    try
                    {
                        current_page = pdoc.Pages.Add(current_Size, new PdfMargins());
                        PdfImage img = PdfImage.FromFile(imgfilepath);

                        double rate_w = (current_page.Canvas.Size.Width - 50) / (double)img.Width;
                        double rate_h = (current_page.Canvas.Size.Height - 50) / (double)img.Height;

                        // The smaller ratio keeps the whole image inside the canvas, capped at
                        // 1.0. For example, a 1000×500 image on a 595×842 canvas gives ratios of
                        // 0.545 and 1.584. It is drawn at 545×272.5, positioned at (25, 284.75).
                        double rate = Math.Min(rate_w, rate_h);
                        if (rate > 1.0)
                            rate = 1.0;

                        float img_width = (float)(img.Width * rate);
                        float img_height = (float)(img.Height * rate);

                        float x = (current_page.Canvas.Size.Width - img_width) * 0.5f;
                        float y = (current_page.Canvas.Size.Height - img_height) * 0.5f;

                        RectangleF rect = new RectangleF(x, y, img_width, img_height);
                        current_page.Canvas.DrawImage(img, rect);
                    }
                    catch (Exception ex)
                    {
                        string res = ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, res);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
