/*
 * Loads the pages and articles of one publication issue into colPage for data binding. The
 * download methods build a request from a yyyyMMdd date and a paper code, fetch text through si,
 * and pass it to one of two parsers. SetMediumFromString reads a feed with one XML element per
 * line: PageInfo lines create Page objects, and later Page and Article lines fill them in by
 * serial. SetHeadlineMediumFromString reads one XML document and builds pages from the articles it
 * lists. Both parsers clear colPage first, so each load replaces the previous pages, while nothing
 * here removes entries from colMediumCategorys. The navigation methods walk colPage in order, and
 * DownloadAllPageFile runs a BackgroundWorker over that same collection to download each page's
 * image.
 */
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Resources;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// Raises PropertyChanged only for colPage and strMediumName; the other public fields change
    /// without notification, so bindings to them do not refresh on their own.
    /// </summary>
    public class PaperMedium : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with one fixed entry added by the constructor, then gains each distinct page
        /// category that SetMediumFromString reports through AddcolMediumCategorys.
        /// </summary>
        public ObservableCollection<string> colMediumCategorys = new ObservableCollection<string>();

        /// <summary>
        /// Supplies the user id, settings, media lists and local folders, and is handed to every
        /// Page and Article created here.
        /// </summary>
        MainWindow window;

        public PaperMedium(MainWindow _window)
        {
            window = _window;
            colMediumCategorys.Add("전체");

        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name when a handler is attached; with
        /// none attached it does nothing.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        /// <summary>
        /// Adds s unless it is null, empty, one of two excluded page-type names, or already
        /// present. The duplicate test is ordinal and case-sensitive, so "A" and "a" would be kept
        /// as two entries.
        /// </summary>
        private void AddcolMediumCategorys(string s)
        {
            if (s == null)
                return;
            if ((s.Equals("")) || (s.Equals("통판지면")) || (s.Equals("누락지면")))
                return;

            foreach (string p in colMediumCategorys)
            {
                if (p.Equals(s))
                    return;
            }
            colMediumCategorys.Add(s);
         
        }

        private ObservableCollection<Page> _colPage = new ObservableCollection<Page>();

        /// <summary>
        /// Replacing the whole collection raises PropertyChanged, but the parsers Clear and Add on
        /// the existing instance, which notifies only through the collection's own change events.
        /// </summary>
        public ObservableCollection<Page> colPage
        {
            get
            {
                return _colPage;
            }
            set
            {
                _colPage = value;
                OnPropertyChanged("colPage");
            }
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

        /// <summary>
        /// The four characters at positions 8 to 11 of the first page serial, set by
        /// SetMediumFromString; the page reordering compares it with two codes.
        /// </summary>
        public string strMediumCode;
        public string strMediumKind;
        public double dGamma;
        /// <summary>
        /// The first serial of the latest PageInfo line; its first eight characters are parsed into
        /// dttmPubDate.
        /// </summary>
        public string strCurrentPageSerial;
        public int nPubCheck;
        public DateTime dttmPubDate;

        /// <summary>
        /// Must be set before any download call: the download methods return false while it is
        /// null, and every Page and Article built here receives this instance.
        /// </summary>
        public ServerInfo si;

        /// <summary>
        /// Set to true by the headline downloads; nothing in this class sets it back to false.
        /// </summary>
        public bool IsHeadlineMode = false;

        /// <summary>
        /// Holds the trimmed raw text from the last SetMediumFromString call; the headline parser
        /// leaves it unchanged.
        /// </summary>
        public string strXMLStringData = "";

        /// <summary>
        /// Requests the line-based feed for one paper, using the eight-digit date followed by the
        /// code as the serial parameter. date must be exactly in yyyyMMdd form, or ParseExact
        /// throws FormatException before any request is sent. The result comes from
        /// SetMediumFromString and is true whenever parsing does not throw.
        /// </summary>
        public async Task<bool> DownLoadMediumData(string code, string date)
        {
            if (si == null)
                return false;

            DateTime today = DateTime.Today;

            MainWindow CurWindow = Application.Current.MainWindow as MainWindow;

            string strURL;
            string strParam;

            DateTime searchdate = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
            TimeSpan span = today - searchdate;

            string strDataTemp = "";

                // 전체로드
            strURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/all_info_new2.php";

                
                // The id parameter is read from window.ui.strID, so window.ui must be set before
                // this call.
                strParam = "serial=" + date + code + "&id=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                strDataTemp = await si.GetHttpDataAsync(strURL, strParam, 1, false, 0);
            
            return SetMediumFromString(strDataTemp);
        }

        /// <summary>
        /// Fetches the first-page articles of several papers in one request, placing codes in the
        /// paper parameter as given, for example the underscore-joined list built by
        /// DownLoadMediumDataNoThread. IsHeadlineMode is set before the request, so it stays true
        /// even if the request or the parsing fails.
        /// </summary>
        public async Task<bool> DownLoadHeadlineMediumData(string date, string codes)
        {
            if (si == null)
                return false;

            IsHeadlineMode = true;

            DateTime today = DateTime.Today;

            MainWindow CurWindow = Application.Current.MainWindow as MainWindow;

            string strURL;
            string strParam;

            DateTime searchdate = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
            TimeSpan span = today - searchdate;

            string strDataTemp = "";
            // 전체로드
            // 원격 ip 위치는 "SEARCH_API_SERVER" ( ex - http://CloudIP:CloudPort )
            strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperFirst";


                strParam = "smId=" + window.ui.strID + "&tgtDate=" + date + "&paper=" + codes + "&dummy=" + new Util().MakeGUID();
                strDataTemp = await si.GetHttpDataAsync(strURL, strParam, 1, true, 0);
           
            return SetHeadlineMediumFromString(strDataTemp);
        }

        /// <summary>
        /// Blocking form of the two downloads, chosen by code. Any code other than "1111" loads
        /// that paper's line-based feed. "1111" requests headline data for every service paper
        /// outside the headline kind. Both paths use si.GetHttpData and return only after the
        /// response has been parsed.
        /// </summary>
        public bool DownLoadMediumDataNoThread(string code, string date)
        {
            if (si == null)
                return false;

            DateTime today = DateTime.Today;

            string strURL;
            string strParam;

            DateTime searchdate = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
            TimeSpan span = today - searchdate;

            string strDataTemp = "";

            if (code != "1111")
            {

                strURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/all_info_new2.php";

                    strParam = "serial=" + date + code + "&id=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                    strDataTemp = si.GetHttpData(strURL, strParam, 1, false, 0);

                return SetMediumFromString(strDataTemp);

            }
            else
            {
                // Joins the paper codes of every kind except the headline kind, each followed by
                // an underscore: kinds holding "ab00" and "cd00" give "ab00_cd00_", trailing
                // underscore included.
                string codes = "";
                    foreach (MediumKind s in window.MediaData.colServicePaper)
                    {
                        if (s.strKind != "헤드라인")
                        {
                            foreach (MediumName n in s.colServicePaper)
                            {
                                codes += n.strCode + "_";
                            }
                        }
                    }

                    // 전체로드
                    // 원격 ip 위치는 "SEARCH_API_SERVER" ( ex - http://CloudIP:CloudPort )
                    strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperFirst";


                    strParam = "smId=" + window.ui.strID + "&tgtDate=" + date + "&paper=" + codes + "&dummy=" + new Util().MakeGUID();
                    strDataTemp = si.GetHttpData(strURL, strParam, 1, false, 0);

                // Unlike DownLoadHeadlineMediumData, this path sets the flag only after the
                // response has arrived.
                IsHeadlineMode = true;
                return SetHeadlineMediumFromString(strDataTemp);
            }
        }

        // 지면 xml 스트링 파싱
        public bool SetMediumFromString(string strData)
        {
            // Each line must be one complete XML element, and line order matters. A PageInfo line
            // creates the pages, and later Page and Article lines attach to them by the
            // 15-character page serial, so a line naming a serial not yet in colPage is dropped.
            // strData must not be null. Only XmlException is caught per line; other exceptions,
            // such as a non-numeric Pub_check or a badly formed Date_time, leave the method.
            strXMLStringData = strData.Trim();
            colPage.Clear();

            // Splitting on '\n' leaves any '\r' at a line end, which XML accepts as whitespace
            // after the root element.
            string[] lines = strData.Split('\n');

            foreach (string line in lines)
            {
                // "&" 특수문자 치환
                string strLine = line.Replace("&", @"&amp;");
                // The three tag tests ignore case and run in this order; a line containing none of
                // the tags is skipped.
                if (strLine.IndexOf("<PageInfo>", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(strLine);
                        XmlElement root = doc.DocumentElement;

                        XmlNode pubCheckNode = doc.SelectSingleNode(@"/PageInfo/Pub_check");
                        XmlNode curTimeNode = doc.SelectSingleNode(@"/PageInfo/Date_time");

                        XmlNodeList serialNodes = doc.SelectNodes(@"/PageInfo/PageSerial/Serial");
                        foreach (XmlNode serialNode in serialNodes)
                        {
                            // Each Serial child becomes its own Page, and a second PageInfo line
                            // adds more pages without removing the earlier ones.
                            Page page = new Page(window, this);
                            page.strSerial = serialNode.InnerText;
                            page.si = si;
                            colPage.Add(page);
                        }

                        // With no serials on the line, the header fields below keep their previous
                        // values.
                        if (serialNodes.Count == 0)
                            continue;

                        strCurrentPageSerial = serialNodes[0].InnerText;

                        // For the sample serial "11100000053UA01" shown in the headline parser,
                        // characters 8 to 11 are "053U".
                        strMediumCode = serialNodes[0].InnerText.Substring(8, 4);

                        // pub check
                        if (pubCheckNode != null)
                            nPubCheck = int.Parse(pubCheckNode.InnerText);

                        // time check
                        CultureInfo invariant = CultureInfo.InvariantCulture;
                        DateTime now = DateTime.Now;

                        if (curTimeNode != null)
                        {
                            DateTime date = DateTime.ParseExact(curTimeNode.InnerText, "yyyy-MM-dd HH:mm:ss", invariant);
                            TimeSpan span = date - now;
                            // span is server time minus local time, so the warning fires only when
                            // the server is ahead. Six hours ahead gives Hours 6 and warns, one
                            // day two hours gives Days 1 and warns, and a local clock ten hours
                            // ahead gives a negative span and no warning.
                            if (span.Days >= 1 || span.Hours > 5)
                            {                                
                                CustomMessageBox.Show("컴퓨터의 날짜나 시간이 서버와 다릅니다. 확인해주세요.", Default.MESSAGEBOX_HEADER, true);
                            }
                        }

                        // pub date
                        dttmPubDate = DateTime.ParseExact(strCurrentPageSerial.Substring(0, 8), "yyyyMMdd", invariant);

                    }
                    catch (XmlException e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
                else if (strLine.IndexOf("<Page>", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(strLine);
                        XmlElement root = doc.DocumentElement;
                        XmlNode serialNode = doc.SelectSingleNode(@"/Page/Serial");

                        string PageSerial = serialNode.InnerText;

                        foreach (Page p in colPage)
                        {
                            // Every page with a matching serial is filled, ignoring case, and
                            // SetPageFromXml receives the line as read, before the '&'
                            // replacement.
                            if (p.strSerial.Equals(PageSerial, StringComparison.OrdinalIgnoreCase))
                            {
                                p.SetPageFromXml(line);
                                // Runs after SetPageFromXml so that the page's category is already
                                // set.
                                AddcolMediumCategorys(p.strCategory);
                            }

                        }
                    }
                    catch (XmlException e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
                else if (strLine.IndexOf("<Article>", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        bool bError = false;
                        try
                        {
                            doc.LoadXml(strLine);
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(e.Message);
                            bError = true;
                        }
                        // If the line fails to parse, the text between the first <Reporter> and
                        // </Reporter> is removed, keeping both tags, and the line is parsed once
                        // more; 10 is the length of "<Reporter>". For example,
                        // "<Reporter>a<b</Reporter>" becomes "<Reporter></Reporter>". A second
                        // failure goes to the outer handler, and the article is dropped.
                        if (bError)
                        {
                            int bIdx = strLine.IndexOf("<Reporter>");
                            int eIdx = strLine.IndexOf("</Reporter>");
                            if (bIdx > -1 && eIdx > -1)
                            {
                                if (eIdx > bIdx)
                                    strLine = strLine.Remove(bIdx + 10, eIdx - bIdx - 10);
                            }
                            doc.LoadXml(strLine);
                        }
                        XmlElement root = doc.DocumentElement;
                        XmlNode serialNode = doc.SelectSingleNode(@"/Article/Serial");

                        string ArticleSerial;
                        // The first 15 characters of an article serial are its page's serial. A
                        // shorter serial throws ArgumentOutOfRangeException, which is not caught
                        // here.
                        ArticleSerial = serialNode.InnerText.Substring(0, 15);

                        foreach (Page p in colPage)
                        {
                            if (p.strSerial.Equals(ArticleSerial, StringComparison.OrdinalIgnoreCase))
                            {
                                // AddArticle receives the line after the '&' replacement and any
                                // reporter trimming.
                                p.AddArticle(strLine);
                            }
                        }
                    }
                    catch (XmlException e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }

            }

            // Optional reordering. Pages whose name starts with one of the listed letters, or with
            // "A" for bs00 and kj00, are taken out and reinserted right after the first remaining
            // page that has the same two characters at positions 1 and 2. For example, "Z03" goes
            // after "03"-matching "A03". A moved page with no match goes back at the end of colPage,
            // in its original order. Names shorter than 3 characters throw.
            if (window.setting.bPaperPageReOrder)
            {
                // 지면 재정렬
                List<Page> listMovedPage = new List<Page>();
                // Pages are selected by their upper-cased first letter. strMediumCode here is the
                // value set by the last PageInfo line.
                foreach (Page p in colPage)
                {
                    switch (p.strName.Substring(0, 1).ToUpper())
                    {
                        case "Z":
                        case "Y":
                        case "X":
                        case "W":
                        case "V":
                        case "T":
                        case "H":
                        case "I":
                        case "J":
                        case "P":
                            listMovedPage.Add(p);
                            break;
                        case "A":
                            if (strMediumCode == "bs00" || strMediumCode == "kj00")
                                listMovedPage.Add(p);
                            break;
                    }
                }

                foreach (Page p in listMovedPage)
                {
                    // Removal is a separate pass because changing colPage inside the foreach above
                    // would throw InvalidOperationException.
                    colPage.Remove(p);
                }



                // Walking from last to first keeps moved pages that share an anchor in their
                // original order. With moved pages Z03 then Y03 and anchor A03, Y03 is inserted
                // first, and Z03 then lands directly after A03, giving A03, Z03, Y03.
                for (int x = listMovedPage.Count - 1; x > -1; x--)
                {
                    Page addPage = listMovedPage[x];
                    for (int j = 0; j < colPage.Count; j++)
                    {
                        if (colPage[j].strName.Substring(1, 2) == addPage.strName.Substring(1, 2))
                        {
                            colPage.Insert(j + 1, addPage);
                            break;
                        }
                    }
                }
                foreach (Page p in listMovedPage)
                {
                    if (!colPage.Contains(p))
                        colPage.Add(p);
                }
                listMovedPage.Clear();
            }


            // Where a page lists an article order, colArticle is rebuilt. Listed serials come
            // first in that order, serials with no matching article are skipped, and unlisted
            // articles follow in their previous order. For example, order s3, s1 over articles s1,
            // s2, s3 gives s3, s1, s2.
            foreach (Page p in colPage)
            {
                List<Article> listUnorderedArticle = new List<Article>();
                if (p.listArticleOrder.Count > 0)
                {
                    listUnorderedArticle = p.colArticle.ToList();
                    p.colArticle.Clear();

                    foreach (string serial in p.listArticleOrder)
                    {
                        Article ar = listUnorderedArticle.Find(x => x.strSerial == serial);
                        if (ar != null)
                        {
                            p.colArticle.Add(ar);
                            listUnorderedArticle.Remove(ar);
                        }

                    }

                    if (listUnorderedArticle.Count > 0)
                    {
                        foreach (Article ar in listUnorderedArticle)
                        {
                            p.colArticle.Add(ar);
                        }
                        listUnorderedArticle.Clear();
                    }
                }
                 
            }

            // Returns true even when no page was parsed, so an empty feed also yields true.
            return true;
        }

        // 헤드라인 지면 xml 스트링 파싱
        public bool SetHeadlineMediumFromString(string strData)
        {
            // Reads one XML document of the form response/FirstPageArticles/MdOid/Article and
            // groups the articles into pages by the first 15 characters of each article serial. A
            // page is created the first time its serial appears, so pages come out in the order of
            // their first article. strData must not be null.
            string strXml = strData.Trim();
            colPage.Clear();

            try
            {
                XmlDocument doc = new XmlDocument();
                bool bError = false;
                try
                {                                        
                    doc.LoadXml(strXml);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    bError = true;
                }

                // On a parse failure, every writer element is emptied, keeping its tags, and the
                // document is parsed again. Each search starts at the previous closing tag, whose
                // index is moved back by the removed length. For example, "<writer>x&y</writer>"
                // has bIdx 0 and eIdx 11, so 3 characters go and eIdx becomes 8.
                if (bError)
                {
                    int bIdx = -1;
                    int eIdx = 1;
                    int writerLength = 0;

                    while (true)
                    {
                        // IndexOf throws for a start index past the string's end, so the loop
                        // stops before searching from there.
                        if (eIdx < 0 || strXml.Length < eIdx)
                            break;

                        bIdx = strXml.IndexOf("<writer>", eIdx);
                        eIdx = strXml.IndexOf("</writer>", bIdx + 8);

                        writerLength = eIdx - bIdx - 8;

                        if (bIdx > -1 && eIdx > -1 && writerLength >= 0)
                        {
                            strXml = strXml.Remove(bIdx + 8, writerLength);
                            eIdx = eIdx - writerLength;
                        }
                        else
                            break;
                                                
                    }
                    // A second failure throws XmlException to the outer handler, leaving colPage
                    // empty.
                    doc.LoadXml(strXml);
                }
                
                XmlElement root = doc.DocumentElement;                
                XmlNodeList MdOids = doc.SelectNodes(@"/response/FirstPageArticles/MdOid");
                Article ar;
                foreach (XmlNode MdOid in MdOids)
                {
                    XmlNodeList Articles = MdOid.SelectNodes("Article");
                    foreach (XmlNode Article in Articles)
                    {
                        // All five child elements must be present: a missing one makes InnerText
                        // throw NullReferenceException, which the XmlException handler does not
                        // catch.
                        XmlNode ArticleSerial = Article.SelectSingleNode("articleSerial");
                        XmlNode Title = Article.SelectSingleNode("title");
                        XmlNode Category = Article.SelectSingleNode("category");
                        XmlNode Coordinate = Article.SelectSingleNode("coordinate");
                        XmlNode Writer = Article.SelectSingleNode("writer");

                        //11100000053UA01
                        string strSerial = ArticleSerial.InnerText;
                        // For the sample serial above, PageSerial is all 15 characters and
                        // strMedia is "053U".
                        string PageSerial = strSerial.Substring(0, 15);
                        string strMedia = PageSerial.Substring(8, 4);
                        string strTitle = Title.InnerText;
                        string strCategory = Category.InnerText;
                        string strCoordinate = Coordinate.InnerText;
                        string strWriter= Writer.InnerText;

                        // strMedia must be a key in dicCodeMediaName, or the indexer throws
                        // KeyNotFoundException. The lookup runs for every article, even when its
                        // page already exists.
                        string PageName = window.MediaData.dicCodeMediaName[strMedia];

                        ar = new Article(si, window);
                        ar.strSerial = strSerial;
                        ar.strCategory = strCategory;
                        ar.strTitle = WebUtility.HtmlDecode(strTitle);

                        // After HTML decoding, backslash escapes are undone in the order \', \",
                        // \\; for example, It\'s becomes It's.
                        if(ar.strTitle.IndexOf(@"\'") > -1 || ar.strTitle.IndexOf(@"\""") > -1 || ar.strTitle.IndexOf(@"\\") > -1)
                        {
                            ar.strTitle = ar.strTitle.Replace(@"\'", @"'");
                            ar.strTitle = ar.strTitle.Replace(@"\""", @"""");
                            ar.strTitle = ar.strTitle.Replace(@"\\", @"\");

                        }


                        ar.strReporter = WebUtility.HtmlDecode(strWriter);
                        // Only serials longer than 15 characters carry a page name, built from
                        // characters 12 to 14 upper-cased plus a suffix; the 15-character sample
                        // above gets none.
                        if (strSerial.Length > 15)
                            ar.strPageName = strSerial.Substring(12, 3).ToUpper() + "면";
                        ar.strCoordinate = strCoordinate;
                        ar.strContents = "";

                        XmlNode SentimentRate = Article.SelectSingleNode("sentimentRate");
                        // Expects "pos|neu|neg". The strict maximum decides the result:
                        // "0.6|0.2|0.2" gives 1, "0.2|0.5|0.3" gives 0, and the tie "0.4|0.2|0.4"
                        // falls through to 0. Any other part count leaves the sentiment fields
                        // unset.
                        if(SentimentRate != null && SentimentRate.InnerText != "")
                        {
                            string[] srs = SentimentRate.InnerText.Split('|');
                            if(srs.Length == 3)
                            {
                                // float.Parse uses the current culture, and a part that is not a
                                // number throws FormatException, which is not caught here.
                                ar.SentimentRatePos = float.Parse(srs[0]);
                                ar.SentimentRateNeu = float.Parse(srs[1]);
                                ar.SentimentRateNeg = float.Parse(srs[2]);

                                if (ar.SentimentRatePos > ar.SentimentRateNeu && ar.SentimentRatePos > ar.SentimentRateNeg)
                                    ar.Sentiment = 1;
                                else if (ar.SentimentRateNeu > ar.SentimentRatePos && ar.SentimentRateNeu > ar.SentimentRateNeg)
                                    ar.Sentiment = 0;
                                else if (ar.SentimentRateNeg > ar.SentimentRatePos && ar.SentimentRateNeg > ar.SentimentRateNeu)
                                    ar.Sentiment = -1;
                                else
                                    ar.Sentiment = 0;

                            }
                        }
                            
                        // An article joins the first page whose serial matches, compared ignoring
                        // case.
                        bool bPageFound = false;
                        Page page;
                        foreach (Page p in colPage)
                        {
                            if (p.strSerial.Equals(PageSerial, StringComparison.OrdinalIgnoreCase))
                            {
                                ar.Parent_Page = p;
                                p.colArticle.Add(ar);
                                bPageFound = true;
                                break;
                            }
                        }
                        if (!bPageFound)
                        {
                            page = new Page(window, this);
                            page.strSerial = PageSerial;
                            page.strCategory = strCategory;

                            page.strName = PageName;
                            page.strType = "정상지면";
                            // The sequence is the page's zero-based position padded to four
                            // digits: the first new page gets "0000", the third gets "0002".
                            page.strSequence = colPage.Count.ToString("D4");
                            page.sizPdf = new Size(0, 0);
                            page.sizOrgImage = new Size(page.sizPdf.Width, page.sizPdf.Height);
                            page.bPdfUse = false;

                            // Each server image address puts the page serial followed by "org",
                            // "p70" or "pre" into the filepath parameter.
                            page.strServerOgnPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + page.strSerial.Substring(0, 15) + "org&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                            page.strServerP70Path = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + page.strSerial.Substring(0, 15) + "p70&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                            page.strServerPrvPath = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperDown?filepath=" + page.strSerial.Substring(0, 15) + "pre&userid=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();


                            page.strLocalOgnPathTemp = window.li.strPagePath + Path.DirectorySeparatorChar + page.strSerial + "org.png";
                            page.strLocalP70PathTemp = window.li.strPagePath + Path.DirectorySeparatorChar + page.strSerial + "p70.png";
                            page.strLocalCutPathTemp = window.li.strPagePath + Path.DirectorySeparatorChar + page.strSerial + "p70_cut.png";
                            // strLocalOgnPath starts as a placeholder image from the skin folder.
                            // It switches to the cached original only when that file already
                            // exists, and only then is the current time recorded as the download
                            // time.
                            page.strLocalOgnPath = window.li.strSkinPath + Path.DirectorySeparatorChar + "Download.png";
                            page.strLocalPrvPath = window.li.strPagePath + Path.DirectorySeparatorChar + page.strSerial + "pre.png";

                            if (File.Exists(page.strLocalOgnPathTemp) == true)
                            {
                                page.strLocalOgnPath = page.strLocalOgnPathTemp;

                                page.timeOgnImageDown = DateTime.Now;
                            }



                            ar.Parent_Page = page;
                            page.colArticle.Add(ar);
                            colPage.Add(page);
                        }
                    }
                }
                
            }
            catch (XmlException e)
            {
                Trace.WriteLine(e.Message);
            }
            // Returns true even after a caught XmlException.
            return true;
        }

        // 지면 시리얼로 해당 지면 찾기
        public Page GetPageBySerial(string strSerial)
        {
            // Matches with an ordinal, case-sensitive comparison, unlike the parsers. The page's
            // 1-based position is stored in nIndex before it is returned, so the third page gets
            // 3. With no match, the method returns null and nIndex is untouched.
            int idx = 0;
            foreach (Page page in colPage)
            {
                idx++;
                if (page.strSerial.Equals(strSerial))
                {
                    page.nIndex = idx;
                    return page;
                }
            }
            return null;
        }

        // 다음 지면
        public Page GetNextPage(Page _page)
        {
            // Returns the first page after _page whose name lacks the excluded marker. It returns
            // null when _page is not in colPage or only marked pages follow it.
            bool bFound = false;
            foreach (Page page in colPage)
            {
                if (bFound && page != null
                    && !page.strName.Contains("통판"))
                {
                    return page;
                }
                if (page.Equals(_page))
                    bFound = true;
            }
            return null;
        }

        // 이전 지면
        public Page GetPrevPage(Page _page)
        {
            // Tracks the latest unmarked page seen and returns it on reaching _page, so marked
            // pages are skipped. If no unmarked page precedes _page, the loop runs to the end and
            // returns null.
            Page target = null;
            foreach (Page page in colPage)
            {
                if (page.Equals(_page) && target != null)
                {
                    return target;
                }
                if (!page.strName.Contains("통판"))
                {
                    target = page;
                }
            }
            return null;
        }

        // 첫지면
        public Page GetFirstPage()
        {
            // Unlike the next and previous lookups, the first and last pages are returned even
            // when their names contain the marker.
            if (colPage.Count > 0)
                return colPage[0];
            else
                return null;
        }

        // 끝지면
        public Page GetEndPage()
        {
            if (colPage.Count > 0)
                return colPage[colPage.Count - 1];
            else
                return null;
        }

        /// <summary>
        /// Created on the first DownloadAllPageFile call and reused afterwards, so the handlers are
        /// attached only once.
        /// </summary>
        BackgroundWorker worker = null;
        public void DownloadAllPageFile()
        {
            if (worker == null)
            {
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.WorkerReportsProgress = true;
                worker.DoWork += worker_DoWork;
                worker.ProgressChanged += worker_ProgressChanged;
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            }
            // A call during a run is ignored and does not restart the run from the beginning.
            if (!worker.IsBusy)
                worker.RunWorkerAsync();
        }

        /// <summary>
        /// Only requests cancellation: the worker checks for it before its next page, so a page
        /// download already under way runs to its end.
        /// </summary>
        public void StopDownloadPageFile()
        {
            if (worker == null)
                return;
            if (worker.IsBusy)
                worker.CancelAsync();
        }


        /// <summary>
        /// The loop skips the first page (nCount 1). With zero pages, prog becomes Infinity but is
        /// never used. Each download is waited for on the worker thread, so the worker reports
        /// completion only after the downloads end.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // colPage is enumerated on the worker thread, so it must not change while a run is
            // active. Otherwise the foreach throws InvalidOperationException, and the run ends
            // with e.Error set.
            int nCount = 1;

            int nCntMax = colPage.Count;
            double prog = 100d / nCntMax;

            foreach (Page page in colPage)
            {
                // Setting e.Cancel makes e.Cancelled true in the completion handler.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                if (nCount > 1)
                {
                    if (window.setting.PaperViewUseOgnImageDefault)
                        page.DownloadOgnPageFile().GetAwaiter().GetResult();
                    else
                        page.DownloadPageFile().GetAwaiter().GetResult();
                }
             
                // The 50 ms pause follows every page, including the skipped first one, so a run
                // over n pages takes at least n times 50 ms.
                System.Threading.Thread.Sleep(50);
                nCount += 1;
            }

            e.Result = 42;
        }

        /// <summary>
        /// Runs on completion: e.Cancelled is true when DoWork set e.Cancel, and e.Error holds any
        /// exception thrown inside DoWork.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {

            }
            else if (e.Error != null)
            {

            }
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

    }
}
