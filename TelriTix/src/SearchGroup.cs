/*
 * Holds one saved news search: the raw query settings shown to the user, the single SearchItem
 * built from them for the server, the result filter in searchfilter, and one SearchGroupType per
 * page type that holds the result pages. One of three constructors fills the fields from keyword
 * input, from a custom query or from a press release. It cleans the keywords and paper codes into
 * the SearchItem, mirrors the ad flags into the filter, and repairs the sort and count indices in
 * window.setting before copying them. Display strings such as strKeywordUID and strKeywordInfo are
 * rebuilt from the backing fields on every read, and setters raise PropertyChanged through
 * OnPropertyChanged, which also tells the parent folder. Sort, grouping and reset changes call
 * SearchThreadStart once bStartSearch is true; it clears each type's pages, fetches page 0 and
 * adds empty shells for the rest, while later edits to the query properties change only the
 * fields, not the SearchItem already built.
 */
namespace TelriTix
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows.Media;
    using static TelriTix.MainWindow;

    /// <summary>
    /// Change notification runs through OnPropertyChanged rather than raising PropertyChanged
    /// directly, so folder updates and total-count refreshes happen in one place. The query setters
    /// raise strKeywordUID along with their own name, and most also raise strKeywordInfo, because
    /// those getters compute from the backing fields. A new property that feeds them needs the same
    /// raises, or the bound text goes stale.
    /// </summary>
    public class SearchGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// The owning window supplies settings, media code lists, the user id and the group colour
        /// lists. It must be assigned before the strAutoSearchGroupName setter or any getter that
        /// reads window.MediaData runs, which is why the constructors set it near the top.
        /// </summary>
        public MainWindow window;
        /// <summary>
        /// The shared Search this group belongs to. Its listSearchTypeOrder decides how many
        /// SearchGroupType entries a group gets and in what order. The keyword and custom-query
        /// constructors bump its nSearchCount, while the press-release constructor takes
        /// RelatedArticleSearch from the release instead.
        /// </summary>
        public Search searchData;
        public ServerInfo si;
        /// <summary>
        /// Taken from DateTime.Now, in local time, at the start of each constructor. Nothing in
        /// this class updates it afterwards, so it marks creation and not the last rerun.
        /// </summary>
        public DateTime dttmSearchTime;
        /// <summary>
        /// Underscore-separated media codes as the user chose them. The paper string keeps its
        /// prefixes here, and only the copy sent in item.papermedia is stripped. All three strings
        /// feed strKeywordUID and the media counts in the info strings.
        /// </summary>
        private string _strMediaSearchData;
        private string _strMediaSearchDataOnline;
        private string _strMediaSearchDataAirNews;
        /// <summary>
        /// Per-kind switches that turn a media kind off without clearing its codes. All three take
        /// part in IsEqualSearchGroup and in strKeywordUID; the air-news flag counts in the UID
        /// only while air news is enabled.
        /// </summary>
        private bool _bPaperMediaSearchDisable;
        private bool _bOnlineMediaSearchDisable;
        private bool _bAirNewsMediaSearchDisable;
        /// <summary>
        /// Date strings are read by position: characters 0-3, 4-5 and 6-7 become the three parts of
        /// the shown date. They are compared with string equality, so "12345678" and "12345678 "
        /// count as different days and show as a range.
        /// </summary>
        private string _strBeginDate;
        private string _strEndDate;
        private bool _bEndSearch;
        /// <summary>
        /// Gate for automatic reruns. The count, grouping, hide, same-article and reset paths call
        /// SearchThreadStart only while this is true. Setting it does not start a search by itself.
        /// </summary>
        private bool _bStartSearch;
        private bool _IsSelected;
        private bool _bCheckFieldReporter;
        private bool _bCheckFieldExceptTitleAd;
        private bool _bCheckFieldExceptPageAd;
        private bool _bCheckFieldIncludeTitleAd;
        private bool _bCheckFieldIncludePageAd;
        /// <summary>
        /// Chooses morp over bigram only when a constructor builds the SearchItem. Changing
        /// IsMorpMode later alters strMorphInfo and IsEqualSearchGroup but not item.searchType.
        /// </summary>
        private bool _IsMorpMode;
        /// <summary>
        /// Before any count arrives, strSearchResultAllArtiCount reads "- / -", or "- / - / -" with
        /// air news on, because these start as "-" rather than empty.
        /// </summary>
        private string _strSearchResultAllCount_Paper = "-";
        private string _strSearchResultAllCount_Online = "-";
        private string _strSearchResultAllCount_AirNews = "-";
        private string _strKeywordInclude = "";
        private string _strKeywordExclude = "";
        /// <summary>
        /// AND by default. The keyword constructor overwrites these with its arguments, and the
        /// custom-query constructor stores "".
        /// </summary>
        private string _strAndOr = "a";
        private string _strAndOr_RM = "a";
        /// <summary>
        /// Copied straight into item.begin_date_ex by the keyword and custom-query constructors.
        /// The press-release constructor leaves it "" and sends "" too. It is not part of
        /// strKeywordUID or IsEqualSearchGroup and is compared only through the item in
        /// IsEqualSearchGroupEx.
        /// </summary>
        public string strBeginDateEx = "";
        private bool _bCheckFieldTitle = true;
        private bool _bCheckFieldContents = true;
        /// <summary>
        /// Read by strGroupNameColor. Only the strAutoSearchGroupName setter and
        /// strGroupNameColor's own setter change it, and neither raises a notification, so a bound
        /// colour updates only when something else makes the binding re-read.
        /// </summary>
        private string _strGroupNameColor = "White";
        /// <summary>
        /// Public field behind colSearchGroupType. Each constructor fills it once, with one entry
        /// per page type, and SearchThreadStart and SearchGroupTypeIndex index into it.
        /// </summary>
        public ObservableCollection<SearchGroupType> _colSearchGroupType = new ObservableCollection<SearchGroupType>();
        /// <summary>
        /// IsEqualSearchGroupEx compares only the first SearchItem while this is true, and nothing
        /// past the mode checks while it is false. Nothing in this class changes it from true.
        /// </summary>
        public bool IsSingleSearchMode = true;
        private bool _IsNodeExpanded = true;
        public bool highlight = true;
        public bool includeCategoryFacet = true;
        public bool keywordCheck = true;
        public string selectField = "";
        public string application = "TelriTix";
        /// <summary>
        /// Entries are keyed by Article, each with an int and a page type. HasDeletedItems turns
        /// true as soon as the dictionary holds one entry.
        /// </summary>
        public Dictionary<Article, KeyValuePair<int, SearchGroupPageType>> dic_delete_ar = new Dictionary<Article, KeyValuePair<int, SearchGroupPageType>>();
        /// <summary>
        /// Each constructor adds exactly one SearchItem to listSearchItemAndGroup, so index 0 is
        /// that item. IsEqualSearchGroupEx relies on this.
        /// </summary>
        public SearchItemGroup searchItemGroup = new SearchItemGroup();
        /// <summary>
        /// Result filter state, kept apart from the SearchItem. The SetFilter_ methods and list
        /// helpers write it, IsFilterSetted and EqualFilter read it, and ResetFilter restores most
        /// of it to defaults.
        /// </summary>
        public SearchFilter searchfilter = new SearchFilter();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This constructor is for keyword searches. It builds the single SearchItem from the raw
        /// keyword and field flags, and copies sort and grouping settings from window.setting. It
        /// increments searchData.nSearchCount, so every instance counts as one search on the shared
        /// Search object.
        /// </summary>
        public SearchGroup(Search _search, MainWindow _window, ServerInfo _si, AutoSearchKey _ask, SearchGroupFolder _SearchGroupForder, string _strAndOr, string _strAndOr_RM, string _strBeginDate, string _strEndDate, string _strMediaSearchData, string _strMediaSearchDataOnline,string _strMediaSearchDataAirNews, string _strKeywordInclude, string _strKeywordExclude, bool _bCheckFieldTitle, bool _bCheckFieldContents, bool _bCheckFieldReporter, bool _bCheckFieldExceptTitleAd, bool _bCheckFieldExceptPageAd, bool _bCheckFieldIncludeTitleAd, bool _bCheckFieldIncludePageAd,string _strBeginDateExtend, string _strAutoSearchGroupName, bool _bPaperMediaSearchDisable, bool _bOnlineMediaSearchDisable, bool _bAirNewsMediaSearchDisable, bool _IsMorpMode, bool _SearchResultSameArticleFilteringDisable)
        {
            this.dttmSearchTime = DateTime.Now;
            this.searchData = _search;
            this.searchData.nSearchCount++;
            this.window = _window;
            this.si = _si;
            this.ParentAutoSearchKey = _ask;
            // The backing field is assigned directly, so the parentFolder setter and its
            // notification do not run while the object is only partly built.
            this._parentFolder = _SearchGroupForder;
            // The user id is copied once. A later change of window.ui.strID does not reach an
            // existing group.
            this.sm_id = this.window.ui.strID;
            // The parameter names match the field names, so the this. prefix is what makes these
            // assignments reach the fields. Without it, each line would assign a parameter to
            // itself and leave the field at its initial value.
            this._strAndOr = _strAndOr;
            this._strAndOr_RM = _strAndOr_RM;
            this._strBeginDate = _strBeginDate;
            this.strBeginDateEx = _strBeginDateExtend;
            this._strEndDate = _strEndDate;
            this._strMediaSearchData = _strMediaSearchData;
            this._strMediaSearchDataOnline = _strMediaSearchDataOnline;
            this._strMediaSearchDataAirNews = _strMediaSearchDataAirNews;
            this._strKeywordInclude = _strKeywordInclude;
            this._strKeywordExclude = _strKeywordExclude;
            this._bPaperMediaSearchDisable = _bPaperMediaSearchDisable;
            this._bOnlineMediaSearchDisable = _bOnlineMediaSearchDisable;
            this._bAirNewsMediaSearchDisable = _bAirNewsMediaSearchDisable;
            this._bCheckFieldTitle = _bCheckFieldTitle;
            this._bCheckFieldContents = _bCheckFieldContents;
            this._bCheckFieldReporter = _bCheckFieldReporter;
            this._bCheckFieldExceptTitleAd = _bCheckFieldExceptTitleAd;
            this._bCheckFieldExceptPageAd = _bCheckFieldExceptPageAd;
            this._bCheckFieldIncludeTitleAd = _bCheckFieldIncludeTitleAd;
            this._bCheckFieldIncludePageAd = _bCheckFieldIncludePageAd;

            // This if/else is repeated below. Both branches store the argument as given, and the
            // field setter is bypassed, so _strGroupNameColor is not derived here.
            if (_strAutoSearchGroupName != "")
            {
                this._strAutoSearchGroupName = _strAutoSearchGroupName;
            }
            else
            {
                this._strAutoSearchGroupName = "";
            }

            this._IsMorpMode = _IsMorpMode;
            if (_strAutoSearchGroupName != "")
            {
                this._strAutoSearchGroupName = _strAutoSearchGroupName;
            }
            else
            {
                this._strAutoSearchGroupName = "";
            }
            // Each constructor builds exactly one item. Its settings are fixed here and are not
            // rebuilt when the group's properties change later.
            SearchItem item = new SearchItem();

            // An empty customQuery marks keyword mode. IsCustomQueryMode stays at its default of
            // false in this constructor.
            item.customQuery = "";
            string tmpReplace = _strKeywordInclude;
            // Hyphens are swapped for a placeholder so the character filter below keeps them. The
            // regex keeps only Latin letters, digits, Hangul, CJK ideographs, '&', '.' and '·';
            // anything else becomes a space. The placeholder is then turned back into '-'.
            tmpReplace = tmpReplace.Replace("-", "〓");
            // For example, "covid-19, vaccine!" becomes "covid〓19, vaccine!", then "covid〓19
            // vaccine " after this regex, then "covid-19  vaccine ", and "covid-19 vaccine " after
            // the space collapse. A placeholder character typed by the user also comes out as '-'.
            tmpReplace = Regex.Replace(tmpReplace, "[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", RegexOptions.Singleline);
            tmpReplace = tmpReplace.Replace("〓", "-");
            // This collapses runs of spaces to one. For example, "a,,b" becomes "a  b" after the
            // regex and ends as "a b". Leading and trailing spaces are kept.
            while (tmpReplace.IndexOf("  ") != -1)
            {
                tmpReplace = tmpReplace.Replace("  ", " ");
            }
            // An input made only of removed characters, such as "!?", ends as a single space
            // rather than an empty string: the regex gives two spaces and the collapse leaves one.
            item.keyword = tmpReplace;

            // The exclude keyword gets the same cleaning, so both go to the server in the same
            // form. The raw text stays in _strKeywordExclude for display and comparison.
            tmpReplace = _strKeywordExclude;
            tmpReplace = tmpReplace.Replace("-", "〓");
            tmpReplace = Regex.Replace(tmpReplace, "[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", RegexOptions.Singleline);
            tmpReplace = tmpReplace.Replace("〓", "-");
            while (tmpReplace.IndexOf("  ") != -1)
            {
                tmpReplace = tmpReplace.Replace("  ", " ");
            }
            item.rm_keyword = tmpReplace;
            item.condition = SearchItemCondition.a;
            // Any value other than "o" gives AND. An empty or unknown string is treated as "a".
            if (_strAndOr == "o")
            {
                item.condition = SearchItemCondition.o;
            }
            item.rm_condition = SearchItemCondition.a;
            // The exclude condition is chosen the same way from its own string, independently of
            // the include condition.
            if (_strAndOr_RM == "o")
            {
                item.rm_condition = SearchItemCondition.o;
            }
            // Fields are added in the fixed order title, content, writer. IsEqualSearchGroupEx
            // compares this list position by position, so a stable order is what lets two groups
            // with the same flags compare equal. With all three flags off, the list stays empty.
            if (_bCheckFieldTitle)
            {
                item.listSearchFields.Add(SearchItemField.title);
            }
            if (_bCheckFieldContents)
            {
                item.listSearchFields.Add(SearchItemField.content);
            }
            if (_bCheckFieldReporter)
            {
                item.listSearchFields.Add(SearchItemField.writer);
            }
            // The type is bigram unless morph mode was requested. Press-release groups are always
            // bigram.
            item.searchType = SearchItemType.bigram;
            if (_IsMorpMode)
            {
                item.searchType = SearchItemType.morp;
            }
            // All three constructors leave the per-field keywords empty with AND conditions, so
            // for groups built here they never make IsEqualSearchGroupEx differ.
            item.tKeyword = "";
            item.tCondition = SearchItemCondition.a;
            item.cKeyword = "";
            item.cCondition = SearchItemCondition.a;
            item.wKeyword = "";
            item.wCondition = SearchItemCondition.a;

            // These fixed prefixes are removed only from the paper code string sent in
            // item.papermedia. _strMediaSearchData keeps the full codes, so display counts and
            // equality checks still see them.
            string tmpMediaString = _strMediaSearchData;
            // Replace matches anywhere in the string, not only at the start of a code, and runs in
            // this order. For example, "jtb0_7_x_" becomes "7_x_". A null paper string throws
            // here, so callers must pass "" rather than null.
            tmpMediaString = tmpMediaString.Replace("jtb0_", "");
            tmpMediaString = tmpMediaString.Replace("mbn0_", "");
            tmpMediaString = tmpMediaString.Replace("tch0_", "");
            tmpMediaString = tmpMediaString.Replace("cha0_", "");
            tmpMediaString = tmpMediaString.Replace("ns10_", "");
            tmpMediaString = tmpMediaString.Replace("nss0_", "");
            tmpMediaString = tmpMediaString.Replace("ytn0_", "");
            tmpMediaString = tmpMediaString.Replace("bx00_", "");
            tmpMediaString = tmpMediaString.Replace("yht0_", "");
            tmpMediaString = tmpMediaString.Replace("wow0_", "");
            tmpMediaString = tmpMediaString.Replace("kbs0_", "");
            tmpMediaString = tmpMediaString.Replace("kbs1_", "");
            tmpMediaString = tmpMediaString.Replace("mbc0_", "");
            tmpMediaString = tmpMediaString.Replace("obs0_", "");
            tmpMediaString = tmpMediaString.Replace("sbs0_", "");

            // The stripped string differs from strMediaSearchData. For example, raw "jtb0_7_" and
            // "7_" differ in IsEqualSearchGroup but both send "7_", so IsEqualSearchGroupEx calls
            // them equal.
            item.papermedia = tmpMediaString;
            // Online and air-news codes go to the server unchanged.
            item.onlinemedia = _strMediaSearchDataOnline;
            item.airmedia = _strMediaSearchDataAirNews;
            item.mdOid = "";
            // Dates are sent as given. Nothing here checks their length or order, so an end date
            // before the begin date passes through.
            item.begin_date = _strBeginDate;
            item.begin_date_ex = _strBeginDateExtend;
            item.end_date = _strEndDate;
            item.targetDateField = SearchItemTargetDateField.aTime;
            item.evPubPrevDay = false;
            item.onlyHead = false;
            // The title-ad flags feed the partAd fields and the page-ad flags feed the pageAd
            // fields. The SetFilter_ calls below and the custom-query constructor use the same
            // pairing.
            item.removePageAd = this._bCheckFieldExceptPageAd;
            item.removePartAd = this._bCheckFieldExceptTitleAd;
            item.includePageAd = this._bCheckFieldIncludePageAd;
            item.includePartAd = this._bCheckFieldIncludeTitleAd;
            // When the ad-article filter setting is off, the include-ad flags are forced false on
            // the item, whatever the caller passed. The exclude flags are not affected.
            if (!window.setting.EnableSearchAdArticleFilter)
            {
                item.includePageAd = false;
                item.includePartAd = false;
            }

            // The filter is set only when the flag is true. A false flag leaves searchfilter at
            // its default and does not mark the filter as set.
            if (item.removePageAd)
            {
                // Each mirrored flag also goes into searchfilter, so a group created with any ad
                // flag on reports IsFilterSetted as true from the start. SetFilter_ also sets
                // IsSetFilter, which raises IsFilterSetted during construction.
                this.SetFilter_removePageAd(item.removePageAd);
            }

            if (item.removePartAd)
            {
                this.SetFilter_removePartAd(item.removePartAd);
            }

            if (item.includePageAd)
            {
                // The include flags can be true here only when the ad filter setting is on, so the
                // guard inside SetFilter_includePageAd never clears anything on this path.
                this.SetFilter_includePageAd(item.includePageAd);
            }

            if (item.includePartAd)
            {
                this.SetFilter_includePartAd(item.includePartAd);
            }
            // The item is added before onlyRep is assigned further down. That later assignment
            // still reaches the stored item, because SearchItem is a reference type
            // (IsEqualSearchGroupEx casts it with as), so the list holds this same object.
            this.searchItemGroup.listSearchItemAndGroup.Add(item);

            // Negative saved indices are replaced with defaults: 4 for the count, 0 for the first
            // sort name and 1 for its direction. The defaults are written back to window.setting,
            // so every later group starts from them.
            if (window.setting.SearchResultCountIndex < 0)
            {
                // Only negative values are repaired. A non-negative count index is used as stored,
                // with no upper bound check.
                window.setting.SearchResultCountIndex = 4;
            }

            if (window.setting.SearchResultNameIndex1 < 0)
            {
                window.setting.SearchResultNameIndex1 = 0;
            }

            if (window.setting.SearchResultSortIndex1 < 0)
            {
                window.setting.SearchResultSortIndex1 = 1;
            }

            // If any saved name index is past the end of the sort-name list, all three sort levels
            // are reset together: level 1 to name 0 with direction 1, levels 2 and 3 to -1 with
            // direction 0. Only this constructor checks this bound.
            if ( (window.setting.SearchResultNameIndex1 >= SearchResultSort.lt_SearchResultName.Count) ||
                (window.setting.SearchResultNameIndex2 >= SearchResultSort.lt_SearchResultName.Count) ||
                (window.setting.SearchResultNameIndex3 >= SearchResultSort.lt_SearchResultName.Count) )
            {
                window.setting.SearchResultNameIndex1 = 0;
                window.setting.SearchResultSortIndex1 = 1;
                window.setting.SearchResultNameIndex2 = -1;
                window.setting.SearchResultSortIndex2 = 0;
                window.setting.SearchResultNameIndex3 = -1;
                window.setting.SearchResultSortIndex3 = 0;
            }

            // The backing fields are assigned directly so that the setters' notifications and
            // search restarts do not run during construction.
            this._SearchResultCountIndex = window.setting.SearchResultCountIndex;
            this._SearchResultNameIndex1 = window.setting.SearchResultNameIndex1;
            this._SearchResultSortIndex1 = window.setting.SearchResultSortIndex1;
            this._SearchResultNameIndex2 = window.setting.SearchResultNameIndex2;
            this._SearchResultSortIndex2 = window.setting.SearchResultSortIndex2;
            this._SearchResultNameIndex3 = window.setting.SearchResultNameIndex3;
            this._SearchResultSortIndex3 = window.setting.SearchResultSortIndex3;

            // The backing field is used, so the setter's groupMode pairing, IsSetFilter mark and
            // rerun do not happen here. groupMode is set by hand just below instead.
            this._SearchResultGroupingEnable = window.setting.SearchResultGroupingEnable;

            // When grouping is off, groupMode is not assigned and keeps the enum's zero value.
            // Only the press-release constructor and the SearchResultGroupingEnable setter assign
            // SearchGroupMode.not.
            if (this.SearchResultGroupingEnable)
            {
                this.groupMode = SearchGroupMode.word;
            }
            this._SearchResultSameArticleFilteringDisable = _SearchResultSameArticleFilteringDisable;
            // onlyRep is the inverse of the disable flag. By default only representative articles
            // are requested.
            item.onlyRep = !_SearchResultSameArticleFilteringDisable;

            // One SearchGroupType is created per entry in listSearchTypeOrder, in that order.
            // SearchGroupTypeIndex refers to positions in this list.
            foreach (SearchGroupPageType pageType in this.searchData.listSearchTypeOrder)
            {
                // Each type gets a back reference to this group. With an empty listSearchTypeOrder
                // no types exist, and a later SearchThreadStart throws when it indexes
                // colSearchGroupType with SearchGroupTypeIndex.
                SearchGroupType sgt = new SearchGroupType(this, pageType);
                this.colSearchGroupType.Add(sgt);
            }

            this.OnPropertyChanged("IsFilterSetted");
        }
        /// <summary>
        /// This constructor is for custom-query searches. The query text goes into customQuery and
        /// into _strKeywordInclude for display, and the keyword fields stay empty. The and/or
        /// strings are fixed to "", so both conditions end up as AND. Title and content fields are
        /// always on.
        /// </summary>
        public SearchGroup(Search _search, MainWindow _window, ServerInfo _si, AutoSearchKey _ask, SearchGroupFolder _SearchGroupForder, string _strBeginDate, string _strEndDate, string _strMediaSearchData, string _strMediaSearchDataOnline, string _strMediaSearchDataAirNews, string _strCustomQuery, string _strBeginDateExtend, string _strAutoSearchGroupName, bool _bPaperMediaSearchDisable, bool _bOnlineMediaSearchDisable, bool _bAirNewsMediaSearchDisable, bool _bCheckFieldExceptTitleAd, bool _bCheckFieldExceptPageAd, bool _bCheckFieldIncludeTitleAd, bool _bCheckFieldIncludePageAd, bool _bMorpMode, bool _SearchResultSameArticleFilteringDisable, bool _bOnlyHead = false)
        {
            this.dttmSearchTime = DateTime.Now;
            this.searchData = _search;
            this.searchData.nSearchCount++;
            this.window = _window;
            this.si = _si;
            this.ParentAutoSearchKey = _ask;
            this._parentFolder = _SearchGroupForder;
            this.sm_id = this.window.ui.strID;

            // These locals hide the constructor-less fields of the same name. The checks below
            // therefore always see "", never "o".
            string _strAndOr = "";
            string _strAndOr_RM = "";
            this._strAndOr = _strAndOr;
            this._strAndOr_RM = _strAndOr_RM;
            this._strBeginDate = _strBeginDate;
            this.strBeginDateEx = _strBeginDateExtend;
            this._strEndDate = _strEndDate;
            this._strMediaSearchData = _strMediaSearchData;
            this._strMediaSearchDataOnline = _strMediaSearchDataOnline;
            this._strMediaSearchDataAirNews = _strMediaSearchDataAirNews;
            // The custom query is stored as the include keyword, so strKeywordUID, the info
            // strings and IsEqualSearchGroup treat it as keyword text. A keyword group with the
            // same text compares equal there, and only IsEqualSearchGroupEx tells the two apart
            // through IsCustomQueryMode and customQuery.
            this._strKeywordInclude = _strCustomQuery;
            this._strKeywordExclude = "";
            this._bPaperMediaSearchDisable = _bPaperMediaSearchDisable;
            this._bOnlineMediaSearchDisable = _bOnlineMediaSearchDisable;
            this._bAirNewsMediaSearchDisable = _bAirNewsMediaSearchDisable;
            this._bCheckFieldTitle = true;
            this._bCheckFieldContents = true;
            this._bCheckFieldReporter = false;
            this._bCheckFieldExceptTitleAd = _bCheckFieldExceptTitleAd;
            this._bCheckFieldExceptPageAd = _bCheckFieldExceptPageAd;
            this._bCheckFieldIncludeTitleAd = _bCheckFieldIncludeTitleAd;
            this._bCheckFieldIncludePageAd = _bCheckFieldIncludePageAd;

            if (_strAutoSearchGroupName != "")
            {
                this._strAutoSearchGroupName = _strAutoSearchGroupName;
            }
            else
            {
                this._strAutoSearchGroupName = "";
            }

            this._IsMorpMode = _bMorpMode;
            if (_strAutoSearchGroupName != "")
            {
                this._strAutoSearchGroupName = _strAutoSearchGroupName;
            }
            else
            {
                this._strAutoSearchGroupName = "";
            }

            SearchItem item = new SearchItem();

            // The query text is sent as typed. It does not pass through the character filter used
            // for keywords, so quotes, brackets and other symbols reach the server unchanged.
            item.customQuery = _strCustomQuery;
            item.keyword = "";
            item.rm_keyword = "";
            // The auto property is set without a notification. This is the only place in this
            // class that makes it true.
            IsCustomQueryMode = true;

            item.condition = SearchItemCondition.a;
            if (_strAndOr == "o") { item.condition = SearchItemCondition.o; }
            item.rm_condition = SearchItemCondition.a;
            if (_strAndOr_RM == "o") { item.rm_condition = SearchItemCondition.o; }
            // These read the fields set just above, not parameters: title and content are always
            // true and reporter is false.
            if (_bCheckFieldTitle) { item.listSearchFields.Add(SearchItemField.title); }
            if (_bCheckFieldContents) { item.listSearchFields.Add(SearchItemField.content); }
            if (_bCheckFieldReporter) { item.listSearchFields.Add(SearchItemField.writer); }
            item.searchType = SearchItemType.bigram;
            if (_IsMorpMode) { item.searchType = SearchItemType.morp; }
            item.tKeyword = "";
            item.tCondition = SearchItemCondition.a;
            item.cKeyword = "";
            item.cCondition = SearchItemCondition.a;
            item.wKeyword = "";
            item.wCondition = SearchItemCondition.a;

            // The same prefix list appears in all three constructors. A prefix added to one list
            // but not the others would make the paper codes sent differ between group kinds for
            // the same selection.
            string tmpMediaString = _strMediaSearchData;
            tmpMediaString = tmpMediaString.Replace("jtb0_", "");
            tmpMediaString = tmpMediaString.Replace("mbn0_", "");
            tmpMediaString = tmpMediaString.Replace("tch0_", "");
            tmpMediaString = tmpMediaString.Replace("cha0_", "");
            tmpMediaString = tmpMediaString.Replace("ns10_", "");
            tmpMediaString = tmpMediaString.Replace("nss0_", "");
            tmpMediaString = tmpMediaString.Replace("ytn0_", "");
            tmpMediaString = tmpMediaString.Replace("bx00_", "");
            tmpMediaString = tmpMediaString.Replace("yht0_", "");
            tmpMediaString = tmpMediaString.Replace("wow0_", "");
            tmpMediaString = tmpMediaString.Replace("kbs0_", "");
            tmpMediaString = tmpMediaString.Replace("kbs1_", "");
            tmpMediaString = tmpMediaString.Replace("mbc0_", "");
            tmpMediaString = tmpMediaString.Replace("obs0_", "");
            tmpMediaString = tmpMediaString.Replace("sbs0_", "");

            item.papermedia = tmpMediaString;
            item.onlinemedia = _strMediaSearchDataOnline;
            item.airmedia = _strMediaSearchDataAirNews;
            item.mdOid = "";
            item.begin_date = _strBeginDate;
            item.begin_date_ex = _strBeginDateExtend;
            item.end_date = _strEndDate;
            item.targetDateField = SearchItemTargetDateField.aTime;
            item.evPubPrevDay = false;
            // Only this constructor passes through onlyHead. The others always send false.
            item.onlyHead = _bOnlyHead;
            // This uses the same pairing as the keyword constructor: title-ad flags go to partAd,
            // page-ad flags go to pageAd.
            item.removePageAd = this._bCheckFieldExceptPageAd;
            item.removePartAd = this._bCheckFieldExceptTitleAd;
            item.includePageAd = this._bCheckFieldIncludePageAd;
            item.includePartAd = this._bCheckFieldIncludeTitleAd;

            if (!window.setting.EnableSearchAdArticleFilter)
            {
                item.includePageAd = false;
                item.includePartAd = false;
            }

            if (item.removePageAd)
            {
                this.SetFilter_removePageAd(item.removePageAd);
            }

            if (item.removePartAd)
            {
                this.SetFilter_removePartAd(item.removePartAd);
            }

            if (item.includePageAd)
            {
                this.SetFilter_includePageAd(item.includePageAd);
            }

            if (item.includePartAd)
            {
                this.SetFilter_includePartAd(item.includePartAd);
            }
            this.searchItemGroup.listSearchItemAndGroup.Add(item);

            // Unlike the keyword constructor, there is no upper-bound check on the sort-name
            // indices here.
            if (window.setting.SearchResultCountIndex < 0)
            {
                window.setting.SearchResultCountIndex = 4;
            }

            if (window.setting.SearchResultNameIndex1 < 0)
            {
                window.setting.SearchResultNameIndex1 = 0;
            }

            if (window.setting.SearchResultSortIndex1 < 0)
            {
                window.setting.SearchResultSortIndex1 = 1;
            }

            this._SearchResultCountIndex = window.setting.SearchResultCountIndex;
            this._SearchResultNameIndex1 = window.setting.SearchResultNameIndex1;
            this._SearchResultSortIndex1 = window.setting.SearchResultSortIndex1;
            this._SearchResultNameIndex2 = window.setting.SearchResultNameIndex2;
            this._SearchResultSortIndex2 = window.setting.SearchResultSortIndex2;
            this._SearchResultNameIndex3 = window.setting.SearchResultNameIndex3;
            this._SearchResultSortIndex3 = window.setting.SearchResultSortIndex3;

            this._SearchResultGroupingEnable = window.setting.SearchResultGroupingEnable;

            if (this.SearchResultGroupingEnable)
            {
                this.groupMode = SearchGroupMode.word;
            }
            this._SearchResultSameArticleFilteringDisable = _SearchResultSameArticleFilteringDisable;
            item.onlyRep = !_SearchResultSameArticleFilteringDisable;
            foreach (SearchGroupPageType pageType in this.searchData.listSearchTypeOrder)
            {
                SearchGroupType sgt = new SearchGroupType(this, pageType);
                this.colSearchGroupType.Add(sgt);
            }
            this.OnPropertyChanged("IsFilterSetted");
        }

        /// <summary>
        /// This constructor is for a press-release related-article search. Search, server and
        /// folder come from the parent press release. It does not increment nSearchCount. Grouping
        /// and representative filtering are always off, so every article is listed.
        /// </summary>
        public SearchGroup(MainWindow _window, PressRelease _parent)
        {
            this.dttmSearchTime = DateTime.Now;
            this.window = _window;
            this.ParentPressRelease = _parent;
            // The release must already be linked to its ParentPressReleaseSearch, because the
            // search, server and folder reads all go through it.
            this.searchData = this.ParentPressRelease.ParentPressReleaseSearch.RelatedArticleSearch;
            this.si = this.ParentPressRelease.ParentPressReleaseSearch.si;

            this._parentFolder = this.ParentPressRelease.ParentPressReleaseSearch.PRSearchGroupFolder;
            // Marks the group as a press-release search. The other constructors leave this false.
            PressReleaseSearchMode = true;
            this.sm_id = this.window.ui.strID;

            // Dates come from the release unchecked, and begin_date_ex is sent empty for this kind
            // of group.
            this._strBeginDate = this.ParentPressRelease.BeginDate;
            this._strEndDate = this.ParentPressRelease.EndDate;

            // Media choice per kind: if the release already has codes, use them. Otherwise use all
            // known codes, unless the fixed-media setting is on and supplies codes or a disable
            // flag. In that case the setting is used and also written back to the release, so the
            // next search reuses it.
            if (this.ParentPressRelease.SelectedPaperCodes == "")
            {
                // For example, with the fixed-media setting on, no fixed paper codes and the paper
                // disable flag on, the else branch runs: the group and the release get "" codes
                // with disabled set to true. The release's codes are still "" afterwards, so the
                // next search takes this same branch again.
                if ((!window.setting.PressReleaseSearchMediaFixEnable) || ((window.setting.PressReleaseSearchMediaPaperCodes == "") && (!window.setting.PressReleaseSearchMediaPaperDisable)))
                {
                    // All known paper codes are used, with the kind enabled. The release is not
                    // updated on this path, so it keeps "" and the choice is made again next time.
                    this._strMediaSearchData = window.MediaData.GetAllPaperMediaCodeString();
                    this._bPaperMediaSearchDisable = false;
                }
                else
                {
                    // Chained assignment: the setting value is stored in the release property and
                    // then in the field, in one expression.
                    this._strMediaSearchData = this.ParentPressRelease.SelectedPaperCodes = window.setting.PressReleaseSearchMediaPaperCodes;
                    this._bPaperMediaSearchDisable = this.ParentPressRelease.PaperMediaSearchDisable = window.setting.PressReleaseSearchMediaPaperDisable;
                }
            }
            else
            {
                // Codes already on the release take precedence over the setting, even when the
                // fixed-media setting is on.
                this._strMediaSearchData = this.ParentPressRelease.SelectedPaperCodes;
                this._bPaperMediaSearchDisable = this.ParentPressRelease.PaperMediaSearchDisable;
            }

            if (this.ParentPressRelease.SelectedOnlineCodes == "")
            {
                // Online codes follow the same three-way choice as paper codes.
                if ((!window.setting.PressReleaseSearchMediaFixEnable) || ((window.setting.PressReleaseSearchMediaOnlineCodes == "") && (!window.setting.PressReleaseSearchMediaOnlineDisable)))
                {
                    this._strMediaSearchDataOnline = window.MediaData.GetAllOnlineMediaCodeString();
                    this._bOnlineMediaSearchDisable = false;
                }
                else
                {
                    this._strMediaSearchDataOnline = this.ParentPressRelease.SelectedOnlineCodes = window.setting.PressReleaseSearchMediaOnlineCodes;
                    this._bOnlineMediaSearchDisable = this.ParentPressRelease.OnlineMediaSearchDisable = window.setting.PressReleaseSearchMediaOnlineDisable;
                }
            }
            else
            {
                this._strMediaSearchDataOnline = this.ParentPressRelease.SelectedOnlineCodes;
                this._bOnlineMediaSearchDisable = this.ParentPressRelease.OnlineMediaSearchDisable;
            }

            if (this.ParentPressRelease.SelecteAirNewsCodes == "")
            {
                // Air-news codes follow the same choice. It is made whether or not air news is
                // enabled.
                if ((!window.setting.PressReleaseSearchMediaFixEnable) || ((window.setting.PressReleaseSearchMediaAirNewsCodes == "") && (!window.setting.PressReleaseSearchMediaAirNewsDisable)))
                {
                    this._strMediaSearchDataAirNews = window.MediaData.GetAllAirNewsMediaCodeString();
                    this._bAirNewsMediaSearchDisable = false;
                }
                else
                {
                    this._strMediaSearchDataAirNews = this.ParentPressRelease.SelecteAirNewsCodes = window.setting.PressReleaseSearchMediaAirNewsCodes;
                    this._bAirNewsMediaSearchDisable = this.ParentPressRelease.AirNewsMediaSearchDisable = window.setting.PressReleaseSearchMediaAirNewsDisable;
                }
            }
            else
            {
                this._strMediaSearchDataAirNews = this.ParentPressRelease.SelecteAirNewsCodes;
                this._bAirNewsMediaSearchDisable = this.ParentPressRelease.AirNewsMediaSearchDisable;
            }


            // The name is set through the backing field, so the colour stays "White" and
            // window.ASGroup is not consulted.
            this._strAutoSearchGroupName = "";
            this._IsMorpMode = false;
            SearchItem item = new SearchItem();
            // Only this constructor fills mltkeyword. keyword and customQuery are empty, so the
            // release's keyword is the only query text.
            item.mltkeyword = ParentPressRelease.MltKeyword;
            item.customQuery = "";
            item.keyword = "";
            item.condition = SearchItemCondition.a;

            // _strAndOr and the field flags are the field initialisers here ("a", title and
            // content true, reporter false), because this constructor never assigns them.
            if (_strAndOr == "o") { item.condition = SearchItemCondition.o; }
            item.rm_condition = SearchItemCondition.a;
            if (_strAndOr_RM == "o") { item.rm_condition = SearchItemCondition.o; }
            if (_bCheckFieldTitle) { item.listSearchFields.Add(SearchItemField.title); }
            if (_bCheckFieldContents) { item.listSearchFields.Add(SearchItemField.content); }
            if (_bCheckFieldReporter) { item.listSearchFields.Add(SearchItemField.writer); }
            // There is no morph option here. The type is always bigram, and _IsMorpMode was set
            // false above.
            item.searchType = SearchItemType.bigram;
            item.tKeyword = "";
            item.tCondition = SearchItemCondition.a;
            item.cKeyword = "";
            item.cCondition = SearchItemCondition.a;
            item.wKeyword = "";
            item.wCondition = SearchItemCondition.a;

            // The paper string may be the full list from GetAllPaperMediaCodeString. The same
            // prefixes are stripped from it before it is sent.
            string tmpMediaString = _strMediaSearchData;
            tmpMediaString = tmpMediaString.Replace("jtb0_", "");
            tmpMediaString = tmpMediaString.Replace("mbn0_", "");
            tmpMediaString = tmpMediaString.Replace("tch0_", "");
            tmpMediaString = tmpMediaString.Replace("cha0_", "");
            tmpMediaString = tmpMediaString.Replace("ns10_", "");
            tmpMediaString = tmpMediaString.Replace("nss0_", "");
            tmpMediaString = tmpMediaString.Replace("ytn0_", "");
            tmpMediaString = tmpMediaString.Replace("bx00_", "");
            tmpMediaString = tmpMediaString.Replace("yht0_", "");
            tmpMediaString = tmpMediaString.Replace("wow0_", "");
            tmpMediaString = tmpMediaString.Replace("kbs0_", "");
            tmpMediaString = tmpMediaString.Replace("kbs1_", "");
            tmpMediaString = tmpMediaString.Replace("mbc0_", "");
            tmpMediaString = tmpMediaString.Replace("obs0_", "");
            tmpMediaString = tmpMediaString.Replace("sbs0_", "");

            item.papermedia = tmpMediaString;
            item.onlinemedia = _strMediaSearchDataOnline;
            item.airmedia = _strMediaSearchDataAirNews;
            item.mdOid = "";
            item.begin_date = _strBeginDate;
            item.begin_date_ex = "";
            item.end_date = _strEndDate;
            item.targetDateField = SearchItemTargetDateField.aTime;
            item.evPubPrevDay = false;
            // All ad options are off, and none of the SetFilter_ methods run, so searchfilter
            // starts at its defaults for this kind of group.
            item.removePageAd = false;
            item.removePartAd = false;
            item.includePageAd = false;
            item.includePartAd = false;
            item.onlyHead = false;

            this.searchItemGroup.listSearchItemAndGroup.Add(item);

            // These are the same repairs as in the other constructors, also written back to the
            // shared setting.
            if (window.setting.SearchResultCountIndex < 0)
            {
                window.setting.SearchResultCountIndex = 4;
            }

            if (window.setting.SearchResultNameIndex1 < 0)
            {
                window.setting.SearchResultNameIndex1 = 0;
            }

            if (window.setting.SearchResultSortIndex1 < 0)
            {
                window.setting.SearchResultSortIndex1 = 1;
            }

            this._SearchResultCountIndex = window.setting.SearchResultCountIndex;
            this._SearchResultNameIndex1 = window.setting.SearchResultNameIndex1;
            this._SearchResultSortIndex1 = window.setting.SearchResultSortIndex1;
            this._SearchResultNameIndex2 = window.setting.SearchResultNameIndex2;
            this._SearchResultSortIndex2 = window.setting.SearchResultSortIndex2;
            this._SearchResultNameIndex3 = window.setting.SearchResultNameIndex3;
            this._SearchResultSortIndex3 = window.setting.SearchResultSortIndex3;
            // The comment says that for press releases, grouping is forced off so every article is
            // shown.
            this._SearchResultGroupingEnable = false; // 보도자료는 강제 기사성 전부 뜨는걸로
            // groupMode is set directly rather than through SearchResultGroupingEnable, so no
            // IsSetFilter mark or rerun happens during construction.
            this.groupMode = SearchGroupMode.not;
            item.onlyRep = false;

            foreach (SearchGroupPageType pageType in this.searchData.listSearchTypeOrder)
            {
                SearchGroupType sgt = new SearchGroupType(this, pageType);
                this.colSearchGroupType.Add(sgt);
            }

            this.OnPropertyChanged("IsFilterSetted");
        }

        /// <summary>
        /// This compares the group settings only, not the built SearchItem or filters. Air-news
        /// codes are not compared, while the paper codes are compared twice.
        /// </summary>
        public bool IsEqualSearchGroup(SearchGroup g)
        {
            // C# string != compares values by ordinal characters, and two null strings count as
            // equal. Ad flags, the extended begin date and the group name are not part of this
            // check.
            if (this.strMediaSearchData != g.strMediaSearchData ||
                this.strMediaSearchDataOnline != g.strMediaSearchDataOnline ||
                this.strBeginDate != g.strBeginDate ||
                this.strEndDate != g.strEndDate ||
                this.strKeywordInclude != g.strKeywordInclude ||
                this.strAndOr != g.strAndOr ||
                this.strAndOr_RM != g.strAndOr_RM ||
                this.strKeywordExclude != g.strKeywordExclude ||
                this.strMediaSearchData != g.strMediaSearchData ||
                this.bCheckFieldTitle != g.bCheckFieldTitle ||
                this.bCheckFieldContents != g.bCheckFieldContents ||
                this.bCheckFieldReporter != g.bCheckFieldReporter ||
                this.bPaperMediaSearchDisable != g.bPaperMediaSearchDisable ||
                this.bOnlineMediaSearchDisable != g.bOnlineMediaSearchDisable ||
                this.bAirNewsMediaSearchDisable != g.bAirNewsMediaSearchDisable ||
                this.IsMorpMode != g.IsMorpMode)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This compares the built SearchItem, which holds the cleaned keywords, stripped paper
        /// codes and ad flags. It covers only the first item in single-search mode. Search fields
        /// are compared in order, so [title, content] and [content, title] differ.
        /// </summary>
        public bool IsEqualSearchGroupEx(SearchGroup g)
        {
            // Mode checks come first. If both groups are outside single-search mode, the method
            // returns true after these checks without comparing items.
            if (this.IsSingleSearchMode != g.IsSingleSearchMode)
            {
                return false;
            }
            // A custom-query group never equals a keyword group here, even when strKeywordInclude
            // matches.
            if (this.IsCustomQueryMode != g.IsCustomQueryMode)
            {
                return false;
            }

            // Any exception while comparing, for example an empty item list or a null item from a
            // failed cast, is logged and the method returns true.
            try
            {
                if (this.IsSingleSearchMode)
                {
                    SearchItem mine = this.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;
                    SearchItem other = g.searchItemGroup.listSearchItemAndGroup[0] as SearchItem;

                    // The counts are checked first, so the element loop cannot read past the
                    // shorter list.
                    if (mine.listSearchFields.Count != other.listSearchFields.Count)
                    {
                        return false;
                    }
                    for (int i = 0; i < mine.listSearchFields.Count; i++)
                    {
                        if (mine.listSearchFields[i] != other.listSearchFields[i])
                        {
                            return false;
                        }
                    }

                    // Cleaned values are compared. Two keyword groups typed as "a,b" and "a b"
                    // both hold keyword "a b" and compare equal here, while IsEqualSearchGroup,
                    // which sees the raw text, calls them different.
                    if (mine.customQuery != other.customQuery ||
                        mine.keyword != other.keyword ||
                        mine.rm_keyword != other.rm_keyword ||
                        mine.condition != other.condition ||
                        mine.rm_condition != other.rm_condition ||
                        mine.searchType != other.searchType ||
                        mine.tKeyword != other.tKeyword ||
                        mine.tCondition != other.tCondition ||
                        mine.cKeyword != other.cKeyword ||
                        mine.cCondition != other.cCondition ||
                        mine.wKeyword != other.wKeyword ||
                        mine.wCondition != other.wCondition ||
                        mine.papermedia != other.papermedia ||
                        mine.onlinemedia != other.onlinemedia ||
                        mine.airmedia != other.airmedia ||
                        mine.mdOid != other.mdOid ||
                        mine.begin_date != other.begin_date ||
                        mine.begin_date_ex != other.begin_date_ex ||
                        mine.end_date != other.end_date ||
                        mine.targetDateField != other.targetDateField ||
                        mine.evPubPrevDay != other.evPubPrevDay ||
                        mine.removePageAd != other.removePageAd ||
                        mine.removePartAd != other.removePartAd ||
                        mine.includePageAd != other.includePageAd ||
                        mine.includePartAd != other.includePartAd ||
                        mine.onlyHead != other.onlyHead ||
                        mine.onlyRep != other.onlyRep)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message goes to the trace listeners. The stack trace is dropped, and
                // the method falls through to return true.
                Trace.WriteLine(ex.Message);
            }
            return true;
        }

        public bool HasDeletedItems
        {
            get
            {
                // Count.Equals(0) compares the int count with zero, so any entry makes this true.
                return (!this.dic_delete_ar.Count.Equals(0));
            }
        }
        public Brush Background
        {
            get
            {
                // A new opaque white brush is created on each read, so a binding that re-reads
                // gets a new object each time.
                SolidColorBrush brBack = new SolidColorBrush();
                brBack.Color = new Color() { A = 255, R = 255, G = 255, B = 255 };
                return brBack;
            }
        }

        public Brush BorderBrush
        {
            get
            {
                // A new opaque light-grey brush (228, 228, 228) is created on each read.
                SolidColorBrush brBorderBrush = new SolidColorBrush();
                brBorderBrush.Color = new Color() { A = 255, R = 228, G = 228, B = 228 };
                return brBorderBrush;
            }
        }

        /// <summary>
        /// The parent folder is told about child changes only when someone is subscribed to
        /// PropertyChanged. The count refresh below runs either way.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // With no subscriber, neither the event nor ChildGroupChanged runs, so a folder hears
            // about a child only once something has subscribed to it.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

                if (this._parentFolder != null)
                {
                    // This runs for every property name raised, not only the count. A setter that
                    // raises three names calls ChildGroupChanged three times.
                    this._parentFolder.ChildGroupChanged();
                }
            }

            // The total refresh is keyed on this literal name. The three per-kind count setters
            // raise exactly this name, and that is how a new count reaches the folder totals.
            if (propertyName == "strSearchResultAllArtiCount")
            {
                if (this.parentFolder != null)
                {
                    this.parentFolder.OnPropertyChanged("TotalArticleCountString");
                    // An auto-search group also refreshes the total of the sibling folder whose
                    // name matches the group name. Only the first match is refreshed.
                    if (this.strAutoSearchGroupName != "")
                    {
                        foreach (SearchGroupFolder tmpFolder in this.parentFolder.colSearchGroupFolder)
                        {
                            // The name match is ordinal and case-sensitive, so a folder named
                            // "News" does not match a group named "news".
                            if (tmpFolder.strFolderName == this.strAutoSearchGroupName)
                            {
                                tmpFolder.OnPropertyChanged("TotalArticleCountString");
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The counts are joined with " / ". The air-news count is added only when air news is
        /// enabled, for example "12 / 30" or "12 / 30 / 4".
        /// </summary>
        public string strSearchResultAllArtiCount
        {
            get
            {
                string ret = "";

                // AirNewsEnable is read on each get. Toggling it raises nothing here, so the shown
                // text changes only on the next count update or re-read.
                if (!window.MediaData.AirNewsEnable)
                {
                    ret = this.strSearchResultAllCount_Paper + " / " + this.strSearchResultAllCount_Online;
                }
                else
                {
                    ret = this.strSearchResultAllCount_Paper + " / " + this.strSearchResultAllCount_Online + " / " + this.strSearchResultAllCount_AirNews;
                }

                return ret;
            }
        }
        /// <summary>
        /// The setter raises only the combined name, never strSearchResultAllCount_Paper itself, so
        /// a binding on this property is not told of the change. Through OnPropertyChanged, the
        /// combined name also refreshes the folder totals.
        /// </summary>
        public string strSearchResultAllCount_Paper
        {
            set
            {
                this._strSearchResultAllCount_Paper = value;
                this.OnPropertyChanged("strSearchResultAllArtiCount");

            }
            get
            {
                // A null or empty count reads as "0". The field starts as "-", so "-" shows until
                // a count is set.
                if (_strSearchResultAllCount_Paper == null)
                {
                    return "0";
                }
                else
                {
                    string ret = _strSearchResultAllCount_Paper;

                    if (ret.Equals(""))
                    {
                        ret = "0";
                    }
                    return ret;
                }
            }
        }

        /// <summary>
        /// Same pattern as the paper count: null or "" reads as "0", and the setter raises only the
        /// combined name.
        /// </summary>
        public string strSearchResultAllCount_Online
        {
            set
            {
                this._strSearchResultAllCount_Online = value;
                this.OnPropertyChanged("strSearchResultAllArtiCount");

            }
            get
            {
                if (_strSearchResultAllCount_Online == null)
                {
                    return "0";
                }
                else
                {
                    string ret = _strSearchResultAllCount_Online;

                    if (ret.Equals(""))
                    {
                        ret = "0";
                    }
                    return ret;
                }
            }
        }

        /// <summary>
        /// Same pattern again. This count appears in the combined text only while air news is
        /// enabled.
        /// </summary>
        public string strSearchResultAllCount_AirNews
        {
            set
            {
                this._strSearchResultAllCount_AirNews = value;
                this.OnPropertyChanged("strSearchResultAllArtiCount");

            }
            get
            {
                if (_strSearchResultAllCount_AirNews == null)
                {
                    return "0";
                }
                else
                {
                    string ret = _strSearchResultAllCount_AirNews;

                    if (ret.Equals(""))
                    {
                        ret = "0";
                    }
                    return ret;
                }
            }
        }

        private bool _bIsChecked;
        /// <summary>
        /// The setter raises bIsChecked and, through OnPropertyChanged, the parent folder's
        /// ChildGroupChanged when something is subscribed.
        /// </summary>
        public bool bIsChecked
        {
            get
            {
                return this._bIsChecked;
            }
            set {
                _bIsChecked = value;
                this.OnPropertyChanged("bIsChecked");
            }
        }
        private string _strKeywordUID;
        /// <summary>
        /// The getter rebuilds the string on every read, and the setter's value is overwritten on
        /// the next read. Dates must be at least 8 characters long. 20240105 shows as 2024-01-05;
        /// this holds for every date formatter below.
        /// </summary>
        public string strKeywordUID
        {
            get
            {
                _strKeywordUID = "";
                // For example, include "a b", exclude "", strAndOr "a", begin and end both
                // "12345678", paper "p1_", online "o1_" and air news off give " 'a b' AND
                // 1234-56-78 p1_ o1_ False False".
                _strKeywordUID += " '" + this._strKeywordInclude + "' ";
                if (this._strKeywordExclude != null)
                {
                    if (!this._strKeywordExclude.Equals(""))
                    {
                        _strKeywordUID += "배제 :'" + this._strKeywordExclude + "' ";
                    }
                }

                // A value other than "a" or "o" adds nothing, so the custom-query constructor's ""
                // produces a UID with no AND or OR word.
                if (strAndOr != null)
                {
                    if (strAndOr.Equals("a"))
                    {
                        _strKeywordUID += "AND ";
                    }
                    else if (strAndOr.Equals("o"))
                    {
                        _strKeywordUID += "OR ";
                    }
                }

                // When begin equals end, a single date is shown. If only one of the two is null,
                // no date is added.
                if ((this._strBeginDate != null) && (this._strBeginDate.Equals(this._strEndDate)))
                {
                    _strKeywordUID += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                }
                else if ((this._strBeginDate != null) && (this._strEndDate != null))
                {
                    _strKeywordUID += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                    _strKeywordUID += " ~ ";
                    _strKeywordUID += this._strEndDate.Substring(0, 4) + "-" + this._strEndDate.Substring(4, 2) + "-" + this._strEndDate.Substring(6, 2);
                }
                // A null code string is skipped together with its separating space, but "" still
                // adds the space, so null and "" give different UIDs.
                if (this._strMediaSearchData != null)
                {
                    _strKeywordUID += " ";
                    _strKeywordUID += this._strMediaSearchData;
                }

                if (this._strMediaSearchDataOnline != null)
                {
                    _strKeywordUID += " ";
                    _strKeywordUID += this._strMediaSearchDataOnline;
                }
                // Air-news codes and their disable flag take part only when air news is enabled.
                // Toggling that setting changes the UID of the same group.
                if (this._strMediaSearchDataAirNews != null && window.MediaData.AirNewsEnable)
                {
                    _strKeywordUID += " ";
                    _strKeywordUID += this._strMediaSearchDataAirNews;
                }

                _strKeywordUID += " ";
                // bool.ToString gives "True" or "False", so the flags appear as words in the UID.
                _strKeywordUID += this._bPaperMediaSearchDisable.ToString();
                _strKeywordUID += " ";
                _strKeywordUID += this._bOnlineMediaSearchDisable.ToString();
                if (window.MediaData.AirNewsEnable)
                {
                    _strKeywordUID += " ";
                    _strKeywordUID += this._bAirNewsMediaSearchDisable.ToString();
                }

                return _strKeywordUID;
            }
            set
            {
                // The stored value is replaced on the next get, so assigning here only prompts
                // bindings to re-read the computed text.
                _strKeywordUID = value;
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        private string _strKeywordInfo;
        public string strKeywordInfo
        {
            get
            {
                _strKeywordInfo = "";
                // This uses the same prefix as strKeywordUID but without media codes or flags. For
                // example, it gives " 'a b' 배제 :'c' OR 1234-56-78 ~ 8765-43-21" for a range with
                // an exclude keyword and OR.
                _strKeywordInfo += " '" + this._strKeywordInclude + "' ";
                if (this._strKeywordExclude != null)
                {
                    if (!this._strKeywordExclude.Equals(""))
                    {
                        _strKeywordInfo += "배제 :'" + this._strKeywordExclude + "' ";
                    }
                }
                // This null check is on the string being built, so it is always true. strAndOr is
                // dereferenced before its own null check, so a null strAndOr throws.
                if (_strKeywordInfo != null)
                {
                    if (this.strAndOr.Equals("a"))
                    {
                        _strKeywordInfo += "AND ";
                    }
                    else if (this.strAndOr != null && this.strAndOr.Equals("o"))
                    {
                        _strKeywordInfo += "OR ";
                    }
                }
                if ((this._strBeginDate != null) && (this._strBeginDate.Equals(this._strEndDate)))
                {
                    _strKeywordInfo += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                }
                else if ((this._strBeginDate != null) && (this._strEndDate != null))
                {
                    _strKeywordInfo += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                    _strKeywordInfo += " ~ ";
                    _strKeywordInfo += this._strEndDate.Substring(0, 4) + "-" + this._strEndDate.Substring(4, 2) + "-" + this._strEndDate.Substring(6, 2);
                }
                return _strKeywordInfo;
            }
            set
            {
                _strKeywordInfo = value;
                this.OnPropertyChanged("strKeywordInfo");
            }
        }

        public string strMorphInfo
        {
            get
            {
                // The IsMorpMode setter raises only "IsMorpMode", so a binding on this text is not
                // told when the mode changes.
                if (this._IsMorpMode == true)
                {
                    return "[β] ";
                }
                else
                {
                    return "";
                }
            }
        }

        private string _strKeywordInfo1;
        public string strKeywordInfo1
        {
            get
            {
                // A short form without quotes, AND/OR or dates, for example "a b (배제:c)". An empty
                // or null exclude adds nothing. The include and exclude setters do not raise this
                // name.
                _strKeywordInfo1 = "";
                _strKeywordInfo1 += this._strKeywordInclude;
                if (this._strKeywordExclude != null)
                {
                    if (!this._strKeywordExclude.Equals(""))
                    {
                        _strKeywordInfo1 += " (배제:" + this._strKeywordExclude + ")";
                    }
                }
                return _strKeywordInfo1;
            }
            set
            {
                _strKeywordInfo1 = value;
                this.OnPropertyChanged("strKeywordInfo1");
            }
        }

        private string _strKeywordOption;
        public string strKeywordOption
        {
            get
            {
                // The text starts with one space and gets a word per field, and TrimEnd removes
                // only the trailing space. Title and content give " 제목 본문", and no fields give ""
                // because the lone space is trimmed.
                _strKeywordOption = " ";
                if (bCheckFieldTitle == true)
                {
                    _strKeywordOption += "제목 ";
                }
                if (bCheckFieldContents == true)
                {
                    _strKeywordOption += "본문 ";
                }
                if (bCheckFieldReporter == true)
                {
                    _strKeywordOption += "기자명";
                }
                _strKeywordOption = _strKeywordOption.TrimEnd();
                return _strKeywordOption;
            }
        }

        private string _strKeywordInfo3;
        public string strKeywordInfo3
        {
            get
            {
                // For example, begin and end "12345678", paper "a_b_" and online "", with neither
                // kind disabled and air news off, give " | 1234-56-78 | 매체:2/0".
                _strKeywordInfo3 = " | ";
                if ((this._strBeginDate != null) && (this._strBeginDate.Equals(this._strEndDate)))
                {
                    _strKeywordInfo3 += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                }
                else if ((this._strBeginDate != null) && (this._strEndDate != null))
                {
                    _strKeywordInfo3 += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                    _strKeywordInfo3 += " ~ ";
                    _strKeywordInfo3 += this._strEndDate.Substring(0, 4) + "-" + this._strEndDate.Substring(4, 2) + "-" + this._strEndDate.Substring(6, 2);
                }

                // The media strings must not be null. The shown count is the number of non-empty
                // '_'-separated codes. For example, "a_b_" counts 2; an empty string counts 0.
                string[] paperCodes = this.strMediaSearchData.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                string[] onlineCodes = this.strMediaSearchDataOnline.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                _strKeywordInfo3 += " | ";
                // A disabled media kind shows "-" in place of its count.
                if (this.bPaperMediaSearchDisable == false)
                {
                    _strKeywordInfo3 += ("매체:" + paperCodes.Length.ToString());
                }
                else
                {
                    _strKeywordInfo3 += "매체:-";
                }
                if (this.bOnlineMediaSearchDisable == false)
                {
                    _strKeywordInfo3 += ("/" + onlineCodes.Length.ToString());
                }
                else
                {
                    _strKeywordInfo3 += "/-";
                }
                // The air-news string is split only in this branch, so it may be null while air
                // news is off.
                if (window.MediaData.AirNewsEnable)
                {
                    var airNewsCodes = this.strMediaSearchDataAirNews.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    if (this.bAirNewsMediaSearchDisable == false)
                    {
                        _strKeywordInfo3 += ("/" + airNewsCodes.Length.ToString());
                    }
                    else
                    {
                        _strKeywordInfo3 += "/-";
                    }
                }
                return _strKeywordInfo3;
            }
        }

        private string _strKeywordInfo2;
        public string strKeywordInfo2
        {
            get
            {
                // Like strKeywordInfo3, but with an AND or OR section between the date and media
                // parts, for example " | 1234-56-78 | AND | 매체:2/0". Unlike strKeywordInfo, the
                // word has no trailing space here.
                _strKeywordInfo2 = " | ";

                if ((this._strBeginDate != null) && (this._strBeginDate.Equals(this._strEndDate)))
                {
                    _strKeywordInfo2 += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                }
                else if ((this._strBeginDate != null) && (this._strEndDate != null))
                {
                    _strKeywordInfo2 += this._strBeginDate.Substring(0, 4) + "-" + this._strBeginDate.Substring(4, 2) + "-" + this._strBeginDate.Substring(6, 2);
                    _strKeywordInfo2 += " ~ ";
                    _strKeywordInfo2 += this._strEndDate.Substring(0, 4) + "-" + this._strEndDate.Substring(4, 2) + "-" + this._strEndDate.Substring(6, 2);
                }

                _strKeywordInfo2 += " | ";
                if (_strKeywordInfo2 != null)
                {
                    // As in strKeywordInfo, strAndOr is used before its null check.
                    if (strAndOr.Equals("a"))
                    {
                        _strKeywordInfo2 += "AND";
                    }
                    else if (strAndOr != null && strAndOr.Equals("o"))
                    {
                        _strKeywordInfo2 += "OR";
                    }
                }

                var paperCodes = this.strMediaSearchData.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                var onlineCodes = this.strMediaSearchDataOnline.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                _strKeywordInfo2 += " | ";
                if (this.bPaperMediaSearchDisable == false)
                {
                    _strKeywordInfo2 += ("매체:" + paperCodes.Length.ToString());
                }
                else
                {
                    _strKeywordInfo2 += "매체:-";
                }
                if (this.bOnlineMediaSearchDisable == false)
                {
                    _strKeywordInfo2 += ("/" + onlineCodes.Length.ToString());
                }
                else
                {
                    _strKeywordInfo2 += "/-";
                }

                if (window.MediaData.AirNewsEnable)
                {
                    var airNewsCodes = this.strMediaSearchDataAirNews.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    if (this.bAirNewsMediaSearchDisable == false)
                    {
                        _strKeywordInfo2 += ("/" + airNewsCodes.Length.ToString());
                    }
                    else
                    {
                        _strKeywordInfo2 += "/-";
                    }
                }
                return _strKeywordInfo2;
            }
        }

        /// <summary>
        /// The setter changes the raw text only. The SearchItem built in the constructor keeps its
        /// cleaned keyword, so afterwards IsEqualSearchGroup sees the new text while
        /// IsEqualSearchGroupEx still compares the old item keyword.
        /// </summary>
        public string strKeywordInclude
        {
            get
            {
                return this._strKeywordInclude;
            }
            set
            {
                _strKeywordInclude = value;
                this.OnPropertyChanged("strKeywordInclude");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public string strKeywordExclude
        {
            get
            {
                return this._strKeywordExclude;
            }
            set
            {
                _strKeywordExclude = value;
                this.OnPropertyChanged("strKeywordExclude");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        /// <summary>
        /// Affects only display and IsEqualSearchGroup. item.condition was fixed at construction.
        /// </summary>
        public string strAndOr
        {
            get
            {
                return this._strAndOr;
            }
            set
            {
                _strAndOr = value;
                this.OnPropertyChanged("strAndOr");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public string strAndOr_RM
        {
            get
            {
                return this._strAndOr_RM;
            }
            set
            {
                _strAndOr_RM = value;
                this.OnPropertyChanged("strAndOr_RM");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        /// <summary>
        /// item.papermedia keeps the stripped codes from construction and is not rebuilt here. This
        /// setter raises strKeywordUID but not strKeywordInfo, which has no media part.
        /// </summary>
        public string strMediaSearchData
        {
            get
            {
                return this._strMediaSearchData;
            }
            set
            {
                _strMediaSearchData = value;
                this.OnPropertyChanged("strMediaSearchData");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public string strMediaSearchDataOnline
        {
            get
            {
                return this._strMediaSearchDataOnline;
            }
            set
            {
                _strMediaSearchDataOnline = value;
                this.OnPropertyChanged("strMediaSearchDataOnline");
                this.OnPropertyChanged("strKeywordUID");
            }
        }

        public string strMediaSearchDataAirNews
        {
            get
            {
                return this._strMediaSearchDataAirNews;
            }
            set
            {
                _strMediaSearchDataAirNews = value;
                this.OnPropertyChanged("strMediaSearchDataAirNews");
                this.OnPropertyChanged("strKeywordUID");
            }
        }

        /// <summary>
        /// Only strKeywordUID is raised besides the flag's own name, so bindings on strKeywordInfo2
        /// and strKeywordInfo3 are not told of the change.
        /// </summary>
        public bool bPaperMediaSearchDisable
        {
            get
            {
                return this._bPaperMediaSearchDisable;
            }
            set
            {
                _bPaperMediaSearchDisable = value;
                this.OnPropertyChanged("bPaperMediaSearchDisable");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public bool bOnlineMediaSearchDisable
        {
            get
            {
                return this._bOnlineMediaSearchDisable;
            }
            set
            {
                _bOnlineMediaSearchDisable = value;
                this.OnPropertyChanged("bOnlineMediaSearchDisable");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public bool bAirNewsMediaSearchDisable
        {
            get
            {
                return this._bAirNewsMediaSearchDisable;
            }
            set
            {
                _bAirNewsMediaSearchDisable = value;
                this.OnPropertyChanged("bAirNewsMediaSearchDisable");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        /// <summary>
        /// Dates feed all four text getters, but only strKeywordInfo and strKeywordUID are raised.
        /// item.begin_date stays as built.
        /// </summary>
        public string strBeginDate
        {
            get
            {
                return this._strBeginDate;
            }
            set
            {
                _strBeginDate = value;
                this.OnPropertyChanged("strBeginDate");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public string strEndDate
        {
            get
            {
                return this._strEndDate;
            }
            set
            {
                _strEndDate = value;
                this.OnPropertyChanged("strEndDate");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public bool bEndSearch
        {
            get
            {
                return this._bEndSearch;
            }
            set
            {
                _bEndSearch = value;
                this.OnPropertyChanged("bEndSearch");
            }
        }
        public bool bStartSearch
        {
            get
            {
                return this._bStartSearch;
            }
            set
            {
                _bStartSearch = value;
                this.OnPropertyChanged("bStartSearch");
            }
        }

        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                _IsSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }


        /// <summary>
        /// The field flags became listSearchFields at construction. Changing them here affects
        /// strKeywordOption's text and IsEqualSearchGroup, but not the item, and strKeywordOption
        /// is not among the names raised.
        /// </summary>
        public bool bCheckFieldTitle
        {
            get
            {
                return this._bCheckFieldTitle;
            }
            set
            {
                _bCheckFieldTitle = value;
                this.OnPropertyChanged("bCheckFieldTitle");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public bool bCheckFieldContents
        {
            get
            {
                return this._bCheckFieldContents;
            }
            set
            {
                _bCheckFieldContents = value;
                this.OnPropertyChanged("bCheckFieldContents");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        public bool bCheckFieldReporter
        {
            get
            {
                return this._bCheckFieldReporter;
            }
            set
            {
                _bCheckFieldReporter = value;
                this.OnPropertyChanged("bCheckFieldReporter");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }
        
        /// <summary>
        /// Changing an ad flag here updates neither searchfilter nor the item. Only the
        /// constructors mirror these flags into both.
        /// </summary>
        public bool bCheckFieldExceptTitleAd
        {
            get
            {
                return this._bCheckFieldExceptTitleAd;
            }
            set
            {
                _bCheckFieldExceptTitleAd = value;
                this.OnPropertyChanged("bCheckFieldExceptTitleAd");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }

        public bool bCheckFieldExceptPageAd
        {
            get
            {
                return this._bCheckFieldExceptPageAd;
            }
            set
            {
                _bCheckFieldExceptPageAd = value;
                this.OnPropertyChanged("bCheckFieldExceptPageAd");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }

        public bool bCheckFieldIncludeTitleAd
        {
            get
            {
                return this._bCheckFieldIncludeTitleAd;
            }
            set
            {
                _bCheckFieldIncludeTitleAd = value;
                this.OnPropertyChanged("bCheckFieldIncludeTitleAd");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }

        public bool bCheckFieldIncludePageAd
        {
            get
            {
                return this._bCheckFieldIncludePageAd;
            }
            set
            {
                _bCheckFieldIncludePageAd = value;
                this.OnPropertyChanged("bCheckFieldIncludePageAd");
                this.OnPropertyChanged("strKeywordInfo");
                this.OnPropertyChanged("strKeywordUID");
            }
        }

        /// <summary>
        /// item.searchType is fixed at construction. This setter changes only the flag read by
        /// strMorphInfo and IsEqualSearchGroup.
        /// </summary>
        public bool IsMorpMode
        {
            get
            {
                return this._IsMorpMode;
            }
            set
            {
                _IsMorpMode = value;
                this.OnPropertyChanged("IsMorpMode");
            }
        }

        private string _strAutoSearchGroupName;
        /// <summary>
        /// Setting this also picks the name colour. The auto-search group list is checked first,
        /// then the reporter group list. No change notification is raised.
        /// </summary>
        public string strAutoSearchGroupName
        {
            get
            {
                return this._strAutoSearchGroupName;
            }
            set
            {
                _strAutoSearchGroupName = value;
                // When FindGroupIndex returns -1, the lookup goes to the reporter group list,
                // whatever that list returns for a name it does not hold. window must already be
                // set, so the constructors write the backing field instead of using this setter.
                if (window.ASGroup.FindGroupIndex(_strAutoSearchGroupName) != -1)
                {
                    _strGroupNameColor = window.ASGroup.GetGroupColorString(_strAutoSearchGroupName);
                }
                else
                {
                    _strGroupNameColor = window.ASGroup_Reporter.GetGroupColorString(_strAutoSearchGroupName);
                }
            }
        }

        public string strAutoSearchGroupNameString
        {
            get
            {
                // A null name does not match "" and gives "[] ". A name such as "team" gives
                // "[team] ".
                if (_strAutoSearchGroupName == "")
                    return "";

                return "[" + _strAutoSearchGroupName + "] ";
            }

        }

        public string strGroupNameColor
        {
            get
            {
                return this._strGroupNameColor;
            }
            // Neither accessor raises a notification, so a bound colour refreshes only when the
            // binding re-reads for another reason.
            set { this._strGroupNameColor = value; }
        }

        private SearchGroupFolder _parentFolder;
        public SearchGroupFolder parentFolder
        {
            get
            {
                return this._parentFolder;
            }
            set
            {
                // The field is replaced before the notification, so ChildGroupChanged goes to the
                // new folder, not the old one.
                _parentFolder = value;

                OnPropertyChanged("parentFolder");
            }
        }


        /// <summary>
        /// These are per-group copies of the sort and count choices, taken from window.setting at
        /// construction. The setters below change only these copies and do not write them back to
        /// the setting.
        /// </summary>
        int _SearchResultCountIndex;
        int _SearchResultNameIndex1;
        int _SearchResultSortIndex1;
        int _SearchResultNameIndex2;
        int _SearchResultSortIndex2;
        int _SearchResultNameIndex3;
        int _SearchResultSortIndex3;
        bool _SearchResultGroupingEnable;

        /// <summary>
        /// Changing the result count re-runs the search only after a search has started. Before
        /// that, the value is just stored for the first run.
        /// </summary>
        public int SearchResultCountIndex
        {
            get
            {
                return this._SearchResultCountIndex;
            }
            set
            {
                this._SearchResultCountIndex = value;

                this.OnPropertyChanged("SearchResultCountIndex");
                if (this.bStartSearch)
                {
                    // The Task from SearchThreadStart is not awaited, so the setter returns while
                    // the rebuild runs. If a rebuild is already running, its guard drops this
                    // call.
                    this.SearchThreadStart();
                }
            }
        }

        /// <summary>
        /// Unlike the count index, a change of sort name or direction does not rerun the search
        /// here.
        /// </summary>
        public int SearchResultNameIndex1
        {
            get
            {
                return this._SearchResultNameIndex1;
            }
            set
            {
                this._SearchResultNameIndex1 = value;

                // This raises a change for "SearchResultCountIndex1", not for this property's own
                // name. A binding on SearchResultNameIndex1 is not notified by this setter.
                this.OnPropertyChanged("SearchResultCountIndex1");
            }
        }
        public int SearchResultSortIndex1
        {
            get
            {
                return this._SearchResultSortIndex1;
            }
            set
            {
                this._SearchResultSortIndex1 = value;

                this.OnPropertyChanged("SearchResultSortIndex1");
            }
        }
        public int SearchResultNameIndex2
        {
            get
            {
                return this._SearchResultNameIndex2;
            }
            set
            {
                this._SearchResultNameIndex2 = value;

                // As with index 1, the notified name differs from the property name.
                this.OnPropertyChanged("SearchResultCountIndex2");
            }
        }
        public int SearchResultSortIndex2
        {
            get
            {
                return this._SearchResultSortIndex2;
            }
            set
            {
                this._SearchResultSortIndex2 = value;

                this.OnPropertyChanged("SearchResultSortIndex2");
            }
        }
        public int SearchResultNameIndex3
        {
            get
            {
                return this._SearchResultNameIndex3;
            }
            set
            {
                this._SearchResultNameIndex3 = value;

                // As with index 1, the notified name differs from the property name.
                this.OnPropertyChanged("SearchResultCountIndex3");
            }
        }
        public int SearchResultSortIndex3
        {
            get
            {
                return this._SearchResultSortIndex3;
            }
            set
            {
                this._SearchResultSortIndex3 = value;

                this.OnPropertyChanged("SearchResultSortIndex3");
            }
        }
        /// <summary>
        /// Unlike SearchResultGroupArticleHide, there is no early return, so assigning the current
        /// value still marks the filter and reruns a started search.
        /// </summary>
        public bool SearchResultGroupingEnable
        {
            get
            {
                return this._SearchResultGroupingEnable;
            }
            // groupMode is kept in step with this flag: word when grouping is on, not when it is
            // off. The constructors set the same pairing from the settings.
            set
            {
                this._SearchResultGroupingEnable = value;

                if (this._SearchResultGroupingEnable == true)
                {
                    this.groupMode = SearchGroupMode.word;
                }
                else
                {
                    this.groupMode = SearchGroupMode.not;
                }

                // This marks the filter as changed, which also raises IsFilterSetted. It does not
                // alter any searchfilter field.
                this.IsSetFilter = true;
                
                this.OnPropertyChanged("SearchResultGroupingEnable");

                if (this.bStartSearch)
                {
                    this.SearchThreadStart();
                }
            }
        }

        /// <summary>
        /// This starts false, because no constructor sets it.
        /// </summary>
        bool _SearchResultGroupArticleHide;
        public bool SearchResultGroupArticleHide
        {
            get
            {
                return this._SearchResultGroupArticleHide;
            }
            set
            {
                // An unchanged value returns early. Re-setting the same value therefore never
                // triggers a second search.
                if (this._SearchResultGroupArticleHide == value)
                    return;

                this._SearchResultGroupArticleHide = value;

                this.IsSetFilter = true;

                this.OnPropertyChanged("SearchResultGroupArticleHide");

                if (this.bStartSearch)
                {
                    this.SearchThreadStart();
                }
            }
        }
        bool _SearchResultSameArticleFilteringDisable;
        /// <summary>
        /// This property has no equality check, unlike SearchResultGroupArticleHide. Setting it to
        /// its current value still re-runs the search once started. Only the constructors copy it
        /// into item.onlyRep, so changing it here does not touch the stored SearchItem.
        /// </summary>
        public bool SearchResultSameArticleFilteringDisable
        {
            get
            {
                return this._SearchResultSameArticleFilteringDisable;
            }
            set
            {
                this._SearchResultSameArticleFilteringDisable = value;

                this.IsSetFilter = true;

                this.OnPropertyChanged("SearchResultSameArticleFilteringDisable");

                if (this.bStartSearch)
                {
                    this.SearchThreadStart();
                }
            }
        }

        public ObservableCollection<SearchGroupType> colSearchGroupType
        {
            get
            {
                return this._colSearchGroupType;
            }
            // Replacing the collection raises colSearchGroupType. SearchThreadStart and
            // SearchGroupTypeIndex then work on the new list, while the old SearchGroupType
            // objects keep their back reference to this group.
            set
            {
                _colSearchGroupType = value;
                this.OnPropertyChanged("colSearchGroupType");
            }
        }

        /// <summary>
        /// The value -1 is dropped so the stored index stays usable. A selector that clears its
        /// selection cannot push this index to -1.
        /// </summary>
        public int SearchGroupTypeIndex
        {
            get
            {
                return this._SearchGroupTypeIndex;
            }
            set
            {
                if (value == -1)
                    return;

                this._SearchGroupTypeIndex = value;

                this.OnPropertyChanged("SearchGroupTypeIndex");
            }
        }

        /// <summary>
        /// Set true only by the custom-query constructor. IsEqualSearchGroupEx compares it before
        /// any item fields.
        /// </summary>
        public bool IsCustomQueryMode { get; set; }
        
        int _SearchGroupTypeIndex;
        /// <summary>
        /// Set only by the press-release constructor. It is null in groups built by the other two.
        /// </summary>
        public PressRelease ParentPressRelease;
        public bool PressReleaseSearchMode = false;
        public AutoSearchKey ParentAutoSearchKey; // 자동검색인 경우 생김
        /// <summary>
        /// Re-entry flag for SearchThreadStart. It is false until the first rebuild begins.
        /// </summary>
        bool IsSearchThreadStart;
        public bool ignorePubTime = false;

        public SearchResultType resultType;

        public int paperContLen = 0;
        public int onlineContLen = 0;
        public int broadContLen = 0;
        public bool includeLeadContent = false;

        /// <summary>
        /// The SearchResultGroupingEnable setter keeps this in step: word when grouping is on, not
        /// when it is off.
        /// </summary>
        public SearchGroupMode groupMode;

        public int Index { get; set; }

        /// <summary>
        /// The user id is copied from window.ui.strID when the group is built.
        /// </summary>
        public string sm_id;

        /// <summary>
        /// Re-entry guard: a call made while a rebuild is already running returns at once without
        /// queuing. A filter or sort change during a rebuild is not picked up until the next call.
        /// The flag is a plain bool, so the guard holds only while every caller runs on the UI
        /// thread.
        /// </summary>
        public async Task SearchThreadStart()
        {
            if (this.IsSearchThreadStart == true)
            {
                return;
            }
            this.IsSearchThreadStart = true;

            //---다시 서치전에 다 리셋해준다.
            foreach (SearchGroupType sgt in this.colSearchGroupType)
            {
                // Both lists are cleared before any await. This stops pages from a previous run
                // mixing with new ones if the counts differ.
                sgt.colSearchPage.Clear();
                sgt.colAllSearchArticle.Clear();
            }

            // Types are handled one after another, and each waits for its first page before the
            // next type starts, so the total wait is the sum of the first-page fetches.
            for (int i = 0; i < this.colSearchGroupType.Count; i++)
            {
                SearchGroupPage sgp = new SearchGroupPage(this.colSearchGroupType[i], 0, this.window);

                // Only page 0 is fetched here. SearchExAsync on the first page returns the page
                // count, and pages 1..n-1 are added as empty shells with their index only. For
                // example, a result of 5 adds page 0 (fetched) plus pages 1 to 4 unfetched. A
                // result of 0 or 1 leaves just the first page.
                int nResultCount = await sgp.SearchExAsync(null);

                // Page 0 is added only after its fetch returns, so this type's colSearchPage is
                // empty while that await runs.
                this.colSearchGroupType[i].colSearchPage.Add(sgp);

                // The loop starts at 1 because page 0 has already been added. Starting at 0 would
                // put a duplicate first page in the list.
                for (int j = 1; j < nResultCount; j++)
                {
                    sgp = new SearchGroupPage(this.colSearchGroupType[i], j, this.window);
                    this.colSearchGroupType[i].colSearchPage.Add(sgp);
                }
            }

            // The notifications are raised only after every type has its full page list. Bindings
            // therefore see each list once, complete, and not page by page.
            foreach (SearchGroupType sgt in this.colSearchGroupType)
            {
                sgt.OnPropertyChanged("colSearchPage");
            }

            // SearchGroupTypeIndex is used unchecked. It must be a valid index into
            // colSearchGroupType. Its setter ignores -1, so it keeps the last valid value or its
            // default of 0.
            this.colSearchGroupType[this.SearchGroupTypeIndex].SearchPageIndex = 0;

            // This flag is reset only on the normal path. If an await throws, the flag stays true
            // and later calls return at once.
            this.IsSearchThreadStart = false;
        }

        public bool IsNodeExpanded
        {
            get
            {
                return this._IsNodeExpanded;
            }
            set
            {
                this._IsNodeExpanded = value;
                this.OnPropertyChanged("IsNodeExpanded");
            }
        }


        private List<PaperCategory> _ListCategory = new List<PaperCategory>();
        /// <summary>
        /// There is no setter, so the same list instance is returned for the life of the group.
        /// </summary>
        public List<PaperCategory> ListCategory
        {
            get { return this._ListCategory; }
        }

        private List<string> _ListArticleKinds = new List<string>();
        /// <summary>
        /// As with ListCategory, the list instance is fixed and only its contents can change.
        /// </summary>
        public List<string> ListArticleKinds
        {
            get { return this._ListArticleKinds; }
        }

        private bool _IsSetFilter;
        public bool IsSetFilter
        {
            get
            {
                return this._IsSetFilter;
            }
            // The raise uses "IsFilterSetted", not "IsSetFilter". IsFilterSetted recomputes from
            // searchfilter and never reads the stored flag, so the notification is what this
            // setter contributes to bound filter indicators.
            set
            {
                this._IsSetFilter = value;
                this.OnPropertyChanged("IsFilterSetted");
            }
        }

        /// <summary>
        /// This is true if any filter differs from its reset value. minCharNum above 0 counts, and
        /// so does maxCharNum above -1, where -1 means no maximum. listCategoryMd, mdOid and
        /// sub-keywords are not checked.
        /// </summary>
        public bool IsFilterSetted
        {
            get
            {
                // The media strings in searchfilter must not be null, because Equals is called on
                // them. For example, after ResetFilter with airmedia still "x", this stays true.
                if (this.searchfilter.removeNoKwTitle == true || this.searchfilter.removeNoKwLead == true || this.searchfilter.removeNoKwReporter == true || this.searchfilter.removeNoKwContent == true ||
                    this.searchfilter.removePageAd == true || this.searchfilter.removePartAd == true || this.searchfilter.includePageAd == true || this.searchfilter.includePartAd == true ||
                    this.searchfilter.removePapered == true || this.searchfilter.removeNoPhoto == true || this.searchfilter.removeNoVideo == true || this.searchfilter.removeNoGif == true ||
                    this.searchfilter.listCategorySec.Count > 0 || this.searchfilter.listArticleKinds.Count > 0 || !this.searchfilter.papermedia.Equals("") || !this.searchfilter.onlinemedia.Equals("") || !this.searchfilter.airmedia.Equals("") ||
                    this.searchfilter.minCharNum > 0 || this.searchfilter.maxCharNum > -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Like every SetFilter_ method apart from the guarded include ones, this only writes the
        /// filter and raises IsFilterSetted. It does not rerun the search, so the caller starts one
        /// when needed.
        /// </summary>
        public void SetFilter_removeNoKwTitle(bool v)
        {
            this.searchfilter.removeNoKwTitle = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removeNoKwLead(bool v)
        {
            this.searchfilter.removeNoKwLead = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removeNoKwReporter(bool v)
        {
            this.searchfilter.removeNoKwReporter = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removeNoKwContent(bool v)
        {
            this.searchfilter.removeNoKwContent = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removePageAd(bool v)
        {
            // The keyword and custom-query constructors also call this when their item has
            // removePageAd set.
            this.searchfilter.removePageAd = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removePartAd(bool v)
        {
            this.searchfilter.removePartAd = v;
            this.IsSetFilter = true;
        }

        /// <summary>
        /// While the ad filter setting is off, this always clears the flag and returns without
        /// raising IsSetFilter.
        /// </summary>
        public void SetFilter_includePageAd(bool v)
        {
            if (!window.setting.EnableSearchAdArticleFilter) {
                this.searchfilter.includePageAd = false;
                return;
            }

            this.searchfilter.includePageAd = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_includePartAd(bool v)
        {
            // This uses the same guard as SetFilter_includePageAd.
            if (!window.setting.EnableSearchAdArticleFilter) {
                this.searchfilter.includePartAd = false;
                return;
            }

            this.searchfilter.includePartAd = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removePapered(bool v)
        {
            this.searchfilter.removePapered = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removeNoPhoto(bool v)
        {
            this.searchfilter.removeNoPhoto = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removeNoVideo(bool v)
        {
            this.searchfilter.removeNoVideo = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_removeNoGif(bool v)
        {
            this.searchfilter.removeNoGif = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_papermedia(string v)
        {
            // The string is stored as given. "" counts as unset for IsFilterSetted, and
            // ResetFilter puts "" back.
            this.searchfilter.papermedia = v;
            this.IsSetFilter = true;
        }
        public void SetFilter_onlinemedia(string v)
        {
            this.searchfilter.onlinemedia = v;
            this.IsSetFilter = true;
        }
        public void SetFilter_airnewsmedia(string v)
        {
            // Air media is checked by IsFilterSetted and EqualFilter, like the paper and online
            // media.
            this.searchfilter.airmedia = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_minCharNum(int v)
        {
            // 0 means no minimum, and any value above 0 makes IsFilterSetted true.
            this.searchfilter.minCharNum = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_maxCharNum(int v)
        {
            // For example, SetFilter_maxCharNum(0) makes IsFilterSetted true, since 0 is above -1.
            this.searchfilter.maxCharNum = v;
            this.IsSetFilter = true;
        }

        public void SetFilter_mdOid(string v)
        {
            // mdOid changes EqualFilter's result but not IsFilterSetted. A group with only mdOid
            // set raises the IsFilterSetted notification, yet the getter still reads false.
            this.searchfilter.mdOid = v;
            this.IsSetFilter = true;
        }

        /// <summary>
        /// Adding is duplicate-safe, and removing an absent entry is a no-op. IsSetFilter is raised
        /// either way.
        /// </summary>
        public void AddCategoryMd(string categoryMd)
        {
            // List.IndexOf uses ordinal string equality, so "A" and "a" become separate entries.
            if (this.searchfilter.listCategoryMd.IndexOf(categoryMd) == -1)
            {
                this.searchfilter.listCategoryMd.Add(categoryMd);
            }
            this.IsSetFilter = true;
        }

        public void DelCategoryMd(string categoryMd)
        {
            if (this.searchfilter.listCategoryMd.IndexOf(categoryMd) != -1)
            {
                this.searchfilter.listCategoryMd.Remove(categoryMd);
            }
            this.IsSetFilter = true;
        }

        public void AddCategorySec(string categorySec)
        {
            // Unlike the Md list, this list counts toward IsFilterSetted.
            if (this.searchfilter.listCategorySec.IndexOf(categorySec) == -1)
            {
                this.searchfilter.listCategorySec.Add(categorySec);
            }
            this.IsSetFilter = true;
        }

        public void DelCategorySec(string categorySec)
        {
            if (this.searchfilter.listCategorySec.IndexOf(categorySec) != -1)
            {
                this.searchfilter.listCategorySec.Remove(categorySec);
            }
            this.IsSetFilter = true;
        }

        public void ClearCategorySec()
        {
            // The existing list is cleared in place. ResetFilter swaps in a new list instead, so
            // code holding the old list sees this clear but not a reset.
            this.searchfilter.listCategorySec.Clear();
            this.IsSetFilter = true;
        }

        public void AddArticleKinds(string articleKinds)
        {
            // Article kinds follow the same add-if-absent rule and also count toward
            // IsFilterSetted.
            if (this.searchfilter.listArticleKinds.IndexOf(articleKinds) == -1)
            {
                this.searchfilter.listArticleKinds.Add(articleKinds);
            }
            this.IsSetFilter = true;
        }

        public void DelArticleKinds(string articleKinds)
        {
            if (this.searchfilter.listArticleKinds.IndexOf(articleKinds) != -1)
            {
                this.searchfilter.listArticleKinds.Remove(articleKinds);
            }
            this.IsSetFilter = true;
        }

        public void ClearArticleKinds()
        {
            this.searchfilter.listArticleKinds.Clear();
            this.IsSetFilter = true;
        }


        /// <summary>
        /// New sub-keywords go first in the list. EqualFilter compares the list by position and id,
        /// so order matters.
        /// </summary>
        public void AddSubKeyword(string keyword, bool IsAnd)
        {
            // Each call makes a new id, so adding the same text twice gives two entries.
            // DelSubKeyword removes them by id, one at a time.
            SearchSubKeyword tmpKeyword = new SearchSubKeyword(new Util().MakeGUID(), keyword, IsAnd);
            this.searchfilter.listSubKeyword.Insert(0, tmpKeyword);

            // In press-release view, the window is told about the change before IsSetFilter raises
            // its notification.
            if (this.window.nMode == ViewMode.PressReleaseMode)
            {
                this.window.PressReleaseArticleSearchKeywordChange();
            }

            this.IsSetFilter = true;
        }

        /// <summary>
        /// This is the only filter method that starts a search itself, even before the first search
        /// has run.
        /// </summary>
        public void ChangeStateSearchSubKeyword(SearchSubKeyword target)
        {
            // The toggle is applied before the rebuild starts. The returned Task is not awaited,
            // and if a rebuild is already running this call is dropped, so the toggle shows in
            // results only at the next rebuild.
            target.IsEnabled = !target.IsEnabled;
            this.SearchThreadStart();
        }

        public void DelSubKeyword(string id)
        {
            // The loop breaks right after Remove, because removing while iterating a list would
            // throw on the next step.
            foreach (SearchSubKeyword current in this.searchfilter.listSubKeyword)
            {
                // Ids are compared with ordinal string equality. An id not in the list changes
                // nothing, but IsSetFilter is still raised.
                if (current.id == id)
                {
                    this.searchfilter.listSubKeyword.Remove(current);
                    break;
                }
            }
            this.IsSetFilter = true;
        }

        public void ResetSubKeyword()
        {
            // The list is cleared in place. IsFilterSetted does not look at sub-keywords.
            this.searchfilter.listSubKeyword.Clear();
            this.IsSetFilter = true;
        }

        /// <summary>
        /// Air media and sub-keywords are not reset here. The category and kind lists are replaced
        /// with new instances instead of being cleared.
        /// </summary>
        public void ResetFilter()
        {
            // Ad flags are cleared too, including those the constructors mirrored from the item.
            // The item keeps its own ad flags.
            this.searchfilter.removeNoKwTitle = false;
            this.searchfilter.removeNoKwLead = false;
            this.searchfilter.removeNoKwReporter = false;
            this.searchfilter.removeNoKwContent = false;
            this.searchfilter.removePageAd = false;
            this.searchfilter.removePartAd = false;
            this.searchfilter.includePageAd = false;
            this.searchfilter.includePartAd = false;
            this.searchfilter.removePapered = false;
            this.searchfilter.removeNoPhoto = false;
            this.searchfilter.removeNoVideo = false;
            this.searchfilter.removeNoGif = false;
            this.searchfilter.minCharNum = 0;
            this.searchfilter.maxCharNum = -1;
            this.searchfilter.papermedia = "";
            this.searchfilter.onlinemedia = "";
            this.searchfilter.mdOid = "";
            // These are new list instances, so anything holding a reference to the old lists keeps
            // their old contents.
            this.searchfilter.listCategoryMd = new List<string>();
            this.searchfilter.listCategorySec = new List<string>();
            this.searchfilter.listArticleKinds = new List<string>();

            // This is set false after the reset, so IsFilterSetted is re-read. It can still be
            // true if air media is set.
            this.IsSetFilter = false;
            // 검색되는거 바꿔야한다.
            if (this.bStartSearch)
            {
                this.SearchThreadStart();
            }
        }

        //서치 그룹이 서로 동일하면..
        bool EqualFilter(SearchGroup sg)
        {
            // Scalar fields are compared first, and string != is ordinal and treats two nulls as
            // equal.
            if (this.searchfilter.removeNoKwTitle != sg.searchfilter.removeNoKwTitle ||
                this.searchfilter.removeNoKwLead != sg.searchfilter.removeNoKwLead ||
                this.searchfilter.removeNoKwReporter != sg.searchfilter.removeNoKwReporter ||
                this.searchfilter.removeNoKwContent != sg.searchfilter.removeNoKwContent ||
                this.searchfilter.removePageAd != sg.searchfilter.removePageAd ||
                this.searchfilter.removePartAd != sg.searchfilter.removePartAd ||
                this.searchfilter.includePageAd != sg.searchfilter.includePageAd ||
                this.searchfilter.includePartAd != sg.searchfilter.includePartAd ||
                this.searchfilter.removePapered != sg.searchfilter.removePapered ||
                this.searchfilter.removeNoPhoto != sg.searchfilter.removeNoPhoto ||
                this.searchfilter.removeNoVideo != sg.searchfilter.removeNoVideo ||
                this.searchfilter.removeNoGif != sg.searchfilter.removeNoGif ||
                this.searchfilter.minCharNum != sg.searchfilter.minCharNum ||
                this.searchfilter.maxCharNum != sg.searchfilter.maxCharNum ||
                this.searchfilter.papermedia != sg.searchfilter.papermedia ||
                this.searchfilter.onlinemedia != sg.searchfilter.onlinemedia ||
                this.searchfilter.airmedia != sg.searchfilter.airmedia ||
                this.searchfilter.mdOid != sg.searchfilter.mdOid)
            {
                return false;
            }

            if (this.searchfilter.listCategoryMd.Count != sg.searchfilter.listCategoryMd.Count)
            {
                return false;
            }
            // Lists are compared by position, so ["x", "y"] and ["y", "x"] are unequal even though
            // they hold the same entries.
            for (int i = 0; i < this.searchfilter.listCategoryMd.Count; i++)
            {
                if (this.searchfilter.listCategoryMd[i] != sg.searchfilter.listCategoryMd[i])
                {
                    return false;
                }
            }

            if (this.searchfilter.listCategorySec.Count != sg.searchfilter.listCategorySec.Count)
            {
                return false;
            }
            for (int i = 0; i < this.searchfilter.listCategorySec.Count; i++)
            {
                if (this.searchfilter.listCategorySec[i] != sg.searchfilter.listCategorySec[i])
                {
                    return false;
                }
            }

            if (this.searchfilter.listArticleKinds.Count != sg.searchfilter.listArticleKinds.Count)
            {
                return false;
            }
            for (int i = 0; i < this.searchfilter.listArticleKinds.Count; i++)
            {
                if (this.searchfilter.listArticleKinds[i] != sg.searchfilter.listArticleKinds[i])
                {
                    return false;
                }
            }


            if (this.searchfilter.listSubKeyword.Count != sg.searchfilter.listSubKeyword.Count)
            {
                return false;
            }
            for (int i = 0; i < this.searchfilter.listSubKeyword.Count; i++)
            {
                // Only ids are compared, not text, IsEnabled or IsAnd. Toggling a sub-keyword with
                // ChangeStateSearchSubKeyword therefore leaves two otherwise equal filters equal.
                if (this.searchfilter.listSubKeyword[i].id != sg.searchfilter.listSubKeyword[i].id)
                {
                    return false;
                }
            }
            return true;
        }
    }

}
