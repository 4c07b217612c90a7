/*
 * Picks the image to show for an article on the canvas from a multi-binding. values[0] is the
 * local file path, [1] the page width, [2] the view ratio, [3] the thumbnail flag, [4] the gamma,
 * [5] the gamma-change flag, [6] the article and [7] the original-image flag. In single-editor
 * mode the flags decide between the bound file and its full-size name. Otherwise the zoom level
 * decides, and then two fallback blocks run in turn. Gamma-adjusted copies are written once beside
 * the source as "<path>.gamma" JPEGs and reused later. A missing file gives the bundled logo, and
 * an exception gives null.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Stateless apart from the two weak references, which the single-editor gamma conversion uses
    /// only while it writes the cached copy.
    /// </summary>
    public class CheckArticleImageLocalPathForCanvas : IMultiValueConverter
    {
        #region 멤버변수 선언
        /// <summary>
        /// Both images are disposed within the same call that creates them, so these references
        /// never outlive one conversion in practice.
        /// </summary>
        WeakReference weak_bmp;
        WeakReference weak_gamma_bmp;
        #endregion

        #region 캐스팅
        /// <summary>
        /// Every path returns from inside the try, either an image or the logo; only a thrown
        /// exception reaches the final null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (!(values[0] is string))
                    return ImageTools.BitmapImageFromUri(new Uri("pack://application:,,,/Image/logo.jpg"));

                // Both 0 (the default when no gamma is bound) and 1 are treated as "no adjustment"
                // in every gamma check below.
                float gamma = 0;
                // Gamma is read only when at least five values are bound and the fifth is a boxed
                // float; a double here is ignored.
                if (values.Count() >= 5 && values[4] is float)
                {
                    gamma = (float)values[4];
                }

                // Defaults to true, so the zoom-based branch below is still tried when no flag is
                // bound.
                bool bThumb = true;
                if (values[3] is bool)
                {
                    bThumb = (bool)values[3];
                }

                // Article만 gamma 듣는다
                bool bGammaChange = false;
                if (values[5] is bool)
                {
                    bGammaChange = (bool)values[5];
                }

                bool bOriImage = false;
                if (values[7] is bool)
                {
                    bOriImage = (bool)values[7];
                }

                // Forcing the original image keeps the bound path as is and skips gamma conversion
                // in the single-editor branch.
                if (bGammaChange)
                {
                    bOriImage = true;
                }

                // Article Item
                FennevelArticle article = null;

                // 크롭 이미지
                if (values.Count() >= 7 && values[6] is FennevelArticle)
                {
                    article = (FennevelArticle)values[6];
                }

                if (article != null)
                {
                    // Only paper and crop articles keep bOriImage; for every other mode it is
                    // cleared.
                    if (article.ParentArticle.nArticleMode != ArticleMode.PaperArticle && article.ParentArticle.nArticleMode != ArticleMode.CropPaperArticle)
                    {
                        bOriImage = false;
                    }
                }

                // In single-editor mode every outcome returns inside this block, so the zoom-based
                // logic and fallback blocks never run.
                if (ScrapPageUtil.IsVisibleSingleEditor)
                {
                    string localDocumentsFilePath = (string)values[0];
                    // Unless the original is requested, the "_thm." marker is removed to reach the
                    // full-size file, e.g. "p1_thm.jpg" becomes "p1.jpg".
                    if (!bOriImage)
                    {
                        localDocumentsFilePath = localDocumentsFilePath.Replace("_thm.", ".");
                    }

                    if (System.IO.File.Exists(localDocumentsFilePath))
                    {
                        // Gamma is applied only to the full-size file, and only for a real
                        // adjustment (not 0 or 1).
                        if (gamma != 0 && gamma != 1 && !bOriImage)
                        {
                            // Cache name keeps the full source path, e.g. "p1.jpg.gamma"; once it
                            // exists it is reused whatever gamma is bound later, until the file is
                            // removed.
                            string gammaChangefilePath = localDocumentsFilePath + ".gamma";
                            if (!System.IO.File.Exists(gammaChangefilePath))
                            {
                                // The source is disposed right after AdjustGamma produced a new
                                // image, which releases the file handle Image.FromFile holds.
                                weak_bmp = new WeakReference(System.Drawing.Image.FromFile(localDocumentsFilePath));
                                weak_gamma_bmp = new WeakReference(
                                        ImageTools.AdjustGamma((System.Drawing.Image)weak_bmp.Target
                                        , gamma, 1));
                                ((System.Drawing.Image)weak_bmp.Target).Dispose();
                                // Saved as JPEG at quality 90, although the cache file name does
                                // not end in ".jpg".
                                ImageCodecInfo encoderInfo = ImageTools.GetEncoderInfo("image/jpeg");
                                EncoderParameters encoderParam = new EncoderParameters(1);
                                EncoderParameter encoderCT = new EncoderParameter(Encoder.Quality, 90L);

                                encoderParam.Param[0] = encoderCT;

                                ((System.Drawing.Bitmap)weak_gamma_bmp.Target).Save(gammaChangefilePath, encoderInfo, encoderParam);
                                ((System.Drawing.Bitmap)weak_gamma_bmp.Target).Dispose();

                                // When the article reports a gamma change, the flag is reset and
                                // the new file is loaded through BitmapImageFromFileNoCache
                                // instead, so only the first load after a change takes that path.
                                if (article != null)
                                {
                                    if (article.bGammaChanged)
                                    {
                                        article.bGammaChanged = false;
                                        article = null;
                                        return ImageTools.BitmapImageFromFileNoCache(gammaChangefilePath);
                                    }
                                    else
                                    {
                                        article = null;
                                    }

                                }

                                return ImageTools.BitmapImageFromUri(new Uri(gammaChangefilePath));
                            }
                            else
                            {
                                return ImageTools.BitmapImageFromUri(new Uri(gammaChangefilePath));
                            }
                        }
                        else
                        {
                            return ImageTools.BitmapImageFromUri(new Uri(localDocumentsFilePath));
                        }
                    }
                    else
                    {
                        // Full-size file missing in single-editor mode: the bundled logo is shown.
                        return ImageTools.BitmapImageFromUri(new Uri("pack://application:,,,/Image/logo.jpg"));
                    }
                }
                

                // The zoom-based choice needs an int page width and a double ratio; if either type
                // differs, the fallback blocks below decide.
                if (bThumb && values[1] is int && values[2] is double)
                {
                    int nPageWidth = (int)values[1];
                    double nScrapeViewRatio = (double)values[2];

                    // Page widths 971 and 1122 scale the ratio before the threshold test, e.g.
                    // 0.35 × 1.3 = 0.455 and 0.3 × 1.6 = 0.48, both above 0.4.
                    if (nPageWidth == 971)
                    {
                        nScrapeViewRatio *= 1.3;
                    }
                    else if (nPageWidth == 1122)
                    {
                        nScrapeViewRatio *= 1.6;
                    }

                    // Above 0.4 the full-size file is used; if it is missing, control falls
                    // through to the fallback blocks rather than to the logo.
                    if (nScrapeViewRatio > 0.4)
                    {
                        string localDocumentsFilePath = (string)values[0];
                        localDocumentsFilePath = localDocumentsFilePath.Replace("_thm.", ".");

                        if (System.IO.File.Exists(localDocumentsFilePath))
                        {
                            return ImageTools.BitmapImageFromUri(new Uri(localDocumentsFilePath));
                        }
                    }
                    else
                    {
                        // At 0.4 or below the bound path (usually the thumbnail) is used
                        // unchanged; a missing file also falls through.
                        string localDocumentsFilePath = (string)values[0];

                        if (System.IO.File.Exists(localDocumentsFilePath))
                        {
                            return ImageTools.BitmapImageFromUri(new Uri(localDocumentsFilePath));
                        }
                    }
                }

                {
                    // First fallback: the bound path itself; gamma is applied only when it has no
                    // "_thm." marker, so thumbnails are returned unadjusted.
                    string localDocumentsFilePath = (string)values[0];
                    if (System.IO.File.Exists(localDocumentsFilePath))
                    {
                        if (gamma != 0 && gamma != 1 && localDocumentsFilePath.IndexOf("_thm.") == -1)
                        {
                            string gammaChangefilePath = localDocumentsFilePath + ".gamma";
                            if (!System.IO.File.Exists(gammaChangefilePath))
                            {
                                System.Drawing.Image img = System.Drawing.Image.FromFile(localDocumentsFilePath);
                                System.Drawing.Bitmap gammaImage = ImageTools.AdjustGamma(img
                                        , gamma, 1);
                                img.Dispose();

                                ImageCodecInfo encoderInfo = ImageTools.GetEncoderInfo("image/jpeg");
                                EncoderParameters encoderParam = new EncoderParameters(1);
                                EncoderParameter encoderCT = new EncoderParameter(Encoder.Quality, 90L);

                                encoderParam.Param[0] = encoderCT;
                                gammaImage.Save(gammaChangefilePath, encoderInfo, encoderParam);
                                gammaImage.Dispose();
                                gammaImage = null;

                                return ImageTools.BitmapImageFromUri(new Uri(gammaChangefilePath));
                            }
                            else
                            {
                                return ImageTools.BitmapImageFromUri(new Uri(gammaChangefilePath));
                            }
                        }
                        else
                        {
                            return ImageTools.BitmapImageFromUri(new Uri(localDocumentsFilePath));
                        }
                    }
                }

                {
                    // Second fallback, reached only when the bound path does not exist: retries
                    // with the thumbnail marker stripped and applies gamma to that file.
                    string localDocumentsFilePath = (string)values[0];
                    localDocumentsFilePath = localDocumentsFilePath.Replace("_thm.", ".");

                    if (System.IO.File.Exists(localDocumentsFilePath))
                    {
                        if (gamma != 0 && gamma != 1)
                        {
                            string gammaChangefilePath = localDocumentsFilePath + ".gamma";
                            if (!System.IO.File.Exists(gammaChangefilePath))
                            {
                                System.Drawing.Image img = System.Drawing.Image.FromFile(localDocumentsFilePath);
                                System.Drawing.Bitmap gammaImage = ImageTools.AdjustGamma(img
                                        , gamma, 1);
                                img.Dispose();

                                ImageCodecInfo encoderInfo = ImageTools.GetEncoderInfo("image/jpeg");
                                EncoderParameters encoderParam = new EncoderParameters(1);
                                EncoderParameter encoderCT = new EncoderParameter(Encoder.Quality, 90L);

                                encoderParam.Param[0] = encoderCT;
                                gammaImage.Save(gammaChangefilePath, encoderInfo, encoderParam);
                                gammaImage.Dispose();
                                gammaImage = null;

                                return ImageTools.BitmapImageFromUri(new Uri(gammaChangefilePath));
                            }
                            else
                            {
                                return ImageTools.BitmapImageFromUri(new Uri(gammaChangefilePath));
                            }
                        }
                        else
                        {
                            return ImageTools.BitmapImageFromUri(new Uri(localDocumentsFilePath));
                        }
                    }
                }

                // Neither the bound nor the full-size file exists: the bundled logo is returned.
                return ImageTools.BitmapImageFromUri(new Uri("pack://application:,,,/Image/logo.jpg"));
            }
            catch (Exception ex)
            {
                // Only the message is traced; the binding then receives null and shows no image.
                Trace.WriteLine(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// One-way converter; any attempt to convert back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
