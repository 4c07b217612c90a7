/*
 * Works out the physical size and outline area of a paper article from its image's pixel size, and
 * builds keyword highlight markers over the article text. The scale comes from a per-publication
 * ratio: a four-character code is cut from strSerial and looked up in dicCodeToRatio, and a
 * missing code gives 3.0. Pixel sizes come in through the sizeOrgArticlePixel setter,
 * GetPaperArticleOrgSize, MakeThumbnail and the _mm getters, which derive _sizeOrgPixel and, in
 * paper modes, the formatted size string and area. Area is the summed, scaled scan rectangles of a
 * GDI+ Region traced from GetCoordinateCollection. The size string and the area are cached in
 * backing fields; an empty string and -2 mean "not yet computed".
 */
namespace TelriTix
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public partial class Article : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Builds the display text from the ArticleSizeStringFormat template by filling in
        /// %width_cm%, %height_cm% and, if present, %area_cm%. The result is cached, and
        /// PaperArticleAreaSize is set from the same pass.
        /// </summary>
        public string PaperArticleSizeString
        {
            get
            {
                // Only PaperArticle and CropPaperArticle have a physical size; other modes get an
                // empty string, and the cache is left untouched.
                if (nArticleMode != ArticleMode.PaperArticle && nArticleMode != ArticleMode.CropPaperArticle)
                    return "";

                // A non-empty cache is returned as is. A new pixel size refreshes it only through
                // the sizeOrgArticlePixel setter or the setter here; assigning an empty string
                // forces the next get to recompute.
                if (_PaperArticleSizeString != "")
                    return _PaperArticleSizeString;
                    
                // A zero dimension means no pixel size has been loaded yet. The empty result is
                // not cached, so a later call can try again.
                if (this.sizeOrgPixel.Width == 0 || this.sizeOrgPixel.Height == 0)
                    return "";

                // dSize stays -1 when the template has no %area_cm%. Since -1 is not the -2
                // marker, the area getter will then return -1 instead of computing the area, and
                // PaperArticleAreaSizeString shows nothing.
                double dSize = -1;


                double newScale;
                // Characters 8 to 11 of the serial form the lookup code; a serial shorter than 12
                // characters makes Substring throw, and the exception leaves this getter.
                string strCode = this.strSerial.Substring(8, 4);
                // Map values are divided by 100, so an entry of 250 gives a ratio of 2.5, and an
                // entry of 300 matches the 3.0 fallback.
                if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                    newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                else
                    newScale = 3.0;

                double dPitoCmRatio = 37.7952766418457;
                // sizeOrgPixel is already scaled to 96 DPI, so dividing by dPitoCmRatio gives centimetres,
                // not pixels. For example, a 3000 px wide scan at ratio 3.0 gives 3000 / 3 /
                // 42.333 * 96 = 2267.7, and 2267.7 / 37.795 = 60.0 cm.
                double dWidthCM = (this.sizeOrgPixel.Width) / dPitoCmRatio;
                double dHeightCM = (this.sizeOrgPixel.Height) / dPitoCmRatio;

                // Placeholders that the template lacks are simply not filled. Any other text in
                // the template is kept verbatim.
                string strText = window.setting.ArticleSizeStringFormat;

                // F1 rounds to one decimal using the current culture's separator, so 60.04 becomes
                // "60.0".
                strText = strText.Replace("%width_cm%", dWidthCM.ToString("F1"));
                strText = strText.Replace("%height_cm%", dHeightCM.ToString("F1"));

                // The polygon walk is done only when the template asks for the area.
                if (strText.IndexOf("%area_cm%") != -1)
                {
                    // The outline points are joined in order by straight segments. With fewer than
                    // two points no segment is added.
                    PointCollection ptCol = GetCoordinateCollection();

                    System.Drawing.Drawing2D.GraphicsPath gOutPath = new System.Drawing.Drawing2D.GraphicsPath();

                    for (int i = 1; i < ptCol.Count; i++)
                    {
                        gOutPath.AddLine((float)ptCol[i - 1].X, (float)ptCol[i - 1].Y, (float)ptCol[i].X, (float)ptCol[i].Y);
                    }

                    // When the path is turned into a region it is filled as a closed shape, so the
                    // last point joins back to the first.
                    System.Drawing.Region regOut = new System.Drawing.Region(gOutPath);
                    // GetRegionScans with an identity matrix splits the filled outline into
                    // non-overlapping rectangles, so summing their areas gives the polygon's area.
                    System.Drawing.RectangleF[] rectOut = regOut.GetRegionScans(new System.Drawing.Drawing2D.Matrix());

                    double dTotal = 0;

                    foreach (var rt in rectOut)
                    {
                        // Each side is scaled like sizeOrgPixel and then divided by dPitoCmRatio
                        // before the sides are multiplied. For example, a 300 by 300 scan at ratio
                        // 3.0 gives 300 / 3 / 42.333 * 96 = 226.77, and 226.77 / 37.795 = 6.0 per
                        // side, which adds 36.0.
                        dTotal
                            += (rt.Width / newScale / 42.33333095460331 * 96.0 / dPitoCmRatio) * (rt.Height / newScale / 42.33333095460331 * 96.0 / dPitoCmRatio);
                    }

                    dSize = dTotal;

                    strText = strText.Replace("%area_cm%", dSize.ToString("F1"));
                }

                // The cache is written directly, so no PropertyChanged is raised for the string
                // here.
                _PaperArticleSizeString = strText;
                // This goes through the area setter, which notifies both PaperArticleAreaSize and
                // PaperArticleAreaSizeString.
                this.PaperArticleAreaSize = dSize;

                return _PaperArticleSizeString;
            }
            set
            {
                // Assigning an empty string clears the cache, so the next get rebuilds the text.
                _PaperArticleSizeString = value;
                OnPropertyChanged("PaperArticleSizeString");
            }
        }

        /// <summary>
        /// Lazily computes the outline area with the same scan-rectangle sum as the size string. -2
        /// marks "not computed", and -1 marks "not applicable or no outline points".
        /// </summary>
        public double PaperArticleAreaSize
        {
            get
            {
                // Any value other than -2, including -1 and 0, is returned without recalculation;
                // only storing -2 forces a fresh computation.
                if (_PaperArticleAreaSize != -2)
                    return _PaperArticleAreaSize;

                double dSize = -1;

                // For non-paper modes -1 is cached, so later gets return -1 at once.
                if (nArticleMode == ArticleMode.PaperArticle || nArticleMode == ArticleMode.CropPaperArticle)
                {
                    PointCollection ptCol = GetCoordinateCollection();

                    // An empty coordinate collection keeps -1, which differs from a computed area
                    // of 0.
                    if (ptCol.Count > 0)
                    {
                        double newScale;
                        // Same code lookup and 3.0 fallback as the size string; a serial shorter
                        // than 12 characters throws here too.
                        string strCode = this.strSerial.Substring(8, 4);
                        if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                            newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                        else
                            newScale = 3.0;

                        double dPitoCmRatio = 37.7952766418457;

                        System.Drawing.Drawing2D.GraphicsPath gOutPath = new System.Drawing.Drawing2D.GraphicsPath();

                        for (int i = 1; i < ptCol.Count; i++)
                        {
                            gOutPath.AddLine((float)ptCol[i - 1].X, (float)ptCol[i - 1].Y, (float)ptCol[i].X, (float)ptCol[i].Y);
                        }

                        System.Drawing.Region regOut = new System.Drawing.Region(gOutPath);
                        System.Drawing.RectangleF[] rectOut = regOut.GetRegionScans(new System.Drawing.Drawing2D.Matrix());

                        double dTotal = 0;

                        // This formula must match the one in PaperArticleSizeString and the
                        // sizeOrgArticlePixel setter, because all of them write the same field.
                        foreach (var rt in rectOut)
                        {
                            dTotal
                                += (rt.Width / newScale / 42.33333095460331 * 96.0 / dPitoCmRatio) * (rt.Height / newScale / 42.33333095460331 * 96.0 / dPitoCmRatio);
                        }

                        dSize = dTotal;
                    }

                }

                // The computed value is cached without raising PropertyChanged, unlike the setter
                // below.
                _PaperArticleAreaSize = dSize;

                return dSize;
            }
            set
            {
                // A stored -2 makes the next get recompute the area.
                _PaperArticleAreaSize = value;
                // Both names are raised because PaperArticleAreaSizeString is derived from this
                // value.
                OnPropertyChanged("PaperArticleAreaSize");
                OnPropertyChanged("PaperArticleAreaSizeString");
            }
        }

        /// <summary>
        /// In paper modes this holds the article size scaled by ratio, 42.333 and 96; otherwise it
        /// holds raw pixels. It is written by the sizeOrgArticlePixel setter,
        /// GetPaperArticleOrgSize and the Real getters, none of which raise PropertyChanged for it.
        /// </summary>
        public Size sizeOrgPixel
        {
            get
            {
                return _sizeOrgPixel;
            }
        }

        public string PaperArticleAreaSizeString
        {
            get
            {
                // Reading the property, not the field, triggers the lazy computation first. Values
                // of -1 or 0 give an empty string, and 36.04 gives "36.0㎠".
                if (this.PaperArticleAreaSize > 0)
                    return _PaperArticleAreaSize.ToString("F1") + "㎠";

                return "";
            }
        }

        /// <summary>
        /// Raw pixel size of the article image. Setting it recomputes the derived size, the size
        /// text and the area.
        /// </summary>
        public Size sizeOrgArticlePixel
        {
            get
            {
                return _sizeOrgArticlePixel;
            }
            set
            {
                _sizeOrgArticlePixel = value;

                // In paper modes the scaled size and the size text are rebuilt; other modes keep
                // raw pixels.
                if (nArticleMode == ArticleMode.PaperArticle || nArticleMode == ArticleMode.CropPaperArticle)
                {
                    double dSize = -1;

                    double newScale;
                    string strCode = this.strSerial.Substring(8, 4);
                    if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                        newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                    else
                        newScale = 3.0;

                    // The scan pixels are divided by the publication ratio, then by 42.333, and
                    // multiplied by 96, giving a 96-DPI pixel size that dPitoCmRatio converts to
                    // centimetres.
                    _sizeOrgPixel
                        = new Size((value.Width / newScale / 42.33333095460331 * 96.0), (value.Height / newScale / 42.33333095460331 * 96.0));

                    // For example, a 3000 by 4500 scan with a map entry of 200 (ratio 2.0) gives
                    // 3000 / 2 / 42.333 * 96 = 3401.6 and 3401.6 / 37.795 = 90.0, with a height of
                    // 135.0.
                    double dPitoCmRatio = 37.7952766418457;
                    double dWidthCM = (this.sizeOrgPixel.Width) / dPitoCmRatio;
                    double dHeightCM = (this.sizeOrgPixel.Height) / dPitoCmRatio;

                    string strText = window.setting.ArticleSizeStringFormat;

                    strText = strText.Replace("%width_cm%", dWidthCM.ToString("F1"));
                    strText = strText.Replace("%height_cm%", dHeightCM.ToString("F1"));

                    // Without %area_cm% in the template, dSize stays -1 and the area is stored as
                    // -1.
                    if (strText.IndexOf("%area_cm%") != -1)
                    {
                        PointCollection ptCol = GetCoordinateCollection();

                        System.Drawing.Drawing2D.GraphicsPath gOutPath = new System.Drawing.Drawing2D.GraphicsPath();

                        for (int i = 1; i < ptCol.Count; i++)
                        {
                            gOutPath.AddLine((float)ptCol[i - 1].X, (float)ptCol[i - 1].Y, (float)ptCol[i].X, (float)ptCol[i].Y);
                        }

                        System.Drawing.Region regOut = new System.Drawing.Region(gOutPath);
                        System.Drawing.RectangleF[] rectOut = regOut.GetRegionScans(new System.Drawing.Drawing2D.Matrix());

                        double dTotal = 0;

                        foreach (var rt in rectOut)
                        {
                            dTotal
                                += ((rt.Width / newScale / 42.33333095460331 * 96.0) / dPitoCmRatio) * ((rt.Height / newScale / 42.33333095460331 * 96.0) / dPitoCmRatio);
                        }

                        dSize = dTotal;

                        strText = strText.Replace("%area_cm%", dSize.ToString("F1"));
                    }

                    // Both assignments go through setters, so the text and area caches are
                    // overwritten even if a cached string existed, and bindings are notified.
                    this.PaperArticleSizeString = strText;
                    this.PaperArticleAreaSize = dSize;
                }
                else
                {
                    // Non-paper articles keep raw pixels, and the -1 area hides the area text.
                    _sizeOrgPixel = new Size(value.Width, value.Height);
                    this.PaperArticleAreaSize = -1;
                }

                // Raised after either branch, so listeners to strTitleThumnail refresh on every
                // pixel-size change.
                OnPropertyChanged("strTitleThumnail");
            }
        }

        /// <summary>
        /// Fire-and-forget: the method is async void, so callers cannot await it, and exceptions
        /// inside the try are only traced. It writes _sizeOrgArticlePixel directly instead of using
        /// the setter, so it raises no strTitleThumnail change and sets only
        /// PaperArticleSizeString, not PaperArticleAreaSize.
        /// </summary>
        public async void GetPaperArticleOrgSize()
        {
            try
            {
                // PaperArticle mode downloads again even when a local file exists; other modes
                // download only when the file is missing.
                if (!File.Exists(this.strArticleImageLocalPath) || nArticleMode == ArticleMode.PaperArticle)
                {
                    await DownloadArticleFile();
                }

                // If the download produced no file, the method returns without changing any sizes.
                if (!File.Exists(this.strArticleImageLocalPath))
                    return;

                Size OrigAritlceImageSize = new Size();

                // PixelWidth and PixelHeight count image pixels regardless of the file's DPI.
                BitmapImage src = ImageTools.BitmapImageFromUri(new Uri(this.strArticleImageLocalPath));
                OrigAritlceImageSize
                   = new System.Windows.Size((double)src.PixelWidth, (double)src.PixelHeight);
                _sizeOrgArticlePixel = OrigAritlceImageSize;

                if (nArticleMode == ArticleMode.PaperArticle || nArticleMode == ArticleMode.CropPaperArticle)
                {
                    // In this method dSize feeds only the %area_cm% text.
                    double dSize = -1;

                    double newScale;
                    string strCode = this.strSerial.Substring(8, 4);
                    if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                        newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                    else
                        newScale = 3.0;

                    _sizeOrgPixel
                        = new Size((OrigAritlceImageSize.Width / newScale / 42.33333095460331 * 96.0), (OrigAritlceImageSize.Height / newScale / 42.33333095460331 * 96.0));

                    double dPitoCmRatio = 37.7952766418457;
                    double dWidthCM = (this.sizeOrgPixel.Width) / dPitoCmRatio;
                    double dHeightCM = (this.sizeOrgPixel.Height) / dPitoCmRatio;

                    string strText = window.setting.ArticleSizeStringFormat;

                    strText = strText.Replace("%width_cm%", dWidthCM.ToString("F1"));
                    strText = strText.Replace("%height_cm%", dHeightCM.ToString("F1"));

                    if (strText.IndexOf("%area_cm%") != -1)
                    {
                        PointCollection ptCol = GetCoordinateCollection();

                        System.Drawing.Drawing2D.GraphicsPath gOutPath = new System.Drawing.Drawing2D.GraphicsPath();

                        for (int i = 1; i < ptCol.Count; i++)
                        {
                            gOutPath.AddLine((float)ptCol[i - 1].X, (float)ptCol[i - 1].Y, (float)ptCol[i].X, (float)ptCol[i].Y);
                        }

                        System.Drawing.Region regOut = new System.Drawing.Region(gOutPath);
                        System.Drawing.RectangleF[] rectOut = regOut.GetRegionScans(new System.Drawing.Drawing2D.Matrix());

                        double dTotal = 0;

                        foreach (var rt in rectOut)
                        {
                            dTotal
                                += ((rt.Width / newScale / 42.33333095460331 * 96.0) / dPitoCmRatio) * ((rt.Height / newScale / 42.33333095460331 * 96.0) / dPitoCmRatio);
                        }

                        dSize = dTotal;

                        strText = strText.Replace("%area_cm%", dSize.ToString("F1"));
                    }

                    // Assigning through the setter overwrites any cached text and notifies
                    // bindings.
                    this.PaperArticleSizeString = strText;
                }
                else
                {
                    _sizeOrgPixel = new Size(OrigAritlceImageSize.Width, OrigAritlceImageSize.Height);
                }

            }
            catch (Exception ex)
            {
                // Failures are written to the trace output, and the method ends without
                // rethrowing.
                Trace.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Width as text with one decimal and no unit, or empty outside paper modes or before the
        /// pixel size is known. Each read also rewrites _sizeOrgPixel. A 3000 pixel width at ratio
        /// 3.0 gives "60.0".
        /// </summary>
        public string PaperArticleRealWidth
        {
            get
            {
                if (nArticleMode != ArticleMode.PaperArticle && nArticleMode != ArticleMode.CropPaperArticle)
                    return "";

                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                    return "";

                double newScale;
                string strCode = this.strSerial.Substring(8, 4);
                if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                    newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                else
                    newScale = 3.0;

                // This refreshes the shared _sizeOrgPixel field without notification; the width
                // below reads it back.
                _sizeOrgPixel
                    = new Size((this.sizeOrgArticlePixel.Width / newScale / 42.33333095460331 * 96.0), (this.sizeOrgArticlePixel.Height / newScale / 42.33333095460331 * 96.0));


                double dPitoCmRatio = 37.7952766418457;
                double dWidthCM = (this.sizeOrgPixel.Width) / dPitoCmRatio;


                return dWidthCM.ToString("F1");
            }
        }

        /// <summary>
        /// Height counterpart of PaperArticleRealWidth. A 4500 pixel height at ratio 3.0 gives 4500
        /// / 3 / 42.333 * 96 / 37.795 = "90.0".
        /// </summary>
        public string PaperArticleRealHeight
        {
            get
            {
                if (nArticleMode != ArticleMode.PaperArticle && nArticleMode != ArticleMode.CropPaperArticle)
                    return "";

                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                    return "";

                double newScale;
                string strCode = this.strSerial.Substring(8, 4);
                if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                    newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                else
                    newScale = 3.0;

                _sizeOrgPixel
                    = new Size((this.sizeOrgArticlePixel.Width / newScale / 42.33333095460331 * 96.0), (this.sizeOrgArticlePixel.Height / newScale / 42.33333095460331 * 96.0));

                double dPitoCmRatio = 37.7952766418457;
                double dHeightCM = (this.sizeOrgPixel.Height) / dPitoCmRatio;

                return dHeightCM.ToString("F1");
            }
        }

        /// <summary>
        /// Width in whole millimetres. Unlike the cm getters, it loads the pixel size itself when
        /// it is unknown, fetching the file if needed.
        /// </summary>
        public string PaperArticleRealWidth_mm
        {
            get
            {
                if (nArticleMode != ArticleMode.PaperArticle && nArticleMode != ArticleMode.CropPaperArticle)
                    return "";

                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                {
                    // The file is fetched only when missing; the File.Exists check that follows
                    // covers a fetch that failed.
                    if (!File.Exists(this.strArticleImageLocalPath))
                        DownloadArticleFileNoThread();

                    if (File.Exists(this.strArticleImageLocalPath))
                    {
                        using (FileStream fileStream = new FileStream(strArticleImageLocalPath, FileMode.Open, FileAccess.Read))
                        {
                            // The two false arguments turn off embedded colour management and
                            // image-data validation. For bitmap images, PhysicalDimension gives
                            // the pixel width and height.
                            using (var image = System.Drawing.Image.FromStream(fileStream, false, false))
                            {
                                // Assigning through the setter recomputes the size text and area
                                // and raises notifications, all from inside this getter.
                                this.sizeOrgArticlePixel = new Size(image.PhysicalDimension.Width, image.PhysicalDimension.Height);
                            }
                        }
                    }

                }

                // The size is still unknown if the file could not be obtained or decoded, so the
                // result is empty.
                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                    return "";

                double newScale;
                string strCode = this.strSerial.Substring(8, 4);
                if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                    newScale = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                else
                    newScale = 3.0;

                _sizeOrgPixel
                    = new Size((this.sizeOrgArticlePixel.Width / newScale / 42.33333095460331 * 96.0), (this.sizeOrgArticlePixel.Height / newScale / 42.33333095460331 * 96.0));


                double dPitoCmRatio = 37.7952766418457;
                // Multiplying the cm value by 10 gives mm, and F0 rounds to a whole number, so
                // 60.04 cm becomes "600".
                double dWidthMM = (this.sizeOrgPixel.Width) / dPitoCmRatio * 10;


                return dWidthMM.ToString("F0");
            }
        }

        /// <summary>
        /// Height counterpart of PaperArticleRealWidth_mm, with the same load-on-demand path.
        /// </summary>
        public string PaperArticleRealHeight_mm
        {
            get
            {
                if (nArticleMode != ArticleMode.PaperArticle && nArticleMode != ArticleMode.CropPaperArticle)
                    return "";

                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                {
                    if (!File.Exists(this.strArticleImageLocalPath))
                        DownloadArticleFileNoThread();

                    if (File.Exists(this.strArticleImageLocalPath))
                    {
                        using (FileStream fileStream = new FileStream(strArticleImageLocalPath, FileMode.Open, FileAccess.Read))
                        {
                            using (var image = System.Drawing.Image.FromStream(fileStream, false, false))
                            {
                                this.sizeOrgArticlePixel = new Size(image.PhysicalDimension.Width, image.PhysicalDimension.Height);
                            }
                        }
                    }

                }

                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                    return "";

                // Same ratio lookup as newScale elsewhere, under a different name.
                double dRatio;
                string strCode = this.strSerial.Substring(8, 4);
                if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                    dRatio = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                else
                    dRatio = 3.0;

                _sizeOrgPixel
                    = new Size((this.sizeOrgArticlePixel.Width / dRatio / 42.33333095460331 * 96.0), (this.sizeOrgArticlePixel.Height / dRatio / 42.33333095460331 * 96.0));

                double dPitoCmRatio = 37.7952766418457;
                double dHeightMM = (this.sizeOrgPixel.Height) / dPitoCmRatio * 10;

                return dHeightMM.ToString("F0");

            }
        }

        /// <summary>
        /// Area with one decimal and no unit, computed fresh on every read without using or
        /// updating the area cache. With no scan rectangles the sum stays 0 and the text is "0.0".
        /// </summary>
        public string PaperArticleRealArea
        {
            get
            {
                if (nArticleMode != ArticleMode.PaperArticle && nArticleMode != ArticleMode.CropPaperArticle)
                    return "";

                if (this.sizeOrgArticlePixel.Width == 0 || this.sizeOrgArticlePixel.Height == 0)
                    return "";

                double dRatio;
                string strCode = this.strSerial.Substring(8, 4);
                if (window.MediaData.dicCodeToRatio.Keys.Contains(strCode))
                    dRatio = window.MediaData.dicCodeToRatio[strCode] / 100.0;
                else
                    dRatio = 3.0;

                // This refreshes the shared _sizeOrgPixel as a side effect of reading the area.
                _sizeOrgPixel
                    = new Size((this.sizeOrgArticlePixel.Width / dRatio / 42.33333095460331 * 96.0), (this.sizeOrgArticlePixel.Height / dRatio / 42.33333095460331 * 96.0));

                double dPitoCmRatio = 37.7952766418457;

                PointCollection ptCol = GetCoordinateCollection();

                System.Drawing.Drawing2D.GraphicsPath gOutPath = new System.Drawing.Drawing2D.GraphicsPath();

                for (int i = 1; i < ptCol.Count; i++)
                {
                    gOutPath.AddLine((float)ptCol[i - 1].X, (float)ptCol[i - 1].Y, (float)ptCol[i].X, (float)ptCol[i].Y);
                }

                System.Drawing.Region regOut = new System.Drawing.Region(gOutPath);
                System.Drawing.RectangleF[] rectOut = regOut.GetRegionScans(new System.Drawing.Drawing2D.Matrix());

                double dTotal = 0;

                foreach (var rt in rectOut)
                {
                    // Same per-rectangle conversion as the cached area, so both agree for the same
                    // outline and ratio.
                    dTotal
                        += ((rt.Width / dRatio / 42.33333095460331 * 96.0) / dPitoCmRatio) * ((rt.Height / dRatio / 42.33333095460331 * 96.0) / dPitoCmRatio);
                }

                return dTotal.ToString("F1");
            }
        }


        /// <summary>
        /// Returns false when the article image is missing or the thumbnail encoding throws.
        /// Otherwise it refreshes sizeOrgArticlePixel and, if the thumbnail file does not exist,
        /// writes one scaled by ratioT as a JPEG at quality 70.
        /// </summary>
        public bool MakeThumbnail(double ratioT = 0.3, double ratioM = 0.6)
        {
            if (!File.Exists(strArticleImageLocalPath))
            {
                return false;
            }

            // A non-empty thumbnail path takes this branch in every article mode.
            if (strThmImageLocalPath != "")
            {
                {
                    if (File.Exists(strThmImageLocalPath))
                    {
                        BitmapImage src2 = ImageTools.BitmapImageFromUri(new Uri(this.strArticleImageLocalPath));
                        // Even when the thumbnail already exists, the property setter runs in
                        // full, recomputing the derived sizes and raising notifications.
                        this.sizeOrgArticlePixel = new Size((double)src2.PixelWidth, (double)src2.PixelHeight);
                        src2 = null;
                        return true;
                    }
                    else
                    {

                        BitmapImage src = ImageTools.BitmapImageFromUri(new Uri(strArticleImageLocalPath));
                        // The size is updated before encoding, so it stays set even if the
                        // thumbnail write fails below.
                        this.sizeOrgArticlePixel = new System.Windows.Size((double)src.PixelWidth, (double)src.PixelHeight);
                        // Looks up the codec registered for image/jpeg through GetEncoderInfo.
                        System.Drawing.Imaging.ImageCodecInfo encoderInfo = GetEncoderInfo("image/jpeg");
                        System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;
                        System.Drawing.Imaging.EncoderParameters encoderParameterss = new System.Drawing.Imaging.EncoderParameters(1);
                        // The long literal selects the Int64 overload, which is the value type the
                        // Quality parameter expects.
                        System.Drawing.Imaging.EncoderParameter encoderParameter = new System.Drawing.Imaging.EncoderParameter(encoder, 70L);
                        encoderParameterss.Param[0] = encoderParameter;
                        try
                        {
                            // Source and Transform must be set between BeginInit and EndInit. With
                            // ratioT 0.3, a 3000 by 4500 image becomes 900 by 1350.
                            TransformedBitmap tb = new TransformedBitmap();
                            tb.BeginInit();
                            tb.Source = src;
                            ScaleTransform transform = new ScaleTransform(ratioT, ratioT);
                            tb.Transform = transform;
                            tb.EndInit();

                            // The scaled WPF bitmap is written as BMP into memory so that
                            // System.Drawing can read it and save it with the JPEG quality
                            // setting.
                            BmpBitmapEncoder encoder2
                                    = new BmpBitmapEncoder();
                            encoder2.Frames.Add(BitmapFrame.Create(tb));

                            using (var outStream = new MemoryStream())
                            {
                                encoder2.Save(outStream);

                                // A GDI+ bitmap built from a stream needs that stream open while
                                // it is in use, so the save stays inside the using block.
                                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);
                                if (bitmap != null)
                                {
                                    bitmap.Save(strThmImageLocalPath, encoderInfo, encoderParameterss);

                                    bitmap = null;
                                }
                            }
                            tb = null;
                        }
                        catch (Exception ex)
                        {
                            // The message is discarded; the caller sees only false.
                            string strMsg = ex.Message;
                            return false;
                        }
                        src = null;

                    }

                }

            }
            else if (nArticleMode == ArticleMode.UserMakeArticle || nArticleMode == ArticleMode.OnlineArticle || nArticleMode == ArticleMode.AirNewsArticle)
            {
                if (strThmImageLocalPath != "")
                {
                    if (!File.Exists(strThmImageLocalPath))
                    {
                        // Same scale, BMP round-trip and JPEG save steps as the first branch, so
                        // the two blocks must be changed together.
                        BitmapImage src = ImageTools.BitmapImageFromUri(new Uri(strArticleImageLocalPath));
                        this.sizeOrgArticlePixel = new System.Windows.Size((double)src.PixelWidth, (double)src.PixelHeight);
                        System.Drawing.Imaging.ImageCodecInfo encoderInfo = GetEncoderInfo("image/jpeg");
                        System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;
                        System.Drawing.Imaging.EncoderParameters encoderParameterss = new System.Drawing.Imaging.EncoderParameters(1);
                        System.Drawing.Imaging.EncoderParameter encoderParameter = new System.Drawing.Imaging.EncoderParameter(encoder, 70L);
                        encoderParameterss.Param[0] = encoderParameter;
                        try
                        {
                            TransformedBitmap tb = new TransformedBitmap();
                            tb.BeginInit();
                            tb.Source = src;
                            ScaleTransform transform = new ScaleTransform(ratioT, ratioT);
                            tb.Transform = transform;
                            tb.EndInit();

                            BmpBitmapEncoder encoder2
                                    = new BmpBitmapEncoder();
                            encoder2.Frames.Add(BitmapFrame.Create(tb));

                            using (var outStream = new MemoryStream())
                            {
                                encoder2.Save(outStream);

                                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);
                                if (bitmap != null)
                                {
                                    bitmap.Save(strThmImageLocalPath, encoderInfo, encoderParameterss);

                                    bitmap = null;
                                }
                            }
                            tb = null;
                        }
                        catch (Exception ex)
                        {
                            string strMsg = ex.Message;
                            return false;
                        }
                        src = null;
                    }
                }
            }


            // True after a successful write, and also when the thumbnail path is empty.
            return true;
        }

        public void ResetAllMarker()
        {
            // Clears all markers and notifies bindings.
            this.colMarker.Clear();
            OnPropertyChanged("colMarker");
        }

        /// <summary>
        /// Rebuilds colMarker from scratch for each keyword hit in a paper article's text,
        /// returning true if any marker results. An empty keywords argument falls back to
        /// this.strKeyword; Color.Empty falls back to the highlight colours in the settings.
        /// </summary>
        public bool MakeKeywordMarker(System.Drawing.Color _color, string keywords = "")
        {            
            bool bRtn = false;

            string strKeyword = keywords;

            if (strKeyword == "")
            {
                strKeyword = this.strKeyword;
                // Underscores are removed from the stored keyword, so "AB_C" is searched as "ABC".
                strKeyword = strKeyword.Replace("_", "");
            }

            try
            {
                // A failing Clear is traced, and processing goes on with whatever the collection
                // still holds.
                this.colMarker.Clear();
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("MakeKeywordMarker");
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            // With no keyword or no article text, the count is zeroed, bindings are notified, and
            // the result is false.
            if (strKeyword == null || strKeyword == "" || this._strAllText == "")
            {
                this.nMakerCnt = 0;
                OnPropertyChanged("colMarker");
                return bRtn;
            }

            // Only PaperArticle mode gets markers; CropPaperArticle and the others return false
            // with a zero count.
            if (nArticleMode != ArticleMode.PaperArticle)
            {
                this.nMakerCnt = 0;
                OnPropertyChanged("colMarker");
                return bRtn;
            }

            // Search operators act as separators, so "(tax + rate) | bond" becomes "tax", "rate"
            // and "bond", and empty pieces are dropped.
            string[] keywordStrArray
                = strKeyword.Split(new char[] { ' ', '+', '-', '(', ')' , '|' }, StringSplitOptions.RemoveEmptyEntries);

            System.Drawing.Color _fillColor = window.setting.HighlightFillColor;
            System.Drawing.Color _strokeColor = window.setting.HighlightStrokeColor;

            // A non-empty colour replaces both the fill and the stroke colour.
            if (_color != System.Drawing.Color.Empty)
            {
                _fillColor = _color;
                _strokeColor = _color;
            }

            // The outline's bounding box sets the origin, so marker rectangles are placed relative
            // to the article's top-left corner.
            PointCollection ptCol = GetCoordinateCollection();

            System.Drawing.Drawing2D.GraphicsPath gOutPath = new System.Drawing.Drawing2D.GraphicsPath();

            for (int i = 1; i < ptCol.Count; i++)
            {
                gOutPath.AddLine((float)ptCol[i - 1].X, (float)ptCol[i - 1].Y, (float)ptCol[i].X, (float)ptCol[i].Y);
            }

            int offsetX, offsetY;
            offsetX = (int)gOutPath.GetBounds().Left; offsetY = (int)gOutPath.GetBounds().Top;

            foreach (string _keyword in keywordStrArray)
            {
                // The keyword and the text are both upper-cased, so matching ignores case.
                string keyword = _keyword.ToUpper();

                // The full-width ampersand and the upper-casing each map one char to one char, so
                // an index into strAllText is also an index into colTextRegion.
                string strAllText = this._strAllText.Replace("＆", "&").ToUpper();


                System.Drawing.Region region = new System.Drawing.Region();

                // Searching resumes after each match, so hits never overlap: "AA" in "AAA" is
                // found once, at 0.
                int idx = strAllText.IndexOf(keyword, 0);

                while (idx > -1)
                {
                    // rt1, rt2 and rt3 collect the first three text lines a hit spans, and a zero
                    // rectangle marks an unused slot.
                    System.Drawing.Rectangle rt1 = new System.Drawing.Rectangle(0, 0, 0, 0), rt2 = new System.Drawing.Rectangle(0, 0, 0, 0), rt3 = new System.Drawing.Rectangle(0, 0, 0, 0);

                    for (int ix = 0; ix < keyword.Length; ix++)
                    {
                        // colTextRegion must hold a rectangle for every character of the match.
                        // Offset shifts only this local copy of the Rectangle struct, so the
                        // stored rectangle is unchanged.
                        var rectCharPosOn = this.colTextRegion[idx + ix];
                        rectCharPosOn.Offset(-offsetX, -offsetY);

                        if (ix == 0)
                        {
                            rt1 = rectCharPosOn;
                        }
                        else
                        {
                            // Characters with the same Top are on the same line, and their union
                            // is taken from the path bounds. For example, (10,20,8,12) joined with
                            // (18,20,8,12) gives (10,20,16,12).
                            if (rt1.Top == rectCharPosOn.Top)
                            {
                                System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();

                                gPath.AddRectangle(rt1);

                                gPath.AddRectangle(rectCharPosOn);

                                System.Drawing.RectangleF rectF = gPath.GetBounds();

                                rt1 = new System.Drawing.Rectangle((int)(rectF.Left), (int)(rectF.Top), (int)(rectF.Width), (int)(rectF.Height));
                            }
                            else
                            {
                                // A zero Top marks rt2 as unused, so the first character off rt1's
                                // line starts it.
                                if (rt2.Top == 0 || rt2.Top == rectCharPosOn.Top)
                                {
                                    if (rt2.Top == 0)
                                        rt2 = rectCharPosOn;
                                    else
                                    {
                                        System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();

                                        gPath.AddRectangle(rt2);

                                        gPath.AddRectangle(rectCharPosOn);

                                        System.Drawing.RectangleF rectF = gPath.GetBounds();

                                        rt2 = new System.Drawing.Rectangle((int)(rectF.Left), (int)(rectF.Top), (int)(rectF.Width), (int)(rectF.Height));
                                    }
                                }
                                else
                                {
                                    // A character whose Top matches none of the three slots is
                                    // skipped, so a hit over more than three lines is marked only
                                    // on its first three.
                                    if (rt3.Top == 0 || rt3.Top == rectCharPosOn.Top)
                                    {
                                        if (rt3.Top == 0)
                                            rt3 = rectCharPosOn;
                                        else
                                        {
                                            System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();

                                            gPath.AddRectangle(rt3);

                                            gPath.AddRectangle(rectCharPosOn);

                                            System.Drawing.RectangleF rectF = gPath.GetBounds();

                                            rt3 = new System.Drawing.Rectangle((int)(rectF.Left), (int)(rectF.Top), (int)(rectF.Width), (int)(rectF.Height));
                                        }
                                    }
                                }

                            }

                        }


                    }

                    if (rt1.Width > 0 )
                    {
                        bool bExist = false;

                        // colMarker was cleared at the start, so this catches repeats within the
                        // run, such as a keyword listed twice. Any intersecting marker for the
                        // same upper-cased word counts as a duplicate.
                        foreach (var it in this.colMarker)
                        {
                            if (it.markerRect.IntersectsWith(rt1) && it.strWord == keyword)
                            {
                                bExist = true;
                                break;
                            }
                        }

                        if (!bExist)
                        {
                            try
                            {
                                Marker marker = new Marker();

                                marker.strWord = keyword;

                                // Fill mode paints the fill colour and gives the stroke zero
                                // alpha, so no outline shows.
                                if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
                                {
                                    marker.colorMarkerFillColor = _fillColor;
                                    marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, _strokeColor.R, _strokeColor.G, _strokeColor.B);
                                }
                                else if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
                                {
                                    // Underline mode turns the hit into a 4-pixel band starting
                                    // one pixel above its bottom, so (10,20,16,12) becomes
                                    // (10,31,16,4). The duplicate test above used the full
                                    // rectangle.
                                    marker.colorMarkerFillColor = _strokeColor;
                                    marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, _strokeColor.R, _strokeColor.G, _strokeColor.B);
                                    marker.mode = Marker.MakerMode.LineMode;
                                    rt1 = new System.Drawing.Rectangle(rt1.Left, rt1.Bottom - 1, rt1.Width, 4);
                                }

                                // The stroke thickness is 4 in both modes; with any other marker
                                // mode the colours are left at their defaults.
                                marker.dMarkerStrokeThickness = 4;
                                marker.markerRect = rt1;

                                this.colMarker.Add(marker);
                            }
                            catch(Exception ex)
                            {
                                // Errors while creating the first-line marker are traced; the
                                // second- and third-line blocks below have no such guard.
                                System.Diagnostics.Trace.WriteLine(ex.Message);                            }
                        }
                        
                    }

                    if (rt2.Width > 0 )
                    {
                        bool bExist = false;

                        foreach (var it in this.colMarker)
                        {
                            if (it.markerRect.IntersectsWith(rt2) && it.strWord == keyword)
                            {
                                bExist = true;
                                break;
                            }
                        }

                        if (!bExist)
                        {
                            // Second-line marker, built with the same rules as the first.
                            Marker marker = new Marker();
                            
                            marker.strWord = keyword;
                            
                            if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
                            {
                                marker.colorMarkerFillColor = _fillColor;
                                marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, _strokeColor.R, _strokeColor.G, _strokeColor.B);
                            }
                            else if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
                            {
                                marker.colorMarkerFillColor = _strokeColor;
                                marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, _strokeColor.R, _strokeColor.G, _strokeColor.B);
                                marker.mode = Marker.MakerMode.LineMode;
                                rt2 = new System.Drawing.Rectangle(rt2.Left, rt2.Bottom - 1, rt2.Width, 4);
                            }
                            marker.dMarkerStrokeThickness = 4;
                            marker.markerRect = rt2;
                            this.colMarker.Add(marker);
                        }
                    }

                    if (rt3.Width > 0 )
                    {
                        bool bExist = false;

                        foreach (var it in this.colMarker)
                        {
                            if (it.markerRect.IntersectsWith(rt3) && it.strWord == keyword)
                            {
                                bExist = true;
                                break;
                            }
                        }

                        if (!bExist)
                        {
                            // Third-line marker, built with the same rules as the first.
                            Marker marker = new Marker();
                            
                            marker.strWord = keyword;
                            
                            if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
                            {
                                marker.colorMarkerFillColor = _fillColor;
                                marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, _strokeColor.R, _strokeColor.G, _strokeColor.B);
                            }
                            else if (window.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
                            {
                                marker.colorMarkerFillColor = _strokeColor;
                                marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb(0, _strokeColor.R, _strokeColor.G, _strokeColor.B);
                                marker.mode = Marker.MakerMode.LineMode;
                                rt3 = new System.Drawing.Rectangle(rt3.Left, rt3.Bottom - 1, rt3.Width, 4);
                            }
                            marker.dMarkerStrokeThickness = 4;
                            marker.markerRect = rt3;
                            this.colMarker.Add(marker);
                        }
                    }

                    // The search restarts right after the current match.
                    idx = strAllText.IndexOf(keyword, idx + keyword.Length);
                } // while (idx > -1)

            }

            // nMakerCnt ends up equal to colMarker's count.
            if (this.colMarker.Count <= 0)
                this.nMakerCnt = 0;
            else
                this.nMakerCnt = this.colMarker.Count;

            if (this.colMarker.Count > 0)
                bRtn = true;

            // A single notification covers all markers added in this run.
            OnPropertyChanged("colMarker");

            return bRtn;
        }

    }
}
