/*
 * Reads each user's saved search settings and turns every accepted keyword entry and reporter
 * entry into a SearchGroup, then awaits those searches one after another. On the way, each entry's
 * date range is adjusted by two media rules: an evening-paper rule that moves the begin date
 * earlier, and a rule that moves both dates to tomorrow when every paper code of the entry has
 * "01" at positions 2–3. The same partial class also unpacks the user's default archive into a
 * temp folder, copies its article images and opens its scrap data file. It also validates the hour
 * and minute boxes, using the shared beginHourStr, endHourStr, beginMinStr and endMinStr fields,
 * and switches view modes from the toolbar buttons. The user id in ui.strID selects both the
 * settings store and the archive file name, so it must be set before either method runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Editors;
using Ionic.Zip;

namespace TelriTix
{
    public partial class MainWindow : INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Builds and runs one search group per accepted keyword and per accepted reporter entry.
        /// Empty begin or end dates mean an automatic run whose range comes from the saved
        /// settings; otherwise both date strings are used as given, the type becomes a manual
        /// search and the evening-paper rule is off.
        /// </summary>
        public async void AutoSearchRightNow(string _strBeginDate = "", string _strEndDate = "")
        {
            // One settings store per user id holds both the AutoSearch section (keywords) and the
            // AutoSearchReporter section (reporters), and every value below is read from it.
            INI AutoSearchData = new INI("SearchInfo", this.ui.strID);

            // These labels are passed to GetSearchGroup as the search type; a manual date range
            // replaces both with the manual-search label further down.
            string Type = "관심 키워드";
            string ReporterType = "관심 기자";

            // Grouping is off unless the setting is present and true; when off, every entry's
            // group is forced to -1 and the keyword list is not sorted.
            bool GroupEnable = AutoSearchData.GetBoolean("AutoSearch", "GroupEnable", false);
            string GroupString = AutoSearchData.GetString("AutoSearch", "Group");
            // The group list must be loaded before the entry loop, because GetGroupCount there
            // decides which saved group numbers are kept; with no saved Group text, ASGroup keeps
            // whatever list it already holds.
            if (GroupString != null && GroupString != "")
                this.ASGroup.GetGroupList(GroupString);

            // The reporter side has its own grouping flag and group list, so keyword and reporter
            // groups never mix.
            bool GroupEnable_Reporter = AutoSearchData.GetBoolean("AutoSearchReporter", "GroupEnable", false);
            string GroupString_Reporter = AutoSearchData.GetString("AutoSearchReporter", "Group");
            if (GroupString_Reporter != null && GroupString_Reporter != "")
                this.ASGroup_Reporter.GetGroupList(GroupString_Reporter);

            string BeginDateString = _strBeginDate;
            string EndDateString = _strEndDate;
            // Only the exact texts "0", "1" and "2" are recognised; anything else, including a
            // missing value, leaves the type at 0.
            string SearchDuration = AutoSearchData.GetString("AutoSearch", "SearchDuration");
            bool TodayOnlineSearchDateExtend = AutoSearchData.GetBoolean("AutoSearch", "TodayOnlineSearchDateExtend", false);
            // The extension defaults to one day when the key is missing; the saved count is
            // otherwise used as given.
            int TodayOnlineSearchDateExtendDay = AutoSearchData.GetInteger("AutoSearch", "TodayOnlineSearchDateExtendDay", 1);
            bool UseSukganBeforeDate = AutoSearchData.GetBoolean("AutoSearch", "SukganBeforeDate", false);
            bool GapanDateChange = AutoSearchData.GetBoolean("AutoSearch", "GapanDateChange", false);

            DateTime dt = default(DateTime);
            DateTime dtt = default(DateTime);
            DateTime TODAY = default(DateTime);

            // The date is read once, so every range built below in this run shares the same today.
            TODAY = DateTime.Today;

            // Used only by the rule that moves a key to tomorrow; it is formatted once into
            // Tomorrow below.
            DateTime TOMMOROW = DateTime.Today + new TimeSpan(1, 0, 0, 0);
            TimeSpan tSpanTodayOnlineSearchDateExtendDay = new TimeSpan(TodayOnlineSearchDateExtendDay, 0, 0, 0);
            // One extra day that the evening-paper rule subtracts on top of the normal range.
            TimeSpan tSpanOneDay = new TimeSpan(1, 0, 0, 0);
            // Despite the name this is two days: with today included, today minus two days gives a
            // three-day range, e.g. 20240110 back to 20240108.
            TimeSpan tSpanThreeDay = new TimeSpan(2, 0, 0, 0);
            // Three days back from a Monday lands on the previous Friday, used for the
            // evening-paper rule on same-day searches.
            TimeSpan tSpanOneMonday = new TimeSpan(3, 0, 0, 0);
            // Six days plus today makes a seven-day range, e.g. Wednesday back to the previous
            // Thursday.
            TimeSpan tSpanOneWeek = new TimeSpan(6, 0, 0, 0);
            // yyyyMMdd
            string Tomorrow = TOMMOROW.ToString("yyyyMMdd");

            string strTodayOnlineSearchDateExtendBeginDate = string.Empty;

            // On manual runs this stays 0; the evening-paper branch is the only later reader, and
            // manual runs switch that rule off.
            int nSearchType = 0;
            int nReporterSearchType = 0;

            // An empty begin or end date, either one, means an automatic run; a SearchDuration
            // other than "0", "1" or "2" keeps type 0 and searches today only.
            if (BeginDateString == "" || EndDateString == "")
            {
                // Both strings are cleared even when only one of them was empty, so a half-given
                // range never survives into an automatic run.
                BeginDateString = string.Empty;
                EndDateString = string.Empty;
                strTodayOnlineSearchDateExtendBeginDate = "";
                if (SearchDuration == "0")
                {
                    nSearchType = 0;
                }
                else if (SearchDuration == "1")
                {
                    nSearchType = 1;
                }
                else if (SearchDuration == "2")
                {
                    nSearchType = 2;
                }

                switch (nSearchType)
                {
                    case 0:
                        // 검색기간 : 당일만
                        BeginDateString = TODAY.ToString("yyyyMMdd");
                        EndDateString = TODAY.ToString("yyyyMMdd");
                        break;
                    case 1:
                        // 검색기간 : 3일
                        dt = TODAY - tSpanThreeDay;

                        // For example, on 20240110 type 1 gives the range 20240108 to 20240110.
                        BeginDateString = dt.ToString("yyyyMMdd");
                        EndDateString = TODAY.ToString("yyyyMMdd");
                        break;
                    case 2:
                        // 검색기간 : 일주일
                        dt = TODAY - tSpanOneWeek;

                        // For example, on 20240110 type 2 gives the range 20240104 to 20240110.
                        BeginDateString = dt.ToString("yyyyMMdd");
                        EndDateString = TODAY.ToString("yyyyMMdd");
                        break;
                }

                // The extended begin date is computed only on automatic runs, so manual searches
                // always pass an empty string here.
                if (TodayOnlineSearchDateExtend)
                {
                    // For example, with three extension days on 20240110 this gives 20240110 minus
                    // 3, which is 20240107. The string is passed to GetSearchGroup beside the
                    // normal range, not in place of it.
                    dtt = TODAY - tSpanTodayOnlineSearchDateExtendDay;
                    strTodayOnlineSearchDateExtendBeginDate = dtt.ToString("yyyyMMdd");
                }
            }
            else
            {
                // A manual range is passed through as given, with no format check here, so the
                // caller must supply yyyyMMdd text for both dates.
                Type = "수동 검색";
                UseSukganBeforeDate = false;
            }

            // The reporter side starts from the same two arguments, so a manual range applies to
            // keywords and reporters alike.
            string ReporterBeginDateString = _strBeginDate;
            string ReporterEndDateString = _strEndDate;
            string ReporterSearchDuration = AutoSearchData.GetString("AutoSearchReporter", "SearchDuration");
            bool ReporterTodayOnlineSearchDateExtend = AutoSearchData.GetBoolean("AutoSearchReporter", "TodayOnlineSearchDateExtend", false);
            int ReporterTodayOnlineSearchDateExtendDay = AutoSearchData.GetInteger("AutoSearchReporter", "TodayOnlineSearchDateExtendDay", 1);
            bool ReporterUseSukganBeforeDate = AutoSearchData.GetBoolean("AutoSearchReporter", "SukganBeforeDate", false);
            bool ReporterGapanDateChange = AutoSearchData.GetBoolean("AutoSearchReporter", "GapanDateChange", false);

            DateTime dtReporter = default(DateTime);
            DateTime dttReporter = default(DateTime);
            DateTime TODAYReporter = default(DateTime);
            TODAYReporter = DateTime.Today;

            TimeSpan tSpanTodayOnlineSearchDateExtendDayReporter = new TimeSpan(ReporterTodayOnlineSearchDateExtendDay, 0, 0, 0);
            // yyyyMMdd
            string ReporterTomorrow = TOMMOROW.ToString("yyyyMMdd");

            string strTodayOnlineSearchDateExtendBeginDateReporter = string.Empty;

            // Same rules as the keyword side but read from the AutoSearchReporter section, so both
            // sides can use different periods.
            if (ReporterBeginDateString == "" || ReporterEndDateString == "")
            {
                ReporterBeginDateString = string.Empty;
                ReporterEndDateString = string.Empty;
                strTodayOnlineSearchDateExtendBeginDateReporter = "";
                // Same mapping as the keyword side; an unrecognised reporter duration also means
                // today only.
                if (ReporterSearchDuration == "0")
                {
                    nReporterSearchType = 0;
                }
                else if (ReporterSearchDuration == "1")
                {
                    nReporterSearchType = 1;
                }
                else if (ReporterSearchDuration == "2")
                {
                    nReporterSearchType = 2;
                }

                switch (nReporterSearchType)
                {
                    case 0:
                        // 검색기간 : 당일만
                        ReporterBeginDateString = TODAYReporter.ToString("yyyyMMdd");
                        ReporterEndDateString = TODAYReporter.ToString("yyyyMMdd");
                        break;
                    case 1:
                        // 검색기간 : 3일
                        dt = TODAYReporter - tSpanThreeDay;

                        ReporterBeginDateString = dt.ToString("yyyyMMdd");
                        ReporterEndDateString = TODAYReporter.ToString("yyyyMMdd");
                        break;
                    case 2:
                        // 검색기간 : 일주일
                        dtReporter = TODAYReporter - tSpanOneWeek;

                        ReporterBeginDateString = dtReporter.ToString("yyyyMMdd");
                        ReporterEndDateString = TODAYReporter.ToString("yyyyMMdd");
                        break;
                }

                // The reporter extension has its own flag and day count, so it can differ from the
                // keyword side's.
                if (ReporterTodayOnlineSearchDateExtend)
                {
                    dttReporter = TODAYReporter - tSpanTodayOnlineSearchDateExtendDayReporter;
                    strTodayOnlineSearchDateExtendBeginDateReporter = dttReporter.ToString("yyyyMMdd");
                }
            }
            else
            {
                ReporterType = "수동 검색";
                // As on the keyword side, a manual range switches off the evening-paper rule for
                // reporters.
                ReporterUseSukganBeforeDate = false;
            }

            List<AutoSearchKey> lstAutoSearchKey = new List<AutoSearchKey>();

            int searchCount = 0;
            string strKeyword = "";
            // SearchCount is the number of saved slots, counting accepted and rejected ones alike;
            // the loop below walks every slot.
            string strSearchCount = AutoSearchData.GetString("AutoSearch", "SearchCount");
            // A missing count means no keyword entries; a value that is not a number throws out of
            // this method before any search starts.
            if (strSearchCount != "")
                searchCount = Convert.ToInt32(strSearchCount);
            // Each setting of one slot is read under its base key with the slot index appended,
            // e.g. AutoSearch3, AutoExclude3 and AutoMedia3 for slot 3.
            for (int index = 0; index < searchCount; ++index)
            {
                // Only entries flagged as accepted are loaded, but ListIndex keeps the original
                // slot number, so indexes can have gaps.
                if (AutoSearchData.GetBoolean("AutoSearch", "AutoSearchAccept" + index.ToString(), false))
                {
                    strKeyword = AutoSearchData.GetString("AutoSearch", "AutoSearch" + index.ToString());

                    string strExKeyword = AutoSearchData.GetString("AutoSearch", "AutoExclude" + index.ToString());
                    string strOption = AutoSearchData.GetString("AutoSearch", "AutoAndOr" + index.ToString());
                    // Anything other than the exact text "AND", including an empty value, becomes
                    // OR.
                    if (strOption == "AND")
                    {
                        // The short codes "a" and "o" are what GetSearchGroup receives as the
                        // option value.
                        strOption = "a";
                    }
                    else
                    {
                        strOption = "o";
                    }
                    string strMedia = AutoSearchData.GetString("AutoSearch", "AutoMedia" + index.ToString());
                    string strMediaOnline = AutoSearchData.GetString("AutoSearch", "AutoMediaOnline" + index.ToString());
                    string strMediaAirNews = AutoSearchData.GetString("AutoSearch", "AutoMediaAirNews" + index.ToString());

                    // The three disable flags default to false, so every media kind stays
                    // searchable unless a slot turns one off.
                    bool mediaPaperDisable = AutoSearchData.GetBoolean("AutoSearch", "AutoMediaPaperDisable" + index.ToString(), false);
                    bool mediaOnlineDisable = AutoSearchData.GetBoolean("AutoSearch", "AutoMediaOnlineDisable" + index.ToString(), false);
                    bool mediaAirNewsDisable = AutoSearchData.GetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + index.ToString(), false);

                    // A second AND/OR option under its own key, mapped the same way: only the
                    // exact text "AND" becomes "a".
                    string strOptionRM = AutoSearchData.GetString("AutoSearch", "AutoAndOrRM" + index.ToString());
                    if (strOptionRM == "AND")
                    {
                        strOptionRM = "a";
                    }
                    else
                    {
                        strOptionRM = "o";
                    }

                    bool allSearchOnline = AutoSearchData.GetBoolean("AutoSearch", "AllSearchOnline" + index.ToString(), false);

                    // When keys are missing, title and contents default to searched and the
                    // reporter field defaults to not searched.
                    bool CheckFieldTitle = AutoSearchData.GetBoolean("AutoSearch", "CheckFieldTitle" + index.ToString(), true);
                    bool CheckFieldContents = AutoSearchData.GetBoolean("AutoSearch", "CheckFieldContents" + index.ToString(), true);
                    bool CheckFieldReporter = AutoSearchData.GetBoolean("AutoSearch", "CheckFieldReporter" + index.ToString(), false);

                    bool CheckFieldExceptTitleAd = AutoSearchData.GetBoolean("AutoSearch", "CheckFieldExceptTitleAd" + index.ToString(), false);
                    bool CheckFieldExceptPageAd = AutoSearchData.GetBoolean("AutoSearch", "CheckFieldExceptPageAd" + index.ToString(), false);
                    bool IsMorpMode = AutoSearchData.GetBoolean("AutoSearch", "IsMorpMode" + index.ToString(), false);
                    bool IsCustomQueryMode = AutoSearchData.GetBoolean("AutoSearch", "IsCustomQueryMode" + index.ToString(), false);
                    string CustomQuery = AutoSearchData.GetString("AutoSearch", "CustomQuery" + index.ToString());

                    // A group number at or past the group count, or any group when grouping is
                    // off, falls back to -1 (no group).
                    int groupID = AutoSearchData.GetInteger("AutoSearch", "AutoGroup" + index.ToString(), -1);
                    // Only the upper bound is checked. For example, with 3 groups a saved 3
                    // becomes -1 and a saved 2 is kept; with grouping off, any value becomes -1.
                    if (this.ASGroup.GetGroupCount() <= groupID || !GroupEnable)
                        groupID = -1;

                    try
                    {
                        // Each key is given the keyword group list, and Checked is always true
                        // here because only accepted slots reach this point.
                        lstAutoSearchKey.Add(new AutoSearchKey(this.ASGroup)
                        {
                            bAllSearchOnline = allSearchOnline,
                            Keyword = strKeyword,
                            ExKeyword = strExKeyword,
                            Option = strOption,
                            OptionRM = strOptionRM,
                            Media = strMedia,
                            MediaOnline = strMediaOnline,
                            MediaAirNews = strMediaAirNews,
                            Checked = true,
                            GroupID = groupID,
                            ListIndex = index,
                            PaperDisable = mediaPaperDisable,
                            OnlineDisable = mediaOnlineDisable,
                            AirNewsDisable = mediaAirNewsDisable,
                            CheckFieldTitle = CheckFieldTitle,
                            CheckFieldContents = CheckFieldContents,
                            CheckFieldReporter = CheckFieldReporter,
                            CheckFieldExceptTitleAd = CheckFieldExceptTitleAd,
                            CheckFieldExceptPageAd = CheckFieldExceptPageAd,
                            IsMorpMode = IsMorpMode,
                            IsCustomQueryMode = IsCustomQueryMode,
                            CustomQuery = CustomQuery
                        });
                    }
                    catch (Exception exception)
                    {
                        // A key that fails to build is logged and left out; the other slots still
                        // load.
                        Trace.WriteLine(exception.Message);
                    }
                }
            }

            List<AutoSearchKey> lstAutoSearchKeyReporter = new List<AutoSearchKey>();

            int ReportersearchCount = 0;
            string strReporterKeyword = "";
            // As on the keyword side, an empty count means no reporter entries, and text that
            // isn't a number throws before any search starts.
            string strReporterSearchCount = AutoSearchData.GetString("AutoSearchReporter", "SearchCount");
            if (strReporterSearchCount != "")
                ReportersearchCount = Convert.ToInt32(strReporterSearchCount);

            for (int index = 0; index < ReportersearchCount; ++index)
            {
                if (AutoSearchData.GetBoolean("AutoSearchReporter", "AutoSearchAccept" + index.ToString(), false))
                {
                    // The reporter name is stored under AutoSearchReporter plus the slot index,
                    // and it becomes the key's Keyword.
                    strReporterKeyword = AutoSearchData.GetString("AutoSearchReporter", "AutoSearchReporter" + index.ToString());
                    // Reporter searches always use AND and search the reporter field only, with no
                    // exclusions or custom query.
                    string strReporterOption = "a";

                    string strReporterMedia = AutoSearchData.GetString("AutoSearchReporter", "AutoMedia" + index.ToString());
                    string strReporterMediaOnline = AutoSearchData.GetString("AutoSearchReporter", "AutoMediaOnline" + index.ToString());
                    string strReporterMediaAirNews = AutoSearchData.GetString("AutoSearchReporter", "AutoMediaAirNews" + index.ToString());

                    bool ReportermediaPaperDisable = AutoSearchData.GetBoolean("AutoSearchReporter", "AutoMediaPaperDisable" + index.ToString(), false);
                    bool ReportermediaOnlineDisable = AutoSearchData.GetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + index.ToString(), false);
                    bool ReportermediaAirNewsDisable = AutoSearchData.GetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + index.ToString(), false);

                    bool ReporterallSearchOnline = AutoSearchData.GetBoolean("AutoSearchReporter", "AllSearchOnline" + index.ToString(), false);

                    int groupID = AutoSearchData.GetInteger("AutoSearchReporter", "AutoGroup" + index.ToString(), -1);
                    // Checked against the reporter group list and the reporter grouping flag, not
                    // the keyword ones.
                    if (this.ASGroup_Reporter.GetGroupCount() <= groupID || !GroupEnable_Reporter)
                        groupID = -1;

                    try
                    {
                        // Fixed values here make every reporter key a reporter-field search with
                        // empty exclusion, RM option and custom query, whatever the keyword
                        // settings hold.
                        lstAutoSearchKeyReporter.Add(new AutoSearchKey(this.ASGroup_Reporter)
                        {
                            Keyword = strReporterKeyword,
                            ExKeyword = "",
                            Option = strReporterOption,
                            OptionRM = "",
                            Media = strReporterMedia,
                            MediaOnline = strReporterMediaOnline,
                            MediaAirNews = strReporterMediaAirNews,
                            Checked = true,
                            GroupID = groupID,
                            ListIndex = index,
                            PaperDisable = ReportermediaPaperDisable,
                            OnlineDisable = ReportermediaOnlineDisable,
                            AirNewsDisable = ReportermediaAirNewsDisable,
                            bAllSearchOnline = ReporterallSearchOnline,
                            CheckFieldTitle = false,
                            CheckFieldContents = false,
                            CheckFieldReporter = true,
                            CheckFieldExceptTitleAd = false,
                            CheckFieldExceptPageAd = false,
                            IsMorpMode = false,
                            IsCustomQueryMode = false,
                            CustomQuery = ""
                        });
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.Message);
                    }
                }
            }

            // Sorting by group happens only with grouping on; otherwise searches run in the saved
            // order.
            if (GroupEnable)
            {
                // List.Sort is not stable, so keys the comparer treats as equal may not keep their
                // saved order.
                lstAutoSearchKey.Sort(new AutoSearchKeyGroupComparer());
            }
            if (GroupEnable_Reporter)
            {
                lstAutoSearchKeyReporter.Sort(new AutoSearchKeyGroupComparer());
            }

            // Keyword groups are added before reporter groups, so keyword searches always run
            // first.
            List<SearchGroup> lstSearch = new List<SearchGroup>();
            foreach (AutoSearchKey key in lstAutoSearchKey)
            {
                // The group name is read outside the try block, so an exception from GroupName is
                // not caught by this loop's handler.
                string tGroupName = key.GroupName;
                try
                {
                    // Per-key copies, so the date rules below change only this key's range and
                    // never the shared strings.
                    String realBeginDateString = BeginDateString;
                    String realEndDateString = EndDateString;
                    Boolean isExceptionMedia = false;
                    // Evening-paper rule: it applies only when every paper code in the key maps to
                    // a kind containing 석간. An unknown code throws on lookup and turns the rule
                    // off for this key.
                    if (UseSukganBeforeDate == true)
                    {
                        //석간예외처리
                        var exceptionMediaCodes = key.Media.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        // This starts as true, so a key whose Media holds no codes after splitting
                        // (empty text or only underscores) counts as all evening papers and gets
                        // the earlier begin date.
                        var isJustEx = true;
                        foreach (String mediaCode in exceptionMediaCodes)
                        {
                            try
                            {
                                // Two lookups are needed: the code gives the media name, and the
                                // name gives the kind text. A code missing from either dictionary
                                // throws KeyNotFoundException, which lands in the catch.
                                var mediaName = this.mediaData.dicCodeMediaName[mediaCode];
                                if (this.mediaData.dicMediaNameKind[mediaName].IndexOf("석간") == -1)
                                {
                                    isJustEx = false;
                                    break;
                                }
                            }
                            catch (Exception exception)
                            {
                                Trace.WriteLine(exception.Message);
                                isJustEx = false;
                                break;
                            }
                        }
                        if (isJustEx == true)
                        {
                            isExceptionMedia = true;
                        }
                    }
                    if (isExceptionMedia == true)
                    {
                        DateTime ddReal = DateTime.Today;
                        // Same-day search of evening papers starts the day before, or Friday when
                        // today is Monday; three-day and one-week ranges start one day earlier,
                        // e.g. 20240110 with type 1 gives 20240107.
                        if (nSearchType == 0)
                        {
                            // For example, on Monday 20240108 the begin date is Friday 20240105;
                            // on Tuesday 20240109 it is 20240108.
                            if (TODAY.DayOfWeek == DayOfWeek.Monday)
                            {
                                ddReal = TODAY - tSpanOneMonday;
                            }
                            else
                            {
                                ddReal = TODAY - tSpanOneDay;
                            }
                        }
                        else if (nSearchType == 1)
                        {
                            // For example, on 20240110 this is 20240110 minus 2 minus 1 days,
                            // which is 20240107.
                            ddReal = TODAY - tSpanThreeDay - tSpanOneDay;
                        }
                        else if (nSearchType == 2)
                        {
                            // For example, on 20240110 this is 20240110 minus 6 minus 1 days,
                            // which is 20240103.
                            ddReal = TODAY - tSpanOneWeek - tSpanOneDay;
                        }

                        // Only the begin date moves; the end date stays today, or the manual end
                        // date.
                        realBeginDateString = ddReal.ToString("yyyyMMdd");
                    }

                    Boolean isExceptionDateMedia = false;
                    // Applies only when every paper code has "01" at positions 2–3; a code shorter
                    // than four characters throws and turns the rule off for this key.
                    if (GapanDateChange == true)
                    {
                        var exceptionMediaCodes = key.Media.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        // As with the evening-paper check, an empty media list leaves this true,
                        // so the tomorrow rule then applies.
                        var isJustEx = true;
                        foreach (String mediaCode in exceptionMediaCodes)
                        {
                            try
                            {
                                // For example, a code "AB01CD" yields "01" and keeps the rule on,
                                // while "AB02CD" turns it off.
                                var mediaKindCode = mediaCode.Substring(2, 2);
                                if (mediaKindCode != "01")
                                {
                                    isJustEx = false;
                                    break;
                                }
                            }
                            catch (Exception exception)
                            {
                                Trace.WriteLine(exception.Message);
                                isJustEx = false;
                                break;
                            }
                        }
                        if (isJustEx == true)
                        {
                            isExceptionDateMedia = true;
                        }
                    }
                    // This sets only this key's end date to tomorrow; later keys keep the shared
                    // EndDateString.
                    if (isExceptionDateMedia == true)
                    {
                        // This check runs after the evening-paper step, so when both rules apply,
                        // tomorrow overrides the earlier begin date.
                        realBeginDateString = Tomorrow;
                        realEndDateString = Tomorrow;
                    }

                    // With "all online" set, the key's own online list is replaced by every online
                    // media code.
                    SearchGroup SGroup = GetSearchGroup(this.searchData, this, this.si, key, Type, key.Option, key.OptionRM, realBeginDateString, realEndDateString, key.Media, key.bAllSearchOnline == true ? this.mediaData.GetAllOnlineMediaCodeString() : key.MediaOnline, key.MediaAirNews, key.Keyword, key.ExKeyword, key.CheckFieldTitle, key.CheckFieldContents, key.CheckFieldReporter, key.CheckFieldExceptTitleAd, key.CheckFieldExceptPageAd, strTodayOnlineSearchDateExtendBeginDate, tGroupName, key.PaperDisable, key.OnlineDisable, key.AirNewsDisable, key.IsMorpMode, key.IsCustomQueryMode, key.CustomQuery);
                    // A null group is skipped; an exception for one key is logged and the
                    // remaining keys still run.
                    if (SGroup != null)
                        lstSearch.Add(SGroup);
                }
                catch (Exception exception)
                {
                    // The failing key adds no group, and the loop goes on with the next key.
                    Trace.WriteLine(exception.Message);
                }
            }

            // This loop mirrors the keyword loop, but it uses the reporter ranges, reporter rule
            // flags and the reporter search type.
            foreach (AutoSearchKey key in lstAutoSearchKeyReporter)
            {
                string tGroupName = key.GroupName;
                try
                {
                    String realBeginDateString = ReporterBeginDateString;
                    String realEndDateString = ReporterEndDateString;
                    Boolean isExceptionMedia = false;
                    // This is switched off on a manual run, as on the keyword side.
                    if (ReporterUseSukganBeforeDate == true)
                    {
                        //석간예외처리
                        var exceptionMediaCodes = key.Media.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        var isJustEx = true;
                        foreach (String mediaCode in exceptionMediaCodes)
                        {
                            try
                            {
                                var mediaName = this.mediaData.dicCodeMediaName[mediaCode];
                                if (this.mediaData.dicMediaNameKind[mediaName].IndexOf("석간") == -1)
                                {
                                    isJustEx = false;
                                    break;
                                }
                            }
                            catch (Exception exception)
                            {
                                Trace.WriteLine(exception.Message);
                                isJustEx = false;
                                break;
                            }
                        }
                        if (isJustEx == true)
                        {
                            isExceptionMedia = true;
                        }
                    }
                    if (isExceptionMedia == true)
                    {
                        DateTime ddReal = DateTime.Today;
                        // Reads the reporter search type, so the reporter period decides how far
                        // back the evening-paper date moves.
                        if (nReporterSearchType == 0)
                        {
                            if (TODAYReporter.DayOfWeek == DayOfWeek.Monday)
                            {
                                ddReal = TODAYReporter - tSpanOneMonday;
                            }
                            else
                            {
                                ddReal = TODAYReporter - tSpanOneDay;
                            }
                        }
                        else if (nReporterSearchType == 1)
                        {
                            ddReal = TODAYReporter - tSpanThreeDay - tSpanOneDay;
                        }
                        else if (nReporterSearchType == 2)
                        {
                            ddReal = TODAYReporter - tSpanOneWeek - tSpanOneDay;
                        }

                        // Only the reporter begin date changes here; the reporter end date is
                        // kept.
                        realBeginDateString = ddReal.ToString("yyyyMMdd");
                    }

                    Boolean isExceptionDateMedia = false;
                    if (ReporterGapanDateChange == true)
                    {
                        var exceptionMediaCodes = key.Media.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        var isJustEx = true;
                        foreach (String mediaCode in exceptionMediaCodes)
                        {
                            try
                            {
                                var mediaKindCode = mediaCode.Substring(2, 2);
                                if (mediaKindCode != "01")
                                {
                                    isJustEx = false;
                                    break;
                                }
                            }
                            catch (Exception exception)
                            {
                                Trace.WriteLine(exception.Message);
                                isJustEx = false;
                                break;
                            }
                        }
                        if (isJustEx == true)
                        {
                            isExceptionDateMedia = true;
                        }
                    }
                    // Sets only this reporter key's end date to tomorrow; later reporter keys keep
                    // the shared reporter end date.
                    if (isExceptionDateMedia == true)
                    {
                        // Applied after the evening-paper step, so tomorrow takes precedence when
                        // both rules match.
                        realBeginDateString = ReporterTomorrow;
                        realEndDateString = ReporterTomorrow;
                    }

                    SearchGroup SGroup = GetSearchGroup(this.searchData, this, this.si, key, ReporterType, key.Option, key.OptionRM, realBeginDateString, realEndDateString, key.Media, key.bAllSearchOnline == true ? this.mediaData.GetAllOnlineMediaCodeString() : key.MediaOnline, key.MediaAirNews, key.Keyword, key.ExKeyword, key.CheckFieldTitle,  key.CheckFieldContents, key.CheckFieldReporter, key.CheckFieldExceptTitleAd, key.CheckFieldExceptPageAd, strTodayOnlineSearchDateExtendBeginDateReporter, tGroupName, key.PaperDisable, key.OnlineDisable, key.AirNewsDisable, key.IsMorpMode, key.IsCustomQueryMode, key.CustomQuery);
                    // For these keys, the option passed through is always "a" and the RM option is
                    // always empty, because of how the reporter keys were built.
                    if (SGroup != null)
                        lstSearch.Add(SGroup);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                }
            }

            // Groups run one after another; each search is awaited before the next starts.
            foreach (SearchGroup sGroup in lstSearch)
            {
                // Because the method is async void, callers cannot await the whole run. Control
                // returns to them at the first await that does not finish at once, and an
                // exception from SearchThreadStart is not caught in this method.
                await sGroup.SearchThreadStart();
            }
        }

        /// <summary>
        /// Loads Default_&lt;user id&gt;.5mz from the application data folder if it exists; a
        /// missing file is not an error and returns before any temp folder is made.
        /// </summary>
        private void LoadDefault5mzFile()
        {
            try
            {
                // For example, a user id of u1 gives Default_u1.5mz.
                String fileName = "Default_" + this.ui.strID + ".5mz";
                // Random GUID folder per load, so extracted files never collide with an earlier
                // load; the delete just below only runs if a folder with that name already exists.
                String path = this.li.strApplicationDataPath + Path.DirectorySeparatorChar + fileName;
                // This early return happens before the loading-bar close message is sent; only the
                // later paths send it.
                if (File.Exists(path) == false)
                {
                    return;
                }

                // Files are extracted to a folder named by MakeGUID under the temp path, and
                // nothing in this method deletes it afterwards.
                String path_5mf = this.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                String scrapArticleDir = path_5mf + Path.DirectorySeparatorChar + "ScrapArticle";
                if (Directory.Exists(path_5mf) == true)
                    Directory.Delete(path_5mf, true);

                // The folder must exist before extraction, because every entry is written beneath
                // it.
                Directory.CreateDirectory(path_5mf);

                //압축해제
                using (ZipFile zipFile = ZipFile.Read(path))
                {
                    // Entries keep their relative paths, so the archive's ScrapArticle folder ends
                    // up under path_5mf.
                    foreach (ZipEntry entry in zipFile)
                    {
                        // Every entry is extracted with the same password and overwrites silently;
                        // an entry that fails to extract throws and sends the whole load to the
                        // catch below.
                        entry.ExtractWithPassword(path_5mf, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }

                // The archive must contain ScrapData.5mf at its root; without it the method
                // returns quietly after extraction, leaving the temp folder in place.
                String file5mf = path_5mf + Path.DirectorySeparatorChar + "ScrapData.5mf";
                // This return also skips the loading-bar close message and the update check.
                if (File.Exists(file5mf) == false)
                {
                    return;
                }

                //이미지파일 복사(이미 있는 파일은 건너뜀)
                if (Directory.Exists(scrapArticleDir) == true)
                {
                    // Images are copied only when no file of the same name exists in the scrap
                    // article folder, so an existing image always wins over the archived one.
                    String[] scrapArticleFiles = Directory.GetFiles(scrapArticleDir);

                    // Only files directly in ScrapArticle are copied; subfolders are ignored.
                    foreach (String file in scrapArticleFiles)
                    {
                        String filename = Path.GetFileName(file);
                        String targetfilename = this.li.strScrapArticlePath + Path.DirectorySeparatorChar + filename;

                        if (File.Exists(targetfilename) == false)
                        {
                            // Overwrite is false and the existence check runs just before, so an
                            // image already in the scrap article folder is never replaced.
                            File.Copy(file, targetfilename, false);
                        }
                    }
                }

                //파일 오픈
                XmlOpenTo5mf(file5mf, false, false, true);

                //loadding bar close
                Util.SendMessage(this.send_param, Constants.WM_USER, System.IntPtr.Zero, System.IntPtr.Zero);

                //기사상태정보 갱신(합본/단독/편집(예정))
                if (this.setting.EnablePaperArticleUpdateCheck == true)
                {
                    // An empty result means there is nothing to report; any other text is shown to
                    // the user as a warning.
                    String updateStatus = this.scrapData.CheckPaperArticleUpdated();
                    if (updateStatus != "")
                        CustomMessageBox.Show(updateStatus, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            catch (Exception exception)
            {
                //loadding bar close
                Util.SendMessage(this.send_param, Constants.WM_USER, System.IntPtr.Zero, System.IntPtr.Zero);
                // The loading bar is closed on failure as well, so any exception from extraction,
                // copying, opening or the update check still ends the bar before logging.
                Trace.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Checks an hour box: blank becomes 0, anything outside 0–23 clears the box, and the
        /// stored value is two digits, e.g. 7 becomes "07".
        /// </summary>
        public void checkHour(ComboBoxEdit input)
        {
            // When Check_number fails, the box and the stored hour strings are left as they are.
            if (Check_number(input))
            {
                int hour;

                // Blank text or a single space counts as hour 0, and the box is rewritten to show
                // "0".
                if (input.Text == "" || input.Text == " ")
                {
                    hour = 0;
                    input.Text = "0";
                }
                else
                {
                    // int.Parse throws a FormatException on text it cannot read.
                    hour = int.Parse(input.Text);
                }

                // Clearing the box does not reset the stored hour string, so the last valid value
                // stays in beginHourStr or endHourStr.
                if (hour < 0 || hour > 23)
                {
                    input.Text = "";
                    return;
                }

                if (hour < 10)
                {
                    // Any box not named beginHour updates the end hour.
                    if (input.Name == "beginHour")
                        this.beginHourStr = "0" + hour.ToString();
                    else
                        this.endHourStr = "0" + hour.ToString();
                }
                else
                {
                    if (input.Name == "beginHour")
                        this.beginHourStr = hour.ToString();
                    else
                        this.endHourStr = hour.ToString();
                }

                // On a single-day range a start hour later than the end swaps the hours, and the
                // minutes swap with them so each time stays whole.
                if (deStart.Text == deEnd.Text)
                {
                    // This compares the stored strings, not the box texts, so both hours must have
                    // been set through this method at least once.
                    int start = int.Parse(this.beginHourStr);
                    int end = int.Parse(this.endHourStr);

                    // For example, on one day, 15:20 to 09:40 becomes 09:40 to 15:20.
                    if (start > end)
                    {
                        string temp;

                        temp = this.beginHourStr;
                        this.beginHourStr = this.endHourStr;
                        beginHour.Text = this.endHourStr;

                        this.endHourStr = temp;
                        endHour.Text = temp;

                        // The minutes are taken from the box texts, not the stored strings, so the
                        // texts move exactly as typed.
                        string temp1 = this.beginMin.Text;
                        this.beginMinStr = this.endMin.Text;

                        this.beginMin.Text = this.endMin.Text;

                        this.endMinStr = temp1;
                        this.endMin.Text = temp1;
                    }
                }
            }
            else
                return;
        }

        /// <summary>
        /// Checks a minute box in 0–59 and stores two digits, e.g. 5 becomes "05"; on a single-day
        /// range with equal hours, a start minute after the end minute swaps them.
        /// </summary>
        public void checkMin(ComboBoxEdit input)
        {
            if (Check_number(input))
            {
                int minute;

                // As with hours, blank text or a single space becomes 0 and the box shows "0".
                if (input.Text == "" || input.Text == " ")
                {
                    minute = 0;
                    input.Text = "0";
                }
                else
                {
                    minute = int.Parse(input.Text);
                }

                // An out-of-range value clears the box and returns before the swap check, leaving
                // the stored minute unchanged.
                if (minute < 0 || minute > 59)
                {
                    input.Text = "";
                    return;
                }

                if (minute < 10)
                {
                    // Any box not named beginMin updates the end minute.
                    if (input.Name == "beginMin")
                        this.beginMinStr = "0" + minute.ToString();
                    else
                        this.endMinStr = "0" + minute.ToString();
                }
                else
                {
                    // Values of 10 and above keep the typed text as is rather than the parsed
                    // number.
                    if (input.Name == "beginMin")
                        this.beginMinStr = input.Text;
                    else
                        this.endMinStr = input.Text;
                }
            }

            // This check runs even when Check_number fails, and parses all four boxes; if any box
            // does not hold a number the swap is skipped.
            if (deStart.Text == deEnd.Text)
            {
                int start, end, startm, endm;
                // This reads the four box texts, not the stored strings, so a box cleared as out
                // of range stops the swap.
                if (!int.TryParse(this.beginHour.Text, out start) || !int.TryParse(this.endHour.Text, out end) || !int.TryParse(this.beginMin.Text, out startm) || !int.TryParse(this.endMin.Text, out endm))
                    return;

                if (start == end)
                {
                    // For example, on one day, 10:45 to 10:30 becomes 10:30 to 10:45; the hours
                    // are equal, so only the minutes move.
                    if (startm > endm)
                    {
                        string temp;
                        temp = this.beginMin.Text;
                        this.beginMinStr = this.endMin.Text;
                        this.beginMin.Text = this.endMin.Text;

                        this.endMinStr = temp;
                        this.endMin.Text = temp;
                    }
                }
            }
            else
                return;
        }

        /// <summary>
        /// Each toolbar button switches the main view through OpenScrapMasterMode with false as the
        /// second argument; only the search and press-release buttons add a step after it.
        /// </summary>
        private void newspaperButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.PaperViewMode, false);
        }

        private void newssearchButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.SearchMode, false);

            // Reopens the last search result article, if there is one, on entering search mode.
            if (LastSearchListArticle != null)
            {
                // The article is opened with the current nMode and the paper-show setting, so it
                // looks the same as when it was last viewed.
                this.articleViewGrid.OpenArticle(LastSearchListArticle, nMode, null, this.setting.bArticleViewPaperShowEnable);
            }
        }

        private void newseditButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.ScrapEditMode, false);
        }

        private void assessmentButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.AssementMode, false);
        }

        private void premiumButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.PremiumMode, false);
        }

        private void dnaiviewButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.AIAnalysisMode, false);
        }

        private void pressreleaseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenScrapMasterMode(ViewMode.PressReleaseMode, false);

            // Press releases are fetched only the first time the mode opens; later visits reuse
            // the loaded list.
            if (SearchPressRelease == null)
            {
                // If SearchPressRelease is still null after this call, the next click on the
                // button fetches again.
                SearchBodo();
            }
        }
    }
}
