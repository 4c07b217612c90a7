/*
 * Builds and caches an article's scrap image as a JPEG and draws it onto print and screen
 * surfaces. MakeDefaultScrapImageFile is the hub. It reuses the normal or the X2 file when the
 * ".set" sidecar beside it still matches the current highlight, quality, file length and cut.
 * Otherwise it deletes the file, rebuilds it through SaveToImageFile and rewrites the sidecar,
 * updating strScrapImageFilePath or strScrapImageFilePathX2, ScrapImageSize or ScrapImageSizeX2,
 * and possibly strGUID. The two Draw methods call it first, then scale the image onto
 * sizeOnPagePixel at pointOnPagePixel with article or page rotation and an optional outline.
 * RenderToBitmap and SaveArticleHeaderToImageFile turn the cached file, or the header visual, into
 * a RenderTargetBitmap or a ".header" JPEG.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

using Size = System.Windows.Size;
using Pen = System.Drawing.Pen;

namespace TelriTix
{
    public partial class FennevelArticle
    {
        /// <summary>
        /// Draws this article's scrap image on a GDI+ Graphics for printing. Page-pixel positions
        /// and sizes are turned into printable-area units by the ratio szPntbleArea/spSize on each
        /// axis, and fLeftMargin shifts X. When ParentScrapPage.nRotate is 1, the whole Graphics is
        /// rotated a quarter turn and the two ratios are crossed. szPntbleAreaMargin and bHeader
        /// are not read here.
        /// </summary>
        public void DrawOnDrawingGraphics(System.Drawing.Graphics gr, Size szPntbleArea,
            Size szPntbleAreaMargin, Size spSize, bool bHighlight = true, bool bHeader = true, bool bOutLineArticle = false, float fLeftMargin = 0.0f)
        {
            // 페이지 출력시 기사 이미지를 Print DrawingVisual에 출력한다.
            string strImagePath = this.MakeDefaultScrapImageFile(bHighlight,false, true, false, 90);
            Thread.Sleep(10);
            System.GC.Collect();
            // An empty path means the cache could not be built or the save returned no size, so
            // nothing is drawn for this article.
            if (strImagePath == "")
                return;

            try
            {
                // sizeOrgArticlePixel is filled lazily from ScrapImageSize.
                // MakeDefaultScrapImageFile sets ScrapImageSize on a rebuild, while on a cache hit
                // it keeps the value from an earlier build.
                if (ParentArticle.sizeOrgArticlePixel.Width == 0 || ParentArticle.sizeOrgArticlePixel.Height == 0)
                {
                    ParentArticle.sizeOrgArticlePixel = this.ScrapImageSize ;
                }

                if (ParentArticle.sizeOrgArticlePixel.Width == 0 || ParentArticle.sizeOrgArticlePixel.Height == 0)
                {
                    ParentArticle.sizeOrgArticlePixel = this.ScrapImageSize;
                }

                // The scale factors below divide by these sizes, so a size that is still zero
                // stops drawing here rather than producing infinite scales.
                if (ParentArticle.sizeOrgArticlePixel.Width == 0 || ParentArticle.sizeOrgArticlePixel.Height == 0)
                    return;



                // The bitmap is opened from the strScrapImageFilePath field. On the
                // normal-resolution path this is the same file MakeDefaultScrapImageFile just
                // returned.
                Bitmap bm = new Bitmap(strScrapImageFilePath);
                if (bm == null)
                    return ;


                double dX ;
                double dY;

                // dX and dY map image pixels to page pixels. When the article holds sub-articles,
                // the image's own size is the reference. Otherwise sizeOrgArticlePixel is the
                // reference, so an image larger than the original article is drawn proportionally
                // larger. Example: sizeOnPagePixel.Width 300 and reference width 600 give dX 0.5;
                // with szPntbleArea.Width 800 and spSize.Width 400, a 600-pixel-wide image is
                // drawn 600 × 0.5 × 2 = 600 units wide.
                if ( this.colFennevelArticle.Count> 0){
                    dX = sizeOnPagePixel.Width / bm.Width;
                    dY = sizeOnPagePixel.Height / bm.Height;

                }else
                {
                    dX = sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width;
                    dY = sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height;
                }
                // With an unrotated page, only the article's own nRotateArticle quarter turns
                // apply, and X and Y use their own printable ratios.
                if (ParentScrapPage.nRotate == 0) {
                    // RotateFlip turns the bitmap in place, clockwise for 1 and anticlockwise for
                    // 3. Any other value draws no image, though the outline below may still be
                    // drawn.
                    switch (this.nRotateArticle)
                    {
                        case 0:
                            gr.DrawImage(bm,
                            (float)(pointOnPagePixel.X * (szPntbleArea.Width / spSize.Width) + fLeftMargin)  ,
                            (float)(pointOnPagePixel.Y * (szPntbleArea.Height / spSize.Height)),
                            (float)(bm.Width * dX * (szPntbleArea.Width / spSize.Width)),
                            (float)(bm.Height * dY * (szPntbleArea.Height / spSize.Height)));
                            break;
                        // After a quarter turn, bm.Width is the old height, so it is paired with
                        // dY and the new height with dX. Example: a 600×200 image with dX 0.5 and
                        // dY 0.25 unrotated covers 300×50; rotated, it is 200×600 and covers 200 ×
                        // 0.25 = 50 by 600 × 0.5 = 300.
                        case 1:
                            bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            gr.DrawImage(bm,
                                (float)(pointOnPagePixel.X * (szPntbleArea.Width / spSize.Width) + fLeftMargin),
                                (float)(pointOnPagePixel.Y * (szPntbleArea.Height / spSize.Height)),
                                (float)(bm.Width * dY * (szPntbleArea.Width / spSize.Width)),
                                (float)(bm.Height * dX * (szPntbleArea.Height / spSize.Height)));
                            break;
                        case 2:
                            bm.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            gr.DrawImage(bm,
                                (float)(pointOnPagePixel.X * (szPntbleArea.Width / spSize.Width) + fLeftMargin),
                                (float)(pointOnPagePixel.Y * (szPntbleArea.Height / spSize.Height)),
                                (float)(bm.Width * dX * (szPntbleArea.Width / spSize.Width)),
                                (float)(bm.Height * dY * (szPntbleArea.Height / spSize.Height)));
                            break;
                        case 3:
                            // Three quarter turns also swap the sides, so dX and dY cross over
                            // exactly as in case 1.
                            bm.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            gr.DrawImage(bm,
                                (float)(pointOnPagePixel.X * (szPntbleArea.Width / spSize.Width) + fLeftMargin),
                                (float)(pointOnPagePixel.Y * (szPntbleArea.Height / spSize.Height)),
                                (float)(bm.Width * dY * (szPntbleArea.Width / spSize.Width)),
                                (float)(bm.Height * dX * (szPntbleArea.Height / spSize.Height)));
                            break;
                    }

                    // The outline needs bOutLineArticle. A text-box article also needs
                    // bTextboxArticleOutlineEnable, and an image article also needs
                    // bImageArticleOutlineEnable; other modes need only bOutLineArticle.
                    if (bOutLineArticle
                        && (this.mainWindow.setting.bTextboxArticleOutlineEnable || this.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle)
                        && (this.mainWindow.setting.bImageArticleOutlineEnable || this.ParentArticle.nArticleMode != ArticleMode.ImageArticle)
                        )
                    {
                        // 3.6 기사 외곽선 출력
                        int tgnGap = this.mainWindow.setting.nArticleOutlineMargin;
                        Pen pen = new Pen(
                            this.mainWindow.setting.colorArticleOutline,
                            this.mainWindow.setting.fArticleOutlineThickness);

                      // The rectangle is the drawn image bounds grown by 1 + nArticleOutlineMargin
                      // on each side. With a margin of 3, X and Y move back by 4 and width and
                      // height grow by 8. It uses the current bm.Width with dX, as in the
                      // unrotated case.
                      Rectangle rect = new Rectangle(
                            (int)(pointOnPagePixel.X * (szPntbleArea.Width / spSize.Width) + fLeftMargin) - 1 - tgnGap,
                        (int)(pointOnPagePixel.Y * (szPntbleArea.Height / spSize.Height)) - 1 - tgnGap,
                            (int)(bm.Width * dX * (szPntbleArea.Width / spSize.Width)) + 2 + tgnGap + tgnGap,
                            (int)(bm.Height * dY * (szPntbleArea.Height / spSize.Height)) + 2 + tgnGap + tgnGap);

                        gr.DrawRectangle(pen, rect);
                    }

                }
                else if (ParentScrapPage.nRotate == 1)
                {
                    int tnDir = 0;
                    // tnDir stays 0 when bRotatePagePrintDirectionLeft is set and becomes 1
                    // otherwise; it only picks which way the page is turned.
                    if(!mainWindow.setting.bRotatePagePrintDirectionLeft)
                        tnDir = 1 ;
                    if(tnDir== 0)
                    { 
                      // GDI+ prepends these transforms, so the translation applies before the
                      // rotation. A page point (x, y) lands on the device at (y, H − x), where H
                      // is szPntbleArea.Height. Page X therefore runs up the printable height,
                      // which is why X is scaled by szPntbleArea.Height/spSize.Width below.
                      gr.RotateTransform(-90);
                      gr.TranslateTransform(-(float)szPntbleArea.Height, 0);

                    }else
                    {
                       
                        // In this direction a page point (x, y) lands on the device at (W − y, x),
                        // where W is szPntbleArea.Width. Page X runs down the printable height and
                        // page Y runs leftward across the width.
                        gr.RotateTransform(90);
                        gr.TranslateTransform(0, -(float)szPntbleArea.Width);
                    }

                    // Inside the rotated space, fLeftMargin is added to the rotated X, so it
                    // shifts the image along the printable height rather than across the width.
                    switch(this.nRotateArticle)
                    {
                        case 0:
                            gr.DrawImage(bm,
                            (float)(pointOnPagePixel.X * (szPntbleArea.Height / spSize.Width )) + fLeftMargin,
                            (float)(pointOnPagePixel.Y * (szPntbleArea.Width / spSize.Height)),
                            (float)(bm.Width * dX * (szPntbleArea.Height / spSize.Width)),
                            (float)(bm.Height * dY * (szPntbleArea.Width / spSize.Height)));
                            break;
                        case 1:
                            bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            gr.DrawImage(bm,
                                (float)(pointOnPagePixel.X * (szPntbleArea.Height / spSize.Width)) + fLeftMargin,
                                (float)(pointOnPagePixel.Y * (szPntbleArea.Width / spSize.Height)),
                                (float)(bm.Width * dY * (szPntbleArea.Height / spSize.Width)),
                                (float)(bm.Height * dX * (szPntbleArea.Width / spSize.Height)));
                            break;
                        case 2:
                            bm.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            gr.DrawImage(bm,
                                (float)(pointOnPagePixel.X * (szPntbleArea.Height / spSize.Width)) + fLeftMargin,
                                (float)(pointOnPagePixel.Y * (szPntbleArea.Width / spSize.Height)),
                                (float)(bm.Width * dX * (szPntbleArea.Height / spSize.Width)),
                                (float)(bm.Height * dY * (szPntbleArea.Width / spSize.Height)));
                            break;
                        case 3:
                            bm.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            gr.DrawImage(bm,
                                (float)(pointOnPagePixel.X * (szPntbleArea.Height / spSize.Width)) + fLeftMargin,
                                (float)(pointOnPagePixel.Y * (szPntbleArea.Width / spSize.Height)),
                                (float)(bm.Width * dY * (szPntbleArea.Height / spSize.Width)),
                                (float)(bm.Height * dX * (szPntbleArea.Width / spSize.Height)));
                            break;
                    }

                    // The nested tests apply the same mode and setting rules as the unrotated
                    // outline.
                    if (bOutLineArticle)
                    {
                        // 기사외곽선 그리기
                        if (this.mainWindow.setting.bTextboxArticleOutlineEnable || this.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle)
                        {
                            // 이미지 기사 아웃라인이 허용되어 있거나 현재 이미지 기사가 아니면.
                            if (this.mainWindow.setting.bImageArticleOutlineEnable || this.ParentArticle.nArticleMode != ArticleMode.ImageArticle)
                            {
                                // 3.6 기사 외곽선 출력
                                int tgnGap = this.mainWindow.setting.nArticleOutlineMargin;
                                Pen pen = new Pen(
                                    this.mainWindow.setting.colorArticleOutline,
                                    this.mainWindow.setting.fArticleOutlineThickness);

                                // This rectangle is built in the rotated space. fLeftMargin is
                                // truncated to an int separately before the 1-pixel and margin
                                // offsets are taken off.
                                Rectangle rect = new Rectangle(
                                    (int)(pointOnPagePixel.X * (szPntbleArea.Height / spSize.Width)) + (int)fLeftMargin - 1 - tgnGap,
                                    (int)(pointOnPagePixel.Y * (szPntbleArea.Width / spSize.Height)) - 1 - tgnGap,
                                    (int)(bm.Width * dX * (szPntbleArea.Height / spSize.Width)) + 2 + tgnGap + tgnGap,
                                    (int)(bm.Height * dY * (szPntbleArea.Width / spSize.Height)) + 2 + tgnGap + tgnGap);
                                gr.DrawRectangle(pen, rect);
                            }
                        }
                    }
                    // 1.8 : 원래 상태로 되돌린다 
                    gr.ResetTransform();
                }

                // Disposing the GDI+ bitmap releases its hold on the image file, which
                // MakeDefaultScrapImageFile deletes or overwrites on a later rebuild.
                if (bm != null)
                {
                    bm.Dispose();
                    bm = null;
                }

            }
            catch (Exception ex)
            {
                // A failure is only traced, and the method returns normally to its caller.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// The WPF form of DrawOnDrawingGraphics for page images: the scrap image is drawn at its
        /// page position and size times scale, turned by nRotateArticle quarter turns about the
        /// middle of the space it takes, and outlined as the settings say when bOutLineArticle is
        /// set. As there, bHeader is not read.
        /// </summary>
        public void DrawOnDrawingContext(ref DrawingContext dc, double scale, bool bHighlight = true, bool bHeader = true, bool bOutLineArticle = false)
        {
            // Unlike the GDI+ variant, the image here is loaded from the returned path rather than
            // from the field.
            string strImagePath = this.MakeDefaultScrapImageFile(bHighlight, false, true, false, 90);
            if (strImagePath == "")
                return;

            try
            {
                // This is the same lazy fill of the original size, and the same stop when it is
                // still zero.
                if (ParentArticle.sizeOrgArticlePixel.Width == 0 || ParentArticle.sizeOrgArticlePixel.Height == 0)
                    ParentArticle.sizeOrgArticlePixel = this.ScrapImageSize;
                if (ParentArticle.sizeOrgArticlePixel.Width == 0 || ParentArticle.sizeOrgArticlePixel.Height == 0)
                    return;

                BitmapImage bi = ImageTools.BitmapImageFromFileNoCache(strImagePath);

                // The same scale as DrawOnDrawingGraphics: against the image itself when the
                // article holds others, else against the original article size, so a header
                // in the image keeps its share.
                Size szScale = (this.colFennevelArticle.Count > 0) ? new Size(bi.PixelWidth, bi.PixelHeight) : ParentArticle.sizeOrgArticlePixel;
                // Example: a 600×200 image, sizeOnPagePixel 300×100 and szScale 600×200 give
                // 300×100 page pixels; at scale 2 this becomes w 600 and h 200.
                double w = bi.PixelWidth * (sizeOnPagePixel.Width / szScale.Width) * scale;
                double h = bi.PixelHeight * (sizeOnPagePixel.Height / szScale.Height) * scale;

                // A quarter or three-quarter turn swaps the sides of the space the article takes.
                bool bSwap = (nRotateArticle == 1 || nRotateArticle == 3);
                // rcPlace is the footprint on the page, with its sides swapped for odd turns. The
                // image rectangle below keeps its unrotated w × h and is centred on the same
                // point.
                Rect rcPlace = new Rect(pointOnPagePixel.X * scale, pointOnPagePixel.Y * scale, bSwap ? h : w, bSwap ? w : h);
                System.Windows.Point ptCenter = new System.Windows.Point(rcPlace.X + rcPlace.Width / 2, rcPlace.Y + rcPlace.Height / 2);

                // Rotating a w × h rectangle about the centre of the h × w footprint makes it
                // exactly cover rcPlace. Example: w 600 and h 200 at one quarter turn fill a
                // 200×600 rcPlace with its centre at (x+100, y+300).
                dc.PushTransform(new RotateTransform(nRotateArticle * 90, ptCenter.X, ptCenter.Y));
                dc.DrawImage(bi, new Rect(ptCenter.X - w / 2, ptCenter.Y - h / 2, w, h));
                // Popping before the outline keeps the outline unrotated, so it follows rcPlace,
                // the real footprint.
                dc.Pop();

                if (bOutLineArticle
                    && (this.mainWindow.setting.bTextboxArticleOutlineEnable || this.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle)
                    && (this.mainWindow.setting.bImageArticleOutlineEnable || this.ParentArticle.nArticleMode != ArticleMode.ImageArticle))
                {
                    // The gap adds the same extra pixel as the GDI+ outline to the configured
                    // margin, and both are scaled with the page.
                    double gap = (1 + this.mainWindow.setting.nArticleOutlineMargin) * scale;
                    System.Drawing.Color col = this.mainWindow.setting.colorArticleOutline;
                    // The setting holds a System.Drawing colour, so its ARGB channels are copied
                    // into a WPF brush; the thickness is scaled with the page.
                    System.Windows.Media.Pen pen = new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(col.A, col.R, col.G, col.B)),
                        this.mainWindow.setting.fArticleOutlineThickness * scale);
                    // Inflate grows each side by gap, so width and height grow by twice gap.
                    rcPlace.Inflate(gap, gap);
                    dc.DrawRectangle(null, pen, rcPlace);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns a WPF bitmap copy of the article's scrap image at the file's pixel size, or null
        /// when no file exists after MakeScrapImageFile has run.
        /// </summary>
        public RenderTargetBitmap RenderToBitmap (bool DrawHighlight)
        {
            this.MakeScrapImageFile(DrawHighlight, true, "jpg", 90) ;

            if (!File.Exists(strScrapImageFilePath))
                return null;


            // The size of the target comes from the decoded image's pixel dimensions.
            BitmapImage bi3 = ImageTools.BitmapImageFromUri(new Uri(strScrapImageFilePath)) ;
            System.Windows.Size size = new Size(bi3.PixelWidth, bi3.PixelHeight);

            // Target 은 RenderTargetBitmap을 먼저 생성한다 
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)size.Width,(int)size.Height, 96d, 96d,PixelFormats.Pbgra32);
            // 원본 이미지는 DrawingVisual로 생성한다. 
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContrext = drawingVisual.RenderOpen();

            // At 96 DPI one device-independent unit is one pixel, so a rectangle of the pixel size
            // fills the target exactly.
            drawingContrext.DrawImage(bi3,new Rect(0,0, size.Width,size.Height)) ;
            // The context must be closed before Render, or the drawing is not committed to the
            // visual.
            drawingContrext.Close();

            bmp.Render(drawingVisual);
            bi3 = null;

            return bmp;
        }

        /// <summary>
        /// Returns the path of the article's scrap JPEG, either reused or rebuilt, or "" on
        /// failure. A null _EnableHighlight takes the EnableHighlight value from the user's saved
        /// options, defaulting to true. Compress false forces quality 100. HighResImage selects the
        /// "_X2" file and the ScrapImageSizeX2 fields instead of the normal ones.
        /// </summary>
        public string MakeDefaultScrapImageFile(
            bool? _EnableHighlight = null,
            bool bForceMake=false,
            bool Compress = true,
            bool HighResImage = false,
            int _quality = 90)
        {
            string filePath = "" ;
            string strInfoPath = "" ;
            int quality = _quality;

            if (!Compress)
                quality = 100;

            try {
                //저장 옵션의 설정을 가져와서 적용한다.
                INI saveOption = new INI("Setting", this.mainWindow.ui.strID);
                bool bEnableHighlight = saveOption.GetBoolean("SaveOption", "EnableHighlight", true);
                if (_EnableHighlight.HasValue)
                    bEnableHighlight = _EnableHighlight.Value;


                // Text-box articles always rebuild, so their cached image is never reused.
                if (ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    bForceMake = true;

                // 스크랩 이미지 파일이 만들어 졌고 강제 만들기 옵션이 없으면 기존 파일을 리턴하고 종료한다.
                if (
                    this.strScrapImageFilePath != ""
                    && File.Exists(this.strScrapImageFilePath)
                    && !bForceMake &&
                    !HighResImage)
                {
                    FileInfo fi = new FileInfo(this.strScrapImageFilePath);

                    // Files of 1000 bytes or less are never reused, and their sidecar is not read.
                    if (fi.Length > 1000)
                    {
                        //생성된 이미지 파일의 정보를 확인한다.  
                        strInfoPath = this.strScrapImageFilePath + ".set";
                        // Without a sidecar, nothing is deleted here and the file is rebuilt
                        // below.
                        if (File.Exists(strInfoPath))
                        {
                            // The sidecar written below looks like "True+jpg+90+54321+3|…". Field
                            // 0 is highlight, 1 is the format, 2 is quality, 3 is the file length
                            // in bytes, and 4 is the cut count and cut rectangle joined by '|'. A
                            // field that fails to parse throws to the outer catch, so the method
                            // returns "".
                            string[] strArr = File.ReadAllText(strInfoPath).Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                            bool bSetInfoMatches = false;
                            // Reuse needs the same highlight and quality and an exact byte length,
                            // so a file changed on disk since the sidecar was written is rebuilt.
                            if (bEnableHighlight == (bool.Parse(strArr[0]))
                                && quality == (int.Parse(strArr[2])))
                            {
                                if (fi.Length == (int.Parse(strArr[3])))
                                {
                                    // 이미지 출력 옵션이 변경되었다. 
                                    if (strArr.Length > 4)
                                    {
                                        string[] strArr1 = strArr[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (strArr1.Length == 2)
                                        {
                                            // The cut must also match: the same number of
                                            // colCuttedRect entries and a rectArticleCut equal to
                                            // the stored one. A sidecar with only four fields
                                            // skips this check.
                                            if (colCuttedRect.Count == int.Parse(strArr1[0]) && rectArticleCut == Rect.Parse(strArr1[1]))
                                            {
                                                bSetInfoMatches = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bSetInfoMatches = true;
                                    }
                                }
                            }
                            if(bSetInfoMatches)
                            {
                                filePath = this.strScrapImageFilePath;
                                return filePath;
                            }
                            else
                            { 
                                // On a mismatch only the sidecar is deleted here; the image file
                                // is deleted and rewritten by the build below.
                                File.Delete(strInfoPath);
                            }
                        }
                    }
                }

                // X2폴더2에 해상도를 높인  이미지가 있고 강제만들기 옵션이 없으면  X2파일을 리턴하고 종료한다. 
                if (this.strScrapImageFilePathX2 != "" 
                    && File.Exists(this.strScrapImageFilePathX2)
                    && !bForceMake)
                {
                    if (HighResImage) 
                    {
                        FileInfo fInfoX2 = new FileInfo(this.strScrapImageFilePathX2);
                        if (fInfoX2.Length > 1000)
                        {
                            strInfoPath = this.strScrapImageFilePathX2 + ".set";
                            if (File.Exists(strInfoPath))
                            {
                                //생성된 이미지 파일의 정보를 확인한다.  
                                string[] strArr1 = File.ReadAllText(strInfoPath).Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                                bool bSetInfoMatches = false;
                                if (bEnableHighlight == (bool.Parse(strArr1[0]))
                                    && quality == (int.Parse(strArr1[2])))
                                {
                                    if (fInfoX2.Length == (int.Parse(strArr1[3])))
                                    {
                                        // 이미지 출력 옵션이 변경되었다. 
                                        if (strArr1.Length > 4)
                                        {
                                            string[] strArr2 = strArr1[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                            if (strArr2.Length == 2)
                                            {
                                                if (colCuttedRect.Count == int.Parse(strArr2[0]) && rectArticleCut == Rect.Parse(strArr2[1]))
                                                {
                                                    bSetInfoMatches = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            bSetInfoMatches = true;
                                        }
                                    }
                                }
                                if (bSetInfoMatches)
                                {
                                    filePath = this.strScrapImageFilePathX2;
                                    return filePath;
                                }
                                else
                                {
                                    File.Delete(strInfoPath);
                                }
                            }
                        }
                    }
                }

                if (HighResImage)
                {
                    // The field is cleared first, so it stays empty if the build below fails or
                    // throws.
                    this.strScrapImageFilePathX2 = "";

                    // The X2 file is strGUID plus "_X2" with no extension, and its sidecar is that
                    // name plus ".set".
                    string fullPath = this.mainWindow.li.strScrapArticlePath +
                        System.IO.Path.DirectorySeparatorChar + this.strGUID + "_X2" ;
                    strInfoPath = fullPath + ".set";

                    if (File.Exists(fullPath))
                    {
                        try
                        {
                            File.Delete(fullPath);
                            File.Delete(strInfoPath);
                        } catch (Exception ex) {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }
                    }

                    // 파일이 이미 있다면 덮어쓰기를 위해서 GUI DO다시 만든다. 
                    if (File.Exists(fullPath))
                    {
                        string guid = new Util().MakeGUID();
                        fullPath = this.mainWindow.li.strScrapArticlePath +
                           System.IO.Path.DirectorySeparatorChar + guid + "_X2";
                        this.strGUID = guid;

                        strInfoPath = fullPath + ".set";
                    }

                    // X2 이미지 파일 만들기
                    Size? szScrapImage = this.SaveToImageFile(
                        fullPath,
                        "jpg",
                        quality,
                        bEnableHighlight,true,false,
                        2,0,0,0,0,false);

                    // A null size means nothing was saved. ScrapImageSizeX2 is zeroed and "" is
                    // returned.
                    if (szScrapImage != null)
                    {
                        FileInfo fi = new FileInfo(fullPath);
                        // An output under 1000 bytes is deleted with its sidecar and saved once
                        // more; the second result is not size-checked again.
                        if (fi.Length < 1000)
                        {
                         //용량이 너무 조그마한 파일은 기사가 잘려 나간 상태이다. (에러) 파일삭제하고 
                            if (File.Exists(fullPath))
                            {
                                try
                                {
                                    File.Delete(fullPath);
                                    File.Delete(strInfoPath);
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex.Message);
                                    string tstrException = "FennevelArticle.MakeScrapImageFile() Error Mgs: "
                                        + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, tstrException);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                                }
                            }

                            Thread.Sleep(10);
                            System.GC.Collect();
                            // 파일 다시 저장  
                            szScrapImage = this.SaveToImageFile(fullPath,
                                "jpg",
                                quality,
                                bEnableHighlight, true, false,
                                2, 0, 0, 0, 0, false); ;
                        }

                        Thread.Sleep(10);
                        System.GC.Collect();

                        this.strScrapImageFilePathX2 = fullPath;
                        filePath = this.strScrapImageFilePathX2;

                        // 이미지가 출력 정보를 파일에 기록한다. 
                        string strArticleInfo = colCuttedRect.Count.ToString() + "|" + rectArticleCut.ToString() ;
                        // The sidecar records the options the reuse check above compares,
                        // including the length read from fi.
                        string strImageInfo = bEnableHighlight.ToString() + "+jpg+" + quality.ToString() + "+" + fi.Length.ToString() + "+" + strArticleInfo;
                        File.WriteAllText(strInfoPath, strImageInfo);

                        this.ScrapImageSizeX2 = szScrapImage.Value;


                    } else {
                        this.ScrapImageSizeX2 = new Size(0,0);
                    }


                    // The high-resolution branch returns here, so the normal-resolution fields are
                    // left untouched.
                    return filePath;
                }
                else
                {
                    // The cached path is cleared first, so an exception during the rebuild leaves
                    // strScrapImageFilePath empty.
                    this.strScrapImageFilePath = "";
                    // 최종 파일을 만든다. 
                    string fullPath = this.mainWindow.li.strScrapArticlePath +
                        System.IO.Path.DirectorySeparatorChar + this.strGUID;

                    // The normal file name is just strGUID, and its sidecar is that name plus
                    // ".set".
                    strInfoPath = fullPath + ".set";

                    //파일이 이미 있다면 덮어쓰기 위해서 파일을 지운다. 
                    if (File.Exists(fullPath))
                    {
                        try
                        {
                            File.Delete(fullPath);
                            File.Delete(strInfoPath);
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }
                    }

                    // 파일이 이미 있다면 덮어쓰기를 위해서 GUI DO다시 만든다. 
                    if (File.Exists(fullPath))
                    {
                        string guid = new Util().MakeGUID();
                        fullPath = this.mainWindow.li.strScrapArticlePath +
                             System.IO.Path.DirectorySeparatorChar + guid;

                        this.strGUID = guid;
                        strInfoPath = fullPath + ".set";
                    }

                    // This is the normal-resolution build, with the same arguments as the X2 build
                    // except 1 in place of 2.
                    Size? szScrapImage = this.SaveToImageFile(fullPath,
                        "jpg",
                        quality,
                        bEnableHighlight, true, false,
                        1, 0, 0, 0, 0, false);

                    if (szScrapImage != null)
                    {
                        FileInfo fi = new FileInfo(fullPath);
                        // As in the X2 branch, a too-small output is deleted with its sidecar and
                        // saved once more.
                        if (fi.Length < 1000)
                        {
                            //용량이 너무 조그마한 파일은 기사가 잘려 나간 상태이다. (에러) 파일삭제하고 
                            if (File.Exists(fullPath))
                            {
                                try
                                {
                                    File.Delete(fullPath);
                                    File.Delete(strInfoPath);
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex.Message);
                                }
                            }

                            Thread.Sleep(10);
                            System.GC.Collect();
                            // 파일 다시 저장  
                            szScrapImage = this.SaveToImageFile(fullPath,
                                "jpg",
                                quality,
                                bEnableHighlight, true, false,
                                1, 0, 0, 0, 0, false); ;
                        }
                        Thread.Sleep(10);
                        System.GC.Collect();

                        this.strScrapImageFilePath = fullPath;
                        // For text-box articles the new file also becomes the parent article's
                        // local image path.
                        if(ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                        {
                            ParentArticle.strArticleImageLocalPath = fullPath;
                        }

                        filePath = this.strScrapImageFilePath;

                        // 이미지가 출력 정보를 파일에 기록한다. 
                        string strArticleInfo = colCuttedRect.Count.ToString() + "|" + rectArticleCut.ToString();
                        // This writes the same sidecar format as the X2 branch, which the reuse
                        // check at the top reads back.
                        string strImageInfo = bEnableHighlight.ToString() + "+jpg+" + quality.ToString() + "+" + fi.Length.ToString() + "+" + strArticleInfo;
                        File.WriteAllText(strInfoPath, strImageInfo);

                        this.ScrapImageSize = szScrapImage.Value;
                    }
                    else
                    {
                        // A null save result zeroes ScrapImageSize, which makes the Draw methods
                        // stop when they fall back to it.
                        this.ScrapImageSize = new Size(0, 0);
                    }
                }
            }catch(Exception ex)
            {
                // Any exception, including a failed sidecar parse or delete, is traced and logged,
                // and the method returns "".
                System.Diagnostics.Trace.WriteLine(ex.Message);
                string tstrException = "FennevelArticle.MakeScrapImageFile() Error Mgs: "
                    + ex.Message + " (code : 0x" + ex.HResult.ToString("X8")+ ")" ;

                Log4NetUtil.LogMessageToFile(LogLevel.Error, tstrException);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                filePath = "" ;
            }

            return filePath;
        }
        /// <summary>
        /// Renders the article's header visual into a ".header" JPEG under the scrap folder and
        /// stores its path in ArticleInfoHeaderImagFilePath. Returns true only when the file was
        /// written.
        /// </summary>
        public bool SaveArticleHeaderToImageFile()
        {
            // Only paper, cropped paper and image articles have a header band.
            if (ParentArticle.nArticleMode == ArticleMode.PaperArticle ||
                ParentArticle.nArticleMode == ArticleMode.CropPaperArticle ||
                ParentArticle.nArticleMode == ArticleMode.ImageArticle)
            {
                // 생성 가능한 기사
            }
            else
            {
                return false;
            }

            // The parent's serial must be exactly 18 characters long, or no header is made.
            if (ParentArticle.strSerial.Length != 18)
                return false;



            string fullPath = "";
            // An existing header path is reused, so the header is rewritten in place.
            if (this.ArticleInfoHeaderImagFilePath != "")
            {
                // 이미 헤더 파일이 만들어져 있으면 같은 파일에 덮어쓰삼
                fullPath = this.ArticleInfoHeaderImagFilePath;
            } else 
            {

                fullPath = this.mainWindow.li.strScrapArticlePath +
                    System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".header";
            }

            // 파일 지우기
            try
            {
                // If the old header cannot be deleted, a fresh GUID name is used instead of the
                // locked file.
                if (File.Exists(fullPath)) {
                    try {
                        File.Delete(fullPath);
                    }catch(Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }
                if (File.Exists(fullPath))
                {
                    fullPath = this.mainWindow.li.strScrapArticlePath +
                        System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".header";
                }
            }catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Both paths are cleared before rendering. The header path is set again only after a
            // successful save, and the temp path is not set again here.
            this.ArticleInfoHeaderImagFilePath = "" ;
            this.ArticleTempImagFilePath = "";

            try { 
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                int nX = (int)ParentArticle.sizeOrgArticlePixel.Width;
                int nY = (int)ParentArticle.sizeOrgArticlePixel.Height;

                // scaleY converts on-page pixels to original pixels. Example: an original height
                // of 1200 shown at 300 page pixels gives 4.
                double scaleY = nY / this.sizeOnPagePixel.Height;

                // The width is the original width less the cut offset and cut width. Example: 1000
                // − 50 − 100 = 850. The height is replaced by the header height whenever brushes
                // are returned.
                Size sz = new Size(nX - rectArticleCut.X - rectArticleCut.Width, 
                        nY - rectArticleCut.Y - rectArticleCut.Height);

                int hh = 0;
                VisualBrush[] vBrush = this.GetArticleDataVisualBrush();
                if (vBrush != null)
                {
                    // The first brush's visual is read as a Grid, and its on-screen height is
                    // scaled to original pixels. Example: 40 × 4 = 160.
                    hh = (int)(((System.Windows.Controls.Grid)vBrush[0].Visual).ActualHeight * scaleY);
                    sz.Height = hh;
                    drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null,
                        new Rect(0, 0, sz.Width, sz.Height));

                    // A white background is laid first. The header brush and the header height
                    // fields are set only when the scaled height is positive.
                    if(hh> 0) { 
                        drawingContext.DrawRectangle(vBrush[0], null, new Rect(0, 0, sz.Width, sz.Height));
                        this.HeaderHeightImgPixel = hh;
                        this.HeadHeightPixel = dHeadHeightPixel ;
                    }
                }

                // Create a render bitmap and push the surface to
                //  it
                RenderTargetBitmap renderTarget = new RenderTargetBitmap(
                    (Int32)sz.Width ,
                    (Int32)sz.Height ,
                    96,
                    96,
                    PixelFormats.Pbgra32);

                // The context is closed before Render so the drawing is committed to the visual.
                drawingContext.Close();
                renderTarget.Render(drawingVisual);

                // The header is saved as a JPEG at quality 90.
                JpegBitmapEncoder jEncoder = new JpegBitmapEncoder();
                jEncoder.QualityLevel = 90;

                jEncoder.Frames.Add(BitmapFrame.Create(renderTarget));
                renderTarget = null;

                if (File.Exists(fullPath))
                    File.Delete(fullPath);

                // The path is stored only after the encoder has saved, so a failed save leaves it
                // empty.
                using (Stream stream = File.Create(fullPath))
                {
                    jEncoder.Save(stream);
                    this.ArticleInfoHeaderImagFilePath = fullPath;
                }


                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                string tstrException = "FennevelArticle.SaveArticleHeaderToImageFile() Error Mgs: "
                    + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, tstrException);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
            // The collection runs only on the failure path, since the success path has already
            // returned.
            System.GC.Collect();
            return false;
        }

    }
}
