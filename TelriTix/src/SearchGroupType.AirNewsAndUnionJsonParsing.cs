/*
 * Turns a JSON search response into article objects and merges them into the current search
 * results. Each parser loads the JSON into an XmlDocument through the standard JSON-to-XML reader,
 * reads the page and hit counts, and splits the "Fields" header into column names. It then fills
 * one SearchArticle per entry of the Article array by matching each child's position against those
 * names. Before adding an article it compares it with the visible articles in colAllSearchArticle
 * to hide duplicates, and works out its group pair from the page's list. The air-news parser sends
 * every article to the air-news add path, while the union parser picks the paper, online or
 * air-news path from each entry's media type.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace TelriTix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Xml;
    using Spire.Pdf;
    using Spire.Pdf.Annotations;
    using Spire.Pdf.Fields;
    using WpfScreenHelper;

    public partial class SearchGroupType : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the TotalPage value from the response, or 0 when there is no data, no readable
        /// page count, or no TotalNum. As a side effect it sets strSearchResultAllCount_AirNews and
        /// adds each parsed article to the page through AddArticleAndRemoveSearchAirNewsArticle.
        /// </summary>
        public async Task<int> ParseAirNewsJSON(string strJsonData, SearchGroupPage page)
        {
            // The whole parse runs on a thread-pool thread. That includes the writes to
            // SearchGroup, the duplicate flags on existing articles and the add calls.
            return await Task.Run(() =>
            {
                int TotalPage = 0;

                // The response counts as empty when it starts with "no_data", is the empty string,
                // or holds a "no_data":true member. In each of these cases the air-news count is
                // reset to "0" and nothing is parsed.
                if (strJsonData.IndexOf("no_data") == 0 || strJsonData == "" || strJsonData.IndexOf("\"no_data\":true") != -1)
                {
                    this.SearchGroup.strSearchResultAllCount_AirNews = "0";
                    return TotalPage;
                }

                // The standard JSON reader maps the document to XML: the top object becomes an
                // element named root, each member becomes a child element, and array entries
                // become child elements of the array's element.
                byte[] bytetStreamData = Encoding.UTF8.GetBytes(strJsonData);

                XmlDocument xmlDataDoc = new XmlDocument();
                XmlDictionaryReader jsonReader = JsonReaderWriterFactory.CreateJsonReader(bytetStreamData, XmlDictionaryReaderQuotas.Max);

                try
                {
                    if (!jsonReader.IsEmptyElement)
                    {
                        // Load consumes the whole reader. The reader is closed straight
                        // afterwards, because everything below works only on xmlDataDoc.
                        xmlDataDoc.Load(jsonReader);
                        jsonReader.Close();

                        XmlNode root = xmlDataDoc.SelectSingleNode("//root");

                        // The path starts with //, so it searches the whole document rather than
                        // just below root. A missing TotalPage leaves the result at 0.
                        XmlNode nodeTotalpage = root.SelectSingleNode("//TotalPage");
                        if (nodeTotalpage != null)
                        {
                            TotalPage = Convert.ToInt32(nodeTotalpage.InnerText);
                        }

                        XmlNode nodeTotalNum = root.SelectSingleNode("//TotalNum");

                        // Without TotalNum the method stops here and returns 0, even if a
                        // TotalPage value was read above, so no article in this response is added.
                        if (nodeTotalNum == null)
                        {
                            this.SearchGroup.strSearchResultAllCount_AirNews = "0";

                            return 0;
                        }

                        this.SearchGroup.strSearchResultAllCount_AirNews = nodeTotalNum.InnerText;

                        // The column-name list is looked up under "Fields" first and under
                        // "Fileds" only when the first lookup finds nothing.
                        XmlNode nodefields = root.SelectSingleNode("//Fields");
                        if (nodefields == null)
                        {
                            nodefields = root.SelectSingleNode("//Fileds");
                        }

                        // Column names are separated by "||". For example, "Serial||Title||MdName"
                        // gives three names, and for each article the first child is read as
                        // Serial, the second as Title and the third as MdName.
                        string[] fields = nodefields.InnerText.Split(new string[] { "||" }, StringSplitOptions.None);

                        // Each child of the Article element is one article entry. Its own children
                        // are the column values, in the same order as the names.
                        XmlNodeList articlelist = root.SelectSingleNode("//Article").ChildNodes;

                        // Counts only the direct children of root. The response is treated as
                        // grouped when any of them is named TotalGroup, and the grouping step
                        // further down uses this flag.
                        bool isGroupedArticle = (root.Cast<XmlNode>().Count(x => x.Name.Equals("TotalGroup")) == 0) ? false : true;
                        foreach (XmlNode article in articlelist)
                        {
                            // A fresh object is built for every entry, so no field value carries
                            // over from one article to the next.
                            SearchArticle objArticle = new SearchArticle();

                            XmlNodeList childlist = article.ChildNodes;

                            for (int i = 0; i < childlist.Count; i++)
                            {
                                XmlNode article_node = childlist.Item(i);

                                // Values past the end of the name list are skipped, and names past
                                // the last value are never visited. Only the first branch whose
                                // name matches a column applies, so a name listed twice in the
                                // chain is handled by its earlier branch.
                                if (fields.Length > i)
                                {
                                    if (fields[i].Equals("Serial")) { objArticle.strSerial = article_node.InnerText; }
                                    else if (fields[i].Equals("Category")) { objArticle.strCategory = article_node.InnerText; }
                                    else if (fields[i].Equals("Title"))
                                    {
                                        // The title is HTML-decoded and trimmed before CR and LF
                                        // are removed. Line breaks inside a title are dropped, not
                                        // turned into spaces, so the text on either side joins
                                        // directly.
                                        string title = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim();

                                        title = title.Replace("\r", "");
                                        title = title.Replace("\n", "");

                                        objArticle.strTitle = new Util().convertXmlEscapeChars(title);
                                    }
                                    else if (fields[i].Equals("Reporter")) { objArticle.strReporter = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("TitleSub")) { objArticle.strSubTitle = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("Coordinate")) { objArticle.strOnlineArticleURL = article_node.InnerText; }
                                    else if (fields[i].Equals("MdName")) { objArticle.strMediaData = article_node.InnerText; }
                                    else if (fields[i].Equals("GroupNo"))
                                    {
                                        // An empty group number leaves GroupNo untouched.
                                        // Non-empty text goes to int.Parse, which throws on a
                                        // non-number, and that exception is not caught inside this
                                        // method.
                                        string strGroupNum = article_node.InnerText;
                                        if (strGroupNum != "")
                                        {
                                            objArticle.GroupNo = int.Parse(strGroupNum.Trim());
                                        }
                                    }
                                    else if (fields[i].Equals("TEMP_GN_ArticleTime"))
                                    {
                                        string strTemp = article_node.InnerText;

                                        // Removing spaces, dashes and colons turns text shaped
                                        // like "YYYY-MM-DD hh:mm:ss" into the fourteen digits
                                        // "YYYYMMDDhhmmss". The duplicate check below needs
                                        // exactly that form.
                                        strTemp = strTemp.Replace(" ", "");
                                        strTemp = strTemp.Replace("-", "");
                                        strTemp = strTemp.Replace(":", "");
                                        objArticle.strOnlineArticleDateTime = strTemp;

                                        // strMediaDate is rebuilt as "YYYY-MM-DD" from the first
                                        // eight digits only when at least eight remain. Shorter
                                        // text leaves the media date as it was.
                                        if (strTemp.Length >= 8)
                                        {
                                            objArticle.strMediaDate = strTemp.Substring(0, 4) + "-" + strTemp.Substring(4, 2) + "-" + strTemp.Substring(6, 2);
                                        }
                                    }
                                    else if (fields[i].Equals("MdOid")) { objArticle.strOnlineMediaCode = article_node.InnerText; }
                                    else if (fields[i].Equals("Reporter")) { objArticle.strReporter = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("TitleSub")) { objArticle.strSubTitle = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("Content"))
                                    {
                                        Util u = new Util();

                                        // The body is HTML-decoded and passed through the XML
                                        // escape converter before line-break tags are rewritten.
                                        string strContents = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim();
                                        strContents = u.convertXmlEscapeChars(strContents);

                                        // Raising "<br" to "<BR" first lets the three upper-case
                                        // patterns below also match "<br>", "<br/>" and "<br />".
                                        strContents = strContents.Replace("<br", "<BR");
                                        strContents = strContents.Replace("<BR>", "\r\n");
                                        strContents = strContents.Replace("<BR/>", "\r\n");
                                        strContents = strContents.Replace("<BR />", "\r\n");

                                        strContents = StringUtil.StringTrimEx(strContents);
                                        strContents = StringUtil.RemoveHtmlImgTag(strContents);

                                        // After the helper calls, every line break is flattened:
                                        // LF becomes a space and CR is removed. A CR LF pair made
                                        // from a break tag therefore ends as one space, and the
                                        // stored body is a single line.
                                        strContents = strContents.Replace("\n", " ");
                                        strContents = strContents.Replace("\r", "");

                                        objArticle.strContents = strContents;
                                    }
                                    else if (fields[i].Equals("Keywords"))
                                    {
                                        // The exclusion list is the search group's space-separated
                                        // strKeywordExclude, upper-cased. A keyword is then kept
                                        // only when its upper-cased text is not one of those
                                        // words.
                                        string[] keywords = this.SearchGroup.strKeywordExclude.ToUpper().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (XmlNode node in article_node.ChildNodes)
                                        {
                                            string key = node.InnerText.ToUpper();
                                            if (keywords.FindIndex(x => x == key) == -1)
                                            {
                                                // Kept keywords go into two lists. strKeyword
                                                // replaces the keyword's inner spaces with
                                                // underscores, while strSearchResultKeywords keeps
                                                // them. For example, a kept keyword "blue sky" adds
                                                // "blue_sky " to the first list and "blue sky " to
                                                // the second.
                                                objArticle.strKeyword += node.InnerText.Replace(" ", "_") + " ";
                                                objArticle.strSearchResultKeywords += node.InnerText + " ";
                                            }
                                        }

                                        // The trailing separator is trimmed and both lists are
                                        // upper-cased. The example above ends as "BLUE_SKY" and
                                        // "BLUE SKY".
                                        objArticle.strKeyword = objArticle.strKeyword.TrimEnd().ToUpper();
                                        objArticle.strSearchResultKeywords = objArticle.strSearchResultKeywords.TrimEnd().ToUpper();
                                    }
                                    else if (fields[i].Equals("TypeMeta"))
                                    {
                                        // Each TypeMeta item is a "prefix:value" string. A failure
                                        // on one item is only traced, and the remaining items are
                                        // still read.
                                        try
                                        {
                                            foreach (XmlNode item in article_node.ChildNodes)
                                            {
                                                if (item != null && item.InnerText != "")
                                                {
                                                    string str = item.InnerText;

                                                    try
                                                    {
                                                        if (str.IndexOf("program:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("newsSrc:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("vod:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("vod:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("newsType:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("newsId:") == 0)
                                                        {
                                                            // Of the prefixes tested here, newsId: is the one
                                                            // whose value is stored. Everything after the
                                                            // prefix, trimmed, becomes strAirNewsID.
                                                            objArticle.strAirNewsID = str.Replace("newsId:", "").Trim();
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        System.Diagnostics.Trace.WriteLine(e.Message);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            System.Diagnostics.Trace.WriteLine(e.Message);
                                        }
                                    }
                                    else if (fields[i].Equals("Sentiment"))
                                    {
                                        // Text that is not an integer leaves both fields
                                        // unchanged. Any negative score also marks the article as
                                        // negative; for example, "-2" sets Sentiment to -2 and
                                        // IsNegativeArticle to true.
                                        if (int.TryParse(article_node.InnerText, out int sentiment))
                                        {
                                            if (sentiment < 0)
                                                objArticle.IsNegativeArticle = true;

                                            objArticle.Sentiment = sentiment;
                                        }
                                    }
                                    else if (fields[i].Equals("SentimentRate"))
                                    {
                                        if (article_node != null && article_node.InnerText != "")
                                        {
                                            // The rates must come as three '|'-separated parts in
                                            // positive, neutral, negative order. Empty parts are
                                            // removed before counting, so "0.2||0.3" yields two
                                            // parts and no rate is set.
                                            string[] SentimentRatePosNeuNeg = article_node.InnerText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                                            if (SentimentRatePosNeuNeg.Count() == 3)
                                            {
                                                // float.Parse uses the current culture. A part it
                                                // cannot read throws, and nothing in this method
                                                // catches that exception.
                                                objArticle.SentimentRatePos = float.Parse(SentimentRatePosNeuNeg[0]);
                                                objArticle.SentimentRateNeu = float.Parse(SentimentRatePosNeuNeg[1]);
                                                objArticle.SentimentRateNeg = float.Parse(SentimentRatePosNeuNeg[2]);
                                            }
                                        }
                                    }
                                }
                            }

                            // An article whose title came out as the empty string is neither
                            // compared with the existing articles nor added to the page.
                            if (objArticle.strTitle != "")
                            {
                                // Only articles still visible in the list take part in the
                                // comparison. Once an article is hidden here, later entries are
                                // never compared against it.
                                foreach (Article item in this.colAllSearchArticle)
                                {
                                    if (item.IsHideInSearchList == false)
                                    {
                                        string strDate = item.strMediaDate.Replace("-", "");
                                        if (strDate.Length > 7)
                                            strDate = strDate.Substring(0, 8);

                                        // Two entries count as the same story when the title, the
                                        // media name and the date all match. The stored date has
                                        // its dashes removed and is cut to its first eight
                                        // characters, then compared with the dash-free new date.
                                        if (item.strTitle == objArticle.strTitle
                                            && item.strMediaData == objArticle.strMediaData
                                            && strDate == objArticle.strMediaDate.Replace("-", ""))
                                        {
                                            // When the new article has OnlineRefType 1, it stays
                                            // visible and the stored one is hidden. In the
                                            // air-news parser, nothing in this method sets
                                            // OnlineRefType.
                                            if (objArticle.OnlineRefType == 1)
                                            {
                                                objArticle.IsHideInSearchList = false;
                                                item.IsHideInSearchList = true;

                                                break;
                                            }
                                            else if (item.OnlineRefType == 1)
                                            {
                                                objArticle.IsHideInSearchList = true;
                                                item.IsHideInSearchList = false;

                                                break;
                                            }
                                            else
                                            {
                                                // If either time is shorter than fourteen
                                                // characters, the times cannot be compared. The new
                                                // article is hidden and the existing one kept.
                                                if (item.strOnlineArticleDateTime.Length < 14 || objArticle.strOnlineArticleDateTime.Length < 14)
                                                {
                                                    objArticle.IsHideInSearchList = true;

                                                    break;
                                                }

                                                string strTemp = item.strOnlineArticleDateTime;
                                                strTemp = strTemp.Replace(":", "");
                                                strTemp = strTemp.Replace("-", "");
                                                strTemp = strTemp.Replace(" ", "");
                                                // The fourteen digits are read as year, month, day,
                                                // hour, minute and second. A value out of range for
                                                // DateTime throws here.
                                                DateTime savedTime = new DateTime(int.Parse(strTemp.Substring(0, 4)), int.Parse(strTemp.Substring(4, 2)), int.Parse(strTemp.Substring(6, 2)), int.Parse(strTemp.Substring(8, 2)), int.Parse(strTemp.Substring(10, 2)), int.Parse(strTemp.Substring(12, 2)));

                                                strTemp = objArticle.strOnlineArticleDateTime;
                                                strTemp = strTemp.Replace(":", "");
                                                strTemp = strTemp.Replace("-", "");
                                                strTemp = strTemp.Replace(" ", "");
                                                var currentTime = new DateTime(int.Parse(strTemp.Substring(0, 4)), int.Parse(strTemp.Substring(4, 2)), int.Parse(strTemp.Substring(6, 2)), int.Parse(strTemp.Substring(8, 2)), int.Parse(strTemp.Substring(10, 2)), int.Parse(strTemp.Substring(12, 2)));

                                                // The later copy is kept. For example, if the stored
                                                // copy is at 09:00:00 and the new one at 10:30:00 on
                                                // the same day, the stored one is hidden. A tie
                                                // hides the new one. This branch has no break, so
                                                // the loop goes on checking other visible articles.
                                                if (currentTime > savedTime)
                                                    item.IsHideInSearchList = true;
                                                else
                                                    objArticle.IsHideInSearchList = true;
                                            }
                                        }
                                    }
                                }

                                // These are the page's articles whose Index equals the new
                                // article's GroupNo.
                                var relative_articles = page.colSearchArticle.Where(x => x.Index.Equals(objArticle.GroupNo)).ToList();
                                KeyValuePair<int, int> Group = new KeyValuePair<int, int>(0, 0);
                                // Group stays (0, 0) unless grouping is switched on for the search
                                // group, this response is grouped, and at least one page article
                                // matches the group number.
                                if (this.SearchGroup.SearchResultGroupingEnable & isGroupedArticle)
                                {
                                    var GroupCount = relative_articles.Count;
                                    if (!GroupCount.Equals(0))
                                    {
                                        // The pair joins a uniqKey from the matches with the
                                        // number of matches; for example, three matches give a
                                        // pair whose value is 3. ToDictionary throws if two
                                        // matches share a uniqKey.
                                        Group = relative_articles.Select(x => new KeyValuePair<int, int>(x.uniqKey, relative_articles.Count)).ToDictionary(x => x.Key, x => x.Value).First();
                                    }
                                }

                                // The add is done article by article, so articles added earlier in
                                // the same response are already on the page when later entries
                                // compute their Group.
                                this.AddArticleAndRemoveSearchAirNewsArticle(objArticle, Group, page);
                            }
                        }
                    }
                }
                catch (XmlException ex)
                {
                    // Only malformed XML from the JSON reader ends up here. The reader is closed,
                    // and the page count read so far is returned. Any other exception leaves
                    // Task.Run and faults the returned task.
                    string strErr = ex.Message;

                    jsonReader.Close();
                }

                return TotalPage;
            });
        }

        /// <summary>
        /// Parses a mixed response holding paper, online and air-news entries. It returns TotalPage
        /// the same way as the air-news parser, but it reads no TotalNum and sets the three result
        /// counts only when the response is empty.
        /// </summary>
        public async Task<int> ParseUnionJSON(string strJsonData, SearchGroupPage page)
        {
            return await Task.Run(() =>
            {
                int TotalPage = 0;

                // An empty response resets the paper, online and air-news counts together, because
                // one union response stands for all three.
                if (strJsonData.IndexOf("no_data") == 0 || strJsonData == "" || strJsonData.IndexOf("\"no_data\":true") != -1)
                {
                    this.SearchGroup.strSearchResultAllCount_Paper = "0";
                    this.SearchGroup.strSearchResultAllCount_Online = "0";
                    this.SearchGroup.strSearchResultAllCount_AirNews = "0";

                    return TotalPage;
                }

                byte[] bytetStreamData = Encoding.UTF8.GetBytes(strJsonData);

                XmlDocument xmlDataDoc = new XmlDocument();
                XmlDictionaryReader jsonReader = JsonReaderWriterFactory.CreateJsonReader(bytetStreamData, XmlDictionaryReaderQuotas.Max);

                try
                {
                    if (!jsonReader.IsEmptyElement)
                    {
                        xmlDataDoc.Load(jsonReader);
                        jsonReader.Close();

                        XmlNode root = xmlDataDoc.SelectSingleNode("//root");

                        // As in the air-news parser, a missing TotalPage keeps the return value at
                        // 0, and the // path searches the whole document.
                        XmlNode nodeTotalpage = root.SelectSingleNode("//TotalPage");
                        if (nodeTotalpage != null)
                        {
                            TotalPage = Convert.ToInt32(nodeTotalpage.InnerText);
                        }

                        XmlNode nodefields = root.SelectSingleNode("//Fields");
                        if (nodefields == null)
                        {
                            nodefields = root.SelectSingleNode("//Fileds");
                        }

                        // The value at position i of each article is read as the i-th name in this
                        // "||"-separated list.
                        string[] fields = nodefields.InnerText.Split(new string[] { "||" }, StringSplitOptions.None);

                        XmlNodeList articlelist = root.SelectSingleNode("//Article").ChildNodes;

                        // A response is treated as grouped when root has a direct child named
                        // TotalGroup.
                        bool isGroupedArticle = (root.Cast<XmlNode>().Count(x => x.Name.Equals("TotalGroup")) == 0) ? false : true;

                        foreach (XmlNode article in articlelist)
                        {
                            SearchArticle objArticle = new SearchArticle();

                            XmlNodeList childlist = article.ChildNodes;

                            for (int i = 0; i < childlist.Count; i++)
                            {
                                XmlNode article_node = childlist.Item(i);

                                // A value is handled only when a column name exists for its
                                // position; extra values are ignored.
                                if (fields.Length > i)
                                {
                                    if (fields[i].Equals("Serial")) { objArticle.strSerial = article_node.InnerText; }
                                    else if (fields[i].Equals("Title"))
                                    {
                                        string title = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim();

                                        title = title.Replace("\r", "");
                                        title = title.Replace("\n", "");

                                        objArticle.strTitle = new Util().convertXmlEscapeChars(title);
                                    }
                                    else if (fields[i].Equals("Category")) { objArticle.strCategory = article_node.InnerText; }
                                    else if (fields[i].Equals("Reporter")) { objArticle.strReporter = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("TitleSub")) { objArticle.strSubTitle = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("Coordinate"))
                                    {
                                        string strTemp = article_node.InnerText;
                                        // A value that starts with "http" is stored as the online
                                        // article's address. Any other non-empty value is kept as
                                        // a coordinate string and measured below.
                                        if (strTemp.IndexOf("http") == 0)
                                        {
                                            objArticle.strOnlineArticleURL = strTemp;
                                        }
                                        else if (strTemp != "")
                                        {
                                            objArticle.strCoordinate = strTemp;

                                            try
                                            {
                                                var shapePoints = new List<System.Drawing.Point>();
                                                // Points are written as "x,y" pairs joined by '|'. A
                                                // pair without a comma, or with a part that is not
                                                // an integer, throws and goes to the catch.
                                                // strCoordinate is still kept, but the size is not
                                                // set.
                                                string[] TxtPoints = objArticle.strCoordinate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                                for (int i1 = 0; i1 < TxtPoints.Length; i1++)
                                                {
                                                    int x = int.Parse(TxtPoints[i1].Substring(0, TxtPoints[i1].IndexOf(",")));
                                                    int y = int.Parse(TxtPoints[i1].Substring(TxtPoints[i1].IndexOf(",") + 1));
                                                    System.Drawing.Point objPoint = new System.Drawing.Point(x, y);
                                                    shapePoints.Add(objPoint);
                                                }

                                                // This part convert a recorded rectangle to the particular places as a shape.
                                                var gp = new System.Drawing.Drawing2D.GraphicsPath();
                                                // A line is drawn between each pair of neighbouring
                                                // points, so the bounds cover every listed point.
                                                for (int i2 = 1; i2 < shapePoints.Count; i2++)
                                                    gp.AddLine(shapePoints[i2 - 1], shapePoints[i2]);

                                                var rect = gp.GetBounds();
                                                // The size is set only when the bounds have positive
                                                // width and height. A single point, or points all on
                                                // one horizontal or vertical line, leaves it unset.
                                                if (rect.Width > 0 && rect.Height > 0)
                                                {
                                                    // One is added to each truncated side so that both
                                                    // end points are counted. For example, the points
                                                    // "10,20|110,20|110,80|10,80" give bounds 100 by 60
                                                    // and a size of 101 by 61.
                                                    objArticle.szArticleOrgSize = new Size((int)rect.Width + 1, (int)rect.Height + 1);
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                System.Diagnostics.Trace.WriteLine(e.Message);
                                            }
                                        }
                                    }
                                    else if (fields[i].Equals("MdName")) { objArticle.strMediaData = article_node.InnerText; }
                                    else if (fields[i].Equals("GroupNo"))
                                    {
                                        string strGroupNum = article_node.InnerText;
                                        if (strGroupNum != "")
                                        {
                                            try
                                            {
                                                // Unlike the air-news parser, a group number that
                                                // cannot be read becomes -1 here, and parsing
                                                // continues with the next value.
                                                objArticle.GroupNo = int.Parse(strGroupNum.Trim());
                                            }
                                            catch (Exception e)
                                            {
                                                objArticle.GroupNo = -1;

                                                System.Diagnostics.Trace.WriteLine(e.Message);
                                            }
                                        }
                                    }
                                    else if (fields[i].Equals("TEMP_GN_ArticleTime"))
                                    {
                                        // The time is reduced to digits as in the air-news parser.
                                        // Its first eight digits become strMediaDate, which the
                                        // duplicate check compares.
                                        string strTemp = article_node.InnerText;

                                        strTemp = strTemp.Replace(" ", "");
                                        strTemp = strTemp.Replace("-", "");
                                        strTemp = strTemp.Replace(":", "");
                                        objArticle.strOnlineArticleDateTime = strTemp;

                                        if (strTemp.Length >= 8)
                                        {
                                            objArticle.strMediaDate = strTemp.Substring(0, 4) + "-" + strTemp.Substring(4, 2) + "-" + strTemp.Substring(6, 2);
                                        }
                                    }
                                    else if (fields[i].Equals("MdOid")) { objArticle.strOnlineMediaCode = article_node.InnerText; }
                                    else if (fields[i].Equals("TitleSub")) { objArticle.strSubTitle = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim(); }
                                    else if (fields[i].Equals("Content"))
                                    {
                                        Util u = new Util();

                                        // The body goes through the same steps as in the air-news
                                        // parser: decoding, break tags to line breaks, the helper
                                        // calls, then flattening to one line.
                                        string strContents = System.Net.WebUtility.HtmlDecode(article_node.InnerText).Trim();
                                        strContents = u.convertXmlEscapeChars(strContents);

                                        strContents = strContents.Replace("<br", "<BR");
                                        strContents = strContents.Replace("<BR>", "\r\n");
                                        strContents = strContents.Replace("<BR/>", "\r\n");
                                        strContents = strContents.Replace("<BR />", "\r\n");

                                        strContents = StringUtil.StringTrimEx(strContents);
                                        strContents = StringUtil.RemoveHtmlImgTag(strContents);

                                        strContents = strContents.Replace("\n", " ");
                                        strContents = strContents.Replace("\r", "");

                                        objArticle.strContents = strContents;
                                    }
                                    else if (fields[i].Equals("Keywords"))
                                    {
                                        // Keywords on the exclusion list are left out, and the two
                                        // keyword lists are built as in the air-news parser.
                                        string[] keywords = this.SearchGroup.strKeywordExclude.ToUpper().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (XmlNode node in article_node.ChildNodes)
                                        {
                                            string key = node.InnerText.ToUpper();
                                            if (keywords.FindIndex(x => x == key) == -1)
                                            {
                                                objArticle.strKeyword += node.InnerText.Replace(" ", "_") + " ";
                                                objArticle.strSearchResultKeywords += node.InnerText + " ";
                                            }
                                        }

                                        objArticle.strKeyword = objArticle.strKeyword.TrimEnd().ToUpper();
                                        objArticle.strSearchResultKeywords = objArticle.strSearchResultKeywords.TrimEnd().ToUpper();
                                    }
                                    else if (fields[i].Equals("MediaType"))
                                    {
                                        // nArticleMode decides the add path at the end. "online"
                                        // sets 1 and "broad" sets 2. Any other media type leaves
                                        // the mode as it was, and mode 0 goes to the paper path.
                                        if (article_node.InnerText == "online")
                                        {
                                            objArticle.nArticleMode = 1;
                                        }
                                        else if (article_node.InnerText == "broad")
                                        {
                                            objArticle.nArticleMode = 2;
                                        }
                                    }
                                    else if (fields[i].Equals("TypeMeta"))
                                    {
                                        try
                                        {
                                            foreach (XmlNode item in article_node.ChildNodes)
                                            {
                                                if (item != null && item.InnerText != "")
                                                {
                                                    string str = item.InnerText;
                                                    try
                                                    {
                                                        // The prefixes are tested with their colons, so
                                                        // "crawlTimeOrg:" and "crawlTimeComment:" items do
                                                        // not match the "crawlTime:" test above them.
                                                        if (str.IndexOf("crawlTime:") == 0)
                                                        {
                                                            string strdata = str.Replace("crawlTime:", "").Trim();
                                                            if (strdata != "")
                                                            {
                                                                objArticle.CrawlTime = strdata;
                                                            }
                                                        }
                                                        else if (str.IndexOf("crawlTimeOrg:") == 0)
                                                        {
                                                            string strdata = str.Replace("crawlTimeOrg:", "").Trim();
                                                            if (strdata != "")
                                                            {
                                                                objArticle.CrawlTimeOrg = strdata;
                                                            }
                                                        }
                                                        else if (str.IndexOf("commentCount:") == 0)
                                                        {
                                                            // int.Parse, and bool.Parse in the incVod and incGif
                                                            // branches below, throw on bad text. Only that one
                                                            // item is skipped, through the inner catch.
                                                            objArticle.nNaverCommentCount = int.Parse(str.Replace("commentCount:", "").Trim());
                                                        }
                                                        else if (str.IndexOf("crawlTimeComment:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("ref_type:") == 0)
                                                        {
                                                            string strdata = str.Replace("ref_type:", "").Trim();
                                                            if (strdata != "")
                                                            {
                                                                // The reference type read here is what the duplicate
                                                                // check uses later. An article with ref_type 1 is
                                                                // kept visible over any other copy with the same
                                                                // title, media name and date.
                                                                objArticle.OnlineRefType = int.Parse(strdata);
                                                            }
                                                        }
                                                        else if (str.IndexOf("ref_name:") == 0)
                                                        {
                                                            objArticle.OnlineRefName = str.Replace("ref_name:", "").Trim();
                                                        }
                                                        else if (str.IndexOf("ref_link:") == 0)
                                                        {
                                                            objArticle.OnlineRefLink = str.Replace("ref_link:", "").Trim();
                                                        }
                                                        else if (str.IndexOf("dupKey:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("sameCount:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("incPhoto:") == 0)
                                                        {
                                                        }
                                                        else if (str.IndexOf("incVod:") == 0)
                                                        {
                                                            // bool.Parse accepts "true" or "false" in any letter
                                                            // case, with surrounding spaces; any other text
                                                            // throws and leaves the flag unchanged.
                                                            objArticle.bIsExistVideoClipOnNews = bool.Parse(str.Replace("incVod:", "").Trim());
                                                        }
                                                        else if (str.IndexOf("incGif:") == 0)
                                                        {
                                                            objArticle.bIncGif = bool.Parse(str.Replace("incGif:", "").Trim());
                                                        }
                                                        else if (str.IndexOf("mapPaper:") == 0)
                                                        {
                                                            // The mapPaper, mapOnline and mapUrl items store,
                                                            // after the prefix, the serials and address of
                                                            // matching articles of the other media types.
                                                            objArticle.strMatchingPaperArticleSerial = str.Replace("mapPaper:", "").Trim();
                                                        }
                                                        else if (str.IndexOf("mapOnline:") == 0)
                                                        {
                                                            objArticle.strMatchingOnlineArticleSerial = str.Replace("mapOnline:", "").Trim();
                                                        }
                                                        else if (str.IndexOf("mapUrl:") == 0)
                                                        {
                                                            objArticle.strMatchingOnlineArticleURL = str.Replace("mapUrl:", "").Trim();
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        System.Diagnostics.Trace.WriteLine(e.Message);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            System.Diagnostics.Trace.WriteLine(e.Message);
                                        }
                                    }
                                    else if (fields[i].Equals("Sentiment"))
                                    {
                                        // Sentiment is read as in the air-news parser: any
                                        // negative integer also marks the article as negative.
                                        if (int.TryParse(article_node.InnerText, out int sentiment))
                                        {
                                            if (sentiment < 0)
                                                objArticle.IsNegativeArticle = true;

                                            objArticle.Sentiment = sentiment;
                                        }
                                    }
                                    else if (fields[i].Equals("SentimentRate"))
                                    {
                                        if (article_node != null && article_node.InnerText != "")
                                        {
                                            // Rates are stored only when exactly three non-empty
                                            // '|'-separated parts are present.
                                            string[] SentimentRatePosNeuNeg = article_node.InnerText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                                            if (SentimentRatePosNeuNeg.Count() == 3)
                                            {
                                                objArticle.SentimentRatePos = float.Parse(SentimentRatePosNeuNeg[0]);
                                                objArticle.SentimentRateNeu = float.Parse(SentimentRatePosNeuNeg[1]);
                                                objArticle.SentimentRateNeg = float.Parse(SentimentRatePosNeuNeg[2]);
                                            }
                                        }
                                    }
                                }
                            }

                            // Only titled articles go on to the duplicate check and are added.
                            if (objArticle.strTitle != "")
                            {
                                foreach (Article item in this.colAllSearchArticle)
                                {
                                    if (item.IsHideInSearchList == false)
                                    {
                                        string strDate = item.strMediaDate.Replace("-", "");
                                        if (strDate.Length > 7)
                                            strDate = strDate.Substring(0, 8);

                                        // Two entries count as the same story when the title, the
                                        // media name and the date all match. The stored date has
                                        // its dashes removed and is cut to its first eight
                                        // characters, then compared with the dash-free new date.
                                        if (item.strTitle == objArticle.strTitle
                                            && item.strMediaData == objArticle.strMediaData
                                            && strDate == objArticle.strMediaDate.Replace("-", ""))
                                        {
                                            // ref_type 1 wins first. If neither copy has it, the
                                            // later crawl time decides.
                                            if (objArticle.OnlineRefType == 1)
                                            {
                                                objArticle.IsHideInSearchList = false;
                                                item.IsHideInSearchList = true;

                                                break;
                                            }
                                            else if (item.OnlineRefType == 1)
                                            {
                                                objArticle.IsHideInSearchList = true;
                                                item.IsHideInSearchList = false;

                                                break;
                                            }
                                            else
                                            {
                                                // With a time missing or shorter than fourteen
                                                // characters, the new article is the one hidden.
                                                if (item.strOnlineArticleDateTime.Length < 14 || objArticle.strOnlineArticleDateTime.Length < 14)
                                                {
                                                    objArticle.IsHideInSearchList = true;

                                                    break;
                                                }

                                                string strTemp = item.strOnlineArticleDateTime;
                                                strTemp = strTemp.Replace(":", "");
                                                strTemp = strTemp.Replace("-", "");
                                                strTemp = strTemp.Replace(" ", "");
                                                DateTime savedTime = new DateTime(int.Parse(strTemp.Substring(0, 4)), int.Parse(strTemp.Substring(4, 2)), int.Parse(strTemp.Substring(6, 2)), int.Parse(strTemp.Substring(8, 2)), int.Parse(strTemp.Substring(10, 2)), int.Parse(strTemp.Substring(12, 2)));

                                                strTemp = objArticle.strOnlineArticleDateTime;
                                                strTemp = strTemp.Replace(":", "");
                                                strTemp = strTemp.Replace("-", "");
                                                strTemp = strTemp.Replace(" ", "");
                                                var currentTime = new DateTime(int.Parse(strTemp.Substring(0, 4)), int.Parse(strTemp.Substring(4, 2)), int.Parse(strTemp.Substring(6, 2)), int.Parse(strTemp.Substring(8, 2)), int.Parse(strTemp.Substring(10, 2)), int.Parse(strTemp.Substring(12, 2)));

                                                // The newer copy stays visible; on an equal time the
                                                // new article is hidden. The loop continues after
                                                // this branch.
                                                if (currentTime > savedTime)
                                                    item.IsHideInSearchList = true;
                                                else
                                                    objArticle.IsHideInSearchList = true;
                                            }
                                        }
                                    }
                                }

                                // Group membership is found by matching the page articles' Index
                                // against GroupNo, which may be -1 after a failed parse.
                                var relative_articles = page.colSearchArticle.Where(x => x.Index.Equals(objArticle.GroupNo)).ToList();
                                KeyValuePair<int, int> Group = new KeyValuePair<int, int>(0, 0);
                                if (this.SearchGroup.SearchResultGroupingEnable & isGroupedArticle)
                                {
                                    var GroupCount = relative_articles.Count;
                                    if (!GroupCount.Equals(0))
                                    {
                                        // The value of the pair is the number of page articles in
                                        // the group; the key is a uniqKey from one of them.
                                        Group = relative_articles.Select(x => new KeyValuePair<int, int>(x.uniqKey, relative_articles.Count)).ToDictionary(x => x.Key, x => x.Value).First();
                                    }
                                }

                                // The article is sent to the add method for its media type. A mode
                                // other than 0, 1 or 2 adds nothing.
                                if (objArticle.nArticleMode == 0)
                                    this.AddArticleAndRemoveSearchPaperArticle(objArticle, Group, page);
                                else if (objArticle.nArticleMode == 1)
                                    this.AddArticleAndRemoveSearchOnlineArticle(objArticle, Group, page);
                                else if (objArticle.nArticleMode == 2)
                                    this.AddArticleAndRemoveSearchAirNewsArticle(objArticle, Group, page);
                            }
                        }
                    }
                }
                catch (XmlException ex)
                {
                    // Malformed JSON stops the whole parse. Articles added before the error stay
                    // on the page, and the page count read so far is returned.
                    string strErr = ex.Message;

                    jsonReader.Close();
                }

                return TotalPage;
            });
        }

        /// <summary>
        /// Scrapping is allowed unless the setting's online search mode is 1 and this group type is
        /// Online. The value is worked out on every read, and no change notification is raised from
        /// here.
        /// </summary>
        public bool ScrapButtonEnable
        {
            get
            {
                var IsCheckScrappedArticle = true;

                if (this.SearchGroup.window.setting.nOnlineSearchArticleEnableMode == 1 && this.Type == SearchGroupPageType.Online)
                    IsCheckScrappedArticle = false;

                return IsCheckScrappedArticle;
            }
        }
    }
}
