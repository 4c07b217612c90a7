using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using System.IO;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using System.Drawing;
using System.Diagnostics;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// ExtendedArticleImageMakeWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExtendedArticleImageMakeWindow : Window
    {
        /// <summary>
        /// Owner window; supplies li.strTempPath, li.strScrapArticlePath and the logo folders, and
        /// pi for the catalog lookup.
        /// </summary>
        private MainWindow mainWnd;
        private Article curArticle;
        /// <summary>
        /// ".jpg" saves JPEG at quality 90; any other value saves PNG data under that extension.
        /// </summary>
        private string strExt;
        /// <summary>
        /// True writes to strOutFilePath, replacing an existing file, and leaves the article
        /// untouched; false writes a numbered file in the scrap folder and updates the article.
        /// </summary>
        private bool bSavemode;
        private string strOutFilePath = "";

        private HtmlCapture htmlcapture;
        /// <summary>
        /// Page given to the capture: data.html from the archive, or data_view.html written from
        /// the markup.
        /// </summary>
        private string htmlfilepath = "";

        /// <summary>
        /// Renders _ar from its stored markup when that is non-empty, otherwise from its .eaz
        /// archive; _ext, _savemode and _filepath are kept for hc_HtmlImageCapture.
        /// </summary>
        public ExtendedArticleImageMakeWindow(MainWindow _window, Article _ar, string _ext = ".jpg", bool _savemode = false, string _filepath = "")
        {
            try
            {
                // A theme failure is only traced, and the window still initialises.
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            InitializeComponent();

            Owner = _window;
            mainWnd = _window;

            strExt = _ext;
            bSavemode = _savemode;

            strOutFilePath = _filepath;

            curArticle = _ar;

            var strzip = curArticle.strSerial;

            bool bCreate = false;
            // Empty stored markup means the page must come from the .eaz archive, and the window
            // closes at once when that archive is missing.
            if (curArticle.strOnlineArticleHTML == "")
            {
                bCreate = true;
            }

            string temppath = mainWnd.li.strTempPath + Path.DirectorySeparatorChar + strzip;
            string eazpath = mainWnd.li.strScrapArticlePath + Path.DirectorySeparatorChar + strzip + ".eaz";
            if (bCreate && File.Exists(eazpath) == false)
            {
                this.Close();
                return;
            }
            try
            {
                // The temp folder is deleted first so no file from an earlier run gets rendered;
                // with markup it is recreated empty, otherwise it is filled by extraction.
                if (Directory.Exists(temppath) == true)
                    Directory.Delete(temppath, true);
                if (bCreate == false)
                    Directory.CreateDirectory(temppath);
                else
                {
                    try
                    {
                        // Every entry is extracted with the same password, overwriting silently;
                        // the page must then be data.html at the top level of the folder.
                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(eazpath))
                        {
                            foreach (var e in zip)
                            {
                                e.ExtractWithPassword(temppath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                            }
                        }

                        var chkpath = temppath + Path.DirectorySeparatorChar + "data.html";
                        if (File.Exists(chkpath) == false)
                        {
                            this.Close();
                            return;
                        }
                        else
                        {
                            htmlfilepath = chkpath;
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                        this.Close();
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                this.Close();
                return;
            }

            // Confirms the folder exists, creating it if needed; on an exception bCreateTemp stays
            // false and the else branch at the end closes the window.
            bool bCreateTemp = false;
            try
            {
                if (Directory.Exists(temppath) == true)
                {
                    bCreateTemp = true;
                }
                else
                {
                    Directory.CreateDirectory(temppath);
                    if (Directory.Exists(temppath) == true)
                        bCreateTemp = true;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                this.Close();
            }

            if (bCreateTemp)
            {
                // htmlfilepath is still "" only on the markup path, because the archive path
                // already set it to data.html.
                if (htmlfilepath == "")
                {
                    htmlfilepath = temppath + Path.DirectorySeparatorChar + "data_view.html";

                    try
                    {
                        // Logo images in the markup are absolute local paths. When their folder
                        // differs from this machine's logo folder, it is rewritten to the local
                        // one. For example, "D:\x\TelriTix\Logo\a.png" has its folder
                        // "D:\x\TelriTix\Logo" replaced by li.strLogoPath.
                        var pos = curArticle.strOnlineArticleHTML.IndexOf("\\TelriTix\\CustomLogo\\");
                        // The standard logo folder is searched as well; when both markers occur,
                        // the custom one decides where the path is read.
                        var posorg = curArticle.strOnlineArticleHTML.IndexOf("\\TelriTix\\Logo\\");

                        if (pos != -1 || posorg != -1)
                        {
                            int logopos = pos;
                            if (logopos == -1)
                                logopos = posorg;

                            // The quotes before and after the match bound the logo path inside its
                            // attribute value, and the characters between them are the path.
                            var logourl_s_pos = curArticle.strOnlineArticleHTML.LastIndexOf("\"", logopos);

                            var logourl_e_pos = curArticle.strOnlineArticleHTML.IndexOf("\"", logopos);

                            var logourl = curArticle.strOnlineArticleHTML.Substring(logourl_s_pos + 1, logourl_e_pos - logourl_s_pos - 1);
                            var logofoldername = logourl.Replace(Path.DirectorySeparatorChar + Path.GetFileName(logourl), "");
                            var changelogopath = "";
                            // Nothing changes when the folder already equals this machine's custom
                            // or standard logo folder; otherwise the target follows the marker
                            // found, custom first.
                            if (logofoldername != mainWnd.li.strCustomLogoPath && logofoldername != mainWnd.li.strLogoPath)
                            {
                                if (pos != -1)
                                    changelogopath = mainWnd.li.strCustomLogoPath;
                                else if (posorg != -1)
                                    changelogopath = mainWnd.li.strLogoPath;
                                // Replace swaps every occurrence of the folder string, and the
                                // result is stored back on curArticle, so the article keeps the
                                // rewritten markup.
                                curArticle.strOnlineArticleHTML = curArticle.strOnlineArticleHTML.Replace(logofoldername, changelogopath);
                            }
                        }

                        // Written to data_view.html whether or not a logo folder was rewritten.
                        File.WriteAllText(htmlfilepath, curArticle.strOnlineArticleHTML);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                        try
                        {
                            // Setting DialogResult throws InvalidOperationException unless the
                            // window was opened with ShowDialog and is still open, hence its own
                            // try.
                            DialogResult = false;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }
                        this.Close();
                        return;
                    }
                }

                htmlcapture = new HtmlCapture();

                htmlcapture.HtmlImageCapture += hc_HtmlImageCapture;
                // The image arrives later through hc_HtmlImageCapture, which saves it and closes
                // the window.
                htmlcapture.Create("file:///" + htmlfilepath);
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Variant for FennevelArticle. It always renders the parent article to a numbered .jpg.
        /// The source is tried in this order: the .eaz archive, then a sibling .html file, then the
        /// stored markup.
        /// </summary>
        public ExtendedArticleImageMakeWindow(MainWindow _window, FennevelArticle _da)
        {
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            InitializeComponent();

            Owner = _window;
            mainWnd = _window;

            strExt = ".jpg";
            bSavemode = false;

            strOutFilePath = "";

            curArticle = _da.ParentArticle;

            var strzip = curArticle.strSerial;

            // For serial S the archive is <scrap>\S.eaz, the fallback page <scrap>\S.html and the
            // temp folder <temp>\S.
            string eazpath = mainWnd.li.strScrapArticlePath + Path.DirectorySeparatorChar + strzip + ".eaz";
            string htmlpath = eazpath.Replace(".eaz", ".html");
            string temppath = mainWnd.li.strTempPath + Path.DirectorySeparatorChar + strzip;
            string chkpath = "";

            bool bHaveZip = false;

            if (File.Exists(eazpath) == false)
            {
                bHaveZip = false;
            }
            else
            {
                bHaveZip = true;
            }
            try
            {
                // The temp folder is always emptied and recreated; a failure is only traced, and
                // the steps below then fall through to the fallbacks or the close.
                if (Directory.Exists(temppath) == true)
                    Directory.Delete(temppath, true);
                Directory.CreateDirectory(temppath);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            if (bHaveZip == true && File.Exists(eazpath) == true)
            {
                try
                {
                    using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(eazpath))
                    {
                        foreach (var e in zip)
                        {
                            e.ExtractWithPassword(temppath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                        }
                    }

                    chkpath = temppath + Path.DirectorySeparatorChar + "data.html";
                    // An archive without a top-level data.html falls through to the .html file or
                    // the markup, while an extraction exception closes the window instead.
                    if (File.Exists(chkpath) == false)
                    {
                        chkpath = "";
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    this.Close();
                    return;
                }
            }

            if (chkpath == "")
            {
                if (File.Exists(htmlpath) == true)
                {
                    var filepath = temppath + Path.DirectorySeparatorChar + "data.html";
                    try
                    {
                        // File.Copy does not overwrite, which works here because the folder was
                        // just emptied.
                        File.Copy(htmlpath, filepath);
                        chkpath = filepath;
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }
                else
                {
                    var filepath = temppath + Path.DirectorySeparatorChar + "data.html";
                    try
                    {
                        // Last source: the stored markup is written as is, without the logo folder
                        // rewrite the other constructor does.
                        File.WriteAllText(filepath, curArticle.strOnlineArticleHTML);
                        if (File.Exists(filepath) == true)
                        {
                            chkpath = filepath;
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }
            }

            // No source produced a page, so the window closes without starting a capture.
            if (chkpath == "")
            {
                try
                {
                    DialogResult = false;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
                this.Close();
                return;
            }

            try
            {
                htmlcapture = new HtmlCapture();

                htmlcapture.HtmlImageCapture += hc_HtmlImageCapture;
                htmlcapture.Create("file:///" + chkpath);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                this.Close();
            }
        }

        /// <summary>
        /// Samples nine pixels on a 3 by 3 grid at offsets 0, 3 and 6 from the top-right corner and
        /// returns false only when all nine have R, G and B of 0, alpha ignored. An image narrower
        /// or shorter than 7 pixels makes GetPixel throw; the exception is traced and true is
        /// returned.
        /// </summary>
        bool CheckImage(System.Drawing.Bitmap img)
        {
            try
            {
                int cnt = 0;
                var color = img.GetPixel(img.Width - 1, 0);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                color = img.GetPixel(img.Width - 1, 3);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                color = img.GetPixel(img.Width - 1, 6);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;


                color = img.GetPixel(img.Width - 1 - 3, 0);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;


                color = img.GetPixel(img.Width - 1 - 6, 0);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                color = img.GetPixel(img.Width - 1 - 3, 3);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                color = img.GetPixel(img.Width - 1 - 3, 6);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                color = img.GetPixel(img.Width - 1 - 6, 3);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                color = img.GetPixel(img.Width - 1 - 6, 6);
                if (color.R == 0 && color.G == 0 && color.B == 0)
                    cnt++;

                if (cnt == 9)
                    return false;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>
        /// Picks the output path, saves the bitmap and, in normal mode, updates the article and the
        /// media catalog before closing with DialogResult true.
        /// </summary>
        void hc_HtmlImageCapture(object sender, Uri url, System.Drawing.Bitmap image)
        {
            int fileidx = 0;

            var artserial = curArticle.strSerial;
            // Normal mode takes the first free name <scrap>\<serial>_<n><ext>, starting at n = 0:
            // if S_0.jpg and S_1.jpg exist, the image goes to S_2.jpg, and earlier images of the
            // article are kept.
            string outpath = mainWnd.li.strScrapArticlePath + Path.DirectorySeparatorChar + artserial + "_" + fileidx + strExt;
            if (bSavemode)
            {
                outpath = strOutFilePath;
            }

            while (true)
            {
                try
                {
                    if (bSavemode == true)
                    {
                        // Save mode deletes an existing target first, so the loop ends on its
                        // first pass and the file is replaced.
                        if (File.Exists(outpath))
                        {
                            File.Delete(outpath);
                        }
                    }

                    if (File.Exists(outpath))
                    {
                        fileidx++;
                        outpath = mainWnd.li.strScrapArticlePath + Path.DirectorySeparatorChar + artserial + "_" + fileidx + strExt;
                    }
                    else
                        break;
                }
                catch (Exception e)
                {
                    // An exception ends the search, and the save below uses the current path.
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    break;
                }
            }

            try
            {
                if (strExt == ".jpg")
                {
                    // Quality 90 on the 0 to 100 scale of the JPEG Quality parameter.
                    long quality = 90;
                    System.Drawing.Imaging.ImageCodecInfo jpgEncoder = GetEncoderInfo("image/jpeg");

                    System.Drawing.Imaging.EncoderParameter qualityParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                    System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                    encoderParameters.Param[0] = qualityParam;

                    image.Save(outpath, jpgEncoder, encoderParameters);
                }
                else
                {
                    // Any extension other than ".jpg" gets PNG data.
                    image.Save(outpath, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                // A failed save returns before DialogResult and Close, so the window stays open.
                return;
            }
            if (bSavemode == false)
            {
                curArticle.strArticleImageLocalPath = outpath;
                try
                {
                    // Image.FromFile keeps the file locked until disposed, hence the using block;
                    // only the width and height are kept.
                    using (var simgorg = System.Drawing.Image.FromFile(outpath))
                    {
                        curArticle.sizeOrgArticlePixel = new System.Windows.Size(simgorg.Width, simgorg.Height);
                    }
                }
                catch(Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                var mdata = curArticle.strMediaData;
                if (mainWnd.pi != null)
                {
                    var papercode = "";
                    if (curArticle != null)
                    {
                        // Paper articles take the 4 characters at index 8 of the serial as the
                        // code, so serial "12345678ABCD0001" gives "ABCD"; a serial shorter than
                        // 12 characters makes Substring throw. Other articles use their online
                        // media code.
                        if (curArticle.nArticleMode == ArticleMode.PaperArticle
                            || curArticle.nArticleMode == ArticleMode.CropPaperArticle)
                        {
                            papercode = curArticle.strSerial.Substring(8, 4);
                        }
                        else
                        {
                            papercode = curArticle.strOnlineArticleMediaCode;
                        }
                    }

                    // FindPremiumMediaID returns "0" when no entry with CategoryId "0" matches;
                    // the media name is then registered synchronously, with messages off and the
                    // result unchecked.
                    var mediaid = mainWnd.pi.FindPremiumMediaID(mdata, papercode);
                    if (mediaid == "0")
                    {
                        mainWnd.pi.AddMediaNameToMediaClassNoAsync(mdata);
                    }
                }
            }
            // DialogResult true tells the ShowDialog caller that the image was written and, in
            // normal mode, that the article fields were set.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Disposes htmlcapture.web if it is not yet disposed and clears both references, so this
        /// window keeps nothing of the capture.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (htmlcapture != null)
            {
                if (htmlcapture.web != null)
                {
                    if (htmlcapture.web.IsDisposed == false)
                        htmlcapture.web.Dispose();
                    htmlcapture.web = null;
                }
                htmlcapture = null;
            }
        }

        /// <summary>
        /// Linear search of the installed GDI+ encoders by exact MIME type; returns null when none
        /// matches.
        /// </summary>
        public static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            System.Drawing.Imaging.ImageCodecInfo[] encoders;
            encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Brings the owner window to the front once this window has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            mainWnd.Activate();
        }
    }
}
