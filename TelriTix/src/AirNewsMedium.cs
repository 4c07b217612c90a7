/*
 * Loads one broadcaster's article list for a date and keeps it bindable for the UI.
 * DownLoadMediumData and DownLoadMediumDataNoThread build the same encrypted query and fetch the
 * reply through the shared ServerInfo si, one awaiting and one blocking. Both hand the text to
 * SetMediumFromString. That parser resets the article list and program filter, fills the licence
 * counts, and builds an Article per item or reuses one from window.CurAirNewsDownData by serial.
 * It then sets dttmPubDate. si must be assigned before any download, and the navigation helpers
 * walk colArticle in its parsed order.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// One broadcaster's news items for a day, with the download licence counts taken from the same
    /// reply.
    /// </summary>
    public class AirNewsMedium : INotifyPropertyChanged
    {
        /// <summary>
        /// Program filter list, which SetMediumFromString rebuilds starting with "전체". It holds no
        /// duplicates or empty names.
        /// </summary>
        public ObservableCollection<string> colAirNewsProgram = new ObservableCollection<string>();

        /// <summary>
        /// Supplies the user id, the logo folder, media names and the current download data. It is
        /// dereferenced without a null check, so the constructor argument must not be null.
        /// </summary>
        MainWindow window;

        public AirNewsMedium(MainWindow _window)
        {
            window = _window;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the names passed by the setters are raised, so no event is sent for
        /// strDownloadLicenseCount or strDownloadedCount when the counts behind them change.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private ObservableCollection<Article> _colArticle = new ObservableCollection<Article>();
        public ObservableCollection<Article> colArticle
        {
            get
            {
                return _colArticle;
            }
            set
            {
                _colArticle = value;
                // Replacing the collection notifies bindings. Clear and Add calls made in
                // SetMediumFromString rely on the collection's own change events instead.
                OnPropertyChanged("colArticle");
            }
        }


        /// <summary>
        /// Re-raises the change for colArticle without replacing it, so bindings re-read the same
        /// collection instance.
        /// </summary>
        public void ArticleListRefresh()
        {
            OnPropertyChanged("colArticle");
        }


        /// <summary>
        /// Matching uses string.Equals, which is ordinal and case-sensitive, so "News" and "news"
        /// would both be listed. Each add scans the whole list.
        /// </summary>
        private void AddAirNewsProgram(string s)
        {
            if (s == null)
                return;
            if (s.Equals(""))
                return;

            foreach (string p in colAirNewsProgram)
            {
                if (p.Equals(s))
                    return;
            }

            colAirNewsProgram.Add(s);
        }

        private string _strMediumName;

        public string strMediumName
        {
            get
            {
                return _strMediumName;
            }
            set
            {
                _strMediumName = value;
                OnPropertyChanged("strMediumName");
            }
        }


        private string _strAirNewsMediumLogoPath = "";

        public string strAirNewsMediumLogoPath
        {
            get
            {
                return _strAirNewsMediumLogoPath;
            }
            set
            {
                _strAirNewsMediumLogoPath = value;
                OnPropertyChanged("strAirNewsMediumLogoPath");
            }
        }

        public string strMediumCode;
        public string strMediumKind;

        /// <summary>
        /// Set from the date argument at the end of a parse that did not throw. A failed parse
        /// keeps the previous value.
        /// </summary>
        public DateTime dttmPubDate;

        private int _nDownloadLicenseCount;
        public int nDownloadLicenseCount
        {
            get
            {
                return _nDownloadLicenseCount;
            }
            set
            {
                _nDownloadLicenseCount = value;
                OnPropertyChanged("nDownloadLicenseCount");
            }
        }

        private int _nDownloadLicenseExCount;
        public int nDownloadLicenseExCount
        {
            get
            {
                return _nDownloadLicenseExCount;
            }
            set
            {
                _nDownloadLicenseExCount = value;
                OnPropertyChanged("nDownloadLicenseExCount");
            }
        }

        private int _nDownloadedCount;
        public int nDownloadedCount
        {
            get
            {
                return _nDownloadedCount;
            }
            set
            {
                _nDownloadedCount = value;
                OnPropertyChanged("nDownloadedCount");
            }
        }

        /// <summary>
        /// The displayed licence total is the default count plus the added count, e.g. 10 and 5
        /// give "15".
        /// </summary>
        public string strDownloadLicenseCount {
            get
            {
                return (nDownloadLicenseCount + nDownloadLicenseExCount).ToString();
            }
        }

        public string strDownloadedCount
        {
            get
            {
                return nDownloadedCount.ToString();
            }
        }

        /// <summary>
        /// Download is allowed while the downloaded count is below the total licences, e.g. 15
        /// licences and 15 downloaded gives false.
        /// </summary>
        public bool CheckDownloadable()
        {
            if (nDownloadLicenseCount + nDownloadLicenseExCount > nDownloadedCount)
                return true;
            return false;
        }

        /// <summary>
        /// Holds the trimmed raw reply of the last parse. It is set even when the XML later fails
        /// to load.
        /// </summary>
        public string strXMLStringData = "";

        public ServerInfo si;

        /// <summary>
        /// The query is encrypted together with the user id. An empty result from the encryption
        /// means it failed, and the load stops without any request.
        /// </summary>
        public async Task<bool> DownLoadMediumData(string code, string date)
        {
            // Without server info no request is made and the caller gets false.
            if (si == null)
                return false;


            // The same user id is both the encryption input and the plain smId parameter sent
            // alongside the encrypted query.
            string smid = window.ui.strID;
            Util enc = new Util();

            // Code and date are inserted unescaped, e.g. code "ab00" and date "20240105" give
            // "mode=artList&mdOid=ab00&date=20240105".
            string strAPIParams = "mode=artList&mdOid=" + code + "&date=" + date;
            string encapiparam = enc.AirNewsAPIParamEncrypt(strAPIParams, smid);
            if (encapiparam == "")
                return false;

            string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/broad/broadInfo";

            // The dummy GUID makes each request string distinct.
            string strParam = "smId=" + smid + "&ev2=" + encapiparam + "&dummy=" + enc.MakeGUID();

            string strDataTemp = await si.GetHttpDataAsync(strURL, strParam, 1, false, 0);
            // The result is whatever SetMediumFromString returns, so once a reply reaches the
            // parser the method reports true.
            return SetMediumFromString(strDataTemp, code, date);
        }

        /// <summary>
        /// Blocking twin of DownLoadMediumData that runs on the caller's thread. Any change to the
        /// query or URL has to be made in both methods.
        /// </summary>
        public bool DownLoadMediumDataNoThread(string code, string date)
        {
            if (si == null)
                return false;


            string smid = window.ui.strID;
            Util enc = new Util();

            string strAPIParams = "mode=artList&mdOid=" + code + "&date=" + date;
            string encapiparam = enc.AirNewsAPIParamEncrypt(strAPIParams, smid);
            if (encapiparam == "")
                return false;

            string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/broad/broadInfo";

            string strParam = "smId=" + smid + "&ev2=" + encapiparam + "&dummy=" + enc.MakeGUID();

            string strDataTemp = si.GetHttpData(strURL, strParam, 1, false, 0);
            return SetMediumFromString(strDataTemp, code, date);
        }

        public bool SetMediumFromString(string strData, string code, string date)
        {

            // Results are reset before parsing, so a malformed reply leaves an empty list and the
            // count values from earlier. It still returns true.
            strXMLStringData = strData.Trim();
            colArticle.Clear();

            // Rebuilding starts with "전체". AddAirNewsProgram only appends, so that entry stays at
            // index 0 and program names follow in first-seen order.
            colAirNewsProgram.Clear();
            AddAirNewsProgram("전체");

            // The logo is looked up as the code plus ".png" in the logo folder, e.g. code "ab00"
            // gives "ab00.png". When the file is absent, the path from the previous medium is
            // kept.
            string strPath = window.li.strLogoPath + Path.DirectorySeparatorChar + code + ".png";
            if (File.Exists(strPath) == true)
                strAirNewsMediumLogoPath = strPath;

            try
            {
                XmlDocument doc = new XmlDocument();
                // A malformed reply throws XmlException here, which the outer catch handles. A
                // non-numeric count makes int.Parse throw FormatException, which that catch does
                // not handle.
                doc.LoadXml(strXMLStringData);
                XmlElement root = doc.DocumentElement;

                XmlNode CntDefaultNode = doc.SelectSingleNode(@"/response/default_count");
                XmlNode CntAddNode = doc.SelectSingleNode(@"/response/add_count");
                XmlNode CntDownNode = doc.SelectSingleNode(@"/response/down_count");

                // Counts are updated only when the node is present, so missing nodes keep the
                // previous medium's values.
                if (CntDefaultNode != null)
                    nDownloadLicenseCount = int.Parse(CntDefaultNode.InnerText);

                if (CntAddNode != null)
                    nDownloadLicenseExCount = int.Parse(CntAddNode.InnerText);

                if (CntDownNode != null)
                    nDownloadedCount = int.Parse(CntDownNode.InnerText);

                // The XPath needs these exact element names. A reply with no items leaves
                // colArticle empty while any count nodes are still applied.
                XmlNodeList Articles = doc.SelectNodes("/response/ArticleList/Article");


                foreach (XmlNode xmlArticle in Articles)
                {
                    // Errors are caught per item, so a bad item, such as a short NEWS_DATE, is
                    // skipped without losing the rest.
                    try
                    {
                        if (xmlArticle == null)
                            continue;

                        // The name is looked up once per item with the same code, so every article
                        // of this medium gets the same name.
                        string strMediaName = window.MediaData.GetAirNewsMediaNameByCode(code);

                        Article article = new Article(si, window, ArticleMode.AirNewsArticle, date, strMediaName);
                        article.strOnlineArticleMediaCode = code;

                        foreach (XmlNode childnode in xmlArticle.ChildNodes)
                        {
                            // Child names match case-sensitively, and unknown children are
                            // ignored. A repeated child overwrites the value set by an earlier
                            // one.
                            switch (childnode.Name)
                            {
                                case "NEWS_SRC":
                                    // airnews thumbnail img data
                                    article.strAirNewsImageUrl = childnode.InnerText;
                                    break;
                                case "CATEGORIS":
                                    article.strCategory = childnode.InnerText;
                                    break;
                                case "NEWS_REPORT":
                                    article.strReporter = childnode.InnerText;
                                    break;
                                case "downloaded":
                                    // Only the exact text "true" marks the article as downloaded.
                                    // Any other value leaves the Article's default in place.
                                    if (childnode.InnerText == "true")
                                    {
                                        article.bDownloaded = true;
                                    }
                                    break;
                                case "NEWS_CONTENT":
                                    // Entities are HTML-decoded first, then convertXmlEscapeChars
                                    // runs on the decoded text, and the same order is used for the
                                    // title.
                                    string cont = WebUtility.HtmlDecode(childnode.InnerText).Trim();

                                    cont = new Util().convertXmlEscapeChars(cont);

                                    // All lowercase "<br" forms are upper-cased first, so every
                                    // variant matches one of the three BR line-break replacements.
                                    cont = cont.Replace("<br", "<BR");
                                    cont = cont.Replace("<BR>", "\r\n");
                                    cont = cont.Replace("<BR/>", "\r\n");
                                    cont = cont.Replace("<BR />", "\r\n");
                                    cont = StringUtil.StringTrimEx(cont);

                                    // 원본 컨텐츠 내용
                                    article.strOnlineArticleContents = cont;
                                    // /n 제거한 컨텐츠 내용
                                    article.strContents = article.strOnlineArticleContents.Replace("\n", " ");
                                    // Newlines become spaces before carriage returns are dropped,
                                    // so a CRLF pair collapses to one space, e.g. "a\r\nb" gives
                                    // "a b".
                                    article.strContents = article.strContents.Replace("\r", "");

                                    break;
                                case "Vod_url":
                                    // airnews MP4 file url
                                    article.strAirNewsMP4Url = childnode.InnerText;
                                    break;
                                case "Image_url":
                                    // airnews Cut img data
                                    article.strAirNewsCutImageURL = childnode.InnerText;
                                    break;
                                case "NEWS_ID":
                                    // airnews id val
                                    article.strAirNewsID = childnode.InnerText;
                                    break;
                                case "NEWS_NO":
                                    // airnews No val
                                    article.strSerial = childnode.InnerText;
                                    break;
                                case "NEWS_MAINTITLE":
                                    string title = WebUtility.HtmlDecode(childnode.InnerText).Trim();
                                    article.strTitle = new Util().convertXmlEscapeChars(title);
                                    break;
                                case "NEWS_URL":
                                    article.strOnlineArticleURL = childnode.InnerText;
                                    break;
                                case "NEWS_SITE":
                                    article.strAirNewsProgram = childnode.InnerText;
                                    // Each article's program name is added to the filter list as
                                    // it is read, so the filter covers only programs present in
                                    // this reply.
                                    AddAirNewsProgram(article.strAirNewsProgram);
                                    break;
                                case "NEWS_DATE":
                                    string ondate = childnode.InnerText;
                                    article.strOnlineArticleDateTime = ondate;
                                    // NEWS_DATE starts with yyyyMMddHHmm, e.g. "202401051830"
                                    // gives strMediaDate "2024-01-05". The formatted value in
                                    // ondate is then unused.
                                    article.strMediaDate = ondate.Substring(0, 4) + "-" + ondate.Substring(4, 2) + "-" + ondate.Substring(6, 2);
                                    ondate = ondate.Substring(0, 4) + "-" + ondate.Substring(4, 2) + "-" + ondate.Substring(6, 2)
                                            + " " + ondate.Substring(8, 2) + ":" + ondate.Substring(10, 2);

                                    break;
                            }
                        }

                        Article _ar = null;

                        // An article already present in the current download data is reused by
                        // serial, so its existing state stays instead of a new instance replacing
                        // it.
                        if (window.CurAirNewsDownData != null)
                        {
                            // The match is by exact serial only. An item without NEWS_NO has a
                            // serial that matches any existing article whose serial is equally
                            // unset.
                            foreach(Article a in window.CurAirNewsDownData.colArticle)
                            {
                                if (article.strSerial == a.strSerial)
                                {
                                    _ar = a;
                                    break;
                                }

                                if (_ar != null)
                                    break;
                            }
                        }

                        if (_ar == null)
                        {
                            // HTML data is built only for new articles. Reused ones keep whatever
                            // they already hold.
                            article.AirNewsArticleMakeHtmlData();
                            // bCanDownload depends only on whether any licences exist, not on how
                            // many are left.
                            if (nDownloadLicenseCount + nDownloadLicenseExCount > 0)
                                article.bCanDownload = true;

                            // Items are appended in reply order, which is the order GetNextArticle
                            // and GetPrevArticle walk.
                            colArticle.Add(article);
                        }
                        else
                        {
                            article = null;
                            // The reused instance is added here, so the same Article object sits
                            // both in this list and in the current download data, and edits
                            // through one are seen in the other.
                            colArticle.Add(_ar);
                        }
                    }
                    catch (Exception e)
                    {
                        // The item is dropped because Add comes after every step that can throw,
                        // and the loop moves on to the next item.
                        Trace.WriteLine(e.Message);
                    }
                }

                CultureInfo enUS = CultureInfo.InvariantCulture;
                // Runs only after all items are parsed. A date not in yyyyMMdd form throws
                // FormatException here, which the XmlException catch does not handle, with
                // colArticle already filled.
                dttmPubDate = DateTime.ParseExact(date, "yyyyMMdd", enUS);
            }
            catch (XmlException e)
            {
                Trace.WriteLine(e.Message);
            }
            // True is returned whenever no unhandled exception occurs, even after an XML failure
            // that left the list empty.
            return true;
        }


        /// <summary>
        /// Returns the first article whose serial matches exactly, or null when none does.
        /// </summary>
        public Article GetArticleBySerial(string strSerial)
        {
            int idx = 0;
            foreach (Article ar in colArticle)
            {
                idx++;
                if (ar.strSerial.Equals(strSerial))
                {
                    return ar;
                }
            }
            return null;
        }

        // 다음 기사
        public Article GetNextArticle(Article _ar)
        {
            // bFound is set on the first item equal to _ar, and the item after it is returned. The
            // last item, or an _ar not in the list, gives null.
            bool bFound = false;
            foreach (Article ar in colArticle)
            {
                if (bFound && ar != null)
                {
                    return ar;
                }
                if (ar.Equals(_ar))
                    bFound = true;
            }
            return null;
        }

        // 이전 기사
        public Article GetPrevArticle(Article _ar)
        {
            // target trails one item behind the loop, so the item just before _ar is returned.
            // When _ar is first, target is still null and the loop goes on, so the first item or
            // an absent _ar gives null.
            Article target = null;
            foreach (Article ar in colArticle)
            {
                if (ar.Equals(_ar) && target != null)
                {
                    return target;
                }

                target = ar;

            }
            return null;
        }
    }
}
