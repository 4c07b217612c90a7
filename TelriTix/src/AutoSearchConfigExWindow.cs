/*
 * Loads, edits and saves two parallel sets of automatic-search entries: a keyword list and a
 * reporter-name list. Each set is a List<AutoSearchKey> with its own AutoSearchGroup, its own
 * ObservableCollection of group names and its own option controls. init reads everything from a
 * per-user INI, and most handlers write their change straight back to that file, so the INI is the
 * live store rather than something saved on confirm. After a list change, handlers rewrite the
 * indexed INI entries, renumber ListIndex with RefreshKeyIndex and rebind the list view with
 * refresh, because INI key suffixes, ListIndex and list position are all matched by position. Most
 * saved changes raise bEnalbeSearchinfoBackupiniflag, and the close paths then copy the INI into a
 * timestamped backup file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ionic.Zip;
using System.ComponentModel;

namespace TelriTix
{
    public partial class AutoSearchConfigExWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Builds only the visual tree. init is not called here, so ini stays null and both lists
        /// stay empty. The two-argument constructor below is the one that loads settings, and the
        /// handlers that use ini depend on that load.
        /// </summary>
        public AutoSearchConfigExWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backs the INotifyPropertyChanged contract. In this class only the AirNewsOn setter
        /// raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached. With
        /// no subscribers the null check makes the call do nothing.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// AirNewsOn is public and raises change notification so bindings can follow whether the
        /// broadcast media type is available.
        /// </summary>
        public bool _AirNewsOn = false;
        /// <summary>
        /// The setter raises a notification on every assignment, including one that keeps the same
        /// value. The load loops read this value to decide whether the broadcast count joins each
        /// entry's text.
        /// </summary>
        public bool AirNewsOn
        {
            get
            {
                return _AirNewsOn;
            }
            set
            {
                _AirNewsOn = value;
                OnPropertyChanged("AirNewsOn");
            }
        }

        /// <summary>
        /// A failure to apply the theme is only traced. The window still initialises with the
        /// default look.
        /// </summary>
        public AutoSearchConfigExWindow(MainWindow _window, Media _mediaData)
        {
			try{
		        // The theme object is created, its AssemblyName is set to the same assembly
		        // string, and then ThemeManager.SetTheme applies it to this window only.
		        DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
		        theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
		        DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
			}catch(Exception ex){Trace.WriteLine(ex.Message);}
            // InitializeComponent runs after the theme is set and before any field assignment,
            // because init reads and writes the named controls it creates.
            InitializeComponent();
            // window and mediaData must both be set before init, which reads window.ui,
            // window.MediaData and mediaData.
            window = _window;
            mediaData = _mediaData;
            // AirNewsOn is taken from window.MediaData, not from the _mediaData argument. It has
            // to be set before init, whose loops test it when building each entry's count text.
            AirNewsOn = window.MediaData.AirNewsEnable;
            // init opens the INI and fills both lists and all controls. Every handler afterwards
            // works on the state it leaves.
            init();
        }

        /// <summary>
        /// Loads both lists and all options from the per-user INI named from "SearchInfo" and the
        /// user ID. Reading can also write: defaults for missing groups, refreshed online media
        /// codes and converted legacy count text are all saved back.
        /// </summary>
        private void init()
        {
            // Each call to init creates a new INI object. The backup-load handler calls init
            // again, so after a restore all reads and writes go through the replacement object.
            ini = new INI("SearchInfo", window.ui.strID);
            // Cleared on each load. A true value after close can therefore only come from
            // AutoSearchRightNowWithManualSearchDate.
            bAutoSearchRightNowWithManualDate = false;
            // The three whole-search disable flags come from mediaData. They decide whether each
            // medium's count below is shown as a number or as "-".
            bPaperMediaSearchDisable = mediaData.bPaperMediaDisable;
            bOnlineMediaSearchDisable = mediaData.bOnlineMediaDisable;
            bAirNewsMediaSearchDisable = mediaData.bAirNewsMediaDisable;

            // For each medium, "-" takes the place of the count when that medium is disabled for
            // search. Otherwise the count is the number mediaData reports as selected.
            if (bPaperMediaSearchDisable)
            {
                strAutoMediaPaperCount = "-";
            }
            else
            {
                strAutoMediaPaperCount = mediaData.GetSeletedPaperCountOnSearch().ToString();
            }

            if (bOnlineMediaSearchDisable)
            {
                strAutoMediaOnlineCount = "-";
            }
            else
            {
                strAutoMediaOnlineCount = mediaData.GetSeletedOnlineMediaCountOnSearch().ToString();
            }

            if (bAirNewsMediaSearchDisable)
            {
                strAutoMediaAirNewsCount = "-";
            }
            else
            {
                strAutoMediaAirNewsCount = mediaData.GetSeletedAirNewsMediaCountOnSearch().ToString();
            }

            // The selected code strings for the whole search are kept in public fields. The loops
            // below declare locals with the same names, so these fields are not touched there.
            strAutoMedia = mediaData.GetSeletedPaperCodeOnSearch();
            strAutoMediaOnline = mediaData.GetSeletedOnlineMediaCodeOnSearch();
            strAutoMediaAirNews = mediaData.GetSeletedAirNewsMediaCodeOnSearch();

            // The summary lists paper and online counts and adds broadcast only when broadcast is
            // enabled. Example: counts 3, "-" and 2 with broadcast on give "신문 3 | 온라인 - | 방송 2",
            // and with broadcast off give "신문 3 | 온라인 -".
            if (!window.MediaData.AirNewsEnable)
            {
                strAutoMediaCount = "신문 " + strAutoMediaPaperCount + " | 온라인 " + strAutoMediaOnlineCount;
            }
            else
            {
                strAutoMediaCount = "신문 " + strAutoMediaPaperCount + " | 온라인 " + strAutoMediaOnlineCount + " | 방송 " + strAutoMediaAirNewsCount;
            }

            // GroupEnable decides whether the view is filtered per group, whether the bulk actions
            // are limited to the selected group and whether entries are sorted by group. The third
            // argument, false, is passed as the default.
            bEnableAutoSearchGroup = ini.GetBoolean("AutoSearch", "GroupEnable", false);
            checkBoxEnableGroup.IsChecked = bEnableAutoSearchGroup;
            var sGroup = ini.GetString("AutoSearch", "Group");
            // A null or empty group string leaves ASGroup with whatever list it already holds. The
            // check that follows fills in the default group.
            if (sGroup != null && sGroup != "")
            {
                // GetGroupList receives the stored string. Only afterwards is ASGroup.colGroup
                // checked for being empty.
                ASGroup.GetGroupList(sGroup);
            }
            if (ASGroup.colGroup.Count.Equals(0))
            {
                // The default group is stored with the trailing "◆" separator that
                // RefreshListAndFile also uses.
                ini.SetString("AutoSearch", "Group", "기본 그룹◆");
                sGroup = "기본 그룹◆";
                // The default string is both saved and passed to GetGroupList. The INI and the
                // in-memory group list therefore agree from the first load.
                ASGroup.GetGroupList(sGroup);
            }

            //기자
            bEnableAutoSearchGroup_Reporter = ini.GetBoolean("AutoSearchReporter", "GroupEnable", false);
            checkBoxEnableGroup_Reporter.IsChecked = bEnableAutoSearchGroup_Reporter;
            var sGroup_Reporter = ini.GetString("AutoSearchReporter", "Group");
            if (sGroup_Reporter != null && sGroup_Reporter != "")
            {
                ASGroup_Reporter.GetGroupList(sGroup_Reporter);
            }
            if (ASGroup_Reporter.colGroup.Count.Equals(0))
            {
                ini.SetString("AutoSearchReporter", "Group", "기본 그룹◆");
                sGroup_Reporter = "기본 그룹◆";
                ASGroup_Reporter.GetGroupList(sGroup_Reporter);
            }

            // SearchDuration "2" means one week, "1" means three days, and anything else,
            // including a missing key, falls back to today. Only the today option shows the Monday
            // suffix on the label, matching the Click handlers below.
            if (ini.GetString("AutoSearch", "SearchDuration") == "2")
            {
                bt_recent1week.IsChecked = true;
                chkSukganStartDateChangeEnable.Content = "석간매체만 선택한 키워드 이전 날짜 포함 검색";
            }
            else if (ini.GetString("AutoSearch", "SearchDuration") == "1")
            {
                bt_recent3.IsChecked = true;
                chkSukganStartDateChangeEnable.Content = "석간매체만 선택한 키워드 이전 날짜 포함 검색";
            }
            else
            {
                bt_today.IsChecked = true;
                chkSukganStartDateChangeEnable.Content = "석간매체만 선택한 키워드 이전 날짜 포함 검색 (월요일 : 최근 4일)";
            }

            // The extension checkbox is read with false as the default. Assigning IsChecked here
            // also raises the Checked or Unchecked handler, which sets the day selector's enabled
            // state.
            var bDateExtend = ini.GetBoolean("AutoSearch", "TodayOnlineSearchDateExtend", false);
            cbBiginDateExtend.IsChecked = bDateExtend;
            // The extension length is stored as days 1–7 and shown as combo index 0–6. For
            // example, a stored 3 selects "3일".
            var nDateExtendDay = ini.GetInteger("AutoSearch", "TodayOnlineSearchDateExtendDay", 1);
            // When the key is missing, the default 1 selects index 0, the first entry. IsInit is
            // still false at this point, so this assignment does not write back to the INI.
            cbBiginDateExtendDay.SelectedIndex = nDateExtendDay - 1;
            // The day selector is enabled only when the extension is on. This matches what the
            // Checked and Unchecked handlers do for later clicks.
            cbBiginDateExtendDay.IsEnabled = bDateExtend;


            // The two date-change flags are mirrored into fields and checkboxes. The Click
            // handlers later write them back under the same SukganBeforeDate and GapanDateChange
            // keys.
            bSukganStartDateChangeEnable = ini.GetBoolean("AutoSearch", "SukganBeforeDate", false);
            chkSukganStartDateChangeEnable.IsChecked = bSukganStartDateChangeEnable;

            bGapanDateChangeEnable = ini.GetBoolean("AutoSearch", "GapanDateChange", false);
            chkGapanDateChangeEnable.IsChecked = bGapanDateChangeEnable;

            // The reporter period uses the same coding as the keyword period: "2", "1", and
            // anything else for today. The labels are worded for reporter names instead of
            // keywords.
            if (ini.GetString("AutoSearchReporter", "SearchDuration") == "2")
            {
                bt_recent1week_Reporter.IsChecked = true;
                chkSukganStartDateChangeEnable_Reporter.Content = "석간매체만 선택한 기자명은 이전 날짜 포함 검색";
            }
            else if (ini.GetString("AutoSearchReporter", "SearchDuration") == "1")
            {
                bt_recent3_Reporter.IsChecked = true;
                chkSukganStartDateChangeEnable_Reporter.Content = "석간매체만 선택한 기자명은 이전 날짜 포함 검색";
            }
            else
            {
                bt_today_Reporter.IsChecked = true;
                chkSukganStartDateChangeEnable_Reporter.Content = "석간매체만 선택한 기자명은 이전 날짜 포함 검색 (월요일 : 최근 4일)";
            }

            // The reporter extension settings mirror the keyword ones and are read from the
            // AutoSearchReporter section with the same defaults.
            var bDateExtend_Reporter = ini.GetBoolean("AutoSearchReporter", "TodayOnlineSearchDateExtend", false);
            cbBiginDateExtend_Reporter.IsChecked = bDateExtend_Reporter;
            var nDateExtendDay_Reporter = ini.GetInteger("AutoSearchReporter", "TodayOnlineSearchDateExtendDay", 1);
            cbBiginDateExtendDay_Reporter.SelectedIndex = nDateExtendDay_Reporter - 1;
            cbBiginDateExtendDay_Reporter.IsEnabled = bDateExtend_Reporter;

            // The reporter date-change flags are read from their own section. Changing one list's
            // flags never changes the other's.
            bSukganStartDateChangeEnable_Reporter = ini.GetBoolean("AutoSearchReporter", "SukganBeforeDate", false);
            chkSukganStartDateChangeEnable_Reporter.IsChecked = bSukganStartDateChangeEnable_Reporter;

            bGapanDateChangeEnable_Reporter = ini.GetBoolean("AutoSearchReporter", "GapanDateChange", false);
            chkGapanDateChangeEnable_Reporter.IsChecked = bGapanDateChangeEnable_Reporter;

            // ---------------------------------------------------
            //
            //	Search
            //
            // ---------------------------------------------------
            nSearchCount = ini.GetInteger("AutoSearch", "SearchCount", 0);
            // Each keyword is stored under keys suffixed with its position, such as AutoSearch0
            // and AutoExclude0. SearchCount sets how many positions are read.
            for (int i = 0; i < nSearchCount; ++i)
            {
                // Every per-entry value is looked up by a key name plus i. The i-th set of keys
                // therefore becomes the i-th list entry, and ListIndex starts out equal to i.
                string sText = ini.GetString("AutoSearch", "AutoSearch" + i.ToString());
                string sExclude = ini.GetString("AutoSearch", "AutoExclude" + i.ToString());
                string sAndOr = ini.GetString("AutoSearch", "AutoAndOr" + i.ToString());

                // AutoAndOrRM is a second option string kept beside AutoAndOr.
                // RefreshAutoSearchKeyList writes it back under the same index.
                string sAndOrRM = ini.GetString("AutoSearch", "AutoAndOrRM" + i.ToString());

                // These locals hide the strAutoMedia field of the same name. The field set above
                // keeps the whole-search codes while each entry gets its own codes.
                string strAutoMedia = ini.GetString("AutoSearch", "AutoMedia" + i.ToString());
                string strOnlineMedia = ini.GetString("AutoSearch", "AutoMediaOnline" + i.ToString());
                string strAirNewsMedia = ini.GetString("AutoSearch", "AutoMediaAirNews" + i.ToString());

                bool bPaperDisable = ini.GetBoolean("AutoSearch", "AutoMediaPaperDisable" + i.ToString(), false);
                // Online and broadcast default to disabled when their flags are missing, while
                // paper defaults to enabled.
                bool bOnlineDisable = ini.GetBoolean("AutoSearch", "AutoMediaOnlineDisable" + i.ToString(), true);
                bool bAirNewsDisable = ini.GetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + i.ToString(), true);

                // When a key is missing, title and contents search default to on, and the reporter
                // field, both ad exclusions, morph mode and custom query mode default to off.
                bool bCheckFieldTitle = ini.GetBoolean("AutoSearch", "CheckFieldTitle" + i.ToString(), true);
                bool bCheckFieldContents = ini.GetBoolean("AutoSearch", "CheckFieldContents" + i.ToString(), true);
                bool bCheckFieldReporter = ini.GetBoolean("AutoSearch", "CheckFieldReporter" + i.ToString(), false);
                bool bCheckFieldExceptTitleAd = ini.GetBoolean("AutoSearch", "CheckFieldExceptTitleAd" + i.ToString(), false);
                bool bCheckFieldExceptPageAd = ini.GetBoolean("AutoSearch", "CheckFieldExceptPageAd" + i.ToString(), false);
                bool bIsMorpMode = ini.GetBoolean("AutoSearch", "IsMorpMode" + i.ToString(), false);
                bool bIsCustomQueryMode = ini.GetBoolean("AutoSearch", "IsCustomQueryMode" + i.ToString(), false);

                string sCustomQuery = ini.GetString("AutoSearch", "CustomQuery" + i.ToString());
                // A missing custom query becomes an empty string, so on this load path CustomQuery
                // is never null.
                if (sCustomQuery == null)
                {
                    sCustomQuery = "";
                }

                bool bAllSearchOnline = ini.GetBoolean("AutoSearch", "AllSearchOnline" + i.ToString(), false);
                // For entries marked "all online", the stored online codes are replaced with the
                // full current list from mediaData and written back. Media added since the last
                // save are then included.
                if (bAllSearchOnline)
                {
                    strOnlineMedia = mediaData.GetAllOnlineMediaCodeString();
                    ini.SetString("AutoSearch", "AutoMediaOnline" + i.ToString(), strOnlineMedia);
                }

                // Each per-medium count starts as "0". It is replaced by "-" when that medium is
                // disabled, or by the number of codes otherwise.
                string sAutoMediaCount = "0";
                if (bPaperDisable)
                {
                    sAutoMediaCount = "-";
                }
                else
                {
                    // Counts underscore-separated codes, ignoring empty pieces. For example,
                    // "A_B_" counts as 2 and "" counts as 0.
                    int iCnt = strAutoMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaCount = iCnt.ToString();
                }

                string sAutoMediaOnlineCount = "0";
                if (bOnlineDisable)
                {
                    sAutoMediaOnlineCount = "-";
                }
                else
                {
                    // When the online disable key is missing, its default of true skips this Split
                    // and shows "-". The same holds for broadcast below.
                    int iCnt = strOnlineMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaOnlineCount = iCnt.ToString();
                }

                string sAutoMediaAirNewsCount = "0";
                if (bAirNewsDisable)
                {
                    sAutoMediaAirNewsCount = "-";
                }
                else
                {
                    int iCnt = strAirNewsMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaAirNewsCount = iCnt.ToString();
                }

                // countAll uses the same layout as the whole-search summary. Here it only feeds
                // the older-format test and the AutoMediaCount write below; it is not stored on
                // the entry.
                string countAll = "신문 " + sAutoMediaCount + " | 온라인 " + sAutoMediaOnlineCount;
                if (AirNewsOn)
                {
                    countAll += " | 방송 " + sAutoMediaAirNewsCount;
                }

                // A missing AutoGroup key reads as -1, which marks the entry as ungrouped.
                int iAutoGroup = ini.GetInteger("AutoSearch", "AutoGroup" + i.ToString(), -1);
                // A stored group index at or beyond the current group count is treated as
                // ungrouped (-1).
                if (ASGroup.GetGroupCount() <= iAutoGroup)
                {
                    iAutoGroup = -1;
                }

                if (ASGroup.GetGroupCount() > 0)
                {
                    // While grouping is on, ungrouped keys are placed in the first group, and that
                    // choice is saved.
                    if (bEnableAutoSearchGroup)
                    {
                        if (iAutoGroup == -1)
                        {
                            iAutoGroup = 0;
                            ini.SetInteger("AutoSearch", "AutoGroup" + i.ToString(), iAutoGroup);
                        }
                    }
                }

                // Converts count text in an older format, recognised by "개 매체" or "개 선택", when no
                // online codes are stored. The converted text is saved, and online and broadcast
                // are marked disabled.
                if (strOnlineMedia == "")
                {
                    if (countAll.IndexOf("개 매체") > -1)
                    {
                        bOnlineDisable = true;
                        bAirNewsDisable = true;
                        countAll = "신문 " + countAll;
                        countAll = countAll.Replace("▼", "");
                        countAll = countAll.Replace("개 매체", " | 온라인 -");
                        if (AirNewsOn)
                        {
                            countAll += " | 방송 -";
                        }

                        ini.SetString("AutoSearch", "AutoMediaCount" + i.ToString(), countAll);
                        ini.SetBoolean("AutoSearch", "AutoMediaOnlineDisable" + i.ToString(), bOnlineDisable);
                        ini.SetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + i.ToString(), bAirNewsDisable);
                    }
                    else if(countAll.IndexOf("개 선택") > -1)
                    {
                        bOnlineDisable = true;
                        bAirNewsDisable = true;
                        countAll = "신문 " + countAll;
                        countAll = countAll.Replace("개 선택 ▼", " | 온라인 -");
                        if (AirNewsOn)
                        {
                            countAll += " | 방송 -";
                        }

                        ini.SetString("AutoSearch", "AutoMediaCount" + i.ToString(), countAll);
                        ini.SetBoolean("AutoSearch", "AutoMediaOnlineDisable" + i.ToString(), bOnlineDisable);
                        ini.SetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + i.ToString(), bAirNewsDisable);
                    }
                }

                // Checked is set to true here and then overwritten by the accept-flag pass below.
                _KeywordCollection.Add(new AutoSearchKey(ASGroup)
                {
                    bAllSearchOnline = bAllSearchOnline,
                    Keyword = sText,
                    ExKeyword = sExclude,
                    Option = sAndOr,
                    OptionRM = sAndOrRM,
                    Media = strAutoMedia,
                    MediaOnline = strOnlineMedia,
                    MediaAirNews = strAirNewsMedia,
                    Checked = true,
                    GroupID = iAutoGroup,
                    ListIndex = i,
                    PaperDisable = bPaperDisable,
                    OnlineDisable = bOnlineDisable,
                    AirNewsDisable = bAirNewsDisable,
                    CheckFieldTitle = bCheckFieldTitle,
                    CheckFieldContents = bCheckFieldContents,
                    CheckFieldReporter = bCheckFieldReporter,
                    CheckFieldExceptTitleAd = bCheckFieldExceptTitleAd,
                    CheckFieldExceptPageAd = bCheckFieldExceptPageAd,
                    IsMorpMode = bIsMorpMode,
                    IsCustomQueryMode = bIsCustomQueryMode,
                    CustomQuery = sCustomQuery
                });
            }

            // Accept flags are applied by list position. At this point the order still matches the
            // indexes i used when reading, because sorting happens later.
            int j = 0;
            // j counts positions from 0, so AutoSearchAccept j pairs with the entry read from
            // index j. A missing accept key reads as false and leaves that entry unchecked.
            foreach (var ISC in _KeywordCollection)
            {
                // The value also lands in the public bAutoSearchAccept field. After the loop, that
                // field holds the last entry's flag.
                bAutoSearchAccept = ini.GetBoolean("AutoSearch", "AutoSearchAccept" + j.ToString(), false);
                if (bAutoSearchAccept == true)
                {
                    ISC.Checked = true;
                }
                else
                {
                    ISC.Checked = false;
                }
                j++;
            }
            //------------------------------------------------
            //
            //	Reporter
            //
            //------------------------------------------------
            nSearchCount_Reporter = ini.GetInteger("AutoSearchReporter", "SearchCount", 0);
            // Reporter entries use the same indexed scheme under AutoSearchReporter. The name text
            // is stored under AutoSearchReporter plus i, and there are no exclude, option, field
            // or custom-query keys to read.
            for (int i = 0; i < nSearchCount_Reporter; ++i)
            {
                string sText = ini.GetString("AutoSearchReporter", "AutoSearchReporter" + i.ToString());
                string strAutoMedia = ini.GetString("AutoSearchReporter", "AutoMedia" + i.ToString());
                string strOnlineMedia = ini.GetString("AutoSearchReporter", "AutoMediaOnline" + i.ToString());
                string strAirNewsMedia = ini.GetString("AutoSearchReporter", "AutoMediaAirNews" + i.ToString());
                // The disable defaults match the keyword loader: paper enabled, and online and
                // broadcast disabled when their keys are missing.
                bool bPaperDisable = ini.GetBoolean("AutoSearchReporter", "AutoMediaPaperDisable" + i.ToString(), false);
                bool bOnlineDisable = ini.GetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + i.ToString(), true);
                bool bAirNewsDisable = ini.GetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + i.ToString(), true);

                // As for keywords, an entry marked all-online takes the full current online code
                // list and saves it back under its own index.
                bool bAllSearchOnline = ini.GetBoolean("AutoSearchReporter", "AllSearchOnline" + i.ToString(), false);
                if (bAllSearchOnline)
                {
                    strOnlineMedia = mediaData.GetAllOnlineMediaCodeString();
                    ini.SetString("AutoSearchReporter", "AutoMediaOnline" + i.ToString(), strOnlineMedia);
                }

                string sAutoMediaCount = "0";
                if (bPaperDisable)
                {
                    sAutoMediaCount = "-";
                }
                else
                {
                    int iCnt = strAutoMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaCount = iCnt.ToString();
                }

                string sAutoMediaOnlineCount = "0";
                if (bOnlineDisable)
                {
                    sAutoMediaOnlineCount = "-";
                }
                else
                {
                    int iCnt = strOnlineMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaOnlineCount = iCnt.ToString();
                }

                string sAutoMediaAirNewsCount = "0";
                if (bAirNewsDisable)
                {
                    sAutoMediaAirNewsCount = "-";
                }
                else
                {
                    int iCnt = strAirNewsMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaAirNewsCount = iCnt.ToString();
                }

                string countAll = "신문 " + sAutoMediaCount + " | 온라인 " + sAutoMediaOnlineCount;
                if (AirNewsOn)
                {
                    countAll += " | 방송 " + sAutoMediaAirNewsCount;
                }

                // Group clamping and the move of ungrouped entries into group 0 follow the keyword
                // rules, using ASGroup_Reporter and the reporter GroupEnable flag.
                int iAutoGroup = ini.GetInteger("AutoSearchReporter", "AutoGroup" + i.ToString(), -1);
                if (ASGroup_Reporter.GetGroupCount() <= iAutoGroup)
                {
                    iAutoGroup = -1;
                }

                if (ASGroup_Reporter.GetGroupCount() > 0)
                {
                    if (bEnableAutoSearchGroup_Reporter)
                    {
                        if (iAutoGroup == -1)
                        {
                            iAutoGroup = 0;
                            ini.SetInteger("AutoSearchReporter", "AutoGroup" + i.ToString(), iAutoGroup);
                        }
                    }
                }

                if (strOnlineMedia == "")
                {
                    if (countAll.IndexOf("개 매체") > -1)
                    {
                        bOnlineDisable = true;
                        bAirNewsDisable = true;
                        countAll = "신문 " + countAll;
                        countAll = countAll.Replace("▼", "");
                        countAll = countAll.Replace("개 매체", " | 온라인 -");
                        if (AirNewsOn)
                        {
                            countAll += " | 방송 -";
                        }

                        ini.SetString("AutoSearchReporter", "AutoMediaCount" + i.ToString(), countAll);
                        ini.SetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + i.ToString(), bOnlineDisable);
                        ini.SetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + i.ToString(), bAirNewsDisable);
                    }
                    else if(countAll.IndexOf("개 선택") > -1)
                    {
                        bOnlineDisable = true;
                        bAirNewsDisable = true;
                        countAll = "신문 " + countAll;
                        countAll = countAll.Replace("개 선택 ▼", " | 온라인 -");
                        if (AirNewsOn)
                        {
                            countAll += " | 방송 -";
                        }

                        ini.SetString("AutoSearchReporter", "AutoMediaCount" + i.ToString(), countAll);
                        ini.SetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + i.ToString(), bOnlineDisable);
                        ini.SetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + i.ToString(), bAirNewsDisable);
                    }
                }

                // Reporter entries always search the reporter field only, with option AND and both
                // ad exclusions off, whatever the file holds. Checked is set properly by the
                // accept pass after the loop.
                _ReporterCollection.Add(new AutoSearchKey(ASGroup_Reporter)
                {
                    bAllSearchOnline = bAllSearchOnline,
                    Keyword = sText,
                    Option = "AND",
                    Media = strAutoMedia,
                    MediaOnline = strOnlineMedia,
                    MediaAirNews = strAirNewsMedia,
                    Checked = true,
                    GroupID = iAutoGroup,
                    ListIndex = i,
                    PaperDisable = bPaperDisable,
                    OnlineDisable = bOnlineDisable,
                    AirNewsDisable = bAirNewsDisable,
                    CheckFieldTitle = false,
                    CheckFieldContents = false,
                    CheckFieldReporter = true,
                    CheckFieldExceptTitleAd = false,
                    CheckFieldExceptPageAd = false
                });
            }

            // k pairs each reporter entry with AutoSearchAccept k in the reporter section. This is
            // the same positional rule as the keyword pass.
            int k = 0;
            foreach (var ISC in _ReporterCollection)
            {
                bAutoSearchAccept_Reporter = ini.GetBoolean("AutoSearchReporter", "AutoSearchAccept" + k.ToString(), false);
                if (bAutoSearchAccept_Reporter == true)
                {
                    ISC.Checked = true;
                }
                else
                {
                    ISC.Checked = false;
                }
                k++;
            }

            // Auto-start is read with true as the default. It is saved only when the checkbox is
            // clicked, through StartAutoSearch.
            checkBox1.IsChecked = ini.GetBoolean("AutoStart", "AutoSearch", true);

            // The manual range is stored as eight-digit yyyyMMdd text. An empty or missing value
            // shows today instead.
            strStartDate = ini.GetString("AutoStart", "ManualStartDateInAuto");
            if (strStartDate == null || strStartDate == "")
            {
                deStart.EditValue = DateTime.Today;
            }
            else
            {
                // ParseExact throws if the stored text is not exactly eight digits in yyyyMMdd
                // form.
                deStart.EditValue = DateTime.ParseExact(strStartDate, "yyyyMMdd", null);
            }

            // The end date follows the same rule as the start date and is read from its own key.
            strEndDate = ini.GetString("AutoStart", "ManualEndDateInAuto");
            if (strEndDate == null || strEndDate == "")
            {
                deEnd.EditValue = DateTime.Today;
            }
            else
            {
                deEnd.EditValue = DateTime.ParseExact(strEndDate, "yyyyMMdd", null);
            }


            // Sorting by group runs only when grouping is enabled, and it moves ungrouped keys
            // into group 0 first.
            sortAutoSearchData(0);
            // ListIndex is renumbered after the sort, so each entry's ListIndex equals its sorted
            // position before any edit handler reads it.
            RefreshKeyIndex();
            sortAutoSearchData_Reporter(0);
            // The reporter list gets the same sort-then-renumber order as the keyword list.
            RefreshKeyIndex_Reporter();
            CheckGroupEnable();
            CheckGroupEnable_Reporter();

            // Cleared after loading because the loading steps above set values and may write to
            // the INI. Only later user changes should trigger a backup on close.
            bEnalbeSearchinfoBackupiniflag = false;

            // Both group list boxes share one drag-start handler. It drags the item's DataContext,
            // which for these list boxes is a group name string.
            lbGroup.PreviewMouseMove += lbGroup_PreviewMouseMove;
            lbGroup_Reporter.PreviewMouseMove += lbGroup_PreviewMouseMove;

            // The container style gives each ListBoxItem AllowDrop and a Drop handler. A drop
            // therefore lands on the specific group entry under the pointer, and sender in
            // lbGroup_Drop is that ListBoxItem.
            Style containerStyle = new Style(typeof(ListBoxItem));
            containerStyle.Setters.Add(new Setter(ListBoxItem.AllowDropProperty, true));
            containerStyle.Setters.Add(new EventSetter(ListBoxItem.DropEvent, new DragEventHandler(lbGroup_Drop)));
            lbGroup.ItemContainerStyle = containerStyle;

            // The reporter list box gets its own style pointing at lbGroup_Reporter_Drop, so group
            // moves there act on the reporter list and its group names.
            Style containerStyle_Reporter = new Style(typeof(ListBoxItem));
            containerStyle_Reporter.Setters.Add(new Setter(ListBoxItem.AllowDropProperty, true));
            containerStyle_Reporter.Setters.Add(new EventSetter(ListBoxItem.DropEvent, new DragEventHandler(lbGroup_Reporter_Drop)));
            lbGroup_Reporter.ItemContainerStyle = containerStyle_Reporter;

            // The list boxes are bound to the same ObservableCollection instances that ASGroup
            // holds. Edits to colGroup change ASGroup's list too.
            colGroup = ASGroup.colGroup;
            lbGroup.ItemsSource = colGroup;
			
            colGroup_Reporter = ASGroup_Reporter.colGroup;
            lbGroup_Reporter.ItemsSource = colGroup_Reporter;

            // Setting SelectedIndex can already raise lbGroup_SelectionChanged, which calls
            // refresh. The explicit call covers the case where the index did not actually change.
            lbGroup.SelectedIndex = 0;
            refresh();
            
			// The reporter view is selected and rebuilt the same way, after the keyword view.
			lbGroup_Reporter.SelectedIndex = 0;
            refresh_Reporter();
			
            // Set last. The combo SelectionChanged handlers ignore events until now, so setting
            // SelectedIndex during load does not write back to the INI.
            IsInit = true;
        }

        /// <summary>
        /// False until the end of init. The two day-combo handlers return early while it is false.
        /// Nothing in this class sets it back to false, so later calls to init run with it already
        /// true.
        /// </summary>
        private bool IsInit;

        /// <summary>
        /// The mode argument is not read. With grouping off, keys keep their order and their -1
        /// group.
        /// </summary>
        private void sortAutoSearchData(int mode = 0)
        {
            if (!bEnableAutoSearchGroup)
            {
                return;
            }
            // Entries are moved into group 0 before sorting, so the comparer only ever sees real
            // group indexes.
            foreach (var ISC in _KeywordCollection)
            {
                if (ISC.GroupID == -1)
                {
                    ISC.GroupID = 0;
                }
            }

            // AutoSearchKeyGroupComparer decides the order. List.Sort is not a stable sort, so
            // entries the comparer ranks as equal may change their relative order.
            _KeywordCollection.Sort(new AutoSearchKeyGroupComparer());

            return;
        }

        /// <summary>
        /// The reporter counterpart of sortAutoSearchData, with the same early return when reporter
        /// grouping is off.
        /// </summary>
        private void sortAutoSearchData_Reporter(int mode = 0)
        {
            if (!bEnableAutoSearchGroup_Reporter)
            {
                return;
            }
            foreach (var ISC in _ReporterCollection)
            {
                if (ISC.GroupID == -1)
                {
                    ISC.GroupID = 0;
                }
            }
            _ReporterCollection.Sort(new AutoSearchKeyGroupComparer());

            return;
        }


        /// <summary>
        /// n follows every position in the full list, including skipped rows, because the INI
        /// accept keys are indexed by full-list position.
        /// </summary>
        private void KeywordAllSelect(object sender, RoutedEventArgs e)
        {
            int n = 0;
            foreach (var ISC in _KeywordCollection)
            {
                if (bEnableAutoSearchGroup)
                {
                    if (!ISC.GroupID.Equals(lbGroup.SelectedIndex))
                    {
                        n++;
                        continue;
                    }
                }

                // Only entries that actually change are written, each to its own accept key. The
                // backup flag is raised only when at least one entry changes.
                if (ISC.Checked != true)
                {
                    ISC.Checked = true;
                    ini.SetBoolean("AutoSearch", "AutoSearchAccept" + n.ToString(), true);
                    bEnalbeSearchinfoBackupiniflag = true;
                }
                n++;
            }
            // Items.Refresh re-reads the bound rows, so the checkboxes show the new Checked values
            // on the same objects.
            listView1.Items.Refresh();
        }

        /// <summary>
        /// The reporter version of select-all. It writes to the AutoSearchReporter accept keys and
        /// is limited by the reporter group selection.
        /// </summary>
        private void KeywordAllSelect_Reporter(object sender, RoutedEventArgs e)
        {
            int n = 0;
            foreach (var ISC in _ReporterCollection)
            {
                if (bEnableAutoSearchGroup_Reporter)
                {
                    if (!ISC.GroupID.Equals(lbGroup_Reporter.SelectedIndex))
                    {
                        n++;
                        continue;
                    }
                }
                if (ISC.Checked != true)
                {
                    ISC.Checked = true;
                    ini.SetBoolean("AutoSearchReporter", "AutoSearchAccept" + n.ToString(), true);
                    bEnalbeSearchinfoBackupiniflag = true;
                }
                n++;
            }
            listView1_Reporter.Items.Refresh();
        }

        /// <summary>
        /// Clears Checked for the entries in scope and writes false to their accept keys. It counts
        /// positions the same way as select-all, so skipped rows still advance n.
        /// </summary>
        private void btnAllUnSelect_Click(object sender, RoutedEventArgs e)
        {
            int n = 0;
            foreach (var ISC in _KeywordCollection)
            {
                if (bEnableAutoSearchGroup)
                {
                    if (!ISC.GroupID.Equals(lbGroup.SelectedIndex))
                    {
                        n++;
                        continue;
                    }
                }
                if (ISC.Checked != false)
                {
                    ISC.Checked = false;
                    ini.SetBoolean("AutoSearch", "AutoSearchAccept" + n.ToString(), false);
                    bEnalbeSearchinfoBackupiniflag = true;
                }
                n++;
            }


            listView1.Items.Refresh();
        }

        /// <summary>
        /// The reporter version of unselect-all, scoped by lbGroup_Reporter when reporter grouping
        /// is on.
        /// </summary>
        private void btnAllUnSelect_Reporter_Click(object sender, RoutedEventArgs e)
        {
            int n = 0;
            foreach (var ISC in _ReporterCollection)
            {
                if (bEnableAutoSearchGroup_Reporter)
                {
                    if (!ISC.GroupID.Equals(lbGroup_Reporter.SelectedIndex))
                    {
                        n++;
                        continue;
                    }
                }
                if (ISC.Checked != false)
                {
                    ISC.Checked = false;
                    ini.SetBoolean("AutoSearchReporter", "AutoSearchAccept" + n.ToString(), false);
                    bEnalbeSearchinfoBackupiniflag = true;
                }
                n++;
            }
            listView1_Reporter.Items.Refresh();
        }


        private void KeywordSelDelete(object sender, RoutedEventArgs e)
        {
            // The first pass only checks whether anything in the visible scope is checked. The
            // warning can then be shown before any confirmation is asked for.
            bool IsExistedChecked = false;
            foreach (var ISC in _KeywordCollection)
            {
                if (bEnableAutoSearchGroup)
                {
                    if (!ISC.GroupID.Equals(lbGroup.SelectedIndex))
                    {
                        continue;
                    }
                }
                if (ISC.Checked == true)
                {
                    IsExistedChecked = true;
                }
            }

            // Deletion needs at least one checked key in the visible scope: the selected group
            // when grouping is on, otherwise the whole list.
            if (_KeywordCollection.Count() == 0 || !IsExistedChecked)
            {
                CustomMessageBox.Show("삭제하려는 검색어 정보가 없습니다.\r\n확인 후 진행하여 주십시오.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            if (CustomMessageBox.Show("선택하신 검색어 목록을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
            {
                // delss collects the entries to remove. The list itself is not changed until the
                // scan is complete.
                List<AutoSearchKey> delss = new List<AutoSearchKey>();
                // Convert.ToInt32 on a missing SearchCount returns 0; non-numeric text throws.
                nSearchCount = Convert.ToInt32(ini.GetString("AutoSearch", "SearchCount"));
                // The array is sized from the stored count. j advances only for checked entries,
                // so slot j receives the full-list position of the j-th removed entry.
                nKeywordCheckedIndex = new int[nSearchCount];
                int j = 0;
                int i = 0;
                foreach (var ISC in _KeywordCollection)
                {
                    if (bEnableAutoSearchGroup)
                    {
                        if (!ISC.GroupID.Equals(lbGroup.SelectedIndex))
                        {
                            i++;
                            continue;
                        }
                    }
                    if (ISC.Checked == true)
                    {
                        // Example: with five entries, grouping on and positions 1 and 3 checked in
                        // the selected group, the array gets 1 and then 3, and delss holds those
                        // two entries.
                        nKeywordCheckedIndex[j] = i;
                        j++;
                        delss.Add(ISC);
                    }
                    i++;
                }
                // Removal happens after the scan, so the list is not changed while it is being
                // enumerated.
                foreach (AutoSearchKey del in delss)
                {
                    _KeywordCollection.Remove(del);
                }
                // The file is rewritten from the surviving list, then ListIndex is renumbered,
                // then the view is rebuilt. Writing the file first keeps the INI keys contiguous
                // from 0.
                RefreshAutoSearchKeyList(1);
                RefreshKeyIndex();
                refresh();


            }
        }

        /// <summary>
        /// The reporter version of multi-delete. It checks the reporter scope, reads the reporter
        /// SearchCount and rewrites through the reporter methods.
        /// </summary>
        private void KeywordSelDelete_Reporter(object sender, RoutedEventArgs e)
        {
            bool IsExistedChecked = false;
            foreach (var ISC in _ReporterCollection)
            {
                if (bEnableAutoSearchGroup_Reporter)
                {
                    if (!ISC.GroupID.Equals(lbGroup_Reporter.SelectedIndex))
                    {
                        continue;
                    }
                }
                if (ISC.Checked == true)
                {
                    IsExistedChecked = true;
                }
            }

            if (_ReporterCollection.Count() == 0 || !IsExistedChecked)
            {
                CustomMessageBox.Show("삭제하려는 검색어 정보가 없습니다.\r\n확인 후 진행하여 주십시오.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            if (CustomMessageBox.Show("선택하신 검색어 목록을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
            {
                List<AutoSearchKey> delss = new List<AutoSearchKey>();
                // The count comes from the reporter section's SearchCount, parsed the same way as
                // for keywords.
                nSearchCount_Reporter = Convert.ToInt32(ini.GetString("AutoSearchReporter", "SearchCount"));
                nKeywordCheckedIndex_Reporter = new int[nSearchCount_Reporter];
                int j = 0;
                int i = 0;
                foreach (var ISC in _ReporterCollection)
                {
                    if (bEnableAutoSearchGroup_Reporter)
                    {
                        if (!ISC.GroupID.Equals(lbGroup_Reporter.SelectedIndex))
                        {
                            i++;
                            continue;
                        }
                    }
                    if (ISC.Checked == true)
                    {
                        nKeywordCheckedIndex_Reporter[j] = i;
                        j++;
                        delss.Add(ISC);
                    }
                    i++;
                }
                foreach (AutoSearchKey del in delss)
                {
                    _ReporterCollection.Remove(del);
                }
                RefreshAutoSearchKeyList_Reporter(1);
                RefreshKeyIndex_Reporter();
                refresh_Reporter();
            }
        }

        /// <summary>
        /// Rewrites every indexed key from the current list order, so position n in memory equals
        /// index n in the file. Modes 0 and 1 both write; other values only sort.
        /// </summary>
        private void RefreshAutoSearchKeyList(int mode)
        {
            // Sorting first means the rewritten keys follow group order when grouping is on. With
            // grouping off, the current list order is written as it is.
            sortAutoSearchData(mode);
            int n = 0;
            if (mode == 0 || mode == 1)
            {
                // SearchCount is set to the list count before any entries are written. A reload
                // therefore reads exactly these entries, and keys with higher indexes left over
                // from a longer list are not read.
                ini.SetString("AutoSearch", "SearchCount", _KeywordCollection.Count.ToString());
                foreach (var ISC in _KeywordCollection)
                {
                    // Each field goes to its key name plus n. The keys written here must match
                    // what init reads, or a field will not survive a reload.
                    ini.SetBoolean("AutoSearch", "AutoSearchAccept" + n.ToString(), ISC.Checked);
                    ini.SetString("AutoSearch", "AutoSearch" + n.ToString(), ISC.Keyword);
                    ini.SetString("AutoSearch", "AutoExclude" + n.ToString(), ISC.ExKeyword);
                    ini.SetString("AutoSearch", "AutoAndOr" + n.ToString(), ISC.Option);
                    ini.SetString("AutoSearch", "AutoMedia" + n.ToString(), ISC.Media);
                    ini.SetString("AutoSearch", "AutoMediaOnline" + n.ToString(), ISC.MediaOnline);
                    ini.SetString("AutoSearch", "AutoMediaAirNews" + n.ToString(), ISC.MediaAirNews);
                    ini.SetBoolean("AutoSearch", "AutoMediaPaperDisable" + n.ToString(), ISC.PaperDisable);
                    ini.SetBoolean("AutoSearch", "AutoMediaOnlineDisable" + n.ToString(), ISC.OnlineDisable);
                    ini.SetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + n.ToString(), ISC.AirNewsDisable);
                    ini.SetInteger("AutoSearch", "AutoGroup" + n.ToString(), ISC.GroupID);
                    ini.SetBoolean("AutoSearch", "AllSearchOnline" + n.ToString(), ISC.bAllSearchOnline);
                    ini.SetString("AutoSearch", "AutoAndOrRM" + n.ToString(), ISC.OptionRM);
                    ini.SetBoolean("AutoSearch", "CheckFieldTitle" + n.ToString(), ISC.CheckFieldTitle);
                    ini.SetBoolean("AutoSearch", "CheckFieldContents" + n.ToString(), ISC.CheckFieldContents);
                    ini.SetBoolean("AutoSearch", "CheckFieldReporter" + n.ToString(), ISC.CheckFieldReporter);
                    ini.SetBoolean("AutoSearch", "CheckFieldExceptTitleAd" + n.ToString(), ISC.CheckFieldExceptTitleAd);
                    ini.SetBoolean("AutoSearch", "CheckFieldExceptPageAd" + n.ToString(), ISC.CheckFieldExceptPageAd);
                    ini.SetBoolean("AutoSearch", "IsMorpMode" + n.ToString(), ISC.IsMorpMode);
                    ini.SetBoolean("AutoSearch", "IsCustomQueryMode" + n.ToString(), ISC.IsCustomQueryMode);
                    ini.SetString("AutoSearch", "CustomQuery" + n.ToString(), ISC.CustomQuery);

                    n++;
                }
                // Items.Refresh redraws the current ItemsSource. It does not rebuild the filtered
                // copy; only refresh does that.
                listView1.Items.Refresh();
                // Any rewrite counts as a change for the close-time backup.
                bEnalbeSearchinfoBackupiniflag = true;
            }
        }

        /// <summary>
        /// The reporter rewrite writes fewer keys: no exclude, AND/OR, field or custom-query keys.
        /// The loaders set those values to fixed ones for reporter entries.
        /// </summary>
        private void RefreshAutoSearchKeyList_Reporter(int mode)
        {
            sortAutoSearchData_Reporter(mode);
            int n = 0;
            if (mode == 0 || mode == 1)
            {
                ini.SetString("AutoSearchReporter", "SearchCount", _ReporterCollection.Count.ToString());
                n = 0;
                foreach (var ISC in _ReporterCollection)
                {
                    ini.SetBoolean("AutoSearchReporter", "AutoSearchAccept" + n.ToString(), ISC.Checked);
                    ini.SetString("AutoSearchReporter", "AutoSearchReporter" + n.ToString(), ISC.Keyword);
                    ini.SetString("AutoSearchReporter", "AutoMedia" + n.ToString(), ISC.Media);
                    ini.SetString("AutoSearchReporter", "AutoMediaOnline" + n.ToString(), ISC.MediaOnline);
                    ini.SetString("AutoSearchReporter", "AutoMediaAirNews" + n.ToString(), ISC.MediaAirNews);
                    ini.SetBoolean("AutoSearchReporter", "AutoMediaPaperDisable" + n.ToString(), ISC.PaperDisable);
                    ini.SetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + n.ToString(), ISC.OnlineDisable);
                    ini.SetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + n.ToString(), ISC.AirNewsDisable);
                    ini.SetInteger("AutoSearchReporter", "AutoGroup" + n.ToString(), ISC.GroupID);
                    ini.SetBoolean("AutoSearchReporter", "AllSearchOnline" + n.ToString(), ISC.bAllSearchOnline);

                    n++;
                }
                listView1_Reporter.Items.Refresh();
                bEnalbeSearchinfoBackupiniflag = true;
            }
        }

        /// <summary>
        /// Makes ListIndex equal each key's list position. The edit handlers locate the key being
        /// edited through this value.
        /// </summary>
        private void RefreshKeyIndex()
        {
            // n starts at 0 and follows the list. After any insert, remove or sort, the ListIndex
            // values run from 0 to Count - 1 in order.
            int n = 0;
            foreach (var ISC in _KeywordCollection)
            {
                ISC.ListIndex = n;
                n++;
            }
            listView1.Items.Refresh();
        }

        /// <summary>
        /// The same renumbering for the reporter list, followed by a redraw of its view.
        /// </summary>
        private void RefreshKeyIndex_Reporter()
        {
            int n = 0;
            foreach (var ISC in _ReporterCollection)
            {
                ISC.ListIndex = n;
                n++;
            }
            listView1_Reporter.Items.Refresh();
        }

        private void btnLoadSearchInfoBackup_Click(object sender, RoutedEventArgs e)
        {
            // The backup picker receives the main window and is owned by this dialog. Its dialog
            // result decides which branch runs below.
            SearchInfoBackupFileWindow searchInfoBackupFileWindow = new SearchInfoBackupFileWindow(window);
            searchInfoBackupFileWindow.Owner = this;
            try
            {
                // On OK, both lists are emptied and init runs again. That rebuilds every control,
                // both group lists and a new INI object from the file on disk.
                if (searchInfoBackupFileWindow.ShowDialog() == true)
                {
                    // Rebinding to the emptied collection clears the keyword view before init
                    // fills the list again.
                    if (listView1.Items.Count > 0)
                    {
                        _KeywordCollection.Clear();
                        listView1.ItemsSource = _KeywordCollection;
                        listView1.Items.Refresh();
                    }
                    if (listView1_Reporter.Items.Count > 0)
                    {
                        _ReporterCollection.Clear();
                        listView1_Reporter.ItemsSource = _ReporterCollection;
                        listView1_Reporter.Items.Refresh();
                    }
                    init();
                }
                else
                {
                    // On any other result, both lists are cleared and rebuilt from the current
                    // file through ReloadIniFile.
                    _KeywordCollection.Clear();
                    _ReporterCollection.Clear();
                    ReloadIniFile();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds both lists from the INI after an import. Unlike init, it does not rewrite
        /// legacy count text or assign ungrouped keys to group 0.
        /// </summary>
        private void ReloadIniFile()
        {
            // Group strings are read again but no default is created. An empty string leaves each
            // AutoSearchGroup as it was.
            var sGroup = ini.GetString("AutoSearch", "Group");
            if (sGroup != null && sGroup != "")
            {
                ASGroup.GetGroupList(sGroup);
            }

            var sGroup_Reporter = ini.GetString("AutoSearchReporter", "Group");
            if (sGroup_Reporter != null && sGroup_Reporter != "")
            {
                ASGroup_Reporter.GetGroupList(sGroup_Reporter);
            }

            // ---------------------------------------------------
            //
            //	Search
            //
            // ---------------------------------------------------
            _KeywordCollection.Clear();
            // SearchCount again limits how many indexed entries are read.
            nSearchCount = ini.GetInteger("AutoSearch", "SearchCount", 0);
            for (int i = 0; i < nSearchCount; ++i)
            {
                string sText = ini.GetString("AutoSearch", "AutoSearch" + i.ToString());
                string sExclude = ini.GetString("AutoSearch", "AutoExclude" + i.ToString());
                string sAndOr = ini.GetString("AutoSearch", "AutoAndOr" + i.ToString());

                string sAndOrRM = ini.GetString("AutoSearch", "AutoAndOrRM" + i.ToString());

                string strAutoMedia = ini.GetString("AutoSearch", "AutoMedia" + i.ToString());
                string strOnlineMedia = ini.GetString("AutoSearch", "AutoMediaOnline" + i.ToString());
                string strAirNewsMedia = ini.GetString("AutoSearch", "AutoMediaAirNews" + i.ToString());

                bool bPaperDisable = ini.GetBoolean("AutoSearch", "AutoMediaPaperDisable" + i.ToString(), false);
                bool bOnlineDisable = ini.GetBoolean("AutoSearch", "AutoMediaOnlineDisable" + i.ToString(), true);
                bool bAirNewsDisable = ini.GetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + i.ToString(), true);

                bool bCheckFieldTitle = ini.GetBoolean("AutoSearch", "CheckFieldTitle" + i.ToString(), true);
                bool bCheckFieldContents = ini.GetBoolean("AutoSearch", "CheckFieldContents" + i.ToString(), true);
                bool bCheckFieldReporter = ini.GetBoolean("AutoSearch", "CheckFieldReporter" + i.ToString(), false);
                bool bCheckFieldExceptTitleAd = ini.GetBoolean("AutoSearch", "CheckFieldExceptTitleAd" + i.ToString(), false);
                bool bCheckFieldExceptPageAd = ini.GetBoolean("AutoSearch", "CheckFieldExceptPageAd" + i.ToString(), false);
                bool bIsMorpMode = ini.GetBoolean("AutoSearch", "IsMorpMode" + i.ToString(), false);
                bool bIsCustomQueryMode = ini.GetBoolean("AutoSearch", "IsCustomQueryMode" + i.ToString(), false);

                // A missing custom query stays null here, whereas init replaces it with an empty
                // string.
                string sCustomQuery = ini.GetString("AutoSearch", "CustomQuery" + i.ToString());

                // An index past the current group count becomes -1, the same clamp init applies.
                int iAutoGroup = ini.GetInteger("AutoSearch", "AutoGroup" + i.ToString(), -1);
                if (ASGroup.GetGroupCount() <= iAutoGroup)
                {
                    iAutoGroup = -1;
                }

                bool bAllSearchOnline = ini.GetBoolean("AutoSearch", "AllSearchOnline" + i.ToString(), false);
                if (bAllSearchOnline)
                {
                    strOnlineMedia = mediaData.GetAllOnlineMediaCodeString();
                    ini.SetString("AutoSearch", "AutoMediaOnline" + i.ToString(), strOnlineMedia);
                }

                string sAutoMediaCount = "0";
                if (bPaperDisable)
                {
                    sAutoMediaCount = "-";
                }
                else
                {
                    int iCnt = strAutoMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaCount = iCnt.ToString();
                }

                string sAutoMediaOnlineCount = "0";
                if (bOnlineDisable)
                {
                    sAutoMediaOnlineCount = "-";
                }
                else
                {
                    int iCnt = strOnlineMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaOnlineCount = iCnt.ToString();
                }

                string sAutoMediaAirNewsCount = "0";
                if (bAirNewsDisable)
                {
                    sAutoMediaAirNewsCount = "-";
                }
                else
                {
                    int iCnt = strAirNewsMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaAirNewsCount = iCnt.ToString();
                }

                string countAll = "신문 " + sAutoMediaCount + " | 온라인 " + sAutoMediaOnlineCount;
                if (AirNewsOn)
                {
                    countAll += " | 방송 " + sAutoMediaAirNewsCount;
                }

                _KeywordCollection.Add(new AutoSearchKey(ASGroup)
                {
                    Keyword = sText,
                    ExKeyword = sExclude,
                    Option = sAndOr,
                    OptionRM = sAndOrRM,
                    Media = strAutoMedia,
                    MediaOnline = strOnlineMedia,
                    bAllSearchOnline = bAllSearchOnline,
                    MediaAirNews = strAirNewsMedia,
                    Checked = true,
                    GroupID = iAutoGroup,
                    ListIndex = i,
                    PaperDisable = bPaperDisable,
                    OnlineDisable = bOnlineDisable,
                    AirNewsDisable = bAirNewsDisable,
                    CheckFieldTitle = bCheckFieldTitle,
                    CheckFieldContents = bCheckFieldContents,
                    CheckFieldReporter = bCheckFieldReporter,
                    CheckFieldExceptTitleAd = bCheckFieldExceptTitleAd,
                    CheckFieldExceptPageAd = bCheckFieldExceptPageAd,
                    IsMorpMode = bIsMorpMode,
                    IsCustomQueryMode = bIsCustomQueryMode,
                    CustomQuery = sCustomQuery,
                });
            }

            // Accept flags are applied by position, as in init. No sort has run, so position still
            // equals the file index.
            int j = 0;
            foreach (var ISC in _KeywordCollection)
            {
                bAutoSearchAccept = ini.GetBoolean("AutoSearch", "AutoSearchAccept" + j.ToString(), false);
                if (bAutoSearchAccept == true)
                {
                    ISC.Checked = true;
                }
                else
                {
                    ISC.Checked = false;
                }
                j++;
            }
            //------------------------------------------------
            //
            //	Reporter
            //
            //------------------------------------------------
            _ReporterCollection.Clear();
            // The reporter list is cleared and rebuilt with the same indexed keys as init's
            // reporter loop.
            nSearchCount_Reporter = ini.GetInteger("AutoSearchReporter", "SearchCount", 0);
            for (int i = 0; i < nSearchCount_Reporter; ++i)
            {
                string sText = ini.GetString("AutoSearchReporter", "AutoSearchReporter" + i.ToString());
                string strAutoMedia = ini.GetString("AutoSearchReporter", "AutoMedia" + i.ToString());
                string strOnlineMedia = ini.GetString("AutoSearchReporter", "AutoMediaOnline" + i.ToString());
                string strAirNewsMedia = ini.GetString("AutoSearchReporter", "AutoMediaAirNews" + i.ToString());
                bool bPaperDisable = ini.GetBoolean("AutoSearchReporter", "AutoMediaPaperDisable" + i.ToString(), false);
                // Here missing online and broadcast disable keys default to false, whereas init's
                // reporter loop defaults them to true. The same file can therefore show counts
                // after this reload where init showed "-".
                bool bOnlineDisable = ini.GetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + i.ToString(), false);
                bool bAirNewsDisable = ini.GetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + i.ToString(), false);
                int iAutoGroup = ini.GetInteger("AutoSearchReporter", "AutoGroup" + i.ToString(), -1);
                if (ASGroup_Reporter.GetGroupCount() <= iAutoGroup)
                {
                    iAutoGroup = -1;
                }

                bool bAllSearchOnline = ini.GetBoolean("AutoSearchReporter", "AllSearchOnline" + i.ToString(), false);
                if (bAllSearchOnline)
                {
                    strOnlineMedia = mediaData.GetAllOnlineMediaCodeString();
                    ini.SetString("AutoSearchReporter", "AutoMediaOnline" + i.ToString(), strOnlineMedia);
                }

                string sAutoMediaCount = "0";
                if (bPaperDisable)
                {
                    sAutoMediaCount = "-";
                }
                else
                {
                    int iCnt = strAutoMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaCount = iCnt.ToString();
                }

                string sAutoMediaOnlineCount = "0";
                if (bOnlineDisable)
                {
                    sAutoMediaOnlineCount = "-";
                }
                else
                {
                    int iCnt = strOnlineMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaOnlineCount = iCnt.ToString();
                }

                string sAutoMediaAirNewsCount = "0";
                if (bAirNewsDisable)
                {
                    sAutoMediaAirNewsCount = "-";
                }
                else
                {
                    int iCnt = strAirNewsMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count();
                    sAutoMediaAirNewsCount = iCnt.ToString();
                }

                string countAll = "신문 " + sAutoMediaCount + " | 온라인 " + sAutoMediaOnlineCount;
                if (AirNewsOn)
                {
                    countAll += " | 방송 " + sAutoMediaAirNewsCount;
                }

                _ReporterCollection.Add(new AutoSearchKey(ASGroup_Reporter)
                {
                    Keyword = sText,
                    Option = "AND",
                    Media = strAutoMedia,
                    MediaOnline = strOnlineMedia,
                    bAllSearchOnline = bAllSearchOnline,
                    MediaAirNews = strAirNewsMedia,
                    Checked = true,
                    GroupID = iAutoGroup,
                    ListIndex = i,
                    PaperDisable = bPaperDisable,
                    OnlineDisable = bOnlineDisable,
                    AirNewsDisable = bAirNewsDisable,
                    CheckFieldTitle = false,
                    CheckFieldContents = false,
                    CheckFieldReporter = true,
                    CheckFieldExceptTitleAd = false,
                    CheckFieldExceptPageAd = false
                });
            }

            // j is reused for the reporter accept pass, starting again at 0 so it pairs with
            // reporter index 0.
            j = 0;
            foreach (var ISC in _ReporterCollection)
            {
                bAutoSearchAccept_Reporter = ini.GetBoolean("AutoSearchReporter", "AutoSearchAccept" + j.ToString(), false);
                if (bAutoSearchAccept_Reporter == true)
                {
                    ISC.Checked = true;
                }
                else
                {
                    ISC.Checked = false;
                }
                j++;
            }

            // refresh rebinds both views. ListIndex values come straight from the file index i,
            // because init's sort and renumber steps are not run here.
            refresh();
            refresh_Reporter();
            
            // Only the auto-start checkbox is refreshed. The period, extension and manual-date
            // controls keep their current values.
            checkBox1.IsChecked = ini.GetBoolean("AutoStart", "AutoSearch", true);
        }

        private void CheckGroupEnable()
        {
        }

        private void CheckGroupEnable_Reporter()
        {
        }

        /// <summary>
        /// After confirmation, replaces the per-user INI with one taken from a server-provided
        /// archive. The current file is kept as a _BACKUP copy first, the download is written to a
        /// temporary zip and extracted, and the path taken afterwards depends on whether the INI
        /// reappears.
        /// </summary>
        private void btnLoadSearchKeywordSM3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CustomMessageBox.Show("스크랩마스터3의 자동 검색 설정을 불러오시겠습니까?\n\"예(Y)\" 를 선택하면 기존의 자동 검색 설정값은 모두 삭제됩니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // Paths use "/" inside the folder returned by Util.GetAppDataPath. Windows
                    // file APIs accept it as a separator.
                    string currentDirectory = new Util().GetAppDataPath();
					string SearchInfo_ID_ini = currentDirectory + "/SearchInfo_" + window.ui.strID + ".ini";
                    string SearchInfo_ID_ini_BACKUP = currentDirectory + "/SearchInfo_" + window.ui.strID + "_BACKUP.ini";
                    // The current per-user INI is copied to a _BACKUP file and then deleted.
                    // Afterwards, whether the file exists again tells whether the downloaded
                    // archive supplied it.
                    if (File.Exists(SearchInfo_ID_ini_BACKUP))
                    {
                        // An older _BACKUP file is removed first, because File.Copy without the
                        // overwrite flag throws when the target already exists.
                        File.Delete(SearchInfo_ID_ini_BACKUP);
                    }
                    // File.Copy throws when there is no current INI. The import then ends in the
                    // catch before anything is downloaded.
                    File.Copy(SearchInfo_ID_ini, SearchInfo_ID_ini_BACKUP);
                    File.Delete(SearchInfo_ID_ini);
                    // The request URL is built from a configured server address plus a fixed
                    // script path. The post body carries the ID and a value from Util.MakeGUID.
                    string url = "http://" + window.si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/keyword/keywordRead.php";
                    string postString = "id=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
                    // The server answers with base64 text of a zip archive. A malformed answer
                    // throws here and falls through to the catch, which copies the backup back
                    // when the INI is missing.
                    byte[] zipBytes = Convert.FromBase64String(window.si.GetHttpData(url, postString, 1, false, 0));
                    // The decoded bytes go to a temporary zip in the same folder, which is read
                    // back with ZipFile.Read and deleted afterwards.
                    FileStream fileStream = new FileStream(currentDirectory + "/SearchInfo_SM3.zip", FileMode.Create);
                    fileStream.Write(zipBytes, 0, zipBytes.Length);
                    fileStream.Close();
                    // The using block disposes the archive before the temporary zip is deleted
                    // below, so the file is no longer held open by the reader.
                    using (ZipFile zip = ZipFile.Read(currentDirectory + "/SearchInfo_SM3.zip"))
                    {
                        foreach (ZipEntry e1 in zip)
                        {
                            // Only entries that resolve inside the app-data folder are extracted;
                            // every other entry is skipped silently.
                            if (!IsEntryInsideFolder(currentDirectory, e1.FileName))
                            {
                                continue;
                            }
                            // Existing files with the same name, including the per-user INI, are
                            // overwritten without prompting.
                            e1.Extract(currentDirectory, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                    if (File.Exists(currentDirectory + "/SearchInfo_SM3.zip"))
                    {
                        File.Delete(currentDirectory + "/SearchInfo_SM3.zip");
                    }
					
					// Success is judged only by the INI reappearing after extraction. If it is
					// missing, the backup is copied back and reloaded so the dialog keeps the
					// previous settings.
					if(File.Exists(SearchInfo_ID_ini)){
	                    // ReloadIniFile rebuilds both lists from the imported file without
	                    // re-sorting them or touching the period and date controls.
	                    ReloadIniFile();
	                    // Imported settings are shown ungrouped. Only the in-memory flags and
	                    // checkboxes are changed here; GroupEnable in the INI is not written at
	                    // this point.
	                    checkBoxEnableGroup.IsChecked = false;
	                    bEnableAutoSearchGroup = false;
	                    
						checkBoxEnableGroup_Reporter.IsChecked = false;
						bEnableAutoSearchGroup_Reporter = false;
						
                    	CheckGroupEnable();
                    	CheckGroupEnable_Reporter();
                    	
	                    CustomMessageBox.Show("SM3 자동검색 키워드 정보를 성공적으로 가져왔습니다.", Default.MESSAGEBOX_HEADER, true);
					}else{
                    	// The _BACKUP file is copied back and itself stays on disk. The next
                    	// import deletes it before making a new one.
                    	File.Copy(SearchInfo_ID_ini_BACKUP, SearchInfo_ID_ini);
                    	ReloadIniFile();
						CustomMessageBox.Show("SM3 자동검색 키워드 정보를 가져오지 못했습니다.", Default.MESSAGEBOX_HEADER, true);						
					}
                    // The wait cursor is cleared on both the success and the restore path. The
                    // catch clears it as well, so it never stays set after an exception.
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                // The cursor is cleared first, so the error message is not shown under a wait
                // cursor.
                Mouse.OverrideCursor = null;
                Trace.WriteLine(ex.Message);
                try
                {
                    // Paths are built again because the locals of the try block are not in scope
                    // inside the catch.
                    string restoreDirectory = new Util().GetAppDataPath();
                    string restoreIni = restoreDirectory + "/SearchInfo_" + window.ui.strID + ".ini";
                    string restoreBackup = restoreDirectory + "/SearchInfo_" + window.ui.strID + "_BACKUP.ini";
                    // The restore runs only when the INI is gone and a backup exists. A failure
                    // before the original was deleted leaves the original alone.
                    if (!File.Exists(restoreIni) && File.Exists(restoreBackup))
                    {
                        File.Copy(restoreBackup, restoreIni);
                        ReloadIniFile();
                    }
                }
                catch (Exception ex2)
                {
                    // A failure during the restore is only traced. The failure message below is
                    // shown either way.
                    Trace.WriteLine(ex2.Message);
                }
                CustomMessageBox.Show("SM3 자동검색 키워드 정보를 가져오지 못했습니다.", Default.MESSAGEBOX_HEADER, true);
            }
        }

        /// <summary>
        /// Checks that an archive entry, once resolved against baseDir, still lands inside baseDir.
        /// Any exception from path resolution counts as "outside", so the entry is skipped.
        /// </summary>
        private static bool IsEntryInsideFolder(string baseDir, string entryName)
        {
            try
            {
                // An empty baseDir resolves to the process's current directory.
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
                // A trailing separator is added so the prefix test matches whole folder names
                // only. Without it, "C:\data2\x.ini" would pass a StartsWith check against
                // "C:\data".
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                // GetFullPath collapses ".." segments, so an entry such as "..\x.ini" resolves to
                // the parent folder and fails the prefix test. Case is ignored because Windows
                // paths compare case-insensitively.
                string target = Path.GetFullPath(Path.Combine(basePath, entryName));
                return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Only sets a flag and closes. The caller is expected to read
        /// bAutoSearchRightNowWithManualDate and run the search over the saved manual range.
        /// </summary>
        private void AutoSearchRightNowWithManualSearchDate(object sender, RoutedEventArgs e)
        {
            bAutoSearchRightNowWithManualDate = true;
            // DialogResult is not set on this path, so the caller has to read
            // bAutoSearchRightNowWithManualDate to tell this close from a cancel.
            Close();
        }

        /// <summary>
        /// Keeps the start date on or before the end date by moving the end date forward. The
        /// resulting assignment re-enters deEnd's handler, which then finds the range valid.
        /// </summary>
        private void deStart_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Returns while either editor is empty. This can happen in init, where deStart is
            // assigned before deEnd.
            if (deStart.EditValue == null || deEnd.EditValue == null)
            {
                return;
            }

            // Example: if the start is moved past the end, the end takes the start's value. The
            // same assignment then enters deEnd's handler, which finds the range valid and saves
            // it.
            if ((DateTime)deStart.EditValue > (DateTime)deEnd.EditValue)
            {
                deEnd.EditValue = (DateTime)deStart.EditValue;
            }

            // Both dates are saved on every change as eight-digit yyyyMMdd text, the form init
            // parses back with ParseExact.
            strStartDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd");
            strEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd");
            ini.SetString("AutoStart", "ManualStartDateInAuto", strStartDate);
            ini.SetString("AutoStart", "ManualEndDateInAuto", strEndDate);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Mirrors the start handler by pulling the start date back to the end date.
        /// </summary>
        private void deEnd_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (deStart.EditValue == null || deEnd.EditValue == null)
            {
                return;
            }
            if ((DateTime)deStart.EditValue > (DateTime)deEnd.EditValue)
            {
                // Example: moving the end before the start sets the start to the end's value, so
                // the saved range is a single day.
                deStart.EditValue = (DateTime)deEnd.EditValue;
            }
            strStartDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd");
            strEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd");
            ini.SetString("AutoStart", "ManualStartDateInAuto", strStartDate);
            ini.SetString("AutoStart", "ManualEndDateInAuto", strEndDate);
            bEnalbeSearchinfoBackupiniflag = true;
        }
        /// <summary>
        /// Only the checkbox state is saved here. Enabling the day selector is handled by the
        /// Checked and Unchecked handlers.
        /// </summary>
        private void cbBiginDateExtend_Click(object sender, RoutedEventArgs e)
        {
            var IsChecked = cbBiginDateExtend.IsChecked.Value;
            // Saved under the keyword-section key that init reads for the extension checkbox.
            ini.SetBoolean("AutoSearch", "TodayOnlineSearchDateExtend", IsChecked);
            bEnalbeSearchinfoBackupiniflag = true;
        }
        /// <summary>
        /// The reporter extension checkbox is saved under the AutoSearchReporter section.
        /// </summary>
        private void cbBiginDateExtend_Reporter_Click(object sender, RoutedEventArgs e)
        {
            var IsChecked = cbBiginDateExtend_Reporter.IsChecked.Value;
            ini.SetBoolean("AutoSearchReporter", "TodayOnlineSearchDateExtend", IsChecked);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Checked and Unchecked also fire when init assigns IsChecked, so the day selector follows
        /// both the loaded value and later clicks.
        /// </summary>
        private void cbBiginDateExtend_Checked(object sender, RoutedEventArgs e)
        {
            cbBiginDateExtendDay.IsEnabled = true;
        }

        private void cbBiginDateExtend_Reporter_Checked(object sender, RoutedEventArgs e)
        {
            cbBiginDateExtendDay_Reporter.IsEnabled = true;
        }

        private void cbBiginDateExtend_Unchecked(object sender, RoutedEventArgs e)
        {
            cbBiginDateExtendDay.IsEnabled = false;
        }

        private void cbBiginDateExtend_Reporter_Unchecked(object sender, RoutedEventArgs e)
        {
            cbBiginDateExtendDay_Reporter.IsEnabled = false;
        }

        private void cbBiginDateExtend_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void cbBiginDateExtend_Reporter_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Maps the combo index to days by adding one: index 0 saves 1 and index 6 saves 7.
        /// </summary>
        private void cbBiginDateExtendDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsInit)
                return;

            // Guards against a cleared selection, which would otherwise save day 0.
            if (cbBiginDateExtendDay.SelectedIndex == -1)
                cbBiginDateExtendDay.SelectedIndex = 0;

            // Example: selecting the fourth entry, index 3, saves 4.
            var day = cbBiginDateExtendDay.SelectedIndex + 1;
            ini.SetInteger("AutoSearch", "TodayOnlineSearchDateExtendDay", day);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// The reporter version. It saves under AutoSearchReporter and uses the same index-plus-one
        /// rule.
        /// </summary>
        private void cbBiginDateExtendDay_Reporter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsInit)
                return;

            if (cbBiginDateExtendDay_Reporter.SelectedIndex == -1)
                cbBiginDateExtendDay_Reporter.SelectedIndex = 0;

            var day = cbBiginDateExtendDay_Reporter.SelectedIndex + 1;
            ini.SetInteger("AutoSearchReporter", "TodayOnlineSearchDateExtendDay", day);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Switching grouping on puts ungrouped keys into group 0, shows only the selected group
        /// (group 0 if none is selected), and saves the whole list.
        /// </summary>
        private void checkBoxEnableGroup_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxEnableGroup.IsChecked == true)
            {
                bEnableAutoSearchGroup = true;
            }
            else
            {
                bEnableAutoSearchGroup = false;
            }
            // GroupEnable is saved immediately, before the list is changed.
            ini.SetBoolean("AutoSearch", "GroupEnable", bEnableAutoSearchGroup);
            if (!bEnableAutoSearchGroup)
            {
                // With grouping off, the view binds to the full list itself rather than to a
                // filtered copy.
                listView1.ItemsSource = _KeywordCollection;
            }
            else
            {
                // When no groups exist, the default group is created, saved, and lbGroup is
                // rebound to the new collection.
                if (ASGroup.colGroup.Count.Equals(0))
                {
                    string groupNames = "기본 그룹◆";
                    ini.SetString("AutoSearch", "Group", groupNames);
                    ASGroup.GetGroupList(groupNames);
                    colGroup = ASGroup.colGroup;
                    lbGroup.ItemsSource = colGroup;
                }

                foreach (var ISC in _KeywordCollection)
                {
                    if (ISC.GroupID == -1)
                    {
                        ISC.GroupID = 0;
                    }
                }
                var query = _KeywordCollection.ToList();
                var _index = lbGroup.SelectedIndex;
                if (_index.Equals(-1))
                {
                    _index = 0;
                }
                // The list view is bound to a filtered copy. Later row moves must go through
                // _KeywordCollection followed by refresh.
                query = query.Where(x => x.GroupID.Equals(_index)).ToList();
                listView1.ItemsSource = query;
                // The rewrite sorts by group and stores the new group-0 assignments under each
                // entry's index.
                RefreshAutoSearchKeyList(1);
                // Renumbering follows the rewrite, so ListIndex matches the sorted order.
                RefreshKeyIndex();
            }
            bEnalbeSearchinfoBackupiniflag = true;
            CheckGroupEnable();
        }

        /// <summary>
        /// The reporter version of the grouping switch, using the reporter group set, view and INI
        /// section.
        /// </summary>
        private void checkBoxEnableGroup_Reporter_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxEnableGroup_Reporter.IsChecked == true)
            {
                bEnableAutoSearchGroup_Reporter = true;
            }
            else
            {
                bEnableAutoSearchGroup_Reporter = false;
            }
            ini.SetBoolean("AutoSearchReporter", "GroupEnable", bEnableAutoSearchGroup_Reporter);
            if (!bEnableAutoSearchGroup_Reporter)
            {
                listView1_Reporter.ItemsSource = _ReporterCollection;
            }
            else
            {
                if (ASGroup_Reporter.colGroup.Count.Equals(0))
                {
                    string groupNames = "기본 그룹◆";
                    ini.SetString("AutoSearchReporter", "Group", groupNames);
                    ASGroup_Reporter.GetGroupList(groupNames);
                    colGroup_Reporter = ASGroup_Reporter.colGroup;
                    lbGroup_Reporter.ItemsSource = colGroup_Reporter;
                }

                foreach (var ISC in _ReporterCollection)
                {
                    if (ISC.GroupID == -1)
                    {
                        ISC.GroupID = 0;
                    }
                }
                var query = _ReporterCollection.ToList();
                var _index = lbGroup_Reporter.SelectedIndex;
                if (_index.Equals(-1))
                {
                    _index = 0;
                }
                query = query.Where(x => x.GroupID.Equals(_index)).ToList();
                listView1_Reporter.ItemsSource = query;
                RefreshAutoSearchKeyList_Reporter(1);
                RefreshKeyIndex_Reporter();
            }
            bEnalbeSearchinfoBackupiniflag = true;
            CheckGroupEnable_Reporter();
        }

        /// <summary>
        /// The setting is saved in both cases. The backup flag is raised only when auto-start is
        /// turned on.
        /// </summary>
        private void StartAutoSearch(object sender, RoutedEventArgs e)
        {
            if (checkBox1.IsChecked == true)
            {
                ini.SetBoolean("AutoStart", "AutoSearch", true);
                bEnalbeSearchinfoBackupiniflag = true;
                return;
            }
            ini.SetBoolean("AutoStart", "AutoSearch", false);
        }

        /// <summary>
        /// Mirrors the checkbox into the field and saves it under SukganBeforeDate in the keyword
        /// section.
        /// </summary>
        private void chkSukganStartDateChangeEnable_Click(object sender, RoutedEventArgs e)
        {
            bSukganStartDateChangeEnable = chkSukganStartDateChangeEnable.IsChecked.Value;
            ini.SetBoolean("AutoSearch", "SukganBeforeDate", bSukganStartDateChangeEnable);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// The reporter flag is saved in the AutoSearchReporter section, so the two lists keep
        /// separate values.
        /// </summary>
        private void chkSukganStartDateChangeEnable_Reporter_Click(object sender, RoutedEventArgs e)
        {
            bSukganStartDateChangeEnable_Reporter = chkSukganStartDateChangeEnable_Reporter.IsChecked.Value;
            ini.SetBoolean("AutoSearchReporter", "SukganBeforeDate", bSukganStartDateChangeEnable_Reporter);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Mirrors the checkbox into the field and saves it under GapanDateChange in the keyword
        /// section.
        /// </summary>
        private void chkGapanDateChangeEnable_Click(object sender, RoutedEventArgs e)
        {
            bGapanDateChangeEnable = chkGapanDateChangeEnable.IsChecked.Value;
            ini.SetBoolean("AutoSearch", "GapanDateChange", bGapanDateChangeEnable);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// The reporter GapanDateChange flag, saved in the reporter section.
        /// </summary>
        private void chkGapanDateChangeEnable_Reporter_Click(object sender, RoutedEventArgs e)
        {
            bGapanDateChangeEnable_Reporter = chkGapanDateChangeEnable_Reporter.IsChecked.Value;
            ini.SetBoolean("AutoSearchReporter", "GapanDateChange", bGapanDateChangeEnable_Reporter);
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Edits the key under a context menu. A key is changed only when exactly one key has the
        /// matching ListIndex, so ListIndex must equal list position.
        /// </summary>
        private void EditKeyword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The key comes from the context menu's DataContext, reached through the clicked
                // MenuItem's parent. A missing link in that chain throws, and the catch only
                // traces it.
                var info = ((e.OriginalSource as MenuItem).Parent as ContextMenu).DataContext as AutoSearchKey;
                var index = _KeywordCollection.IndexOf(info);
                if (index > -1)
                {
                    // nKeywordPos records the edited key's list position.
                    nKeywordPos = index;

                    bool bChanged = false;

                    // These locals hold the media choice to copy to other keys. They are used only
                    // when the user agrees below.
                    string strMedia = "";
                    string strMediaOnline = "";
                    string strMediaAirNews = "";
                    bool bPaperDisable = false;
                    bool bOnlineDisable = false;
                    bool bAirNewsDisable = false;
                    bool bAllSearchOnline = false;
                    
                    // The edit dialog receives the grouping state, the group set, the key's group
                    // and the key itself. The edited values are read back from dialog.ask.
                    var dialog = new AutoSearchKeywordSetWindow(mediaData, bEnableAutoSearchGroup, ASGroup, info.GroupID, info);
                    dialog.Topmost = true;
                    dialog.Owner = this;
                    if (dialog.ShowDialog() == true)
                    {
                        var query = _KeywordCollection.ToList();
                        query = query.Where(x => x.ListIndex.Equals(index)).ToList();
                        if (query.Count.Equals(1))
                        {
                            var AutoSKey = query.First();
                            AutoSKey.Keyword = dialog.ask.Keyword;
                            AutoSKey.ExKeyword = dialog.ask.ExKeyword;
                            AutoSKey.Option = dialog.ask.Option;
                            AutoSKey.OptionRM = dialog.ask.OptionRM;
                            AutoSKey.Media = dialog.ask.Media;
                            AutoSKey.MediaOnline = dialog.ask.MediaOnline;
                            AutoSKey.MediaAirNews = dialog.ask.MediaAirNews;
                            // GroupID can change in the dialog. The rewrite that follows re-sorts
                            // by group when grouping is on, so the key may move to another
                            // position.
                            AutoSKey.GroupID = dialog.ask.GroupID;
                            AutoSKey.PaperDisable = dialog.ask.PaperDisable;
                            AutoSKey.OnlineDisable = dialog.ask.OnlineDisable;
                            AutoSKey.AirNewsDisable = dialog.ask.AirNewsDisable;
                            AutoSKey.CheckFieldTitle = dialog.ask.CheckFieldTitle;
                            AutoSKey.CheckFieldContents = dialog.ask.CheckFieldContents;
                            AutoSKey.CheckFieldReporter = dialog.ask.CheckFieldReporter;
                            AutoSKey.CheckFieldExceptTitleAd = dialog.ask.CheckFieldExceptTitleAd;
                            AutoSKey.CheckFieldExceptPageAd = dialog.ask.CheckFieldExceptPageAd;
                            AutoSKey.IsMorpMode = dialog.ask.IsMorpMode;
                            AutoSKey.IsCustomQueryMode = dialog.ask.IsCustomQueryMode;
                            AutoSKey.CustomQuery = dialog.ask.CustomQuery;
                            AutoSKey.bAllSearchOnline = dialog.ask.bAllSearchOnline;
                            RefreshAutoSearchKeyList(1);
                            RefreshKeyIndex();
                        }

                        // If the dialog reports changed media, the user can copy the same media
                        // selection to the other keys: all keys, or only the selected group's keys
                        // when grouping is on.
                        if (dialog.bChangedSelectedMedia)
                        {
                            var message = "다른 자동검색 키워드에도 선택하신 매체를 동일하게 적용하시겠습니까?";
                            if (bEnableAutoSearchGroup)
                            {
                                message = "해당 그룹의 다른 자동검색 키워드에도 선택하신 매체를 동일하게 적용하시겠습니까?";
                            }

							if (CustomMessageBox.Show(message, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                            {
                                bChanged = true;
                                strMedia = dialog.ask.Media;
                                strMediaOnline = dialog.ask.MediaOnline;
                                strMediaAirNews = dialog.ask.MediaAirNews;
                                bPaperDisable = dialog.ask.PaperDisable;
                                bOnlineDisable = dialog.ask.OnlineDisable;
                                bAirNewsDisable = dialog.ask.AirNewsDisable;
                                bAllSearchOnline = dialog.ask.bAllSearchOnline;
                            }
                        }
                    }
                    // The media copy runs after the dialog has closed and after the edited key has
                    // been rewritten.
                    if (bChanged)
                    {
                        // AllKeywordMediaChange writes each key's media keys by position. After
                        // the rewrite, those positions match the sorted order.
                        AllKeywordMediaChange(strMedia, strMediaOnline, strMediaAirNews, bPaperDisable, bOnlineDisable, bAirNewsDisable, bAllSearchOnline);
                    }
                    listView1.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void EditKeyword_Reporter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The reporter edit applies the name, media, group and disable flags only. Option
                // is always set to AND.
                var info = ((e.OriginalSource as MenuItem).Parent as ContextMenu).DataContext as AutoSearchKey;
                var index = _ReporterCollection.IndexOf(info);
                if (index > -1)
                {
                    // The reporter edit stores the position in nKeywordPos, the same field the
                    // keyword handlers use.
                    nKeywordPos = index;

                    // The reporter dialog receives the reporter grouping state and group set. It
                    // offers no media copy to other entries.
                    var dialog = new AutoSearchReporterSetWindow(mediaData, bEnableAutoSearchGroup_Reporter, ASGroup_Reporter, info.GroupID, info);
                    dialog.Topmost = true;
                    dialog.Owner = this;
                    if (dialog.ShowDialog() == true)
                    {
                        var query = _ReporterCollection.ToList();
                        query = query.Where(x => x.ListIndex.Equals(index)).ToList();
                        if (query.Count == 1)
                        {
                            var AutoSKey = query.First();
                            AutoSKey.Keyword = dialog.ask.Keyword;
                            AutoSKey.Option = "AND";
                            AutoSKey.Media = dialog.ask.Media;
                            AutoSKey.MediaOnline = dialog.ask.MediaOnline;
                            AutoSKey.MediaAirNews = dialog.ask.MediaAirNews;
                            AutoSKey.GroupID = dialog.ask.GroupID;
                            AutoSKey.PaperDisable = dialog.ask.PaperDisable;
                            AutoSKey.OnlineDisable = dialog.ask.OnlineDisable;
                            AutoSKey.AirNewsDisable = dialog.ask.AirNewsDisable;
                            AutoSKey.bAllSearchOnline = dialog.ask.bAllSearchOnline;
                            RefreshAutoSearchKeyList_Reporter(1);
                            RefreshKeyIndex_Reporter();
                        }
                        listView1_Reporter.Items.Refresh();
                    }
                    listView1_Reporter.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies one media selection onto each key in scope and writes it to that key's indexed
        /// INI entries. n tracks the full-list position so skipped keys keep their own values.
        /// </summary>
        private void AllKeywordMediaChange(string strAutoMedia, string strAutoOnlineMedia, string strAutoAirNewsMedia, bool bPaperDisable, bool bOnlineDisable, bool bAirNewsDisable, bool bAllSearchOnline)
        {
            // Each count text is "-" for a disabled medium, or else the number of non-empty
            // underscore-separated codes, computed the same way as in init.
            String countAll;
            if (bPaperDisable)
                countAll = "-";
            else
                countAll = strAutoMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            String countOnlineAll;
            if (bOnlineDisable)
                countOnlineAll = "-";
            else
                countOnlineAll = strAutoOnlineMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            String countAirNewsAll;
            if (bAirNewsDisable)
                countAirNewsAll = "-";
            else
                countAirNewsAll = strAutoAirNewsMedia.Split(new String[] { "_" }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            var n = 0;
            foreach (var info in _KeywordCollection)
            {
                // Example: with grouping on and group 1 selected, entries in groups 0 and 2 are
                // skipped but still advance n. An entry at position 3 therefore still writes to
                // the index-3 keys.
                if (bEnableAutoSearchGroup && info.GroupID != lbGroup.SelectedIndex)
                {
                    n++;
                    continue;
                }
                // The AutoMediaCount key is written from the strAutoMediaCount field that init
                // builds.
                ini.SetString("AutoSearch", "AutoMediaCount" + n.ToString(), strAutoMediaCount);
                ini.SetString("AutoSearch", "AutoMedia" + n.ToString(), strAutoMedia);
                ini.SetString("AutoSearch", "AutoMediaOnline" + n.ToString(), strAutoOnlineMedia);
                ini.SetString("AutoSearch", "AutoMediaAirNews" + n.ToString(), strAutoAirNewsMedia);
                ini.SetBoolean("AutoSearch", "AutoMediaPaperDisable" + n.ToString(), bPaperDisable);
                ini.SetBoolean("AutoSearch", "AutoMediaOnlineDisable" + n.ToString(), bOnlineDisable);
                ini.SetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + n.ToString(), bAirNewsDisable);
                ini.SetBoolean("AutoSearch", "AllSearchOnline" + n.ToString(), bAllSearchOnline);

                // The in-memory key is updated too, so the view and later full rewrites carry the
                // same values as the INI.
                info.Media = strAutoMedia;
                info.MediaOnline = strAutoOnlineMedia;
                info.MediaAirNews = strAutoAirNewsMedia;
                info.PaperDisable = bPaperDisable;
                info.OnlineDisable = bOnlineDisable;
                info.AirNewsDisable = bAirNewsDisable;
                info.bAllSearchOnline = bAllSearchOnline;
                n++;
            }
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Re-saves every accept flag by position rather than just the clicked one. The binding has
        /// already updated Checked on the clicked key.
        /// </summary>
        private void KeywordChecked(object sender, RoutedEventArgs e)
        {
            bEnalbeSearchinfoBackupiniflag = true;
            int n = 0;
            foreach (var ISC in _KeywordCollection)
            {
                // Each position's accept key is written whether or not it changed, so the file
                // always matches the current Checked values.
                if (ISC.Checked == true)
                {
                    ini.SetBoolean("AutoSearch", "AutoSearchAccept" + n.ToString(), true);
                }
                else
                {
                    ini.SetBoolean("AutoSearch", "AutoSearchAccept" + n.ToString(), false);
                }
                n++;
            }
        }

        /// <summary>
        /// The reporter version, writing every reporter accept flag by position.
        /// </summary>
        private void KeywordChecked_Reporter(object sender, RoutedEventArgs e)
        {
            bEnalbeSearchinfoBackupiniflag = true;
            int n = 0;
            foreach (var ISC in _ReporterCollection)
            {
                if (ISC.Checked == true)
                {
                    ini.SetBoolean("AutoSearchReporter", "AutoSearchAccept" + n.ToString(), true);
                }
                else
                {
                    ini.SetBoolean("AutoSearchReporter", "AutoSearchAccept" + n.ToString(), false);
                }
                n++;
            }
        }

        /// <summary>
        /// The row button variant of the edit. The loop only locates the clicked key by position
        /// before opening the dialog.
        /// </summary>
        private void KeywordCorrectBtn(object sender, RoutedEventArgs e)
        {
            // The row's DataContext is the key. IndexOf gives its position in the full list, not
            // in the filtered view.
            var eventInfo = (sender as FrameworkElement).DataContext as AutoSearchKey;
            nKeywordPos = _KeywordCollection.IndexOf(eventInfo);
            int index = 0;
            bool bChanged = false;

            string strMedia = "";
            string strMediaOnline = "";
            string strMediaAirNews = "";
            bool bPaperDisable = false;
            bool bOnlineDisable = false;
            bool bAirNewsDisable = false;
            bool bAllSearchOnline = false;
            foreach (var info in _KeywordCollection)
            {
                if (nKeywordPos == index)
                {
                    var dialog = new AutoSearchKeywordSetWindow(mediaData, bEnableAutoSearchGroup, ASGroup, info.GroupID, info);
                    dialog.Topmost = true;
                    dialog.Owner = this;
                    if (dialog.ShowDialog() == true)
                    {
                        var query = _KeywordCollection.ToList();
                        // The match uses the ListIndex of the key at nKeywordPos, which equals
                        // nKeywordPos once RefreshKeyIndex has run.
                        query = query.Where(x => x.ListIndex.Equals(_KeywordCollection[nKeywordPos].ListIndex)).ToList();
                        var cnt = query.Count;
                        if (cnt.Equals(1))
                        {
                            var AutoSKey = query.First();
                            AutoSKey.Keyword = dialog.ask.Keyword;
                            AutoSKey.ExKeyword = dialog.ask.ExKeyword;
                            AutoSKey.Option = dialog.ask.Option;
                            AutoSKey.OptionRM = dialog.ask.OptionRM;
                            AutoSKey.Media = dialog.ask.Media;
                            AutoSKey.MediaOnline = dialog.ask.MediaOnline;
                            AutoSKey.MediaAirNews = dialog.ask.MediaAirNews;
                            AutoSKey.GroupID = dialog.ask.GroupID;
                            AutoSKey.PaperDisable = dialog.ask.PaperDisable;
                            AutoSKey.OnlineDisable = dialog.ask.OnlineDisable;
                            AutoSKey.AirNewsDisable = dialog.ask.AirNewsDisable;
                            AutoSKey.CheckFieldTitle = dialog.ask.CheckFieldTitle;
                            AutoSKey.CheckFieldContents = dialog.ask.CheckFieldContents;
                            AutoSKey.CheckFieldReporter = dialog.ask.CheckFieldReporter;
                            AutoSKey.CheckFieldExceptTitleAd = dialog.ask.CheckFieldExceptTitleAd;
                            AutoSKey.CheckFieldExceptPageAd = dialog.ask.CheckFieldExceptPageAd;
                            AutoSKey.IsMorpMode = dialog.ask.IsMorpMode;
                            AutoSKey.IsCustomQueryMode = dialog.ask.IsCustomQueryMode;
                            AutoSKey.CustomQuery = dialog.ask.CustomQuery;
                            AutoSKey.bAllSearchOnline = dialog.ask.bAllSearchOnline;
                            RefreshAutoSearchKeyList(1);
                            RefreshKeyIndex();
                        }

                        if (dialog.bChangedSelectedMedia)
                        {
                            var message = "다른 자동검색 키워드에도 선택하신 매체를 동일하게 적용하시겠습니까?";
                            if (bEnableAutoSearchGroup)
                            {
                                message = "해당 그룹의 다른 자동검색 키워드에도 선택하신 매체를 동일하게 적용하시겠습니까?";
                            }

							if (CustomMessageBox.Show(message, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                            {
                                bChanged = true;
                                strMedia = dialog.ask.Media;
                                strMediaOnline = dialog.ask.MediaOnline;
                                strMediaAirNews = dialog.ask.MediaAirNews;
                                bPaperDisable = dialog.ask.PaperDisable;
                                bOnlineDisable = dialog.ask.OnlineDisable;
                                bAirNewsDisable = dialog.ask.AirNewsDisable;
                                bAllSearchOnline = dialog.ask.bAllSearchOnline;
                            }
                        }
                    }
                    // break ends the scan right after the edit, so the loop does not continue over
                    // a list that the edit may have re-sorted.
                    break;
                }
                index++;
            }
            if (bChanged)
            {
                AllKeywordMediaChange(strMedia, strMediaOnline, strMediaAirNews, bPaperDisable, bOnlineDisable, bAirNewsDisable, bAllSearchOnline);
            }
            listView1.Items.Refresh();
        }

        private void KeywordCorrectBtn_Reporter(object sender, RoutedEventArgs e)
        {
            // The reporter row-button edit. It locates the key by position in the same way and
            // forces Option to AND.
            var eventInfo = (sender as FrameworkElement).DataContext as AutoSearchKey;
            nKeywordPos = _ReporterCollection.IndexOf(eventInfo);
            var index = 0;

            foreach (var info in _ReporterCollection)
            {
                if (nKeywordPos == index)
                {
                    var dialog = new AutoSearchReporterSetWindow(mediaData, bEnableAutoSearchGroup_Reporter, ASGroup_Reporter, info.GroupID, info);
                    dialog.Topmost = true;
                    dialog.Owner = this;
                    if (dialog.ShowDialog() == true)
                    {
                        var query = _ReporterCollection.ToList();
                        query = query.Where(x => x.ListIndex.Equals(_ReporterCollection[nKeywordPos].ListIndex)).ToList();
                        if (query.Count == 1)
                        {
                            var AutoSKey = query.First();
                            AutoSKey.Keyword = dialog.ask.Keyword;
                            AutoSKey.Option = "AND";
                            AutoSKey.Media = dialog.ask.Media;
                            AutoSKey.MediaOnline = dialog.ask.MediaOnline;
                            AutoSKey.MediaAirNews = dialog.ask.MediaAirNews;
                            AutoSKey.GroupID = dialog.ask.GroupID;
                            AutoSKey.PaperDisable = dialog.ask.PaperDisable;
                            AutoSKey.OnlineDisable = dialog.ask.OnlineDisable;
                            AutoSKey.AirNewsDisable = dialog.ask.AirNewsDisable;
                            AutoSKey.bAllSearchOnline = dialog.ask.bAllSearchOnline;
                            RefreshAutoSearchKeyList_Reporter(1);
                            RefreshKeyIndex_Reporter();
                        }
                        listView1_Reporter.Items.Refresh();
                    }
                    break;
                }
                index++;
            }
            listView1_Reporter.Items.Refresh();
        }

        /// <summary>
        /// Removes the clicked row's key after confirmation, then rewrites the file and renumbers.
        /// </summary>
        private void KeywordDeleteBtn(object sender, RoutedEventArgs e)
        {
			if (CustomMessageBox.Show("선택하신 검색어 목록을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
            {
                // The clicked row's key is found by reference and collected by its position, so
                // only that one entry is removed.
                var eventInfo = (sender as FrameworkElement).DataContext as AutoSearchKey;
                nKeywordPos = _KeywordCollection.IndexOf(eventInfo);
                List<AutoSearchKey> delss = new List<AutoSearchKey>();
                int n = 0;
                foreach (var ISC in _KeywordCollection)
                {
                    if (nKeywordPos == n)
                    {
                        delss.Add(ISC);
                    }
                    n++;
                }
                foreach (AutoSearchKey del in delss)
                {
                    _KeywordCollection.Remove(del);
                }
                // Rewriting and then renumbering keeps the INI keys and ListIndex contiguous from
                // 0 after the gap.
                RefreshAutoSearchKeyList(1);
                RefreshKeyIndex();
                refresh();
            }
        }
        /// <summary>
        /// The reporter row delete, with the same confirm, collect, remove, rewrite and renumber
        /// order.
        /// </summary>
        private void KeywordDeleteBtn_Reporter(object sender, RoutedEventArgs e)
        {
			if (CustomMessageBox.Show("선택하신 검색어 목록을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
            {
                var eventInfo = (sender as FrameworkElement).DataContext as AutoSearchKey;
                nKeywordPos = _ReporterCollection.IndexOf(eventInfo);
                List<AutoSearchKey> delss = new List<AutoSearchKey>();
                int n = 0;
                foreach (var ISC in _ReporterCollection)
                {
                    if (nKeywordPos == n)
                    {
                        delss.Add(ISC);
                    }
                    n++;
                }
                foreach (AutoSearchKey del in delss)
                {
                    _ReporterCollection.Remove(del);
                }
                RefreshAutoSearchKeyList_Reporter(1);
                RefreshKeyIndex_Reporter();
                refresh_Reporter();
            }
        }

        /// <summary>
        /// Removes by reference. ListIndex is renumbered after the file is rewritten.
        /// </summary>
        private void RemoveKeyword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The key is found through the context menu's DataContext. index is checked so
                // that a key not in the list is not removed.
                var info = ((e.OriginalSource as MenuItem).Parent as ContextMenu).DataContext as AutoSearchKey;
                var index = _KeywordCollection.IndexOf(info);
                if (index > -1)
                {
                    nKeywordPos = index;
					if (CustomMessageBox.Show("선택하신 검색어 목록을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
                    {
                        _KeywordCollection.Remove(info);
                        RefreshAutoSearchKeyList(1);
                        RefreshKeyIndex();
                        listView1.Items.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void RemoveKeyword_Reporter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The reporter context-menu delete follows the same steps on the reporter list.
                var info = ((e.OriginalSource as MenuItem).Parent as ContextMenu).DataContext as AutoSearchKey;
                var index = _ReporterCollection.IndexOf(info);
                if (index > -1)
                {
                    nKeywordPos_Reporter = index;
					if (CustomMessageBox.Show("선택하신 검색어 목록을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
                    {
                        _ReporterCollection.Remove(info);
                        RefreshAutoSearchKeyList_Reporter(1);
                        RefreshKeyIndex_Reporter();
                        listView1_Reporter.Items.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The move handlers act on the full list, not the filtered view. A later save re-sorts by
        /// group when grouping is on, which can undo moves across group boundaries.
        /// </summary>
        private void ToTop1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The key comes from the context menu's DataContext, the row the menu was opened
                // on.
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _KeywordCollection.IndexOf(info);
                // Index 0 is already at the top, and -1 means the key was not found, so only keys
                // further down are moved.
                if (index > 0)
                {
                    _KeywordCollection.Remove(info);
                    _KeywordCollection.Insert(0, info);
                    // ListIndex is renumbered first and the file rewritten second.
                    RefreshKeyIndex();
                    RefreshAutoSearchKeyList(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The reporter move-to-top, with the same index guard.
        /// </summary>
        private void ToTop1_Reporter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _ReporterCollection.IndexOf(info);
                if (index > 0)
                {
                    _ReporterCollection.Remove(info);
                    _ReporterCollection.Insert(0, info);
                    RefreshKeyIndex_Reporter();
                    RefreshAutoSearchKeyList_Reporter(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }

        private void ToUp1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _KeywordCollection.IndexOf(info);
                // Example: the key at 3 is removed and reinserted at 2, so it swaps places with
                // the key that was above it.
                if (index > 0)
                {
                    _KeywordCollection.Remove(info);
                    _KeywordCollection.Insert(index - 1, info);
                    RefreshKeyIndex();
                    RefreshAutoSearchKeyList(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The reporter move-up, with the same index guard and order of steps.
        /// </summary>
        private void ToUp1_Reporter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _ReporterCollection.IndexOf(info);
                if (index > 0)
                {
                    _ReporterCollection.Remove(info);
                    _ReporterCollection.Insert(index - 1, info);
                    RefreshKeyIndex_Reporter();
                    RefreshAutoSearchKeyList_Reporter(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }

        private void ToDown1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _KeywordCollection.IndexOf(info);
                // On the last item IndexOf gives Count - 1 and nothing happens. An item not found
                // gives -1 and is then removed and reinserted at 0.
                if (index < _KeywordCollection.Count - 1)
                {
                    _KeywordCollection.Remove(info);
                    // Example: the key at 2 is removed, which moves the next key into 2, and is
                    // reinserted at 3, so the two swap.
                    _KeywordCollection.Insert(index + 1, info);
                    RefreshKeyIndex();
                    RefreshAutoSearchKeyList(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The reporter move-down, with the same guard against the last position.
        /// </summary>
        private void ToDown1_Reporter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _ReporterCollection.IndexOf(info);
                if (index < _ReporterCollection.Count - 1)
                {
                    _ReporterCollection.Remove(info);
                    _ReporterCollection.Insert(index + 1, info);
                    RefreshKeyIndex_Reporter();
                    RefreshAutoSearchKeyList_Reporter(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void ToBottom1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _KeywordCollection.IndexOf(info);
                if (index < _KeywordCollection.Count - 1)
                {
                    _KeywordCollection.Remove(info);
                    // Add puts the key after every other entry in the list.
                    _KeywordCollection.Add(info);
                    RefreshKeyIndex();
                    RefreshAutoSearchKeyList(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The reporter move-to-bottom, with the same guard as move-down.
        /// </summary>
        private void ToBottom1_Reporter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var contextMenu = (e.OriginalSource as MenuItem).Parent as ContextMenu;
                var info = contextMenu.DataContext as AutoSearchKey;
                int index = _ReporterCollection.IndexOf(info);
                if (index < _ReporterCollection.Count - 1)
                {
                    _ReporterCollection.Remove(info);
                    _ReporterCollection.Add(info);
                    RefreshKeyIndex_Reporter();
                    RefreshAutoSearchKeyList_Reporter(1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Starts a drag only after the pointer moves past the system drag threshold while the left
        /// button is held. Presses on checkboxes and buttons inside a row are left to those
        /// controls.
        /// </summary>
        private void lbGroup_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DependencyObject originalSource = e.OriginalSource as FrameworkElement;
            if (FennevelTools.FindAncestor<CheckBox>(originalSource as UIElement) != null ||
                FennevelTools.FindAncestor<Button>(originalSource as UIElement) != null)
            {
                return;
            }

            // The pointer position is taken relative to the window and compared with
            // _dragStartPoint.
            Point mousePos = e.GetPosition(null);
            Vector diff = _dragStartPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {

                    ListBoxItem lsitBoxItem =
                        FennevelTools.FindVisualParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                    if (lsitBoxItem != null)
                    {
                        // DoDragDrop blocks until the drop ends. It carries the item's
                        // DataContext, which for the group lists is a group name string.
                        DragDrop.DoDragDrop(lsitBoxItem, lsitBoxItem.DataContext, DragDropEffects.Move);
                    }
                }
            }
        }

        /// <summary>
        /// Handles two kinds of drop on a group entry. A dragged group name, which arrives as a
        /// string, reorders groups; a dragged keyword is reassigned to the target group's index.
        /// </summary>
        private void lbGroup_Drop(object sender, DragEventArgs e)
        {
            // The AutoSearchKey lookup is null when a group name is being dragged, and that
            // selects the group-move branch.
            var source = e.Data.GetData(typeof(AutoSearchKey)) as AutoSearchKey;
            if (sender is ListBoxItem)
            {
                // The target is the group name under the pointer. Its list box index is the group
                // index used by GroupID.
                string target = ((ListBoxItem)(sender)).DataContext as String;
                int targetIndex = lbGroup.Items.IndexOf(target);
                if (source == null)
                {
                    string ssource = e.Data.GetData(typeof(string)) as string;
                    int sourceIndex = lbGroup.Items.IndexOf(ssource);
                    // Move rewrites the group string and every key's GroupID, then returns without
                    // the keyword-drop steps.
                    Move(ssource, sourceIndex, targetIndex);
                    return;
                }
                // The target index comes from the list box's position of the name, which is the
                // same index GroupID uses.
                source.GroupID = targetIndex;
                // refresh runs before the rewrite, so the moved key leaves the current group's
                // view immediately.
                refresh();
                RefreshKeyIndex();
                RefreshAutoSearchKeyList(1);
            }
        }
        /// <summary>
        /// The reporter drop handler. It uses lbGroup_Reporter for indexes and Move_Reporter for
        /// group moves.
        /// </summary>
        private void lbGroup_Reporter_Drop(object sender, DragEventArgs e)
        {
            var source = e.Data.GetData(typeof(AutoSearchKey)) as AutoSearchKey;
            if (sender is ListBoxItem)
            {
                string target = ((ListBoxItem)(sender)).DataContext as String;
                int targetIndex = lbGroup_Reporter.Items.IndexOf(target);
                if (source == null)
                {
                    string ssource = e.Data.GetData(typeof(string)) as string;
                    int sourceIndex = lbGroup_Reporter.Items.IndexOf(ssource);
                    Move_Reporter(ssource, sourceIndex, targetIndex);
                    return;
                }
                source.GroupID = targetIndex;
                refresh_Reporter();
                RefreshKeyIndex_Reporter();
                RefreshAutoSearchKeyList_Reporter(1);
            }
        }

        /// <summary>
        /// Moves a group name within colGroup and remaps every keyword's GroupID to match. For
        /// example, with source 1 and target 3, the name is inserted at 4 and then index 1 is
        /// removed, leaving it at 3; keys in groups 2 and 3 shift down to 1 and 2, and keys in
        /// group 1 become group 3.
        /// </summary>
        private void Move(string source, int sourceIndex, int targetIndex)
        {
            if (sourceIndex < targetIndex)
            {
                // The insert happens before the removal. Because removing the earlier source index
                // shifts later items down by one, inserting at targetIndex + 1 ends at
                // targetIndex.
                colGroup.Insert(targetIndex + 1, source);
                colGroup.RemoveAt(sourceIndex);
                foreach (var ISC in _KeywordCollection)
                {
                    if (ISC.GroupID <= targetIndex && ISC.GroupID > sourceIndex)
                    {
                        ISC.GroupID -= 1;
                    }
                    else if (ISC.GroupID == sourceIndex)
                    {
                        ISC.GroupID = targetIndex;
                    }
                }
            }
            else
            {
                // When moving upward, inserting at the target pushes the old entry from
                // sourceIndex to sourceIndex + 1. That is the index removed next. Example: source
                // 3, target 1; insert at 1, remove 4.
                int remIdx = sourceIndex + 1;
                // Count + 1 > sourceIndex + 1 holds for any valid sourceIndex, so the move runs
                // for any group in the list. When source equals target, the insert and the removal
                // cancel out and no GroupID changes.
                if (colGroup.Count + 1 > remIdx)
                {
                    colGroup.Insert(targetIndex, source);
                    colGroup.RemoveAt(remIdx);
                }
                // Keys in groups from target up to just below source move down the list by one.
                // Keys in the moved group take the target index.
                foreach (var ISC in _KeywordCollection)
                {
                    if (ISC.GroupID >= targetIndex && ISC.GroupID < sourceIndex)
                    {
                        ISC.GroupID += 1;
                    }
                    else if (ISC.GroupID == sourceIndex)
                    {
                        ISC.GroupID = targetIndex;
                    }
                }
            }
            // ListIndex values are renumbered before the file is rewritten, so the stored index
            // keys and the in-memory positions agree.
            RefreshKeyIndex();
            // RefreshListAndFile saves the new group string, then re-sorts and saves the entries.
            RefreshListAndFile();
        }

        /// <summary>
        /// The reporter version of Move, with the same index arithmetic on colGroup_Reporter and
        /// _ReporterCollection.
        /// </summary>
        private void Move_Reporter(string source, int sourceIndex, int targetIndex)
        {
            if (sourceIndex < targetIndex)
            {
                colGroup_Reporter.Insert(targetIndex + 1, source);
                colGroup_Reporter.RemoveAt(sourceIndex);
                foreach (var ISC in _ReporterCollection)
                {
                    if (ISC.GroupID <= targetIndex && ISC.GroupID > sourceIndex)
                    {
                        ISC.GroupID -= 1;
                    }
                    else if (ISC.GroupID == sourceIndex)
                    {
                        ISC.GroupID = targetIndex;
                    }
                }
            }
            else
            {
                int remIdx = sourceIndex + 1;
                if (colGroup_Reporter.Count + 1 > remIdx)
                {
                    colGroup_Reporter.Insert(targetIndex, source);
                    colGroup_Reporter.RemoveAt(remIdx);
                }
                foreach (var ISC in _ReporterCollection)
                {
                    if (ISC.GroupID >= targetIndex && ISC.GroupID < sourceIndex)
                    {
                        ISC.GroupID += 1;
                    }
                    else if (ISC.GroupID == sourceIndex)
                    {
                        ISC.GroupID = targetIndex;
                    }
                }
            }
            RefreshKeyIndex_Reporter();
            RefreshListAndFile_Reporter();
        }

        /// <summary>
        /// Writes the group list as names each followed by "◆". For example, groups A and B are
        /// stored as "A◆B◆", the same form init writes for the default group.
        /// </summary>
        private void RefreshListAndFile(bool groupOnly = false)
        {
            // The list box is rebound to colGroup, which can be a new instance after a default
            // group was created.
            lbGroup.ItemsSource = colGroup;
            lbGroup.UpdateLayout();
            var groupNames = "";
            foreach (var str in colGroup)
            {
                groupNames = groupNames + str + "◆";
            }
            ini.SetString("AutoSearch", "Group", groupNames);
            // groupOnly stops after the group string. It is used when names are added or renamed,
            // where no keyword's group index changes.
            if (groupOnly)
            {
                return;
            }
            // Keys are sorted by group so that each group's keys are contiguous. The drop handler
            // relies on this when it maps view positions to list positions.
            _KeywordCollection.Sort(new AutoSearchKeyGroupComparer());
            int n = 0;
            // SearchCount is written first. The loader reads exactly this many indexed entries, so
            // any higher-numbered leftovers in the file are ignored.
            ini.SetString("AutoSearch", "SearchCount", _KeywordCollection.Count.ToString());
            foreach (var ISC in _KeywordCollection)
            {
                // GroupID is recomputed from the key's group name against the current colGroup
                // order. If the name is no longer present, IndexOf yields -1 and the key is stored
                // as ungrouped.
                ISC.GroupID = colGroup.IndexOf(ISC.GroupName);
                ini.SetBoolean("AutoSearch", "AutoSearchAccept" + n.ToString(), ISC.Checked);
                ini.SetString("AutoSearch", "AutoSearch" + n.ToString(), ISC.Keyword);
                ini.SetString("AutoSearch", "AutoExclude" + n.ToString(), ISC.ExKeyword);
                ini.SetString("AutoSearch", "AutoAndOr" + n.ToString(), ISC.Option);
                ini.SetString("AutoSearch", "AutoMedia" + n.ToString(), ISC.Media);
                ini.SetString("AutoSearch", "AutoMediaOnline" + n.ToString(), ISC.MediaOnline);
                ini.SetString("AutoSearch", "AutoMediaAirNews" + n.ToString(), ISC.MediaAirNews);
                ini.SetBoolean("AutoSearch", "AutoMediaPaperDisable" + n.ToString(), ISC.PaperDisable);
                ini.SetBoolean("AutoSearch", "AutoMediaOnlineDisable" + n.ToString(), ISC.OnlineDisable);
                ini.SetBoolean("AutoSearch", "AutoMediaAirNewsDisable" + n.ToString(), ISC.AirNewsDisable);
                ini.SetInteger("AutoSearch", "AutoGroup" + n.ToString(), ISC.GroupID);
                ini.SetBoolean("AutoSearch", "AllSearchOnline" + n.ToString(), ISC.bAllSearchOnline);
                ini.SetString("AutoSearch", "AutoAndOrRM" + n.ToString(), ISC.OptionRM);
                ini.SetBoolean("AutoSearch", "CheckFieldTitle" + n.ToString(), ISC.CheckFieldTitle);
                ini.SetBoolean("AutoSearch", "CheckFieldContents" + n.ToString(), ISC.CheckFieldContents);
                ini.SetBoolean("AutoSearch", "CheckFieldReporter" + n.ToString(), ISC.CheckFieldReporter);
                ini.SetBoolean("AutoSearch", "CheckFieldExceptTitleAd" + n.ToString(), ISC.CheckFieldExceptTitleAd);
                ini.SetBoolean("AutoSearch", "CheckFieldExceptPageAd" + n.ToString(), ISC.CheckFieldExceptPageAd);
                ini.SetBoolean("AutoSearch", "IsMorpMode" + n.ToString(), ISC.IsMorpMode);
                ini.SetBoolean("AutoSearch", "IsCustomQueryMode" + n.ToString(), ISC.IsCustomQueryMode);
                ini.SetString("AutoSearch", "CustomQuery" + n.ToString(), ISC.CustomQuery);

                n++;
            }
        }

        /// <summary>
        /// The reporter version. Its per-entry keys include AutoAndOr but leave out the
        /// keyword-only fields.
        /// </summary>
        private void RefreshListAndFile_Reporter(bool groupOnly = false)
        {
            lbGroup_Reporter.ItemsSource = colGroup_Reporter;
            lbGroup_Reporter.UpdateLayout();
            var groupNames = "";
            foreach (var str in colGroup_Reporter)
            {
                groupNames = groupNames + str + "◆";
            }
            ini.SetString("AutoSearchReporter", "Group", groupNames);
            if (groupOnly)
            {
                return;
            }
            _ReporterCollection.Sort(new AutoSearchKeyGroupComparer());

            int n = 0;
            ini.SetString("AutoSearchReporter", "SearchCount", _ReporterCollection.Count.ToString());
            foreach (var ISC in _ReporterCollection)
            {
                // The reporter GroupID is recomputed from the name against colGroup_Reporter, with
                // -1 for a name no longer present.
                ISC.GroupID = colGroup_Reporter.IndexOf(ISC.GroupName);
                ini.SetBoolean("AutoSearchReporter", "AutoSearchAccept" + n.ToString(), ISC.Checked);
                ini.SetString("AutoSearchReporter", "AutoSearchReporter" + n.ToString(), ISC.Keyword);
                ini.SetString("AutoSearchReporter", "AutoAndOr" + n.ToString(), ISC.Option);
                ini.SetString("AutoSearchReporter", "AutoMedia" + n.ToString(), ISC.Media);
                ini.SetString("AutoSearchReporter", "AutoMediaOnline" + n.ToString(), ISC.MediaOnline);
                ini.SetString("AutoSearchReporter", "AutoMediaAirNews" + n.ToString(), ISC.MediaAirNews);
                ini.SetBoolean("AutoSearchReporter", "AutoMediaPaperDisable" + n.ToString(), ISC.PaperDisable);
                ini.SetBoolean("AutoSearchReporter", "AutoMediaOnlineDisable" + n.ToString(), ISC.OnlineDisable);
                ini.SetBoolean("AutoSearchReporter", "AutoMediaAirNewsDisable" + n.ToString(), ISC.AirNewsDisable);
                ini.SetInteger("AutoSearchReporter", "AutoGroup" + n.ToString(), ISC.GroupID);
                ini.SetBoolean("AutoSearchReporter", "AllSearchOnline" + n.ToString(), ISC.bAllSearchOnline);

                n++;
            }
        }

        /// <summary>
        /// Adds the typed name as a new group at the end. It takes index Count - 1, and every
        /// existing GroupID stays valid.
        /// </summary>
        private void btnGroupAdd_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty box is ignored. A name made only of spaces is accepted.
            if (tbNewGroup.Text == "")
            {
                return;
            }
            bool here = false;
            string eText = tbNewGroup.Text;
            // Duplicate names are compared by exact, case-sensitive string equality; a duplicate
            // leaves the list unchanged and selects the typed text.
            foreach (var str in colGroup)
            {
                if (eText == str)
                {
                    here = true;
                    break;
                }
            }
            if (!here)
            {
                colGroup.Add(eText);
                // A group-only rewrite is enough here, because no entry is assigned to the new
                // group yet.
                RefreshListAndFile(true);
                tbNewGroup.Text = "";
                this.bEnalbeSearchinfoBackupiniflag = true;
            }
            tbNewGroup.SelectAll();
        }
        /// <summary>
        /// The reporter add button. It checks for duplicates in colGroup_Reporter and saves to the
        /// reporter section.
        /// </summary>
        private void btnGroupAdd_Reporter_Click(object sender, RoutedEventArgs e)
        {
            if (tbNewGroup_Reporter.Text == "")
            {
                return;
            }
            bool here = false;
            string eText = tbNewGroup_Reporter.Text;
            foreach (var str in colGroup_Reporter)
            {
                if (eText == str)
                {
                    here = true;
                    break;
                }
            }
            if (!here)
            {
                colGroup_Reporter.Add(eText);
                RefreshListAndFile_Reporter(true);
                tbNewGroup_Reporter.Text = "";
                this.bEnalbeSearchinfoBackupiniflag = true;
            }
            tbNewGroup_Reporter.SelectAll();
        }


        private void lbGroup_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void lbGroup_Reporter_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Delete on a selected group removes it. Keys in later groups move down one index so they
        /// still point at the same names. Keys in the removed group get -1, which
        /// RefreshListAndFile then resolves again from their group name.
        /// </summary>
        private void lbGroup_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && lbGroup.SelectedIndex != -1)
            {
                string item = lbGroup.SelectedItem as string;
                int index = colGroup.IndexOf(item);
                // For the first group, index 0, no GroupID is changed before removal, and the last
                // group skips the adjustment as well. In both cases RefreshListAndFile then
                // resolves GroupIDs from names.
                if (index > 0)
                {
                    if (index < colGroup.Count - 1)
                    {
                        int n = 0;
                        foreach (var ISC in _KeywordCollection)
                        {
                            if (ISC.GroupID > index)
                            {
                                ISC.GroupID -= 1;
                            }
                            else if (ISC.GroupID == index)
                            {
                                ISC.GroupID = -1;
                            }
                            n++;
                        }
                    }
                }
                // Remove by value drops the first entry with that name from the bound collection.
                colGroup.Remove(item);
                RefreshListAndFile();
            }
        }

        /// <summary>
        /// The reporter Delete-key handler, with the same index adjustments on the reporter list.
        /// </summary>
        private void lbGroup_Reporter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && lbGroup_Reporter.SelectedIndex != -1)
            {
                string item = lbGroup_Reporter.SelectedItem as string;
                int index = colGroup_Reporter.IndexOf(item);
                if (index > 0)
                {
                    if (index < colGroup_Reporter.Count - 1)
                    {
                        int n = 0;
                        foreach (var ISC in _ReporterCollection)
                        {
                            if (ISC.GroupID > index)
                            {
                                ISC.GroupID -= 1;
                            }
                            else if (ISC.GroupID == index)
                            {
                                ISC.GroupID = -1;
                            }
                            n++;
                        }
                    }
                }
                colGroup_Reporter.Remove(item);
                RefreshListAndFile_Reporter();
            }
        }

        /// <summary>
        /// Pressing Enter in the new-group box adds a name the same way as the Add button, but does
        /// not raise the backup flag.
        /// </summary>
        private void tbNewGroup_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (tbNewGroup.Text == "")
                {
                    return;
                }
                bool here = false;
                string eText = tbNewGroup.Text;
                foreach (var str in colGroup)
                {
                    if (eText == str)
                    {
                        here = true;
                        break;
                    }
                }
                if (!here)
                {
                    colGroup.Add(eText);
                    RefreshListAndFile(true);
                    tbNewGroup.Text = "";
                }
                tbNewGroup.SelectAll();
            }
        }

        /// <summary>
        /// The reporter Enter-key add, matching the keyword version.
        /// </summary>
        private void tbNewGroup_Reporter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (tbNewGroup_Reporter.Text == "")
                {
                    return;
                }
                bool here = false;
                string eText = tbNewGroup_Reporter.Text;
                foreach (var str in colGroup_Reporter)
                {
                    if (eText == str)
                    {
                        here = true;
                        break;
                    }
                }
                if (!here)
                {
                    colGroup_Reporter.Add(eText);
                    RefreshListAndFile_Reporter(true);
                    tbNewGroup_Reporter.Text = "";
                }
                tbNewGroup_Reporter.SelectAll();
            }
        }

        /// <summary>
        /// Renames the selected group through a dialog that receives the current name and the
        /// stored group string.
        /// </summary>
        private void ModifyGroup_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (lbGroup.SelectedIndex != -1)
            {
                int selIdx = lbGroup.SelectedIndex;
                string item = lbGroup.SelectedItem as string;
                int index = colGroup.IndexOf(item);
                // The raw stored group string is passed to the dialog together with the current
                // name.
                var stringAry = ini.GetString("AutoSearch", "Group");
                AutoSearchGroupNameModifyWindow modifyWindow = new AutoSearchGroupNameModifyWindow(item, stringAry);
                modifyWindow.Owner = this;
                if (modifyWindow.ShowDialog() == true)
                {
                    string result = modifyWindow.strGroupName;
                    // A rename takes effect only if the name actually changed and is not empty.
                    // The new name is inserted at the old position so the indexes of other groups
                    // stay the same.
                    if (result != item && result != "")
                    {
                        colGroup.Remove(item);
                        colGroup.Insert(index, result);
                        // Only the group string is rewritten. Key group indexes do not change,
                        // because the position is preserved.
                        RefreshListAndFile(true);
                        // Removing the selected item from the bound collection can clear the
                        // selection, so the old index is selected again.
                        lbGroup.SelectedIndex = selIdx;
                    }
                }
            }
        }

        /// <summary>
        /// The reporter rename, reading the reporter group string and keeping the renamed group at
        /// its position.
        /// </summary>
        private void ModifyGroup_Reporter_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (lbGroup_Reporter.SelectedIndex != -1)
            {
                int selIdx = lbGroup_Reporter.SelectedIndex;
                string item = lbGroup_Reporter.SelectedItem as string;
                int index = colGroup_Reporter.IndexOf(item);
                var stringAry = ini.GetString("AutoSearchReporter", "Group");
                AutoSearchGroupNameModifyWindow modifyWindow = new AutoSearchGroupNameModifyWindow(item, stringAry);
                modifyWindow.Owner = this;
                if (modifyWindow.ShowDialog() == true)
                {
                    string result = modifyWindow.strGroupName;
                    if (result != item && result != "")
                    {
                        colGroup_Reporter.Remove(item);
                        colGroup_Reporter.Insert(index, result);
                        RefreshListAndFile_Reporter(true);
                        lbGroup_Reporter.SelectedIndex = selIdx;
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation, deletes a group together with all its keywords. sender is the Button
        /// inside the group item, and its DataContext is the group name.
        /// </summary>
        private void DelGroup_MenuItem_Click(object sender, RoutedEventArgs e)
        {
			if (CustomMessageBox.Show("선택하신 관심 키워드 그룹과 그룹에 포함된 키워드를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
            {
                // When sender is not a Button, nothing is deleted even after the user answers Yes.
                var btn = sender as Button;
                if (btn != null)
                {
                    string groupName = btn.DataContext.ToString();
                    // The keyword list is replaced by a filtered copy that drops every key of the
                    // deleted group. The group list box and list view are re-bound afterwards
                    // through RefreshListAndFile and refresh.
                    _KeywordCollection = _KeywordCollection.Where(x => !x.GroupName.Equals(groupName)).ToList();
                    // Removing the name moves later groups down by one. RefreshListAndFile then
                    // recomputes each remaining key's GroupID from its name.
                    colGroup.Remove(groupName);
                    // At least one group is kept after a deletion so the group list and index 0
                    // stay valid.
                    if (colGroup.Count.Equals(0))
                    {
                        // In colGroup the replacement name has no trailing separator; the "◆" is
                        // added only when the group string is written.
                        colGroup.Add("기본 그룹");
                    }
                    RefreshListAndFile();
                    // Selecting group 0 can also raise SelectionChanged, which refreshes the view.
                    lbGroup.SelectedIndex = 0;
                    // Renumbering runs after the rewrite, so ListIndex matches the order written
                    // to the file.
                    RefreshKeyIndex();
                    refresh();
                }
            }
        }

        /// <summary>
        /// The reporter group delete, with the same filtering, fallback group and rebinding on the
        /// reporter side.
        /// </summary>
        private void DelGroup_Reporter_MenuItem_Click(object sender, RoutedEventArgs e)
        {
			if (CustomMessageBox.Show("선택하신 관심 기자 그룹 그룹과 그룹에 포함된 기자명을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true) == MessageBoxResult.Yes)
            {
                var btn = sender as Button;
                if (btn != null)
                {
                    string groupName = btn.DataContext.ToString();
                    _ReporterCollection = _ReporterCollection.Where(x => !x.GroupName.Equals(groupName)).ToList();
                    colGroup_Reporter.Remove(groupName);
                    if (colGroup_Reporter.Count.Equals(0))
                    {
                        colGroup_Reporter.Add("기본 그룹");
                    }
                    RefreshListAndFile_Reporter();
                    lbGroup_Reporter.SelectedIndex = 0;
                    RefreshKeyIndex_Reporter();
                    refresh_Reporter();
                }
            }
        }

        /// <summary>
        /// Copies the per-user INI into Backup\&lt;id&gt;\SearchInfoBackup under a name built from
        /// the local time down to the second ("yyyyMMddHHmmss.ini"). A second backup within the
        /// same second replaces the first.
        /// </summary>
        public void AutoSearchInfoiniBackup()
        {
            try
            {
                var currentDirectory = new Util().GetAppDataPath();
                // The source is the same per-user INI file that the import handler backs up, here
                // built with the platform separator.
                string filename = currentDirectory + Path.DirectorySeparatorChar + "SearchInfo_" + window.ui.strID + ".ini";
                String backupPath = currentDirectory + Path.DirectorySeparatorChar + "Backup";
                DirectoryInfo dirInfo = new DirectoryInfo(backupPath);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                String idPath = backupPath + Path.DirectorySeparatorChar + window.ui.strID;
                DirectoryInfo dirInfoId = new DirectoryInfo(idPath);
                if (!dirInfoId.Exists)
                {
                    dirInfo.Create();
                }

                String folderPath = idPath + Path.DirectorySeparatorChar + "SearchInfoBackup";

                DirectoryInfo iniBackupDir = new DirectoryInfo(folderPath);
                if (!iniBackupDir.Exists)
                {
                    // DirectoryInfo.Create also creates any missing parent folders on the way to
                    // SearchInfoBackup.
                    iniBackupDir.Create();
                }

                // Example: a backup taken at 14:05:09 gets a name ending in "140509.ini", after
                // the eight date digits.
                String fnBackup = folderPath + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ini";

                // An existing file with the same name is deleted first, because File.Copy without
                // the overwrite flag throws when the target exists.
                if (File.Exists(fnBackup))
                {
                    File.Delete(fnBackup);
                }
                // Any failure here, such as a missing source file, is only traced. Closing the
                // dialog still proceeds.
                File.Copy(filename, fnBackup);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Cancel also backs up, because every change has already been written to the INI as it was
        /// made. Cancelling does not roll those changes back.
        /// </summary>
        private void bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            if (bEnalbeSearchinfoBackupiniflag)
            {
                AutoSearchInfoiniBackup();
                // Setting backup stops Window_Closing from making a second copy when Close runs.
                backup = true;
            }
            // DialogResult false tells the ShowDialog caller that the user cancelled, even though
            // the INI already holds the changes.
            base.DialogResult = false;
            base.Close();
        }

        private void bt_confirm_Click(object sender, RoutedEventArgs e)
        {
            if (bEnalbeSearchinfoBackupiniflag)
            {
                AutoSearchInfoiniBackup();
                backup = true;
            }
            // DialogResult true is reported to the caller. The settings were already saved as they
            // were made.
            base.DialogResult = true;
            base.Close();
        }

        /// <summary>
        /// Rebinds the list view to a snapshot of the key list, filtered to the selected group when
        /// grouping is checked.
        /// </summary>
        private void refresh()
        {
            // ToList takes a snapshot, so later changes to _KeywordCollection are not shown until
            // refresh runs again.
            var query = _KeywordCollection.ToList();
            // The filter reads the checkbox, not bEnableAutoSearchGroup. The handlers in this
            // class set the two together.
            if (checkBoxEnableGroup.IsChecked.Value)
            {
                // With no group selected, the whole list is shown even when grouping is on.
                if (!lbGroup.SelectedIndex.Equals(-1))
                {
                    query = query.Where(x => x.GroupID.Equals(lbGroup.SelectedIndex)).ToList();
                }
            }
            listView1.ItemsSource = query;
        }


        /// <summary>
        /// The reporter version, filtered by lbGroup_Reporter when the reporter grouping checkbox
        /// is checked.
        /// </summary>
        private void refresh_Reporter()
        {
            var query = _ReporterCollection.ToList();
            if (checkBoxEnableGroup_Reporter.IsChecked.Value)
            {
                if (!lbGroup_Reporter.SelectedIndex.Equals(-1))
                {
                    query = query.Where(x => x.GroupID.Equals(lbGroup_Reporter.SelectedIndex)).ToList();
                }
            }
            listView1_Reporter.ItemsSource = query;
        }

        /// <summary>
        /// With grouping off the new key starts ungrouped (-1). Its ListIndex is set to the append
        /// position.
        /// </summary>
        private void bt_keyword_add_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens with the selected group, or with -1 when grouping is off.
            int selGroup = lbGroup.SelectedIndex;
            if (!checkBoxEnableGroup.IsChecked.Value)
            {
                selGroup = -1;
            }
            var kWindow = new AutoSearchKeywordSetWindow(mediaData, bEnableAutoSearchGroup, ASGroup, selGroup, null);
            kWindow.Topmost = true;
            kWindow.Owner = this;
            if (kWindow.ShowDialog() == true)
            {
                // A clone of the dialog's key is added, so the dialog's object is not shared with
                // the list.
                var info = kWindow.ask.Clone();
                info.ListIndex = _KeywordCollection.Count;
                _KeywordCollection.Add(info);
                // The rewrite sorts by group when grouping is on, so the new key can land inside
                // its group rather than at the end. RefreshKeyIndex then corrects ListIndex.
                RefreshAutoSearchKeyList(1);
                RefreshKeyIndex();
                refresh();
            }
        }

        /// <summary>
        /// The reporter add, using the reporter dialog, group set and rewrite.
        /// </summary>
        private void bt_keyword_add_Reporter_Click(object sender, RoutedEventArgs e)
        {
            int selGroup = lbGroup_Reporter.SelectedIndex;
            if (!checkBoxEnableGroup_Reporter.IsChecked.Value)
            {
                selGroup = -1;
            }
            var kWindow = new AutoSearchReporterSetWindow(mediaData, bEnableAutoSearchGroup_Reporter, ASGroup_Reporter, selGroup, null);
            kWindow.Topmost = true;
            kWindow.Owner = this;
            if (kWindow.ShowDialog() == true)
            {
                var info = kWindow.ask.Clone();
                info.ListIndex = _ReporterCollection.Count;
                _ReporterCollection.Add(info);
                RefreshAutoSearchKeyList_Reporter(1);
                RefreshKeyIndex_Reporter();
                refresh_Reporter();
            }
        }

        /// <summary>
        /// Checked also fires when init assigns IsChecked, so loading re-saves the period and
        /// raises the backup flag. init clears that flag afterwards.
        /// </summary>
        private void bt_today_Checked(object sender, RoutedEventArgs e)
        {
            ini.SetString("AutoSearch", "SearchDuration", "0");
            bEnalbeSearchinfoBackupiniflag = true;
        }
        private void bt_today_Reporter_Checked(object sender, RoutedEventArgs e)
        {
            ini.SetString("AutoSearchReporter", "SearchDuration", "0");
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Saves "1", which init reads back as the three-day option.
        /// </summary>
        private void bt_recent3_Checked(object sender, RoutedEventArgs e)
        {
            ini.SetString("AutoSearch", "SearchDuration", "1");
            bEnalbeSearchinfoBackupiniflag = true;
        }
        private void bt_recent3_Reporter_Checked(object sender, RoutedEventArgs e)
        {
            ini.SetString("AutoSearchReporter", "SearchDuration", "1");
            bEnalbeSearchinfoBackupiniflag = true;
        }

        /// <summary>
        /// Saves "2", which init reads back as the one-week option.
        /// </summary>
        private void bt_recent1week_Checked(object sender, RoutedEventArgs e)
        {
            ini.SetString("AutoSearch", "SearchDuration", "2");
            bEnalbeSearchinfoBackupiniflag = true;
        }
        private void bt_recent1week_Reporter_Checked(object sender, RoutedEventArgs e)
        {
            ini.SetString("AutoSearchReporter", "SearchDuration", "2");
            bEnalbeSearchinfoBackupiniflag = true;
        }
        /// <summary>
        /// The Click handlers only change the label. The Monday note appears only for the today
        /// option, as it does in init.
        /// </summary>
        private void bt_today_Click(object sender, RoutedEventArgs e)
        {
            chkSukganStartDateChangeEnable.Content = "석간매체만 선택한 키워드 이전 날짜 포함 검색 (월요일 : 최근 4일)";
        }
        private void bt_today_Reporter_Click(object sender, RoutedEventArgs e)
        {
            chkSukganStartDateChangeEnable_Reporter.Content = "석간매체만 선택한 기자명은 이전 날짜 포함 검색 (월요일 : 최근 4일)";
        }
        private void bt_recent3_Click(object sender, RoutedEventArgs e)
        {
            chkSukganStartDateChangeEnable.Content = "석간매체만 선택한 키워드 이전 날짜 포함 검색";
        }
        private void bt_recent3_Reporter_Click(object sender, RoutedEventArgs e)
        {
            chkSukganStartDateChangeEnable_Reporter.Content = "석간매체만 선택한 기자명은 이전 날짜 포함 검색";
        }
        private void bt_recent1week_Click(object sender, RoutedEventArgs e)
        {
            chkSukganStartDateChangeEnable.Content = "석간매체만 선택한 키워드 이전 날짜 포함 검색";
        }
        private void bt_recent1week_Reporter_Click(object sender, RoutedEventArgs e)
        {
            chkSukganStartDateChangeEnable_Reporter.Content = "석간매체만 선택한 기자명은 이전 날짜 포함 검색";
        }

        /// <summary>
        /// Group names are dragged as strings. Refusing them over the keyword list prevents a group
        /// from being dropped among keywords.
        /// </summary>
        private void listView1_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(typeof(string)) != null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }
        private void listView1_Reporter_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(typeof(string)) != null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// A cleared selection, which can happen while the collection changes, leaves the view as
        /// it is.
        /// </summary>
        private void lbGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbGroup.SelectedIndex.Equals(-1))
            {
                return;
            }
            refresh();
        }
        private void lbGroup_Reporter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbGroup_Reporter.SelectedIndex.Equals(-1))
            {
                return;
            }
            refresh_Reporter();
        }

        /// <summary>
        /// The same drag start as for groups, but it carries the row's AutoSearchKey. The Drop
        /// handler picks it up by that type.
        /// </summary>
        private void listView1_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DependencyObject originalSource = e.OriginalSource as FrameworkElement;
            if (FennevelTools.FindAncestor<CheckBox>(originalSource as UIElement) != null ||
                FennevelTools.FindAncestor<Button>(originalSource as UIElement) != null)
            {
                return;
            }
            // The list view handler returns early when the left button is up, before any position
            // is measured.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Point mousePos = e.GetPosition(null);
            Vector diff = _dragStartPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {

                    ListViewItem listViewItem =
                        FennevelTools.FindVisualParent<ListViewItem>(e.OriginalSource as DependencyObject);
                    if (listViewItem != null)
                    {
                        // The dragged data is the AutoSearchKey of the row. The list view's
                        // DragOver rejects string data, and the group drop handler accepts this
                        // key type.
                        DragDrop.DoDragDrop(listViewItem, listViewItem.DataContext, DragDropEffects.Move);
                    }
                }
            }
        }

        private void listView1_Reporter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DependencyObject originalSource = e.OriginalSource as FrameworkElement;
            if (FennevelTools.FindAncestor<CheckBox>(originalSource as UIElement) != null ||
                FennevelTools.FindAncestor<Button>(originalSource as UIElement) != null)
            {
                return;
            }
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Point mousePos = e.GetPosition(null);
            Vector diff = _dragStartPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {

                    ListViewItem listViewItem =
                        FennevelTools.FindVisualParent<ListViewItem>(e.OriginalSource as DependencyObject);
                    if (listViewItem != null)
                    {
                        DragDrop.DoDragDrop(listViewItem, listViewItem.DataContext, DragDropEffects.Move);
                    }
                }
            }
        }

        /// <summary>
        /// Reorders keywords by dragging one row onto another. When grouping is on, the list view
        /// shows only one group. selIdx is that group's first position in the full list and turns
        /// view indexes into list indexes. For example, if the group starts at 5 and view rows 0
        /// and 2 are involved, list positions 5 and 7 are used.
        /// </summary>
        private void listView1_Item_Drop(object sender, DragEventArgs e)
        {
            var source = e.Data.GetData(typeof(AutoSearchKey)) as AutoSearchKey;
            if (sender is ListViewItem)
            {
                // target is the key of the row that was dropped on.
                AutoSearchKey target = ((ListViewItem)(sender)).DataContext as AutoSearchKey;
                int selIdx = 0;
                if (bEnableAutoSearchGroup)
                {
                    // FindIndex returns the first key of the target's group. This is correct only
                    // while group members are contiguous, which the group sort keeps true.
                    selIdx = _KeywordCollection.FindIndex(x => x.GroupID == target.GroupID);
                }
                // targetIndex is the row's view index shifted by the start of its group in the
                // full list.
                int targetIndex = listView1.Items.IndexOf(target) + selIdx;
                if (source != null)
                {
                    int sourceIndex = listView1.Items.IndexOf(source) + selIdx;
                    // The copy is inserted before the original is removed. When the source lies
                    // after the target, the insert pushes the source down one slot, which the
                    // remIdx adjustment below accounts for.
                    if (sourceIndex >= targetIndex)
                    {
                        // Example: with source 4 and target 1, the key is inserted at 1 and the
                        // original moves to 5.
                        _KeywordCollection.Insert(targetIndex, _KeywordCollection[sourceIndex]);
                    }
                    else
                    {
                        // When dragging downward, the copy goes after the target so the item lands
                        // below it. Removing the earlier source then shifts it into the target
                        // slot.
                        _KeywordCollection.Insert(targetIndex + 1, _KeywordCollection[sourceIndex]);
                    }

                    int remIdx = sourceIndex;
                    // Example: source 4, target 1. The copy is inserted at 1, the original moves
                    // to 5, and 5 is removed.
                    if (sourceIndex > targetIndex)
                    {
                        remIdx += 1;
                    }
                    // Example of a downward move: with source 1 and target 3, the key is inserted
                    // at 4 and index 1 is removed, so it ends at 3. When source equals target, the
                    // copy at that index is removed again and the list is unchanged.
                    _KeywordCollection.RemoveAt(remIdx);
                    // refresh runs before the rewrite, so the view is rebound to the new order
                    // first.
                    refresh();
                    RefreshKeyIndex();
                    RefreshAutoSearchKeyList(1);
                }
            }
        }

        /// <summary>
        /// The reporter row drop, with the same view-to-list index mapping and insert-then-remove
        /// order.
        /// </summary>
        private void listView1_Reporter_Item_Drop(object sender, DragEventArgs e)
        {
            var source = e.Data.GetData(typeof(AutoSearchKey)) as AutoSearchKey;
            if (sender is ListViewItem)
            {
                AutoSearchKey target = ((ListViewItem)(sender)).DataContext as AutoSearchKey;
                int selIdx = 0;
                if (bEnableAutoSearchGroup_Reporter)
                {
                    selIdx = _ReporterCollection.FindIndex(x => x.GroupID == target.GroupID);
                }
                int targetIndex = listView1_Reporter.Items.IndexOf(target) + selIdx;
                if (source != null)
                {
                    int sourceIndex = listView1_Reporter.Items.IndexOf(source) + selIdx;
                    if (sourceIndex >= targetIndex)
                    {
                        _ReporterCollection.Insert(targetIndex, _ReporterCollection[sourceIndex]);
                    }
                    else
                    {
                        _ReporterCollection.Insert(targetIndex + 1, _ReporterCollection[sourceIndex]);
                    }

                    int remIdx = sourceIndex;
                    if (sourceIndex > targetIndex)
                    {
                        remIdx += 1;
                    }
                    _ReporterCollection.RemoveAt(remIdx);
                    refresh_Reporter();
                    RefreshKeyIndex_Reporter();
                    RefreshAutoSearchKeyList_Reporter(1);
                }
            }
        }

        /// <summary>
        /// Lets a label toggle its tagged checkbox. A radio button is only ever set, never cleared.
        /// Raising Click afterwards runs the same save handler a direct click would.
        /// </summary>
        private void lb_mouseup(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            // Tag carries the target toggle. A label without a ToggleButton Tag does nothing.
            ToggleButton tb = fe.Tag as ToggleButton;
            if (tb == null)
            {
                return;
            }
            // Radio buttons are only ever checked, because unchecking one would need its siblings
            // updated as well.
            if (fe.Tag is RadioButton)
            {
                //라디오버튼의 경우 해당라인의 버튼 값 전부를 초기화 시키기 번거로우므로 그냥 체크로 만 처리합니다.
                tb.IsChecked = true;
            }
            else
            {
                tb.IsChecked = !tb.IsChecked.Value;
            }
            // Raising Click reaches the toggle's Click handlers. Checked and Unchecked have
            // already fired from the IsChecked change above.
            tb.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        /// <summary>
        /// Catches closes that bypass the two buttons, such as the title-bar close. It backs up
        /// only if something changed and no backup was made yet.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (bEnalbeSearchinfoBackupiniflag && !backup)
            {
                AutoSearchInfoiniBackup();
                backup = true;
            }
        }

        /// <summary>
        /// The full keyword list in saved order. The list views bind to filtered copies of it when
        /// grouping is on, and each entry's position is the index used in its INI key names.
        /// </summary>
        private List<AutoSearchKey> _KeywordCollection = new List<AutoSearchKey>();

        /// <summary>
        /// Holds the keyword group names. init shares its colGroup instance with the colGroup
        /// field.
        /// </summary>
        private AutoSearchGroup ASGroup = new AutoSearchGroup();

        /// <summary>
        /// The full reporter list, indexed the same way under the AutoSearchReporter section.
        /// </summary>
        private List<AutoSearchKey> _ReporterCollection = new List<AutoSearchKey>();

        private AutoSearchGroup ASGroup_Reporter = new AutoSearchGroup();

        /// <summary>
        /// The group names bound to lbGroup. A name's index in this collection is the GroupID used
        /// by entries.
        /// </summary>
        public ObservableCollection<string> colGroup = new ObservableCollection<string>();

        /// <summary>
        /// The main window. The ID, MediaData and the window.si object are reached through it.
        /// </summary>
        public MainWindow window;

        /// <summary>
        /// The media selection source for counts, code strings and the edit dialogs.
        /// </summary>
        private Media mediaData;

        /// <summary>
        /// The per-user settings file, opened in init and written by most handlers.
        /// </summary>
        private INI ini;

        /// <summary>
        /// Raised by saved changes after load. The close paths read it to decide whether to copy
        /// the INI to a backup.
        /// </summary>
        private bool bEnalbeSearchinfoBackupiniflag;

        /// <summary>
        /// The keyword grouping state. It limits the bulk actions, the sorting and the media copy
        /// to the selected group.
        /// </summary>
        private bool bEnableAutoSearchGroup;

        private bool bEnableAutoSearchGroup_Reporter;

        /// <summary>
        /// Holds the last accept flag read during a load pass.
        /// </summary>
        public bool bAutoSearchAccept;

        /// <summary>
        /// Read by the caller after close to decide whether to search over the saved manual range.
        /// </summary>
        public bool bAutoSearchRightNowWithManualDate;

        public bool bPaperMediaSearchDisable;

        public bool bOnlineMediaSearchDisable;

        public bool bAirNewsMediaSearchDisable;

        public bool bSukganStartDateChangeEnable;

        public bool bGapanDateChangeEnable;

        public bool bAutoSearchAccept_Reporter;
        public bool bAutoSearchRightNowWithManualDate_Reporter;


        public bool bOnlineMediaSearchDisable_Reporter;

        public bool bSukganStartDateChangeEnable_Reporter;

        public bool bGapanDateChangeEnable_Reporter;

        /// <summary>
        /// The keyword entry count read from the INI in init, in ReloadIniFile and in the
        /// multi-delete.
        /// </summary>
        public int nSearchCount;

        public string strStartDate;

        public string strEndDate;

        /// <summary>
        /// Filled by the multi-delete with the full-list positions of the removed keys.
        /// </summary>
        public int[] nKeywordCheckedIndex;

        /// <summary>
        /// The position of the last key edited or removed. The keyword and reporter edit handlers
        /// share it.
        /// </summary>
        public int nKeywordPos;


        public int nSearchCount_Reporter;

        public string strStartDate_Reporter;

        public string strEndDate_Reporter;

        public int[] nKeywordCheckedIndex_Reporter;

        public int nKeywordPos_Reporter;



        public int nReporterSearchCount;
        
        public int nReporterSearchCount_Reporter;

        public int active_idx;


        public int active_idx_Reporter;


        /// <summary>
        /// Compared with the pointer position in the drag-start handlers.
        /// </summary>
        private Point _dragStartPoint;

        /// <summary>
        /// Set once a backup is made, so Window_Closing does not make another one.
        /// </summary>
        private bool backup;

        /// <summary>
        /// The summary text built in init. AllKeywordMediaChange writes it to the AutoMediaCount
        /// keys.
        /// </summary>
        public string strAutoMediaCount;
        public string strAutoMedia;
        public string strAutoMediaOnline;
        public string strAutoMediaAirNews;
        public string strAutoMediaPaperCount;
        public string strAutoMediaOnlineCount;
        public string strAutoMediaAirNewsCount;
        /// <summary>
        /// The reporter group names bound to lbGroup_Reporter. init shares this instance with
        /// ASGroup_Reporter.
        /// </summary>
        public ObservableCollection<string> colGroup_Reporter = new ObservableCollection<string>();

		public string strSelectedGroup = "";
        public string strSelectedGroup_Reporter = "";
    }
}
