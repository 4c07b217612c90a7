 /*
  * Builds and holds the state for one kind of article search (paper, online, broadcast or
  * combined) inside a SearchGroup, and turns that group's first search item into an XML query
  * string. The constructor copies user settings from the group's window into the shared
  * SearchGroup and its searchfilter, so creating an instance changes filter state that other code
  * reading the group will see. Most sort and count properties store nothing here: they read and
  * write the SearchGroup and raise PropertyChanged on this object. MakePaperSingleSearchQueryXML
  * reads those values, the search item and the filter, and returns an smQuery document as text, or
  * an empty string if building it throws.
  */
 using log4net;
using TelriTix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace TelriTix
{
    public partial class SearchGroupType : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts from the ShowSearchArticleContentsEnable setting; MakePaperSingleSearchQueryXML
        /// reads it through the property to choose a paperContLen of 1000 or 0.
        /// </summary>
        private bool _ShowArticleContentsEnable;
        /// <summary>
        /// Backing value for SearchPageIndex. The constructor sets it to 0 through the property,
        /// and no range is checked on later sets.
        /// </summary>
        private int _SearchPageIndex;
        public int TotalPageCountPaper = 0;
        public int TotalPageCountOnline = 0;
        public bool IsRefresh = false;

        /// <summary>
        /// Exposes the shared list held by SearchResultSort. MakePaperSingleSearchQueryXML indexes
        /// it with SearchResultCountIndex and sends that entry's Key as the pd element.
        /// </summary>
        public static List<KeyValuePair<string, string>> lt_SearchResultCount
        {
            get { return SearchResultSort.lt_SearchResultCount; }
        }
        /// <summary>
        /// Maps Type to a fixed display label for each of the four known SearchGroupPageType
        /// values; any other value yields "Error".
        /// </summary>
        public string TypeName
        {
            get
            {
                if (this.Type == SearchGroupPageType.Paper)
                {
                    return "지면기사";
                }
                else if (this.Type == SearchGroupPageType.Online)
                {
                    return "온라인기사";
                }
                else if (this.Type == SearchGroupPageType.AirNews)
                {
                    return "방송기사";
                }
                else if (this.Type == SearchGroupPageType.Union)
                {
                    return "전체기사";
                }
                else
                    return "Error";
            }
        }
        /// <summary>
        /// Set only by the constructor, so one instance always describes the same result type.
        /// </summary>
        public SearchGroupPageType Type { get; private set; }

        /// <summary>
        /// Owning group set by the constructor. Sort indexes, grouping flags, the search item and
        /// the filter are all read from it, so changes made through it are visible to anything else
        /// holding the same group.
        /// </summary>
        public SearchGroup SearchGroup { get; private set; }
        /// <summary>
        /// Public backing field for colSearchPage. Assigning it directly skips the PropertyChanged
        /// notification that the property setter raises.
        /// </summary>
        public ObservableCollection<SearchGroupPage> _colSearchPage =
            new ObservableCollection<SearchGroupPage>();

        public ObservableCollection<Article> colAllSearchArticle = new ObservableCollection<Article>();

        public List<string> listOldArticleSerial = new List<string>();

        /// <summary>
        /// Requires SearchGroup, its window and window.setting to be non-null, because every step
        /// after the first two assignments dereferences them.
        /// </summary>
        public SearchGroupType(SearchGroup SearchGroup, SearchGroupPageType type)
        {
            this.SearchGroup = SearchGroup;
            this.Type = type;
            // Assigned through the property, so PropertyChanged is raised, but no handler can be
            // attached yet during construction.
            this.SearchPageIndex = 0;
            this._ShowArticleContentsEnable = SearchGroup.window.setting.ShowSearchArticleContentsEnable;

            // These assignments overwrite the group's current grouping and filter choices with the
            // saved user settings each time an instance is created.
            this.SearchGroup.SearchResultGroupingEnable = this.SearchGroup.window.setting.UseGroupArticle;
            this.SearchGroup.SearchResultGroupArticleHide = this.SearchGroup.window.setting.UseGroupArticleHide;
            this.SearchGroup.searchfilter.removeNoKwTitle = this.SearchGroup.window.setting.UseArticle_Except_Keyword1;
            this.SearchGroup.searchfilter.removeNoKwLead = this.SearchGroup.window.setting.UseArticle_Except_Keyword2;
            this.SearchGroup.searchfilter.removeNoKwReporter= this.SearchGroup.window.setting.UseArticle_Except_Keyword3;
            this.SearchGroup.searchfilter.removeNoKwContent= this.SearchGroup.window.setting.UseArticle_Except_Keyword4;
            this.SearchGroup.searchfilter.removePapered = this.SearchGroup.window.setting.UseArticle_Except1;
            this.SearchGroup.searchfilter.removeNoPhoto= this.SearchGroup.window.setting.UseArticle_Except2;
            // When the video filter feature is off, removeNoVideo and removeNoGif are forced to
            // false whatever UseArticle_Except3 and UseArticle_Except4 hold, so the query never
            // asks to drop articles without video or GIFs.
            if (!this.SearchGroup.window.setting.IsSearchVideoFilterEnable)
            {
                this.SearchGroup.searchfilter.removeNoVideo = false;
                this.SearchGroup.searchfilter.removeNoGif = false;
            }
            else
            {
                this.SearchGroup.searchfilter.removeNoVideo= this.SearchGroup.window.setting.UseArticle_Except3;
                this.SearchGroup.searchfilter.removeNoGif= this.SearchGroup.window.setting.UseArticle_Except4;
            }

            // These bounds feed the filterFactor: minCharNum is sent only when above 0 and
            // maxCharNum whenever above -1, so a maximum of 0 is still sent.
            this.SearchGroup.searchfilter.minCharNum= this.SearchGroup.window.setting.dText_MinCount;
            this.SearchGroup.searchfilter.maxCharNum= this.SearchGroup.window.setting.dText_MaxCount;
        }

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the event once for the null check and again for the call; with no subscribers
        /// nothing happens.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Replacing the whole collection raises a notification for colSearchPage. Adding or
        /// removing items relies on the ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<SearchGroupPage> colSearchPage
        {
            get { return this._colSearchPage; }
            set
            {
                this._colSearchPage = value;
                this.OnPropertyChanged("colSearchPage");
            }
        }
        public bool ShowArticleContentsEnable
        {
            get { return _ShowArticleContentsEnable; }
            set
            {
                _ShowArticleContentsEnable = value;
                this.OnPropertyChanged("ShowArticleContentsEnable");
            }
        }
        public int SearchPageIndex
        {
            get { return _SearchPageIndex; }
            set
            {
                _SearchPageIndex = value;
                OnPropertyChanged("SearchPageIndex");
            }
        }


        /// <summary>
        /// Stored on SearchGroup. It must be a valid index into lt_SearchResultCount when a query
        /// is built, or the lookup throws and the method returns an empty string.
        /// </summary>
        public int SearchResultCountIndex
        {
            get { return this.SearchGroup.SearchResultCountIndex; }
            set
            {
                this.SearchGroup.SearchResultCountIndex = value;
                this.OnPropertyChanged("SearchResultCountIndex");
            }
        }
        /// <summary>
        /// Private pass-through for the first sort field. The value is cast to SearchSortField, and
        /// the name "senti" triggers the pos/neg expansion in the query builder.
        /// </summary>
        int SearchResultNameIndex1
        {
            get { return this.SearchGroup.SearchResultNameIndex1; }
            set
            {
                this.SearchGroup.SearchResultNameIndex1 = value;
                this.OnPropertyChanged("SearchResultNameIndex1");
            }
        }
        /// <summary>
        /// Cast to SearchSortDirection for ordinary fields. When the field is "senti", 0 means pos
        /// then neg and 1 means neg then pos.
        /// </summary>
        public int SearchResultSortIndex1
        {
            get { return this.SearchGroup.SearchResultSortIndex1; }
            set
            {
                this.SearchGroup.SearchResultSortIndex1 = value;
                this.OnPropertyChanged("SearchResultSortIndex1");
            }
        }

        /// <summary>
        /// Second sort field. -1 here or in SearchResultSortIndex2 means no second sort is sent.
        /// </summary>
        int SearchResultNameIndex2
        {
            get { return this.SearchGroup.SearchResultNameIndex2; }
            set
            {
                this.SearchGroup.SearchResultNameIndex2 = value;
                this.OnPropertyChanged("SearchResultNameIndex2");
            }
        }
        public int SearchResultSortIndex2
        {
            get { return this.SearchGroup.SearchResultSortIndex2; }
            set
            {
                this.SearchGroup.SearchResultSortIndex2 = value;
                this.OnPropertyChanged("SearchResultSortIndex2");
            }
        }

        /// <summary>
        /// Third sort field. It is sent only when both the second and the third field and direction
        /// are all set, i.e. none is -1.
        /// </summary>
        int SearchResultNameIndex3
        {
            get { return this.SearchGroup.SearchResultNameIndex3; }
            set
            {
                this.SearchGroup.SearchResultNameIndex3 = value;
                this.OnPropertyChanged("SearchResultNameIndex3");
            }
        }
        public int SearchResultSortIndex3
        {
            get { return this.SearchGroup.SearchResultSortIndex3; }
            set
            {
                this.SearchGroup.SearchResultSortIndex3 = value;
                this.OnPropertyChanged("SearchResultSortIndex3");
            }
        }

        /// <summary>
        /// Forwards to SearchGroup, which the constructor also fills from the UseGroupArticle
        /// setting.
        /// </summary>
        public bool SearchResultGroupingEnable
        {
            get { return this.SearchGroup.SearchResultGroupingEnable; }
            set
            {
                this.SearchGroup.SearchResultGroupingEnable = value;
                this.OnPropertyChanged("SearchResultGroupingEnable");
            }
        }

        /// <summary>
        /// Serialises the first search item of the group into an smQuery document:
        /// queryGroup/queryFactor holds the keyword or custom query, commonFactor holds paging,
        /// sort and output options, and filterFactor is added only when filters are active. page
        /// becomes the sp element as given. Side effect: searchItem.onlyRep is overwritten before
        /// any XML is written, and the change stays even if the build later fails.
        /// </summary>
        public string MakePaperSingleSearchQueryXML(int page)
        {
            string listSearchGroupPageXML = "";
            try
            {
                XmlUtil xmlUtil = new XmlUtil();

                XmlDocument doc = new XmlDocument();
                // Adds the XML declaration as a processing instruction, so the returned InnerXml
                // begins with it.
                XmlProcessingInstruction xmlProc = doc.CreateProcessingInstruction("xml", "version=\"1.0\" "
                        + "encoding=\"UTF-8\"");
                doc.AppendChild(xmlProc);
                // smQuery is the document element. The namespace and schema location are written
                // as plain attributes on it.
                XmlElement root = doc.CreateElement("smQuery");
                root.SetAttribute("xmlns", "http://www.news-query.example/smQuery");
                root.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                root.SetAttribute("xsi:schemaLocation", "http://www.news-query.example/smQuery smQuery.xsd");
                doc.AppendChild(root);

                SearchItemGroup searchItemGroup = this.SearchGroup.searchItemGroup;
                // Only the first entry of listSearchItemAndGroup is used. If the list is empty, or
                // that entry is not a SearchItem, the exception is caught and the method returns
                // "".
                SearchItem searchItem = (SearchItem)this.SearchGroup.searchItemGroup.listSearchItemAndGroup[0];

                // onlyRep is the inverse of the group's "same-article filtering disabled" flag.
                // Filtering on means onlyRep is true.
                searchItem.onlyRep = !this.SearchGroup.SearchResultSameArticleFilteringDisable;

                XmlElement queryGroup = doc.CreateElement("queryGroup");
                // The operator comes from the item group, but only one queryFactor is written
                // beneath it.
                queryGroup.SetAttribute("operator", searchItemGroup.SearchOperator.ToString());
                root.AppendChild(queryGroup);
                XmlNode queryFactor = doc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                queryGroup.AppendChild(queryFactor);

                {
                    // Normal mode sends keyword and rm_keyword as CDATA. Custom query mode sends
                    // customQuery instead. All later fields of queryFactor are the same in both
                    // branches.
                    if (this.SearchGroup.IsCustomQueryMode == false)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("keyword", searchItem.keyword, queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("rm_keyword", searchItem.rm_keyword, queryFactor, doc);

                        xmlUtil.ParentNodeToAddXmlNodeElement("condition", searchItem.condition.ToString(), queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", searchItem.rm_condition.ToString(), queryFactor, doc);

                        // Each selected field becomes a searchField element. Choosing title also
                        // adds titleSub right after it, so title searches cover both.
                        foreach (SearchItemField e in searchItem.listSearchFields)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("searchField", e.ToString(), queryFactor, doc);
                            if (e == SearchItemField.title)
                                xmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor, doc);

                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("searchType", searchItem.searchType.ToString(), queryFactor, doc);

                        // Each Replace removes that token wherever it appears in the string, not
                        // only at the start. For example "abc0_jtb0_def0_" becomes "abc0_def0_";
                        // tokens not in this list pass through unchanged. papermedia must not be
                        // null here or Replace throws.
                        string papermedia = searchItem.papermedia;
                        papermedia = papermedia.Replace("jtb0_", "");
                        papermedia = papermedia.Replace("mbn0_", "");
                        papermedia = papermedia.Replace("tch0_", "");
                        papermedia = papermedia.Replace("cha0_", "");
                        papermedia = papermedia.Replace("ns10_", "");
                        papermedia = papermedia.Replace("nss0_", "");
                        papermedia = papermedia.Replace("ytn0_", "");
                        papermedia = papermedia.Replace("bx00_", "");
                        papermedia = papermedia.Replace("yht0_", "");
                        papermedia = papermedia.Replace("wow0_", "");
                        papermedia = papermedia.Replace("kbs0_", "");
                        papermedia = papermedia.Replace("kbs1_", "");
                        papermedia = papermedia.Replace("mbc0_", "");
                        papermedia = papermedia.Replace("obs0_", "");
                        papermedia = papermedia.Replace("sbs0_", "");

                        // The stripped papermedia is the one sent; the pri_sort step later splits
                        // the unstripped searchItem.papermedia.
                        xmlUtil.ParentNodeToAddXmlNodeElement("paper", papermedia, queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", searchItem.begin_date, queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("end_date", searchItem.end_date, queryFactor, doc);
                        // bool.ToString yields "True" or "False"; ToLower turns these into "true"
                        // and "false" for the query.
                        xmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", searchItem.evPubPrevDay.ToString().ToLower(), queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", searchItem.onlyHead.ToString().ToLower(), queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", searchItem.onlyRep.ToString().ToLower(), queryFactor, doc);
                    }
                    else
                    {
                        // The custom query text goes in as CDATA, so its characters reach the
                        // query without XML escaping. rm_keyword is not sent in this mode.
                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("customQuery", searchItem.customQuery, queryFactor, doc);

                        xmlUtil.ParentNodeToAddXmlNodeElement("condition", searchItem.condition.ToString(), queryFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", searchItem.rm_condition.ToString(), queryFactor, doc);
                        foreach (SearchItemField e in searchItem.listSearchFields)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("searchField", e.ToString(), queryFactor, doc);
                            if (e == SearchItemField.title)
                                xmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor, doc);
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("searchType", searchItem.searchType.ToString(), queryFactor, doc);
                        {
                            string papermedia = searchItem.papermedia;
                            papermedia = papermedia.Replace("jtb0_", "");
                            papermedia = papermedia.Replace("mbn0_", "");
                            papermedia = papermedia.Replace("tch0_", "");
                            papermedia = papermedia.Replace("cha0_", "");
                            papermedia = papermedia.Replace("ns10_", "");
                            papermedia = papermedia.Replace("nss0_", "");
                            papermedia = papermedia.Replace("ytn0_", "");
                            papermedia = papermedia.Replace("bx00_", "");
                            papermedia = papermedia.Replace("yht0_", "");
                            papermedia = papermedia.Replace("wow0_", "");
                            papermedia = papermedia.Replace("kbs0_", "");
                            papermedia = papermedia.Replace("kbs1_", "");
                            papermedia = papermedia.Replace("mbc0_", "");
                            papermedia = papermedia.Replace("obs0_", "");
                            papermedia = papermedia.Replace("sbs0_", "");
                            xmlUtil.ParentNodeToAddXmlNodeElement("paper", papermedia, queryFactor, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", searchItem.begin_date, queryFactor, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("end_date", searchItem.end_date, queryFactor, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", searchItem.evPubPrevDay.ToString().ToLower(), queryFactor, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", searchItem.onlyHead.ToString().ToLower(), queryFactor, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", searchItem.onlyRep.ToString().ToLower(), queryFactor, doc);
                        }
                    }
                }

                // commonFactor is a sibling of queryGroup under smQuery. It carries paging, sort,
                // output and grouping options that do not depend on custom query mode.
                XmlNode commonFactor = doc.CreateNode(XmlNodeType.Element, "commonFactor", null);
                root.AppendChild(commonFactor);

                // collection, fullCollection, paper and mdOid are always present but empty;
                // mediaType is always paper, whatever Type this instance has.
                xmlUtil.ParentNodeToAddXmlNodeElement("collection", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("fullCollection", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mediaType", SearchMediaType.paper.ToString(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("paper", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mdOid", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactor, doc);
                // pd is the Key of the chosen result-count entry. The index is not range-checked
                // here; a bad index throws and is caught below.
                xmlUtil.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[this.SearchResultCountIndex].Key.ToString(), commonFactor, doc);
                {
                    // The first sort element is always written, even when the second and third
                    // sort levels are unset.
                    XmlNode sort1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor.AppendChild(sort1);
                    {
                        // Any field whose enum name is not "senti" is written as one
                        // field/direction pair. "senti" is split into two sort elements on pos and
                        // neg, each with direction "a".
                        if ("senti" != ((SearchSortField)this.SearchResultNameIndex1).ToString())
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)this.SearchResultNameIndex1).ToString(), sort1, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)this.SearchResultSortIndex1).ToString(), sort1, doc);
                        }
                        else
                        {
                            // Direction index 0 puts pos first and then a second sort on neg. For
                            // example, first field senti with index 0 gives
                            // <sort><field>pos</field>...</sort><sort><field>neg</field>...</sort>.
                            if (this.SearchResultSortIndex1 == 0)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort1, doc);
                                xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1, doc);

                                XmlNode sort1_1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                                commonFactor.AppendChild(sort1_1);
                                xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort1_1, doc);
                                xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1_1, doc);

                            }
                            else if (this.SearchResultSortIndex1 == 1)
                            {
                                // Direction index 1 reverses the pair: neg first, then pos, both
                                // still with direction "a".
                                xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort1, doc);
                                xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1, doc);

                                XmlNode sort1_1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                                commonFactor.AppendChild(sort1_1);
                                xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort1_1, doc);
                                xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1_1, doc);
                            }
                        }
                        // The second sort level needs both its field and direction indexes set; -1
                        // in either skips it entirely.
                        if (this.SearchResultNameIndex2 != -1 && this.SearchResultSortIndex2 != -1)
                        {
                            XmlNode sort2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor.AppendChild(sort2);
                            if ("senti" != ((SearchSortField)this.SearchResultNameIndex2).ToString())
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)this.SearchResultNameIndex2).ToString(), sort2, doc);
                                xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)this.SearchResultSortIndex2).ToString(), sort2, doc);
                            }
                            else
                            {
                                if (this.SearchResultSortIndex2 == 0)
                                {
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort2, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2, doc);

                                    XmlNode sort2_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                                    commonFactor.AppendChild(sort2_2);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort2_2, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2_2, doc);

                                }
                                else if (this.SearchResultSortIndex2 == 1)
                                {
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort2, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2, doc);

                                    XmlNode sort2_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                                    commonFactor.AppendChild(sort2_2);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort2_2, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2_2, doc);
                                }
                            }
                        }
                        // The third level also checks the second level's indexes, so a third sort
                        // is never sent without a second one.
                        if (this.SearchResultNameIndex3 != -1 && this.SearchResultSortIndex3 != -1 && this.SearchResultNameIndex2 != -1 && this.SearchResultSortIndex2 != -1)
                        {
                            XmlNode sort3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor.AppendChild(sort3);

                            if ("senti" != ((SearchSortField)this.SearchResultNameIndex3).ToString())
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)this.SearchResultNameIndex3).ToString(), sort3, doc);
                                xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)this.SearchResultSortIndex3).ToString(), sort3, doc);
                            }
                            else
                            {
                                if (this.SearchResultSortIndex3 == 0)
                                {
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort3, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3, doc);

                                    XmlNode sort3_3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                                    commonFactor.AppendChild(sort3_3);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort3_3, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3_3, doc);

                                }
                                else if (this.SearchResultSortIndex3 == 1)
                                {
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort3, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3, doc);

                                    XmlNode sort3_3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                                    commonFactor.AppendChild(sort3_3);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort3_3, doc);
                                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3_3, doc);
                                }
                            }
                        }
                        // 사용자 설정의 매체 정렬 순서를 적용한다.
                        string order = "";
                        // When user media ordering is off, order stays empty and pri_sort is sent
                        // empty. When on, the saved order is read from the per-user INI (section
                        // "Media", key "Order") under the logged-in ID.
                        if (this.SearchGroup.window.setting.bUserMediaOrderEnable)
                        {
                            MainWindow window = SearchGroup.window;
                            INI iniUser = new INI("Setting", window.ui.strID);
                            string orderstr = iniUser.GetString("Media", "Order");
                            if (orderstr.Trim() != "")
                            {
                                // The saved order is '|'-separated and the item's media list is
                                // '_'-separated; RemoveEmptyEntries drops blanks such as the piece
                                // after a trailing '_'.
                                string[] orderA = orderstr.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                string[] papermediaA = searchItem.papermedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                                List<string> tempData = new List<string>();
                                // Keeps the user's order but only for media also in the search
                                // item. For example, order "C|A" and papermedia "A_B_C_" give
                                // tempData [C, A]; B is dropped. A name repeated in the saved
                                // order is added each time it appears.
                                foreach (string item1 in orderA)
                                {
                                    foreach (string item2 in papermediaA)
                                    {
                                        if (item2 == item1)
                                        {
                                            tempData.Add(item1);
                                            break;
                                        }
                                    }
                                }

                                // Joined with a trailing '_', so [C, A] becomes "C_A_". If nothing
                                // matches, the result is "".
                                string text = "";
                                foreach (string item in tempData)
                                {
                                    text += item + "_";
                                }
                                order = text;
                            }
                        }
                        xmlUtil.ParentNodeToAddXmlNodeElement("pri_sort", order, commonFactor, doc);

                        xmlUtil.ParentNodeToAddXmlNodeElement("ignorePubTime", this.SearchGroup.ignorePubTime.ToString().ToLower(), commonFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("resultType", this.SearchGroup.resultType.ToString(), commonFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("highlight", this.SearchGroup.highlight.ToString().ToLower(), commonFactor, doc);
                        // 1000 asks for article body text up to that length; 0 asks for none.
                        if (ShowArticleContentsEnable)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("paperContLen", "1000", commonFactor, doc);
                        }
                        else
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("paperContLen", "0", commonFactor, doc);
                        }
                        xmlUtil.ParentNodeToAddXmlNodeElement("includeLeadContent", this.SearchGroup.includeLeadContent.ToString().ToLower(), commonFactor, doc);
                        // similarGroup holds only groupType. The following elements go back on
                        // commonFactor, not inside similarGroup.
                        XmlNode similarGroup = doc.CreateNode(XmlNodeType.Element, "similarGroup", null);
                        commonFactor.AppendChild(similarGroup);
                        xmlUtil.ParentNodeToAddXmlNodeElement("groupType", this.SearchGroup.groupMode.ToString(), similarGroup, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("includeCategoryFacet", this.SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("keywordCheck", this.SearchGroup.keywordCheck.ToString().ToLower(), commonFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("selectField", this.SearchGroup.selectField, commonFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("sm_id", this.SearchGroup.sm_id, commonFactor, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("application", this.SearchGroup.application, commonFactor, doc);
                        // filterFactor is built apart from the tree and attached only when at
                        // least one filter wrote something (bFilterAdded), so a filter set with
                        // nothing active sends no filterFactor.
                        if (this.SearchGroup.IsSetFilter)
                        {
                            // bFilterAdded tracks whether any filter wrote a value. The whole
                            // block is skipped when IsSetFilter is false, even if filter fields
                            // are set.
                            bool bFilterAdded = false;
                            XmlNode filterFactor = doc.CreateNode(XmlNodeType.Element, "filterFactor", null);
                            SearchFilter searchFilter = this.SearchGroup.searchfilter;

                            if (searchFilter.removeNoKwTitle)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            if (searchFilter.removeNoKwLead)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            if (searchFilter.removeNoKwReporter)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            if (searchFilter.removeNoKwContent)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            // targetArticleType is always added to filterFactor, but it alone does
                            // not set bFilterAdded; only an ad option does.
                            XmlNode targetArticleType = doc.CreateNode(XmlNodeType.Element, "targetArticleType", null);
                            filterFactor.AppendChild(targetArticleType);
                            // Remove and include options are written independently, so one call
                            // can send removeType and includeType for the same ad kind.
                            if (searchFilter.removePageAd)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdFull", targetArticleType, doc);
                            }
                            if (searchFilter.removePartAd)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdPart", targetArticleType, doc);
                            }
                            if (searchFilter.includePageAd)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdFull", targetArticleType, doc);
                            }
                            if (searchFilter.includePartAd)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdPart", targetArticleType, doc);
                            }
                            if (searchFilter.removePageAd || searchFilter.removePartAd || searchFilter.includePageAd || searchFilter.includePartAd)
                            {
                                bFilterAdded = true;
                            }
                            if (searchFilter.removePapered)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            if (searchFilter.removeNoPhoto)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            if (searchFilter.removeNoVideo)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            if (searchFilter.removeNoGif)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactor, doc);
                                bFilterAdded = true;
                            }
                            // minCharNum is sent only when positive; 0 or less means no minimum.
                            if (searchFilter.minCharNum > 0)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("minCharNum", searchFilter.minCharNum.ToString(), filterFactor, doc);
                                bFilterAdded = true;
                            }
                            // Because the test is > -1, a maxCharNum of 0 is still sent; only
                            // negative values disable the maximum.
                            if (searchFilter.maxCharNum > -1)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("maxCharNum", searchFilter.maxCharNum.ToString(), filterFactor, doc);
                                bFilterAdded = true;
                            }

                            // The filter's papermedia is sent as is, without the prefix stripping
                            // applied to the search item's papermedia.
                            if (searchFilter.papermedia != "")
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("paper", searchFilter.papermedia, filterFactor, doc);
                                bFilterAdded = true;
                            }

                            // Each section category becomes its own CDATA categorySec element, and
                            // any entry marks the filter as added.
                            foreach (string item in searchFilter.listCategorySec)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeCDATAElement("categorySec", item, filterFactor, doc);
                                bFilterAdded = true;
                            }
                            foreach (string item in searchFilter.listArticleKinds)
                            {
                                bFilterAdded = true;
                            }
                            // Only enabled sub-keywords are sent: isAnd gives keywordAnd and
                            // otherwise keywordNot. Disabled entries neither write anything nor
                            // set bFilterAdded.
                            foreach (SearchSubKeyword kwItem in searchFilter.listSubKeyword)
                            {
                                if (kwItem.IsEnabled)
                                {
                                    if (kwItem.isAnd)
                                    {
                                        xmlUtil.ParentNodeToAddXmlNodeElement("keywordAnd", kwItem.keyword, filterFactor, doc);
                                    }
                                    else
                                    {
                                        xmlUtil.ParentNodeToAddXmlNodeElement("keywordNot", kwItem.keyword, filterFactor, doc);
                                    }
                                    bFilterAdded = true;
                                }
                            }                            

                            // filterFactor is attached to the root, making it a sibling of
                            // queryGroup and commonFactor. Without this step it is left out of the
                            // output.
                            if (bFilterAdded == true)
                                root.AppendChild(filterFactor);
                        }                      
                    }
                }
                // InnerXml includes the declaration and the whole tree without indentation.
                listSearchGroupPageXML = doc.InnerXml.ToString();
                
            }
            catch (Exception ex)
            {
                // Any failure is logged only through Trace. The caller gets no exception and must
                // treat an empty string as a failed build.
                Trace.WriteLine(ex.Message);
            }
            // This is the XML text on success, or "" when an exception was caught.
            return listSearchGroupPageXML;
        }       
    }
    #endregion
}
