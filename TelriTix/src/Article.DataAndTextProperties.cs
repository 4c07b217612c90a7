/*
 * Fills an Article's fields from XML text and from values passed in by callers, turns an image
 * file into the article's PNG and thumbnail, and expands date, edition and page-index tokens in
 * text-box strings. Most properties store a backing field and raise PropertyChanged so bound views
 * refresh. Several getters instead build their display text from other fields each time they are
 * read. The strSerial setter feeds the paper, cropped and image modes: it derives the media date,
 * local image paths and server URLs from the serial. The worker handlers pick a download by
 * article mode and report progress, and ProgressChanged then re-announces the image paths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Net;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using log4net;

namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// Fills a paper article from one "&lt;Article&gt;" line of the medium data (Page.AddArticle),
        /// with the element names the search results use for paper articles; the date and the page
        /// name come from the serial as in GetPaperArticlesDataFromServerNoThread_V2. Returns false
        /// when the line is not well-formed XML.
        /// </summary>
        public bool SetArticleFromXml(string strXml)
        {
            // Loading fails inside LoadXml before any field is assigned, so when this returns
            // false the article keeps its previous values.
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch any external DTD or entity that the
                // line refers to.
                doc.XmlResolver = null;
                doc.LoadXml(strXml);

                // Only direct children of the Article root are read. Unknown element names fall
                // through the switch, and a repeated element overwrites the earlier value.
                foreach (XmlNode node in doc.SelectSingleNode("/Article").ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "Serial":
                            // Assigning strSerial runs its setter first, which in paper mode
                            // already derives the date and paths from the serial.
                            strSerial = node.InnerText;
                            // The first eight characters are read as yyyyMMdd and characters 12 to
                            // 14 as the page code. For example, "a03" there gives the page name
                            // "A03면". Shorter serials are stored but set neither date nor page
                            // name.
                            if (strSerial.Length >= 15)
                            {
                                strMediaDate = strSerial.Substring(0, 4) + "-" + strSerial.Substring(4, 2) + "-" + strSerial.Substring(6, 2);
                                strPageName = strSerial.Substring(12, 3).ToUpper() + "면";
                            }
                            break;
                        case "Category":
                            strCategory = node.InnerText;
                            break;
                        case "Title":
                            // Only the title also passes through Util.convertXmlEscapeChars; the
                            // subtitle and reporter are just HTML-decoded and trimmed.
                            strTitle = new Util().convertXmlEscapeChars(WebUtility.HtmlDecode(node.InnerText).Trim());
                            break;
                        case "TitleSub":
                            strSubTitle = WebUtility.HtmlDecode(node.InnerText).Trim();
                            break;
                        case "Reporter":
                            strReporter = WebUtility.HtmlDecode(node.InnerText).Trim();
                            break;
                        case "Coordinate":
                            strCoordinate = node.InnerText;
                            break;
                    }
                }
            }
            catch (XmlException ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads an online or air-news response: each child of the /response root is an item whose
        /// child elements map to fields. With several items, a later item overwrites any field an
        /// earlier one set, so the last item wins for every field it contains.
        /// </summary>
        public bool SetMediumFromString(String strData)
        {
            // Trimming removes leading whitespace, which LoadXml rejects when it comes before an
            // XML declaration.
            String tempdata = strData.Trim();

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(tempdata);

                XmlElement element = doc.DocumentElement;

                XmlNode responseNode = doc.SelectSingleNode("/response");
                if (responseNode != null)
                foreach (XmlNode node in responseNode.ChildNodes)
                {
                    // An error inside one item, such as a NEWS_DATE shorter than eight characters,
                    // is traced by the catch below. The rest of that item's fields are skipped,
                    // but later items are still read.
                    try
                    {
                        if (node == null) continue;
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            switch (node1.Name)
                            {
                                case "NEWS_SRC":
                                    strAirNewsImageUrl = node1.InnerText;
                                    break;
                                case "CATEGORIS":
                                    strCategory = node1.InnerText;
                                    break;
                                case "NEWS_REPORT":
                                    strReporter = node1.InnerText;
                                    break;
                                case "downloaded":
                                    // Only the exact text "true" sets the flag. Any other value
                                    // leaves bDownloaded as it was rather than clearing it.
                                    if (node1.InnerText == "true")
                                        bDownloaded = true;
                                    break;

                                case "NEWS_CONTENT":
                                    // Entities are decoded first so that encoded line breaks such
                                    // as "&lt;br&gt;" become real "<br>" tags before the
                                    // replacements below can turn them into newlines.
                                    string tempstr = WebUtility.HtmlDecode(node1.InnerText).Trim();
                                    tempstr = new Util().convertXmlEscapeChars(tempstr);
                                    // Upper-casing the tag opening lets the three replacements
                                    // below also catch lowercase forms such as "<br>" and "<br
                                    // />".
                                    tempstr = tempstr.Replace("<br", "<BR");
                                    tempstr = tempstr.Replace("<BR>", "\r\n");
                                    tempstr = tempstr.Replace("<BR/>", "\r\n");
                                    tempstr = tempstr.Replace("<BR />", "\r\n");
                                    tempstr = StringUtil.StringTrimEx(tempstr);
                                    tempstr = StringUtil.RemoveHtmlImgTag(tempstr);
                                    // strOnlineArticleContents keeps the line breaks. strContents
                                    // gets a single-line copy in which each "\r\n" becomes one
                                    // space, so "a\r\nb" becomes "a b".
                                    strOnlineArticleContents = tempstr;
                                    tempstr = tempstr.Replace("\n", " ");
                                    tempstr = tempstr.Replace("\r", "");
                                    strContents = tempstr;

                                    break;

                                case "Vod_url":
                                    strAirNewsMP4Url = node1.InnerText;
                                    break;

                                case "Image_url":
                                    strAirNewsCutImageURL = node1.InnerText;
                                    break;
                                case "NEWS_ID":
                                    // The strSerial setter derives paths only in the paper, crop
                                    // and image modes; in any other mode it just stores the id and
                                    // raises the change.
                                    strSerial = node1.InnerText;
                                    break;
                                case "NEWS_SUBTITLE":
                                    strSubTitle = node1.InnerText;
                                    break;
                                case "NEWS_MAINTITLE":
                                    string tempstrmt = WebUtility.HtmlDecode(node1.InnerText).Trim();
                                    strTitle = new Util().convertXmlEscapeChars(tempstrmt);
                                    break;
                                case "NEWS_SITE":
                                    strAirNewsProgram = node1.InnerText;
                                    break;
                                case "NEWS_DATE":
                                    // The raw text goes to strOnlineArticleDateTime, which the
                                    // strMediaDate getter prefers whenever it is non-empty. The
                                    // yyyy-MM-dd value set next is therefore only a fallback.
                                    string _str_temp = node1.InnerText;
                                    strOnlineArticleDateTime = _str_temp;
                                    strMediaDate = _str_temp.Substring(0, 4) + "-" + _str_temp.Substring(4, 2) + "-" + _str_temp.Substring(6, 2);
                                    break;
                                case "NEWS_URL":
                                    strOnlineArticleURL = node1.InnerText;
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            catch (XmlException ex)
            {
                // A document that fails to parse is only traced; no field has been touched at that
                // point.
                Trace.WriteLine(ex.Message);
            }

            // The result is true even when LoadXml throws, or when the document has no "/response"
            // root and nothing is parsed. Callers cannot use the result to tell whether
            // any field was parsed.
            return true;
        }
        /// <summary>
        /// Stores the link, time text and media code of an online article. The hide flag goes
        /// through its property so that bound search lists are notified.
        /// </summary>
        public void SetOnlineArticleData(String _url, String _datetime, String _code, bool _IsHideInSearchList)
        {
            strOnlineArticleURL = _url;
            strOnlineArticleDateTime = _datetime;
            strOnlineArticleMediaCode = _code;
            IsHideInSearchList = _IsHideInSearchList;
        }
        /// <summary>
        /// Takes the same four values as SetOnlineArticleData and writes them to the same
        /// online-article fields.
        /// </summary>
        public void SetAirNewsArticleData(String _url, String _datetime, String _code, bool _IsHideInSearchList)
        {
            strOnlineArticleURL = _url;
            strOnlineArticleDateTime = _datetime;
            strOnlineArticleMediaCode = _code;
            IsHideInSearchList = _IsHideInSearchList;
        }
        /// <summary>
        /// Writes an image file to strArticleImageLocalPath, which must already hold the
        /// destination, as the strSerial setter provides for image articles. The image may be
        /// shrunk first, and MakeThumbnail runs afterwards. Returns true only when both the save
        /// and the thumbnail call finish; any exception is traced and yields false.
        /// </summary>
        public bool SetImageArticleData(string imagefilepath, bool copyimagefile)
        {
            bool bRet = false;
            Image img = null;
            Util util = new Util();
            try
            {
                if (copyimagefile)
                {
                    // The copy goes to the temp folder under a name from Util.MakeGUID and keeps
                    // the source extension. If that name already exists or the copy fails, the
                    // original path is loaded instead.
                    string tempfilepath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + util.MakeGUID() + Path.GetExtension(imagefilepath);
                    if (!File.Exists(tempfilepath))
                    {
                        try
                        {
                            File.Copy(imagefilepath, tempfilepath);
                            imagefilepath = tempfilepath;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
                img = System.Drawing.Image.FromFile(imagefilepath);
                if (img != null)
                {
                    if (window.setting.bEnableImageArticleResize)
                    {
                        try
                        {
                            // Only images with a side above 1500 pixels are scaled, and both sides
                            // use the smaller ratio so the aspect is kept. For 3000 x 1000 the
                            // ratios are 0.5 and 1.5, so 0.5 is used and the result is 1500 x 500.
                            // A resize failure is traced, and the unscaled image is saved.
                            if (img.Width > 1500 || img.Height > 1500)
                            {
                                double ratioX = (double)1500 / img.Width;
                                double ratioY = (double)1500 / img.Height;
                                double ratio = Math.Min(ratioX, ratioY);
                                System.Drawing.Size newSize = new System.Drawing.Size((int)(img.Width * ratio), (int)(img.Height * ratio));
                                img = new System.Drawing.Bitmap(img, newSize);
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    // The result is written with the PNG encoder and quality parameter 100,
                    // whatever the source format was.
                    System.Drawing.Imaging.ImageCodecInfo info = FennevelArticle.GetEncoderInfo("image/png");
                    System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;
                    EncoderParameters encoderParams = new EncoderParameters(1);
                    EncoderParameter encoderParam = new EncoderParameter(encoder, 100L);
                    encoderParams.Param[0] = encoderParam;
                    img.Save(strArticleImageLocalPath, info, encoderParams);

                    img = null;

                    MakeThumbnail(0.3, 0.6);
                    bRet = true;
                }

                if (img != null)
                {
                    img.Dispose();
                    img = null;
                }
            }
            catch (Exception ex)
            {
                if (img != null)
                {
                    img.Dispose();
                    img = null;
                }
                Trace.WriteLine(ex.Message);
            }
            return bRet;
        }
        /// <summary>
        /// Linear search over the installed GDI+ encoders. Returns the first encoder whose MIME
        /// type matches exactly, or null when none does.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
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
        /// Copies the text-box settings into the article; the size is stored both as szTB and as
        /// sizeOrgArticlePixel.
        /// </summary>
        public void SetTextBoxArticleData(string text, System.Drawing.Font font, System.Windows.Media.Color col, System.Windows.Size sz
            , System.Windows.Point pt, float fontsize, int _nHorAlignMode, int _nVerAlignMode, bool _isBackgroundTransparent, System.Windows.Media.Color _colBorder,
            double _dBorderThickness)
        {
            strTBText = text;
            ftTBFont = font;
            szTB = sz;
            ptTBPosition = pt;
            colTBText = col;
            // Alignment codes 1, 2 and 3 map to Left, Center and Right, and any other number, 0
            // included, falls back to Left. The vertical code below works the same way with Top,
            // Center and Bottom.
            switch (_nHorAlignMode)
            {
                case 1:
                    alignHorTBTextBox = HorizontalAlignment.Left;
                    break;
                case 2:
                    alignHorTBTextBox = HorizontalAlignment.Center;
                    break;
                case 3:
                    alignHorTBTextBox = HorizontalAlignment.Right;
                    break;
                default:
                    alignHorTBTextBox = HorizontalAlignment.Left;
                    break;
            }
            switch (_nVerAlignMode)
            {
                case 1:
                    alignVerTBTextBox = VerticalAlignment.Top;
                    break;
                case 2:
                    alignVerTBTextBox = VerticalAlignment.Center;
                    break;
                case 3:
                    alignVerTBTextBox = VerticalAlignment.Bottom;
                    break;
                default:
                    alignVerTBTextBox = VerticalAlignment.Top;
                    break;
            }
            sizeOrgArticlePixel = sz;
            isTBBackgroundTransparent = _isBackgroundTransparent;
            colTBBorder = _colBorder;
            dTBBorderLineThickness = _dBorderThickness;
        }
        /// <summary>
        /// Returns the text-box text with its tokens filled in; a non-empty strSig replaces
        /// strTBText as the template. Date tokens use the local date at the call. The edition
        /// tokens depend on the flags passed or on the current hour.
        /// </summary>
        public string GetTextBoxArticleString(string strSig = "", FennevelArticle _da = null, bool sukgan_exist = false, bool gapan_exist = false)
        {
            string strRet = "";
            if (strSig == "")
            {
                strRet = strTBText;
            }
            else if (strSig != "")
            {
                strRet = strSig;
            }


            // Every date token below reads this one date. Where two spellings are listed, such as
            // %%mm%% and %%MM%%, both are replaced; a token listed in only one case is left as
            // typed in any other case.
            DateTime dt = DateTime.Today;
            if ( strRet.Contains("%%날짜%%") )
            {
                strRet = strRet.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
            }
            if (strRet.Contains("%%yyyy%%") || strRet.Contains("%%YYYY%%"))
            {
                strRet = strRet.Replace("%%yyyy%%", dt.ToString("yyyy"));
                strRet = strRet.Replace("%%YYYY%%", dt.ToString("yyyy"));
            }
            if (strRet.Contains("%%mm%%") || strRet.Contains("%%MM%%"))
            {
                strRet = strRet.Replace("%%mm%%", dt.ToString("MM"));
                strRet = strRet.Replace("%%MM%%", dt.ToString("MM"));
            }
            // %%MMM%% becomes the English abbreviated month name, for example "Mar" for March.
            if ( strRet.Contains("%%MMM%%"))
            {
                strRet = strRet.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")));
            }
            if (strRet.Contains("%%dd%%") || strRet.Contains("%%DD%%"))
            {
                strRet = strRet.Replace("%%dd%%", dt.ToString("dd"));
                strRet = strRet.Replace("%%DD%%", dt.ToString("dd"));
            }
            // The "%M" form makes M a single custom specifier, so the month has no leading zero:
            // month 3 gives "3" where %%MM%% gives "03". %%d%% below does the same for the day.
            if (strRet.Contains("%%m%%") || strRet.Contains("%%M%%"))
            {
                strRet = strRet.Replace("%%m%%", dt.ToString("%M"));
                strRet = strRet.Replace("%%M%%", dt.ToString("%M"));
            }
            if (strRet.Contains("%%d%%") || strRet.Contains("%%D%%"))
            {
                strRet = strRet.Replace("%%d%%", dt.ToString("%d"));
                strRet = strRet.Replace("%%D%%", dt.ToString("%d"));
            }
            // "ddd" gives the Korean abbreviated weekday and the trailing 요일 is copied literally,
            // so a Monday gives "월요일".
            if (strRet.Contains("%%요일%%"))
            {
                strRet = strRet.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
            }
            // %%week%%, %%WEEK%% and %%WK%% all give the bare Korean abbreviated weekday, such as
            // "월". %%WE%% and %%WH%% give the English and Japanese forms, such as "Mon" and "月".
            if (strRet.Contains("%%week%%") || strRet.Contains("%%WEEK%%"))
            {
                strRet = strRet.Replace("%%week%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                strRet = strRet.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
            }
            if (strRet.Contains("%%WK%%"))
            {
                strRet = strRet.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
            }
            if (strRet.Contains("%%WE%%"))
            {
                strRet = strRet.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
            }
            if (strRet.Contains("%%WH%%"))
            {
                strRet = strRet.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));
            }
            // The page index comes from the given FennevelArticle when one is passed. An article
            // inside a page-template window always shows "1". Otherwise the first entry of
            // colFennevelArticle is used, and the token becomes empty if there is no parent page.
            if (strRet.Contains("%%PAPER_INDEX%%"))
            {
                if (_da != null)
                {
                    if (_da.PageTemplateSetWnd != null)
                    {
                        strRet = strRet.Replace("%%PAPER_INDEX%%", "1");
                    }
                    else
                    {
                        if ( _da.ParentScrapPage == null )
                        {
                            strRet = strRet.Replace("%%PAPER_INDEX%%", "");
                        }
                        else
                        {
                            strRet = strRet.Replace("%%PAPER_INDEX%%", _da.ParentScrapPage.index);
                        }
                        
                    }
                }
                else
                {
                    if (colFennevelArticle.Count == 0)
                    {
                        strRet = strRet.Replace("%%PAPER_INDEX%%", "");
                    }
                    else
                    {
                        if (colFennevelArticle[0] == null)
                        {
                            strRet = strRet.Replace("%%PAPER_INDEX%%", "");
                        }
                        else
                        {
                            if (colFennevelArticle[0].ParentScrapPage == null)
                            {
                                strRet = strRet.Replace("%%PAPER_INDEX%%", "");
                            }
                            else
                            {
                                strRet = strRet.Replace("%%PAPER_INDEX%%", colFennevelArticle[0].ParentScrapPage.index);
                            }
                        }
                    }
                    
                }
                
            }

            // %%JOSUKGA%% checks gapan_exist first, so with both flags true it becomes 가판, and
            // with neither it becomes 조간. %%JOSUK%% ignores gapan_exist and switches only between
            // 조간 and 석간. Replace leaves the text unchanged when a token is absent.
            if (gapan_exist)
            {
                strRet = strRet.Replace("%%JOSUKGA%%", "가판");
            }
            else if ( sukgan_exist )
            {
                strRet = strRet.Replace("%%JOSUKGA%%", "석간");
            }
            else
            {
                strRet = strRet.Replace("%%JOSUKGA%%", "조간");
            }
            if (sukgan_exist)
            {
                strRet = strRet.Replace("%%JOSUK%%", "석간");
            }
            else
            {
                strRet = strRet.Replace("%%JOSUK%%", "조간");
            }
            // The _T tokens use the local hour at the call instead of the flags. Hours 0 to 11
            // give 조간, 12 to 16 give 석간, and 17 to 23 give 가판, so 16:59 yields 석간 and 17:00 yields
            // 가판. %%JOSUK_T%% splits only at noon.
            int nHour = DateTime.Now.Hour;
            if (nHour < 12)
            {
                strRet = strRet.Replace("%%JOSUKGA_T%%", "조간");
            }
            else if (nHour < 17)
            {
                strRet = strRet.Replace("%%JOSUKGA_T%%", "석간");
            }
            else
            {
                strRet = strRet.Replace("%%JOSUKGA_T%%", "가판");
            }
            if (nHour < 12)
            {
                strRet = strRet.Replace("%%JOSUK_T%%", "조간");
            }
            else
            {
                strRet = strRet.Replace("%%JOSUK_T%%", "석간");
            }


            return strRet;
        }
        
        public void SetRectArticleData(System.Drawing.Size sz, System.Drawing.Point pt, System.Drawing.Brush br)
        {
        }
        public void SetLineArticleData(System.Drawing.Point p1, System.Drawing.Point p2, System.Drawing.Brush br)
        {
        }
        /// <summary>
        /// Plain accessor: setting it raises no change notification and attaches none of the
        /// handlers below.
        /// </summary>
        public System.ComponentModel.BackgroundWorker backgroundWorker
        {
            get { return _backgroundWorker; }
            set
            {
                _backgroundWorker = value;
            }
        }
        /// <summary>
        /// The handler waits for each download to finish, so the worker counts the job as finished
        /// only after all of its work, including ReportProgress, is done.
        /// </summary>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. ReportProgress below needs a worker created with
            // WorkerReportsProgress enabled; otherwise it throws InvalidOperationException.
            var worker = sender as BackgroundWorker;
            if (nArticleMode == ArticleMode.PaperArticle)
            {
                // GetResult blocks the worker thread until the download task ends and rethrows its
                // exception unwrapped; an exception leaving DoWork reaches RunWorkerCompleted as
                // e.Error. A successful paper download reports 1 so that ProgressChanged announces
                // the new image paths.
                if (DownloadArticleFile().GetAwaiter().GetResult())
                {
                    worker.ReportProgress(1);
                }
            }
            else if (nArticleMode == ArticleMode.OnlineArticle)
            {
                // Online articles fetch either the full data or the variant without text,
                // depending on ShowOnlineSearchArticleContextViewEnable. Here the HTML change is
                // raised directly from the worker thread, not through ReportProgress.
                if (ShowOnlineSearchArticleContextViewEnable)
                {
                    if (DownloadOnlineSearchArticleData(false).GetAwaiter().GetResult())
                    {
                        OnPropertyChanged("strOnlineArticleHTML");
                    }
                }
                else
                {
                    if (DownloadOnlineSearchArticleDataNoText().GetAwaiter().GetResult())
                    {
                        OnPropertyChanged("strOnlineArticleHTML");
                    }
                }
            }
            else if (nArticleMode == ArticleMode.AirNewsArticle)
            {
                if (DownloadAirNewsSearchArticleData().GetAwaiter().GetResult())
                {
                    OnPropertyChanged("strOnlineArticleHTML");
                }
            }

            // Keyword markers are built only for a paper article with a non-empty keyword and only
            // while nMakerCnt is -1. This step runs after the mode download above and reports 1
            // again, so the image paths are announced once more.
            if (strKeyword != "" && nArticleMode == ArticleMode.PaperArticle && nMakerCnt == -1)
            {
                this.DownloadTextRegionData();
                this.MakeKeywordMarker(System.Drawing.Color.Empty, "");
                
                worker.ReportProgress(1);
            }
        }
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                }
            }
        }
        void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only progress value 1 is handled, and any other value is ignored. For online
            // articles the HTML is announced as well.
            if (e.ProgressPercentage == 1)
            {
                OnPropertyChanged("strThmImageLocalPath");
                OnPropertyChanged("strArticleImageLocalPath");
                if (nArticleMode == ArticleMode.OnlineArticle)
                {
                    OnPropertyChanged("strOnlineArticleHTML");
                }
            }
        }
        /// <summary>
        /// This setter and the similar ones below raise PropertyChanged on every assignment, even
        /// when the value is unchanged; strSerial is the one that checks first.
        /// </summary>
        public bool bIsFolded
        {
            get
            {
                return _bIsFolded;
            }
            set
            {
                _bIsFolded = value;
                OnPropertyChanged("bIsFolded");
            }
        }
        /// <summary>
        /// Asked of window.searchData on every read, with nothing cached, and any exception is
        /// traced and counts as unread. Having no setter, it raises no change notification of its
        /// own.
        /// </summary>
        public bool IsSearchRead
        {
            get
            {
                bool isRead = false;
                try
                {
                    isRead = window.searchData.IsReadArticleCheck(strSerial);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                return isRead;
            }
        }
        public bool IsSearchDouble
        {
            get { return _IsSearchDouble; }
            set
            {
                _IsSearchDouble = value;
                OnPropertyChanged("IsSearchDouble");
            }
        }
        public string SearchDoubleInfo
        {
            get { return _SearchDoubleInfo; }
            set
            {
                _SearchDoubleInfo = value;
                OnPropertyChanged("SearchDoubleInfo");
            }
        }
        public bool IsSearchAdd
        {
            get { return _IsSearchAdd; }
            set
            {
                _IsSearchAdd = value;
                OnPropertyChanged("IsSearchAdd");
            }
        }
        public bool IsHideInSearchList
        {
            get { return _IsHideInSearchList; }
            set
            {
                _IsHideInSearchList = value;
                OnPropertyChanged("IsHideInSearchList");
            }
        }
        public int OnlineRefType
        {
            get { return _OnlineRefType; }
            set
            {
                _OnlineRefType = value;
                OnPropertyChanged("OnlineRefType");
            }
        }
        public string OnlineRefName
        {
            get { return _OnlineRefName; }
            set
            {
                _OnlineRefName = value;
                OnPropertyChanged("OnlineRefName");
            }
        }
        public string OnlineRefLink
        {
            get { return _OnlineRefLink; }
            set
            {
                _OnlineRefLink = value;
                OnPropertyChanged("OnlineRefLink");
            }
        }
        public ObservableCollection<Marker> colMarker
        {
            get { return _colMarker; }
            set
            {
                _colMarker = value;
                OnPropertyChanged("colMarker");
            }
        }
        public bool bHideMarker
        {
            get { return _bHideMarker; }
            set
            {
                _bHideMarker = value;
                OnPropertyChanged("bHideMarker");
            }
        }

        /// <summary>
        /// Rebuilt from the fields on every read, which overwrites the backing field, so a value
        /// given to the setter lasts only until the next get. Page name and category are added only
        /// when both are non-empty, giving "date | media | page | category"; otherwise the text is
        /// "date | media". The size text is appended when present.
        /// </summary>
        public string strTitleThumnail
        {
            get 
            {
                if (strPageName != "" && strCategory != "")
                {
                    _strTitleThumnail = strMediaDate + " | " + strMediaData + " | " + strPageName + " | " + strCategory;
                }
                else
                {
                    _strTitleThumnail = strMediaDate + " | " + strMediaData;
                }
                if (PaperArticleSizeString != "")
                {
                    _strTitleThumnail = _strTitleThumnail + " | " + PaperArticleSizeString;
                }
                return _strTitleThumnail; 
            }
            set 
            { 
                _strTitleThumnail = value;
                OnPropertyChanged("strTitleThumnail");
            }
        }
        /// <summary>
        /// Both crawl times are expected as yyyyMMddHHmm with at least 12 characters and are shown
        /// as yyyy-MM-dd HH:mm. Equal times show only the 수집 part, and different times add the 갱신
        /// part. With only the original time set, just 수집 is shown; with no original time the
        /// result is empty, even if an update time exists.
        /// </summary>
        public string strCrawlTimeInfo
        {
            get
            {
                string strRet = "";
                if (strOnlineArticleCrawlTime != "" && strOnlineArticleCrawlTimeOrg != "")
                {
                    string tempOrgString = strOnlineArticleCrawlTimeOrg.Substring(0, 4) + "-" + strOnlineArticleCrawlTimeOrg.Substring(4, 2) + "-" + strOnlineArticleCrawlTimeOrg.Substring(6, 2) + " " + strOnlineArticleCrawlTimeOrg.Substring(8, 2) + ":" + strOnlineArticleCrawlTimeOrg.Substring(10, 2);
                    string tempUpdString = strOnlineArticleCrawlTime.Substring(0, 4) + "-" + strOnlineArticleCrawlTime.Substring(4, 2) + "-" + strOnlineArticleCrawlTime.Substring(6, 2) + " " + strOnlineArticleCrawlTime.Substring(8, 2) + ":" + strOnlineArticleCrawlTime.Substring(10, 2);
                    if (strOnlineArticleCrawlTimeOrg == strOnlineArticleCrawlTime)
                    {
                        strRet = "(수집:" + tempOrgString + ")";
                    }
                    else
                    {
                        strRet = "(수집:" + tempOrgString + " | 갱신:" + tempUpdString + ")";
                    }
                }
                else if (strOnlineArticleCrawlTimeOrg != "")
                {
                    string tempOrgString = strOnlineArticleCrawlTimeOrg.Substring(0, 4) + "-" + strOnlineArticleCrawlTimeOrg.Substring(4, 2) + "-" + strOnlineArticleCrawlTimeOrg.Substring(6, 2) + " " + strOnlineArticleCrawlTimeOrg.Substring(8, 2) + ":" + strOnlineArticleCrawlTimeOrg.Substring(10, 2);
                    strRet = "(수집:" + tempOrgString + ")";
                }
                return strRet;
            }
        }
        public string strCoordinate
        {
            get { return _strCoordinate; }
            set
            {
                _strCoordinate = value;
                OnPropertyChanged("strCoordinate");
            }
        }
        /// <summary>
        /// Nothing happens when the same serial is assigned again. On a change the setter branches
        /// on nArticleMode, so the mode has to be set before the serial; changing the mode later
        /// does not rebuild the paths.
        /// </summary>
        public string strSerial
        {
            get { return _strSerial; }
            set
            {
                if (_strSerial == null || !_strSerial.Equals(value))
                {
                    _strSerial = value;
                    OnPropertyChanged("strSerial");

                    if (nArticleMode == ArticleMode.PaperArticle || nArticleMode == ArticleMode.CropPaperArticle)
                    {
                        string strYear, strMonth, strDay;
                        // Paper and crop serials need at least 15 characters. Characters 0 to 7
                        // are read as yyyyMMdd for the media date, 8 to 11 as the media code for
                        // the logo file and the media name, and the first 15 form the page image
                        // key.
                        strYear = _strSerial.Substring(0, 4);
                        strMonth = _strSerial.Substring(4, 2);
                        strDay = _strSerial.Substring(6, 2);
                        this.strMediaDate = strYear + "-" + strMonth + "-" + strDay;
                    }

                    if (nArticleMode == ArticleMode.PaperArticle)
                    {
                        this.strArticleLogoImageLocalPath = window.li.strLogoPath + System.IO.Path.DirectorySeparatorChar + _strSerial.Substring(8, 4) + ".png";
                        this.strArticleImageLocalPath = window.li.strArticlePath + System.IO.Path.DirectorySeparatorChar + _strSerial + ".png";
                        this.strPageImageLocalPath = window.li.strPagePath + System.IO.Path.DirectorySeparatorChar + _strSerial.Substring(0, 15) + "org.png";
                        this.strArticleImageLocalTempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + _strSerial + "temp.png";
                        this.strPageImageLocalTempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + _strSerial.Substring(0, 15) + "orgtemp.png";
                        // The dummy parameter of each URL is filled by a new Util.MakeGUID call
                        // every time the setter runs.
                        this.strArticleImageServerPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + _strSerial + "&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                        this.strPageImageServerPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + _strSerial.Substring(0, 15) + "org" + "&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();

                        INI ini;
                        string strSearchApiPath;
                        ini = new INI(window.li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Server.ini", true);
                        strSearchApiPath = ini.GetString("UserServer", "SEARCH_API_PATH");
                        // Server.ini is read again on each change. A non-empty SEARCH_API_PATH
                        // replaces the whole "/nsearch/" segment of both URLs, slashes included.
                        if (strSearchApiPath != null && strSearchApiPath != "")
                        {
                            this.strArticleImageServerPath = this.strArticleImageServerPath.Replace("/nsearch/", strSearchApiPath);
                            this.strPageImageServerPath = this.strPageImageServerPath.Replace("/nsearch/", strSearchApiPath);
                        }
                        try
                        {
                            // An unknown media code makes the dictionary lookup throw. The error
                            // is traced and strMediaData keeps its previous value.
                            strMediaData = window.MediaData.dicCodeMediaName[strSerial.Substring(8, 4)];
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    else if (nArticleMode == ArticleMode.CropPaperArticle)
                    {
                        this.strArticleLogoImageLocalPath = window.li.strLogoPath + System.IO.Path.DirectorySeparatorChar + _strSerial.Substring(8, 4) + ".png";
                        this.strArticleImageLocalPath = window.li.strArticlePath + System.IO.Path.DirectorySeparatorChar + _strSerial + ".png";
                        this.strPageImageLocalPath = window.li.strPagePath + System.IO.Path.DirectorySeparatorChar + _strSerial.Substring(0, 15) + "org.png";
                        this.strArticleImageLocalTempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + _strSerial + "temp.png";
                        this.strPageImageLocalTempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + _strSerial.Substring(0, 15) + "orgtemp.png";
                        DateTime todaydate = System.DateTime.Today;
                        System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
                        
                        DateTime olddate = DateTime.ParseExact(_strSerial.Substring(0, 8), "yyyyMMdd", provider);
                        TimeSpan span = todaydate - olddate;
                        // A cropped paper article gets no server URL for its article image. Only
                        // the page image URL is built, with the same SEARCH_API_PATH rewrite.
                        this.strArticleImageServerPath = "";
                        this.strPageImageServerPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + _strSerial.Substring(0, 15) + "org" + "&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                        
                        INI ini;
                        string strSearchApiPath;
                        ini = new INI(window.li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Server.ini", true);
                        strSearchApiPath = ini.GetString("UserServer", "SEARCH_API_PATH");
                        if (strSearchApiPath != null && strSearchApiPath != "")
                        {
                            this.strPageImageServerPath = this.strPageImageServerPath.Replace("/nsearch/", strSearchApiPath);
                        }
                    }
                    else if (nArticleMode == ArticleMode.ImageArticle)
                    {
                        // Covers and page templates keep their logo; other image articles look it
                        // up from the current strMediaData. Both image files live in the
                        // scrap-article folder, and "_thm" marks the thumbnail.
                        if ( !isCover && !isPageTemplate )
                            strArticleLogoImageLocalPath = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);

                        this.strArticleImageLocalPath = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + _strSerial + ".png";
                        this.strThmImageLocalPath = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + _strSerial + "_thm.png";
                    }
                }
            }
        }
        public string strTitle
        {
            get { return _strTitle; }
            set 
            { 
                _strTitle = value;
                OnPropertyChanged("strTitle");
            }
        }
        public string strPageName
        {
            get { return _strPageName; }
            set
            {
                _strPageName = value;
                OnPropertyChanged("strPageName");
                // strPageNameInSerachList is announced too, because its getter reads this field.
                OnPropertyChanged("strPageNameInSerachList");
            }
        }
        public string strPageNameInSerachList
        {
            get
            {
                if (_strPageName != "")
                {
                    return _strPageName;
                }
                else if ( strMatchingPaperArticleSerial.Length > 15 )
                {
                    return strMatchingPaperArticleSerial.Substring(12, 3).ToUpper() + "면";
                }
                return "";
            }
        }
        public string strKeyword
        {
            get { return _strKeyword; }
            set 
            { 
                _strKeyword = value;
                OnPropertyChanged("strKeyword");
            }
        }
        public string strSearchResultKeywords
        {
            get { return _strSearchResultKeywords; }
            set
            {
                _strSearchResultKeywords = value;
                OnPropertyChanged("strSearchResultKeywords");
            }
        }
        public string strHighlightTitleKeyword
        {
            get { return _strHighlightTitleKeyword; }
            set 
            { 
                _strHighlightTitleKeyword = value;
                OnPropertyChanged("strHighlightTitleKeyword");
            }
        }
        public string strHighlightContentsText
        {
            get 
            {
                // Builds a search-list snippet of about 150 characters around the first search
                // keyword found in strContents. Reading it also sets strHighlightContentsKeyword,
                // which raises that property's change, so the snippet and the highlighted word
                // stay paired.
                string flatContents = strContents;
                
                // Tabs and line breaks are removed outright, not replaced by spaces.
                flatContents = flatContents.Replace("\t", "");
                flatContents = flatContents.Replace("\r", "");
                flatContents = flatContents.Replace("\n", "");
                if ( flatContents == "" )
                {
                    strHighlightContentsKeyword = "";
                    return flatContents;
                }
                // Text under 150 characters is returned whole. Only the highlight keyword is
                // chosen, from the keywords in the order they appear in strSearchResultKeywords.
                if (flatContents.Length < 150)
                {
                    string[] keywords = strSearchResultKeywords.Split(new char[] { ' ' } , StringSplitOptions.RemoveEmptyEntries);
                    if ( keywords.Length == 0 )
                    {
                        strHighlightContentsKeyword = "";
                    }
                    else
                    {
                        for ( int i = 0; i < keywords.Length; i ++ )
                        {
                            if (flatContents.IndexOf(keywords[i]) != -1)
                            {
                                strHighlightContentsKeyword = keywords[i];
                                break;
                            }
                        }
                    }
                    return flatContents;
                }
                string strRet = "";
                try
                {
                    string[] keywords = strSearchResultKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (keywords.Length == 0)
                    {
                        strRet = flatContents.Substring(0, 149) + "…";
                        strHighlightContentsKeyword = "";
                    }
                    else
                    {
                        bool bFound = false;
                        for (int i = 0; i < keywords.Length; i ++ )
                        {
                            int targetIndex = flatContents.IndexOf(keywords[i]);
                            if (targetIndex != -1)
                            {
                                // The window starts before the hit by a fifth of the room left
                                // beside the first keyword. With a 4-character first keyword that
                                // is (148 - 4) / 5 = 28 in integer division, so a hit at 100
                                // starts the window at 72.
                                targetIndex -= (148 - keywords[0].Length) / 5;
                                // A start below 1 means the hit is near the beginning, so the head
                                // of the text is shown with only a trailing ellipsis.
                                if (targetIndex < 1)
                                {
                                    if (flatContents.Length > 148)
                                    {
                                        strRet = flatContents.Substring(0, 149) + "…";
                                    }
                                    else
                                    {
                                        strRet = flatContents.Substring(0, flatContents.Length);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // If at least 148 characters follow the start, a
                                        // 148-character middle window is shown between ellipses.
                                        // Otherwise the window is moved back so it ends at the end
                                        // of the text: for length 200, start 162 becomes start 52.
                                        if (flatContents.Length - targetIndex > 147)
                                        {
                                            strRet = "…" + flatContents.Substring(targetIndex, 148) + "…";
                                        }
                                        else
                                        {
                                            targetIndex = flatContents.Length - 148;
                                            if (targetIndex < 1)
                                            {
                                                if (flatContents.Length > 148)
                                                {
                                                    strRet = flatContents.Substring(0, 149) + "…";
                                                }
                                                else
                                                {
                                                    strRet = flatContents.Substring(0, flatContents.Length);
                                                }
                                            }
                                            else
                                            {
                                                strRet = "…" + flatContents.Substring(targetIndex, 148) + "…";
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLine(ex.Message);
                                    }
                                }
                                strHighlightContentsKeyword = keywords[i];

                                bFound = true;

                                break;
                            }
                        }

                        // No keyword occurs in the text, so the head is shown and the highlight
                        // keyword is cleared.
                        if (bFound == false)
                        {
                            if (flatContents.Length > 148)
                            {
                                strRet = flatContents.Substring(0, 149) + "…";
                            }
                            else
                            {
                                strRet = flatContents.Substring(0, flatContents.Length);
                            }
                            strHighlightContentsKeyword = "";
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // Any failure is traced, and the result is whatever strRet held, which is
                    // empty if the failure came before a snippet was built.
                    Trace.WriteLine(ex.Message);
                }
                return strRet;
            }
        }
        public string strHighlightContentsKeyword
        {
            get { return _strHighlightContentsKeyword; }
            set
            {
                _strHighlightContentsKeyword = value;
                OnPropertyChanged("strHighlightContentsKeyword");
            }
        }
        public bool IsGroupSubArticle
        {
            get { return _IsGroupSubArticle; }
            set
            {
                _IsGroupSubArticle = value;
                OnPropertyChanged("IsGroupSubArticle");
            }
        }
        public string strMediaData
        {
            get { return _strMediaData; }
            set
            {
                // The logo is looked up again only when the media name changes from a value that
                // was already set. The first assignment, covers, page templates and paper
                // articles keep their logo.
                if (_strMediaData != "" && _strMediaData != value && isCover == false && isPageTemplate == false && nArticleMode != ArticleMode.PaperArticle)
                {
                    strArticleLogoImageLocalPath = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, value);
                }
                _strMediaData = value;
                OnPropertyChanged("strMediaData");
            }
        }
        public string strMediaDate
        {
            get 
            {
                // A non-empty strOnlineArticleDateTime takes over the result, so the setter's
                // value shows only while that is empty. Separators are stripped first: "yyyy-MM-dd
                // HH:mm:ss" becomes 14 digits and is shown as "yyyy-MM-dd HH:mm". A time of 0000
                // shows the date alone, 8 to 11 digits give the date, and shorter text falls back
                // to the stored value.
                if (strOnlineArticleDateTime != "")
                {
                    string sRet = strOnlineArticleDateTime;
                    sRet = sRet.Replace(":", "");
                    sRet = sRet.Replace("-", "");
                    sRet = sRet.Replace(" ", "");
                    if ( sRet.Length > 11 )
                    {
                        if (sRet.Substring(8, 4) == "0000")
                        {
                            sRet = sRet.Substring(0, 4) + "-" + sRet.Substring(4, 2) + "-" + sRet.Substring(6, 2);
                        }
                        else
                        {
                            sRet = sRet.Substring(0, 4) + "-" + sRet.Substring(4, 2) + "-" + sRet.Substring(6, 2) + " " + sRet.Substring(8, 2) + ":" + sRet.Substring(10, 2);
                        }
                    }
                    else if ( sRet.Length > 7 )
                    {
                        sRet = sRet.Substring(0, 4) + "-" + sRet.Substring(4, 2) + "-" + sRet.Substring(6, 2);
                    }
                    else
                    {
                        sRet = _strMediaDate;
                    }
                    return sRet;
                }
                return _strMediaDate; 
            }
            set 
            { 
                _strMediaDate = value; 
                OnPropertyChanged("strMediaDate"); 
            }
        }
        public string ExMediaOnlineArticleString
        {
            get
            {
                // Joins the list with ◆ after every entry, so ["a", "b"] gives "a◆b◆" and an empty
                // list gives "". The setter splits on ◆ and drops empty pieces, so a round trip
                // restores the list except for any empty entries.
                string strRet = "";
                foreach (string str in _listExMediaOnlineArticle)
                {
                    strRet += str + "◆";
                }
                return strRet;
            }
            set
            {
                // The list is cleared and refilled in place, so every holder of the same list
                // object sees the change. Only ExMediaOnlineArticleString is announced, not
                // listExMediaOnlineArticle.
                _listExMediaOnlineArticle.Clear();
                string[] temp1 = value.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in temp1)
                {
                    _listExMediaOnlineArticle.Add(str);
                }
                OnPropertyChanged("ExMediaOnlineArticleString");
            }
        }
        public List<string> listExMediaOnlineArticle
        {
            get
            {
                return _listExMediaOnlineArticle;
            }
            set
            {
                // Stores the given list object itself and announces both properties, because the
                // string form is built from this list.
                _listExMediaOnlineArticle = value;
                OnPropertyChanged("listExMediaOnlineArticle");
                OnPropertyChanged("ExMediaOnlineArticleString");
            }
        }
    }
}
