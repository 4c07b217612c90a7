using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using TelriTix;

namespace SM5UpdateProgram
{
    /// <summary>
    /// The part of SM5UpdateProgram's ImageTools that works on TelriTix's own types and files. Both parts make
    /// the one ImageTools class that TelriTix calls.
    /// </summary>
    public static partial class ImageTools
    {
        /// <summary>
        /// Returns a new bitmap drawn from image with the GDI+ gamma correction; 1 leaves the
        /// colours as they are. scale sizes the result, so 2 gives a bitmap twice as wide and high.
        /// </summary>
        public static Bitmap AdjustGamma(Image image, float gamma, float scale = 1)
        {
            Bitmap bitmap = new Bitmap((int)(image.Width * scale), (int)(image.Height * scale));
            using (ImageAttributes attributes = new ImageAttributes())
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                attributes.SetGamma(gamma);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return bitmap;
        }

        /// <summary>
        /// The file is read into memory first, so it is not left locked.
        /// </summary>
        public static Bitmap AdjustGammaFileToBitmap(string filepath, float gamma)
        {
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(filepath)))
            using (Image image = Image.FromStream(stream))
            {
                return AdjustGamma(image, gamma);
            }
        }

        public static Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            return (Bitmap)BitmapSourceToBitmap(bitmapImage);
        }

        /// <summary>
        /// Goes through PNG, so transparency is kept. The result does not depend on the source.
        /// </summary>
        public static Image BitmapSourceToBitmap(BitmapSource source)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));
                encoder.Save(stream);
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    return new Bitmap(bitmap);
                }
            }
        }

        /// <summary>
        /// The result is loaded at once and frozen, so any thread may use it.
        /// </summary>
        public static BitmapImage BitmapToImageSource(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        /// <summary>
        /// Writes filepath2x at twice the width and height of filepath, in the same format. Returns
        /// whether the file was written.
        /// </summary>
        public static bool ImageSizeDouble(string filepath, string filepath2x)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(filepath)))
                using (Image image = Image.FromStream(stream))
                using (Bitmap bitmap = new Bitmap(image.Width * 2, image.Height * 2))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
                    }
                    SaveImageFile(bitmap, filepath2x, Path.GetExtension(filepath));
                }
                return File.Exists(filepath2x);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return false;
        }

        /// <summary>
        /// Writes one file per split piece of the article: the piece's rectArticleCut is cut from
        /// the article image (Left/Top where it starts, Width/Height what is trimmed from the right
        /// and bottom), and saved beside it with "_cr" and the four-digit split index before the
        /// extension. Returns false when the article has no image or no split piece, or a piece
        /// could not be written.
        /// </summary>
        public static bool SplitArticleImageToFiles(Article article)
        {
            bool bResult = false;
            string filepath = article.strArticleImageLocalPath;
            if (string.IsNullOrEmpty(filepath) || File.Exists(filepath) == false)
                return false;

            try
            {
                string ext = Path.GetExtension(filepath);
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(filepath)))
                using (Bitmap image = new Bitmap(stream))
                {
                    foreach (FennevelArticle da in article.colFennevelArticle)
                    {
                        if (da.nSplitIndex < 0)
                            continue;

                        System.Windows.Rect cut = da.rectArticleCut;
                        Rectangle piece = new Rectangle((int)cut.Left, (int)cut.Top,
                            image.Width - (int)(cut.Left + cut.Width), image.Height - (int)(cut.Top + cut.Height));
                        if (piece.Width < 1 || piece.Height < 1)
                            return false;

                        using (Bitmap bitmap = image.Clone(piece, image.PixelFormat))
                        {
                            SaveImageFile(bitmap, filepath.Replace(ext, "_cr" + da.nSplitIndex.ToString("D4") + ext), ext);
                        }
                        bResult = true;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Renders the article's HTML into an image file of the given format ("jpg", "png") and
        /// returns its path. With no outfilepath the image is numbered in the scrap folder
        /// (&lt;serial&gt;_0, _1, ... past existing files); otherwise outfilepath is overwritten.
        /// "NO_DATA" means there is nothing to render. "" means the image was not made here, and
        /// the caller makes it with ExtendedArticleImageMakeWindow, which also reads the article's
        /// .eaz archive. send_param is the caller's progress window; the rendering runs before this
        /// returns and sends it nothing.
        /// </summary>
        public static string ArticleHtmlToImageFile(Article article, string ext = "jpg", string outfilepath = "", IntPtr send_param = default(IntPtr))
        {
            try
            {
                LocalInfo li = article.window.li;
                if (string.IsNullOrEmpty(article.strOnlineArticleHTML))
                {
                    if (File.Exists(li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + ".eaz"))
                        return "";
                    return "NO_DATA";
                }

                string temppath = li.strTempPath + Path.DirectorySeparatorChar + article.strSerial;
                Directory.CreateDirectory(temppath);
                string htmlfilepath = temppath + Path.DirectorySeparatorChar + "data_view.html";
                File.WriteAllText(htmlfilepath, article.strOnlineArticleHTML);

                string outpath = outfilepath;
                if (outpath == "")
                {
                    int fileidx = 0;
                    do
                    {
                        outpath = li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + "_" + fileidx + "." + ext;
                        fileidx++;
                    } while (File.Exists(outpath));
                }
                else if (File.Exists(outpath))
                {
                    File.Delete(outpath);
                }

                if (HtmlFileToImageFile(htmlfilepath, outpath, ext, 1.0f, 0))
                    return outpath;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return "";
        }

        /// <summary>
        /// Renders an HTML file with the system's web browser control and saves the whole page as
        /// an image. zoom scales the result (0.5 gives half size); width is the least page width
        /// in pixels, 0 for the browser's default of 1024. Returns false when the page did not load
        /// within 30 seconds or the file could not be written.
        /// </summary>
        public static bool HtmlFileToImageFile(string htmlfilepath, string outfilepath, string format, float zoom, int width)
        {
            if (File.Exists(htmlfilepath) == false)
                return false;

            bool bResult = false;
            // The browser control needs a single-threaded apartment with its own message loop, so
            // it runs on a thread of its own and the caller waits for it.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try
                {
                    using (Bitmap image = RenderHtmlFile(htmlfilepath, zoom, width > 0 ? width : 1024))
                    {
                        if (image != null)
                        {
                            SaveImageFile(image, outfilepath, format);
                            bResult = File.Exists(outfilepath);
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            return bResult;
        }

        private static Bitmap RenderHtmlFile(string htmlfilepath, float zoom, int width)
        {
            using (System.Windows.Forms.WebBrowser web = new System.Windows.Forms.WebBrowser())
            {
                web.ScrollBarsEnabled = false;
                web.ScriptErrorsSuppressed = true;
                web.Size = new Size(width, 768);
                web.Navigate(new Uri(htmlfilepath));

                DateTime limit = DateTime.Now.AddSeconds(30);
                while (web.ReadyState != System.Windows.Forms.WebBrowserReadyState.Complete)
                {
                    if (DateTime.Now > limit)
                        return null;
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                // The control is resized to the whole page, so one drawing holds all of it.
                Rectangle page = web.Document.Body.ScrollRectangle;
                web.Size = new Size(Math.Max(page.Width, width), Math.Max(page.Height, 1));
                System.Windows.Forms.Application.DoEvents();

                Bitmap bitmap = new Bitmap(web.Width, web.Height);
                web.DrawToBitmap(bitmap, new Rectangle(0, 0, web.Width, web.Height));
                return ScaleBitmap(bitmap, zoom);
            }
        }

        /// <summary>
        /// The bitmap drawn at scale (0.25 gives a quarter of its width and height), at least one
        /// pixel each way; the bitmap is then disposed. A scale of 0 or less, or 1, returns the
        /// bitmap itself.
        /// </summary>
        public static Bitmap ScaleBitmap(Bitmap bitmap, double scale)
        {
            if (scale <= 0 || scale == 1)
                return bitmap;

            using (bitmap)
            {
                Bitmap scaled = new Bitmap(Math.Max((int)(bitmap.Width * scale), 1), Math.Max((int)(bitmap.Height * scale), 1));
                using (Graphics g = Graphics.FromImage(scaled))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(bitmap, 0, 0, scaled.Width, scaled.Height);
                }
                return scaled;
            }
        }

        /// <summary>
        /// PNG for a "png" format or extension, otherwise JPEG at quality 90.
        /// </summary>
        private static void SaveImageFile(Image image, string filepath, string format)
        {
            if (format.TrimStart('.').ToLower() == "png")
            {
                image.Save(filepath, ImageFormat.Png);
                return;
            }
            using (EncoderParameters encoderParameters = new EncoderParameters(1))
            {
                encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 90L);
                image.Save(filepath, GetEncoderInfo("image/jpeg"), encoderParameters);
            }
        }
    }
}
