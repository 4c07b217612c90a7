/*
 * Models one page of a PaperMedium. It holds the page metadata parsed from XML, owns the page's
 * articles, and fetches the page images over HTTP. Downloaded and cached images are checked
 * against CRC values from the server before they become the displayed image. SetPageFromXml must
 * run first, because it fills the serial, type, server URLs and local cache paths that every
 * download, CRC check and crop step reads. Downloads go either through the awaitable
 * DownloadPageFile and DownloadOgnPageFile, or through DownloadPageFileEvent, whose background
 * worker checks the cache and then starts a WebClient transfer that DownloadFileCompleteCallback
 * finishes. Results reach listeners through PropertyChanged, including the pseudo names
 * "DownloadFileComplete" and "DownloadFileFailed", and PageFileCutSetting crops the margins into a
 * "_cut" image once a usable file exists.
 */
namespace TelriTix
{

    #region USING

    using log4net.Plugin;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net;
    using System.Printing;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using System.Xml.Schema;

    #endregion USING

    /// <summary>
    /// Bindable page model. Each notifying property raises PropertyChanged with its own name, but
    /// the plain public fields change silently, so a UI bound to a field will not refresh.
    /// </summary>
    public class Page : INotifyPropertyChanged
    {
        #region VARIABLE

        /// <summary>
        /// Owning medium, which may be null. When it is null, si is cloned from the window and the
        /// media name is looked up from the serial instead.
        /// </summary>
        public PaperMedium Parent_medium;
        /// <summary>
        /// Main window that supplies the user id, local folders, settings, server info and the
        /// margin table. Most methods dereference it without a null check.
        /// </summary>
        MainWindow window;

        private string _strSerial;
        private string _strName;
        private string _strCategory;
        /// <summary>
        /// Cache path of the full-size original image, built from the serial plus "org.png". A
        /// failed delete switches it to a "_1.png" name.
        /// </summary>
        private string _strLocalOgnPathTemp;
        /// <summary>
        /// Path of the image currently shown for this page. It starts as the skin's Download.png
        /// placeholder, and several methods test for that name to tell whether a real image has
        /// been adopted yet.
        /// </summary>
        private string _strLocalOgnPath;
        /// <summary>
        /// Cache path of the reduced image, whose server file name ends in "p70".
        /// </summary>
        private string _strLocalP70PathTemp;
        /// <summary>
        /// Path of the margin-cropped image. The strLocalOgnPath setter overwrites it each time
        /// that path changes.
        /// </summary>
        private string _strLocalCutPathTemp;
        private bool _IsSelected = false;

        /// <summary>
        /// Page type text from the XML. Two fixed values select shared server images and CRC names.
        /// Any value containing "통판" makes DownloadPageFile, DownloadOgnPageFile and
        /// DownloadPageOgnFile return true without downloading anything.
        /// </summary>
        public string strType;
        public string strLocalPrvPath;
        public string strLocalThmPath;
        /// <summary>
        /// Download URLs built in SetPageFromXml. Each one carries its own GUID in the dummy
        /// parameter, generated when the URL was built.
        /// </summary>
        public string strServerOgnPath;
        public string strServerP70Path;
        public string strServerPrvPath;
        public string strServerThmPath;
        /// <summary>
        /// Set to DateTime.Now whenever the matching file is accepted as valid.
        /// </summary>
        public DateTime timeOgnImageDown;
        public DateTime timeP70ImageDown;
        public DateTime timePrvImageDown;
        public DateTime timeThmImageDown;
        /// <summary>
        /// Public backing field of sizOrgImage, so writing it directly skips the change
        /// notification.
        /// </summary>
        public System.Windows.Size _sizOrgImage;
        /// <summary>
        /// Page size from the XML's Pdf_width and Pdf_height, or 0 by 0 when either value fails to
        /// parse.
        /// </summary>
        public System.Windows.Size sizPdf;

        /// <summary>
        /// Articles placed on this page. AddArticle appends only articles that had no page yet.
        /// </summary>
        ObservableCollection<Article> _colArticle = new ObservableCollection<Article>();
        public string strSequence;
        public int nCurrentArticle = -1;
        public int nIndex = -1;
        /// <summary>
        /// Three-state selection backing field. The setter stores null only while bWait is set;
        /// otherwise null becomes false.
        /// </summary>
        private bool? _bSelected = false;
        private bool _bIsExpanded = true;
        /// <summary>
        /// True only when the XML's Pdf_use reads "Y" in any letter case.
        /// </summary>
        public bool bPdfUse = false;
        public int nLastArticleCount = 0;
        /// <summary>
        /// Server info, either shared with the owning medium or a private clone of the window's
        /// when there is no medium. SetPageFromXml or CheckCRCToServer fill it only when it is
        /// still null.
        /// </summary>
        public ServerInfo si;
        /// <summary>
        /// One-shot flag. When it is true, the next bSelected assignment is stored and announced
        /// without logging or cascading to the articles, and the flag is then cleared.
        /// </summary>
        public bool bWait = false;
        /// <summary>
        /// Re-entry guards. While one is set, DownloadPageFile or DownloadOgnPageFile returns true
        /// at once instead of starting a second download of the same file. The download methods
        /// clear them on every return.
        /// </summary>
        private bool downloading70p;
        private bool downloadingOgn;

        #endregion VARIABLE

        #region PROPERTY

        /// <summary>
        /// Backing delegate of the explicit PropertyChanged event. OnPropertyChanged invokes it
        /// directly.
        /// </summary>
        PropertyChangedEventHandler _propertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged on the calling thread and does nothing when nobody subscribes.
        /// Besides real property names, it is called with "DownloadFileComplete" and
        /// "DownloadFileFailed", which listeners use as download signals.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Assigning a new collection notifies binders. Adding or removing items is announced by
        /// the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<Article> colArticle
        {
            get { return _colArticle; }
            set
            {
                _colArticle = value;
                OnPropertyChanged("colArticle");
            }
        }

        public string strSerial
        {
            get { return _strSerial; }
            set
            {
                _strSerial = value;
                OnPropertyChanged("strSerial");
            }
        }

        public string strName
        {
            get { return _strName; }
            set
            {
                _strName = value;
                OnPropertyChanged("strName");
            }
        }

        public string strCategory
        {
            get { return _strCategory; }
            set
            {
                _strCategory = value;
                OnPropertyChanged("strCategory");
            }
        }

        /// <summary>
        /// Setting this path raises no notification and leaves strLocalCutPathTemp unchanged.
        /// </summary>
        public string strLocalOgnPathTemp
        {
            get { return _strLocalOgnPathTemp; }
            set
            {
                _strLocalOgnPathTemp = value;
            }
        }

        /// <summary>
        /// Besides storing the path, the setter derives strLocalCutPathTemp from it, unless the
        /// path is the Download.png placeholder or already contains both "cut." and "_cut". It
        /// splits on '.', so only the text before the first dot and the text between the first and
        /// second dots are used: "C:\p\X123p70.png" becomes "C:\p\X123p70_cut.png". A value without
        /// a dot makes tempOrg[1] throw, and a null value throws at IndexOf.
        /// </summary>
        public string strLocalOgnPath
        {
            get { return _strLocalOgnPath; }
            set
            {
                _strLocalOgnPath = value;

                if (_strLocalOgnPath.IndexOf("cut.") == -1 || _strLocalOgnPath.IndexOf("_cut") == -1)
                {
                    if (_strLocalOgnPath.IndexOf("Download.png") == -1)
                    {
                        string[] tempOrg = _strLocalOgnPath.Split('.');
                        strLocalCutPathTemp = tempOrg[0] + "_cut." + tempOrg[1];
                    }
                }
                OnPropertyChanged("strLocalOgnPath");
            }
        }

        public string strLocalP70PathTemp
        {
            get { return _strLocalP70PathTemp; }
            set
            {
                _strLocalP70PathTemp = value;
            }
        }

        public string strLocalCutPathTemp
        {
            get { return _strLocalCutPathTemp; }
            set
            {
                _strLocalCutPathTemp = value;
            }
        }

        /// <summary>
        /// With bWait clear, null is turned into false by assigning again through this setter. Any
        /// other value is stored, announced, logged with a code chosen by the medium's headline
        /// mode, and pushed to every non-null article through SetTreeSelect. With bWait set, the
        /// value (null included) is only stored and announced, and bWait is cleared.
        /// </summary>
        public bool? bSelected
        {
            get { return _bSelected; }
            set
            {
                if (!bWait)
                {
                    if (!value.HasValue)
                    {
                        // Recursive assignment. bWait is still false here, so the call takes the
                        // normal path with false and ends the null case.
                        bSelected = false;
                        return;
                    }

                    _bSelected = value;
                    OnPropertyChanged("bSelected");

                    if (Parent_medium != null)
                    {
                        if (Parent_medium.IsHeadlineMode)
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-001-B-0016");
                        }
                        else
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-001-B-0015");
                        }
                    }

                    // The getter is read after the store, so this tests the new value and cascades
                    // it to the articles.
                    if (bSelected == true)
                    {
                        foreach (Article item in colArticle)
                        {
                            if (item != null)
                            {
                                item.SetTreeSelect(true);
                            }
                        }
                    }
                    else if (bSelected == false)
                    {
                        foreach (Article item in colArticle)
                        {
                            if (item != null)
                            {
                                item.SetTreeSelect(false);
                            }
                        }
                    }
                }
                else
                {
                    // Cleared before storing so that only this one assignment bypasses the
                    // cascade.
                    bWait = false;
                    _bSelected = value;
                    OnPropertyChanged("bSelected");
                }
            }
        }

        public bool bIsExpanded
        {
            get { return _bIsExpanded; }
            set
            {
                _bIsExpanded = value;
                OnPropertyChanged("bIsExpanded");
            }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Selects or clears the page without logging and without changing the articles' selection,
        /// by arming bWait for the assignment below.
        /// </summary>
        public void SetSelect(bool? bSelect)
        {
            bWait = true;
            bSelected = bSelect;
        }

        public List<Marker> listPageViewMarker = new List<Marker>();
        /// <summary>
        /// Article serials in the order given by the XML's ArticleSerial/Serial nodes.
        /// SetPageFromXml clears and refills it on every call.
        /// </summary>
        public List<string> listArticleOrder = new List<string>();

        public System.Windows.Size sizOrgImage
        {
            get { return _sizOrgImage; }
            set
            {
                _sizOrgImage = value;
                OnPropertyChanged("sizOrgImage");
            }
        }

        #endregion PROPERTY

        /// <summary>
        /// Keeps both references. A null medium is allowed and moves server info and media-name
        /// lookups to the window.
        /// </summary>
        public Page(MainWindow _window, PaperMedium _medium)
        {
            window = _window;
            Parent_medium = _medium;
        }

        #region XML DATA

        /// <summary>
        /// Parses a Page XML string into this object. It returns false when the XML is not
        /// well-formed or any step throws. Required nodes are read without null checks, so a
        /// missing Serial, Category, Name, Type or Sequence node throws and returns false, possibly
        /// after earlier fields were already set. On success it also builds the server URLs and
        /// local cache paths, and adopts the cached original image when that file exists.
        /// </summary>
        public bool SetPageFromXml(string strPage)
        {
            // Every '&' is escaped before parsing, so the input is expected to contain raw
            // ampersands. Any existing entity such as "&amp;" would be escaped a second time.
            strPage = strPage.Replace("&", "&amp;");

            XmlDocument xmldoc = new XmlDocument();

            try
            {
                xmldoc.LoadXml(strPage);

                XmlElement root = xmldoc.DocumentElement;
                // These are absolute XPath queries, so the root element must be named Page.
                XmlNode Serial = root.SelectSingleNode("/Page/Serial");
                XmlNode Category = root.SelectSingleNode("/Page/Category");
                XmlNode Name = root.SelectSingleNode("/Page/Name");
                XmlNode Type = root.SelectSingleNode("/Page/Type");
                XmlNode Sequence = root.SelectSingleNode("/Page/Sequence");
                XmlNode Pdf_width = root.SelectSingleNode("/Page/Pdf_width");
                XmlNode Pdf_height = root.SelectSingleNode("/Page/Pdf_height");
                XmlNode Pdf_use = root.SelectSingleNode("/Page/Pdf_use");
                XmlNode ArticleSerial = root.SelectSingleNode("/Page/ArticleSerial");

                strSerial = Serial.InnerText;
                strCategory = Category.InnerText;
                strName = Name.InnerText;
                strType = Type.InnerText;
                strSequence = Sequence.InnerText;
                // Size parsing has its own catch, so a bad or missing PDF size falls back to 0 by
                // 0 instead of failing the whole page. double.Parse uses the current culture, so
                // the decimal separator must match it.
                try
                {
                    sizPdf = new System.Windows.Size(double.Parse(Pdf_width.InnerText), double.Parse(Pdf_height.InnerText));
                    sizOrgImage = new System.Windows.Size(sizPdf.Width, sizPdf.Height);
                }
                catch (Exception ex)
                {
                    sizPdf = new System.Windows.Size(0, 0);
                    sizOrgImage = new System.Windows.Size(sizPdf.Width, sizPdf.Height);
                    Trace.WriteLine(ex.Message);
                }

                // A missing Pdf_use node is treated like any value other than "Y".
                if (Pdf_use != null)
                {
                    if (Pdf_use.InnerText.Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        bPdfUse = true;
                    }
                    else
                    {
                        bPdfUse = false;
                    }
                }
                else
                {
                    bPdfUse = false;
                }

                // Clearing first keeps repeated loads from appending duplicate serials.
                listArticleOrder.Clear();
                if (ArticleSerial != null)
                {
                    foreach (XmlNode item in ArticleSerial.SelectNodes("Serial"))
                    {
                        if (item != null)
                        {
                            listArticleOrder.Add(item.InnerText);
                        }
                    }
                }

                // An existing si is kept, so a page loaded again keeps the server info it already
                // had.
                if (si == null)
                {
                    if (Parent_medium != null)
                    {
                        si = Parent_medium.si;
                    }
                    else
                    {
                        si = window.si.Clone();
                    }
                }

                // Only the first 15 characters of the serial name the server file, followed by
                // "org", "p70" or "pre". For example, serial ABCDEFGHIJKLMNOPQRST yields
                // filepath=ABCDEFGHIJKLMNOorg. A serial shorter than 15 characters throws, and the
                // method returns false.
                strServerOgnPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + _strSerial.Substring(0, 15) + "org&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                strServerP70Path = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + _strSerial.Substring(0, 15) + "p70&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                strServerPrvPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + _strSerial.Substring(0, 15) + "pre&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                // These two types replace the per-page file names with fixed shared names, so
                // every page of such a type downloads the same images.
                if (strType == "전면광고")
                {
                    strServerOgnPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=advertisement_org&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                    strServerP70Path = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=advertisement_p70&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                    strServerPrvPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=advertisement_pre&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                }
                else if (strType == "누락지면")
                {
                    strServerOgnPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=absence_org&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                    strServerP70Path = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=absence_p70&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                    strServerPrvPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=absence_pre&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                }

                string appDataPath = window.li.strApplicationDataPath;
                INI searchServerInfo = new INI(appDataPath + Path.DirectorySeparatorChar + "Server.ini", true);
                string strNSearchAddress;

                strNSearchAddress = searchServerInfo.GetString("UserServer", "SEARCH_API_PATH");
                if (strNSearchAddress != null && strNSearchAddress != "")
                {
                    strServerOgnPath = strServerOgnPath.Replace("/nsearch/", strNSearchAddress);
                    strServerP70Path = strServerP70Path.Replace("/nsearch/", strNSearchAddress);
                    strServerPrvPath = strServerPrvPath.Replace("/nsearch/", strNSearchAddress);
                }

                // Cache names use the full serial, unlike the server names, which use only its
                // first 15 characters.
                strLocalOgnPathTemp = window.li.strPagePath + Path.DirectorySeparatorChar + strSerial + "org.png";
                strLocalP70PathTemp = window.li.strPagePath + Path.DirectorySeparatorChar + strSerial + "p70.png";
                // This cut path holds only while the placeholder is shown. Adopting the cached
                // original further down overwrites it, through the strLocalOgnPath setter, with a
                // name derived from the "org.png" path.
                strLocalCutPathTemp = window.li.strPagePath + Path.DirectorySeparatorChar + strSerial + "p70_cut.png";
                // The skin's Download.png placeholder marks the page as having no image yet. The
                // download methods and the strLocalOgnPath setter test for this name.
                strLocalOgnPath = window.li.strSkinPath + Path.DirectorySeparatorChar + "Download.png";
                strLocalPrvPath = window.li.strPagePath + Path.DirectorySeparatorChar + strSerial + "pre.png";

                // A cached original is adopted here without a CRC check. The download methods
                // verify files before accepting them.
                if (File.Exists(strLocalOgnPathTemp))
                {
                    strLocalOgnPath = strLocalOgnPathTemp;
                    timeOgnImageDown = DateTime.Now;
                }
            }

            catch (XmlException e)
            {
                Console.WriteLine("XML Load Error Message : " + e.Message);
                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Load Error Message : " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses an Article XML string for its serial, fetches or creates the shared Article
        /// object through the window, and attaches it to this page only when it has no page yet. It
        /// returns -1 when the XML is not well-formed and 0 in every other handled case, including
        /// an empty serial or an article already owned by a page. Other exceptions, such as a
        /// missing Serial node, propagate to the caller.
        /// </summary>
        public int AddArticle(string strXml)
        {
            strXml = strXml.Replace("&", "&amp;");
            XmlDocument xmldoc = new XmlDocument();
            string articleSerial;
            int nCount = colArticle.Count;

            try
            {
                xmldoc.LoadXml(strXml);

                XmlElement root = xmldoc.DocumentElement;
                XmlNode xmlSerial = root.SelectSingleNode("/Article/Serial");

                articleSerial = xmlSerial.InnerText;

                if (articleSerial.Length == 0)
                {
                    return 0;
                }
            }

            catch (XmlException e)
            {
                Console.WriteLine("XML Load Error Message : " + e.Message);
                return -1;
            }

            Article tempArticle = null;
            // The window fills tempArticle by reference, and the code below dereferences it
            // without a null check.
            window.GetorAddArticlebySerial(articleSerial, ref tempArticle, false);

            // Checking Parent_Page keeps an article that is already on this or another page from
            // being added twice or moved.
            if (tempArticle.Parent_Page == null)
            {
                tempArticle.SetArticleFromXml(strXml);
                if (this.Parent_medium != null)
                {
                    tempArticle.strMediaData = this.Parent_medium.strMediumName;
                }
                else
                {
                    // Without a medium, the media code is the four characters starting at index 8
                    // of the page serial. A code missing from dicCodeMediaName throws
                    // KeyNotFoundException out of this method.
                    string mediacode = strSerial.Substring(8, 4);
                    tempArticle.strMediaData = window.MediaData.dicCodeMediaName[mediacode];
                }

                // Set before adding, so any handler reacting to the collection change already sees
                // the owning page.
                tempArticle.Parent_Page = this;

                colArticle.Add(tempArticle);
            }

            return 0;
        }

        #endregion XML DATA

        #region DOWNLOAD

        /// <summary>
        /// Computes the CRC of a local file (strLocalOgnPath by default) and compares it with the
        /// CRC the server returns for the same serial. It returns 1 on a match, -1 on a mismatch,
        /// and 0 when no local CRC could be computed or the request throws. Callers treat 0 like a
        /// match, so a file is kept whenever verification cannot run.
        /// </summary>
        public int CheckCRCToServer(string strFilePath = "")
        {
            int nRet = 0;
            string strCheckFilenName = strFilePath;
            if (strCheckFilenName == "")
            {
                strCheckFilenName = strLocalOgnPath;
            }

            //서버 crc확인
            string strFileCRC = new Util().GetCRCFromFile(strCheckFilenName);
            string fileNameWithoutEx = Path.GetFileNameWithoutExtension(strCheckFilenName);
            // Removes every "_1", so a file renamed to "..._1.png" after a failed delete is still
            // checked under its server name: "X123p70_1.png" is sent as "X123p70". Any "_1"
            // elsewhere in the name is removed too.
            fileNameWithoutEx = fileNameWithoutEx.Replace("_1", "");

            // Returning here, before si is resolved, means an unreadable file never triggers a
            // request.
            if (strFileCRC == "")
            {
                return nRet;
            }

            if (si == null)
            {
                if (Parent_medium != null)
                {
                    si = Parent_medium.si;
                }
                else
                {
                    si = window.si.Clone();
                }
            }

            string strCRCPostURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperCrc";
            string strParameters = "chk_serial=" + fileNameWithoutEx + "&dummy=" + new Util().MakeGUID();

            // For the two fixed page types, the server CRC of the shared original is requested
            // whatever file was passed in, so a p70 file of such a page is compared against the
            // original's CRC.
            if (strType == "전면광고")
            {
                strParameters = "chk_serial=advertisement_org" + "&dummy=" + new Util().MakeGUID();
            }
            else if (strType == "누락지면")
            {
                strParameters = "chk_serial=absence_org" + "&dummy=" + new Util().MakeGUID();
            }

            string appDataPath = window.li.strApplicationDataPath;
            INI searchServerInfo = new INI(appDataPath + Path.DirectorySeparatorChar + "Server.ini", true);
            string strNSearchAddress;

            strNSearchAddress = searchServerInfo.GetString("UserServer", "SEARCH_API_PATH");
            if (strNSearchAddress != null && strNSearchAddress != "")
            {
                strCRCPostURL = strCRCPostURL.Replace("/nsearch/", strNSearchAddress);
            }

            try
            {
                string strServerCRC = this.si.GetHttpData(strCRCPostURL, strParameters, 1).Trim();

                // The response is trimmed and compared without regard to letter case. An empty or
                // error reply yields -1 because it cannot equal a non-empty file CRC.
                if (strFileCRC.ToUpper() == strServerCRC.ToUpper())
                {
                    nRet = 1;
                }
                else
                {
                    nRet = -1;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return nRet;
        }

        /// <summary>
        /// Downloads the reduced "p70" image and returns whether a verified file is in place. It
        /// returns true without work when a download is already running, when a real image is
        /// already shown, or when strType contains "통판". A cached file over 1000 bytes that the
        /// server accepts, or cannot check, is kept. Otherwise the file is deleted and fetched
        /// again, and the download is rejected if it is under 1000 bytes or its Content-CRC header
        /// is missing or differs. On success this file replaces the Download.png placeholder.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DownloadPageFile()
        {
            // A call made while another is running returns true before the file exists, so true
            // does not mean the file is ready.
            if (downloading70p) { return true; }
            if (strLocalOgnPath.IndexOf("Download.png") == -1)
            {
                return true;
            }

            if (strType.IndexOf("통판") > -1)
            {
                return true;
            }

            WebClientEx wc = new WebClientEx(5000);

            try
            {
                downloading70p = true;
                int nCheckRet;

                //파일이 있는지 서버 crc확인 (다운을 통하여 crc확인을 하지 않는다.)
                if (File.Exists(strLocalP70PathTemp))
                {
                    FileInfo fi = new FileInfo(strLocalP70PathTemp);
                    // Files of 1000 bytes or less are treated as broken and deleted without asking
                    // the server.
                    if (fi.Length > 1000)
                    {
                        nCheckRet = CheckCRCToServer(strLocalP70PathTemp);
                        // 0 means the check could not run, and the file is still accepted.
                        if (nCheckRet == 1 || nCheckRet == 0)
                        {
                            timeP70ImageDown = DateTime.Now;
                            downloading70p = false;
                            return true;
                        }
                        else
                        {
                            try
                            {
                                File.Delete(strLocalP70PathTemp);
                                // A ".gamma" file beside an image is removed together with it
                                // whenever the image is discarded.
                                if (File.Exists(strLocalP70PathTemp + ".gamma"))
                                {
                                    File.Delete(strLocalP70PathTemp + ".gamma");
                                }
                            }
                            catch (Exception e)
                            {
                                // When the old file cannot be deleted, the download is redirected
                                // to a "_1.png" name beside it. CheckCRCToServer strips "_1", so
                                // the renamed file still checks against the right server name.
                                strLocalP70PathTemp = strLocalP70PathTemp.Replace(".png", "_1.png");
                                Trace.WriteLine(e.Message);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Delete(strLocalP70PathTemp);
                            if (File.Exists(strLocalP70PathTemp + ".gamma"))
                            {
                                File.Delete(strLocalP70PathTemp + ".gamma");
                            }
                        }
                        catch (Exception e)
                        {
                            strLocalP70PathTemp = strLocalP70PathTemp.Replace(".png", "_1.png");
                            Trace.WriteLine(e.Message);
                        }
                    }
                }

                // The await resumes on the captured context, so with a UI caller the code below
                // and its property notifications run on the UI thread.
                await wc.DownloadFileTaskAsync(strServerP70Path, strLocalP70PathTemp);

                FileInfo file = new FileInfo(strLocalP70PathTemp);
                // A response under 1000 bytes is deleted and the method returns false.
                if (file.Length < 1000)
                {
                    File.Delete(strLocalP70PathTemp);
                    if (File.Exists(strLocalP70PathTemp + ".gamma"))
                    {
                        File.Delete(strLocalP70PathTemp + ".gamma");
                    }
                    downloading70p = false;
                    return false;
                }
                else
                {
                    string strServerCRC = "";
                    string strFileCRC = "";

                    // GetValues returns null when the header is absent, which leaves the server
                    // CRC empty.
                    string[] headerValues = wc.ResponseHeaders.GetValues("Content-CRC");
                    if (headerValues != null && headerValues.Length > 0)
                    {
                        strServerCRC = headerValues[0];
                    }

                    strFileCRC = new Util().GetCRCFromFile(strLocalP70PathTemp);

                    // Unlike CheckCRCToServer, a missing header fails the download instead of
                    // letting it pass.
                    if (strServerCRC == "" || strFileCRC == "" || strServerCRC.ToUpper() != strFileCRC.ToUpper())
                    {
                        try
                        {
                            File.Delete(strLocalP70PathTemp);
                            if (File.Exists(strLocalP70PathTemp + ".gamma"))
                            {
                                File.Delete(strLocalP70PathTemp + ".gamma");
                            }
                        }
                        catch (Exception e)
                        {
                            strLocalP70PathTemp = strLocalP70PathTemp.Replace(".png", "_1.png");
                            Trace.WriteLine(e.Message);
                        }

                        downloading70p = false;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // An exception that leaves a file on disk still falls through to the success path
                // below, with no CRC verdict.
                if (!File.Exists(strLocalP70PathTemp))
                {
                    downloading70p = false;
                    return false;
                }
            }

            // Only the placeholder is replaced, so a cut or original image already on display is
            // kept. The setter also derives the cut path from this file.
            if (strLocalOgnPath.IndexOf("Download.png") != -1)
            {
                strLocalOgnPath = strLocalP70PathTemp;
            }

            timeP70ImageDown = DateTime.Now;
            downloading70p = false;
            return true;
        }

        /// <summary>
        /// Same steps as DownloadPageFile, but for the full-size original and guarded by
        /// downloadingOgn. It has no early return for an image already on display, so it can run
        /// after the reduced image is shown. In that case the verified file is left at
        /// strLocalOgnPathTemp and the display path is unchanged, because only the placeholder is
        /// ever replaced.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DownloadOgnPageFile()
        {
            if (downloadingOgn) { return true; }
            if (strType.IndexOf("통판") > -1)
            {
                return true;
            }

            WebClientEx wc = new WebClientEx(5000);

            try
            {
                downloadingOgn = true;
                int nCheckRet;

                //파일이 있는지 서버 crc확인 (다운을 통하여 crc확인을 하지 않는다.)
                if (File.Exists(strLocalOgnPathTemp))
                {
                    FileInfo fi = new FileInfo(strLocalOgnPathTemp);
                    if (fi.Length > 1000)
                    {
                        nCheckRet = CheckCRCToServer(strLocalOgnPathTemp);
                        if (nCheckRet == 1 || nCheckRet == 0)
                        {
                            timeOgnImageDown = DateTime.Now;
                            downloadingOgn = false;
                            return true;
                        }
                        else
                        {
                            try
                            {
                                File.Delete(strLocalOgnPathTemp);
                                if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                                {
                                    File.Delete(strLocalOgnPathTemp + ".gamma");
                                }
                            }
                            catch (Exception e)
                            {
                                strLocalOgnPathTemp = strLocalOgnPathTemp.Replace(".png", "_1.png");
                                Trace.WriteLine(e.Message);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Delete(strLocalOgnPathTemp);
                            if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                            {
                                File.Delete(strLocalOgnPathTemp + ".gamma");
                            }
                        }
                        catch (Exception e)
                        {
                            strLocalOgnPathTemp = strLocalOgnPathTemp.Replace(".png", "_1.png");
                            Trace.WriteLine(e.Message);
                        }
                    }
                }

                await wc.DownloadFileTaskAsync(strServerOgnPath, strLocalOgnPathTemp);

                FileInfo file = new FileInfo(strLocalOgnPathTemp);
                if (file.Length < 1000)
                {
                    File.Delete(strLocalOgnPathTemp);
                    if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                    {
                        File.Delete(strLocalOgnPathTemp + ".gamma");
                    }
                    downloadingOgn = false;
                    return false;
                }
                else
                {
                    string strServerCRC = "";
                    string strFileCRC = "";

                    string[] headerValues = wc.ResponseHeaders.GetValues("Content-CRC");
                    if (headerValues != null && headerValues.Length > 0)
                    {
                        strServerCRC = headerValues[0];
                    }

                    strFileCRC = new Util().GetCRCFromFile(strLocalOgnPathTemp);

                    if (strServerCRC == "" || strFileCRC == "" || strServerCRC.ToUpper() != strFileCRC.ToUpper())
                    {
                        try
                        {
                            File.Delete(strLocalOgnPathTemp);
                            if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                            {
                                File.Delete(strLocalOgnPathTemp + ".gamma");
                            }
                        }
                        catch (Exception e)
                        {
                            strLocalOgnPathTemp = strLocalOgnPathTemp.Replace(".png", "_1.png");
                            Trace.WriteLine(e.Message);
                        }

                        downloadingOgn = false;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                if (!File.Exists(strLocalOgnPathTemp))
                {
                    downloadingOgn = false;
                    return false;
                }
            }

            if (strLocalOgnPath.IndexOf("Download.png") != -1)
            {
                strLocalOgnPath = strLocalOgnPathTemp;
            }

            timeOgnImageDown = DateTime.Now;
            downloadingOgn = false;
            return true;
        }

        /// <summary>
        /// Synchronously saves the original page image to a path the caller chooses, without a CRC
        /// check. For "png" the server bytes are written as received; for "jpg" they are decoded
        /// with System.Drawing and re-encoded as JPEG at quality 90. Any other ext, and any
        /// exception, returns false. Pages whose type contains "통판" return true without writing
        /// anything.
        /// </summary>
        public bool DownloadPageOgnFile(string filepath, string ext)
        {
            if (strType.IndexOf("통판") > -1)
            {
                return true;
            }

            WebClientEx wc = new WebClientEx(5000);

            try
            {
                if (ext == "png")
                {
                    wc.DownloadFile(strServerOgnPath, filepath);
                    return true;
                }
                else if (ext == "jpg")
                {
                    using (MemoryStream ms = new MemoryStream(wc.DownloadData(strServerOgnPath)))
                    {
                        System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
                        long ImageQuality = 90;
                        System.Drawing.Imaging.ImageCodecInfo myImageCodecInfo = ImageTools.GetEncoderInfo("image/jpeg");
                        System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ImageQuality);
                        System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        image.Save(filepath, myImageCodecInfo, myEncoderParameters);

                        image.Dispose();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Runs on a worker thread and only checks the cache; the download itself is started in
        /// RunWorkerCompleted. A valid cached original (over 1000 bytes, with a CRC that is
        /// accepted or cannot be checked) becomes the displayed image and ends the work. Otherwise
        /// an invalid original is removed, and, unless the settings prefer the original, a valid
        /// cached p70 becomes the displayed image.
        /// </summary>
        private void _backgroundWorkerDownloadPageStart_DoWork(object sender, DoWorkEventArgs e)
        {
            bool bWorkComplete = false;

            if (File.Exists(strLocalOgnPathTemp))
            {
                FileInfo fi = new FileInfo(strLocalOgnPathTemp);
                if (fi.Length > 1000)
                {
                    int nCheckRet = CheckCRCToServer(strLocalOgnPathTemp);
                    if (nCheckRet == 1 || nCheckRet == 0)
                    {
                        // Setting strLocalOgnPath here raises PropertyChanged on the worker
                        // thread, not on the UI thread.
                        strLocalOgnPath = strLocalOgnPathTemp;
                        timeOgnImageDown = DateTime.Now;
                        bWorkComplete = true;
                        return;
                    }
                    else
                    {
                        try
                        {
                            File.Delete(strLocalOgnPathTemp);
                            if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                            {
                                File.Delete(strLocalOgnPathTemp + ".gamma");
                            }
                        }
                        catch (Exception ex)
                        {
                            strLocalOgnPathTemp = strLocalOgnPathTemp.Replace(".png", "_1.png");
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
                else
                {
                    try
                    {
                        File.Delete(strLocalOgnPathTemp);
                        if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                        {
                            File.Delete(strLocalOgnPathTemp + ".gamma");
                        }
                    }
                    catch (Exception ex)
                    {
                        strLocalOgnPathTemp = strLocalOgnPathTemp.Replace(".png", "_1.png");
                        Trace.WriteLine(ex.Message);
                    }
                }
            }

            // downloading70p is held during this check, so a DownloadPageFile call in the meantime
            // returns at once instead of touching the same file.
            if (File.Exists(strLocalP70PathTemp) && !window.setting.PaperViewUseOgnImageDefault)
            {
                downloading70p = true;
                FileInfo fi = new FileInfo(strLocalP70PathTemp);
                if (fi.Length > 1000)
                {
                    int nCheckRet = CheckCRCToServer(strLocalP70PathTemp);
                    if (nCheckRet == 1 || nCheckRet == 0)
                    {
                        if (!bWorkComplete)
                        {
                            strLocalOgnPath = strLocalP70PathTemp;
                        }
                        timeP70ImageDown = DateTime.Now;
                        downloading70p = false;
                        return;
                    }
                    else
                    {
                        try
                        {
                            File.Delete(strLocalP70PathTemp);
                            if (File.Exists(strLocalP70PathTemp + ".gamma"))
                            {
                                File.Delete(strLocalP70PathTemp + ".gamma");
                            }
                        }
                        catch (Exception ex)
                        {
                            strLocalP70PathTemp = strLocalP70PathTemp.Replace(".png", "_1.png");
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
                else
                {
                    try
                    {
                        File.Delete(strLocalP70PathTemp);
                        if (File.Exists(strLocalP70PathTemp + ".gamma"))
                        {
                            File.Delete(strLocalP70PathTemp + ".gamma");
                        }
                    }
                    catch (Exception ex)
                    {
                        strLocalP70PathTemp = strLocalP70PathTemp.Replace(".png", "_1.png");
                        Trace.WriteLine(ex.Message);
                    }
                }
                downloading70p = false;
            }
        }

        /// <summary>
        /// Runs after DoWork and starts an event-based WebClient download, whose result is handled
        /// in DownloadFileCompleteCallback. The original is requested when a p70 file still exists
        /// (a valid one survives DoWork, and so does one whose delete failed) or when the settings
        /// prefer the original; otherwise the p70 image is requested. The Cancelled and Error
        /// branches do nothing, so a worker that fails starts no download.
        /// </summary>
        private void _backgroundWorkerDownloadPageStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if ((e.Cancelled == true))
            {
            }
            else if (!(e.Error == null))
            {
            }
            else
            {
                if (File.Exists(strLocalP70PathTemp) || window.setting.PaperViewUseOgnImageDefault)
                {
                    System.Net.WebClient webClient = new WebClient();
                    Uri address = new Uri(strServerOgnPath);

                    try
                    {
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadFileCompleteCallback);

                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressCallback);
                        // DownloadFileAsync returns as soon as the transfer starts. A WebException
                        // from starting it is caught and dropped, and later failures arrive in the
                        // callback's e.Error.
                        webClient.DownloadFileAsync(address, strLocalOgnPathTemp);
                    }
                    catch (WebException x)
                    {
                        string strext = x.Message;
                    }
                }
                else
                {
                    System.Net.WebClient webClient = new WebClient();
                    Uri address = new Uri(strServerP70Path);

                    try
                    {
                        // The flag is cleared right after the asynchronous start returns, so it
                        // does not cover the transfer itself.
                        downloading70p = true;
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadFileCompleteCallback);

                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressCallback);
                        webClient.DownloadFileAsync(address, strLocalP70PathTemp);
                    }
                    catch (WebException x)
                    {
                        string strext = x.Message;
                    }
                    downloading70p = false;
                }
            }
        }

        /// <summary>
        /// Entry point of the event-driven download. The worker checks cached files off the UI
        /// thread, then its completion handler requests the missing image. The argument 0 is passed
        /// to RunWorkerAsync, but DoWork does not read it.
        /// </summary>
        public void DownloadPageFileEvent()
        {
            System.ComponentModel.BackgroundWorker backgroundWorkerDownloadPageStart = new System.ComponentModel.BackgroundWorker();

            backgroundWorkerDownloadPageStart.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorkerDownloadPageStart_DoWork);
            backgroundWorkerDownloadPageStart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorkerDownloadPageStart_RunWorkerCompleted);
            backgroundWorkerDownloadPageStart.RunWorkerAsync(0);
        }

        /// <summary>
        /// Crops the page margins away into a "_cut" image when the probed corners are white. The
        /// margins come from window.DicCodeMargin for the four-character media code at serial index
        /// 8; without an entry it returns false before touching any file. It prefers the cached
        /// original and falls back to the p70 file, each only when over 1000 bytes, then writes the
        /// crop and an Info file with the margins and returns true. Corners that are not white, or
        /// any exception, return false.
        /// </summary>
        public bool PageFileCutSetting(bool bFirst = true)
        {
            string filepath = "";
            string mediacode = this.strSerial.Substring(8, 4);
            float gamma = window.setting.GetPaperGamma(mediacode);
            if (!window.DicCodeMargin.ContainsKey(mediacode))
            {
                return false;
            }

            // If the original exists but is 1000 bytes or less, the p70 file is not tried.
            // filepath stays empty, new Uri("") throws, and the method returns false.
            if (File.Exists(this.strLocalOgnPathTemp))
            {
                FileInfo fi = new FileInfo(strLocalOgnPathTemp);
                if (fi.Length > 1000)
                {
                    filepath = this.strLocalOgnPathTemp;
                }
            }
            else if (File.Exists(this.strLocalP70PathTemp))
            {
                FileInfo fi = new FileInfo(strLocalP70PathTemp);
                if (fi.Length > 1000)
                {
                    filepath = this.strLocalP70PathTemp;
                }
            }

            try
            {
                BitmapImage bitmap = ImageTools.BitmapImageFromUri(new Uri(filepath));
                System.Drawing.Bitmap bitmap2 = ImageTools.BitmapImage2Bitmap(bitmap);
                // Gamma affects only the corner test below; the crop is cut from the unadjusted
                // bitmap.
                System.Drawing.Bitmap bitmapGamma = ImageTools.AdjustGamma(bitmap2, gamma, 1.0F);

                int[] tempMargin = window.DicCodeMargin[mediacode];
                int marginLeft = tempMargin[0];
                int marginTop = tempMargin[1];
                int marginRight = tempMargin[2];
                int marginBottom = tempMargin[3];

                // Table values are used as they are for the p70 file. For the original they are
                // scaled by 3000/2100, about 1.4286, and rounded by Convert.ToInt32 (half to
                // even): margins 42, 30, 40, 50 become 60, 43, 57, 71.
                if (filepath.IndexOf("org") != -1)
                {
                    double widthPro = (double)3000 / (double)2100;

                    marginLeft = Convert.ToInt32(marginLeft * widthPro);
                    marginTop = Convert.ToInt32(marginTop * widthPro);
                    marginRight = Convert.ToInt32(marginRight * widthPro);
                    marginBottom = Convert.ToInt32(marginBottom * widthPro);
                }

                // The right and bottom margins are widths measured from the image edges, as the
                // crop rectangle below subtracts them. Both uses read the same numbers from the
                // table.
                System.Drawing.Color TopLeft = bitmapGamma.GetPixel(marginLeft, marginTop);
                System.Drawing.Color TopRight = bitmapGamma.GetPixel(bitmapGamma.Width - marginRight - 1, marginTop);
                System.Drawing.Color BottomLeft = bitmapGamma.GetPixel(marginLeft, bitmapGamma.Height - marginBottom - 1);
                System.Drawing.Color BottomRight = bitmapGamma.GetPixel(bitmapGamma.Width - marginRight - 1, bitmapGamma.Height - marginBottom - 1);

                // All four probes must be exactly opaque white, ARGB 255,255,255,255, after the
                // gamma adjustment. A single off-white corner skips the crop and returns false.
                if (TopLeft.ToArgb() == System.Drawing.Color.FromArgb(255, 255, 255).ToArgb() &&
                    TopRight.ToArgb() == System.Drawing.Color.FromArgb(255, 255, 255).ToArgb() &&
                    BottomLeft.ToArgb() == System.Drawing.Color.FromArgb(255, 255, 255).ToArgb() &&
                    BottomRight.ToArgb() == System.Drawing.Color.FromArgb(255, 255, 255).ToArgb())
                {
                    // The rectangle starts at the left and top margins and shrinks by both margins
                    // on each axis. A 2100 by 3000 image with margins 42, 30, 40, 50 gives x 42, y
                    // 30, width 2018 and height 2920.
                    System.Windows.Media.Imaging.CroppedBitmap cb = new CroppedBitmap(bitmap,
                        new System.Windows.Int32Rect(
                            marginLeft,
                            marginTop,
                            bitmap.PixelWidth - marginRight - marginLeft,
                            bitmap.PixelHeight - marginBottom - marginTop));

                    // The crop is written next to its source with "_cut" before ".png", through a
                    // JPEG encoder, and an existing cut file is overwritten.
                    filepath = filepath.Replace(".png", "_cut.png");
                    using (var filestream = new FileStream(filepath, FileMode.Create))
                    {
                        BitmapEncoder encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(cb));
                        encoder.Save(filestream);
                    }

                    // The Info folder sits beside the cut file, and its path is joined with a
                    // literal backslash.
                    string infoFilePath = System.IO.Path.GetDirectoryName(filepath) + "\\Info";
                    DirectoryInfo di = new DirectoryInfo(infoFilePath);


                    // 경로에 폴더가 존재하는지 체크
                    if (di.Exists == false)
                    {
                        // 폴더가 없다면 폴더 생성
                        di.Create();
                    }

                    // The Info file is named after the cut file without ".png". It holds the
                    // margins actually used, separated by '|', such as "60|43|57|71" for a scaled
                    // original.
                    using (StreamWriter f = new StreamWriter(new FileStream(infoFilePath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(filepath).Replace(".png", ""), FileMode.Create)))
                    {
                        StringBuilder data = new StringBuilder();
                        data.Append(marginLeft);
                        data.Append("|");
                        data.Append(marginTop);
                        data.Append("|");
                        data.Append(marginRight);
                        data.Append("|");
                        data.Append(marginBottom);

                        f.Write(data.ToString());
                    }

                    // strLocalCutPathTemp follows the displayed path, so after a p70 download it
                    // names "...p70_cut.png", the file just written. The existence check keeps the
                    // display from switching to a cut file that was never made.
                    // DownloadFileComplete is raised again here for the cropped image.
                    if (bFirst)
                    {
                        if (File.Exists(strLocalCutPathTemp))
                        {
                            strLocalOgnPath = strLocalCutPathTemp;
                            OnPropertyChanged("DownloadFileComplete");
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Worker step that checks the cached original against the server CRC. The result stays 0
        /// when the file is 1000 bytes or less, and a missing file makes FileInfo.Length throw.
        /// </summary>
        private void _backgroundWorkerAfterDownloadPage_DoWork(object sender, DoWorkEventArgs e)
        {
            int nCheckRet = 0;

            FileInfo fi = new FileInfo(strLocalOgnPathTemp);
            if (fi.Length > 1000)
            {
                nCheckRet = CheckCRCToServer(strLocalOgnPathTemp);
            }

            e.Result = nCheckRet;
        }

        /// <summary>
        /// Deletes the original and raises DownloadFileFailed only on a definite mismatch (-1).
        /// Both 0 and 1 adopt the file as the displayed image and raise DownloadFileComplete.
        /// </summary>
        private void _backgroundWorkerAfterDownloadPage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            int nResult = (int)e.Result;
            if (nResult == -1)
            {
                try
                {
                    File.Delete(strLocalOgnPathTemp);
                    if (File.Exists(strLocalOgnPathTemp + ".gamma"))
                    {
                        File.Delete(strLocalOgnPathTemp + ".gamma");
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                OnPropertyChanged("DownloadFileFailed");
                return;
            }
            else
            {
                strLocalOgnPath = strLocalOgnPathTemp;
                timeOgnImageDown = DateTime.Now;
                OnPropertyChanged("DownloadFileComplete");
            }
        }

        /// <summary>
        /// Finishes a WebClient download started by the background worker. The response's
        /// Content-Size-Type header, "org" or "p70", tells which cache file was written, and its
        /// Content-CRC must equal the file's CRC exactly, letter case included, before the file is
        /// displayed. A transfer error or a missing Content-CRC header returns without any event;
        /// every other failure deletes the cache files involved and raises DownloadFileFailed.
        /// </summary>
        public void DownloadFileCompleteCallback(object sender, AsyncCompletedEventArgs e)
        {
            if (!(e.Error == null))
            {
                return;
            }
            else
            {
                string strServerCRC = "";
                string strFileCRC = "";
                // This local shadows the strType field, so the page type is not consulted here.
                string strType = "";

                // Code to manipulate file once the async download is complete.
                try
                {
                    if (sender is System.Net.WebClient)
                    {
                        WebClient res = sender as WebClient;

                        string[] headerValues = res.ResponseHeaders.GetValues("Content-CRC");

                        if (headerValues == null)
                        {
                            return;
                        }
                        else if (headerValues.Length > 0)
                        {
                            strServerCRC = headerValues[0];
                        }

                        // A missing Content-Size-Type header leaves headerValues2 null. The
                        // resulting exception is caught below and ends in deleting both cache
                        // files.
                        string[] headerValues2 = res.ResponseHeaders.GetValues("Content-Size-Type");

                        if (headerValues2.Length > 0)
                        {
                            strType = headerValues2[0];
                        }

                        // A type other than "org" or "p70" falls out of this chain and reaches the
                        // shared cleanup after the catch.
                        if (strType == "org")
                        {
                            strFileCRC = new Util().GetCRCFromFile(this.strLocalOgnPathTemp);

                            if (strServerCRC == strFileCRC)
                            {
                                this.strLocalOgnPath = this.strLocalOgnPathTemp;
                                this.timeOgnImageDown = DateTime.Now;
                                OnPropertyChanged("DownloadFileComplete");
                                return;
                            }
                            else
                            {
                                try
                                {
                                    File.Delete(this.strLocalOgnPathTemp);
                                    if (File.Exists(this.strLocalOgnPathTemp + ".gamma"))
                                    {
                                        File.Delete(this.strLocalOgnPathTemp + ".gamma");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                                OnPropertyChanged("DownloadFileFailed");
                                return;
                            }
                        }
                        else if (strType == "p70")
                        {
                            strFileCRC = new Util().GetCRCFromFile(this.strLocalP70PathTemp);

                            if (strServerCRC == strFileCRC)
                            {
                                this.strLocalOgnPath = this.strLocalP70PathTemp;
                                this.timeP70ImageDown = DateTime.Now;
                                OnPropertyChanged("DownloadFileComplete");

                                // When margins are known for the media code, the page is cropped
                                // at once. The window rebuilds its highlight markers only when a
                                // cut file was made.
                                if (window.DicCodeMargin.ContainsKey(this.strSerial.Substring(8, 4)))
                                {
                                    if (this.PageFileCutSetting(true))
                                    {
                                        window.MakeHighlightMakerOnPaperView();
                                    }
                                }
                                return;
                            }
                            else
                            {
                                try
                                {
                                    File.Delete(this.strLocalP70PathTemp);
                                    if (File.Exists(this.strLocalP70PathTemp + ".gamma"))
                                    {
                                        File.Delete(this.strLocalP70PathTemp + ".gamma");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                                OnPropertyChanged("DownloadFileFailed");
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A sender that is not a WebClient cannot be matched to a file, so both
                        // cache files are removed.
                        try
                        {
                            File.Delete(this.strLocalOgnPathTemp);
                            File.Delete(this.strLocalP70PathTemp);
                            if (File.Exists(this.strLocalOgnPathTemp + ".gamma"))
                            {
                                File.Delete(this.strLocalOgnPathTemp + ".gamma");
                            }
                            if (File.Exists(this.strLocalP70PathTemp + ".gamma"))
                            {
                                File.Delete(this.strLocalP70PathTemp + ".gamma");
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                        OnPropertyChanged("DownloadFileFailed");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                // Reached after an exception or an unrecognised type. Both cache files and their
                // .gamma companions are deleted, and File.Delete does not throw for an absent
                // file, so one missing file does not stop the rest.
                try
                {
                    File.Delete(this.strLocalOgnPathTemp);
                    File.Delete(this.strLocalP70PathTemp);
                    if (File.Exists(this.strLocalOgnPathTemp + ".gamma"))
                    {
                        File.Delete(this.strLocalOgnPathTemp + ".gamma");
                    }
                    if (File.Exists(this.strLocalP70PathTemp + ".gamma"))
                    {
                        File.Delete(this.strLocalP70PathTemp + ".gamma");
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                OnPropertyChanged("DownloadFileFailed");
                return;
            }
        }

        /// <summary>
        /// Subscribed by the worker's completion handler; progress reports have no effect.
        /// </summary>
        public static void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        public bool ReMake70PImageFile()
        {
            return false;
        }


        #endregion DOWNLOAD
    }
}
