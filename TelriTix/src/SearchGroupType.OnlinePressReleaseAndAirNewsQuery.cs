/*
 * Builds the XML query strings for two single searches: one driven by an mltKeyword over online
 * media, and one over broadcast media driven by keywords or a custom query. Each method reads the
 * first entry of SearchGroup.searchItemGroup as a SearchItem, and the page-size and sort indices
 * held on this object. It also reads the option and filter settings of SearchGroup and serializes
 * them into an smQuery root with a queryGroup/queryFactor part, a commonFactor part and, when any
 * filter setting applies, a filterFactor part. Both methods first write onlyRep back onto that
 * shared SearchItem, so the item is changed as a side effect of building the query. Both catch
 * every exception, trace its message and return an empty string instead of a partial document.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Dynamic;
using System.Management;
using System.Windows;
using DevExpress.Xpf.RichEdit;
using System.ComponentModel;

namespace TelriTix
{
	#region 매체별 검색 조건값 + 검색 결과 정렬 값
	public partial class SearchGroupType : INotifyPropertyChanged
	{
		/// <summary>
		/// Returns the serialized query for one result page of the online mltKeyword search, or an
		/// empty string if anything throws while the document is built. The page number is copied
		/// verbatim into the sp element.
		/// </summary>
		public string MakeOnlineSingleSearchQueryXML_PressRelease(int page)
		{
			// Stays empty unless the whole document is built, so callers see either a complete
			// query or an empty string.
			string lt_SearchResultQueryXML = "";
			try
			{
				var xmlo = new XmlUtil();
				var doc = new XmlDocument();
				// The declaration is appended before the root, so the InnerXml read at the end
				// starts with it.
				var xmldec = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");

				doc.AppendChild(xmldec);

				// All other elements hang under this root, in the order queryGroup, commonFactor,
				// then the optional filterFactor.
				var rootEle = doc.CreateElement("smQuery");
				rootEle.SetAttribute("xmlns", "http://www.search-service.example/smQuery");
				rootEle.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
				rootEle.SetAttribute("xsi:schemaLocation", "http://www.search-service.example/smQuery smQuery.xsd");
				doc.AppendChild(rootEle);


				// Used only for the operator attribute of queryGroup.
				var sig1 = this.SearchGroup.searchItemGroup;

				// The query is built from the first entry alone. If that entry is not a
				// SearchItem, the cast yields null, the next line throws, and the method returns
				// an empty string.
				var siOnlyRepOK =
					this.SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;
				// Writes onlyRep onto the shared SearchItem before it is serialized. When
				// same-article filtering is disabled, onlyRep becomes false; otherwise it becomes
				// true.
				siOnlyRepOK.onlyRep = !this.SearchGroup.SearchResultSameArticleFilteringDisable;

				var queryGroupEle = doc.CreateElement("queryGroup");
				// The operator value is the enum name of SearchOperator.
				queryGroupEle.SetAttribute("operator", sig1.SearchOperator.ToString());
				rootEle.AppendChild(queryGroupEle);


				var queryFactorEle = doc.CreateNode(XmlNodeType.Element, "queryFactor", null);
				queryGroupEle.AppendChild(queryFactorEle);

				// The mltKeyword text goes through the CDATA helper, while the remaining
				// queryFactor values go through the plain element helper.
				xmlo.ParentNodeToAddXmlNodeCDATAElement("mltKeyword", siOnlyRepOK.mltkeyword, queryFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("searchType", siOnlyRepOK.searchType.ToString(), queryFactorEle, doc);

				// The media selection of the item is sent as paper inside queryFactor.
				xmlo.ParentNodeToAddXmlNodeElement("paper", siOnlyRepOK.onlinemedia, queryFactorEle, doc);


				xmlo.ParentNodeToAddXmlNodeElement("begin_date", siOnlyRepOK.begin_date, queryFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("end_date", siOnlyRepOK.end_date, queryFactorEle, doc);

				
				// Boolean ToString gives "True"/"False", so ToLower turns these into
				// "true"/"false".
				xmlo.ParentNodeToAddXmlNodeElement("evPubPrevDay", siOnlyRepOK.evPubPrevDay.ToString().ToLower(), queryFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("onlyHead", siOnlyRepOK.onlyHead.ToString().ToLower(), queryFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("onlyRep", siOnlyRepOK.onlyRep.ToString().ToLower(), queryFactorEle, doc);

				

				// Holds the paging, sorting and output options shared by the query.
				var commonFactorEle = doc.CreateNode(XmlNodeType.Element, "commonFactor", null);
				rootEle.AppendChild(commonFactorEle);

				// mediaType is fixed to the online enum name in this method.
				xmlo.ParentNodeToAddXmlNodeElement("mediaType", SearchMediaType.online.ToString(), commonFactorEle, doc);

				// An empty paper element here; the media chosen for the item was already written
				// inside queryFactor.
				xmlo.ParentNodeToAddXmlNodeElement("paper", "", commonFactorEle, doc);
				
				xmlo.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactorEle, doc);
				// pd is the Key of the entry that SearchResultCountIndex selects in
				// lt_SearchResultCount. An index outside that list throws, and the method returns
				// an empty string.
				xmlo.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[this.SearchResultCountIndex].Key.ToString(), commonFactorEle, doc);

				var sortEle1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
				commonFactorEle.AppendChild(sortEle1);
				// The stored indices are cast to the enums and written by name. An int outside the
				// enum writes its digits, as Enum.ToString does for undefined values.
				xmlo.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), sortEle1, doc);
				xmlo.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), sortEle1, doc);

				// A second sort element is added only when both its field index and its direction
				// index differ from -1.
				if (this.SearchResultNameIndex2 != -1 && this.SearchResultSortIndex2 != -1)
				{
					var sortEle2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
					commonFactorEle.AppendChild(sortEle2);
					xmlo.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), sortEle2, doc);
					xmlo.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), sortEle2, doc);
				}
				// The third sort also requires the second to be set. For example, NameIndex2 = -1
				// with NameIndex3 = 2 gives a single sort element.
				if (this.SearchResultNameIndex3 != -1 &&
					this.SearchResultSortIndex3 != -1 &&
					this.SearchResultNameIndex2 != -1 &&
					this.SearchResultSortIndex2 != -1)
				{
					var sortEle3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
					commonFactorEle.AppendChild(sortEle3);
					xmlo.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), sortEle3, doc);
					xmlo.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), sortEle3, doc);
				}

				xmlo.ParentNodeToAddXmlNodeElement("ignorePubTime", this.SearchGroup.ignorePubTime.ToString().ToLower(), commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("resultType", this.SearchGroup.resultType.ToString(), commonFactorEle, doc);


				// paperContLen is "1000" when article contents are shown and "0" otherwise.
				if (this.ShowArticleContentsEnable)
				{
					xmlo.ParentNodeToAddXmlNodeElement("paperContLen", "1000", commonFactorEle, doc);
				}
				else
				{
					xmlo.ParentNodeToAddXmlNodeElement("paperContLen", "0", commonFactorEle, doc);
				}


				xmlo.ParentNodeToAddXmlNodeElement("includeLeadContent", this.SearchGroup.includeLeadContent.ToString().ToLower(), commonFactorEle, doc);

				// The four mltOption values come from the press-release search object reached
				// through SearchGroup.ParentPressRelease.ParentPressReleaseSearch. A null link in
				// that chain throws and yields an empty result.
				var mltOptionEle = doc.CreateNode(XmlNodeType.Element, "mltOption", null);
				commonFactorEle.AppendChild(mltOptionEle);

				xmlo.ParentNodeToAddXmlNodeElement("tgtField", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_tgtField, mltOptionEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("minMatch", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatch.ToString(), mltOptionEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("minMatchType", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_minMatchType, mltOptionEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("matchLength", this.SearchGroup.ParentPressRelease.ParentPressReleaseSearch.ArticleSearchOption_matchLength.ToString(), mltOptionEle, doc);


				xmlo.ParentNodeToAddXmlNodeElement("includeCategoryFacet", this.SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactorEle, doc);

				xmlo.ParentNodeToAddXmlNodeElement("keywordCheck", this.SearchGroup.keywordCheck.ToString().ToLower(), commonFactorEle, doc);

				xmlo.ParentNodeToAddXmlNodeElement("sm_id", this.SearchGroup.sm_id, commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("application", this.SearchGroup.application, commonFactorEle, doc);

				// filterFactor is considered only when IsSetFilter is true. Even then it is
				// emitted only if atleastOneSetup ends up true.
				if (this.SearchGroup.IsSetFilter)
				{
					// Becomes true as soon as any filter setting is found, and decides at the end
					// whether filterFactor joins the document.
					bool atleastOneSetup = false;

					// Created but not attached yet. Children written to it stay out of the output
					// unless the flag is set.
					var filterFactorEle = doc.CreateNode(XmlNodeType.Element, "filterFactor", null);
					var sf = this.SearchGroup.searchfilter;

					var removeNoKwTitle = sf.removeNoKwTitle;
					var removeNoKwLead = sf.removeNoKwLead;
					var removeNoKwReporter = sf.removeNoKwReporter;
					var removeNoKwContent = sf.removeNoKwContent;

					// Each removeNoKw flag writes a "true" element only when set; false flags
					// write nothing.
					if (removeNoKwTitle)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (removeNoKwLead)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (removeNoKwReporter)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (removeNoKwContent)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}


					// targetArticleType is always placed inside filterFactor, even when it stays
					// empty. It reaches the output only together with filterFactor.
					var targetArticleTypeEle = doc.CreateNode(XmlNodeType.Element, "targetArticleType", null);

					filterFactorEle.AppendChild(targetArticleTypeEle);

					var removePageAd = sf.removePageAd;
					// Remove and include types are written independently, so both removeType and
					// includeType can name AdFull in the same query.
					if (removePageAd)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeType", "AdFull", targetArticleTypeEle, doc);
					}

					var removePartAd = sf.removePartAd;
					if (removePartAd)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeType", "AdPart", targetArticleTypeEle, doc);
					}

					var includePageAd = sf.includePageAd;
					if (includePageAd)
					{
						xmlo.ParentNodeToAddXmlNodeElement("includeType", "AdFull", targetArticleTypeEle, doc);
					}

					var includePartAd = sf.includePartAd;
					if (includePartAd)
					{
						xmlo.ParentNodeToAddXmlNodeElement("includeType", "AdPart", targetArticleTypeEle, doc);
					}

					// Any of the four ad flags marks the filter as set up, matching the elements
					// written just above.
					if (removePageAd || removePartAd || includePageAd || includePartAd) { atleastOneSetup = true; }


					if (sf.removePapered)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}
					if (sf.removeNoPhoto)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}
					if (sf.removeNoVideo)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}
					if (sf.removeNoGif)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					// minCharNum is sent only when positive, so 0 is treated as no minimum.
					if (sf.minCharNum > 0)
					{
						xmlo.ParentNodeToAddXmlNodeElement("minCharNum", sf.minCharNum.ToString(), filterFactorEle, doc);
						atleastOneSetup = true;
					}

					// maxCharNum is sent when it is 0 or more; -1 means no maximum. A maximum of 0
					// is therefore written as "0", while a minimum of 0 is omitted.
					if (sf.maxCharNum > -1)
					{
						xmlo.ParentNodeToAddXmlNodeElement("maxCharNum", sf.maxCharNum.ToString(), filterFactorEle, doc);
						atleastOneSetup = true;
					}

					// A non-empty online media selection in the filter is sent as a paper element
					// of filterFactor.
					if (sf.onlinemedia != "")
					{
						xmlo.ParentNodeToAddXmlNodeElement("paper", sf.onlinemedia, filterFactorEle, doc);
						atleastOneSetup = true;
					}

					// Each category entry is written through the CDATA helper, one categorySec
					// element per entry.
					foreach (var s in sf.listCategorySec)
					{
						xmlo.ParentNodeToAddXmlNodeCDATAElement("categorySec", s, filterFactorEle, doc);
						atleastOneSetup = true;
					}
					foreach (var s in sf.listArticleKinds)
					{
						atleastOneSetup = true;
					}
					// Disabled sub-keywords are skipped. Enabled ones become keywordAnd when isAnd
					// is true and keywordNot otherwise, in list order.
					foreach (var s in sf.listSubKeyword)
					{
						if (s.IsEnabled)
						{
							if (s.isAnd)
							{
								xmlo.ParentNodeToAddXmlNodeElement("keywordAnd", s.keyword, filterFactorEle, doc);
							}
							else
							{
								xmlo.ParentNodeToAddXmlNodeElement("keywordNot", s.keyword, filterFactorEle, doc);
							}

							atleastOneSetup = true;
						}
					}

					// filterFactor is appended after commonFactor, so it is always the last child
					// of the root.
					if (atleastOneSetup)
					{
						rootEle.AppendChild(filterFactorEle);
					}
				}

				// InnerXml serializes the whole document, declaration included, as a single string
				// without indentation.
				lt_SearchResultQueryXML = doc.InnerXml.ToString();
			}
			catch (Exception ex)
			{
				// Only the message goes to the trace listeners. The caller gets the empty string
				// set at the start.
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			return lt_SearchResultQueryXML;
		}

		/// <summary>
		/// Returns the serialized query for one result page of the broadcast search. It is built
		/// like the online query, with differences in the queryFactor fields, in how sentiment
		/// sorts are written, and in some commonFactor options.
		/// </summary>
		public string MakeAirNewsSingleSearchQueryXML(int page)
		{
			string lt_SearchResultQueryXML = "";
			try
			{
				var xmlo = new XmlUtil();
				var doc = new XmlDocument();
				var xmldec = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");

				doc.AppendChild(xmldec);

				var rootEle = doc.CreateElement("smQuery");
				rootEle.SetAttribute("xmlns", "http://www.search-service.example/smQuery");
				rootEle.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
				rootEle.SetAttribute("xsi:schemaLocation", "http://www.search-service.example/smQuery smQuery.xsd");
				doc.AppendChild(rootEle);


				var sig1 = this.SearchGroup.searchItemGroup;

				var siOnlyRepOK =
					this.SearchGroup.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;
				// Writes onlyRep back onto the shared item in the same way as the online query.
				siOnlyRepOK.onlyRep = !this.SearchGroup.SearchResultSameArticleFilteringDisable;


				var queryGroupEle = doc.CreateElement("queryGroup");
				queryGroupEle.SetAttribute("operator", sig1.SearchOperator.ToString());
				rootEle.AppendChild(queryGroupEle);


				var queryFactorEle = doc.CreateNode(XmlNodeType.Element, "queryFactor", null);
				queryGroupEle.AppendChild(queryFactorEle);

				// When IsCustomQueryMode is false, keyword and rm_keyword are written. When it is
				// true, customQuery is written in their place. The fields that follow are the same
				// in both branches.
				if (!this.SearchGroup.IsCustomQueryMode)
				{
					// keyword and rm_keyword both go through the CDATA helper; their conditions
					// are written as enum names.
					xmlo.ParentNodeToAddXmlNodeCDATAElement("keyword", siOnlyRepOK.keyword, queryFactorEle, doc);
					xmlo.ParentNodeToAddXmlNodeCDATAElement("rm_keyword", siOnlyRepOK.rm_keyword, queryFactorEle, doc);//remove keyword

					xmlo.ParentNodeToAddXmlNodeElement("condition", siOnlyRepOK.condition.ToString(), queryFactorEle, doc);
					xmlo.ParentNodeToAddXmlNodeElement("rm_condition", siOnlyRepOK.rm_condition.ToString(), queryFactorEle, doc);

					// One searchField element is written per listed field. A title field is
					// followed at once by an extra titleSub field, so the list [title] yields
					// title, titleSub.
					foreach (var searchField in siOnlyRepOK.listSearchFields)
					{
						
						{
							xmlo.ParentNodeToAddXmlNodeElement("searchField",searchField.ToString(), queryFactorEle, doc);
							if (searchField == SearchItemField.title)
							{
								xmlo.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactorEle, doc);
							}


						}
					}
					xmlo.ParentNodeToAddXmlNodeElement("searchType", siOnlyRepOK.searchType.ToString(), queryFactorEle, doc);

					xmlo.ParentNodeToAddXmlNodeElement("paper", siOnlyRepOK.airmedia, queryFactorEle, doc);


					// begin_date_ex takes precedence when it is non-empty and differs from
					// begin_date. When it is empty or equal, begin_date is written.
					if (siOnlyRepOK.begin_date_ex != "" && siOnlyRepOK.begin_date != siOnlyRepOK.begin_date_ex)
					{
						xmlo.ParentNodeToAddXmlNodeElement("begin_date", siOnlyRepOK.begin_date_ex, queryFactorEle, doc);
					}
					else
					{
						xmlo.ParentNodeToAddXmlNodeElement("begin_date", siOnlyRepOK.begin_date, queryFactorEle, doc);
					}

					xmlo.ParentNodeToAddXmlNodeElement("end_date", siOnlyRepOK.end_date, queryFactorEle, doc);

					xmlo.ParentNodeToAddXmlNodeElement("evPubPrevDay", siOnlyRepOK.evPubPrevDay.ToString().ToLower(), queryFactorEle, doc);

					// onlyHead is always "false" for broadcast queries, whatever the item holds.
					xmlo.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactorEle, doc);
					xmlo.ParentNodeToAddXmlNodeElement("onlyRep", siOnlyRepOK.onlyRep.ToString().ToLower(), queryFactorEle, doc);
				}
				else //커스텀 질의 모드
				{
					// customQuery goes through the CDATA helper in place of keyword and
					// rm_keyword.
					xmlo.ParentNodeToAddXmlNodeCDATAElement("customQuery", siOnlyRepOK.customQuery, queryFactorEle, doc);

					xmlo.ParentNodeToAddXmlNodeElement("condition", siOnlyRepOK.condition.ToString(), queryFactorEle, doc);
					xmlo.ParentNodeToAddXmlNodeElement("rm_condition", siOnlyRepOK.rm_condition.ToString(), queryFactorEle, doc);

					foreach (var searchField in siOnlyRepOK.listSearchFields)
					{
						xmlo.ParentNodeToAddXmlNodeElement("searchField", searchField.ToString(), queryFactorEle, doc);
						if (searchField == SearchItemField.title)
						{
							xmlo.ParentNodeToAddXmlNodeElement("searchField", SearchItemField.titleSub.ToString(), queryFactorEle, doc);
						}
					}
					xmlo.ParentNodeToAddXmlNodeElement("searchType", siOnlyRepOK.searchType.ToString(), queryFactorEle, doc);

					xmlo.ParentNodeToAddXmlNodeElement("paper", siOnlyRepOK.airmedia, queryFactorEle, doc);


					if (siOnlyRepOK.begin_date_ex != "" && siOnlyRepOK.begin_date != siOnlyRepOK.begin_date_ex)
					{
						xmlo.ParentNodeToAddXmlNodeElement("begin_date", siOnlyRepOK.begin_date_ex, queryFactorEle, doc);
					}
					else
					{
						xmlo.ParentNodeToAddXmlNodeElement("begin_date", siOnlyRepOK.begin_date, queryFactorEle, doc);
					}

					xmlo.ParentNodeToAddXmlNodeElement("end_date", siOnlyRepOK.end_date, queryFactorEle, doc);

					xmlo.ParentNodeToAddXmlNodeElement("evPubPrevDay", siOnlyRepOK.evPubPrevDay.ToString().ToLower(), queryFactorEle, doc);

					xmlo.ParentNodeToAddXmlNodeElement("onlyHead", "false", queryFactorEle, doc);
					xmlo.ParentNodeToAddXmlNodeElement("onlyRep", siOnlyRepOK.onlyRep.ToString().ToLower(), queryFactorEle, doc);
				}

				var commonFactorEle = doc.CreateNode(XmlNodeType.Element, "commonFactor", null);
				rootEle.AppendChild(commonFactorEle);

				// These commonFactor elements are always present but empty in this query.
				xmlo.ParentNodeToAddXmlNodeElement("collection", "", commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("fullCollection", "", commonFactorEle, doc);
				// mediaType is fixed to the broad enum name in this method.
				xmlo.ParentNodeToAddXmlNodeElement("mediaType", SearchMediaType.broad.ToString(), commonFactorEle, doc);

				xmlo.ParentNodeToAddXmlNodeElement("paper", "", commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("mdOid", "", commonFactorEle, doc);

				xmlo.ParentNodeToAddXmlNodeElement("sp", page.ToString(), commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("pd", SearchResultSort.lt_SearchResultCount[this.SearchResultCountIndex].Key.ToString(), commonFactorEle, doc);

				{
					// The first sort element is always created. What goes into it depends on
					// whether the chosen field is senti.
					var sortEle1 = doc.CreateNode(XmlNodeType.Element, "sort", null);
					commonFactorEle.AppendChild(sortEle1);

					// The field is compared with senti by enum name. Any other field is written by
					// name with its direction, as in the online query.
					if (((SearchSortField)SearchResultNameIndex1).ToString() != SearchSortField.senti.ToString())
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex1).ToString(), sortEle1, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex1).ToString(), sortEle1, doc);
					}
					else if (SearchResultSortIndex1 == 0)
					{
						// For senti with direction index 0, this sort gets pos with "a", and one
						// more sort element with neg and "a" is appended. The first slot therefore
						// yields two sort elements, pos then neg.
						xmlo.ParentNodeToAddXmlNodeElement("field", "pos", sortEle1, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1, doc);

						var sortEle1_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
						commonFactorEle.AppendChild(sortEle1_2);

						xmlo.ParentNodeToAddXmlNodeElement("field", "neg", sortEle1_2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1_2, doc);

					}
					else if (SearchResultSortIndex1 == 1)
					{
						// Direction index 1 swaps the order: this sort gets neg with "a", and an
						// extra sort gets pos with "a".
						xmlo.ParentNodeToAddXmlNodeElement("field", "neg", sortEle1, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1, doc);


						var sortEle1_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
						commonFactorEle.AppendChild(sortEle1_2);

						xmlo.ParentNodeToAddXmlNodeElement("field", "pos", sortEle1_2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1_2, doc);

					}

					


				}

				// Same rule as in the online query: the second sort needs both of its indices to
				// differ from -1. A senti field here also expands into two sort elements, after
				// those of the first slot.
				if (SearchResultNameIndex2 != -1 &&
					 SearchResultSortIndex2 != -1)
				{
					var sortEle2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
					commonFactorEle.AppendChild(sortEle2);

					// The senti expansion repeats for the second slot. For senti in both slots,
					// the sort elements come out pos, neg, then the pair for slot two.
					if (((SearchSortField)SearchResultNameIndex2).ToString() != SearchSortField.senti.ToString())
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex2).ToString(), sortEle2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex2).ToString(), sortEle2, doc);
					}
					else if (SearchResultSortIndex2 == 0)
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", "pos", sortEle2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle2, doc);

						var sortEle1_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
						commonFactorEle.AppendChild(sortEle1_2);

						xmlo.ParentNodeToAddXmlNodeElement("field", "neg", sortEle1_2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1_2, doc);

					}
					else if (SearchResultSortIndex2 == 1)
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", "neg", sortEle2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle2, doc);


						var sortEle1_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
						commonFactorEle.AppendChild(sortEle1_2);

						xmlo.ParentNodeToAddXmlNodeElement("field", "pos", sortEle1_2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1_2, doc);

					}


				}

				// The third sort requires the second to be set as well, and applies the same senti
				// expansion.
				if (SearchResultNameIndex3 != -1 &&
					 SearchResultSortIndex3 != -1 &&
					 SearchResultNameIndex2 != -1 &&
					 SearchResultSortIndex2 != -1
					)
				{
					var sortEle3 = doc.CreateNode(XmlNodeType.Element, "sort", null);
					commonFactorEle.AppendChild(sortEle3);

					if (((SearchSortField)SearchResultNameIndex3).ToString() != SearchSortField.senti.ToString())
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", ((SearchSortField)SearchResultNameIndex3).ToString(), sortEle3, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", ((SearchSortDirection)SearchResultSortIndex3).ToString(), sortEle3, doc);
					}
					else if (SearchResultSortIndex3 == 0)
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", "pos", sortEle3, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle3, doc);

						var sortEle1_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
						commonFactorEle.AppendChild(sortEle1_2);

						xmlo.ParentNodeToAddXmlNodeElement("field", "neg", sortEle1_2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1_2, doc);

					}
					else if (SearchResultSortIndex3 == 1)
					{
						xmlo.ParentNodeToAddXmlNodeElement("field", "neg", sortEle3, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle3, doc);


						var sortEle1_2 = doc.CreateNode(XmlNodeType.Element, "sort", null);
						commonFactorEle.AppendChild(sortEle1_2);

						xmlo.ParentNodeToAddXmlNodeElement("field", "pos", sortEle1_2, doc);
						xmlo.ParentNodeToAddXmlNodeElement("direction", "a", sortEle1_2, doc);

					}
				}

				xmlo.ParentNodeToAddXmlNodeElement("ignorePubTime", this.SearchGroup.ignorePubTime.ToString().ToLower(), commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("resultType", this.SearchGroup.resultType.ToString(), commonFactorEle, doc);
				// highlight is sent as a lowercase boolean.
				xmlo.ParentNodeToAddXmlNodeElement("highlight", this.SearchGroup.highlight.ToString().ToLower(), commonFactorEle, doc);

				if (this.ShowArticleContentsEnable)
				{
					// The content length element is named onlineContLen here rather than
					// paperContLen, with the same "1000"/"0" rule.
					xmlo.ParentNodeToAddXmlNodeElement("onlineContLen", "1000", commonFactorEle, doc);
				}
				else
				{
					xmlo.ParentNodeToAddXmlNodeElement("onlineContLen", "0", commonFactorEle, doc);
				}

				xmlo.ParentNodeToAddXmlNodeElement("includeLeadContent", this.SearchGroup.includeLeadContent.ToString().ToLower(), commonFactorEle, doc);

				// similarGroup carries only groupType, taken from the enum name of
				// SearchGroup.groupMode.
				var similarGroupEle = doc.CreateNode(XmlNodeType.Element, "similarGroup", null);
				commonFactorEle.AppendChild(similarGroupEle);

				xmlo.ParentNodeToAddXmlNodeElement("groupType", this.SearchGroup.groupMode.ToString(), similarGroupEle, doc);


				xmlo.ParentNodeToAddXmlNodeElement("includeCategoryFacet", this.SearchGroup.includeCategoryFacet.ToString().ToLower(), commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("keywordCheck", this.SearchGroup.keywordCheck.ToString().ToLower(), commonFactorEle, doc);
				// selectField is copied as it stands from SearchGroup.
				xmlo.ParentNodeToAddXmlNodeElement("selectField", this.SearchGroup.selectField, commonFactorEle, doc);

				xmlo.ParentNodeToAddXmlNodeElement("sm_id", this.SearchGroup.sm_id, commonFactorEle, doc);
				xmlo.ParentNodeToAddXmlNodeElement("application", this.SearchGroup.application, commonFactorEle, doc);


				// Same filterFactor handling as in the online query: built detached, and attached
				// only when atleastOneSetup becomes true.
				if (this.SearchGroup.IsSetFilter)
				{
					bool atleastOneSetup = false;

					var filterFactorEle = doc.CreateNode(XmlNodeType.Element, "filterFactor", null);
					var sf = this.SearchGroup.searchfilter;

					var removeNoKwTitle = sf.removeNoKwTitle;
					var removeNoKwLead = sf.removeNoKwLead;
					var removeNoKwReporter = sf.removeNoKwReporter;
					var removeNoKwContent = sf.removeNoKwContent;

					if (removeNoKwTitle)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwTitle", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (removeNoKwLead)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwLead", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (removeNoKwReporter)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwReporter", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (removeNoKwContent)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoKwContent", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					var removePageAd = sf.removePageAd;
					var removePartAd = sf.removePartAd;
					var includePageAd = sf.includePageAd;
					var includePartAd = sf.includePartAd;

					if (removePageAd || removePartAd || includePageAd || includePartAd) { atleastOneSetup = true; }


					if (sf.removePapered)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removePapered", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}
					if (sf.removeNoPhoto)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoPhoto", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}
					if (sf.removeNoVideo)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoVideo", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}
					if (sf.removeNoGif)
					{
						xmlo.ParentNodeToAddXmlNodeElement("removeNoGif", "true", filterFactorEle, doc);
						atleastOneSetup = true;
					}

					// The same limits apply as above: a minimum of 0 is omitted, while any maximum
					// from 0 upward is sent.
					if (sf.minCharNum > 0)
					{
						xmlo.ParentNodeToAddXmlNodeElement("minCharNum", sf.minCharNum.ToString(), filterFactorEle, doc);
						atleastOneSetup = true;
					}

					if (sf.maxCharNum > -1)
					{
						xmlo.ParentNodeToAddXmlNodeElement("maxCharNum", sf.maxCharNum.ToString(), filterFactorEle, doc);
						atleastOneSetup = true;
					}
					// The broadcast media selection of the filter is sent as a paper element when
					// non-empty.
					if (sf.airmedia != "")
					{
						xmlo.ParentNodeToAddXmlNodeElement("paper", sf.airmedia, filterFactorEle, doc);
						atleastOneSetup = true;
					}

					// Broadcast categories are written with the plain helper as categoryMd
					// elements, one per entry.
					foreach (var s in sf.listCategoryMd)
					{
						xmlo.ParentNodeToAddXmlNodeElement("categoryMd", s, filterFactorEle, doc);
						atleastOneSetup = true;
					}
					// Enabled sub-keywords become keywordAnd or keywordNot by isAnd; disabled ones
					// are ignored.
					foreach (var s in sf.listSubKeyword)
					{
						if (s.IsEnabled)
						{
							if (s.isAnd)
							{
								xmlo.ParentNodeToAddXmlNodeElement("keywordAnd", s.keyword, filterFactorEle, doc);
							}
							else
							{
								xmlo.ParentNodeToAddXmlNodeElement("keywordNot", s.keyword, filterFactorEle, doc);
							}

							atleastOneSetup = true;
						}
					}

					// Attaching last keeps filterFactor after commonFactor in the output.
					if(atleastOneSetup) rootEle.AppendChild(filterFactorEle);
				}


				// The whole document is serialized only after every part has been added, so an
				// exception in any earlier step leaves the result empty.
				lt_SearchResultQueryXML = doc.InnerXml.ToString();
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			return lt_SearchResultQueryXML;
		}
	}

	#endregion
}
