/*
 * Builds the XML request text for one search by turning the first search item of the current
 * search group into a single query group with two or three query factors: one over the papermedia
 * list, one over the onlinemedia list and, when AirNewsEnable is true, one over the airmedia list.
 * All factors share the same keyword or custom query, conditions, search fields and end date, but
 * differ in media list, start date and headline flag. A common factor follows with paging, up to
 * three sort keys and output options, then an optional filter factor built from the group's search
 * filter. The method reads state from SearchGroup and from this instance's sort and count indexes,
 * and writes back the item's onlyRep flag. Any exception is traced and turns the result into an
 * empty string.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;

using System.Xml;

namespace TelriTix
{
    public partial class SearchGroupType : INotifyPropertyChanged
    {
        //검색 API 쿼리 XML문으로 변환

        /// <summary>
        /// 검색 조건을 검색 API에 사용되는 XML로 작성합니다.
        /// </summary>
        /// <returns>검색 조건으로 작성된 검색 API 명령 XML 텍스트</returns>
        public string MakeUnionSingleSearchQueryXML(int page, bool AirNewsEnable)
        {
            // Stays empty unless the whole build reaches the final serialization, so callers get
            // "" on any failure rather than a partial document.
            string strMakedXML = "";

            #region makeXmlQuery
            // A single try covers every step, so a missing search item, an empty item list, a null
            // media string or a bad index all end in the catch below instead of propagating to the
            // caller.
            try
            {
                // One helper instance and one document are used for the whole call; every element
                // below is created from xmlDoc, because nodes from another document could not be
                // appended here.
                var XmlUtil = new XmlUtil();
                XmlDocument xmlDoc = new XmlDocument();

                // The declaration is added as a processing instruction before the root, so it
                // appears first in the serialized text returned at the end.
                var pi = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                xmlDoc.AppendChild(pi);

                // The root element itself has no namespace; the namespace and schema declarations
                // are added only as plain attribute values on it.
                XmlElement smQuery = xmlDoc.CreateElement("smQuery");
                smQuery.SetAttribute("xmlns", "http://www.smquery.example/smQuery");
                smQuery.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                smQuery.SetAttribute("xsi:schemaLocation", "http://www.smquery.example/smQuery smQuery.xsd");
                xmlDoc.AppendChild(smQuery);

                // sig supplies only the operator for the query group; every other value comes from
                // the first item below.
                var sig = this.SearchGroup.searchItemGroup; // 검색 그룹
                // Only index 0 is read, and the 'as' cast yields null when that entry is a group
                // rather than a SearchItem; the first member access on si then throws and the
                // catch returns "". An empty list throws at the index and ends the same way.
                var si = this.SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem; // 검색 항목

                // This writes to the shared SearchItem, so the inverted filtering-disable flag
                // stays on the item after the call and is what all query factors below send as
                // onlyRep.
                si.onlyRep = !this.SearchGroup.SearchResultSameArticleFilteringDisable; // 검색 결과에서 유사 기사를 제외합니다.

                // All query factors are children of this one group, so the operator from the
                // search group combines the paper, online and optional air factors.
                XmlElement queryGroup1 = xmlDoc.CreateElement("queryGroup");
                queryGroup1.SetAttribute("operator", sig.SearchOperator.ToString()); // 연산자
                smQuery.AppendChild(queryGroup1);

                // queryFactor start
                XmlNode queryFactor1 = xmlDoc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                // The first factor is the print media one: it uses the item's own start date and
                // its real onlyHead value, unlike the later factors.
                queryGroup1.AppendChild(queryFactor1);

                // Normal mode sends keyword and rm_keyword; custom query mode sends the
                // customQuery text instead. Both modes then write the same remaining elements in
                // the same order.
                if (this.SearchGroup.IsCustomQueryMode == false)
                {
                    //queryGroup1.queryFactor
                    XmlUtil.ParentNodeToAddXmlNodeCDATAElement("keyword", si.keyword, queryFactor1, xmlDoc); // 키워드
                    XmlUtil.ParentNodeToAddXmlNodeCDATAElement("rm_keyword", si.rm_keyword, queryFactor1, xmlDoc); // 삭제될 키워드

                    // Enum values are sent by their member names through ToString, so renaming an
                    // enum member changes the text the server receives.
                    XmlUtil.ParentNodeToAddXmlNodeElement("condition", si.condition.ToString(), queryFactor1, xmlDoc); // 조합 형태 : and (모두 포함), or (하나만 포함)
                    XmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", si.rm_condition.ToString(), queryFactor1, xmlDoc); // 삭제될 조합 형태 : not (모두 비포함), not or (한개라도 비포함)

                    // One searchField element is written per selected field, in list order; an
                    // empty list writes none.
                    foreach (var sf in si.listSearchFields) // 검색 필드 (제목,본문,작성자)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("searchField", sf.ToString(), queryFactor1, xmlDoc);
                        // Selecting title also sends titleSub right after it, so choosing only
                        // title produces two searchField elements, title then titleSub.
                        if (sf == SearchItemField.title)
                            XmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor1, xmlDoc);
                    }
                    XmlUtil.ParentNodeToAddXmlNodeElement("searchType", si.searchType.ToString(), queryFactor1, xmlDoc); // 검색 분야 : 본문중 주요키워드, 기사 전체
                    
                    // 언론사 - 본가 수정
                    var ppm = si.papermedia;
                    // Each listed prefix token, underscore included, is removed wherever it occurs
                    // in the underscore-joined media string. For example "a1_jtb0_b2" becomes
                    // "a1_b2".
                    ppm = ppm.Replace("jtb0_", "");
                    ppm = ppm.Replace("mbn0_", "");
                    ppm = ppm.Replace("tch0_", "");
                    ppm = ppm.Replace("cha0_", "");
                    ppm = ppm.Replace("ns10_", "");
                    ppm = ppm.Replace("nss0_", "");
                    ppm = ppm.Replace("ytn0_", "");
                    ppm = ppm.Replace("bx00_", "");
                    ppm = ppm.Replace("yht0_", "");
                    ppm = ppm.Replace("wow0_", "");
                    ppm = ppm.Replace("kbs0_", "");
                    ppm = ppm.Replace("kbs1_", "");
                    ppm = ppm.Replace("mbc0_", "");
                    ppm = ppm.Replace("obs0_", "");
                    ppm = ppm.Replace("sbs0_", "");
                    // Runs after all removals and collapses each pair of underscores once in a
                    // single left-to-right pass; "a1__b2" becomes "a1_b2", while three underscores
                    // in a row become two.
                    ppm = ppm.Replace("__", "_");

                    // The cleaned print media string is what the server receives for this factor;
                    // the original si.papermedia is left unchanged.
                    XmlUtil.ParentNodeToAddXmlNodeElement("paper", ppm, queryFactor1, xmlDoc); // 언론사

                    XmlUtil.ParentNodeToAddXmlNodeElement("begin_date", si.begin_date, queryFactor1, xmlDoc); // 추출시작일자

                    XmlUtil.ParentNodeToAddXmlNodeElement("end_date", si.end_date, queryFactor1, xmlDoc); // 추출완료일자

                    // Booleans are lowercased because bool.ToString gives "True" or "False", and
                    // the query text uses "true" and "false".
                    XmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), queryFactor1, xmlDoc); // 당일자 일간지 기사가 없을시 1일전 일자의 지면 기사를 추출함

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", si.onlyHead.ToString().ToLower(), queryFactor1, xmlDoc); // 헤드라인 기사만 추출

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", si.onlyRep.ToString().ToLower(), queryFactor1, xmlDoc); // 대표기사만 추출

                    // The targetArticleType element is appended even when no ad flag is set, in
                    // which case it is sent empty.
                    XmlNode targetArticleType1 = xmlDoc.CreateNode(XmlNodeType.Element, "targetArticleType", null);
                    queryFactor1.AppendChild(targetArticleType1);
                    // The four ad flags are independent, so remove and include types can both
                    // appear; each set flag adds one child element in this fixed order.
                    if (this.SearchGroup.searchfilter.removePageAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdFull", targetArticleType1, xmlDoc);
                    if (this.SearchGroup.searchfilter.removePartAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdPart", targetArticleType1, xmlDoc);
                    if (this.SearchGroup.searchfilter.includePageAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdFull", targetArticleType1, xmlDoc);
                    if (this.SearchGroup.searchfilter.includePartAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdPart", targetArticleType1, xmlDoc);
                }
                else
                {//고급모드(customQecuery)
                    // Custom query mode sends the raw customQuery text through CDATA in place of
                    // the keyword pair; the rest of this branch matches the normal branch element
                    // for element.
                    XmlUtil.ParentNodeToAddXmlNodeCDATAElement("customQuery", si.customQuery, queryFactor1, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("condition", si.condition.ToString(), queryFactor1, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", si.rm_condition.ToString(), queryFactor1, xmlDoc);

                    foreach (var sf in si.listSearchFields)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("searchField", sf.ToString(), queryFactor1, xmlDoc);
                        if (sf == SearchItemField.title)
                            XmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor1, xmlDoc);
                    }
                    XmlUtil.ParentNodeToAddXmlNodeElement("searchType", si.searchType.ToString(), queryFactor1, xmlDoc);
                    
                    // 언론사 - 본가 수정
                    var ppm = si.papermedia;
                    // Same prefix removal and underscore collapse as in the normal branch, applied
                    // to a fresh copy of si.papermedia.
                    ppm = ppm.Replace("jtb0_", "");
                    ppm = ppm.Replace("mbn0_", "");
                    ppm = ppm.Replace("tch0_", "");
                    ppm = ppm.Replace("cha0_", "");
                    ppm = ppm.Replace("ns10_", "");
                    ppm = ppm.Replace("nss0_", "");
                    ppm = ppm.Replace("ytn0_", "");
                    ppm = ppm.Replace("bx00_", "");
                    ppm = ppm.Replace("yht0_", "");
                    ppm = ppm.Replace("wow0_", "");
                    ppm = ppm.Replace("kbs0_", "");
                    ppm = ppm.Replace("kbs1_", "");
                    ppm = ppm.Replace("mbc0_", "");
                    ppm = ppm.Replace("obs0_", "");
                    ppm = ppm.Replace("sbs0_", "");
                    ppm = ppm.Replace("__", "_");

                    XmlUtil.ParentNodeToAddXmlNodeElement("paper", ppm, queryFactor1, xmlDoc); // 언론사

                    XmlUtil.ParentNodeToAddXmlNodeElement("begin_date", si.begin_date, queryFactor1, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("end_date", si.end_date, queryFactor1, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), queryFactor1, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", si.onlyHead.ToString().ToLower(), queryFactor1, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", si.onlyRep.ToString().ToLower(), queryFactor1, xmlDoc);

                    XmlNode targetArticleType1 = xmlDoc.CreateNode(XmlNodeType.Element, "targetArticleType", null);
                    queryFactor1.AppendChild(targetArticleType1);
                    if (this.SearchGroup.searchfilter.removePageAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdFull", targetArticleType1, xmlDoc);
                    if (this.SearchGroup.searchfilter.removePartAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeType", "AdPart", targetArticleType1, xmlDoc);
                    if (this.SearchGroup.searchfilter.includePageAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdFull", targetArticleType1, xmlDoc);
                    if (this.SearchGroup.searchfilter.includePartAd == true)
                        XmlUtil.ParentNodeToAddXmlNodeElement("includeType", "AdPart", targetArticleType1, xmlDoc);
                }

                // The online and air factors may start from a different date than the print
                // factor. When begin_date_ex is empty they fall back to the ordinary begin_date,
                // so all factors then share one start date.
                var begin_date = si.begin_date_ex;
                // Only the exact empty string triggers the fallback; any other value of
                // begin_date_ex, including whitespace, is sent as is.
                if(begin_date == "")
                    begin_date = si.begin_date;

                // queryFactor start
                XmlNode queryFactor2 = xmlDoc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                // The second factor covers the onlinemedia list and is always appended, whatever
                // AirNewsEnable is.
                queryGroup1.AppendChild(queryFactor2);
                // This factor uses the same keyword, conditions and fields as the first but has no
                // targetArticleType element.
                if (this.SearchGroup.IsCustomQueryMode == false)
                {
                    XmlUtil.ParentNodeToAddXmlNodeCDATAElement("keyword", si.keyword, queryFactor2, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeCDATAElement("rm_keyword", si.rm_keyword, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("condition", si.condition.ToString(), queryFactor2, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", si.rm_condition.ToString(), queryFactor2, xmlDoc);

                    foreach (var sf in si.listSearchFields)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("searchField", sf.ToString(), queryFactor2, xmlDoc);
                        if (sf == SearchItemField.title)
                            XmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor2, xmlDoc);
                    }
                    XmlUtil.ParentNodeToAddXmlNodeElement("searchType", si.searchType.ToString(), queryFactor2, xmlDoc);

                    // 언론사 - 본가 수정
                    var opm = si.onlinemedia;
                    // The online media list gets the same prefix removal and underscore collapse
                    // as the print list before being sent as paper.
                    opm = opm.Replace("jtb0_", "");
                    opm = opm.Replace("mbn0_", "");
                    opm = opm.Replace("tch0_", "");
                    opm = opm.Replace("cha0_", "");
                    opm = opm.Replace("ns10_", "");
                    opm = opm.Replace("nss0_", "");
                    opm = opm.Replace("ytn0_", "");
                    opm = opm.Replace("bx00_", "");
                    opm = opm.Replace("yht0_", "");
                    opm = opm.Replace("wow0_", "");
                    opm = opm.Replace("kbs0_", "");
                    opm = opm.Replace("kbs1_", "");
                    opm = opm.Replace("mbc0_", "");
                    opm = opm.Replace("obs0_", "");
                    opm = opm.Replace("sbs0_", "");
                    opm = opm.Replace("__", "_");

                    XmlUtil.ParentNodeToAddXmlNodeElement("paper", opm, queryFactor2, xmlDoc);

                    // Uses the resolved start date from above, not si.begin_date.
                    XmlUtil.ParentNodeToAddXmlNodeElement("begin_date", begin_date, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("end_date", si.end_date, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), queryFactor2, xmlDoc);

                    // Headline-only is always sent as false for the online factor, so the item's
                    // onlyHead setting affects only the print factor.
                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", si.onlyRep.ToString().ToLower(), queryFactor2, xmlDoc);
                }
                else
                {//고급모드(customQecuery)
                    // In custom mode this factor repeats the custom query text, so the same query
                    // runs against the online media list.
                    XmlUtil.ParentNodeToAddXmlNodeCDATAElement("customQuery", si.customQuery, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("condition", si.condition.ToString(), queryFactor2, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", si.rm_condition.ToString(), queryFactor2, xmlDoc);

                    foreach (var sf in si.listSearchFields)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("searchField", sf.ToString(), queryFactor2, xmlDoc);
                        if (sf == SearchItemField.title)
                            XmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor2, xmlDoc);
                    }
                    XmlUtil.ParentNodeToAddXmlNodeElement("searchType", si.searchType.ToString(), queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("paper", si.onlinemedia, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("begin_date", begin_date, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("end_date", si.end_date, queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactor2, xmlDoc);

                    XmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", si.onlyRep.ToString().ToLower(), queryFactor2, xmlDoc);
                }

                //다음 기사 포함 여부 추가
                if (this.SearchGroup.window.setting.EnableIncludeDaumArticle == true)
                {
                    // Added to the second factor only, after its other elements, and only when the
                    // window setting is on; the value is then always "true", and nothing is sent
                    // when the setting is off.
                    XmlUtil.ParentNodeToAddXmlNodeElement("incDaum", this.SearchGroup.window.setting.EnableIncludeDaumArticle.ToString().ToLower(), queryFactor2, xmlDoc);
                }

                //인터넷뉴스는 필터적용안된 검색(멀티모드 인터넷 언론사 추출)
                //AirNews는 필터적용된 검색(멀티모드 방송 언론사 추출)
                //single모드에서는 onlinemedia(인터넷 언론사)하고 airmedia(방송 언론사)를 합쳐서 인터넷뉴스 검색
                if (AirNewsEnable == true)
                {
                    // queryFactor start
                    XmlNode queryFactor3 = xmlDoc.CreateNode(XmlNodeType.Element, "queryFactor", null);
                    // The third factor exists only when AirNewsEnable is true and sends
                    // si.airmedia unchanged, without the prefix removal applied to the other
                    // lists.
                    queryGroup1.AppendChild(queryFactor3);
                    if (this.SearchGroup.IsCustomQueryMode == false)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeCDATAElement("keyword", si.keyword, queryFactor3, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeCDATAElement("rm_keyword", si.rm_keyword, queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("condition", si.condition.ToString(), queryFactor3, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", si.rm_condition.ToString(), queryFactor3, xmlDoc);

                        foreach (var sf in si.listSearchFields)
                        {
                            XmlUtil.ParentNodeToAddXmlNodeElement("searchField", sf.ToString(), queryFactor3, xmlDoc);
                            if (sf == SearchItemField.title)
                                XmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor3, xmlDoc);
                        }
                        XmlUtil.ParentNodeToAddXmlNodeElement("searchType", si.searchType.ToString(), queryFactor3, xmlDoc);

                        // The air list is used directly here; the resolved start date and a forced
                        // false onlyHead follow, as in the online factor.
                        XmlUtil.ParentNodeToAddXmlNodeElement("paper", si.airmedia, queryFactor3, xmlDoc); // AIR언론사

                        XmlUtil.ParentNodeToAddXmlNodeElement("begin_date", begin_date, queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("end_date", si.end_date, queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), queryFactor3, xmlDoc);

                        // Like the online factor, headline-only filtering is never applied to the
                        // air media list.
                        XmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", si.onlyRep.ToString().ToLower(), queryFactor3, xmlDoc);
                    }
                    else
                    {//고급모드(customQecuery)
                        XmlUtil.ParentNodeToAddXmlNodeCDATAElement("customQuery", si.customQuery, queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("condition", si.condition.ToString(), queryFactor3, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("rm_condition", si.rm_condition.ToString(), queryFactor3, xmlDoc);

                        foreach (var sf in si.listSearchFields)
                        {
                            XmlUtil.ParentNodeToAddXmlNodeElement("searchField", sf.ToString(), queryFactor3, xmlDoc);
                            if (sf == SearchItemField.title)
                                XmlUtil.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactor3, xmlDoc);
                        }
                        XmlUtil.ParentNodeToAddXmlNodeElement("searchType", si.searchType.ToString(), queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("paper", si.airmedia, queryFactor3, xmlDoc); // AIR언론사

                        XmlUtil.ParentNodeToAddXmlNodeElement("begin_date", begin_date, queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("end_date", si.end_date, queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("evPubPrevDay", si.evPubPrevDay.ToString().ToLower(), queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactor3, xmlDoc);

                        XmlUtil.ParentNodeToAddXmlNodeElement("onlyRep", si.onlyRep.ToString().ToLower(), queryFactor3, xmlDoc);
                    }
                }

                //queryGroup1.comonFactor
                XmlNode commonFactor1 = xmlDoc.CreateNode(XmlNodeType.Element, "commonFactor", null);
                // The common factor is a sibling of the query group under the root, so paging,
                // sorting and output options apply to the whole combined query.
                smQuery.AppendChild(commonFactor1);

                // These four elements are always sent with empty text.
                XmlUtil.ParentNodeToAddXmlNodeElement("collection", "", commonFactor1, xmlDoc);
                XmlUtil.ParentNodeToAddXmlNodeElement("fullCollection", "", commonFactor1, xmlDoc);
                XmlUtil.ParentNodeToAddXmlNodeElement("paper", "", commonFactor1, xmlDoc);
                XmlUtil.ParentNodeToAddXmlNodeElement("mdOid", "", commonFactor1, xmlDoc);

                // The page number is sent as given without checks. The pd value sent next is the
                // Key at SearchResultCountIndex in SearchResultSort.lt_SearchResultCount, so an
                // index outside that list throws and the method returns "".
                XmlUtil.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactor1, xmlDoc); // 페이지

                //sp(start_page):검색결과를 보여줄 시작 페이지 (default:1).멀티모드는 default값 사용 고정
                //pd(per_page):검색 결과 중 보여줄 페이지 번호 (default: 기관별 정책에 따라, 보통 10).멀티모드는 30개로 고정
                XmlUtil.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[SearchResultCountIndex].Key.ToString(), commonFactor1, xmlDoc);

                //SortField 및 SortDirection
                XmlNode sort1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                // The first sort key is always written; the second and third are optional and
                // follow below in order.
                commonFactor1.AppendChild(sort1);

                // Sort field and direction indexes are cast to their enums and sent by member
                // name. The senti field is never sent by name; it is replaced by two sort elements
                // on pos and neg.
                if (((SearchSortField)SearchResultNameIndex1).ToString() != "senti")
                {
                    XmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), sort1, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), sort1, xmlDoc);
                }
                else //반응/감성의 경우, 양/부정 둘다 보여주는것이기 때문에 SortField 및 SortDirection에 field을 각각 2개씩 만들어줍니다.
                {
                    // Direction index 0 puts pos first and neg second, index 1 puts neg first and
                    // pos second, and both get direction "a"; the index only chooses which of the
                    // two is the primary key.
                    if (SearchResultSortIndex1 == 0)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort1, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1, xmlDoc); //항상 오름차순

                        XmlNode sort1_1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                        commonFactor1.AppendChild(sort1_1);

                        XmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort1_1, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1_1, xmlDoc); //항상 오름차순
                    }
                    else if (SearchResultSortIndex1 == 1)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort1, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1, xmlDoc); //항상 오름차순;

                        XmlNode sort1_1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                        commonFactor1.AppendChild(sort1_1);

                        XmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort1_1, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort1_1, xmlDoc); //항상 오름차순
                    }
                }

                // The second key is written only when both its field and direction indexes differ
                // from -1; -1 in either means no second key.
                if (SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode sort2 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor1.AppendChild(sort2);

                    if (((SearchSortField)SearchResultNameIndex2).ToString() != "senti")
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), sort2, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), sort2, xmlDoc);
                    }
                    else //반응/감성의 경우, 양/부정 둘다 보여주는것이기 때문에 SortField 및 SortDirection에 field을 각각 2개씩 만들어줍니다.
                    {
                        if (SearchResultSortIndex2 == 0)
                        {
                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort2, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2, xmlDoc); //항상 오름차순

                            XmlNode sort2_1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor1.AppendChild(sort2_1);

                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort2_1, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2_1, xmlDoc); //항상 오름차순
                        }
                        else if (SearchResultSortIndex2 == 1)
                        {
                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort2, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2, xmlDoc); //항상 오름차순;

                            XmlNode sort2_1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor1.AppendChild(sort2_1);

                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort2_1, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort2_1, xmlDoc); //항상 오름차순
                        }
                    }
                }

                // The third key also requires a complete second key, so a set third key with an
                // unset second one is left out and the sort keys never skip a level.
                if (SearchResultNameIndex3 != -1 && SearchResultSortIndex3 != -1 && SearchResultNameIndex2 != -1 && SearchResultSortIndex2 != -1)
                {
                    XmlNode sort3 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                    commonFactor1.AppendChild(sort3);

                    if (((SearchSortField)SearchResultNameIndex3).ToString() != "senti")
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), sort3, xmlDoc);
                        XmlUtil.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), sort3, xmlDoc);
                    }
                    else //반응/감성의 경우, 양/부정 둘다 보여주는것이기 때문에 SortField 및 SortDirection에 field을 각각 2개씩 만들어줍니다.
                    {
                        if (SearchResultSortIndex3 == 0)
                        {
                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort3, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3, xmlDoc); //항상 오름차순

                            XmlNode sort3_1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor1.AppendChild(sort3_1);

                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort3_1, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3_1, xmlDoc); //항상 오름차순
                        }
                        else if (SearchResultSortIndex3 == 1)
                        {
                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "neg", sort3, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3, xmlDoc); //항상 오름차순;

                            XmlNode sort3_1 = xmlDoc.CreateNode(XmlNodeType.Element, "sort", null);
                            commonFactor1.AppendChild(sort3_1);

                            XmlUtil.ParentNodeToAddXmlNodeElement("field", "pos", sort3_1, xmlDoc);
                            XmlUtil.ParentNodeToAddXmlNodeElement("direction", "a", sort3_1, xmlDoc); //항상 오름차순
                        }
                    }
                }

                // These three group settings are sent for every query; the two booleans are
                // lowercased for the same reason as above.
                XmlUtil.ParentNodeToAddXmlNodeElement("ignorePubTime", this.SearchGroup.ignorePubTime.ToString().ToLower(), commonFactor1, xmlDoc);

                XmlUtil.ParentNodeToAddXmlNodeElement("resultType", this.SearchGroup.resultType.ToString(), commonFactor1, xmlDoc);

                XmlUtil.ParentNodeToAddXmlNodeElement("highlight", this.SearchGroup.highlight.ToString().ToLower(), commonFactor1, xmlDoc);

                //원문기사길이 셋팅
                if (ShowArticleContentsEnable)
                {
                    // With article content shown, both print and online bodies are requested at
                    // length 1000; otherwise length 0 is sent for both.
                    XmlUtil.ParentNodeToAddXmlNodeElement("paperContLen", "1000", commonFactor1, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeElement("onlineContLen", "1000", commonFactor1, xmlDoc);
                }
                else
                {
                    XmlUtil.ParentNodeToAddXmlNodeElement("paperContLen", "0", commonFactor1, xmlDoc);
                    XmlUtil.ParentNodeToAddXmlNodeElement("onlineContLen", "0", commonFactor1, xmlDoc);
                }

                //요약본 위한 도입부(리드콘첸츠) 추출 여부 (default: true)
                XmlUtil.ParentNodeToAddXmlNodeElement("includeLeadContent", this.SearchGroup.includeLeadContent.ToString().ToLower(), commonFactor1, xmlDoc);

                //queryGroup1.comonFactor.similarGroup
                XmlNode similarGroup1 = xmlDoc.CreateNode(XmlNodeType.Element, "similarGroup", null);
                // similarGroup sits inside the common factor and carries only the group mode name.
                commonFactor1.AppendChild(similarGroup1);

                // groupMode is sent by its enum member name.
                XmlUtil.ParentNodeToAddXmlNodeElement("groupType", this.SearchGroup.groupMode.ToString(), similarGroup1, xmlDoc); //default : similar(유사기사모드), event(같은사건모드), report(중복기사모드), saved(보관함순으로출력)

                XmlUtil.ParentNodeToAddXmlNodeElement("includeCategoryFacet", this.SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactor1, xmlDoc); //default : false

                // selectField, sm_id and application follow as plain strings taken directly from
                // the search group.
                XmlUtil.ParentNodeToAddXmlNodeElement("keywordCheck", this.SearchGroup.keywordCheck.ToString().ToLower(), commonFactor1, xmlDoc);

                //응답결과 조절 인자
                XmlUtil.ParentNodeToAddXmlNodeElement("selectField", this.SearchGroup.selectField, commonFactor1, xmlDoc);

                //SmartMarker ID
                //기자수첩 기사 불러오기는 이걸로합니다
                XmlUtil.ParentNodeToAddXmlNodeElement("sm_id", this.SearchGroup.sm_id, commonFactor1, xmlDoc);

                //어플리케이션 구분값
                XmlUtil.ParentNodeToAddXmlNodeElement("application", this.SearchGroup.application, commonFactor1, xmlDoc);

                #region 기사 정제 검색(기본값입니다)
                // With IsSetFilter false no filter element is built at all, even if the search
                // filter has values.
                if (this.SearchGroup.IsSetFilter == true)
                {
                    // Tracks whether any filter option is active; the filter element is attached
                    // to the document only when this becomes true.
                    bool b_filter = false;
                    // Created unattached so that children can be added freely and the node dropped
                    // when nothing is set.
                    XmlNode filterFactor1 = xmlDoc.CreateNode(XmlNodeType.Element, "filterFactor", null);

                    SearchFilter sf = this.SearchGroup.searchfilter;
                    if (sf.removeNoKwTitle == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    if(sf.removeNoKwLead == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    if (sf.removeNoKwReporter == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    if (sf.removeNoKwContent == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }

                    // The ad flags add no element here because they were already sent in the first
                    // factor's targetArticleType, but they still count as an active filter and
                    // cause filterFactor to be attached.
                    if (sf.removePageAd == true || sf.removePartAd == true || sf.includePageAd == true || sf.includePartAd == true) // 광고 제거
                    {
                        b_filter = true;
                    }

                    if (sf.removePapered == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    if (sf.removeNoPhoto == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    if (sf.removeNoVideo == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    if (sf.removeNoGif == true)
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    // A zero or negative minimum means no lower limit and is not sent.
                    if (sf.minCharNum > 0) // 최소 글자 수
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("minCharNum", sf.minCharNum.ToString(), filterFactor1, xmlDoc);
                        b_filter = true;
                    }
                    // -1 marks no upper limit; 0 and any larger value are sent, so a maximum of 0
                    // is a real limit.
                    if (sf.maxCharNum > -1) // 최대 글자 수
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("maxCharNum", sf.maxCharNum.ToString(), filterFactor1, xmlDoc);
                        b_filter = true;
                    }

                    // A filter paper list is built whenever any of the three filter media strings
                    // is set. For each of the three, the filter's own list is used when set,
                    // otherwise the item's list.
                    if (sf.papermedia != "" || sf.onlinemedia != "" || sf.airmedia != "")
                    {
                        var paper_media = "";

                        // Without a filter print list, the item's print list is used after the
                        // same prefix removal and underscore collapse as in the query factors.
                        if (sf.papermedia == "") // 필터 지면 없음
                        {
                            paper_media = si.papermedia;
                            paper_media = paper_media.Replace("jtb0_", "");
                            paper_media = paper_media.Replace("mbn0_", "");
                            paper_media = paper_media.Replace("tch0_", "");
                            paper_media = paper_media.Replace("cha0_", "");
                            paper_media = paper_media.Replace("ns10_", "");
                            paper_media = paper_media.Replace("nss0_", "");
                            paper_media = paper_media.Replace("ytn0_", "");
                            paper_media = paper_media.Replace("bx00_", "");
                            paper_media = paper_media.Replace("yht0_", "");
                            paper_media = paper_media.Replace("wow0_", "");
                            paper_media = paper_media.Replace("kbs0_", "");
                            paper_media = paper_media.Replace("kbs1_", "");
                            paper_media = paper_media.Replace("mbc0_", "");
                            paper_media = paper_media.Replace("obs0_", "");
                            paper_media = paper_media.Replace("sbs0_", "");
                            paper_media = paper_media.Replace("__", "_");
                            // A trailing underscore joins each part to the next. For example an
                            // item list "p1_p2", filter online "o1" and item air "a1" give
                            // "p1_p2_o1_a1_".
                            paper_media += "_";
                        }
                        else // 필터 지면 있음
                        {
                            // The filter's own print list is used without prefix removal.
                            paper_media = sf.papermedia + "_";
                        }

                        // The online and air parts are appended as they are, without prefix
                        // removal, whether they come from the filter or from the item.
                        if (sf.onlinemedia == "")
                        {
                            paper_media = paper_media + si.onlinemedia + "_";
                        }
                        else
                        {
                            paper_media = paper_media + sf.onlinemedia + "_";
                        }

                        if (sf.airmedia == "")
                        {
                            paper_media = paper_media + si.airmedia + "_";
                        }
                        else
                        {
                            paper_media = paper_media + sf.airmedia + "_";
                        }

                        XmlUtil.ParentNodeToAddXmlNodeElement("paper", paper_media, filterFactor1, xmlDoc);

                        b_filter = true;
                    }

                    // Each category and article kind entry adds one element, and any entry at all
                    // counts as an active filter; empty lists add nothing.
                    foreach (var item in sf.listCategoryMd) // 본문 에디션
                    {
                        XmlUtil.ParentNodeToAddXmlNodeElement("categoryMd", item, filterFactor1, xmlDoc);

                        b_filter = true;
                    }

                    foreach (var item in sf.listCategorySec) // 본문 카테고리
                    {
                        XmlUtil.ParentNodeToAddXmlNodeCDATAElement("categorySec", item, filterFactor1, xmlDoc);

                        b_filter = true;
                    }

                    foreach (var item in sf.listArticleKinds) // 기사 종류
                    {
                        XmlUtil.ParentNodeToAddXmlNodeCDATAElement("articleKinds", item, filterFactor1, xmlDoc);

                        b_filter = true;
                    }

                    // Only enabled sub-keywords are sent: isAnd selects keywordAnd, otherwise
                    // keywordNot. Disabled entries neither add elements nor turn the filter on.
                    foreach (var item in sf.listSubKeyword)
                    {
                        if (item.IsEnabled)
                        {
                            if (item.isAnd)
                                XmlUtil.ParentNodeToAddXmlNodeElement("keywordAnd", item.keyword, filterFactor1, xmlDoc);
                            else
                                XmlUtil.ParentNodeToAddXmlNodeElement("keywordNot", item.keyword, filterFactor1, xmlDoc);

                            b_filter = true;
                        }
                    }

                    // Attached after commonFactor, so when present filterFactor is the last child
                    // of the root.
                    if (b_filter == true)
                        smQuery.AppendChild(filterFactor1);
                }
                #endregion

                // InnerXml of the document serializes the declaration and the whole tree as one
                // string; this is the only place the result gets a value.
                strMakedXML = xmlDoc.InnerXml.ToString();
            }

            catch (Exception ee)
            {
                // Only the message is traced; the exception is not rethrown, so callers see an
                // empty string and must treat "" as a failed build.
                Trace.WriteLine(ee.Message);
            }
            #endregion

            // Returns the full XML text, or "" when any step above threw.
            return strMakedXML;
        }
    }
}
