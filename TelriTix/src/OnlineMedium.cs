/*
 * Fetches one online outlet's article list for a given day and holds it for binding.
 * DownLoadMediumDataNoThread first fills in the code, name and logo path from the main window's
 * data. It then encrypts the request parameters with the user ID, sends them through the
 * ServerInfo in si, and rebuilds colArticle from each Article node of the XML reply. Name, logo
 * path and colArticle raise PropertyChanged only when the property itself is assigned.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// One online outlet's articles for a day, asked from SEARCH_API_SERVER/online/onlineInfo in
    /// the same way AirNewsMedium asks broadInfo. The reply lists /response/ArticleList/Article
    /// with the same fields an online article's own view data uses.
    /// </summary>
    public class OnlineMedium : INotifyPropertyChanged
    {
        MainWindow window;

        /// <summary>
        /// Must be assigned before DownLoadMediumDataNoThread, which otherwise returns false right
        /// after setting the name and logo.
        /// </summary>
        public ServerInfo si;

        public string strMediumCode = "";
        public DateTime dttmPubDate;

        public OnlineMedium(MainWindow _window)
        {
            window = _window;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// The download clears and refills this same instance rather than assigning a new one, so
        /// binders see CollectionChanged events, not PropertyChanged.
        /// </summary>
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
                OnPropertyChanged("colArticle");
            }
        }

        private string _strMediumName = "";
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

        private string _strOnlineMediumLogoPath = "";
        /// <summary>
        /// Only assigned when the logo file exists, so a missing logo leaves the previous path in
        /// place.
        /// </summary>
        public string strOnlineMediumLogoPath
        {
            get
            {
                return _strOnlineMediumLogoPath;
            }
            set
            {
                _strOnlineMediumLogoPath = value;
                OnPropertyChanged("strOnlineMediumLogoPath");
            }
        }

        /// <summary>
        /// Name and logo are set before the request, so they can be shown even when the download
        /// fails. Returns false when no request could be made or the reply cannot be read.
        /// </summary>
        public bool DownLoadMediumDataNoThread(string code, string date)
        {
            strMediumCode = code;
            strMediumName = window.MediaData.GetOnlineMediaNameByCode(code);

            string strPath = window.li.strLogoPath + Path.DirectorySeparatorChar + code + ".png";
            if (File.Exists(strPath) == true)
                strOnlineMediumLogoPath = strPath;

            if (si == null)
                return false;

            string smid = window.ui.strID;
            Util enc = new Util();

            string strAPIParams = "mode=artList&mdOid=" + code + "&date=" + date;
            string encapiparam = enc.AirNewsAPIParamEncrypt(strAPIParams, smid);
            // An empty encryption result means no request can be built.
            if (encapiparam == "")
                return false;

            string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/online/onlineInfo";
            string strParam = "smId=" + smid + "&ev2=" + encapiparam + "&dummy=" + enc.MakeGUID();

            string strDataTemp = si.GetHttpData(strURL, strParam, 1, false, 0);
            if (strDataTemp == null || strDataTemp.Trim() == "")
                return false;

            // The old list is cleared only once a non-empty reply has arrived; every earlier false
            // return keeps the previous articles.
            colArticle.Clear();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, parsing never fetches external entities or DTDs.
                doc.XmlResolver = null;
                doc.LoadXml(strDataTemp.Trim());

                foreach (XmlNode xmlArticle in doc.SelectNodes("/response/ArticleList/Article"))
                {
                    // A bad item is skipped without losing the rest.
                    try
                    {
                        Article article = new Article(si, window, ArticleMode.OnlineArticle, date, strMediumName);
                        article.strOnlineArticleMediaCode = code;
                        // Each node is wrapped in its own response root, so SetMediumFromString
                        // reads a document that holds a single article.
                        article.SetMediumFromString("<response>" + xmlArticle.OuterXml + "</response>");
                        // The view (colOnlineArticleViewContents) and the article HTML come from the text.
                        article.OnlineArticleMakeHtmlData();
                        colArticle.Add(article);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }

                // date must be yyyyMMdd. The publication date is set only after the reply parses;
                // an XmlException leaves the previous value and an emptied list.
                dttmPubDate = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            catch (XmlException e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }
            return true;
        }
    }
}
