/*
 * Builds the ImageSource shown in an ArticleViewGrid from an article's local image file, as a WPF
 * multi-binding converter. Convert can take one of four paths: it reuses the grid's current image
 * when the same paper article with the same marker count is already shown; it returns a notice
 * image; it starts a background download when the file is missing; or it loads the file, applies a
 * cached gamma adjustment, paints markers over it and re-encodes the result as a BitmapImage.
 * Along the way it writes state back onto the grid: MarkerCount, the original pixel size, the view
 * flag and ratio, and ArticleImage.Tag, which the reuse check reads on the next call. The grid's
 * article is rechecked after each costly stage, so an image for an article the grid no longer
 * shows is dropped.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;
using static TelriTix.MainWindow;

namespace TelriTix
{
	/// <summary>
	/// Multi-binding converter that turns an article into the image shown in an ArticleViewGrid.
	/// Expected inputs: values[0] Article, values[2] ArticleViewGrid, values[3] FennevelArticle or
	/// null, values[4] a nullable bool wizard flag.
	/// </summary>
	public class ArticleViewGridImageSource : System.Windows.Data.IMultiValueConverter
	{
        /// <summary>
        /// Every early exit returns null, which leaves the bound image empty; only the reuse path,
        /// the notice image and a fully built BitmapImage produce a value.
        /// </summary>
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The grid image is produced only when the page-view flag is present and false; a missing
            // or true flag yields no image.
            var bPageViewMode = values[4] as bool?;
            if (bPageViewMode == null) return null;
            if (bPageViewMode == true) return null;

            // article is required, while darticle may be null, and whether it is null alone
            // decides the enlarged view below.
            Article article = values[0] as Article;
            FennevelArticle darticle = values[3] as FennevelArticle;
            if (article == null)
            {
                return null;
            }

            ArticleViewGrid grid = values[2] as ArticleViewGrid;
            if (grid == null) return null;
            
            // A grid that is now bound to another article must not receive this article's image.
            if (grid.article != article)
            {
                return null;
            }


			// Reuse path: in search mode a paper article keeps the Source already on the grid when
			// Tag shows it was built for this article and MarkerCount still matches, e.g. 3
			// markers were drawn and the article still has 3, so nothing is reloaded or repainted.
			if(article.nArticleMode == ArticleMode.PaperArticle
				&& grid.window.nMode == ViewMode.SearchMode
				&& grid.ArticleImage.Tag == article && grid.MarkerCount == article.colMarker.Count && grid.ArticleImage.Source != null
				&& grid.ArticleImage.Source.Width != double.NaN && grid.ArticleImage.Source.Height != double.NaN)
			{
				return grid.ArticleImage.Source;
			}





            // A non-null FennevelArticle selects the enlarged view, which takes its gamma and
            // markers from darticle instead of article.
            bool IsEnlrage = false;
            if(darticle != null)
            {
                IsEnlrage = true;
            }
            // Gamma comes from the enlarged article when there is one; a value of 0 or 1 means no
            // adjustment later on.
            float fCurrentGamma = 0;
            if(IsEnlrage)
            {
                fCurrentGamma = darticle.fGammaValue;
            }
            else
            {
                fCurrentGamma = article.fGammaValue;
            }

            bool IsExistLocalPath = false;
            if(article.strArticleImageLocalPath != "" && System.IO.File.Exists(article.strArticleImageLocalPath))
            {
                IsExistLocalPath = true;
            }


            // Without a local file only paper articles go on, because they can still show the
            // notice image or start a download further down.
            if(!IsExistLocalPath && article.nArticleMode != ArticleMode.PaperArticle)
            {
                return null;
            }


            if (grid == null) return null;
            // Online articles get no image while the window is in search mode.
            if (grid.window.nMode == ViewMode.SearchMode && article.nArticleMode == ArticleMode.OnlineArticle)
            {
                return null;
            }
			// Paper articles whose context view is disabled get the search_noti1.png image from
			// the skin folder instead of their own image; its pixel size becomes the grid's
			// original size and the ratio is calculated with 1.
			if (article.nArticleMode == ArticleMode.PaperArticle && !article.ShowPaperSearchArticleContextViewEnable)
			{

				string sourcePath = grid.window.li.strSkinPath;

				string tmpSourcePath = "";
				tmpSourcePath = sourcePath + System.IO.Path.DirectorySeparatorChar + "search_noti1.png";
				BitmapImage img = ImageTools.BitmapImageFromUri(new Uri(tmpSourcePath));
				grid.CalcArticleViewRatio(false, 1, true);
				grid.dArticleViewImageOgnWidth = img.PixelWidth;
				grid.dArticleViewImageOgnHeight = img.PixelHeight;
				return img;
			}

            // The file is checked again here; at this point a missing file can only belong to a
            // paper article, and the else branch starts its download.
            if (System.IO.File.Exists(article.strArticleImageLocalPath))
            {

                System.Drawing.Image bitMap = null;
                try
                {
                    string sourcePath = article.strArticleImageLocalPath;
                    // With any gamma other than 0 or 1, the adjusted image is cached beside the
                    // source as "<path>.gamma", written as a JPEG at quality 90 the first time;
                    // once that file exists it is loaded as is and the adjustment is not
                    // recomputed.
                    if (fCurrentGamma != 0 && fCurrentGamma != 1)
                    {
                        string sGammaRealSavePath = sourcePath + ".gamma";
                        if (!System.IO.File.Exists(sGammaRealSavePath))
                        {
                            var tmpBitMap = ImageTools.BitmapImage2Bitmap(ImageTools.BitmapImageFromUri(new Uri(sourcePath)));

                            System.Drawing.Bitmap newBitMap = ImageTools.AdjustGamma(tmpBitMap, fCurrentGamma, 1);

                            // The unadjusted copy is released as soon as AdjustGamma has returned
                            // its new bitmap.
                            tmpBitMap.Dispose();
                            // Get an ImageCodecInfo object that represents the JPEG codec.
                            System.Drawing.Imaging.ImageCodecInfo imageCodecInfo = ImageTools.GetEncoderInfo("image/jpeg");

                            // Create an Encoder object based on the GUID

                            // for the Quality parameter category.
                            System.Drawing.Imaging.Encoder myEncoder =
                                System.Drawing.Imaging.Encoder.Quality;

                            // Create an EncoderParameters object.
                            // An EncoderParameters object has an array of EncoderParameter
                            // objects. In this case, there is only one
                            // EncoderParameter object in the array.
                            System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);

                            // Save the bitmap as a JPEG file with quality level 90.
                            System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, 90L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            newBitMap.Save(sGammaRealSavePath, imageCodecInfo, myEncoderParameters);

                            bitMap = newBitMap;
                        }
                        else
                        {
                            bitMap = System.Drawing.Image.FromFile(sGammaRealSavePath);
                        }
                    }
                    else
                    {
                        bitMap = System.Drawing.Image.FromFile(sourcePath);

                    }



                }
                catch (Exception ex)
                {
                    // A load, adjust or save failure is traced and yields no image, after any
                    // bitmap already obtained is released.
                    if (bitMap != null)
                    {
                        bitMap.Dispose();
                        bitMap = null;
                    }
                    System.Diagnostics.Trace.WriteLine("img " + ex.ToString());
                    return null;
                }


                // Rechecked after loading, so the work for an article the grid has moved away from
                // is discarded and its bitmap released.
                if (grid.article != article)
                {
                    if (bitMap != null)
                    {
                        bitMap.Dispose();
                        bitMap = null;
                    }
                    return null;
                }



                

                if (bitMap == null)
                {
                    return null;
                }

                // Markers are painted in the normal view only when the article has some and does
                // not hide them; the enlarged view paints the FennevelArticle's markers only when
                // its highlight is on.
                if(IsEnlrage == false && article.colMarker.Count > 0 && article.bHideMarker == false)
                {
                    System.Drawing.Image bmMarked = null;
                    System.Drawing.Graphics gfx = null;
                    try
                    {

                        // Drawing happens on a new 24-bit RGB copy of the same size, cleared to
                        // white first so that transparent source pixels end up over white.
                        bmMarked = new System.Drawing.Bitmap(bitMap.Width, bitMap.Height,
                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        gfx = System.Drawing.Graphics.FromImage(bmMarked);
               
                        gfx.Clear(System.Drawing.Color.White);

                        gfx.DrawImage(bitMap, new System.Drawing.Rectangle(0, 0, bitMap.Width, bitMap.Height)
                            , new System.Drawing.Rectangle(0, 0, bitMap.Width, bitMap.Height), System.Drawing.GraphicsUnit.Pixel);

                        // Each marker's rectangle is filled and then outlined with its own colours
                        // and thickness, in collection order, so later markers cover earlier ones.
                        foreach (var marker in article.colMarker)
                        {
                            gfx.FillRectangle(new System.Drawing.SolidBrush(marker.colorMarkerFillColor), marker.markerRect);
                            gfx.DrawRectangle(new System.Drawing.Pen(marker.colorMarkerStrokeColor, (float)marker.dMarkerStrokeThickness), marker.markerRect);
                        }

                        // The marked copy replaces the loaded bitmap, and MarkerCount records how
                        // many markers it holds for the reuse check at the top.
                        bitMap.Dispose();
                        bitMap = bmMarked;
                        grid.MarkerCount = article.colMarker.Count;
                    }
                    catch(Exception ex)
                    {
                        if (bitMap != null)
                        {
                            bitMap.Dispose();
                            bitMap = null;
                        }
                        if (bmMarked != null)
                        {
                            bmMarked = null;
                        }
                        System.Diagnostics.Trace.WriteLine("bmPhoto " + ex.ToString());
                        return null;
                    }
                    
                }
                else if(IsEnlrage == true && darticle.colMarker.Count > 0 &&
                    darticle.bShowHighlight == true)
                {
                    System.Drawing.Image bmMarked = null;
                    System.Drawing.Graphics gfx = null;
                    try
                    {

                        bmMarked = new System.Drawing.Bitmap(bitMap.Width, bitMap.Height,
                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        gfx = System.Drawing.Graphics.FromImage(bmMarked);

                        gfx.Clear(System.Drawing.Color.White);

                        gfx.DrawImage(bitMap, new System.Drawing.Rectangle(0, 0, bitMap.Width, bitMap.Height)
                            , new System.Drawing.Rectangle(0, 0, bitMap.Width, bitMap.Height), System.Drawing.GraphicsUnit.Pixel);

                        // Same drawing as in the normal view, but using the FennevelArticle's
                        // markers.
                        foreach (var marker in darticle.colMarker)
                        {
                            gfx.FillRectangle(new System.Drawing.SolidBrush(marker.colorMarkerFillColor), marker.markerRect);
                            gfx.DrawRectangle(new System.Drawing.Pen(marker.colorMarkerStrokeColor , (float)marker.dMarkerStrokeThickness), marker.markerRect);
                        }

                        bitMap.Dispose();
                        bitMap = bmMarked;
                        grid.MarkerCount = article.colMarker.Count;
                    }
                    catch (Exception ex)
                    {
                        if (bitMap != null)
                        {
                            bitMap.Dispose();
                            bitMap = null;
                        }
                        if (bmMarked != null)
                        {
                            bmMarked = null;
                        }
                        System.Diagnostics.Trace.WriteLine("bmPhoto " + ex.ToString());
                        return null;
                    }
					
                }


                // Checked again after marker drawing, for the same reason as after loading.
                if (grid.article != article)
                {
                    if (bitMap != null)
                    {
                        bitMap.Dispose();
                        bitMap = null;
                    }
                    return null;
                }




                BitmapImage bitmapImage = null;
                try
                {
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // The bitmap is re-encoded as PNG into memory, and the stream is rewound to
                    // its start so BitmapImage decodes it from the first byte during EndInit.
                    System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                    bitMap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                    bitmapImage.StreamSource = memoryStream;
                    bitmapImage.EndInit();

                    // The decoded pixel size is stored on the grid as the original image size.
                    grid.dArticleViewImageOgnWidth = bitmapImage.PixelWidth;
                    grid.dArticleViewImageOgnHeight = bitmapImage.PixelHeight;
                }
                catch (Exception ex)
                {
                    if (bitMap != null)
                    {
                        bitMap.Dispose();
                        bitMap = null;
                    }
                    if (bitmapImage != null)
                    {
                        bitmapImage = null;
                    }
                    string errorString = ex.Message;
                    return null;
                }



                // Final article check before any grid state is changed.
                if (grid.article != article)
                {
                    if (bitMap != null)
                    {
                        bitMap.Dispose();
                        bitMap = null;
                    }
                    if (bitmapImage != null)
                    {
                        bitmapImage = null;
                    }

                    return null;
                }

   

                // The GDI+ bitmap is released once its PNG copy has been handed to bitmapImage.
                if (bitMap != null)
                {
                    bitMap.Dispose();
                    bitMap = null;
                }

                // The ratio is recalculated only when the grid is loaded; Tag marks the image as
                // built for this article so the reuse check can match it next time.
                grid.SetArticleView(true);
                if (grid.IsLoaded)
                {
                    grid.SetcolDoubleArticleViewRatio();
                    grid.CalcArticleViewRatio(false, grid.dArticleViewRatio, true);
                }
                grid.ArticleImage.Tag = article;

				return bitmapImage;
            }
            else
            {
                // Paper article with no local file: the flags are reset and a background download
                // is started, the grid leaves article view with a ratio of 0, and no image is
                // returned for now.
                article.bLoop = true;
                article.bDownSate = false;
                article.DownloadArticleFileInBackground(false);
                grid.SetArticleView(false);
                grid.SetcolDoubleArticleViewRatio();
                grid.CalcArticleViewRatio(false, 0, false);
				
                return null;
            }

        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
