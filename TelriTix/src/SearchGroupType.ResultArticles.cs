/*
 * Builds the press-release search query as an XML string and turns the results that come back into
 * Article objects placed on a result page. The query builder reads the owning SearchGroup's first
 * search item, its filter and this object's sort and paging settings, and writes them under an
 * smQuery root as queryGroup, commonFactor and, when needed, filterFactor sections. The three
 * AddArticle methods, for paper, online and air-news results, follow one pattern: fetch or create
 * the Article by serial through the window, and fill its fields only when it is new. Each then
 * links it to a group parent and flags it as new or as found in another search group. Finally it
 * either appends the article to the page on the UI thread or records its key in the group's
 * dic_delete_ar map. RemoveDuplicatedArticle separately drops articles marked hidden from
 * colAllSearchArticle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Xml;

namespace TelriTix
{
    public partial class SearchGroupType : INotifyPropertyChanged
    {
        #region 멤버 변수(type 변수 프로퍼티 || _type)
       
        #endregion

        #region 생성자
        #endregion

        #region 기능 정리
        #endregion



        #region 멤버 함수(Get사용)
        #endregion

        #region 사용자 정의 함수(멤버변수를사용하지않는다)
        /// <summary>
        /// Returns the serialized query, or an empty string if any step throws, because every
        /// exception is caught and only traced. page becomes the sp value, and AirNewsEnable
        /// decides whether the item's air media codes join the queried media list.
        /// </summary>
        public string MakeUnionSingleSearchQueryXML_PressRelease(int page, bool AirNewsEnable)
        {
            // Stays empty unless the whole document is built, so callers must treat "" as a failed
            // build.
            string strResultXML = "";

            try
            {
                // Helper that creates the child elements; each call below appends a named element
                // with the given text under the given parent node.
                XmlUtil xml = new XmlUtil();

                /******************************************
                 XML문서생성 
                 ***********************************/
                XmlDocument qDoc = new XmlDocument();

                //xml 버전
                XmlProcessingInstruction xmlVer = qDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                // The declaration is added as the document's first child, ahead of the root, so
                // InnerXml starts with it.
                qDoc.AppendChild(xmlVer);

                //xml 문서 생성
                XmlElement qElement = qDoc.CreateElement("smQuery");
                // These are written as plain attributes on an element created without a namespace,
                // so the element name itself carries no namespace URI in the DOM.
                qElement.SetAttribute("xmlns", "http://www.newsclip.example/smQuery");
                qElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                qElement.SetAttribute("xsi:schemaLocation", "http://www.newsclip.example/smQuery smQuery.xsd");
                qDoc.AppendChild(qElement);

                // Only the first entry of listSearchItemAndGroup is used. The 'as' cast yields
                // null when that entry is not a SearchItem, and the null then throws on the next
                // line, so the method returns "".
                SearchItemGroup searchItemGroup = SearchGroup.searchItemGroup;
                SearchItem searchItem = SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;

                // Writes onlyRep onto the shared search item, so the value persists on that item
                // after this call, not just in this query. It is true unless same-article
                // filtering is disabled.
                searchItem.onlyRep = !SearchGroup.SearchResultSameArticleFilteringDisable;


                //queryGroup
                XmlElement queryGroup = qDoc.CreateElement("queryGroup");
                // The group's SearchOperator enum name is sent as the operator attribute.
                queryGroup.SetAttribute("operator", searchItemGroup.SearchOperator.ToString());
                qElement.AppendChild(queryGroup);

                //queryFactor
                XmlNode queryFactorNode = qDoc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                queryGroup.AppendChild(queryFactorNode);

                {
                    //mltKeyword
                    xml.ParentNodeToAddXmlNodeCDATAElement("mltKeyword", searchItem.mltkeyword, queryFactorNode, qDoc);

                    //searchType
                    xml.ParentNodeToAddXmlNodeElement("searchType", searchItem.searchType.ToString(), queryFactorNode, qDoc);

                    //paper
                    string strMedia = searchItem.papermedia;
                    // Removes each listed prefix wherever it appears in the paper media string.
                    // The online codes are then appended after an underscore.
                    strMedia = strMedia.Replace("jtb0_", "");
                    strMedia = strMedia.Replace("mbn0_", "");
                    strMedia = strMedia.Replace("tch0_", "");
                    strMedia = strMedia.Replace("cha0_", "");
                    strMedia = strMedia.Replace("ns10_", "");
                    strMedia = strMedia.Replace("nss0_", "");
                    strMedia = strMedia.Replace("ytn0_", "");
                    strMedia = strMedia.Replace("bx00_", "");
                    strMedia = strMedia.Replace("yht0_", "");
                    strMedia = strMedia.Replace("wow0_", "");
                    strMedia = strMedia.Replace("kbs0_", "");
                    strMedia = strMedia.Replace("kbs1_", "");
                    strMedia = strMedia.Replace("mbc0_", "");
                    strMedia = strMedia.Replace("obs0_", "");
                    strMedia = strMedia.Replace("sbs0_", "");
                    // Example: papermedia "p1_jtb0_" becomes "p1_", and online "o1" makes it
                    // "p1__o1"; the "__" pass below turns that into "p1_o1".
                    strMedia += '_' + searchItem.onlinemedia;

                    // Air media codes are appended only when the caller enables air news.
                    if(AirNewsEnable == true)
                                strMedia += '_' + searchItem.airmedia;

                    // Collapses the doubled separator left where an empty or trailing-underscore
                    // part meets the next one. It is a single pass, so a run of three underscores
                    // still leaves two.
                    strMedia = strMedia.Replace("__", "_");
                    
                    // The combined media list is sent inside queryFactor; the commonFactor paper
                    // element below is always empty.
                    xml.ParentNodeToAddXmlNodeElement("paper", strMedia, queryFactorNode, qDoc);


                    //begin_date
                    xml.ParentNodeToAddXmlNodeElement("begin_date", searchItem.begin_date, queryFactorNode, qDoc);

                    //end_date
                    xml.ParentNodeToAddXmlNodeElement("end_date", searchItem.end_date, queryFactorNode, qDoc);

                    //evPubPrevDay
                    xml.ParentNodeToAddXmlNodeElement("evPubPrevDay", searchItem.evPubPrevDay.ToString().ToLower(), queryFactorNode, qDoc);

                    //onlyHead
                    xml.ParentNodeToAddXmlNodeElement("onlyHead", searchItem.onlyHead.ToString().ToLower(), queryFactorNode, qDoc);

                    //onlyRep
                    xml.ParentNodeToAddXmlNodeElement("onlyRep", searchItem.onlyRep.ToString().ToLower(), queryFactorNode, qDoc);
                }

                //commonFactor
                XmlNode commonFactorNode = qDoc.CreateNode(XmlNodeType.Element, "commonFactor", null);
                // commonFactor is a sibling of queryGroup directly under smQuery, and it holds
                // paging, sort and output options shared by the query.
                qElement.AppendChild(commonFactorNode);

                //paper
                xml.ParentNodeToAddXmlNodeElement("paper", "", commonFactorNode, qDoc);

                //sp
                xml.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactorNode, qDoc);

                //pd
                xml.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[SearchResultCountIndex].Key.ToString(), commonFactorNode, qDoc);

                //sort
                XmlNode sortNode1 = qDoc.CreateNode(XmlNodeType.Element, "sort", null);
                commonFactorNode.AppendChild(sortNode1);

                //field
                xml.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), sortNode1, qDoc);

                //direction
                xml.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), sortNode1, qDoc);

                // A second sort key is written only when both its field and direction indexes are
                // set, with -1 meaning unset. Each index is cast to its enum, so an undefined
                // value is written as its number.
                if (SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    //sort
                    XmlNode sortNode2 = qDoc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactorNode.AppendChild(sortNode2);

                    //field
                    xml.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), sortNode2, qDoc);

                    //direction
                    xml.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), sortNode2, qDoc);
                }
                
                // The third sort key also requires the second, so sort elements never skip a
                // level.
                if (SearchResultNameIndex3 != -1 && SearchResultSortIndex3 != -1 && SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    //sort
                    XmlNode sortNode3 = qDoc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactorNode.AppendChild(sortNode3);

                    //field
                    xml.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), sortNode3, qDoc);

                    //direction
                    xml.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), sortNode3, qDoc);
                }
                

                //ignorePubTime
                xml.ParentNodeToAddXmlNodeElement("ignorePubTime", SearchGroup.ignorePubTime.ToString().ToLower(), commonFactorNode, qDoc);

                //resultType
                xml.ParentNodeToAddXmlNodeElement("resultType", SearchGroup.resultType.ToString(), commonFactorNode, qDoc);

                //paperContLen
                if(ShowArticleContentsEnable == true)
                    xml.ParentNodeToAddXmlNodeElement("paperContLen", "1000", commonFactorNode, qDoc);
                else
                    xml.ParentNodeToAddXmlNodeElement("paperContLen", "0", commonFactorNode, qDoc);

                //includeLeadContent
                xml.ParentNodeToAddXmlNodeElement("includeLeadContent", SearchGroup.includeLeadContent.ToString().ToLower(), commonFactorNode, qDoc);

                //mltOption
                XmlNode mltOptionNode = qDoc.CreateNode(XmlNodeType.Element, "mltOption", null);
                commonFactorNode.AppendChild(mltOptionNode);
                // The match options come from the parent press-release search object two levels
                // up, not from this group's own settings.
                xml.ParentNodeToAddXmlNodeElement("tgtField", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_tgtField, mltOptionNode, qDoc);
                xml.ParentNodeToAddXmlNodeElement("minMatch", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatch.ToString(), mltOptionNode, qDoc);
                xml.ParentNodeToAddXmlNodeElement("minMatchType", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatchType, mltOptionNode, qDoc);
                xml.ParentNodeToAddXmlNodeElement("matchLength", SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_matchLength.ToString(), mltOptionNode, qDoc);

                //includeCategoryFacet
                xml.ParentNodeToAddXmlNodeElement("includeCategoryFacet", SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactorNode, qDoc);

                // keywordCheck is lowered like the other booleans, because bool.ToString gives
                // "True" or "False".
                xml.ParentNodeToAddXmlNodeElement("keywordCheck", SearchGroup.keywordCheck.ToString().ToLower(), commonFactorNode, qDoc);
                xml.ParentNodeToAddXmlNodeElement("sm_id", SearchGroup.sm_id, commonFactorNode, qDoc);
                xml.ParentNodeToAddXmlNodeElement("application", SearchGroup.application, commonFactorNode, qDoc);

                // The filter section is built only when the group says a filter is set, and even
                // then it is attached only if at least one entry counts as a real filter.
                if (SearchGroup.IsSetFilter)
                {
                    // Set by every branch that writes a filter value. If it stays false,
                    // filterFactorNode is dropped and the query has no filterFactor element.
                    bool bIsFilterExist = false;
                    //filterFactor
                    XmlNode filterFactorNode = qDoc.CreateNode(XmlNodeType.Element, "filterFactor", null);

                    // sf holds the group's filter settings. Each true flag below becomes an
                    // element with the text "true"; false flags write nothing.
                    SearchFilter sf = SearchGroup.searchfilter;
                    //removeNoKwTitle
                    if (sf.removeNoKwTitle == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //removeNoKwLead
                    if (sf.removeNoKwLead == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //removeNoKwReporter
                    if (sf.removeNoKwReporter == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //removeNoKwContent
                    if (sf.removeNoKwContent == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //targetArticleType
                    XmlNode targetArticleTypeNode = qDoc.CreateNode(XmlNodeType.Element, "targetArticleType", null);
                    // targetArticleType is always placed inside filterFactor, even when no ad flag
                    // is set. It only counts toward bIsFilterExist through the check further down.
                    filterFactorNode.AppendChild(targetArticleTypeNode);

                    //removeType
                    if (sf.removePageAd == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeType", "AdFull", targetArticleTypeNode, qDoc);
                    }

                    if (sf.removePartAd == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeType", "AdPart", targetArticleTypeNode, qDoc);
                    }

                    if (sf.includePageAd == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("includeType", "AdFull", targetArticleTypeNode, qDoc);
                    }

                    if (sf.includePartAd == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("includeType", "AdPart", targetArticleTypeNode, qDoc);
                    }

                    // Any of the four ad flags marks the filter as present, whether it added a
                    // removeType or an includeType element.
                    if (sf.removePageAd == true || sf.removePartAd == true || sf.includePageAd == true || sf.includePartAd == true)
                        bIsFilterExist = true;

                    //removePapered
                    if (sf.removePapered == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //removeNoPhoto
                    if (sf.removeNoPhoto == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //removeNoVideo
                    if (sf.removeNoVideo == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //removeNoGif
                    if (sf.removeNoGif == true)
                    {
                        xml.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //minCharNum
                    if (sf.minCharNum > 0)
                    {
                        // A minCharNum of 0 or below is treated as no minimum and is not sent.
                        xml.ParentNodeToAddXmlNodeElement("minCharNum", sf.minCharNum.ToString(), filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //maxCharNum
                    if (sf.maxCharNum > -1)
                    {
                        // maxCharNum uses -1 as unset, so 0 is still sent as a maximum.
                        xml.ParentNodeToAddXmlNodeElement("maxCharNum", sf.maxCharNum.ToString(), filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    // The media filter is written when any of the filter's three media strings is
                    // non-empty. The codes written are taken from the search item's media fields,
                    // in paper, online, air order.
                    if (sf.papermedia != "" || sf.onlinemedia != "" || sf.airmedia != "")
                    {
                        string strMedia = "";
                        if (sf.papermedia != "")
                        {
                            // Applies the same prefix stripping as the queryFactor paper list,
                            // then adds a trailing underscore as the separator before the next
                            // part.
                            strMedia = searchItem.papermedia;
                            strMedia = strMedia.Replace("jtb0_", "");
                            strMedia = strMedia.Replace("mbn0_", "");
                            strMedia = strMedia.Replace("tch0_", "");
                            strMedia = strMedia.Replace("cha0_", "");
                            strMedia = strMedia.Replace("ns10_", "");
                            strMedia = strMedia.Replace("nss0_", "");
                            strMedia = strMedia.Replace("ytn0_", "");
                            strMedia = strMedia.Replace("bx00_", "");
                            strMedia = strMedia.Replace("yht0_", "");
                            strMedia = strMedia.Replace("wow0_", "");
                            strMedia = strMedia.Replace("kbs0_", "");
                            strMedia = strMedia.Replace("kbs1_", "");
                            strMedia = strMedia.Replace("mbc0_", "");
                            strMedia = strMedia.Replace("obs0_", "");
                            strMedia = strMedia.Replace("sbs0_", "");
                            strMedia = strMedia.Replace("__", "_");

                            // Each present part ends with "_", so the result keeps a trailing
                            // underscore, for example "p1_o1_".
                            strMedia = strMedia + "_";
                        }
                        if (sf.onlinemedia != "")
                        {
                            // Online codes are appended with their own trailing separator; an
                            // empty onlinemedia on the item adds just "_", and the passes below
                            // remove it.
                            strMedia = strMedia + searchItem.onlinemedia + "_";
                        }
                        if (sf.airmedia != "")
                        {
                            strMedia = strMedia + searchItem.airmedia + "_";
                        }

                        // Three passes of the non-overlapping replace shrink runs of up to eight
                        // underscores to one; for example "____" becomes "__" and then "_".
                        strMedia = strMedia.Replace("__", "_");
                        strMedia = strMedia.Replace("__", "_");
                        strMedia = strMedia.Replace("__", "_");


                        // This paper element sits under filterFactor, separate from the
                        // queryFactor and commonFactor paper elements.
                        xml.ParentNodeToAddXmlNodeElement("paper", strMedia, filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //categorySec
                    foreach (string strCategorySec in sf.listCategorySec)
                    {
                        // Each category is written as its own categorySec element, and any
                        // category at all marks the filter as present.
                        xml.ParentNodeToAddXmlNodeCDATAElement("categorySec", strCategorySec, filterFactorNode, qDoc);
                        bIsFilterExist = true;
                    }

                    //아티클유형 기능빠짐
                    foreach (string strArticleKind in sf.listArticleKinds)
                    {
                        bIsFilterExist = true;
                    }

                    //keywordAnd, keywordNot
                    foreach (SearchSubKeyword subKeyword in sf.listSubKeyword)
                    {
                        // Disabled sub-keywords are skipped entirely and do not count as a filter.
                        // Enabled ones go out as keywordAnd or keywordNot according to isAnd.
                        if (subKeyword.IsEnabled == true)
                        {
                            if (subKeyword.isAnd == true)
                            {
                                xml.ParentNodeToAddXmlNodeElement("keywordAnd", subKeyword.keyword, filterFactorNode, qDoc);
                            }
                            else
                            {
                                xml.ParentNodeToAddXmlNodeElement("keywordNot", subKeyword.keyword, filterFactorNode, qDoc);
                            }
                            bIsFilterExist = true;
                        }
                    }

                    // Appending last puts filterFactor after commonFactor as the final child of
                    // smQuery.
                    if (bIsFilterExist == true)
                    {
                        qElement.AppendChild(filterFactorNode);
                    }
                }

                // InnerXml serializes the declaration and the root element into one string without
                // added line breaks.
                strResultXML = qDoc.InnerXml.ToString();
            }
            catch(Exception ex)
            {
                // Any failure is only traced, so the caller receives the empty strResultXML.
                Trace.WriteLine(ex.Message);
            }
            // Either the full query text or "" when building threw.
            return strResultXML;
        }

        /// <summary>
        /// Adds one paper search result to page. keyval.Key is the index of the group parent inside
        /// page.colSearchArticle, and keyval.Value is the child count to set on it, with 0 meaning
        /// the result has no parent.
        /// </summary>
        public void AddArticleAndRemoveSearchPaperArticle(SearchArticle searchArticle, KeyValuePair<int, int> keyval, SearchGroupPage page)
        {
            Article article = null;
            // The window fills article through the ref argument. A false return is handled as a
            // new article, so its fields are copied from the search result here, while on true the
            // existing article is used without changes.
            if (SearchGroup.window.GetorAddArticlebySerial(searchArticle.strSerial, ref article, false) == false)
            {
                //.... 새기사 ....
                article.uniqKey = page.colSearchArticle.Count;
                // The uniqKey set just above is the page count before this article is added, so it
                // equals the index the article takes when appended below.
                article.Index = searchArticle.GroupNo;
                article.ChildCount = 0;
                article.IsGroupSubArticle = false;
                // For a grouped result the parent at keyval.Key is updated in place. This requires
                // that index to already exist in the page, otherwise the indexer throws out of
                // this method.
                if (!(keyval.Value == 0))
                {
                    article.ParentIdx = keyval.Key;
                    page.colSearchArticle[keyval.Key].ChildCount = keyval.Value;
                    page.colSearchArticle[keyval.Key].IsGroupSubArticle = true;
                }
                article.strSerial = searchArticle.strSerial;
                article.strCategory = searchArticle.strCategory;
                article.strTitle = searchArticle.strTitle;
                article.strReporter = searchArticle.strReporter;
                article.strSubTitle = searchArticle.strSubTitle;
                article.strCoordinate = searchArticle.strCoordinate;
                article.sizeOrgArticlePixel = searchArticle.szArticleOrgSize;
                article.strOnlineArticleMediaCode = searchArticle.strOnlineMediaCode;
                article.strKeyword = searchArticle.strKeyword;
                // Requires a serial of at least 15 characters. For example, characters 12 to 14
                // "a01" give the page name "A01면".
                article.strPageName = searchArticle.strSerial.Substring(12, 3).ToUpper() + "면";
                article.strSearchResultKeywords = searchArticle.strSearchResultKeywords;
                article.strContents = searchArticle.strContents;

                article.strNaverCommentCount = "";
                        try
                        {
                            // Looks up the display name using characters 8 to 11 of the serial. A
                            // missing key throws, the exception is traced and strMediaData keeps
                            // its prior value.
                            article.strMediaData = (article.window.MediaData.dicCodeMediaName)[searchArticle.strSerial.Substring(8, 4)];
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                        // When the lookup gave nothing, the media text carried by the search
                        // result is used instead.
                        if (article.strMediaData == "")
                        {
                            article.strMediaData = searchArticle.strMediaData;
                        }

                        try
                        {
                            string kwstring = "";
                            // The highlight keyword is the first result keyword, split on spaces,
                            // that occurs in the title. For example, keywords "economy tax" with
                            // title "tax cut" give "tax", and no match gives "".
                            string[] kw = searchArticle.strSearchResultKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (kw.Length != 0)
                            {
                                for (int i = 0; i < kw.Length; i++)
                                {
                                    // IndexOf with a string argument compares using the current
                                    // culture, so it is case-sensitive.
                                    if(searchArticle.strTitle.IndexOf(kw[i]) > -1)
                                    {
                                        kwstring = kw[i];
                                        break;
                                    }
                                }
                            }

                            article.strHighlightTitleKeyword = kwstring;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        article.IsNegativeArticle = searchArticle.IsNegativeArticle;
                article.Sentiment = searchArticle.Sentiment;
                article.SentimentRatePos = searchArticle.SentimentRatePos;
                article.SentimentRateNeu = searchArticle.SentimentRateNeu;
                article.SentimentRateNeg = searchArticle.SentimentRateNeg;
                article.strMatchingOnlineArticleSerial = searchArticle.strMatchingOnlineArticleSerial;
                article.strMatchingOnlineArticleURL = searchArticle.strMatchingOnlineArticleURL;
                article.strMatchingPaperArticleSerial = searchArticle.strMatchingPaperArticleSerial;

                // Marked true for new paper articles created here; the online and air-news paths
                // do not set this flag.
                article.bIsCheckedMatchingAndSubtitle = true;
                article.bIncGif = searchArticle.bIncGif;
            }

            // Runs for both new and reused articles, so the new-search and duplicate flags reflect
            // the current state of all search groups.
            CheckIsSearchDoubleAndSearchAdd(article);

            try
            {
                // Matches by serial against the keys of dic_delete_ar. An article whose serial is
                // listed there is not shown on the page; only its key is recorded.
                if (SearchGroup.dic_delete_ar.Where(x => x.Key.strSerial.Equals(article.strSerial)).Count().Equals(0))
                {
                    // Invoke runs the add on the window's dispatcher thread and blocks until it
                    // finishes, so the page collection is changed only on the UI thread.
                    SearchGroup.window.Dispatcher.Invoke(() =>
                    {
                        page.colSearchArticle.Add(article);
                    });
                }
                else
                {
                    // Keeps the stored page type and replaces only the key with article.uniqKey.
                    // The indexer uses article itself as the dictionary key, and a throw here is
                    // caught and traced.
                    SearchGroup.dic_delete_ar[article] = new KeyValuePair<int, SearchGroupPageType>(article.uniqKey, SearchGroup.dic_delete_ar[article].Value);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the paper variant for online results. It also copies crawl times, builds
        /// the comment-count text and passes URL and date data through SetOnlineArticleData.
        /// </summary>
        public void AddArticleAndRemoveSearchOnlineArticle(SearchArticle searchArticle, KeyValuePair<int, int> keyval, SearchGroupPage page)
        {
            Article article = null;
            // The online lookup also receives the result's media date and media text, which the
            // window can use when it creates the article.
            if (SearchGroup.window.GetorAddOnlineArticlebySerial(searchArticle.strSerial, ref article, false, searchArticle.strMediaDate, searchArticle.strMediaData) == false)
            {

                //.... 새기사 ....

                article.strSerial = searchArticle.strSerial;
                article.strCategory = searchArticle.strCategory;
                article.strTitle = searchArticle.strTitle;
                article.strKeyword = searchArticle.strKeyword;
                article.strReporter = searchArticle.strReporter;
                article.strSubTitle = searchArticle.strSubTitle;
                article.strSearchResultKeywords = searchArticle.strSearchResultKeywords;

                // As in the paper path, uniqKey is the page count before the add, matching the
                // appended index.
                article.uniqKey = page.colSearchArticle.Count;
                article.Index = searchArticle.GroupNo;
                article.strOnlineArticleCrawlTime = searchArticle.CrawlTime;
                article.strOnlineArticleCrawlTimeOrg = searchArticle.CrawlTimeOrg;
                article.ChildCount = 0;
                article.IsGroupSubArticle = false;
                if (!(keyval.Value == 0))
                {
                    article.ParentIdx = keyval.Key;
                    page.colSearchArticle[keyval.Key].ChildCount = keyval.Value;
                    page.colSearchArticle[keyval.Key].IsGroupSubArticle = true;
                }

                article.strContents = searchArticle.strContents;

                // The comment count is shown only for results with a reference link. A negative
                // count is shown as "(0)", and results without a link get an empty string.
                if (searchArticle.OnlineRefLink != "")
                {
                    if (searchArticle.nNaverCommentCount > -1)
                    {
                        article.strNaverCommentCount = "(" + searchArticle.nNaverCommentCount.ToString() + ")";
                    }
                    else
                    {
                        article.strNaverCommentCount = "(0)";
                    }
                }
                else
                {
                    article.strNaverCommentCount = "";
                }

                        try
                        {
                            string kwstring = "";
                            string[] kw = searchArticle.strSearchResultKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (kw.Length != 0)
                            {
                                for (int i = 0; i < kw.Length; i++)
                                {
                                    if (searchArticle.strTitle.IndexOf(kw[i]) > -1)
                                    {
                                        kwstring = kw[i];
                                        break;
                                    }
                                }
                            }

                            article.strHighlightTitleKeyword = kwstring;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                // Takes the URL, date, media code and the hide flag from the result.
                // RemoveDuplicatedArticle later uses IsHideInSearchList when it drops hidden
                // articles.
                article.SetOnlineArticleData(searchArticle.strOnlineArticleURL, searchArticle.strOnlineArticleDateTime, searchArticle.strOnlineMediaCode, searchArticle.IsHideInSearchList);

                article.OnlineRefType = searchArticle.OnlineRefType; // "네이버뉴스";
                article.OnlineRefName = searchArticle.OnlineRefName; // "네이버뉴스 :: 연합뉴스";
                article.OnlineRefLink = searchArticle.OnlineRefLink;
                article.bIsExistVideoClipOnNews = searchArticle.bIsExistVideoClipOnNews;

                        article.IsNegativeArticle = searchArticle.IsNegativeArticle;

                article.Sentiment = searchArticle.Sentiment;
                article.SentimentRatePos = searchArticle.SentimentRatePos;
                article.SentimentRateNeu = searchArticle.SentimentRateNeu;
                article.SentimentRateNeg = searchArticle.SentimentRateNeg;

                article.strMatchingOnlineArticleSerial = searchArticle.strMatchingOnlineArticleSerial;
                article.strMatchingOnlineArticleURL = searchArticle.strMatchingOnlineArticleURL;
                article.strMatchingPaperArticleSerial = searchArticle.strMatchingPaperArticleSerial;
                article.bIncGif = searchArticle.bIncGif;
            }

            CheckIsSearchDoubleAndSearchAdd(article);

            try
            {
                if (SearchGroup.dic_delete_ar.Where(x => x.Key.strSerial.Equals(article.strSerial)).Count().Equals(0))
                {
                    SearchGroup.window.Dispatcher.Invoke(() =>
                    {
                        page.colSearchArticle.Add(article);
                    });
                }
                else
                {
                    SearchGroup.dic_delete_ar[article] = new KeyValuePair<int, SearchGroupPageType>(article.uniqKey, SearchGroup.dic_delete_ar[article].Value);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same flow for air-news results. It also copies strAirNewsID and fills URL and date data
        /// through SetAirNewsArticleData.
        /// </summary>
        public void AddArticleAndRemoveSearchAirNewsArticle(SearchArticle searchArticle, KeyValuePair<int, int> keyval, SearchGroupPage page)
        {
            Article article = null;
            // Uses the air-news lookup, so the article comes from the air-news store keyed by
            // serial.
            if (SearchGroup.window.GetorAddAirNewsArticlebySerial(searchArticle.strSerial, ref article, false, searchArticle.strMediaDate, searchArticle.strMediaData) == false)
            {

                //.... 새기사 ....

                article.strSerial = searchArticle.strSerial;
                article.strCategory = searchArticle.strCategory;
                article.strAirNewsID = searchArticle.strAirNewsID;
                article.strTitle = searchArticle.strTitle;
                article.strKeyword = searchArticle.strKeyword;
                article.strReporter = searchArticle.strReporter;
                article.strSubTitle = searchArticle.strSubTitle;
                article.strSearchResultKeywords = searchArticle.strSearchResultKeywords;

                article.uniqKey = page.colSearchArticle.Count;
                article.Index = searchArticle.GroupNo;
                article.ChildCount = 0;
                article.IsGroupSubArticle = false;
                if (!(keyval.Value == 0))
                {
                    article.ParentIdx = keyval.Key;
                    page.colSearchArticle[keyval.Key].ChildCount = keyval.Value;
                    page.colSearchArticle[keyval.Key].IsGroupSubArticle = true;
                }

                article.strContents = searchArticle.strContents;

                // Unlike the online path, a negative count leaves strNaverCommentCount unset
                // instead of writing "(0)".
                if (searchArticle.nNaverCommentCount > -1)
                {
                    article.strNaverCommentCount = "(" + searchArticle.nNaverCommentCount.ToString() + ")";
                }

                        try
                        {
                            string kwstring = "";
                            string[] kw = searchArticle.strSearchResultKeywords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (kw.Length != 0)
                            {
                                for (int i = 0; i < kw.Length; i++)
                                {
                                    if (searchArticle.strTitle.IndexOf(kw[i]) > -1)
                                    {
                                        kwstring = kw[i];
                                        break;
                                    }
                                }
                            }

                            article.strHighlightTitleKeyword = kwstring;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                article.SetAirNewsArticleData(searchArticle.strOnlineArticleURL, searchArticle.strOnlineArticleDateTime, searchArticle.strOnlineMediaCode, searchArticle.IsHideInSearchList);

                article.OnlineRefType = searchArticle.OnlineRefType; // "네이버뉴스";
                article.OnlineRefName = searchArticle.OnlineRefName; // "네이버뉴스 :: 연합뉴스";
                article.OnlineRefLink = searchArticle.OnlineRefLink;
                article.bIsExistVideoClipOnNews = searchArticle.bIsExistVideoClipOnNews;

                        article.IsNegativeArticle = searchArticle.IsNegativeArticle;

                article.Sentiment = searchArticle.Sentiment;
                article.SentimentRatePos = searchArticle.SentimentRatePos;
                article.SentimentRateNeu = searchArticle.SentimentRateNeu;
                article.SentimentRateNeg = searchArticle.SentimentRateNeg;

                article.strMatchingOnlineArticleSerial = searchArticle.strMatchingOnlineArticleSerial;
                article.strMatchingOnlineArticleURL = searchArticle.strMatchingOnlineArticleURL;
                article.strMatchingPaperArticleSerial = searchArticle.strMatchingPaperArticleSerial;
                article.bIncGif = searchArticle.bIncGif;
            }

            // Same cross-group check as the other two paths, so the flags are set before the
            // article is shown or recorded.
            CheckIsSearchDoubleAndSearchAdd(article);

            try
            {
                if (SearchGroup.dic_delete_ar.Where(x => x.Key.strSerial.Equals(article.strSerial)).Count().Equals(0))
                {
                    SearchGroup.window.Dispatcher.Invoke(() =>
                    {
                        page.colSearchArticle.Add(article);
                    });
                }
                else
                {
                    SearchGroup.dic_delete_ar[article] = new KeyValuePair<int, SearchGroupPageType>(article.uniqKey, SearchGroup.dic_delete_ar[article].Value);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sets article.IsSearchAdd and article.IsSearchDouble by walking every search group in the
        /// window, two folder levels deep. trycount counts retries after a failure.
        /// </summary>
        private void CheckIsSearchDoubleAndSearchAdd(Article article, int trycount = 0)
        {
            // Cleared by any exception during the walk, which triggers a delayed retry below.
            bool IsSuccessed = true;
            try
            {
                // nGroupType is the position of the article's page type in listSearchTypeOrder,
                // defaulting to Paper. Every group's colSearchGroupType is indexed with it, so
                // each group must hold one entry per listed type.
                int nGroupType = SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Paper);

                if (article.nArticleMode == ArticleMode.OnlineArticle)
                    nGroupType = SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Online);
                else if (article.nArticleMode == ArticleMode.AirNewsArticle)
                    nGroupType = SearchGroup.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.AirNews);

                bool bFoundSameGroup = false;

                // Each top-level folder is visited in turn: first the groups inside its
                // subfolders, then its own groups.
                foreach (SearchGroupFolder searchGroupFolder1 in SearchGroup.window.searchData.colSearchGroupFolder)
                {
                    foreach (SearchGroupFolder searchGroupFolder2 in searchGroupFolder1.colSearchGroupFolder)
                    {
                        foreach (SearchGroup searchGroup in searchGroupFolder2.colSearchGroup)
                        {
                            // For the group equal to this one: a refreshed search marks the
                            // article as new, then finding its serial in that group's old serial
                            // list clears the mark again.
                            if (searchGroup.IsEqualSearchGroupEx(SearchGroup))
                            {
                                bFoundSameGroup = true;
                                if(searchGroup.colSearchGroupType[nGroupType].IsRefresh)
                                {
                                        //새로고침 검색이면 새기사로 표시한다.
                                        article.IsSearchAdd = true;
                                }

                                // Because the old-serial check runs after the refresh check, an
                                // article present in the earlier search is never shown as new.
                                foreach(string strOldArticleSerial in searchGroup.colSearchGroupType[nGroupType].listOldArticleSerial)
                                {
                                    if(article.strSerial == strOldArticleSerial)
                                    {
                                        //이전 검색에서 존재하던 기사라면 false
                                        article.IsSearchAdd = false;
                                        break;
                                    }
                                }
                            }

                            // Every group, including the equal one, is scanned for an article with
                            // the same serial.
                            foreach (Article ar in searchGroup.colSearchGroupType[nGroupType].colAllSearchArticle)
                            {
                                if (article.strSerial == ar.strSerial)
                                {
                                        // bFoundSameGroup is never reset during the walk. Once the
                                        // equal group has been met, later matches only stop the
                                        // scan, so only groups visited before it can mark the
                                        // article as doubled, with that group's keyword info.
                                        if (bFoundSameGroup == true)
                                        {
                                            break;
                                        }
                                        //다른 검색그룹에 동일한 기사가 존재하면 표시;
                                        article.IsSearchDouble = true;
                                        article.SearchDoubleInfo = searchGroup.strKeywordInfo;
                                        break;
                                }
                            }
                        }
                    }
                    // Top-level groups of a folder are checked after its subfolders, using the
                    // same new and duplicate rules.
                    foreach (SearchGroup searchGroup in searchGroupFolder1.colSearchGroup)
                    {
                        if (searchGroup.IsEqualSearchGroupEx(SearchGroup))
                        {
                            bFoundSameGroup = true;
                            if (searchGroup.colSearchGroupType[nGroupType].IsRefresh)
                            {
                                //새로고침 검색이면 새기사로 표시한다.
                                article.IsSearchAdd = true;
                            }

                            foreach(string strOldArticleSerial in searchGroup.colSearchGroupType[nGroupType].listOldArticleSerial)
                            {
                                if(article.strSerial == strOldArticleSerial)
                                {
                                    article.IsSearchAdd = false;
                                    break;
                                }
                            }
                        }
                        foreach (Article ar in searchGroup.colSearchGroupType[nGroupType].colAllSearchArticle)
                        {
                            if (article.strSerial == ar.strSerial)
                            {
                                if (bFoundSameGroup == true)
                                {
                                    break;
                                }
                                //다른 검색그룹에 동일한 기사가 존재하면 표시;
                                article.IsSearchDouble = true;
                                article.SearchDoubleInfo = searchGroup.strKeywordInfo;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IsSuccessed = false;
                Trace.WriteLine(ex.Message);
            }

            // Any failure retries the whole walk after 100 ms. Calls with trycount 0 through 51
            // give up to 52 attempts and about 5.1 seconds of sleeping, and then the method
            // returns with the flags as left.
            if(IsSuccessed == false)
            {
                // The retry is recursive and runs on the calling thread, blocking it while it
                // sleeps.
                if (trycount > 50)
                    return;

                Thread.Sleep(100);
                trycount++;
                CheckIsSearchDoubleAndSearchAdd(article, trycount);
            }
        }

        /// <summary>
        /// Drops every article flagged IsHideInSearchList from colAllSearchArticle, whatever its
        /// serial.
        /// </summary>
        private void RemoveDuplicatedArticle()
        {
            //전체 검색결과에서 숨김 처리된 기사를 제거한다.
            List<Article> listHidingTargetArticle = new List<Article>();

            // The targets are collected first, because removing from a collection while it is
            // being enumerated with foreach throws.
            foreach (Article article in colAllSearchArticle)
            {
                if (article.IsHideInSearchList == true)
                    listHidingTargetArticle.Add(article);
            }

            try
            {
                // A failure part way through is traced, and the articles already removed stay
                // removed.
                foreach (Article article in listHidingTargetArticle)
                    colAllSearchArticle.Remove(article);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            listHidingTargetArticle.Clear();
        }



        #endregion
        #region Event Handler
        #endregion
    }
}
