/*
 * Builds the query XML for one search as a string: a queryGroup holding the first search item's
 * keyword, media, dates and flags; a commonFactor holding paging, up to three sort keys, output
 * options and mltOption settings; and, when filters are set and at least one produces content, a
 * filterFactor. The document is assembled with XmlDocument, and child elements are added through
 * XmlUtil helper calls. Values are read from this class and from SearchGroup. The method also
 * writes onlyRep on the first search item before serializing it. Any exception is traced and turns
 * the result into an empty string.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Windows;

namespace TelriTix
{
    public partial class SearchGroupType : INotifyPropertyChanged
    {    
        /// <summary>
        /// Turns the current search settings into a query for the given result page. page is
        /// written unchanged into the sp element, so the caller must pass whatever numbering the
        /// server expects. Returns the empty string, not null, when any step throws, so callers
        /// must treat "" as failure.
        /// </summary>
        public string MakeAirNewsSingleSearchQueryXML_PressRelease(int page)
        {
            // Stays empty unless every step completes, because it is assigned only at the very end
            // of the try block.
            string sxml = "";
            try
            {
                XmlUtil util = new XmlUtil();
                XmlDocument xmldoc = new XmlDocument();

                //Create the XML Declaration, and append it to XML document 
                //The appendchild is to add the node to the document (seems that nothing is added if this ommited)
                XmlProcessingInstruction xmldecl = xmldoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                // Appending the declaration before anything else makes it the first node of the
                // document, so it leads the serialized output.
                xmldoc.AppendChild(xmldecl);

                //Create the root Element 
                XmlElement root = xmldoc.CreateElement("smQuery");
                // The namespace and schema location are set as plain attributes on the root and
                // are written out as given. The child elements below are still created with no
                // namespace URI.
                root.SetAttribute("xmlns", "http://www.newsclip.example/smQuery");
                root.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                root.SetAttribute("xsi:schemaLocation", "http://www.newsclip.example/smQuery smQuery.xsd");
                xmldoc.AppendChild(root);

                ///<QueryGruop>
                SearchItemGroup sig = SearchGroup.searchItemGroup;
                // Only the first entry of the group's list is used. If that entry is not a
                // SearchItem, the as-cast gives null and the next line throws, which the catch
                // turns into an empty result. Other entries in the list are not serialized here.
                SearchItem si = SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;

                
                // This changes the shared search item, not just the XML. onlyRep becomes the
                // opposite of the same-article filtering disable flag, so disable = false gives
                // onlyRep = true, and that value stays on si after the call.
                si.onlyRep = !SearchGroup.SearchResultSameArticleFilteringDisable;

                XmlElement queryGroup = xmldoc.CreateElement("queryGroup");
                // The group's operator is written by its enum name.
                queryGroup.SetAttribute("operator", sig.SearchOperator.ToString());
                root.AppendChild(queryGroup);   //create the node and Append the node in XML document. By doing this you will get your node
                //Root>queryGroup 생성

                //Create the Parent Node queryFactor
                XmlNode xn_queryFactor = xmldoc.CreateNode(XmlNodeType.Element, "queryFactor", "");
                queryGroup.AppendChild(xn_queryFactor);//Append to the query Group
                //Create the child Nodes and add them
                //Root>queryGroup>queryFactor

                util.ParentNodeToAddXmlNodeCDATAElement
                    ("mltKeyword", si.mltkeyword, xn_queryFactor, xmldoc);
                // Each util call takes a tag name, its text, the parent node and the document.
                // Element order follows call order, so mltKeyword comes first inside queryFactor.
                util.ParentNodeToAddXmlNodeElement
                    ("searchType", si.searchType.ToString(), xn_queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("paper", si.airmedia, xn_queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("begin_date", si.begin_date, xn_queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("end_date", si.end_date, xn_queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), xn_queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("onlyHead", si.onlyHead.ToString().ToLower(), xn_queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("onlyRep", si.onlyRep.ToString().ToLower(), xn_queryFactor, xmldoc);


                ///<Query-Factor>
                XmlNode xn__queryFactor = xmldoc.CreateNode(XmlNodeType.Element, "commonFactor", "");
                // commonFactor is a sibling of queryGroup under the root, not a child of it. It
                // carries paging, sorting and output options for the whole request.
                root.AppendChild(xn__queryFactor);

                // mediaType is always broad here, whatever the search item holds.
                util.ParentNodeToAddXmlNodeElement
                    ("mediaType", SearchMediaType.broad.ToString(), xn__queryFactor, xmldoc);

                //기추가된 값은 기본 필터와 기간 조건 정도입니다.
                util.ParentNodeToAddXmlNodeElement
                    ("paper", "", xn__queryFactor, xmldoc);


                // sp carries the requested page. pd is the Key of the entry at
                // SearchResultCountIndex in lt_SearchResultCount, so an index outside that list
                // throws and the whole result becomes empty.
                util.ParentNodeToAddXmlNodeElement("sp", page.ToString(), xn__queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[SearchResultCountIndex].Key.ToString(), xn__queryFactor, xmldoc);

                XmlNode xn_sort;
                xn_sort = xmldoc.CreateNode(XmlNodeType.Element, "sort", "");
                xn__queryFactor.AppendChild(xn_sort);
                // The first sort is always written. Each index is cast to its sort enum and
                // written by name. An index with no matching enum member is written as its number,
                // since enum ToString falls back to the numeric value.
                util.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), xn_sort, xmldoc);
                util.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), xn_sort, xmldoc);

                //두개의 인자가 모두 -1이 아닌 경우에만..
                if (SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode xn_sort2;
                    xn_sort2 = xmldoc.CreateNode(XmlNodeType.Element, "sort", "");
                    xn__queryFactor.AppendChild(xn_sort2);
                    util.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), xn_sort2, xmldoc);
                    util.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), xn_sort2, xmldoc);
                }

                //2순위 정렬이 아예 없는 경우에는, 3순위 정렬은 무의미하므로 스킵함
                if (SearchResultNameIndex3 != -1 && SearchResultSortIndex3 != -1 &&
                    SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    // A third sort is written only when both the second and the third pairs are
                    // set. For example, second = (-1, -1) and third = (1, 0) still give just one
                    // sort element.
                    XmlNode xn_sort3;
                    xn_sort3 = xmldoc.CreateNode(XmlNodeType.Element, "sort", "");
                    xn__queryFactor.AppendChild(xn_sort3);
                    util.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), xn_sort3, xmldoc);
                    util.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), xn_sort3, xmldoc);
                }

                // ignorePubTime and resultType come from SearchGroup rather than from the search
                // item.
                util.ParentNodeToAddXmlNodeElement("ignorePubTime", SearchGroup.ignorePubTime.ToString().ToLower(), xn__queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement("resultType", SearchGroup.resultType.ToString(), xn__queryFactor, xmldoc);

                // paperContLen is 1000 when article contents are shown and 0 otherwise; no other
                // length is ever sent.
                if (ShowArticleContentsEnable)
                {
                    util.ParentNodeToAddXmlNodeElement("paperContLen", "1000", xn__queryFactor, xmldoc);
                }
                else
                {
                    util.ParentNodeToAddXmlNodeElement("paperContLen", "0", xn__queryFactor, xmldoc);
                }
                
                util.ParentNodeToAddXmlNodeElement("includeLeadContent", SearchGroup.includeLeadContent.ToString().ToLower(), xn__queryFactor, xmldoc);
                
                XmlNode xmlnode_mltOption;
                xmlnode_mltOption = xmldoc.CreateNode(XmlNodeType.Element, "mltOption", "");
                // mltOption is nested inside commonFactor. Its four values are read through
                // SearchGroup.ParentPressRelease.ParentPressReleaseSearch, so a null anywhere on
                // that chain throws and empties the result.
                xn__queryFactor.AppendChild(xmlnode_mltOption);

                util.ParentNodeToAddXmlNodeElement
                    ("tgtField", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_tgtField, xmlnode_mltOption, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("minMatch", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatch.ToString(), xmlnode_mltOption, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("minMatchType", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatchType, xmlnode_mltOption, xmldoc);
                util.ParentNodeToAddXmlNodeElement
                    ("matchLength", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_matchLength.ToString(), xmlnode_mltOption, xmldoc);

                util.ParentNodeToAddXmlNodeElement("includeCategoryFacet", SearchGroup.includeCategoryFacet.ToString().ToLower(), xn__queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement("keywordCheck", SearchGroup.keywordCheck.ToString().ToLower(), xn__queryFactor, xmldoc);

                // sm_id and application are copied as they are from SearchGroup.
                util.ParentNodeToAddXmlNodeElement("sm_id", SearchGroup.sm_id, xn__queryFactor, xmldoc);
                util.ParentNodeToAddXmlNodeElement("application", SearchGroup.application, xn__queryFactor, xmldoc);
                ///<Query-Factor>


                ///Option 지정전 상태
                if (SearchGroup.IsSetFilter)
                {
                    // has_filter records whether any filter produced content. filterFactor is
                    // built detached and is attached to the root only at the end when this flag is
                    // true, so a filter with all defaults adds nothing to the query.
                    bool has_filter = false;

                    XmlNode xn__filterFactor =
                        xmldoc.CreateNode(XmlNodeType.Element, "filterFactor", "");

                    SearchFilter sf = SearchGroup.searchfilter;
                    if (sf.removeNoKwTitle)
                    {
                        util.ParentNodeToAddXmlNodeElement
                            ("removeNoKwTitle", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    if (sf.removeNoKwLead)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeNoKwLead", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    if (sf.removeNoKwReporter)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeNoKwReporter", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    if (sf.removeNoKwContent)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeNoKwContent", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }

                    // targetArticleType is always attached to filterFactor, even when no ad option
                    // is set. An attached filterFactor can therefore carry an empty
                    // targetArticleType element.
                    XmlNode xn_filterFactorArticleType =
                        xmldoc.CreateNode(XmlNodeType.Element, "targetArticleType", "");
                    xn__filterFactor.AppendChild(xn_filterFactorArticleType);

                    // Page ads and partial ads can each be both removed and included. Every true
                    // flag adds its own element, and the four flags are checked together below to
                    // set has_filter.
                    if (sf.removePageAd)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeType", "AdFull", xn_filterFactorArticleType, xmldoc);
                    }
                    if (sf.removePartAd)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeType", "AdPart", xn_filterFactorArticleType, xmldoc);
                    }
                    if (sf.includePageAd)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("includeType", "AdFull", xn_filterFactorArticleType, xmldoc);
                    }
                    if (sf.includePartAd)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("includeType", "AdPart", xn_filterFactorArticleType, xmldoc);
                    }
                    if (sf.removePageAd || sf.removePartAd
                        || sf.includePageAd || sf.includePartAd)
                    {
                        has_filter = true;
                    }

                    if (sf.removePapered)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removePapered", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    if (sf.removeNoPhoto)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeNoPhoto", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    if (sf.removeNoVideo)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeNoVideo", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    if (sf.removeNoGif)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("removeNoGif", "true", xn__filterFactor, xmldoc);
                        has_filter = true;
                    }

                    // minCharNum is sent only when positive; 0 or less means no minimum.
                    if (sf.minCharNum > 0)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("minCharNum", sf.minCharNum.ToString(), xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    // Unlike minCharNum, maxCharNum is sent for 0 and above, so -1 means no
                    // maximum. For example, maxCharNum = 0 is written as 0, while minCharNum = 0
                    // is not written at all.
                    if (sf.maxCharNum > -1)
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("maxCharNum", sf.maxCharNum.ToString(), xn__filterFactor, xmldoc);
                        has_filter = true;
                    }

                    // paper is added only when airmedia is not the empty string.
                    if (sf.airmedia != "")
                    {
                        util.ParentNodeToAddXmlNodeElement
                        ("paper", sf.airmedia, xn__filterFactor, xmldoc);
                        has_filter = true;
                    }

                    // Each category becomes its own categorySec element, in list order.
                    foreach (string sCategorySecItem in sf.listCategorySec)
                    {
                        util.ParentNodeToAddXmlNodeCDATAElement
                            ("categorySec", sCategorySecItem, xn__filterFactor, xmldoc);
                        has_filter = true;
                    }
                    foreach (string sArticleItem in sf.listArticleKinds)
                    {
                        has_filter = true;
                    }

                    // Disabled subkeywords are skipped. Enabled ones become keywordAnd when isAnd
                    // is true and keywordNot otherwise, kept in list order.
                    foreach (SearchSubKeyword subkeywordItem in sf.listSubKeyword)
                    {
                        if (subkeywordItem.IsEnabled)
                        {
                            if (subkeywordItem.isAnd == true)
                                util.ParentNodeToAddXmlNodeElement
                                    ("keywordAnd", subkeywordItem.keyword, xn__filterFactor, xmldoc);
                            else
                                util.ParentNodeToAddXmlNodeElement
                                    ("keywordNot", subkeywordItem.keyword, xn__filterFactor, xmldoc);

                            has_filter = true;
                        }
                    }
                    
                    if (has_filter)
                    {
                        // Appended after commonFactor, so when present filterFactor is the last
                        // child of the root.
                        root.AppendChild(xn__filterFactor);
                    }
                }

                // InnerXml serializes every child of the document, so the string begins with the
                // XML declaration added at the start.
                sxml = xmldoc.InnerXml.ToString();
            }
            catch (Exception e)
            {
                // Only the message is traced; the caller sees nothing but the empty string.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            return sxml;
        }
    }
}
