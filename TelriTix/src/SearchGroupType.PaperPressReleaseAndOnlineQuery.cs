/*
 * Builds the XML request text for a single-item search, one method for paper press-release
 * searches and one for online searches, and returns it as a string. Each method creates an
 * XmlDocument with an XML declaration and an smQuery root. It fills a queryGroup/queryFactor from
 * the first item of SearchGroup.searchItemGroup, and a commonFactor from paging, sort, output and
 * mode settings on this object and on SearchGroup. It builds a filterFactor and attaches it only
 * when at least one filter setting contributes. Both methods overwrite item.onlyRep on the shared
 * search item before reading it. Any exception is written to Trace and the method returns an empty
 * string.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Diagnostics;
using System.Xml;

namespace TelriTix
{
    public partial class SearchGroupType : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the paper query for the 1-based or 0-based result page the caller passes (it is
        /// written verbatim into sp), or "" if building fails.
        /// </summary>
        public String MakePaperSingleSearchQueryXML_PressRelease(int page)
        {
            // Stays "" unless the whole document is built; the catch below leaves it untouched, so
            // callers get an empty string on any failure.
            String result = "";
            try
            {
                var xmlUtil = new XmlUtil();
                XmlDocument doc = new XmlDocument();
                // The declaration is added as a processing instruction and is the first child, so
                // it appears at the start of InnerXml ahead of the smQuery root.
                XmlProcessingInstruction procInst = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                doc.AppendChild(procInst);

                XmlElement root = doc.CreateElement("smQuery");
                root.SetAttribute("xmlns", "http://www.query-service.example/smQuery");
                root.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                root.SetAttribute("xsi:schemaLocation", "http://www.query-service.example/smQuery smQuery.xsd");
                doc.AppendChild(root);

                // Only the first entry of listSearchItemAndGroup is used; an empty list throws,
                // and the exception is caught below, giving "".
                var item_grp = this.SearchGroup.searchItemGroup;
                // The "as" cast yields null when the first entry is not a SearchItem, so the next
                // line throws and the method returns "".
                var item = this.SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;
                // Writes onto the shared item, so the change persists after this call. With
                // SearchResultSameArticleFilteringDisable set to true, onlyRep becomes false and
                // the query says "false".
                item.onlyRep = !this.SearchGroup.SearchResultSameArticleFilteringDisable;

                XmlElement queryGroup = doc.CreateElement("queryGroup");
                // The operator attribute is the enum name of the group's SearchOperator, so
                // renaming that enum's members changes the request text.
                queryGroup.SetAttribute("operator", item_grp.SearchOperator.ToString());
                root.AppendChild(queryGroup);

                XmlNode queryFactor = doc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                queryGroup.AppendChild(queryFactor);

                // The paper query sends the item's mltkeyword through the CDATA helper rather than
                // keyword/condition/searchField as the online query does.
                xmlUtil.ParentNodeToAddXmlNodeCDATAElement("mltKeyword", item.mltkeyword, queryFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("searchType", item.searchType.ToString(), queryFactor, doc);

                //press media
                String pressmedia = item.papermedia;
                // Each listed prefix is removed wherever it occurs in the media string, not only
                // at its start. Replace on a null papermedia throws before this point, and the
                // result is "".
                pressmedia = pressmedia.Replace("jtb0_", "");
                pressmedia = pressmedia.Replace("mbn0_", "");
                pressmedia = pressmedia.Replace("tch0_", "");
                pressmedia = pressmedia.Replace("cha0_", "");
                pressmedia = pressmedia.Replace("ns10_", "");
                pressmedia = pressmedia.Replace("nss0_", "");
                pressmedia = pressmedia.Replace("ytn0_", "");
                pressmedia = pressmedia.Replace("bx00_", "");
                pressmedia = pressmedia.Replace("yht0_", "");
                pressmedia = pressmedia.Replace("wow0_", "");
                pressmedia = pressmedia.Replace("kbs0_", "");
                pressmedia = pressmedia.Replace("kbs1_", "");
                pressmedia = pressmedia.Replace("mbc0_", "");
                pressmedia = pressmedia.Replace("obs0_", "");
                pressmedia = pressmedia.Replace("sbs0_", "");

                // The stripped media string goes into queryFactor. The paper element under
                // commonFactor further down is always empty.
                xmlUtil.ParentNodeToAddXmlNodeElement("paper", pressmedia, queryFactor, doc);

                xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", item.begin_date, queryFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("end_date", item.end_date, queryFactor, doc);
                // bool.ToString gives "True"/"False", and ToLower turns that into the
                // "true"/"false" form used throughout the request.
                xmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", item.evPubPrevDay.ToString().ToLower(), queryFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", item.onlyHead.ToString().ToLower(), queryFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", item.onlyRep.ToString().ToLower(), queryFactor, doc);
                
                //form
                XmlNode commonFactor = doc.CreateNode(XmlNodeType.Element, "commonFactor", null);
                // Appended right after queryGroup, so the root's children are ordered queryGroup,
                // commonFactor and then, if any, filterFactor.
                root.AppendChild(commonFactor);

                xmlUtil.ParentNodeToAddXmlNodeElement("mediaType", SearchMediaType.paper.ToString(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("paper", "", commonFactor, doc);
                // sp is the page argument as text; for example, page 3 is sent as "3".
                xmlUtil.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactor, doc);
                // pd is the Key of the SearchResultSort.lt_SearchResultCount entry selected by
                // SearchResultCountIndex. An index outside that list throws, and the method
                // returns "".
                xmlUtil.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[SearchResultCountIndex].Key.ToString(), commonFactor, doc);

                XmlNode sort1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                commonFactor.AppendChild(sort1);

                // The stored indexes are cast to the sort enums and sent by member name. An int
                // with no matching member would be sent as its number, because enum ToString falls
                // back to the numeric value.
                xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), sort1, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), sort1, doc);

                // A second sort is emitted only when both its field index and direction index
                // differ from -1, the value used for "not chosen".
                if (SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode sort2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor.AppendChild(sort2);

                    xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), sort2, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), sort2, doc);
                }

                // The third sort also requires the second to be set, so sorts are always emitted
                // in unbroken order 1, 2, 3 and never 1, 3.
                if (SearchResultNameIndex3 != -1 && SearchResultSortIndex3 != -1 && SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode sort3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor.AppendChild(sort3);

                    xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), sort3, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), sort3, doc);
                }

                xmlUtil.ParentNodeToAddXmlNodeElement("ignorePubTime", this.SearchGroup.ignorePubTime.ToString().ToLower(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("resultType", this.SearchGroup.resultType.ToString(), commonFactor, doc);

                // Article body length requested: 1000 when content display is enabled, otherwise
                // 0.
                if (ShowArticleContentsEnable)
                {
                    xmlUtil.ParentNodeToAddXmlNodeElement("paperContLen", "1000", commonFactor, doc);
                }
                else
                {
                    xmlUtil.ParentNodeToAddXmlNodeElement("paperContLen", "0", commonFactor, doc);
                }

                xmlUtil.ParentNodeToAddXmlNodeElement("includeLeadContent", this.SearchGroup.includeLeadContent.ToString().ToLower(), commonFactor, doc);

                // mltOption nests under commonFactor. Its four values come from the
                // ParentPressReleaseSearch reached through SearchGroup.ParentPressRelease, not
                // from this object, so that chain must be set before calling.
                XmlNode mltOption = doc.CreateNode(XmlNodeType.Element, "mltOption", null);
                commonFactor.AppendChild(mltOption);

                xmlUtil.ParentNodeToAddXmlNodeElement("tgtField", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_tgtField, mltOption, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("minMatch", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatch.ToString(), mltOption, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("minMatchType", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatchType, mltOption, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("matchLength", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_matchLength.ToString(), mltOption, doc);

                // These flags and identifiers go after mltOption, so element order within
                // commonFactor follows the order of the calls here.
                xmlUtil.ParentNodeToAddXmlNodeElement("includeCategoryFacet", this.SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("keywordCheck", this.SearchGroup.keywordCheck.ToString().ToLower(), commonFactor, doc);
                // sm_id and application are copied as-is from SearchGroup.
                xmlUtil.ParentNodeToAddXmlNodeElement("sm_id", this.SearchGroup.sm_id, commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("application", this.SearchGroup.application, commonFactor, doc);


                // filterFactor
                if (this.SearchGroup.IsSetFilter)
                {
                    // Tracks whether any filter setting was used. The filterFactor node is built
                    // detached and joins the document only if this ends true.
                    bool enable = false;

                    var filterFactor = doc.CreateNode(XmlNodeType.Element, "filterFactor", null);
                    var filter = this.SearchGroup.searchfilter;

                    // Each keyword-presence flag adds a "true" element only when set. A false flag
                    // adds nothing, rather than an explicit "false".
                    if (filter.removeNoKwTitle)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoKwLead)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoKwReporter)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoKwContent)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactor, doc);
                        enable = true;
                    }

                    // targetArticleType is attached to filterFactor as soon as it is created. The
                    // four ad flags below add removeType or includeType children to it, and more
                    // than one of each can appear.
                    var targetArticleType = doc.CreateNode(XmlNodeType.Element, "targetArticleType", null);
                    filterFactor.AppendChild(targetArticleType);


                    if (filter.removePageAd)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdFull", targetArticleType, doc);
                    }
                    if (filter.removePartAd)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdPart", targetArticleType, doc);
                    }
                    if (filter.includePageAd)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdFull", targetArticleType, doc);
                    }
                    if (filter.includePartAd)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdPart", targetArticleType, doc);
                    }
                    // Setting any one of the ad flags is enough to keep filterFactor in the
                    // document.
                    if (filter.removePageAd || filter.removePartAd || filter.includePageAd || filter.includePartAd)
                    {
                        enable = true;
                    }

                    if (filter.removePapered)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoPhoto)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoVideo)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoGif)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactor, doc);
                        enable = true;
                    }
                    // minCharNum is sent only when positive. For example, 0 is left out and 200
                    // becomes <minCharNum>200</minCharNum>.
                    if (filter.minCharNum > 0)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("minCharNum", filter.minCharNum.ToString(), filterFactor, doc);
                        enable = true;
                    }
                    // maxCharNum uses -1 as "no limit", so 0 is still sent as "0". Only values of
                    // -1 or below are omitted.
                    if (filter.maxCharNum > -1)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("maxCharNum", filter.maxCharNum.ToString(), filterFactor, doc);
                        enable = true;
                    }

                    // A non-empty papermedia in the filter is sent unchanged, without the prefix
                    // stripping applied to the item's media above.
                    if (filter.papermedia != "")
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("paper", filter.papermedia, filterFactor, doc);
                        enable = true;
                    }

                    // Each section category becomes its own categorySec element, added through the
                    // CDATA helper.
                    foreach (string category in filter.listCategorySec)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("categorySec", category, filterFactor, doc);
                        enable = true;
                    }

                    foreach (string articlekind in filter.listArticleKinds)
                    {
                        enable = true;
                    }

                    // Only enabled sub-keywords are sent. isAnd chooses keywordAnd, and any other
                    // case keywordNot. For example, two enabled entries, one AND and one NOT, give
                    // one element of each in list order.
                    foreach (SearchSubKeyword subkeyword in filter.listSubKeyword)
                    {
                        if (subkeyword.IsEnabled)
                        {
                            if (subkeyword.isAnd)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("keywordAnd", subkeyword.keyword, filterFactor, doc);
                            }
                            else
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("keywordNot", subkeyword.keyword, filterFactor, doc);
                            }
                            enable = true;
                        }
                    }
                    
                    // When IsSetFilter is true but nothing contributed, the filterFactor node is
                    // dropped, and the request has no filterFactor element at all.
                    if (enable)
                    {
                        root.AppendChild(filterFactor);
                    }
                }

                // InnerXml gives the whole document, including the XML declaration, as one
                // unindented string.
                result = doc.InnerXml.ToString();
            }
            catch (Exception ex)
            {
                // Only the message is traced; the stack trace is lost, and the caller sees just an
                // empty result.
                Trace.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns the online query for the given result page, or "" if building fails. It shares
        /// the document skeleton, paging, filter-gating and error handling of the paper method, and
        /// adds keyword fields, a custom-query mode, sentiment sort expansion and a similarGroup.
        /// </summary>
        public String MakeOnlineSingleSearchQueryXML(int page)
        {
            String result = "";
            try
            {
                var xmlUtil = new XmlUtil();
                XmlDocument doc = new XmlDocument();
                XmlProcessingInstruction procInst = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                doc.AppendChild(procInst);

                XmlElement root = doc.CreateElement("smQuery");
                root.SetAttribute("xmlns", "http://www.query-service.example/smQuery");
                root.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                root.SetAttribute("xsi:schemaLocation", "http://www.query-service.example/smQuery smQuery.xsd");
                doc.AppendChild(root);

                var item_grp = this.SearchGroup.searchItemGroup;
                var item = this.SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;
                // Like the paper query, this overwrites onlyRep on the shared first item from
                // SearchGroup.SearchResultSameArticleFilteringDisable before it is serialized
                // below.
                item.onlyRep = !this.SearchGroup.SearchResultSameArticleFilteringDisable;

                XmlElement queryGroup = doc.CreateElement("queryGroup");
                queryGroup.SetAttribute("operator", item_grp.SearchOperator.ToString());
                root.AppendChild(queryGroup);

                XmlNode queryFactor = doc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                queryGroup.AppendChild(queryFactor);

                // In the normal mode keyword and rm_keyword are sent. In custom-query mode the
                // item's customQuery text replaces both, and the remaining queryFactor elements
                // are the same in both branches.
                if (!this.SearchGroup.IsCustomQueryMode)
                {
                    xmlUtil.ParentNodeToAddXmlNodeCDATAElement("keyword", item.keyword, queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeCDATAElement("rm_keyword", item.rm_keyword, queryFactor, doc);

                    xmlUtil.ParentNodeToAddXmlNodeElement("condition", item.condition.ToString(), queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", item.rm_condition.ToString(), queryFactor, doc);

                    // Fields are sent in list order, and title is always followed by an extra
                    // titleSub entry. For example, [title, X] is sent as title, titleSub, X.
                    foreach (SearchItemField field in item.listSearchFields)
                    {

                        xmlUtil.ParentNodeToAddXmlNodeElement("searchField", field.ToString(), queryFactor, doc);
                        if (field == SearchItemField.title)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor, doc);
                        }
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("searchType", item.searchType.ToString(), queryFactor, doc);
                    // The online media string goes out unchanged; no prefixes are stripped here,
                    // unlike the paper query.
                    xmlUtil.ParentNodeToAddXmlNodeElement("paper", item.onlinemedia, queryFactor, doc);

                    // begin_date_ex takes precedence only when it is non-empty and differs from
                    // begin_date; otherwise begin_date is sent. A null begin_date_ex is not "", so
                    // it passes the first test.
                    if (item.begin_date_ex != "" && item.begin_date != item.begin_date_ex)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", item.begin_date_ex, queryFactor, doc);
                    }
                    else
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", item.begin_date, queryFactor, doc);
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("end_date", item.end_date, queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", item.evPubPrevDay.ToString().ToLower(), queryFactor, doc);
                    // onlyHead is always sent as "false" for online queries, whatever the item
                    // holds.
                    xmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", item.onlyRep.ToString().ToLower(), queryFactor, doc);
                }
                else
                {
                    // The custom query is added through the CDATA helper, just like the keyword
                    // text in the other branch.
                    xmlUtil.ParentNodeToAddXmlNodeCDATAElement("customQuery", item.customQuery, queryFactor, doc);

                    xmlUtil.ParentNodeToAddXmlNodeElement("condition", item.condition.ToString(), queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", item.rm_condition.ToString(), queryFactor, doc);

                    foreach (SearchItemField field in item.listSearchFields)
                    {

                        xmlUtil.ParentNodeToAddXmlNodeElement("searchField", field.ToString(), queryFactor, doc);
                        if (field == SearchItemField.title)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor, doc);
                        }
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("searchType", item.searchType.ToString(), queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("paper", item.onlinemedia, queryFactor, doc);

                    if (item.begin_date_ex != "" && item.begin_date != item.begin_date_ex)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", item.begin_date_ex, queryFactor, doc);
                    }
                    else
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("begin_date", item.begin_date, queryFactor, doc);
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("end_date", item.end_date, queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", item.evPubPrevDay.ToString().ToLower(), queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactor, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", item.onlyRep.ToString().ToLower(), queryFactor, doc);
                }

                // The flag is known to be true inside this block, so the element is only ever
                // written as "true". When the setting is off, the element is omitted rather than
                // sent as "false".
                if (this.SearchGroup.window.setting.EnableIncludeDaumArticle)
                {
                    xmlUtil.ParentNodeToAddXmlNodeElement("incDaum", this.SearchGroup.window.setting.EnableIncludeDaumArticle.ToString().ToLower(), queryFactor, doc);
                }

                //form
                XmlNode commonFactor = doc.CreateNode(XmlNodeType.Element, "commonFactor", null);
                root.AppendChild(commonFactor);

                // These commonFactor elements are always sent empty; only mediaType, sp and pd
                // carry values in this group.
                xmlUtil.ParentNodeToAddXmlNodeElement("collection", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("fullCollection", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mediaType", SearchMediaType.online.ToString(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("paper", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mdOid", "", commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactor, doc);
                // Same page-size lookup as the paper query: a bad SearchResultCountIndex throws,
                // and the method returns "".
                xmlUtil.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[SearchResultCountIndex].Key.ToString(), commonFactor, doc);

                XmlNode sort1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                commonFactor.AppendChild(sort1);

                // Any sort field other than "senti" is sent by its enum names, as in the paper
                // query. "senti" is not sent as a field; it is expanded into pos and neg sorts.
                if (((SearchSortField)SearchResultNameIndex1).ToString() != "senti")
                {
                    xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), sort1, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), sort1, doc);
                }
                else
                {
                    // Direction index 0 sorts by pos then neg, and index 1 by neg then pos. Both
                    // are sent with direction "a", and the second sort is added as an extra sort
                    // element right after sort1.
                    if (SearchResultSortIndex1 == 0)//pos
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort1, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1, doc);
                        XmlNode sort1_ = doc.CreateNode(XmlNodeType.Element, "sort", null);
                        commonFactor.AppendChild(sort1_);
                        xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort1_, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1_, doc);
                    }
                    else if (SearchResultSortIndex1 == 1)//neg
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort1, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1, doc);
                        XmlNode sort1_ = doc.CreateNode(XmlNodeType.Element, "sort", null);
                        commonFactor.AppendChild(sort1_);
                        xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort1_, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1_, doc);
                    }
                }

                // Second sort follows the same -1 gating as the paper query. A "senti" field here
                // also expands into two sort elements, so up to six sort elements can be emitted
                // in total.
                if (SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode sort2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor.AppendChild(sort2);

                    if (((SearchSortField)SearchResultNameIndex2).ToString() != "senti")
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), sort2, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), sort2, doc);
                    }
                    else
                    {
                        if (SearchResultSortIndex2 == 0)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort2, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2, doc);
                            XmlNode sort2_ = doc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor.AppendChild(sort2_);
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort2_, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2_, doc);
                        }
                        else if (SearchResultSortIndex2 == 1)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort2, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2, doc);
                            XmlNode sort2_ = doc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor.AppendChild(sort2_);
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort2_, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2_, doc);
                        }
                    }
                }

                // Third sort needs the second to be set too, and its "senti" case expands the same
                // way as the first and second.
                if (SearchResultNameIndex3 != -1 && SearchResultSortIndex3 != -1 && SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode sort3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor.AppendChild(sort3);

                    if (((SearchSortField)SearchResultNameIndex3).ToString() != "senti")
                    {

                        xmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), sort3, doc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), sort3, doc);

                    }
                    else
                    {
                        if (SearchResultSortIndex3 == 0)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort3, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3, doc);
                            XmlNode sort3_ = doc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor.AppendChild(sort3_);
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort3_, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3_, doc);
                        }
                        else if (SearchResultSortIndex3 == 1)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort3, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3, doc);
                            XmlNode sort3_ = doc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor.AppendChild(sort3_);
                            xmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort3_, doc);
                            xmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3_, doc);
                        }
                    }
                }

                xmlUtil.ParentNodeToAddXmlNodeElement("ignorePubTime", this.SearchGroup.ignorePubTime.ToString().ToLower(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("resultType", this.SearchGroup.resultType.ToString(), commonFactor, doc);
                // highlight is sent only in online queries, lower-cased like the other flags.
                xmlUtil.ParentNodeToAddXmlNodeElement("highlight", this.SearchGroup.highlight.ToString().ToLower(), commonFactor, doc);
                // The same 1000/0 content-length choice as the paper query, under the
                // onlineContLen name.
                if (ShowArticleContentsEnable)
                {
                    xmlUtil.ParentNodeToAddXmlNodeElement("onlineContLen", "1000", commonFactor, doc);
                }
                else
                {
                    xmlUtil.ParentNodeToAddXmlNodeElement("onlineContLen", "0", commonFactor, doc);
                }
                xmlUtil.ParentNodeToAddXmlNodeElement("includeLeadContent", this.SearchGroup.includeLeadContent.ToString().ToLower(), commonFactor, doc);

                //similarGroup
                var similarGroup = doc.CreateNode(XmlNodeType.Element, "similarGroup", null);
                // similarGroup sits inside commonFactor and holds only groupType, the name of
                // SearchGroup.groupMode. The flags after it go directly under commonFactor.
                commonFactor.AppendChild(similarGroup);

                xmlUtil.ParentNodeToAddXmlNodeElement("groupType", this.SearchGroup.groupMode.ToString(), similarGroup, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("includeCategoryFacet", this.SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("keywordCheck", this.SearchGroup.keywordCheck.ToString().ToLower(), commonFactor, doc);
                // selectField is copied as-is from SearchGroup and appears only in the online
                // query.
                xmlUtil.ParentNodeToAddXmlNodeElement("selectField", this.SearchGroup.selectField, commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("sm_id", this.SearchGroup.sm_id, commonFactor, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("application", this.SearchGroup.application, commonFactor, doc);


                // filterFactor
                if (this.SearchGroup.IsSetFilter)
                {
                    // Same gating as the paper filter: filterFactor is attached only if some
                    // setting below contributes.
                    bool enable = false;

                    var filterFactor = doc.CreateNode(XmlNodeType.Element, "filterFactor", null);
                    var filter = this.SearchGroup.searchfilter;

                    if (filter.removeNoKwTitle)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoKwLead)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoKwReporter)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoKwContent)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactor, doc);
                        enable = true;
                    }
                    
                    if (filter.removePageAd || filter.removePartAd || filter.includePageAd || filter.includePartAd)
                    {
                        enable = true;
                    }

                    if (filter.removePapered)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoPhoto)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoVideo)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactor, doc);
                        enable = true;
                    }
                    if (filter.removeNoGif)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactor, doc);
                        enable = true;
                    }
                    // Same range rules as the paper filter: min only when above 0, and max
                    // whenever it is not -1 or below.
                    if (filter.minCharNum > 0)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("minCharNum", filter.minCharNum.ToString(), filterFactor, doc);
                        enable = true;
                    }
                    if (filter.maxCharNum > -1)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("maxCharNum", filter.maxCharNum.ToString(), filterFactor, doc);
                        enable = true;
                    }

                    // The filter's online media list is sent as a paper element inside
                    // filterFactor.
                    if (filter.onlinemedia != "")
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("paper", filter.onlinemedia, filterFactor, doc);
                        enable = true;
                    }

                    // Each media category becomes a categoryMd element through the plain helper,
                    // whereas the paper query sends categorySec through the CDATA helper.
                    foreach (string category in filter.listCategoryMd)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("categoryMd", category, filterFactor, doc);
                        enable = true;
                    }

                    // Enabled sub-keywords become keywordAnd or keywordNot in list order; disabled
                    // ones are skipped and do not count toward keeping filterFactor.
                    foreach (SearchSubKeyword subkeyword in filter.listSubKeyword)
                    {
                        if (subkeyword.IsEnabled)
                        {
                            if (subkeyword.isAnd)
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("keywordAnd", subkeyword.keyword, filterFactor, doc);
                            }
                            else
                            {
                                xmlUtil.ParentNodeToAddXmlNodeElement("keywordNot", subkeyword.keyword, filterFactor, doc);
                            }
                            enable = true;
                        }
                    }

                    // filterFactor is appended after commonFactor, so it is the root's last child
                    // when present.
                    if (enable)
                    {
                        root.AppendChild(filterFactor);
                    }


                }

                // Serializes the finished document, declaration included, as one unindented
                // string.
                result = doc.InnerXml.ToString();
            }
            catch (Exception ex)
            {
                // The exception message is traced and result stays "", which callers receive
                // instead of an exception.
                Trace.WriteLine(ex.Message);
            }
            return result;

        }
    }
}
