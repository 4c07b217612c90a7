/*
 * Turns a search server's JSON reply into SearchArticle objects for a SearchGroupPage, once for
 * print-paper results (ParseJSON) and once for online results (ParseOnlineJSON). Each method
 * converts the JSON to an XML tree with JsonReaderWriterFactory and reads the total count into the
 * shared SearchGroup. It then splits the Fields header into a column list and maps each Article
 * row to an article by matching positions against that list. Paper parsing also merges the Section
 * tree into SearchGroup.ListCategory and keeps only articles whose media code is known. Online
 * parsing settles duplicates against colAllSearchArticle by hiding one article of each matching
 * pair. Both hand each kept article, with a group anchor, to an add method and return the
 * TotalPage value.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// 검색어 Group (폴더)
    /// </summary>
    public partial class SearchGroupType : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Runs the whole parse on a thread-pool thread through Task.Run and yields the TotalPage
        /// value. It yields 0 when the reply is empty, flagged no_data, or lacks TotalNum. It
        /// writes to this.SearchGroup (count and categories) and passes articles on through
        /// AddArticleAndRemoveSearchPaperArticle, so a caller awaiting it sees those effects once
        /// the task completes. Only XmlException is caught. Any other exception raised inside
        /// reaches the caller through the awaited task.
        /// </summary>
        public async Task<int> ParseJSON(string strJsonData, SearchGroupPage page)
        {
            return await Task.Run<int>(() => {

                // Stays 0 unless a TotalPage node is found, so a reply without it returns 0 even
                // when articles are added.
                int nTotalPages = 0;

                // Three no-data signals are accepted: text beginning with no_data, an empty
                // string, or a JSON no_data property set to true anywhere in the text. In each
                // case the paper count becomes "0" and nothing else is touched, so existing
                // categories and page articles stay as they are.
                if (strJsonData.IndexOf("no_data") == 0 || strJsonData == "" || strJsonData.IndexOf("\"no_data\":true") != -1)
                {
                    this.SearchGroup.strSearchResultAllCount_Paper = "0";

                    return 0;
                }

                // The JSON reader works on bytes, so the text is encoded as UTF-8 first.
                // XmlDictionaryReaderQuotas.Max lifts the size and depth limits that would
                // otherwise reject large replies.
                byte[] UTF8Bytes = Encoding.UTF8.GetBytes(strJsonData);

                XmlDocument xmlDoc = new XmlDocument();
                // JsonReaderWriterFactory maps the top JSON object to an element named root, each
                // property to a child element of the same name, and each array entry to an item
                // element. The XPath queries below rely on that shape.
                XmlDictionaryReader jsonReaders = JsonReaderWriterFactory.CreateJsonReader(UTF8Bytes, XmlDictionaryReaderQuotas.Max);

                try
                {
                    if (!jsonReaders.IsEmptyElement)
                    {
                        xmlDoc.Load(jsonReaders);

                        // The reader is closed once the document is loaded, because every later
                        // step reads xmlDoc. The catch block closes it on the failure path.
                        jsonReaders.Close();

                        XmlNode root = xmlDoc.SelectSingleNode("//root");


                        // An XPath starting with // searches the whole document from its top, not
                        // just below root, so the first TotalPage element wherever it sits is
                        // used.
                        XmlNode xmlTotalPage = root.SelectSingleNode("//TotalPage");

                        if (xmlTotalPage != null)
                        {
                            // Convert.ToInt32 throws FormatException on non-numeric text, and the
                            // XmlException handler below does not catch that.
                            nTotalPages = Convert.ToInt32(xmlTotalPage.InnerText);
                        }

                        XmlNode xmlTotalNum = root.SelectSingleNode("//TotalNum");

                        // A reply without TotalNum counts as empty: the count becomes "0" and 0 is
                        // returned even if TotalPage was read, so no categories or articles are
                        // processed. Example: TotalPage 5 with no TotalNum returns 0.
                        if (xmlTotalNum == null)
                        {
                            this.SearchGroup.strSearchResultAllCount_Paper = "0";

                            return 0;
                        }
                        else
                            this.SearchGroup.strSearchResultAllCount_Paper = xmlTotalNum.InnerText;


                        // Fields holds the column names of every article row, joined by "||". The
                        // position of a name in this list is the position of its value inside each
                        // row. If no Fields element exists, the element named Fileds is read
                        // instead.
                        XmlNode xmlFields = root.SelectSingleNode("//Fields");
                        
                        //2022.08.20 엔진수정
                        if (xmlFields == null)
                            xmlFields = root.SelectSingleNode("//Fileds");

                        // Split keeps empty entries, so "Serial||||Title" yields three names with
                        // an empty one in the middle, which keeps later columns aligned with their
                        // row values. Example: "Serial||Title||Content" gives fields[0] = Serial,
                        // fields[1] = Title, fields[2] = Content.
                        string[] fields = xmlFields.InnerText.Split(new string[] { "||" }, StringSplitOptions.None);

                        // The Section part is optional. When it is present it feeds the category
                        // tree in SearchGroup.ListCategory, which persists across calls and is
                        // merged by name rather than rebuilt.
                        XmlNode xmlSection = root.SelectSingleNode("//Section");

                        if (xmlSection != null)
                        {
                            // The // again makes the lookup document-wide: the first subSection
                            // element in the document supplies the top-level sections. Each of its
                            // children is one section carrying name, count and a nested
                            // subSection.
                            foreach (XmlNode xmlChildSection in xmlSection.SelectSingleNode("//subSection").ChildNodes)
                            {
                                string section = "";
                                XmlNode xmlChildSubSection = null;

                                // Children are matched by element name, so their order inside a
                                // section does not matter. If several name elements exist, the
                                // last one wins.
                                foreach (XmlNode xmlChild in xmlChildSection.ChildNodes)
                                {
                                    if (xmlChild.Name == "name")
                                        section = xmlChild.InnerText.Trim();
                                    else if (xmlChild.Name == "count")
                                        xmlChild.InnerText.Trim();
                                    else if (xmlChild.Name == "subSection")
                                        xmlChildSubSection = xmlChild;
                                }

                                // Categories are merged by exact name. A section already in
                                // ListCategory is reused; otherwise a new PaperCategory is
                                // appended. Repeated calls therefore add only names not seen
                                // before.
                                PaperCategory ListCategory = this.SearchGroup.ListCategory.Find(x => x.CategoryName == section);

                                if (ListCategory == null)
                                {
                                    ListCategory = new PaperCategory();
                                    ListCategory.CategoryName = section;
                                    this.SearchGroup.ListCategory.Add(ListCategory);
                                }

                                // Each nested entry becomes a sub-category of the section found
                                // above. This loop expects every section to carry a subSection
                                // child.
                                foreach (XmlNode xmlChildSubSection__ in xmlChildSubSection.ChildNodes)
                                {
                                    string section_sub = "";

                                    foreach (XmlNode xmlChild in xmlChildSubSection__.ChildNodes)
                                    {
                                        if (xmlChild.Name == "name")
                                            section_sub = xmlChild.InnerText.Trim();
                                        else if (xmlChild.Name == "count")
                                            xmlChild.InnerText.Trim();
                                    }

                                    // Exists keeps sub-category names unique within one parent.
                                    // The same name under two different parents is stored once
                                    // under each.
                                    if (!ListCategory.ListSubCategory.Exists(x => x.CategoryName == section_sub))
                                    {
                                        PaperCategory ListSubCategory = new PaperCategory();
                                        ListSubCategory.CategoryName = section_sub;
                                        ListCategory.ListSubCategory.Add(ListSubCategory);
                                    }
                                }
                            }
                        }


                        // Each child of Article is one row, and its own children are the column
                        // values in Fields order.
                        var xmlData = root.SelectSingleNode("//Article").ChildNodes;

                        // XmlNode enumerates its direct children, so this counts only TotalGroup
                        // elements directly under root. Any count above zero enables grouping
                        // below; a TotalGroup nested deeper is ignored.
                        int TotalGroup_Exists = root.Cast<XmlNode>().Count(x => x.Name.Equals("TotalGroup"));
                        bool IS_EXIST_GROUP_NO = (TotalGroup_Exists.Equals(0) == true?false:true);

                        foreach (XmlNode Article in xmlData)
                        {
                            // A fresh article is built for each row, and fields missing from the
                            // row keep SearchArticle's defaults.
                            SearchArticle article = new SearchArticle();

                            var info = Article.ChildNodes;

                            // Holds the raw Serial text past the column loop, because the media
                            // code is cut from it once all columns are read.
                            string dateTime = "";

                            for (int i = 0; i < info.Count; i++)
                            {
                                var item = info.Item(i);

                                // Values beyond the end of the Fields list have no name and are
                                // skipped. Names beyond the end of the row are simply never
                                // visited.
                                if (fields.Length > i)
                                {
                                    if (fields[i].Equals("Serial"))
                                    {
                                        // The serial starts with an eight-digit date followed by a
                                        // four-character media code. Example: a serial beginning
                                        // "12345678ABCD" gives strMediaDate "1234-56-78" here and
                                        // media code "ABCD" after the loop. A serial shorter than
                                        // eight characters makes Substring throw.
                                        dateTime = article.strSerial = item.InnerText;

                                        article.strMediaDate = dateTime.Substring(0, 4) + "-" + dateTime.Substring(4, 2) + "-" + dateTime.Substring(6, 2);
                                    }
                                    else if (fields[i].Equals("Category"))
                                    {
                                        article.strCategory = item.InnerText;
                                    }
                                    else if (fields[i].Equals("Title"))
                                    {
                                        // Entities are decoded and outer whitespace is trimmed
                                        // before Util.convertXmlEscapeChars runs, so that call
                                        // sees the decoded text.
                                        string title = WebUtility.HtmlDecode(item.InnerText).Trim();
                                        article.strTitle = new Util().convertXmlEscapeChars(title);
                                    }
                                    else if (fields[i].Equals("Reporter"))
                                    {
                                        article.strReporter = WebUtility.HtmlDecode(item.InnerText).Trim();
                                    }
                                    else if (fields[i].Equals("TitleSub"))
                                        article.strSubTitle = WebUtility.HtmlDecode(item.InnerText).Trim();
                                    else if (fields[i] == "Coordinate")
                                    {
                                        // The raw coordinate string is stored before the try, so
                                        // it is kept even when parsing it fails.
                                        article.strCoordinate = item.InnerText;
                                        try
                                        {
                                            List<System.Drawing.Point> CoordPoints = new List<System.Drawing.Point>();

                                            // The text is a "|"-separated list of "x,y" integer
                                            // pairs. Empty pieces from doubled or trailing bars
                                            // are dropped.
                                            string[] CoordStrArrays = article.strCoordinate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                                            foreach (string CoordItem in CoordStrArrays)
                                            {
                                                // Each pair is split at its first comma. A pair with
                                                // no comma or with non-integer parts throws, and the
                                                // surrounding catch turns that into a trace message,
                                                // leaving szArticleOrgSize unchanged.
                                                int posX = int.Parse(CoordItem.Substring(0, CoordItem.IndexOf(",")));
                                                int posY = int.Parse(CoordItem.Substring(CoordItem.IndexOf(",") + 1));

                                                System.Drawing.Point PosPoint = new System.Drawing.Point(posX, posY);
                                                CoordPoints.Add(PosPoint);
                                            }

                                            // Consecutive points are joined by lines so that
                                            // GetBounds yields the box around the whole outline.
                                            // Example: "0,0|100,0|100,50" gives bounds of 100 by
                                            // 50 and a size of 101 by 51. A single point adds no
                                            // line, so no size is set.
                                            GraphicsPath gp = new GraphicsPath();
                                            for (int i2 = 1; i2 < CoordPoints.Count; i2++)
                                            {
                                                gp.AddLine(CoordPoints[i2 - 1], CoordPoints[i2]);
                                            }

                                            RectangleF rec = gp.GetBounds();
                                            // A zero width or height, as for points all on one
                                            // horizontal or vertical line, leaves the size
                                            // untouched. The float bounds are truncated to int
                                            // before 1 is added.
                                            if (rec.Width > 0 && rec.Height > 0)
                                                article.szArticleOrgSize = new System.Windows.Size((int)rec.Width + 1, (int)rec.Height + 1);
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else if (fields[i] == "GroupNo")
                                    {
                                        // An empty value leaves GroupNo at its default. Any other
                                        // text must be an integer after trimming, or int.Parse
                                        // throws.
                                        string group = item.InnerText;
                                        if (group != "")
                                            article.GroupNo = int.Parse(group.Trim());
                                    }
                                    else if (fields[i].Equals("Content"))
                                    {
                                        // Line breaks inside the body become spaces so the text
                                        // reads as one line. StringUtil.RemoveSmileMark runs only
                                        // when the "^__" marker is present.
                                        string content = item.InnerText.Trim();
                                        content = content.Replace("\n", " ");
                                        
                                        if(content.IndexOf("^__") != -1)
                                            content = StringUtil.RemoveSmileMark(content);

                                        article.strContents = content;
                                    }
                                    else if (fields[i].Equals("Keywords"))
                                    {
                                        // The exclusion list is rebuilt for each row from
                                        // SearchGroup.strKeywordExclude, uppercased and split on
                                        // spaces. Matching is therefore case-insensitive, and only
                                        // single-word entries can ever equal a keyword.
                                        string[] exclude_array = this.SearchGroup.strKeywordExclude.ToUpper().Split(new char[] { ' ' }, (StringSplitOptions.RemoveEmptyEntries));

                                        // Each child of the Keywords value is one keyword, and
                                        // kept keywords go to two strings. strKeyword turns inner
                                        // spaces into underscores so each keyword stays one
                                        // space-separated token; strSearchResultKeywords keeps the
                                        // spaces. Example: keywords "new city" and "rain" with
                                        // exclusion "Rain" give "NEW_CITY" and "NEW CITY".
                                        foreach (XmlNode xn in item.ChildNodes)
                                        {
                                            string key = xn.InnerText.ToUpper();

                                            if (exclude_array.FindIndex(x => x == key) == -1)
                                            {
                                                article.strKeyword += xn.InnerText.Replace(" ", "_") + " ";

                                                article.strSearchResultKeywords += xn.InnerText + " ";
                                            }
                                        }

                                        // The trailing space left by the last appended keyword is
                                        // trimmed, and both strings are uppercased only after all
                                        // keywords are joined.
                                        article.strKeyword = article.strKeyword.TrimEnd().ToUpper();
                                        article.strSearchResultKeywords = article.strSearchResultKeywords.TrimEnd().ToUpper();
                                    }
                                    else if (fields[i] == "TypeMeta")
                                    {
                                        try
                                        {
                                            // TypeMeta entries are "prefix:value" strings, and
                                            // only mapOnline and mapUrl are read here. Blank
                                            // entries are skipped.
                                            foreach (XmlNode XmlElement__ in item.ChildNodes)
                                            {
                                                if (XmlElement__ == null || XmlElement__.InnerText == "") continue;

                                                string strElement = XmlElement__.InnerText;


                                                try
                                                {
                                                    // IndexOf == 0 requires the prefix at the very
                                                    // start. Replace then removes every occurrence of
                                                    // the prefix, not just the leading one, before
                                                    // trimming.
                                                    if (strElement.IndexOf("mapOnline:") == 0)
                                                    {
                                                        article.strMatchingOnlineArticleSerial = strElement.Replace("mapOnline:", "").Trim();
                                                    }
                                                    else if (strElement.IndexOf("mapUrl:") == 0)
                                                    {
                                                        article.strMatchingOnlineArticleURL = strElement.Replace("mapUrl:", "").Trim();

                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    System.Diagnostics.Trace.WriteLine(ex.Message);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else if (fields[i].Equals("Sentiment"))
                                    {
                                        int sentiment;
                                        // Non-numeric text leaves Sentiment and IsNegativeArticle
                                        // at their defaults. Any negative value marks the article
                                        // negative, while zero or a positive value does not set
                                        // the flag back to false.
                                        bool isOk = int.TryParse(item.InnerText, out sentiment);

                                        if (isOk)
                                        {
                                            if (sentiment < 0)
                                                article.IsNegativeArticle = true;

                                            article.Sentiment = sentiment;
                                        }
                                    }
                                    else if (fields[i].Equals("SentimentRate"))
                                    {
                                        if (item != null && item.InnerText != "")
                                        {
                                            // The rate text is three "|"-separated numbers in
                                            // positive, neutral, negative order. With
                                            // RemoveEmptyEntries, any other count of non-empty
                                            // parts is ignored. Example: "0.7|0.2|0.1" sets 0.7,
                                            // 0.2 and 0.1. float.Parse uses the current culture's
                                            // number format.
                                            var arrSentimentRate = item.InnerText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                                            if (arrSentimentRate.Count() == 3)
                                            {
                                                article.SentimentRatePos = float.Parse(arrSentimentRate[0]);
                                                article.SentimentRateNeu = float.Parse(arrSentimentRate[1]);
                                                article.SentimentRateNeg = float.Parse(arrSentimentRate[2]);
                                            }
                                        }
                                    }
                                }
                            }

                            // Characters 8 to 11 of the serial are the media code. This needs
                            // every row to have produced a serial of at least 12 characters, or
                            // Substring throws.
                            string strMediaCode = dateTime.Substring(8, 4);
                            string strMediaName = "";

                            // Only articles whose media code is in the window's code-to-name table
                            // are passed on. For any other code the article is discarded.
                            if (this.SearchGroup.window.MediaData.dicCodeMediaName.ContainsKey(strMediaCode))
                            {
                                strMediaName = this.SearchGroup.window.MediaData.dicCodeMediaName[strMediaCode];

                                article.strMediaData = strMediaName;

                                // Grouping applies only when the group setting is on and the reply
                                // carries TotalGroup. Otherwise the article is added with a (0, 0)
                                // anchor.
                                if (this.SearchGroup.SearchResultGroupingEnable && IS_EXIST_GROUP_NO)
                                {
                                    // Articles already on the page whose Index equals this
                                    // article's GroupNo form the group. The anchor pairs a uniqKey
                                    // from those matches with the number of matches; for example,
                                    // three matching articles give an anchor value of 3. With no
                                    // match the anchor keeps its default (0, 0), the same as the
                                    // ungrouped call.
                                    var relative_articles = page.colSearchArticle.Where(x => x.Index.Equals(article.GroupNo)).ToList();

                                    KeyValuePair<int, int> groupAnchor = new KeyValuePair<int, int>();

                                    if (relative_articles.Count > 0)
                                    {
                                        int nCount = relative_articles.Count;

                                        if (nCount.Equals(0) == false)
                                        {
                                            groupAnchor = relative_articles.Select(x => new KeyValuePair<int, int>(x.uniqKey, relative_articles.Count)).ToDictionary(x => x.Key, x => x.Value).First();
                                        }
                                    }
                                    AddArticleAndRemoveSearchPaperArticle(article, groupAnchor, page);
                                }
                                else
                                    AddArticleAndRemoveSearchPaperArticle(article, new KeyValuePair<int, int>(0, 0), page);
                            }
                            else
                            {
                                // Setting this to null only drops the local reference, since
                                // nothing was added for this row.
                                article = null;
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    // Only XmlException is handled here. The error and its details are logged, the
                    // reader is closed, and nTotalPages keeps whatever TotalPage value was read
                    // before the failure.
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "SearchGroupType ParseJSON XmlException (Error Code : 0x" + e.HResult.ToString("X8") + ")");

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - XmlException Message : " + e.Message);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - XmlException HelpLink : " + e.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - XmlException Source : " + e.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - XmlException StackTrace  : " + e.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - XmlException TargetSite  : " + (e.TargetSite != null ? e.TargetSite.ToString() : ""));

                    jsonReaders.Close();
                }

                // Articles added before an XML error stay added, and the page count is still
                // returned for a partial parse.
                return nTotalPages;
            });
        }

        /// <summary>
        /// Runs the same pipeline as ParseJSON for online results. It writes
        /// strSearchResultAllCount_Online, reads no Section tree, and takes the media name straight
        /// from an MdName column instead of a code lookup. It settles duplicates against
        /// colAllSearchArticle before handing each titled article to
        /// AddArticleAndRemoveSearchOnlineArticle. It returns TotalPage, or 0 in the same no-data
        /// and missing-TotalNum cases.
        /// </summary>
        public async Task<int> ParseOnlineJSON(string strJsonData, SearchGroupPage page)
        {
            return await Task.Run<int>(() => {

                int nTotalPages = 0;

                // Uses the same three no-data checks as the paper parse, resetting only the online
                // count.
                if (strJsonData.IndexOf("no_data") == 0 || strJsonData == "" || strJsonData.IndexOf("\"no_data\":true") != -1)
                {
                    this.SearchGroup.strSearchResultAllCount_Online = "0";

                    return nTotalPages;
                }

                byte[] UTF8Bytes = Encoding.UTF8.GetBytes(strJsonData);

                XmlDocument xmlDoc = new XmlDocument();
                XmlDictionaryReader jsonReaders = JsonReaderWriterFactory.CreateJsonReader(UTF8Bytes, XmlDictionaryReaderQuotas.Max);

                try
                {
                    if (!jsonReaders.IsEmptyElement)
                    {
                        xmlDoc.Load(jsonReaders);

                        jsonReaders.Close();

                        XmlNode root = xmlDoc.SelectSingleNode("//root");


                        // As in the paper parse, the leading // makes this lookup and the ones
                        // below search the whole document.
                        XmlNode xmlTotalPage = root.SelectSingleNode("//TotalPage");
                        if (xmlTotalPage != null)
                        {
                            nTotalPages = Convert.ToInt32(xmlTotalPage.InnerText);
                        }

                        XmlNode xmlTotalNum = root.SelectSingleNode("//TotalNum");

                        // A missing TotalNum ends the parse with a zero count and 0 pages, before
                        // any article is read.
                        if (xmlTotalNum == null)
                        {
                            this.SearchGroup.strSearchResultAllCount_Online = "0";

                            return 0;
                        }
                        else
                            this.SearchGroup.strSearchResultAllCount_Online = xmlTotalNum.InnerText;


                        XmlNode xmlFields = root.SelectSingleNode("//Fields");

                        //2022.08.20 엔진수정
                        if (xmlFields == null)
                            xmlFields = root.SelectSingleNode("//Fileds");

                        // Column names in row order, split on "||" with empty names kept so that
                        // positions stay aligned.
                        string[] fields = xmlFields.InnerText.Split(new string[] { "||" }, StringSplitOptions.None);

                        var xmlData = root.SelectSingleNode("//Article").ChildNodes;

                        // True when root has at least one direct TotalGroup child; it gates
                        // grouping below.
                        int TotalGroup_Exists = root.Cast<XmlNode>().Count(x => x.Name.Equals("TotalGroup"));
                        bool IS_EXIST_GROUP_NO = (TotalGroup_Exists.Equals(0) == true ? false : true);

                        foreach (XmlNode Article in xmlData)
                        {
                            SearchArticle article = new SearchArticle();

                            var info = Article.ChildNodes;
                            
                            for (int i = 0; i < info.Count; i++)
                            {
                                var item = info.Item(i);

                                // Row values without a matching column name are skipped.
                                if (fields.Length > i)
                                {
                                    if (fields[i].Equals("Serial"))
                                    {
                                        // The online serial is only stored. Unlike the paper
                                        // serial, it is not used for a date or a media code.
                                        article.strSerial = item.InnerText;
                                    }
                                    else if (fields[i].Equals("Category"))
                                    {
                                        article.strCategory = item.InnerText;
                                    }
                                    else if (fields[i] == "Title")
                                    {
                                        // Titles are decoded, trimmed and stripped of CR and LF
                                        // before escaping, so the exact-title duplicate check
                                        // below compares single-line text.
                                        string title = WebUtility.HtmlDecode(item.InnerText).Trim();
                                        title = title.Replace("\r", "");
                                        title = title.Replace("\n", "");

                                        article.strTitle = new Util().convertXmlEscapeChars(title);
                                    }
                                    else if (fields[i] == "Reporter")
                                    {
                                        article.strReporter = WebUtility.HtmlDecode(item.InnerText).Trim();
                                    }
                                    else if (fields[i] == "TitleSub")
                                        article.strSubTitle = WebUtility.HtmlDecode(item.InnerText).Trim();
                                    else if (fields[i] == "Coordinate")
                                    {
                                        // 2013.12.16 : Coordinate Element 를 Url 주소저장용으로 사용
                                        article.strOnlineArticleURL = item.InnerText;
                                    }
                                    else if (fields[i] == "MdName")
                                    {
                                        // The media name comes straight from the row, and it is
                                        // also one of the three keys of the duplicate check below.
                                        article.strMediaData = item.InnerText;
                                    }
                                    else if (fields[i] == "GroupNo")
                                    {
                                        string group = item.InnerText;
                                        if (group != "")
                                            article.GroupNo = int.Parse(group.Trim());
                                    }
                                    else if (fields[i] == "TEMP_GN_ArticleTime")
                                    {
                                        // The timestamp is reduced to digits by removing spaces,
                                        // dashes and colons. Example: "yyyy-MM-dd HH:mm:ss"
                                        // becomes "yyyyMMddHHmmss", which is stored as
                                        // strOnlineArticleDateTime and gives strMediaDate
                                        // "yyyy-MM-dd". Fewer than eight characters left after
                                        // stripping makes Substring throw.
                                        string articleDate = item.InnerText;

                                        articleDate = articleDate.Replace(" ", "");
                                        articleDate = articleDate.Replace("-", "");
                                        articleDate = articleDate.Replace(":", "");

                                        article.strOnlineArticleDateTime = articleDate;

                                        article.strMediaDate = articleDate.Substring(0, 4) + "-" + articleDate.Substring(4, 2) + "-" + articleDate.Substring(6, 2);
                                    }
                                    else if (fields[i] == "MdOid")
                                    {
                                        article.strOnlineMediaCode = item.InnerText;
                                    }
                                    else if (fields[i] == "Reporter")
                                    {
                                        article.strReporter = WebUtility.HtmlDecode(item.InnerText).Trim();
                                    }
                                    else if (fields[i] == "TitleSub")
                                        article.strSubTitle = WebUtility.HtmlDecode(item.InnerText).Trim();
                                    else if (fields[i] == "Content")
                                    {
                                        // 2013.12.16 : HTML 본문 제거하고 순수텍스트만 표시하도록함
                                        string content = WebUtility.HtmlDecode(item.InnerText).Trim();
                                        Util util = new Util();
                                        content = util.convertXmlEscapeChars(content);

                                        // Turning "<br" into "<BR" first lets the three uppercase
                                        // patterns also catch lowercase tags such as "<br>",
                                        // "<br/>" and "<br />", and each becomes CRLF before the
                                        // helper calls run.
                                        content = content.Replace("<br", "<BR");
                                        content = content.Replace("<BR>", "\r\n");
                                        content = content.Replace("<BR/>", "\r\n");
                                        content = content.Replace("<BR />", "\r\n");

                                        content = StringUtil.StringTrimEx(content);
                                        content = StringUtil.RemoveHtmlImgTag(content);

                                        // Replacing \n before removing \r turns each CRLF into a
                                        // single space rather than two. Example, counting only
                                        // these replacements: "a<br/>b" ends as "a b".
                                        content = content.Replace("\n", " ");
                                        content = content.Replace("\r", "");

                                        article.strContents = content;
                                    }
                                    else if (fields[i].Equals("Keywords"))
                                    {
                                        // Keyword handling matches the paper parse:
                                        // case-insensitive exclusion of single-word entries, an
                                        // underscored and a plain keyword string, both uppercased.
                                        string[] exclude_array = this.SearchGroup.strKeywordExclude.ToUpper().Split(new char[] { ' ' }, (StringSplitOptions.RemoveEmptyEntries));

                                        foreach (XmlNode xn in item.ChildNodes)
                                        {
                                            string key = xn.InnerText.ToUpper();

                                            if (exclude_array.FindIndex(x => x == key) == -1)
                                            {
                                                article.strKeyword += xn.InnerText.Replace(" ", "_") + " ";

                                                article.strSearchResultKeywords += xn.InnerText + " ";
                                            }
                                        }

                                        article.strKeyword = article.strKeyword.TrimEnd().ToUpper();
                                        article.strSearchResultKeywords = article.strSearchResultKeywords.TrimEnd().ToUpper();
                                    }
                                    else if (fields[i].Equals("TypeMeta"))
                                    {
                                        try
                                        {
                                            // Online TypeMeta entries set crawl times, comment
                                            // count, reference type, name and link, video and GIF
                                            // flags, and the matched paper serial. Each entry has
                                            // its own try, so a value rejected by int.Parse or
                                            // bool.Parse is traced and the remaining entries are
                                            // still read.
                                            foreach (XmlNode XmlElement__ in item.ChildNodes)
                                            {
                                                if (XmlElement__ == null || XmlElement__.InnerText == "") continue;

                                                string strElement = XmlElement__.InnerText;

                                                try
                                                {
                                                    // Each prefix includes its colon, so "crawlTime:"
                                                    // never matches an entry starting "crawlTimeOrg:" or
                                                    // "crawlTimeComment:", and the order of these checks
                                                    // does not decide between them. As above, Replace
                                                    // removes every occurrence of the prefix before
                                                    // trimming.
                                                    if (strElement.IndexOf("crawlTime:") == 0)
                                                    {
                                                        string time = strElement.Replace("crawlTime:", "").Trim();

                                                        if (time != "")
                                                        {
                                                            article.CrawlTime = time;
                                                        }
                                                    }
                                                    else if (strElement.IndexOf("crawlTimeOrg:") == 0)
                                                    {
                                                        string time = strElement.Replace("crawlTimeOrg:", "").Trim();

                                                        if (time != "")
                                                        {
                                                            article.CrawlTimeOrg = time;
                                                        }
                                                    }
                                                    else if (strElement.IndexOf("commentCount:") == 0)
                                                    {
                                                        string count = strElement.Replace("commentCount:", "").Trim();

                                                        if (count != "")
                                                        {
                                                            // commentCount must be an integer. Anything else
                                                            // throws into the per-entry catch, and the count
                                                            // keeps its previous value.
                                                            article.nNaverCommentCount = int.Parse(count);
                                                        }
                                                    }
                                                    else if (strElement.IndexOf("crawlTimeComment:") == 0)
                                                    {
                                                    }
                                                    else if (strElement.IndexOf("ref_type:") == 0)
                                                    {
                                                        string refType = strElement.Replace("ref_type:", "").Trim();
                                                        if (refType != "")
                                                        {
                                                            // ref_type is read as an integer, and the value 1
                                                            // decides which copy stays visible in the duplicate
                                                            // check below.
                                                            article.OnlineRefType = int.Parse(refType);
                                                        }
                                                    }
                                                    else if (strElement.IndexOf("ref_name:") == 0)
                                                    {
                                                        string refName = strElement.Replace("ref_name:", "").Trim();

                                                        article.OnlineRefName = refName;
                                                    }
                                                    else if (strElement.IndexOf("ref_link:") == 0)
                                                    {
                                                        string refLink = strElement.Replace("ref_link:", "").Trim();

                                                        article.OnlineRefLink = refLink;
                                                    }
                                                    else if (strElement.IndexOf("dupKey:") == 0)
                                                    {
                                                    }
                                                    else if (strElement.IndexOf("sameCount:") == 0)
                                                    {
                                                    }
                                                    else if (strElement.IndexOf("incPhoto:") == 0)
                                                    {
                                                    }
                                                    else if (strElement.IndexOf("incVod:") == 0)
                                                    {
                                                        string incVod = strElement.Replace("incVod:", "").Trim();

                                                        // bool.Parse accepts only true or false, ignoring
                                                        // case and surrounding whitespace. Any other text
                                                        // goes to the per-entry catch.
                                                        article.bIsExistVideoClipOnNews = bool.Parse(incVod);
                                                    }
                                                    else if (strElement.IndexOf("incGif:") == 0)
                                                    {
                                                        string incGif = strElement.Replace("incGif:", "").Trim();

                                                        article.bIncGif = bool.Parse(incGif);
                                                    }
                                                    else if (strElement.IndexOf("mapPaper:") == 0)
                                                    {
                                                        article.strMatchingPaperArticleSerial = strElement.Replace("mapPaper:", "").Trim();
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    System.Diagnostics.Trace.WriteLine(ex.Message);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else if (fields[i].Equals("Sentiment"))
                                    {
                                        int sentiment;
                                        // Same sentiment rules as the paper parse: a negative
                                        // value marks the article negative, and unparsable text
                                        // changes nothing.
                                        bool isOk = int.TryParse(item.InnerText, out sentiment);

                                        if (isOk)
                                        {
                                            if (sentiment < 0)
                                                article.IsNegativeArticle = true;

                                            article.Sentiment = sentiment;
                                        }
                                    }
                                    else if (fields[i].Equals("SentimentRate"))
                                    {
                                        if (item != null && item.InnerText != "")
                                        {
                                            // Uses the same three-part rate format and
                                            // culture-dependent parsing as the paper parse.
                                            var arrSentimentRate = item.InnerText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                                            if (arrSentimentRate.Count() == 3)
                                            {
                                                article.SentimentRatePos = float.Parse(arrSentimentRate[0]);
                                                article.SentimentRateNeu = float.Parse(arrSentimentRate[1]);
                                                article.SentimentRateNeg = float.Parse(arrSentimentRate[2]);
                                            }
                                        }
                                    }
                                }
                            }


                            // An article whose title is the empty string is neither checked for
                            // duplicates nor added, because the add calls below sit inside this
                            // check.
                            if (article.strTitle != "")
                            {
                                // Online 기사 중복시 Naver 기사 우선 표시

                                foreach (var online_article in colAllSearchArticle)
                                {
                                    // Listed articles that are already hidden are passed over, so
                                    // a new article is compared only with visible ones.
                                    if (online_article.IsHideInSearchList == true) continue;

                                    string ONLINE_DATE = online_article.strMediaDate.Replace("-", "");
                                    // Dashes are removed and only the first 8 characters are
                                    // compared. This lets a stored media date line up with the
                                    // dash-stripped date of the new article.
                                    if (ONLINE_DATE.Length > 7)
                                        ONLINE_DATE = ONLINE_DATE.Substring(0, 8);

                                    // Two articles count as the same story when the title, the
                                    // media name and the dash-free date all match exactly.
                                    if (online_article.strTitle == article.strTitle
                                                && online_article.strMediaData == article.strMediaData
                                                && ONLINE_DATE == article.strMediaDate.Replace("-", ""))
                                    {
                                        // A reference type of 1 wins. If the new article has it,
                                        // the listed copy is hidden; otherwise, if the listed one
                                        // has it, the new article is hidden. When both have it,
                                        // the new article stays visible. Both cases stop at the
                                        // first match.
                                        if (article.OnlineRefType == 1)
                                        {
                                            article.IsHideInSearchList = false;
                                            online_article.IsHideInSearchList = true;

                                            break;
                                        }
                                        else if (online_article.OnlineRefType == 1)
                                        {
                                            article.IsHideInSearchList = true;
                                            online_article.IsHideInSearchList = false;

                                            break;
                                        }
                                        else
                                        {
                                            // Without two timestamps of at least 14 digits the
                                            // times cannot be compared, so the new article is
                                            // hidden and the search stops.
                                            if (online_article.strOnlineArticleDateTime.Length < 14 || article.strOnlineArticleDateTime.Length < 14)
                                            {
                                                article.IsHideInSearchList = true;
                                                break;
                                            }

                                            string strDigits = online_article.strOnlineArticleDateTime;
                                            strDigits = strDigits.Replace(":", "");
                                            strDigits = strDigits.Replace("-", "");
                                            strDigits = strDigits.Replace(" ", "");

                                            // The digits are read as yyyyMMddHHmmss. An impossible
                                            // value such as month 13 makes the DateTime
                                            // constructor throw, and this method has no catch for
                                            // that exception.
                                            DateTime listedTime = new DateTime(int.Parse(strDigits.Substring(0, 4)), int.Parse(strDigits.Substring(4, 2)), int.Parse(strDigits.Substring(6, 2)),
                                                     int.Parse(strDigits.Substring(8, 2)), int.Parse(strDigits.Substring(10, 2)), int.Parse(strDigits.Substring(12, 2)));


                                            strDigits = article.strOnlineArticleDateTime;
                                            strDigits = strDigits.Replace(":", "");
                                            strDigits = strDigits.Replace("-", "");
                                            strDigits = strDigits.Replace(" ", "");

                                            DateTime newTime = new DateTime(int.Parse(strDigits.Substring(0, 4)), int.Parse(strDigits.Substring(4, 2)), int.Parse(strDigits.Substring(6, 2)),
                                                     int.Parse(strDigits.Substring(8, 2)), int.Parse(strDigits.Substring(10, 2)), int.Parse(strDigits.Substring(12, 2)));


                                            // The earlier story is hidden, and on a tie the new one
                                            // is hidden. Unlike the portal cases, this branch has
                                            // no break, so the loop keeps going and can hide
                                            // further matches.
                                            if (newTime > listedTime)
                                                online_article.IsHideInSearchList = true;
                                            else
                                                article.IsHideInSearchList = true;
                                        }
                                    }
                                }

                                // The new article is added whether or not it was marked hidden
                                // above, and the flag goes with it. Grouping follows the same
                                // rules as the paper parse.
                                if (SearchGroup.SearchResultGroupingEnable && IS_EXIST_GROUP_NO)
                                {
                                    var relative_articles = page.colSearchArticle.Where(x => x.Index.Equals(article.GroupNo)).ToList();

                                    KeyValuePair<int, int> groupAnchor = new KeyValuePair<int, int>();

                                    if (relative_articles.Count > 0)
                                    {
                                        int nCount = relative_articles.Count;
                                        if (nCount.Equals(0) == false)
                                        {
                                            // As in the paper parse, the anchor is a matching
                                            // article's uniqKey paired with the match count, or
                                            // (0, 0) when nothing matches.
                                            groupAnchor = relative_articles.Select(x => new KeyValuePair<int, int>(x.uniqKey, relative_articles.Count)).ToDictionary(x => x.Key, x => x.Value).First();
                                        }
                                    }
                                    AddArticleAndRemoveSearchOnlineArticle(article, groupAnchor, page);
                                }
                                else
                                    AddArticleAndRemoveSearchOnlineArticle(article, new KeyValuePair<int, int>(0, 0), page);
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    string XML_MESSAGE = e.Message;

                    // Nothing is logged on this path. The reader is closed and the page count read
                    // before the error is returned.
                    jsonReaders.Close();
                }

                return nTotalPages;
            });
        }
    }
}
