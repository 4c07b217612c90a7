using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static TelriTix.Log4NetUtil;
using Bitmap = System.Drawing.Bitmap;

namespace TelriTix
{
    public partial class FennevelArticle : System.Windows.Controls.Grid, INotifyPropertyChanged
    {
        public Size? SaveToImageFileOnScrapList(string filepath, string ext = "jpg", bool OutLineEnable = false)
        {
            if (ParentArticle.nArticleMode == ArticleMode.RectArticle || ParentArticle.nArticleMode == ArticleMode.LineArticle)
                return null;
            bool bAddArticleInfo = true;
            bool ishighlightenable = !mainWindow.setting.bDisableScrapArticleHighlightDataWhenSaveOrPrint;
            try
            {
                RenderTargetBitmap rtb;


                DrawingVisual drawingVisual = new DrawingVisual();

                DrawingContext drawingContext = drawingVisual.RenderOpen();

                if (ParentArticle.nArticleMode != ArticleMode.PaperArticle && ParentArticle.nArticleMode != ArticleMode.CropPaperArticle)
                {
                    string articleFilePath = "";

                    bool filedownloaded = false;

                    //로컬 > 링크 파일 다운로드 > 원격 이미지 
                    if (ParentArticle.strArticleImageLocalPath != "" && File.Exists(ParentArticle.strArticleImageLocalPath))
                    {
                        filedownloaded = true;
                        articleFilePath = ParentArticle.strArticleImageLocalPath;
                    }

                    if (!filedownloaded)
                    {
                        if (ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || ParentArticle.nArticleMode == ArticleMode.OnlineArticle || ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                        {

                            string localstrpath = ImageTools.ArticleHtmlToImageFile(ParentArticle);
                            if (localstrpath != "")
                            {
                                ParentArticle.strArticleImageLocalPath = localstrpath;
                            }
                            else
                            {
                                ExtendedArticleImageMakeWindow EA = new ExtendedArticleImageMakeWindow(this.mainWindow,this);
                                EA.WindowStartupLocation = WindowStartupLocation.Manual;
                                EA.Left = 0;
                                EA.Top = 5000;
                                EA.ShowDialog();

                            }
                        }
                    }

                    //파일(이미 다운로드된 파일)
                    if (ParentArticle.strArticleImageLocalPath != "" && File.Exists(ParentArticle.strArticleImageLocalPath))
                    {
                        filedownloaded = true;
                        articleFilePath = ParentArticle.strArticleImageLocalPath;
                    }

                    if (!filedownloaded)
                    {
                        return null;
                    }


                    //파일 기사 스크랩 안됨이슈 조치(2017-12-27)
                    if (ext == "png")
                    {   //파일 복사
                        File.Copy(articleFilePath, filepath, true);
                        return new Size(sizeOnPagePixel.Width, sizeOnPagePixel.Height);
                    }
                    else if (ext == "jpg")
                    {
                        // Get a bitmap. The using statement ensures objects  
                        // are automatically disposed from memory after use.

                        using (Bitmap bmp1 = (Bitmap)System.Drawing.Image.FromFile(articleFilePath))
                        {

                            Size articleimgsize = new Size(bmp1.Width, bmp1.Height);//2022-11-19 추가

                            // Create an Encoder object based on the GUID  
                            // for the Quality parameter category.
                            ImageCodecInfo ici = GetEncoderInfo("image/jpeg");
                            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                            // Create an EncoderParameters object.  
                            // An EncoderParameters object has an array of EncoderParameter  
                            // objects. In this case, there is only one  
                            // EncoderParameter object in the array.
                            EncoderParameters myEncoderParameters = new EncoderParameters(1);
                            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 90L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            bmp1.Save(filepath, ici, myEncoderParameters);

                            return articleimgsize;
                        }

                    }
                    else
                    {
                        return null;
                    }

                }
                else
                {
                    string articleFilePath = ParentArticle.strArticleImageLocalPath;

                    if (!System.IO.File.Exists(articleFilePath)) return null;
                    if (File.Exists(articleFilePath + ".gamma"))
                    {
                        articleFilePath += ".gamma";
                    }

                    float fCurGamma = fGammaValue;
                    BitmapImage bmpImageArticle = null;

                    if (fCurGamma != 0 && fCurGamma != 1 && articleFilePath.IndexOf(".gamma") == -1)
                    {
                        var bitmap = ImageTools.AdjustGammaFileToBitmap(articleFilePath, fGammaValue);

                        bmpImageArticle = ImageTools.BitmapToImageSource(bitmap);
                        bitmap.Dispose();
                    }
                    else
                    {

                        bmpImageArticle = ImageTools.BitmapImageFromUri(new Uri(articleFilePath));
                    }

                    if (bmpImageArticle == null) return null;

                    GC.Collect();
                    double pixelwidthratio = (bmpImageArticle.PixelWidth / sizeOnPagePixel.Width) * 1;
                    double pixelheightratio = (bmpImageArticle.PixelHeight / sizeOnPagePixel.Height) * 1;

                    //원본 잘려진 영역  rectArticleCut.X/rectArticleCut.Width 
                    Size articleoriginalsize = new Size((bmpImageArticle.PixelWidth - rectArticleCut.X - rectArticleCut.Width), (bmpImageArticle.PixelHeight - rectArticleCut.Y - rectArticleCut.Height));

                    Size articleimgsize = articleoriginalsize;//2022-11-19 추가


                    int topHeight = 0;//위
                    int bottomHeight = 0;//아래
                    int leftWidth = 0;//왼쪽
                    int rightWidth = 0;//오른쪽
                    int drawleft = (int)(-rectArticleCut.X);
                    int drawtop = (int)(-rectArticleCut.Y);

                    articleoriginalsize.Width = (int)(articleoriginalsize.Width);
                    articleoriginalsize.Height = (int)(articleoriginalsize.Height);

                    if (bAddArticleInfo)
                    {//기사 정보 추가
                        System.Windows.Media.VisualBrush[] colarticledatabrush = GetArticleDataVisualBrush();
                        if (colarticledatabrush != null)
                        {

                            topHeight = (int)((bmpImageArticle.PixelHeight - articleoriginalsize.Height) + ((colarticledatabrush[0].Visual as System.Windows.Controls.Grid).ActualHeight * pixelheightratio));

                            bottomHeight = (int)((bmpImageArticle.PixelHeight - articleoriginalsize.Height) + ((colarticledatabrush[1].Visual as System.Windows.Controls.Panel).ActualHeight * pixelheightratio));

                            leftWidth = (int)((bmpImageArticle.PixelWidth - articleoriginalsize.Width) + ((colarticledatabrush[2].Visual as System.Windows.Controls.Panel).ActualWidth * pixelwidthratio));

                            rightWidth = (int)((bmpImageArticle.PixelWidth - articleoriginalsize.Width) + ((colarticledatabrush[3].Visual as System.Windows.Controls.Panel).ActualWidth * pixelwidthratio));


                            articleimgsize.Width = (int)(articleimgsize.Width + leftWidth + rightWidth);
                            articleimgsize.Height = (int)(articleimgsize.Height + topHeight + bottomHeight);

                            drawleft = (int)(-rectArticleCut.X + leftWidth);
                            drawtop = (int)(-rectArticleCut.Y + topHeight);

                            drawingContext.DrawRectangle(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(0, 0, articleimgsize.Width, articleimgsize.Height));


                            if (articleimgsize.Height > 0) drawingContext.DrawImage(bmpImageArticle, new Rect(drawleft, drawtop, bmpImageArticle.PixelWidth, bmpImageArticle.PixelHeight));

                            //2022-07-16 헤더의 경우 잘려진 기사의 데이터가 프리미엄에 하연 하연 표시됨 이슈 발생
                            if (topHeight > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(leftWidth, 0, articleimgsize.Width - leftWidth - rightWidth, topHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[0], null, new Rect(leftWidth, 0, articleimgsize.Width - leftWidth - rightWidth, topHeight));
                            }

                            //2022-07-16 헤더의 경우 잘려진 기사의 데이터가 프리미엄에 하연 하연 표시됨 이슈 발생
                            if (bottomHeight > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(leftWidth, articleimgsize.Height - bottomHeight, articleimgsize.Width - leftWidth - rightWidth,bottomHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[1], null, new Rect(leftWidth, articleimgsize.Height - bottomHeight, articleimgsize.Width - leftWidth - rightWidth, bottomHeight));
                            }
                            if (leftWidth > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, topHeight, leftWidth, articleimgsize.Height - topHeight - bottomHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[2], null, new Rect(0, topHeight, leftWidth, articleimgsize.Height - topHeight - bottomHeight));
                            }
                            if (rightWidth > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(articleimgsize.Width - rightWidth, topHeight, rightWidth, articleimgsize.Height - topHeight - bottomHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[3], null, new Rect(articleimgsize.Width - rightWidth, topHeight, rightWidth, articleimgsize.Height - topHeight - bottomHeight));
                            }
                            
                        }

                    }
                    else
                    {
                        drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(0, 0, sizeOnPagePixel.Width, sizeOnPagePixel.Height));
                    }

                    if (bAddArticleInfo)
                    {
                    }
                    else
                    {
                        drawingContext.DrawImage(bmpImageArticle, new Rect(drawleft, drawtop, bmpImageArticle.PixelWidth, bmpImageArticle.PixelHeight));
                    }

                    if (ishighlightenable)
                    {
                        foreach (Marker m in colMarker)
                        {
                            drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromArgb(m.colorMarkerFillColor.A, m.colorMarkerFillColor.R, m.colorMarkerFillColor.G, m.colorMarkerFillColor.B)), new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(m.colorMarkerStrokeColor.A, m.colorMarkerStrokeColor.R, m.colorMarkerStrokeColor.G, m.colorMarkerStrokeColor.B)), m.dMarkerStrokeThickness), new Rect((drawleft + m.markerRect.X), (drawtop + m.markerRect.Y), (m.markerRect.Width), (m.markerRect.Height)));
                        }
                    }

                    if (OutLineEnable)
                    {
                        System.Drawing.Color colarticleoutline = mainWindow.setting.colorArticleOutline;
                        Pen borderPen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(colarticleoutline.A, colarticleoutline.R, colarticleoutline.G, colarticleoutline.B)), mainWindow.setting.fArticleOutlineThickness);

                        int halfwidth = (int)(mainWindow.setting.fArticleOutlineThickness / 2);
                        drawingContext.DrawRectangle(System.Windows.Media.Brushes.Transparent, borderPen, new System.Windows.Rect(halfwidth, halfwidth, articleimgsize.Width - (int)mainWindow.setting.fArticleOutlineThickness, articleimgsize.Height - (int)mainWindow.setting.fArticleOutlineThickness));
                    }

                    rtb = new RenderTargetBitmap((int)articleimgsize.Width, (int)articleimgsize.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

                    drawingContext.Close();

                    rtb.Render(drawingVisual);

                    Size savedSize = new Size(0, 0);
                    MemoryStream stream = new MemoryStream();
                    JpegBitmapEncoder jpegenc = new JpegBitmapEncoder();
                    jpegenc.QualityLevel = 90;
                    jpegenc.Frames.Add(BitmapFrame.Create(rtb));

                    using (Stream mstream = System.IO.File.Create(filepath))
                    {
                        jpegenc.Save(mstream);
                        savedSize = new Size(rtb.PixelWidth, rtb.PixelHeight);
                    }

                    rtb.Clear();
                    rtb = null;
                    stream = null;

                    GC.Collect();
                    return savedSize;
                }

            }
#if DEBUG
            catch (Exception Ex) when (Ex.HResult != 0x7BEDAD)
#else
            catch (Exception Ex)
#endif
            {
                Trace.WriteLine(Ex.Message);
                {
                    string LogMessage = "FennevelArticle.SaveToImageFile() Error Mgs: " + Ex.Message + " (code : 0x" + Ex.HResult.ToString("X8") + ")";
                    LogMessageToFile(LogLevel.Error, LogMessage);
                    LogMessageToFile(LogLevel.Error, " - HelpLink : " + Ex.HelpLink);
                    LogMessageToFile(LogLevel.Error, " - Source : " + Ex.Source);
                    LogMessageToFile(LogLevel.Error, " - StackTrace  : " + Ex.StackTrace);
                    LogMessageToFile(LogLevel.Error, " - TargetSite  : " + Ex.TargetSite);
                }
            }

            return null;
        }

        public bool CopyOnlineImageToClipboard(bool DrawArticleInfo, bool DrawHighlight, string TempFilePath)
        {
            bool bCopied = false;


            try
            {
                Clipboard.SetImage(ImageTools.BitmapImageFromUri(new Uri(TempFilePath)));
                bCopied = true;
            }
            catch (Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
            }
            return bCopied;
        }

        public bool CopyImageToClipboard(bool DrawArticleInfo, bool DrawHighlight)
        {
            bool bCopied = false;

            if (ParentArticle.nArticleMode != ArticleMode.PaperArticle)
            {
                return false;
            }

            try
            {
                RenderTargetBitmap rtb;


                DrawingVisual drawingVisual = new DrawingVisual();

                DrawingContext drawingContext = drawingVisual.RenderOpen();

                {
                    string articleFilePath = ParentArticle.strArticleImageLocalPath;
                    if (!File.Exists(articleFilePath)) return false;

                    BitmapImage ImageArticle = ImageTools.BitmapImageFromUri(new Uri(ParentArticle.strArticleImageLocalPath));
                    float fCurGamma = fGammaValue;
                    if (fCurGamma != 0 && fCurGamma != 1)
                    {
                        System.Drawing.Image bitmap;

                        bitmap = ImageTools.BitmapImage2Bitmap(ImageArticle);
                        Bitmap gammaedbitmap =   ImageTools.AdjustGamma(bitmap, fGammaValue);

                        ImageArticle = ImageTools.BitmapToImageSource(gammaedbitmap);
                        bitmap.Dispose();
                        bitmap = null;
                        gammaedbitmap.Dispose();
                    }


                    double pixelwidthratio = (double)ImageArticle.PixelWidth / sizeOnPagePixel.Width;
                    double pixelheightratio = (double)ImageArticle.PixelHeight / sizeOnPagePixel.Height;

                    //원본 잘려진 영역 
                    Size articleimgsize = new Size(ImageArticle.PixelWidth - rectArticleCut.X - rectArticleCut.Width, ImageArticle.PixelHeight - rectArticleCut.Y - rectArticleCut.Height);


                    int topHeight = 0;//위
                    int bottomHeight = 0;//아래
                    int leftWidth = 0;//왼쪽
                    int rightWidth = 0;//오른쪽
                    int drawleft = (int)(-rectArticleCut.X);
                    int drawtop = (int)(-rectArticleCut.Y);

                    articleimgsize.Width = (int)(articleimgsize.Width);
                    articleimgsize.Height = (int)(articleimgsize.Height);


                    ///기사 정보 추가
                    if (DrawArticleInfo)
                    {//컬럼 헤더 
                        System.Windows.Media.VisualBrush[] colarticledatabrush = GetArticleDataVisualBrush();
                        if (colarticledatabrush != null)
                        {

                            topHeight = (int)((colarticledatabrush[0].Visual as System.Windows.Controls.Grid).ActualHeight * pixelheightratio);

                            bottomHeight = (int)((colarticledatabrush[1].Visual as System.Windows.Controls.Panel).ActualHeight * pixelheightratio);

                            leftWidth = (int)((colarticledatabrush[2].Visual as System.Windows.Controls.Panel).ActualWidth * pixelwidthratio);

                            rightWidth = (int)((colarticledatabrush[3].Visual as System.Windows.Controls.Panel).ActualWidth * pixelwidthratio);


                            articleimgsize.Width = (int)(articleimgsize.Width + leftWidth + rightWidth);
                            articleimgsize.Height = (int)(articleimgsize.Height + topHeight + bottomHeight);


                            drawleft = (int)(-rectArticleCut.X + leftWidth);
                            drawtop = (int)(-rectArticleCut.Y + topHeight);

                            drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(0, 0, articleimgsize.Width, articleimgsize.Height));
                            drawingContext.DrawImage(ImageArticle, new Rect(drawleft, drawtop, ImageArticle.PixelWidth, ImageArticle.PixelHeight));


                            if (topHeight > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(leftWidth, 0, articleimgsize.Width - leftWidth - rightWidth, topHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[0], null, new Rect(leftWidth, 0, articleimgsize.Width - leftWidth - rightWidth, topHeight));
                            }

                            if (bottomHeight > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(leftWidth, articleimgsize.Height - bottomHeight, articleimgsize.Width - leftWidth - rightWidth,bottomHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[1], null, new Rect(leftWidth, articleimgsize.Height - bottomHeight, articleimgsize.Width - leftWidth - rightWidth, bottomHeight));
                            }
                            if (leftWidth > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(0, topHeight, leftWidth, articleimgsize.Height - topHeight - bottomHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[2], null, new Rect(0, topHeight, leftWidth, articleimgsize.Height - topHeight - bottomHeight));
                            }

                            if (rightWidth > 0)
                            {
                                drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(articleimgsize.Width - rightWidth, topHeight, rightWidth, articleimgsize.Height - topHeight - bottomHeight));
                                drawingContext.DrawRectangle(colarticledatabrush[3], null, new Rect(articleimgsize.Width - rightWidth, topHeight, rightWidth, articleimgsize.Height - topHeight - bottomHeight));
                            }

                        }
                    }
                    else
                    {
                        drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(0, 0, articleimgsize.Width, articleimgsize.Height));
                        drawingContext.DrawImage(ImageArticle, new Rect(drawleft, drawtop, ImageArticle.PixelWidth, ImageArticle.PixelHeight));

                    }

                    if (DrawHighlight)
                    {
                        foreach (Marker m in colMarker)
                        {
                            drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromArgb(m.colorMarkerFillColor.A, m.colorMarkerFillColor.R, m.colorMarkerFillColor.G, m.colorMarkerFillColor.B)), new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(m.colorMarkerStrokeColor.A, m.colorMarkerStrokeColor.R, m.colorMarkerStrokeColor.G, m.colorMarkerStrokeColor.B)), m.dMarkerStrokeThickness), new Rect((drawleft+m.markerRect.X), (drawtop + m.markerRect.Y), (m.markerRect.Width), ( m.markerRect.Height)));
                        }
                    }

                    Rect rectangleCutOff;
                    foreach (CuttedRect c in colCuttedRect)
                    {
                        rectangleCutOff = new Rect((drawleft + c.cutRect.X), (drawtop + c.cutRect.Y), (c.cutRect.Width), (c.cutRect.Height));
                        drawingContext.DrawRectangle(c.MarkerFillBrush, null, rectangleCutOff);
                    }


                    rtb = new RenderTargetBitmap((int)articleimgsize.Width, (int)articleimgsize.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

                    drawingContext.Close();

                    rtb.Render(drawingVisual);


                    BitmapImage retimg = new BitmapImage();
                    PngBitmapEncoder pngenc = new PngBitmapEncoder();

                    pngenc.Frames.Add(BitmapFrame.Create(rtb));

                    using (MemoryStream ms = new MemoryStream())
                    {
                        pngenc.Save(ms);
                        ms.Seek(0, SeekOrigin.Begin);

                        retimg.BeginInit();
                        retimg.CacheOption = BitmapCacheOption.OnLoad;
                        retimg.StreamSource = ms;
                        retimg.EndInit();
                    };

                    Clipboard.SetImage(retimg);

                    bCopied = true;

                }
            }
            catch (Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
                bCopied = false;
            }


            return bCopied;
        }

        public static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        public void ReloadImgFile()
        {
            ParentArticle.OnPropertyChanged("strThmImageLocalPath");
        }


        private int ColorToCOLORREF(System.Windows.Media.Color col)
        {
            int colfinal = 0;
            colfinal = col.R + (col.G << 8) + (col.B << 16);
            return colfinal;
        }


        public string MakePremiumText(bool highlightenable)
        {
            double zoomration = 1;
            if (this.ParentScrapPage != null)
            {

                zoomration = 792.0 / ParentScrapPage.nPageSizeHeight;
            }

            string retval = "";
          

            string pss;

            if (ParentArticle.nArticleMode == ArticleMode.PaperArticle || ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
            {
                pss = "&header_size=" + ((int)this.HeadHeightPixel).ToString() + "=";
                retval += pss;

                pss = "&coordinate=" + ParentArticle.strCoordinate + "=";
                retval += pss;
                int headert = 1;
                if (this.HeadHeightPixel == 0)
                {
                    headert = 0;
                }

                pss = "&isHeader=" + headert.ToString();
                retval += pss;

                pss = "&rotateInfo=" + this.nRotateArticle.ToString() + "=";
                retval += pss;

                int rectheaderleft = (int)this.pointOnPagePixel.X;
                int rectheadertop = (int)this.pointOnPagePixel.Y;
                int rectheaderright = rectheaderleft + (int)sizeOnPagePixel.Width;
                int rectheaderbottom = rectheadertop;

                pss = "&rectHeader=" + rectheaderleft.ToString() + "," + rectheadertop.ToString() + "," + rectheaderright.ToString() + "," + rectheaderbottom.ToString() + "=";
                retval += pss;

                int articleleft = rectheaderleft, articletop = rectheadertop, articleright = rectheaderright, articlebottom = rectheaderbottom;

                switch (this.nRotateArticle)
                {
                    case 0:
                    case 2:

                        articleleft = (int)(this.pointOnPagePixel.X * zoomration);
                        articletop = (int)((this.pointOnPagePixel.Y + this.HeadHeightPixel) * zoomration);//2022-07-10 
                        articleright = (int)((this.pointOnPagePixel.X + (int)sizeOnPagePixel.Width) * zoomration);
                        articlebottom = (int)(((int)this.pointOnPagePixel.Y + (int)sizeOnPagePixel.Height) * zoomration);
                        break;
                    case 1:
                    case 3:
                        articleleft = (int)((this.pointOnPagePixel.X) * zoomration);
                        articletop = (int)((this.pointOnPagePixel.Y) * zoomration);//2022-07-10 
                        articleright = (int)((this.pointOnPagePixel.X + HeadHeightPixel + sizeOnPagePixel.Height) * zoomration);//2022-10-14 여기 조치 
                        articlebottom = (int)(((int)this.pointOnPagePixel.Y + (int)sizeOnPagePixel.Width) * zoomration);
                        break;
                }

                pss = "&rectArticle=" + articleleft.ToString() + "," + articletop.ToString() + "," + articleright.ToString() + "," + articlebottom.ToString() + "=";
                retval += pss;

                pss = "&articleSize=0=";
                retval += pss;

                pss = "&news_reporter=" + HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(reporter_table.Trim())) + "=";
                retval += pss;

                pss = "&scrapmake=0=";
                retval += pss;

                if (ParentArticle.strContents == "")
                {

                    ParentArticle.GetPaperArticlesDataFromServerNoThread_V2();
                }
                pss = "&news_content=" + HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(ParentArticle.strContents)) + "=";
                retval += pss;
            }
            else
            {
                string newscontent = ParentArticle.strContents.Trim();
                if (newscontent == "")
                {
                    newscontent = ParentArticle.strOnlineArticleContents.Trim();
                }

                if (ParentArticle.strUserMakeArticleLinkURL != "")
                {
                    newscontent = newscontent + "[LINK_URL=" + HttpUtility.UrlEncode(ParentArticle.strUserMakeArticleLinkURL) + "]";
                }

                pss = "&news_content=" + HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(newscontent)) + "=";
                retval += pss;
            }

            //기사 하이라이트 정보 
            if (!highlightenable)
            {
                pss = "&etc1=0,0,0,0,0,0:=";
            }
            else
            {
                string markerinfo = "";
                foreach (Marker m in colMarker)
                {
                    string markertext = "";
                    switch (m.mode)
                    {
                        case Marker.MakerMode.FillMode:
                            {
                                System.Windows.Media.Color markercolor = System.Windows.Media.Color.FromRgb(m.colorMarkerFillColor.R, m.colorMarkerFillColor.G, m.colorMarkerFillColor.B);
                                int markeralpha = m.colorMarkerFillColor.A;
                                markertext = markertext + ColorToCOLORREF(markercolor).ToString() + ",";
                                markertext = markertext + markeralpha.ToString() + ",";
                            }
                            break;
                        case Marker.MakerMode.LineMode:
                            {
                                System.Windows.Media.Color markercolor = System.Windows.Media.Color.FromRgb(m.colorMarkerFillColor.R, m.colorMarkerFillColor.G, m.colorMarkerFillColor.B);
                                int markeralpha = m.colorMarkerFillColor.A;
                                markertext = markertext + ColorToCOLORREF(markercolor).ToString() + ",";
                                markertext = markertext + markeralpha.ToString() + ",";
                            }
                            break;
                        case Marker.MakerMode.StrokeMode:
                            {
                                System.Windows.Media.Color markercolor = System.Windows.Media.Color.FromRgb(m.colorMarkerStrokeColor.R, m.colorMarkerStrokeColor.G, m.colorMarkerStrokeColor.B);
                                int markeralpha = m.colorMarkerFillColor.A;
                                markertext = markertext + ColorToCOLORREF(markercolor).ToString() + ",";
                                markertext = markertext + markeralpha.ToString() + ",";
                            }
                            break;
                    }

                    if (MarkerIsIn(m))
                    {
                        markertext = markertext + (m.Left - rectArticleCut.Left).ToString() + ",";
                        markertext = markertext + (m.Top + HeaderHeightImgPixel - rectArticleCut.Top).ToString() + ",";
                        markertext = markertext + (m.Left + m.Width - rectArticleCut.Left).ToString() + ",";
                        markertext = markertext + (m.Top + m.Height + HeaderHeightImgPixel - rectArticleCut.Top).ToString() + ":";
                        markerinfo += markertext;
                    }
                }

                if (markerinfo == "")
                {
                    markerinfo = "0,0,0,0,0,0:";
                }
                pss = "&etc1=" + markerinfo + "=";
            }
            retval += pss;
            retval += "&etc2==";

            if (!IsHideInPremiumViewer)
            {
                pss = "&isUse=0=";
            }
            else
            {
                pss = "&isUse=1=";
            }
            retval += pss;
            return retval;
        }

        public bool MarkerIsIn(Marker m)
        {
            bool retval = true;
            try
            {
                Point pointleftTop = new Point(m.Left, m.Top);
                Point pointleftBottom = new Point(m.Left, m.Top + m.Height);
                Point pointRightTop = new Point(m.Left + m.Width, m.Top);
                Point pointRightBottom = new Point(m.Left + m.Width, m.Top + m.Height);

                if (rectArticleCut != new Rect(0, 0, 0, 0))
                {
                    Rect rectCut = new Rect(this.rectArticleCut.Left, this.rectArticleCut.Top, this.ParentArticle.sizeOrgArticlePixel.Width - this.rectArticleCut.X - this.rectArticleCut.Width, this.ParentArticle.sizeOrgArticlePixel.Height - this.rectArticleCut.Y - this.rectArticleCut.Height);

                    if (!rectCut.Contains(pointleftTop) || !rectCut.Contains(pointleftBottom) || !rectCut.Contains(pointRightTop) || !rectCut.Contains(pointRightBottom))
                    {
                        return false;
                    }
                }


                foreach (CuttedRect c in colCuttedRect)
                {
                    if (c.Width != 0 && c.Height != 0)
                    {
                        Rect rectangleCutOff = new Rect((c.cutRect.Left), (c.cutRect.Top), (c.cutRect.Width), (c.cutRect.Height));
                        if (rectangleCutOff.Contains(pointleftTop) || rectangleCutOff.Contains(pointleftBottom) || rectangleCutOff.Contains(pointRightTop) || rectangleCutOff.Contains(pointRightBottom))
                        {
                            retval = false;
                            break;
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
            }
            return retval;
        }



    }
}
