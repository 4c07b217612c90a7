/*
 * Builds the ImageSource for an ArticleLargeViewWindow from an article's local image file in the
 * same way as the grid converter: reuse of the current image, a notice image, a cached gamma
 * adjustment, marker painting and PNG re-encoding into a BitmapImage. It differs in having no
 * enlarged or search mode, always taking gamma and markers from the article, and setting the
 * window's dArticleViewRatio to 1 instead of recalculating it. The window's article is rechecked
 * after each stage, and MarkerCount and ArticleImage.Tag are written back for the reuse check on
 * the next call.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TelriTix
{
	public class ArticleViewWindowImageSource : System.Windows.Data.IMultiValueConverter
	{
		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Article article = values[0] as Article;
			if (article == null)
			{
				return null;
			}
			
			ArticleLargeViewWindow window = values[1] as ArticleLargeViewWindow;
			if (window == null) return null;

			if (window.article != article)
			{
				return null;
			}

			// Reuse path for paper articles in any mode: the window's current Source is returned
			// when Tag shows it was built for this article and MarkerCount still equals the
			// article's marker count.
			if (article.nArticleMode == ArticleMode.PaperArticle
				&& window.ArticleImage.Tag == article && window.MarkerCount == article.colMarker.Count && window.ArticleImage.Source != null
				&& window.ArticleImage.Source.Width != double.NaN && window.ArticleImage.Source.Height != double.NaN)
			{
				return window.ArticleImage.Source;
			}





			float fCurrentGamma = article.fGammaValue;


			bool IsExistLocalPath = false;
			if (article.strArticleImageLocalPath != "" && System.IO.File.Exists(article.strArticleImageLocalPath))
			{
				IsExistLocalPath = true;
			}


			// Without a local file only paper articles continue, either to the notice image or to
			// a download.
			if (!IsExistLocalPath && article.nArticleMode != ArticleMode.PaperArticle)
			{
				return null;
			}


			// Unlike the grid converter, this check applies whatever the article mode, so any
			// article with the flag false gets the skin's search_noti1.png image, with a ratio of
			// 1.
			if (article.ShowPaperSearchArticleContextViewEnable == false)
			{
				string sourcePath = window.window.li.strSkinPath;

				string tmpSourcePath = "";
				tmpSourcePath = sourcePath + System.IO.Path.DirectorySeparatorChar + "search_noti1.png";
				BitmapImage img = ImageTools.BitmapImageFromUri(new Uri(tmpSourcePath));
				window.dArticleViewImageOgnWidth = img.PixelWidth;
				window.dArticleViewImageOgnHeight = img.PixelHeight;
				window.dArticleViewRatio = 1;
				return img;
			}

			if (System.IO.File.Exists(article.strArticleImageLocalPath))
			{

				System.Drawing.Image bitMap = null;
				try
				{
					string sourcePath = article.strArticleImageLocalPath;
					// A gamma of 0 or 1 loads the source unchanged; any other value uses the
					// "<path>.gamma" JPEG cache, which is written at quality 90 only when it is
					// absent.
					if (fCurrentGamma != 0 && fCurrentGamma != 1)
					{
						string sGammaRealSavePath = sourcePath + ".gamma";
						if (!System.IO.File.Exists(sGammaRealSavePath))
						{
							var tmpBitMap = ImageTools.BitmapImage2Bitmap(ImageTools.BitmapImageFromUri(new Uri(sourcePath)));

							System.Drawing.Bitmap newBitMap = ImageTools.AdjustGamma(tmpBitMap, fCurrentGamma, 1);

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
					if (bitMap != null)
					{
						bitMap.Dispose();
						bitMap = null;
					}
					System.Diagnostics.Trace.WriteLine("img " + ex.ToString());
					return null;
				}


				// The work is dropped and the bitmap released if the window has meanwhile switched
				// to another article.
				if (window.article != article)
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

				// Markers are painted over a white-cleared 24-bit copy unless they are hidden, and
				// MarkerCount records their number for the reuse check.
				if (article.colMarker.Count > 0 && article.bHideMarker == false)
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

						foreach (var marker in article.colMarker)
						{
							gfx.FillRectangle(new System.Drawing.SolidBrush(marker.colorMarkerFillColor), marker.markerRect);
							gfx.DrawRectangle(new System.Drawing.Pen(marker.colorMarkerStrokeColor, (float)marker.dMarkerStrokeThickness), marker.markerRect);
						}

						bitMap.Dispose();
						bitMap = bmMarked;
						window.MarkerCount = article.colMarker.Count;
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



				if (window.article != article)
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
					// The PNG bytes are written to memory and rewound to the start before
					// BitmapImage reads them in EndInit; the decoded size becomes the window's
					// original size.
					System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
					bitMap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
					memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

					bitmapImage.StreamSource = memoryStream;
					bitmapImage.EndInit();

					window.dArticleViewImageOgnWidth = bitmapImage.PixelWidth;
					window.dArticleViewImageOgnHeight = bitmapImage.PixelHeight;
					window.dArticleViewRatio = 1;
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



				if (window.article != article)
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



				if (bitMap != null)
				{
					bitMap.Dispose();
					bitMap = null;
				}

				// Tag ties the returned image to this article for the reuse check.
				window.SetArticleView(true);
				window.ArticleImage.Tag = article;

				return bitmapImage;
			}
			else
			{
				// Missing file: a background download is started and the window is taken out of
				// article view, with no image for now.
				article.bLoop = true;
				article.bDownSate = false;
				article.DownloadArticleFileInBackground(false);
				window.SetArticleView(false);

				return null;
			}

		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}



	}
}
