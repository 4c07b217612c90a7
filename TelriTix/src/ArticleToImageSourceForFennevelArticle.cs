/*
 * Produces a WPF BitmapImage for a FennevelArticle from its parent article's thumbnail file, or
 * from the article image file when the thumbnail is missing. When highlighting is on and markers
 * exist, marker boxes and then cut boxes are painted onto a copy. Otherwise only cut boxes are
 * painted, or the file is encoded unchanged. Box coordinates are scaled from the article's
 * original pixel size to the loaded file's width. When no file exists a background download is
 * started; that case and any load or draw failure yield null.
 */
namespace TelriTix
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Builds the image for a FennevelArticle from its parent article's file. Highlight markers and
    /// cut boxes are painted onto it. When neither image file exists, a background download starts
    /// and null is returned.
    /// </summary>
    public class ArticleToImageSourceForFennevelArticle : IMultiValueConverter
    {
        /// <summary>
        /// Anything in values[0] that is not a FennevelArticle, or one without a parent article,
        /// yields null before the file system is touched.
        /// </summary>
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FennevelArticle objFennevelArticle = values[0] as FennevelArticle;
            if (objFennevelArticle == null)
            {
                return null;
            }

            Article objParentArticle = objFennevelArticle.ParentArticle;
            if (objParentArticle == null)
            {
                return null;
            }

            // The thumbnail wins when its file exists; otherwise the article image path is tried,
            // and if that file is also missing the download branch runs.
            String strTargetImgLocalPath = objParentArticle.strThmImageLocalPath;
            if (File.Exists(objParentArticle.strThmImageLocalPath) == false)
            {
                strTargetImgLocalPath = objParentArticle.strArticleImageLocalPath;
            }

            if (File.Exists(strTargetImgLocalPath))
            {
                // With highlighting off, or with no markers, the else branch still applies the cut
                // boxes.
                if (objFennevelArticle.colMarker.Count > 0 && objFennevelArticle.bShowHighlight)
                {
                    Image bitmap = null;
                    try
                    {
                        bitmap = Image.FromFile(strTargetImgLocalPath);
                        // Scales original article pixels to file pixels: a 1600-pixel-wide file of
                        // an 800-pixel original gives 2, so a marker at X 100, width 50 becomes X
                        // 200, width 100. The same width ratio is used for Y and height, and the
                        // int casts truncate.
                        double dImgRate = bitmap.Width / objParentArticle.sizeOrgArticlePixel.Width;
                        double dImgHeightRate = bitmap.Height / objParentArticle.sizeOrgArticlePixel.Height;

                        // Painting goes onto a fresh 24-bit copy cleared to white, so transparent
                        // source pixels come out white and Graphics.FromImage, which rejects
                        // indexed pixel formats, gets a drawable target.
                        Bitmap copied = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);

                        Graphics graphic1 = System.Drawing.Graphics.FromImage(copied);
                        graphic1.Clear(System.Drawing.Color.White);
                        graphic1.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);

                        foreach (Marker marker in objFennevelArticle.colMarker)
                        {
                            Rectangle marker_object = new Rectangle((int)(marker.markerRect.X * dImgRate), (int)(marker.markerRect.Y * dImgRate), (int)(marker.markerRect.Width * dImgRate), (int)(marker.markerRect.Height * dImgRate));

                            graphic1.FillRectangle(new SolidBrush(marker.colorMarkerFillColor), marker_object);
                            graphic1.DrawRectangle(new Pen(marker.colorMarkerStrokeColor, (float)marker.dMarkerStrokeThickness), marker_object);
                        }
                        // Cut boxes are filled after the markers, so where they overlap the cut
                        // box colour covers the marker.
                        foreach (FennevelArticle.CuttedRect cutRect in objFennevelArticle.colCuttedRect)
                        {
                            Rectangle cutRectObject = new Rectangle((int)(cutRect.cutRect.X * dImgRate), (int)(cutRect.cutRect.Y * dImgRate), (int)(cutRect.cutRect.Width * dImgRate), (int)(cutRect.cutRect.Height * dImgRate));
                            graphic1.FillRectangle(new SolidBrush(cutRect.colorMarkerFillColor), cutRectObject);
                        }
                        // Disposing the loaded image releases the file lock that Image.FromFile
                        // holds; bitmap now refers to the painted copy.
                        bitmap.Dispose();
                        bitmap = copied;

                        BitmapImage bitmapImage = new BitmapImage();

                        bitmapImage.BeginInit();
                        using (MemoryStream memory = new MemoryStream())
                        {
                            // The image is re-encoded as BMP in memory and rewound to position 0
                            // so the decoder reads it from the start.
                            bitmap.Save(memory, ImageFormat.Bmp);
                            memory.Seek(0, SeekOrigin.Begin);

                            bitmapImage.StreamSource = memory;
                        }


                        bitmapImage.EndInit();
                        return bitmapImage;
                    }
                    catch (Exception e)
                    {
                        // Load, draw or encode errors are traced by message and the method falls
                        // through to return null.
                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                            bitmap = null;
                        }
                        Trace.WriteLine(e.Message);
                    }
                }
                else
                {
                    Image bitmap = null;
                    BitmapImage bitmapImage = null;
                    try
                    {
                        bitmap = Image.FromFile(strTargetImgLocalPath);

                        // Without cut boxes the loaded image is encoded as is; with them, the same
                        // white 24-bit copy is made and only the cut boxes are filled.
                        if (objFennevelArticle.colCuttedRect.Count > 0)
                        {
                            double dImgRate = bitmap.Width / objParentArticle.sizeOrgArticlePixel.Width;
                            double dImgHeightRate = bitmap.Height / objParentArticle.sizeOrgArticlePixel.Height;
                            Image copied = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                            Graphics graphic1 = System.Drawing.Graphics.FromImage(copied);
                            graphic1.Clear(System.Drawing.Color.White);
                            graphic1.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);


                            foreach (FennevelArticle.CuttedRect cutRect in objFennevelArticle.colCuttedRect)
                            {
                                Rectangle cutRectObject = new Rectangle((int)(cutRect.cutRect.X * dImgRate), (int)(cutRect.cutRect.Y * dImgRate), (int)(cutRect.cutRect.Width * dImgRate), (int)(cutRect.cutRect.Height * dImgRate));
                                graphic1.FillRectangle(new SolidBrush(cutRect.colorMarkerFillColor), cutRectObject);
                            }
                            bitmap.Dispose();
                            bitmap = copied;
                        }


                        bitmapImage = new BitmapImage();

                        bitmapImage.BeginInit();
                        using (MemoryStream memory = new MemoryStream())
                        {
                            bitmap.Save(memory, ImageFormat.Bmp);
                            memory.Seek(0, SeekOrigin.Begin);

                            bitmapImage.StreamSource = memory;
                        }


                        bitmapImage.EndInit();
                    }
                    catch (Exception e)
                    {
                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                            bitmap = null;
                        }
                        if (bitmapImage != null)
                        {
                            bitmapImage = null;
                        }
                        // The full exception text is traced here, and bitmapImage is null on
                        // return.
                        Trace.WriteLine(e.ToString());
                    }
                    return bitmapImage;
                }
            }
            else
            {
                // With no local image, bLoop is set and bDownSate cleared on the parent article
                // before its background download is requested.
                objParentArticle.bLoop = true;
                objParentArticle.bDownSate = false;
                objParentArticle.DownloadArticleFileInBackground(false);
            }
            return null;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
