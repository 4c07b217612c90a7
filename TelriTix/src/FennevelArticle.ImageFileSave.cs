/*
 * Renders one clipping to an image file at a caller-given path and returns the pixel size written,
 * or null on failure. A clipping that holds child pieces takes a compositing branch: each piece
 * renders its own scrap image, the pieces are stacked onto one canvas in z-order, and the result
 * may be re-rendered with article-info panels around it. Any other clipping is drawn from its
 * parent article's image. It is cropped by rectArticleCut and overlaid with markers, cut-out fills
 * and an optional outline, then encoded by WPF as JPEG or by GDI+ in a format picked from ext.
 * HeaderHeightImgPixel and HeadHeightPixel are reset on entry and set only when a header panel of
 * positive height is drawn, so callers can read them after the call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using Size = System.Windows.Size;
using Pen = System.Windows.Media.Pen;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Drawing.Image;

namespace TelriTix
{
    public partial class FennevelArticle : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Renders this clipping to an image file and returns the pixel size that was written, or
        /// null when nothing could be saved. A clipping with child pieces in colFennevelArticle is
        /// composited from those pieces. Otherwise the output depends on
        /// ParentArticle.nArticleMode. Rect and line articles return null before anything is drawn.
        /// </summary>
        public Size? SaveToImageFile(String filepath, String ext = "jpg", int quality = 90, Boolean DrawHighlight = true, Boolean DrawArticleInfo = true, Boolean bSingle = false,
                                                    double sizeratio = 1.0f, int margin_top = 0, int margin_bottom = 0, int margin_left = 0, int margin_right = 0, Boolean OutLineEnable = false)
        {
            // These two fields are zeroed on every call, so a save that draws no header panel
            // leaves them at zero rather than holding a value from an earlier save.
            HeaderHeightImgPixel = 0;
            HeadHeightPixel = 0;

            // The compositing branch returns from inside the block on success, so a clipping with
            // pieces never reaches the mode checks below. This branch is not inside the later try,
            // so an exception here goes to the caller instead of being logged.
            if (colFennevelArticle.Count > 0)
            {
                // dMinRatio starts at 2.0 and is lowered to the smallest original-to-on-page ratio
                // of any piece, so the canvas scale is capped at 2. For example, pieces with
                // ratios 3.0 and 1.5 leave it at 1.5.
                double dMinRatio = 2.0;

                // Holds the furthest right and bottom edge reached by any piece, in on-page
                // pixels, before scaling by dMinRatio and adding margins.
                Size sizeArticleCuttedRect = new Size(0, 0);
                // The pieces are copied into a local list so they can be sorted by z-order without
                // reordering colFennevelArticle itself.
                List<FennevelArticle> collist = new List<FennevelArticle>();
                foreach (FennevelArticle da in colFennevelArticle)
                {
                    collist.Add(da);
                }
                try
                {
                    // The comparer decides drawing order. Pieces later in the list are drawn over
                    // earlier ones, so this order resolves overlaps.
                    collist.Sort(new FennevelArticleZOrderComparer());
                }
                catch (System.Exception e)
                {
                    // A failed sort is logged and swallowed, and the pieces are then drawn in
                    // collection order.
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    String error = "FennevelArticle.SaveToImageFile() Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, error);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
                }

                // Only pieces whose MakeDefaultScrapImageFile call returns a non-empty string
                // widen the canvas and can lower dMinRatio.
                foreach (FennevelArticle da in collist)
                {
                    if (da.MakeDefaultScrapImageFile(DrawHighlight, false, false, false, 90) != "")
                    {
                        // Original pixels per on-page pixel on each axis. For example, an original
                        // 2400 px wide shown 800 px wide on the page gives 3.0.
                        double ratiw = da.ParentArticle.sizeOrgArticlePixel.Width / da.sizeOnPagePixel.Width;
                        double ratih = da.ParentArticle.sizeOrgArticlePixel.Height / da.sizeOnPagePixel.Height;

                        if (ratiw < dMinRatio) dMinRatio = ratiw;
                        if (ratih < dMinRatio) dMinRatio = ratih;


                        // The code treats rectArticleCut as margins: X and Y are cut from the left
                        // and top, Width and Height from the right and bottom. For example, an
                        // original 2400 px wide, shown 800 px wide, with X = 300 and Width = 300
                        // gives w = (800/2400)*(2400-300-300) = 600 on-page pixels.
                        double w = (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width) * (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width);
                        double h = (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) * (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height);

                        if (sizeArticleCuttedRect.Width < da.pointOnPagePixel.X + w)
                        {
                            sizeArticleCuttedRect.Width = da.pointOnPagePixel.X + w;
                        }
                        // The height extent includes the piece's HeaderHeightPixel, so a piece's
                        // header strip counts toward the canvas height.
                        if (sizeArticleCuttedRect.Height < da.pointOnPagePixel.Y + h + da.HeaderHeightPixel)
                        {
                            sizeArticleCuttedRect.Height = da.pointOnPagePixel.Y + h + da.HeaderHeightPixel;
                        }
                    }
                }
                // Drawing commands go into this visual and are only rendered to the bitmap after
                // dc is closed.
                DrawingVisual dv = new DrawingVisual();
                DrawingContext dc = dv.RenderOpen();

                // The extent is scaled into output pixels, truncated and widened by the margins.
                // For example, an extent of 900x1200 with dMinRatio 1.5 and margins of 10 on every
                // side gives 1370x1820.
                sizeArticleCuttedRect.Width = (int)(sizeArticleCuttedRect.Width * dMinRatio) + margin_left + margin_right;
                sizeArticleCuttedRect.Height = (int)(sizeArticleCuttedRect.Height * dMinRatio) + margin_top + margin_bottom;
                // At 96 DPI one device-independent unit equals one pixel, so every rectangle drawn
                // below maps directly to output pixels.
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)sizeArticleCuttedRect.Width, (int)sizeArticleCuttedRect.Height, 96, 96, PixelFormats.Pbgra32);

                // The white fill keeps any area not covered by a piece from rendering transparent,
                // which a JPEG cannot store.
                dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(margin_left, margin_top, sizeArticleCuttedRect.Width, sizeArticleCuttedRect.Height));


                foreach (FennevelArticle da in collist)
                {
                    // Each piece's image is read back from strScrapImageFilePath, the file its
                    // MakeDefaultScrapImageFile call produced.
                    BitmapImage bitmap = ImageTools.BitmapImageFromUri(new Uri(da.strScrapImageFilePath));

                    float gammaValue = da.fGammaValue;

                    // This geometry must match the extent pass above. If the two diverge, pieces
                    // are stretched to sizes the canvas was not sized for and get clipped or leave
                    // gaps.
                    double deffw = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                    double deffh = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;

                    double w = (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * deffw;
                    // Unlike the extent pass, the header height is added to h here before scaling.
                    // The drawn rectangle therefore spans the header strip as well as the image
                    // body.
                    double h = ((da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * deffh) + da.HeaderHeightPixel;

                    // The position and size are scaled by dMinRatio, truncated to whole pixels,
                    // then shifted by the left and top margins. DrawImage stretches the piece's
                    // bitmap to fill rr whatever its own pixel size.
                    Rect rr = new Rect(da.pointOnPagePixel.X * dMinRatio, da.pointOnPagePixel.Y * dMinRatio, w * dMinRatio, h * dMinRatio);
                    rr.X = (int)rr.X + margin_left;
                    rr.Y = (int)rr.Y + margin_top;
                    rr.Width = (int)rr.Width;
                    rr.Height = (int)rr.Height;
                    dc.DrawImage(bitmap, rr);
                    bitmap = null;
                }

                // The local list only held references, so clearing it does not affect
                // colFennevelArticle.
                collist.Clear();
                collist = null;

                // The outline uses the colour and thickness from the application settings,
                // converted from a GDI+ colour to a WPF colour channel by channel.
                if (OutLineEnable == true)
                {
                    System.Drawing.Color c = mainWindow.setting.colorArticleOutline;
                    Pen pen_articleoutline = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B)), mainWindow.setting.fArticleOutlineThickness);
                    
                    // A WPF stroke is centred on the rectangle edge, so the rectangle is inset by
                    // half the pen width and shrunk by the full width. With thickness 4 the
                    // outline starts at (2,2) and is 4 px narrower and shorter, keeping the stroke
                    // on the canvas.
                    int nDiffFromTwo = (int)(mainWindow.setting.fArticleOutlineThickness / 2);

                    // 외각선인 경우에는 size를 조절해서 그려주도록 한다.
                    dc.DrawRectangle(Brushes.Transparent, pen_articleoutline, new Rect(nDiffFromTwo, nDiffFromTwo, sizeArticleCuttedRect.Width - (int)(mainWindow.setting.fArticleOutlineThickness), sizeArticleCuttedRect.Height - (int)(mainWindow.setting.fArticleOutlineThickness)));
                }

                

                // Closing the context commits the drawing to dv. Rendering before the close would
                // produce an empty bitmap.
                dc.Close();

                rtb.Render(dv);
                // The returned size is set only after the encoder finishes writing, so it reflects
                // a file that was actually saved.
                Size 현재크기 = new Size(0, 0);
                using (MemoryStream stream = new MemoryStream())
                {
                    // Out-of-range quality is replaced by 100 rather than clamped to the nearest
                    // bound, so both -5 and 150 become 100.
                    if (quality < 0 || quality > 100) quality = 100;

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = quality;

                    encoder.Frames.Add(BitmapFrame.Create(rtb));

                    // File.Create replaces any existing file at filepath, and this branch encodes
                    // JPEG.
                    using (var fileStream = File.Create(filepath))
                    {
                        encoder.Save(fileStream);
                        현재크기 = new Size(rtb.PixelWidth, rtb.PixelHeight);
                    }
                    rtb = null;
                }
                // When article data is shown, the composite just written is loaded back and
                // redrawn inside header, footer and side panels, then saved over the same path.
                // The size returned is that of the second image.
                if (bShowFennevelArticleData == true)
                {
                    rtb = null;
                    dv = new DrawingVisual();
                    dc = dv.RenderOpen();

                    BitmapImage bitmap = ImageTools.BitmapImageFromUri(new Uri(filepath));
                    // These are bitmap pixels per on-page pixel of this clipping. They scale the
                    // panels' on-screen sizes into image pixels.
                    double deffonw = bitmap.PixelWidth / this.sizeOnPagePixel.Width;
                    double deffonh = bitmap.PixelHeight / this.sizeOnPagePixel.Height;

                    // The canvas starts as the bitmap less its cut margins. For example, a
                    // 1000x800 bitmap with cut (50,20,30,40) gives 920x740.
                    Size sizebitmap = new Size(bitmap.PixelWidth - rectArticleCut.X - rectArticleCut.Width, bitmap.PixelHeight - rectArticleCut.Y - rectArticleCut.Height);
                    int hh = 0, fh = 0, wl = 0, wr = 0;
                    // The whole bitmap is drawn at a negative offset equal to the left and top
                    // cut, so the cut-away part falls outside the canvas.
                    int iOffsetX = (int)(-rectArticleCut.X);
                    int iOffsetY = (int)(-rectArticleCut.Y);
                    sizebitmap.Width = (int)sizebitmap.Width;
                    sizebitmap.Height = (int)sizebitmap.Height;

                    // The code uses the four brushes by position: 0 is the header (a Grid) across
                    // the top, 1 the footer, 2 the left strip and 3 the right strip.
                    VisualBrush[] vb = this.GetArticleDataVisualBrush();
                    if (vb != null)
                    {
                        // On-screen panel sizes become image pixels through the ratio. For
                        // example, a header 40 px tall on screen with deffonh 1.5 gives hh = 60.
                        hh = (int)((vb[0].Visual as System.Windows.Controls.Grid).ActualHeight * deffonh);
                        fh = (int)((vb[1].Visual as System.Windows.Controls.Panel).ActualHeight * deffonh);
                        wl = (int)((vb[2].Visual as System.Windows.Controls.Panel).ActualWidth * deffonw);
                        wr = (int)((vb[3].Visual as System.Windows.Controls.Panel).ActualWidth * deffonw);

                        // The canvas grows by the panel thicknesses, and the image offset moves
                        // right by wl and down by hh so the image sits inside the frame.
                        sizebitmap.Width = (int)(sizebitmap.Width + wl + wr);
                        sizebitmap.Height = (int)(sizebitmap.Height + hh + fh);

                        iOffsetX = (int)(-rectArticleCut.X + wl);
                        iOffsetY = (int)(-rectArticleCut.Y + hh);

                        // The whole canvas is filled white and the image drawn first. Each panel
                        // then gets a white backing before its brush, so image pixels under a
                        // panel are hidden.
                        dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, sizebitmap.Width, sizebitmap.Height));
                        dc.DrawImage(bitmap, new Rect(iOffsetX, iOffsetY, bitmap.PixelWidth, bitmap.PixelHeight));

                        if (hh > 0)
                        {
                            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(wl, 0, sizebitmap.Width - wl - wr, hh));
                            dc.DrawRectangle(vb[0], null, new Rect(wl, 0, sizebitmap.Width - wl - wr, hh));
                            // Only a header with a positive height publishes its height in image
                            // pixels and copies dHeadHeightPixel into HeadHeightPixel.
                            HeaderHeightImgPixel = hh;
                            HeadHeightPixel = dHeadHeightPixel;
                        }
                        // The footer strip spans the same width as the header and sits on the
                        // bottom fh rows.
                        if (fh > 0)
                        {
                            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(wl, sizebitmap.Height - fh, sizebitmap.Width - wl - wr, fh));
                            dc.DrawRectangle(vb[1], null, new Rect(wl, sizebitmap.Height - fh, sizebitmap.Width - wl - wr, fh));
                        }
                        // The side strips run only between the header and footer, so the corners
                        // belong to the top and bottom panels.
                        if (wl > 0)
                        {
                            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, hh, wl, sizebitmap.Height - hh - fh));
                            dc.DrawRectangle(vb[2], null, new Rect(0, hh, wl, sizebitmap.Height - hh - fh));
                        }
                        if (wr > 0)
                        {
                            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(sizebitmap.Width - wr, hh, wr, sizebitmap.Height - hh - fh));
                            dc.DrawRectangle(vb[3], null, new Rect(sizebitmap.Width - wr, hh, wr, sizebitmap.Height - hh - fh));
                        }
                    }

                    // RenderTargetBitmap needs a positive size, so a cut or panel layout that
                    // leaves zero or less width or height is forced to 1 px.
                    if (sizebitmap.Width <= 0) sizebitmap.Width = 1;
                    if (sizebitmap.Height <= 0) sizebitmap.Height = 1;

                    rtb = new RenderTargetBitmap((int)(sizebitmap.Width), (int)(sizebitmap.Height), 96, 96, PixelFormats.Pbgra32);

                    // The context is closed only after the bitmap is created and all drawing is
                    // done, before the render.
                    dc.Close();

                    rtb.Render(dv);
                    // The second save repeats the first: the same quality rule, JPEG encoding, and
                    // overwriting filepath.
                    현재크기 = new Size(0, 0);
                    using (MemoryStream stream = new MemoryStream())
                    {
                        if (quality < 0 || quality > 100) quality = 100;

                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.QualityLevel = quality;

                        encoder.Frames.Add(BitmapFrame.Create(rtb));

                        using (var fileStream = File.Create(filepath))
                        {
                            encoder.Save(fileStream);
                            현재크기 = new Size(rtb.PixelWidth, rtb.PixelHeight);
                        }
                        rtb = null;
                    }
                }
                // Forces a collection so the large decoded bitmaps and render targets released
                // above are reclaimed before returning.
                GC.Collect();
                return 현재크기;
            }

            if (ParentArticle.nArticleMode == ArticleMode.RectArticle || ParentArticle.nArticleMode == ArticleMode.LineArticle) return null;
            // Article info is drawn only when both the caller asks for it and the clipping has
            // info display turned on.
            if (DrawArticleInfo == true && bShowFennevelArticleData == false) DrawArticleInfo = false;
            // Highlights survive only when both the caller's flag and the clipping's
            // bShowHighlight are true.
            if (bShowHighlight == false || DrawHighlight == false) DrawHighlight = false;
            if (bSingle == true)
            {
                // For a single save the settings flag replaces whatever the line above decided. If
                // the setting does not disable highlights, DrawHighlight becomes true even when
                // bShowHighlight is false.
                DrawHighlight = !mainWindow.setting.bDisableScrapArticleHighlightDataWhenSaveOrPrint;
            }
            // A cut is needed when rectArticleCut has any non-zero value, when there is exactly
            // one cut-out rectangle with non-zero width and height, or when there are two or more
            // cut-out rectangles.
            bool bNeedCut = false;
            if (rectArticleCut != new Rect(0, 0, 0, 0))
            {
                bNeedCut = true;
            }
            else
            {
                if (colCuttedRect.Count == 1)
                {
                    if (colCuttedRect[0].Width != 0 && colCuttedRect[0].Height != 0)
                    {
                        bNeedCut = true;
                    }
                }
                else if (colCuttedRect.Count > 1)
                {
                    bNeedCut = true;
                }
            }

            // Both paths are cleared before the header-merge attempt, so no value from an earlier
            // save survives into this one.
            ArticleInfoHeaderImagFilePath = "";
            ArticleTempImagFilePath = "";
            // The header-merge path is tried only for a user-made article with no cut, no pieces
            // and info display on, whose serial has exactly 18 characters.
            if (ParentArticle.nArticleMode == ArticleMode.UserMakeArticle && !bNeedCut && colFennevelArticle.Count == 0 && bShowFennevelArticleData && ParentArticle.strSerial.Length == 18)
            {
                if (SaveArticleHeaderToImageFile())
                {
                    // If the header image cannot be made or the merge returns null, the code falls
                    // through to the normal rendering below instead of returning.
                    Size? ss = MergeHeaderAndArticleToFile(filepath, DrawHighlight, ext, quality, sizeratio, margin_top, margin_bottom, margin_left, margin_right, OutLineEnable);
                    if (ss != null)
                    {
                        return ss;
                    }
                }
            }


            // Any exception below that is not caught by the inner handler is logged by the catch
            // at the end, and the method returns null.
            try
            {
                RenderTargetBitmap rtb;
                DrawingVisual dv = new DrawingVisual();
                DrawingContext dc = dv.RenderOpen();


                Size 현재크기 = new Size(0, 0);

                // User-made, online and air-news articles are drawn from the parent article's
                // local image file rather than from the page.
                if (ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || ParentArticle.nArticleMode == ArticleMode.OnlineArticle || ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    string SrcFilePath = ParentArticle.strArticleImageLocalPath;

                    string CutedImgFile = "";
                    string srcfileExtend = Path.GetExtension(SrcFilePath);
                    // An auto-cut split has its own pre-cut file beside the source. For example,
                    // "a.png" with nSplitIndex 7 maps to "a_cr0007.png". If that file is missing,
                    // CutedImgFile is reset and the crop path is used instead.
                    if (nSplitIndex > -1 && AutoCut == true) // 자동 잘라내기 처리된 파일은 그냥 이미지를 이용하여 처리한다.
                    {
                        CutedImgFile = SrcFilePath.Replace(srcfileExtend, "_cr" + nSplitIndex.ToString("D4") + srcfileExtend);
                        if (System.IO.File.Exists(CutedImgFile) == false)
                        {
                            CutedImgFile = "";
                        }
                    }
                    // The source file must exist even when a pre-cut file was found. Otherwise
                    // nothing is drawn and null is returned.
                    if (File.Exists(SrcFilePath) == false)
                    {
                        return default(Size?);
                    }

                    // The pre-cut image is used as is, with no crop. The canvas takes the image's
                    // own pixel size and the image is drawn at the origin.
                    if (CutedImgFile != "") // 이미 잘라내서 파일이 있다면... 바로 이용하자...
                    {
                        BitmapImage b = ImageTools.BitmapImageFromUri(new Uri(CutedImgFile));
                        double deffw = b.PixelWidth / (this.sizeOnPagePixel.Width);
                        double deffh = b.PixelHeight / (this.sizeOnPagePixel.Height);

                        Size sizeoff = new Size(b.PixelWidth, b.PixelHeight);
                        dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, sizeoff.Width, sizeoff.Height));
                        dc.DrawImage(b, new Rect(0, 0, b.PixelWidth, b.PixelHeight));
                        // Marker rectangles and cut-out rectangles below are shifted by the cut
                        // offset on this path.
                        if (DrawHighlight == true)
                        {
                            foreach (Marker markertemp in colMarker)
                            {
                                dc.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromArgb(markertemp.colorMarkerFillColor.A, markertemp.colorMarkerFillColor.R, markertemp.colorMarkerFillColor.G, markertemp.colorMarkerFillColor.B)), new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(markertemp.colorMarkerStrokeColor.A, markertemp.colorMarkerStrokeColor.R, markertemp.colorMarkerStrokeColor.G, markertemp.colorMarkerStrokeColor.B)), markertemp.dMarkerStrokeThickness), new Rect(markertemp.markerRect.X - rectArticleCut.X, markertemp.markerRect.Y - rectArticleCut.Y, markertemp.markerRect.Width, markertemp.markerRect.Height));
                            }
                        }
                        // Cut-out fills are drawn whatever the highlight flags say, each with its
                        // own MarkerFillBrush.
                        foreach (CuttedRect cr in colCuttedRect)
                        {
                            dc.DrawRectangle(cr.MarkerFillBrush, null, new Rect(cr.cutRect.X - rectArticleCut.X, cr.cutRect.Y - rectArticleCut.Y, cr.cutRect.Width, cr.cutRect.Height));
                        }
                        if (OutLineEnable == true)
                        {
                            System.Drawing.Color c = mainWindow.setting.colorArticleOutline;
                            Pen pen_articleoutline = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B)), mainWindow.setting.fArticleOutlineThickness);

                            // The half-thickness inset is the same as in the other branches. Here
                            // the size comes from the bitmap's Width and Height, not the canvas
                            // size.
                            int nDiffFromTwo = (int)(mainWindow.setting.fArticleOutlineThickness / 2);

                            // 외각선인 경우에는 size를 조절해서 그려주도록 한다.
                            dc.DrawRectangle(Brushes.Transparent, pen_articleoutline, new Rect(nDiffFromTwo, nDiffFromTwo, b.Width - (int)(mainWindow.setting.fArticleOutlineThickness), b.Height - (int)(mainWindow.setting.fArticleOutlineThickness)));
                        }


                        // The render target is made at the pre-cut image's pixel size, so anything
                        // drawn beyond it is clipped.
                        rtb = new RenderTargetBitmap((int)sizeoff.Width, (int)sizeoff.Height, 96, 96, PixelFormats.Pbgra32);
                        dc.Close();
                        rtb.Render(dv);

                        현재크기 = new Size(0, 0);
                        // The WPF render is passed through an in-memory BMP into a GDI+ Bitmap, so
                        // GDI+ codecs can write the format chosen from ext.
                        using (MemoryStream bufferMemStream = new MemoryStream())
                        {
                            BmpBitmapEncoder bitmapEncoder = new BmpBitmapEncoder();
                            bitmapEncoder.Frames.Add(BitmapFrame.Create(rtb));
                            bitmapEncoder.Save(bufferMemStream);

                            // 출력 파일을 저장한다..                            
                            System.Drawing.Bitmap saveBitmap = new System.Drawing.Bitmap(bufferMemStream);
                            // GDI+ bitmaps read from a stream keep the stream's DPI. Forcing 96
                            // keeps the saved resolution consistent with the WPF canvas.
                            if (saveBitmap.VerticalResolution != 96 || saveBitmap.HorizontalResolution != 96) saveBitmap.SetResolution(96, 96);
                            ext = ext.ToUpper();
                            if (quality < 0 || quality > 100) quality = 100;
                            // The codec is chosen from ext uppercased with dots removed. ".jpg"
                            // becomes "JPG" and maps to JPEG, while an unknown value such as "gif"
                            // falls to PNG. The quality parameter is passed whichever codec is
                            // chosen.
                            ImageCodecInfo codecInfo = GetEncoderInfo("image/png");
                            EncoderParameter parameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                            switch (ext.Replace(".", ""))
                            {
                                case "BMP":
                                case "BITMAP":
                                    codecInfo = GetEncoderInfo("image/bmp");
                                    break;
                                case "PNG":
                                    codecInfo = GetEncoderInfo("image/png");
                                    break;
                                case "JPG":
                                case "JPEG":
                                    codecInfo = GetEncoderInfo("image/jpeg");
                                    break;
                                default:
                                    codecInfo = GetEncoderInfo("image/png");
                                    break;
                            }
                            EncoderParameters paramaters = new EncoderParameters(1);
                            paramaters.Param[0] = parameter;

                            // An existing target file is deleted before the save, so a failed save
                            // leaves no file at that path.
                            if (File.Exists(filepath) == true)
                            {
                                File.Delete(filepath);
                            }
                            // The scaled copy replaces saveBitmap, so the size returned is the
                            // scaled one. For example, 1000x800 with sizeratio 0.5 is written and
                            // returned as 500x400.
                            if (sizeratio != 1.0f)
                            {
                                saveBitmap = new System.Drawing.Bitmap(saveBitmap, (int)(saveBitmap.Width * sizeratio), (int)(saveBitmap.Height * sizeratio));
                            }

                            saveBitmap.Save(filepath, codecInfo, paramaters);

                            현재크기 = new Size(saveBitmap.Width, saveBitmap.Height);

                            saveBitmap.Dispose();
                            saveBitmap = null;
                        }
                        if (rtb != null) rtb = null;
                        GC.Collect();
                        return 현재크기;
                    }
                    else
                    {
                        // Crop path: the source is decoded through GDI+ and copied into a new
                        // Bitmap while the stream is still open. GDI+ images need their source
                        // stream for their lifetime, and the copy lets the stream close at the end
                        // of the using.
                        Image imgPhoto;
                        try
                        {
                            Bitmap imgChange;
                            using (FileStream imgStream = new FileStream(ParentArticle.strArticleImageLocalPath, FileMode.Open, FileAccess.Read))
                            {
                                imgPhoto = Image.FromStream(imgStream);
                                imgChange = new Bitmap(imgPhoto);
                            }

                            // The working copy is forced to 96 DPI, so pixel and WPF unit sizes
                            // agree when it is later drawn.
                            if (imgChange.VerticalResolution != 96 || imgChange.HorizontalResolution != 96) imgChange.SetResolution(96, 96);

                            // The crop keeps the image less its margins. For example, a 2000x3000
                            // image with cut (100,200,150,250) becomes 1750x2550 taken from
                            // (100,200).
                            Size rectartsize = new Size(imgChange.Width - rectArticleCut.X - rectArticleCut.Width, imgChange.Height - rectArticleCut.Y - rectArticleCut.Height);

                            // A crop rectangle that runs outside the image makes Clone throw,
                            // which the catch below logs before returning null.
                            Bitmap croppedimg = imgChange.Clone(new System.Drawing.Rectangle((int)rectArticleCut.X, (int)rectArticleCut.Y, (int)rectartsize.Width, (int)rectartsize.Height), imgChange.PixelFormat);
                            if (croppedimg.VerticalResolution != 96 || croppedimg.HorizontalResolution != 96) croppedimg.SetResolution(96, 96);

                            imgChange.Dispose();
                            imgChange = null;

                            if (imgPhoto != null)
                            {
                                imgPhoto.Dispose();
                                imgPhoto = null;
                            }

                            ext = ext.ToUpper();
                            if (quality < 0 || quality > 100) quality = 100;

                            // An overlay pass goes through a temporary PNG with a fresh GUID name
                            // in the application's temp folder.
                            string tempFile = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".png";

                            if (File.Exists(tempFile) == true)
                            {
                                File.Delete(tempFile);
                            }


                            // Fast path: with no cut-outs, no highlights and no outline to draw, the cropped
                            // bitmap is encoded straight to the target without a WPF render pass.
                            if (colCuttedRect.Count == 0 && OutLineEnable == false)
                            {
                                // Besides having no cut-outs and no outline, the fast path needs
                                // no highlighting. That holds when DrawHighlight is false or when
                                // it is true but colMarker is empty.
                                if (DrawHighlight == false || colMarker.Count == 0)
                                {
                                    ImageCodecInfo codecInfo = GetEncoderInfo("image/png");
                                    EncoderParameter parameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                                    switch (ext.Replace(".", ""))
                                    {
                                        case "BMP":
                                        case "BITMAP":
                                            codecInfo = GetEncoderInfo("image/bmp");
                                            break;
                                        case "PNG":
                                            codecInfo = GetEncoderInfo("image/png");
                                            break;
                                        case "JPG":
                                        case "JPEG":
                                            codecInfo = GetEncoderInfo("image/jpeg");
                                            break;
                                        default:
                                            codecInfo = GetEncoderInfo("image/png");
                                            break;
                                    }

                                    EncoderParameters paramaters = new EncoderParameters(1);
                                    paramaters.Param[0] = parameter;

                                    if (File.Exists(filepath) == true)
                                    {
                                        File.Delete(filepath);
                                    }

                                    // Scaling happens after the crop, so sizeratio applies to the
                                    // cropped size and the returned size reflects it.
                                    if (sizeratio != 1.0f)
                                    {
                                        croppedimg = new Bitmap(croppedimg, (int)(croppedimg.Width * sizeratio), (int)(croppedimg.Height * sizeratio));
                                    }

                                    croppedimg.Save(filepath, codecInfo, paramaters);

                                    Size sizeresult = new Size(croppedimg.Width, croppedimg.Height);

                                    croppedimg.Dispose();
                                    croppedimg = null;
                                    GC.Collect();
                                    return sizeresult;
                                }
                            }

                            // Overlay path: the crop is saved to the temp PNG at quality 100 and
                            // reloaded as a WPF image, so markers and cut-outs can be drawn over
                            // it with a DrawingContext.
                            ImageCodecInfo codecInfo_temp = GetEncoderInfo("image/png");
                            EncoderParameter parameter_temp = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (byte)100);
                            EncoderParameters paramaters_temp = new EncoderParameters(1);
                            paramaters_temp.Param[0] = parameter_temp;
                            croppedimg.Save(tempFile, codecInfo_temp, paramaters_temp);
                            Size sizeresult_temp = new Size(croppedimg.Width, croppedimg.Height);
                            croppedimg.Dispose();
                            croppedimg = null;

                            // The reloaded image has the cropped pixel size, which becomes the
                            // canvas size for this pass.
                            BitmapImage b = ImageTools.BitmapImageFromUri(new Uri(tempFile));
                            double deffw = b.PixelWidth / (this.sizeOnPagePixel.Width);
                            double deffh = b.PixelHeight / (this.sizeOnPagePixel.Height);

                            Size sizeoff = new Size(b.PixelWidth, b.PixelHeight);
                            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, sizeoff.Width, sizeoff.Height));
                            dc.DrawImage(b, new Rect(0, 0, b.PixelWidth, b.PixelHeight));
                            // The image is already cropped, so marker rectangles in source
                            // coordinates are moved up and left by the cut margins to land on the
                            // same pixels.
                            if (DrawHighlight == true)
                            {
                                foreach (Marker markertemp in colMarker)
                                {
                                    dc.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromArgb(markertemp.colorMarkerFillColor.A, markertemp.colorMarkerFillColor.R, markertemp.colorMarkerFillColor.G, markertemp.colorMarkerFillColor.B)), new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(markertemp.colorMarkerStrokeColor.A, markertemp.colorMarkerStrokeColor.R, markertemp.colorMarkerStrokeColor.G, markertemp.colorMarkerStrokeColor.B)), markertemp.dMarkerStrokeThickness), new Rect(markertemp.markerRect.X - rectArticleCut.X, markertemp.markerRect.Y - rectArticleCut.Y, markertemp.markerRect.Width, markertemp.markerRect.Height));
                                }
                            }

                            // Cut-out rectangles use the same negative offsets as the markers. For
                            // example, a cut-out at x = 500 with a left cut of 100 is drawn at x =
                            // 400.
                            int iOffsetX2 = (int)(-rectArticleCut.X);
                            int iOffsetY2 = (int)(-rectArticleCut.Y);
                            foreach (CuttedRect cr in colCuttedRect)
                            {
                                dc.DrawRectangle(cr.MarkerFillBrush, null, new Rect(iOffsetX2 + cr.cutRect.X, iOffsetY2 + cr.cutRect.Y, cr.cutRect.Width, cr.cutRect.Height));
                            }
                            if (OutLineEnable == true)
                            {
                                System.Drawing.Color c = mainWindow.setting.colorArticleOutline;
                                Pen pen_articleoutline = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B)), mainWindow.setting.fArticleOutlineThickness);

                                int nDiffFromTwo = (int)(mainWindow.setting.fArticleOutlineThickness / 2);

                                // 외각선인 경우에는 size를 조절해서 그려주도록 한다.
                                dc.DrawRectangle(Brushes.Transparent, pen_articleoutline, new Rect(nDiffFromTwo, nDiffFromTwo, b.Width - (int)(mainWindow.setting.fArticleOutlineThickness), b.Height - (int)(mainWindow.setting.fArticleOutlineThickness)));
                            }


                            // From here the save repeats the pre-cut path: render, pass through an
                            // in-memory BMP to GDI+, choose the codec from ext, and apply
                            // sizeratio.
                            rtb = new RenderTargetBitmap((int)sizeoff.Width, (int)sizeoff.Height, 96, 96, PixelFormats.Pbgra32);
                            dc.Close();
                            rtb.Render(dv);

                            현재크기 = new Size(0, 0);
                            using (MemoryStream bufferMemStream = new MemoryStream())
                            {
                                BmpBitmapEncoder bitmapEncoder = new BmpBitmapEncoder();
                                bitmapEncoder.Frames.Add(BitmapFrame.Create(rtb));
                                bitmapEncoder.Save(bufferMemStream);
                                // The render target is released as soon as its pixels are encoded
                                // into the memory stream.
                                rtb = null;

                                // 출력 파일을 저장한다..                            
                                System.Drawing.Bitmap saveBitmap = new System.Drawing.Bitmap(bufferMemStream);
                                if (saveBitmap.VerticalResolution != 96 || saveBitmap.HorizontalResolution != 96) saveBitmap.SetResolution(96, 96);
                                ext = ext.ToUpper();
                                if (quality < 0 || quality > 100) quality = 100;
                                ImageCodecInfo codecInfo = GetEncoderInfo("image/png");
                                EncoderParameter parameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                                switch (ext.Replace(".", ""))
                                {
                                    case "BMP":
                                    case "BITMAP":
                                        codecInfo = GetEncoderInfo("image/bmp");
                                        break;
                                    case "PNG":
                                        codecInfo = GetEncoderInfo("image/png");
                                        break;
                                    case "JPG":
                                    case "JPEG":
                                        codecInfo = GetEncoderInfo("image/jpeg");
                                        break;
                                    default:
                                        codecInfo = GetEncoderInfo("image/png");
                                        break;
                                }

                                EncoderParameters paramaters = new EncoderParameters(1);
                                paramaters.Param[0] = parameter;

                                // The target is deleted first, as in the other GDI+ saves.
                                if (File.Exists(filepath) == true)
                                {
                                    File.Delete(filepath);
                                }

                                if (sizeratio != 1.0f)
                                {
                                    saveBitmap = new System.Drawing.Bitmap(saveBitmap, (int)(saveBitmap.Width * sizeratio), (int)(saveBitmap.Height * sizeratio));
                                }

                                saveBitmap.Save(filepath, codecInfo, paramaters);

                                현재크기 = new Size(saveBitmap.Width, saveBitmap.Height);

                                saveBitmap.Dispose();
                                saveBitmap = null;
                            }
                            GC.Collect();
                            return 현재크기;

                        }
                        catch (System.Exception e)
                        {
                            // Errors in the image-file paths are logged here and end in a null
                            // result. They never reach the outer catch.
                            System.Diagnostics.Trace.WriteLine(e.Message);
                            String error = "FennevelArticle.SaveToImageFile() Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, error);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
                        }
                        return default(Size?);
                    }
                }
                else if (ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    // Text box articles render at the clipping's on-page size, so the output has
                    // the same pixel size as the box on screen.
                    Size sizeoff = new Size(this.sizeOnPagePixel.Width, this.sizeOnPagePixel.Height);
                    rtb = new RenderTargetBitmap((int)sizeoff.Width, (int)sizeoff.Height,
                                                    96, 96, PixelFormats.Pbgra32);

                    // The text box is placed in an off-screen window and shown, which gives it a
                    // layout pass so the VisualBrush below has sized content to paint.
                    TextBox tb = GetTextBox();
                    tb.Width = this.sizeOnPagePixel.Width;
                    tb.Height = this.sizeOnPagePixel.Height;
                    Window w = new Window();
                    w.Left = 10000;
                    w.Top = 10000;
                    w.Content = tb;
                    w.Show();
                    w.InvalidateArrange();
                    // The white fill sits under the text box brush, so transparent parts of the
                    // box come out white in the JPEG.
                    dc.DrawRectangle(System.Windows.Media.Brushes.White, null, new Rect(0, 0, this.sizeOnPagePixel.Width, this.sizeOnPagePixel.Height));

                    dc.DrawRectangle(new VisualBrush(tb), null, new Rect(0, 0, (int)(this.sizeOnPagePixel.Width), (int)(this.sizeOnPagePixel.Height)));
                    // The window is closed right after the brush rectangle is recorded. The render
                    // happens after the shared dc.Close below.
                    w.Close();
                }
                else
                {
                    // 현재 페이지 상에서의 스크랩 조각의 정보
                    string filepathstr = ParentArticle.strArticleImageLocalPath;
                    // Page-clipping modes draw from the parent article's page image, so a missing
                    // file returns null before anything is drawn.
                    if (!File.Exists(filepathstr))
                    {
                        return default(Size?);
                    }
                    // A sibling file with ".gamma" appended is preferred when present, and then no
                    // gamma is applied on the fly.
                    if (File.Exists(filepathstr + ".gamma"))
                    {
                        filepathstr = filepathstr + ".gamma";
                    }

                    float gammaValue = fGammaValue;
                    BitmapImage bitmap = null;
                    // Gamma is applied while loading only when fGammaValue is neither 0 nor 1 and
                    // no ".gamma" file is in use. For example, 1.2 with no sibling file goes
                    // through AdjustGammaFileToBitmap.
                    if (gammaValue != 0.0f && gammaValue != 1.0f && filepathstr.IndexOf(".gamma") == -1)
                    {
                        System.Drawing.Bitmap result = ImageTools.AdjustGammaFileToBitmap(filepathstr, fGammaValue);
                        bitmap = ImageTools.BitmapToImageSource(result);
                        result.Dispose();
                    }
                    else
                    {
                        // Without a gamma adjustment the image file is loaded directly from its
                        // path.
                        bitmap = ImageTools.BitmapImageFromUri(new Uri(filepathstr));
                    }

                    // A load that yields no bitmap ends the save with null.
                    if (bitmap == null)
                    {
                        GC.Collect();
                        return default(Size?);
                    }

                    // Bitmap pixels per on-page pixel of this clipping. For example, a 2400 px
                    // wide page image shown 800 px wide gives 3.0, which scales the info panels.
                    double deffw = bitmap.PixelWidth / this.sizeOnPagePixel.Width;
                    double deffh = bitmap.PixelHeight / this.sizeOnPagePixel.Height;

                    // The canvas is the page image less its cut margins. For example, a left cut
                    // of 100 means the image is drawn at x = -100 so the margin falls off the
                    // canvas.
                    Size sizebitmap = new Size(bitmap.PixelWidth - rectArticleCut.X - rectArticleCut.Width, bitmap.PixelHeight - rectArticleCut.Y - rectArticleCut.Height);
                    int hh = 0, fh = 0, wl = 0, wr = 0;
                    int iOffsetX = (int)(-rectArticleCut.X);
                    int iOffsetY = (int)(-rectArticleCut.Y);
                    sizebitmap.Width = (int)sizebitmap.Width;
                    sizebitmap.Height = (int)sizebitmap.Height;
                    // The info frame is built as in the compositing pass: the canvas grows by the
                    // panel sizes, the image offset moves by wl and hh, and each panel gets a
                    // white backing and then its brush.
                    if (DrawArticleInfo == true)
                    {
                        VisualBrush[] vb = this.GetArticleDataVisualBrush();
                        if (vb != null)
                        {
                            hh = (int)((vb[0].Visual as System.Windows.Controls.Grid).ActualHeight * deffh);
                            fh = (int)((vb[1].Visual as System.Windows.Controls.Panel).ActualHeight * deffh);
                            wl = (int)((vb[2].Visual as System.Windows.Controls.Panel).ActualWidth * deffw);
                            wr = (int)((vb[3].Visual as System.Windows.Controls.Panel).ActualWidth * deffw);

                            sizebitmap.Width = (int)(sizebitmap.Width + wl + wr);
                            sizebitmap.Height = (int)(sizebitmap.Height + hh + fh);

                            iOffsetX = (int)(-rectArticleCut.X + wl);
                            iOffsetY = (int)(-rectArticleCut.Y + hh);

                            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, sizebitmap.Width, sizebitmap.Height));
                            dc.DrawImage(bitmap, new Rect(iOffsetX, iOffsetY, bitmap.PixelWidth, bitmap.PixelHeight));

                            if (hh > 0)
                            {
                                dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(wl, 0, sizebitmap.Width - wl - wr, hh));
                                dc.DrawRectangle(vb[0], null, new Rect(wl, 0, sizebitmap.Width - wl - wr, hh));
                                // The header height recorded here is in image pixels of the saved
                                // file, not on-page pixels.
                                HeaderHeightImgPixel = hh;
                                HeadHeightPixel = dHeadHeightPixel;
                            }
                            if (fh > 0)
                            {
                                dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(wl, sizebitmap.Height - fh, sizebitmap.Width - wl - wr, fh));
                                dc.DrawRectangle(vb[1], null, new Rect(wl, sizebitmap.Height - fh, sizebitmap.Width - wl - wr, fh));
                            }
                            if (wl > 0)
                            {
                                dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, hh, wl, sizebitmap.Height - hh - fh));
                                dc.DrawRectangle(vb[2], null, new Rect(0, hh, wl, sizebitmap.Height - hh - fh));
                            }
                            if (wr > 0)
                            {
                                dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(sizebitmap.Width - wr, hh, wr, sizebitmap.Height - hh - fh));
                                dc.DrawRectangle(vb[3], null, new Rect(sizebitmap.Width - wr, hh, wr, sizebitmap.Height - hh - fh));
                            }
                        }
                    }
                    else
                    {
                        // Without article info, only the white background and the offset image are
                        // drawn, and the canvas stays at the cropped size.
                        dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, sizebitmap.Width, sizebitmap.Height));
                        dc.DrawImage(bitmap, new Rect(iOffsetX, iOffsetY, bitmap.PixelWidth, bitmap.PixelHeight));
                    }

                    // Marker positions get iOffsetX and iOffsetY, which include the cut margins
                    // and any left or header panel widths, so markers stay on the same image
                    // pixels.
                    if (DrawHighlight == true)
                    {
                        foreach (Marker markertemp in colMarker)
                        {
                            dc.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromArgb(markertemp.colorMarkerFillColor.A, markertemp.colorMarkerFillColor.R, markertemp.colorMarkerFillColor.G, markertemp.colorMarkerFillColor.B)), new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(markertemp.colorMarkerStrokeColor.A, markertemp.colorMarkerStrokeColor.R, markertemp.colorMarkerStrokeColor.G, markertemp.colorMarkerStrokeColor.B)), markertemp.dMarkerStrokeThickness), new Rect(iOffsetX + markertemp.markerRect.X, iOffsetY + markertemp.markerRect.Y, markertemp.markerRect.Width, markertemp.markerRect.Height));
                        }
                    }
                    // Each cut-out fill is drawn with the same offsets as the markers.
                    foreach (CuttedRect cr in colCuttedRect)
                    {
                        double y = iOffsetY + cr.cutRect.Y;
                        double h = cr.cutRect.Height;
                        // A cut-out that starts above the header's lower edge is trimmed so it
                        // cannot paint over the header. For example, y = 40, hh = 60 and height
                        // 100 give y = 60 and h = 80.
                        if (y < hh)
                        {
                            h = h + (y - hh);
                            y = hh;
                        }
                        // A cut-out lying entirely within the header area ends with zero or
                        // negative height and is skipped.
                        if (h > 0)
                        {
                            dc.DrawRectangle(cr.MarkerFillBrush, null, new Rect(iOffsetX + cr.cutRect.X, y, cr.cutRect.Width, h));
                        }
                    }
                    if (OutLineEnable == true)
                    {
                        System.Drawing.Color c = mainWindow.setting.colorArticleOutline;
                        Pen pen_articleoutline = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B)), mainWindow.setting.fArticleOutlineThickness);

                        // The outline inset is the same as elsewhere, sized here from the canvas
                        // including any panels.
                        int nDiffFromTwo = (int)(mainWindow.setting.fArticleOutlineThickness / 2);

                        // 외각선인 경우에는 size를 조절해서 그려주도록 한다.
                        dc.DrawRectangle(Brushes.Transparent, pen_articleoutline, new Rect(nDiffFromTwo, nDiffFromTwo, sizebitmap.Width - (int)(mainWindow.setting.fArticleOutlineThickness), sizebitmap.Height - (int)(mainWindow.setting.fArticleOutlineThickness)));
                    }
                    // These guards keep RenderTargetBitmap from receiving a zero or negative size
                    // when the cut margins consume the whole image.
                    if (sizebitmap.Width <= 0) sizebitmap.Width = 1;
                    if (sizebitmap.Height <= 0) sizebitmap.Height = 1;

                    // The render target is made only after all drawing commands are recorded, and
                    // the shared code below closes dc and renders.
                    rtb = new RenderTargetBitmap((int)sizebitmap.Width, (int)sizebitmap.Height, 96, 96, PixelFormats.Pbgra32);
                }

                // The text box and page-clipping modes both end here. Their drawing is committed
                // by closing the context and then rendered to the target.
                dc.Close();
                rtb.Render(dv);
                Size 현재크기_2 = new Size(0, 0);
                using (MemoryStream stream = new MemoryStream())
                {
                    // The same quality rule applies as in the other saves: any value outside 0–100
                    // becomes 100.
                    if (quality < 0 || quality > 100) quality = 100;

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = quality;

                    encoder.Frames.Add(BitmapFrame.Create(rtb));

                    // These modes encode JPEG through WPF, and File.Create replaces any existing
                    // file at filepath.
                    using (var fileStream = File.Create(filepath))
                    {
                        encoder.Save(fileStream);
                        현재크기_2 = new Size(rtb.PixelWidth, rtb.PixelHeight);
                    }
                    rtb = null;
                }
                // Forces a collection before returning, so the large bitmaps released above are
                // reclaimed promptly.
                GC.Collect();
                return 현재크기_2;
            }
            catch (System.Exception e)
            {
                // The error line prints HResult as eight hex digits. For example, -2147024809
                // appears as 0x80070057. The help link, source, stack trace and target site follow
                // on separate lines.
                System.Diagnostics.Trace.WriteLine(e.Message);
                String error = "FennevelArticle.SaveToImageFile() Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, error);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
            // This point is reached only after the outer catch has logged an exception, so the
            // result is null.
            GC.Collect();
            return default(Size?);
        }

    }
}
