/*
 * Part of the Article view model: property setters store a value, raise PropertyChanged and, for
 * several flags, push the change out to the owning window, page, scrap list or search results.
 * Derived getters read window settings and media lists to decide paper gamma, which media lists an
 * online article's media name belongs to, and whether the context view is available. The second
 * half places copies of the article (FennevelArticle) on a scrap page, the scrap canvas, a cover
 * page or a page template. Placement assigns z-order, pairs each scrap copy with a thumbnail and
 * registers copies in colFennevelArticle, while RemoveFennevelAritcleAndPage undoes that. The
 * stored polygon string is parsed into points for drawing and bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// Tree check box state; besides notifying, a normal set recomputes the parent page's
        /// tri-state check so the page box follows its articles.
        /// </summary>
        public bool bTreeSelected
        {
            get { return _bTreeSelected; }
            set
            {
                _bTreeSelected = value;
                OnPropertyChanged("bTreeSelected");

                // bTreeCheckWait is a one-shot skip: when SetTreeSelect raised it, the recount is
                // bypassed and the flag cleared, so a bulk change from the page does not feed back
                // into the page.
                if (!bTreeCheckWait)
                {
                    // Counts every checked article on the parent page, including this one with its
                    // new value, since the field was already written above.
                    int nTreeCheckCount = 0;
                    foreach (Article item in Parent_Page.colArticle)
                    {
                        if (item.bTreeSelected)
                            nTreeCheckCount++;
                    }
                    Log4NetUtil.ActionLogWriteToFile("N-001-B-0017");
                    // All checked gives true, some give null (indeterminate) and none give false;
                    // for example 3 of 5 checked calls SetSelect(null), and 0 of 5 calls
                    // SetSelect(false).
                    if (nTreeCheckCount > 0)
                    {
                        if (nTreeCheckCount == Parent_Page.colArticle.Count)
                            Parent_Page.SetSelect(true);
                        else
                            Parent_Page.SetSelect(null);
                    }
                    else
                    {
                        Parent_Page.SetSelect(false);
                    }
                }
                else
                {
                    // Clearing here consumes the flag, so only the one set that follows
                    // SetTreeSelect is silent toward the page.
                    bTreeCheckWait = false;
                }
            }
        }

        /// <summary>
        /// Sets bTreeSelected without the parent page's recount, as Page.SetSelect does for the
        /// page, so a page can select or clear all its articles.
        /// </summary>
        public void SetTreeSelect(bool bSelect)
        {
            // Must be raised before the assignment below, because the setter reads and clears it
            // on this very call.
            bTreeCheckWait = true;
            bTreeSelected = bSelect;
        }

        /// <summary>
        /// Transient highlight: setting true shows focus for two seconds, after which the timer
        /// sets it back to false and raises the change again.
        /// </summary>
        public bool bArticleFocus
        {
            get { return _bArticleFocus; }
            set
            {
                _bArticleFocus = value;
                OnPropertyChanged("bArticleFocus");

                if (value)
                {
                    // The timer is created once, on the first focus, and then reused; the tick
                    // handler closes over this article.
                    if (timerFocus == null)
                    {
                        timerFocus = new DispatcherTimer();
                        timerFocus.Interval = TimeSpan.FromMilliseconds(2000);
                        timerFocus.Tick += delegate
                        {
                            // Stopping first makes the timer one-shot; the following false
                            // assignment takes the value != true path, so it does not restart the
                            // timer.
                            timerFocus.Stop();
                            bArticleFocus = false;
                        };
                    }
                    else if (timerFocus.IsEnabled == true)
                    {
                        // A running timer is stopped and then started again below, so repeated
                        // focus restarts the full two-second period instead of ending early.
                        timerFocus.Stop();
                    }
                    timerFocus.Start();
                }
            }
        }

        /// <summary>
        /// Thumbnail path; it is also written by the strArticleImageLocalPath setter, which derives
        /// it from the full image path.
        /// </summary>
        public string strThmImageLocalPath
        {
            get { return _strThmImageLocalPath; }
            set
            {
                _strThmImageLocalPath = value;
                OnPropertyChanged("strThmImageLocalPath");
            }
        }

        public string strMidImageLocalPath
        {
            // Derives the mid-size image name from the thumbnail name, e.g. "a_thm.jpg" becomes
            // "a_mid.jpg"; a path without "_thm." comes back unchanged.
            get { return strThmImageLocalPath.Replace("_thm.", "_mid."); }
        }

        public string strArticleImageLocalPath
        {
            get { return _strArticleImageLocalPath; }
            set
            {
                _strArticleImageLocalPath = value;
                // For text box, image and compatible articles the same file serves as the
                // thumbnail, so no "_thm" variant is derived.
                if (this.nArticleMode == ArticleMode.TextBoxArticle || this.nArticleMode == ArticleMode.ImageArticle || this.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    strThmImageLocalPath = value;
                }
                else
                {
                    // The ".png" test wins over ".jpg"; e.g. "p1.png" gives "p1_thm.png". Replace
                    // changes every occurrence, and a path with neither extension leaves the old
                    // thumbnail path untouched.
                    if (value.IndexOf(".png") != -1)
                    {
                        strThmImageLocalPath = value.Replace(".png", "_thm.png");
                    }
                    else if (value.IndexOf(".jpg") != -1)
                    {
                        strThmImageLocalPath = value.Replace(".jpg", "_thm.jpg");
                    }
                }
                // Raised after the thumbnail path, so bindings to both see consistent values.
                OnPropertyChanged("strArticleImageLocalPath");
            }
        }

        public string strArticleLogoImageLocalPath
        {
            get { return _strArticleLogoImageLocalPath; }
            set
            {
                _strArticleLogoImageLocalPath = value;
                OnPropertyChanged("strArticleLogoImageLocalPath");
            }
        }
        public string strUserArticleEAZFilePath
        {
            get { return _strUserArticleEAZFilePath; }
            set
            {
                _strUserArticleEAZFilePath = value;
                OnPropertyChanged("strUserArticleEAZFilePath");
            }
        }

        public string strCategory
        {
            get { return _strCategory; }
            set
            {
                _strCategory = value;
                OnPropertyChanged("strCategory");
            }
        }
        public string strReporter
        {
            get { return _strReporter; }
            set
            {
                _strReporter = value;
                OnPropertyChanged("strReporter");
            }
        }
        public string strSubTitle
        {
            get { return _strSubTitle; }
            set
            {
                _strSubTitle = value;
                OnPropertyChanged("strSubTitle");
            }
        }

        public string strTempBoxGUID
        {
            get { return _strTempBoxGUID; }
            set
            {
                _strTempBoxGUID = value;
                OnPropertyChanged("strTempBoxGUID");
            }
        }

        public string strContents
        {
            get { return _strContents; }
            set
            {
                _strContents = value;
                OnPropertyChanged("strContents");
            }
        }

        public bool bIsSelected
        {
            get { return this._bIsSelected; }
            set
            {
                this._bIsSelected = value;
                OnPropertyChanged("bIsSelected");
                // Mirrors this selection onto the articles of the visible search result tab
                // through SelectAction, keyed by strSerial; the single-group tab is checked first,
                // and with neither tab visible only the notification above happens.
                if (this.window.tcSearchResultTab.Visibility == Visibility.Visible)
                {
                    if (this.window.tcSearchResultTab.SelectedContent is SearchGroupType)
                    {
                        SearchGroupType selContent = this.window.tcSearchResultTab.SelectedContent as SearchGroupType;
                        SelectAction(selContent.colAllSearchArticle, this.strSerial, value);
                    }
                }
                else if (this.window.tcSearchResultTotalTab.Visibility == Visibility.Visible)
                {
                    if (this.window.tcSearchResultTotalTab.SelectedContent is SearchGroupTypeTotal)
                    {
                        SearchGroupTypeTotal selContent = this.window.tcSearchResultTotalTab.SelectedContent as SearchGroupTypeTotal;

                        // The total tab holds several search pages, so the selection is applied to
                        // each page's article list.
                        foreach (var item in selContent.colSearchPageTotal)
                        {
                            SelectAction(item.colAllSearchArticle, this.strSerial, value);
                        }
                    }

                }
            }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool bIsScrapListSelected
        {
            get { return _bIsScrapListSelected; }
            set
            {
                _bIsScrapListSelected = value;
                OnPropertyChanged("bIsScrapListSelected");
                // Lets the scrap list tree refresh the check state of this article's group after
                // one member changes.
                this.window.ScrapListTreeViewGrid.GroupSelectCheck(_strGroupName);
            }
        }

        /// <summary>
        /// Not stored: membership in the window's scrap list, matched by strSerial, is the value,
        /// so different Article instances with the same serial all read the same state.
        /// </summary>
        public bool bIsScrapped
        {
            get
            {
                // Linear scan; the cost grows with the number of scrapped articles on every read.
                foreach (Article item in this.window.scrapData.colScrapArticle)
                {
                    if (item.strSerial == this.strSerial)
                        return true;
                }
                return false;
            }
            // Setting true fetches any missing data for the article's mode and adds it to the
            // scrap list; false removes it. Both paths then notify every visible copy with the
            // same serial.
            set
            {
                if (value)
                {
                    // A paper article whose service is disabled cannot be scrapped; this returns
                    // before adding anything and raises no change.
                    if (ShowPaperSearchArticleContextViewEnable == false && this.nArticleMode == ArticleMode.PaperArticle)
                        return;

                    // An online article gets its source URL as the link either when its context
                    // view is unavailable or when the setting asks for the URL on scrap.
                    if (ShowOnlineSearchArticleContextViewEnable == false && this.nArticleMode == ArticleMode.OnlineArticle)
                        strUserMakeArticleLinkURL = strOnlineArticleURL;

                    if (window.setting.bOnlineArticleScrapInsertURLEnable == true && this.nArticleMode == ArticleMode.OnlineArticle)
                        strUserMakeArticleLinkURL = strOnlineArticleURL;

                    if (this.nArticleMode == ArticleMode.OnlineArticle)
                    {
                        // Downloads only when no HTML is cached yet, so scrapping an already
                        // loaded article makes no request; the variant depends on whether the full
                        // text may be shown.
                        if (strOnlineArticleHTML == "")
                        {
                            if (ShowOnlineSearchArticleContextViewEnable == true)
                                DownloadOnlineSearchArticleData(false);
                            else
                                DownloadOnlineSearchArticleDataNoText();
                        }
                    }
                    else if (this.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        if (strOnlineArticleHTML == "")
                            DownloadAirNewsSearchArticleData();
                    }
                    else if ((this.nArticleMode == ArticleMode.PaperArticle) && (window.setting.EnablePaperArticleUpdateCheck == true))
                    {
                        // Paper data is refreshed only when no update time has been recorded yet
                        // and the update check is enabled.
                        if (strPaperArticleLastUpdateDateTime == "")
                        {
                            GetPaperArticlesDataFromServer_V2(false);
                        }
                    }
                    // Temp_ScrapGroup carries the target group chosen before scrapping; clearing
                    // it afterwards keeps a later scrap from reusing the same group.
                    window.AddScrapArticle(this, this.Temp_ScrapGroup);
                    this.Temp_ScrapGroup = null;
                }
                else
                {
                    window.RemoveScrapAricle(this);
                }

                // Raised for this instance; the loops below raise it on other instances with the
                // same serial, since each is a separate object with its own bindings.
                this.OnPropertyChanged("bIsScrapped");

                if (this.window.CurrentViewPage != null)
                {
                    // Only the first matching article on the current page is notified, then the
                    // loop stops.
                    foreach (Article item in this.window.CurrentViewPage.colArticle)
                    {
                        if (item.strSerial == this.strSerial)
                        {
                            item.OnPropertyChanged("bIsScrapped");
                            break;
                        }
                    }
                }

                if (this.window.tcSearchResultTab.Visibility == Visibility.Visible)
                {
                    if (this.window.tcSearchResultTab.SelectedContent is SearchGroupType)
                    {
                        SearchGroupType selContent = this.window.tcSearchResultTab.SelectedContent as SearchGroupType;
                        foreach (Article item in selContent.colAllSearchArticle)
                        {
                            if (item.strSerial == this.strSerial)
                            {
                                item.OnPropertyChanged("bIsScrapped");
                                break;
                            }
                        }
                    }
                }
                else if (this.window.tcSearchResultTotalTab.Visibility == Visibility.Visible)
                {
                    if (this.window.tcSearchResultTotalTab.SelectedContent is SearchGroupTypeTotal)
                    {
                        SearchGroupTypeTotal selContent = this.window.tcSearchResultTotalTab.SelectedContent as SearchGroupTypeTotal;
                        // The break only ends the inner loop, so each search page notifies at most
                        // its first match, and every page is visited.
                        foreach (var searchPage in selContent.colSearchPageTotal)
                        {
                            foreach (Article item in searchPage.colSearchArticle)
                            {
                                if (item.strSerial == this.strSerial)
                                {
                                    item.OnPropertyChanged("bIsScrapped");
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public int nArticleGammaVal
        {
            get { return _nArticleGammaVal; }
            set
            {
                _nArticleGammaVal = value;
                OnPropertyChanged("nArticleGammaVal");
            }
        }

        /// <summary>
        /// The getter reports false while the keyword fill setting is off, but the stored value is
        /// kept, so turning the setting on shows it again with no new set.
        /// </summary>
        public bool bIsPaperKeywordExist
        {
            get
            {
                if (window.setting.PaperViewHighlightKeywordMarkFillEnable == false)
                    return false;

                return _bIsPaperKeywordExist;
            }
            set
            {
                _bIsPaperKeywordExist = value;
                OnPropertyChanged("bIsPaperKeywordExist");
            }
        }

        /// <summary>
        /// Paper gamma is looked up by four characters of the serial starting at index 8; other
        /// modes use 0.
        /// </summary>
        public float fGammaValue
        {
            get
            {
                if (this.nArticleMode == ArticleMode.PaperArticle ||
                    this.nArticleMode == ArticleMode.CropPaperArticle)
                {
                    float fGammaValue = 0.0f;
                    try
                    {
                        // A serial shorter than 12 characters makes Substring throw; the catch
                        // below turns that into 0.
                        fGammaValue = window.setting.GetPaperGamma(_strSerial.Substring(8, 4));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                    return fGammaValue;
                }
                return 0.0f;
            }
        }

        public bool bIsExistVideoClipOnNews
        {
            get { return _bIsExistVideoClipOnNews; }
            set
            {
                _bIsExistVideoClipOnNews = value;
                OnPropertyChanged("bIsExistVideoClipOnNews");
            }
        }

        /// <summary>
        /// Only online articles are tested; membership is an exact, case-sensitive string match of
        /// strMediaData against the list.
        /// </summary>
        public bool IsAirNewsMedia
        {
            get
            {
                bool bResult = false;
                if (this.nArticleMode != ArticleMode.OnlineArticle)
                    return bResult;

                bResult = this.window.MediaData.ListAirNewsMediaInOnlineSearch.Exists(x => x == this.strMediaData);

                return bResult;
            }
        }

        public bool IsNaverSearchMedia
        {
            get
            {
                bool bResult = false;
                if (this.nArticleMode != ArticleMode.OnlineArticle)
                    return bResult;

                bResult = this.window.MediaData.ListNaverMedia.Exists(x => x == this.strMediaData);

                return bResult;
            }
        }

        public bool IsDaumSearchMedia
        {
            get
            {
                bool bResult = false;
                if (this.nArticleMode != ArticleMode.OnlineArticle)
                    return bResult;

                bResult = this.window.MediaData.ListDaumMedia.Exists(x => x == this.strMediaData);

                return bResult;
            }
        }

        /// <summary>
        /// True when the media name is in either of the two lists; non-online articles are always
        /// false.
        /// </summary>
        public bool IsNaverDaumSearchMedia
        {
            get
            {
                if (this.nArticleMode != ArticleMode.OnlineArticle)
                    return false;

                bool bNaverResult = this.window.MediaData.ListNaverMedia.Exists(x => x == this.strMediaData);

                bool bDaumResult = false;
                bDaumResult = this.window.MediaData.ListDaumMedia.Exists(x => x == this.strMediaData);

                if (bNaverResult || bDaumResult)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Display form of the comment count, such as "(12)"; this setter raises no change
        /// notification.
        /// </summary>
        public string strNaverCommentCount
        {
            get { return _strNaverCommentCount; }
            set
            {
                _strNaverCommentCount = value;
            }
        }

        /// <summary>
        /// Number view over the same field: "" gives -1, "(12)" gives 12 after stripping the
        /// parentheses and spaces, and text that does not parse, such as "(n/a)", gives -1.
        /// </summary>
        public int nNaverCommentCount
        {
            get
            {
                if (_strNaverCommentCount == "")
                    return -1;

                int nCount = -1;
                if (int.TryParse(_strNaverCommentCount.Replace("(", "").Replace(")", "").Trim(), out nCount))
                    return nCount;

                return -1;
            }
            set
            {
                // -1 is the "no count" marker and stores "", so it round-trips with the getter;
                // any other value is wrapped, e.g. 5 becomes "(5)".
                if (value == -1)
                {
                    _strNaverCommentCount = "";
                    return;
                }
                _strNaverCommentCount = "(" + value.ToString() + ")";
            }
        }

        /// <summary>
        /// Decides whether a paper article's context view may be shown; non-paper articles and
        /// articles without a media name always may.
        /// </summary>
        public bool ShowPaperSearchArticleContextViewEnable
        {
            get
            {
                if (this.nArticleMode != ArticleMode.PaperArticle)
                    return true;

                if (this.strMediaData == null || this.strMediaData == "")
                    return true;

                bool bResult = true;

                // The media name is mapped to a code and compared with each service entry; a name
                // missing from the map breaks every inner loop, leaving the default true.
                foreach (var item in this.window.MediaData.colServicePaper)
                {
                    foreach (var servicePaper in item.colServicePaper)
                    {
                        if (!window.MediaData.dicMediaNameCode.ContainsKey(this.strMediaData))
                            break;

                        // Only the inner loop breaks on a match, so the outer loop goes on and a
                        // later group with the same code overrides the result; the last match
                        // decides.
                        if (window.MediaData.dicMediaNameCode[this.strMediaData] == servicePaper.strCode)
                        {
                            bResult = servicePaper.bIsEnabled;
                            break;
                        }
                    }
                }
                return bResult;
            }
        }

        /// <summary>
        /// Decides whether an online article's context view may be shown: a code in the service
        /// media list allows it, otherwise the enable mode setting decides, with a final date-based
        /// exception.
        /// </summary>
        public bool ShowOnlineSearchArticleContextViewEnable
        {
            get
            {
                bool bResult = true;
                if (this.nArticleMode != ArticleMode.OnlineArticle)
                    return bResult;

                // A media code found in any service media group allows the view regardless of the
                // mode setting.
                bool bContainsMediaCodeListBySeletedMedia = false;
                foreach (var kindItem in window.MediaData.colServiceOnlineMedia)
                {
                    foreach (var mdeiaItem in kindItem.colServicePaper)
                    {
                        if (this.strOnlineArticleMediaCode == mdeiaItem.strCode)
                        {
                            bContainsMediaCodeListBySeletedMedia = true;
                            break;
                        }
                    }
                }

                if (bContainsMediaCodeListBySeletedMedia)
                    return true;

                // Mode 0 allows all but the one fixed media name while that medium is absent from
                // the search service list; mode 1 denies all; modes 2 and 3 allow only codes in
                // colSearchServiceOnlineMedia; mode 4 allows all; any other mode keeps the default
                // true.
                if (window.setting.nOnlineSearchArticleEnableMode == 0)
                {
                    if (this.strMediaData == "연합뉴스" && window.MediaData.YonhapExistInSearchServiceOnlineMedia == false)
                        bResult = false;
                    else
                        bResult = true;
                }
                else if (window.setting.nOnlineSearchArticleEnableMode == 1)
                    bResult = false;
                else if (window.setting.nOnlineSearchArticleEnableMode == 2 || window.setting.nOnlineSearchArticleEnableMode == 3)
                {
                    bResult = false;
                    foreach (MediumName item in window.MediaData.colSearchServiceOnlineMedia)
                    {
                        if (this.strOnlineArticleMediaCode == item.strCode)
                        {
                            bResult = true;
                            break;
                        }
                    }
                }
                else if (window.setting.nOnlineSearchArticleEnableMode == 4)
                    bResult = true;

                // Last override: with the setting on, the fixed media name is allowed for articles
                // dated on or after a fixed cutoff, even when the rules above denied it.
                if (window.setting.IsYonhapnewsOn && bResult == false)
                {
                    try
                    {
                        DateTime September = new DateTime(2019, 10, 01);
                        // strMediaDate is expected as year-month-day; removing the dashes leaves
                        // eight digits split 4/2/2 into year, month and day.
                        string strYestoday = this.strMediaDate.Replace("-", "");
                        DateTime compareDate = new DateTime(int.Parse(strYestoday.Substring(0, 4)), int.Parse(strYestoday.Substring(4, 2)), int.Parse(strYestoday.Substring(6, 2)));
                        if (this.strMediaData == "연합뉴스" && September <= compareDate)
                        {
                            bResult = true;
                        }
                    }
                    catch(Exception ex)
                    {
                        // A date that is too short or not numeric leaves the article denied; the
                        // exception is only traced.
                        bResult = false;
                        Trace.WriteLine(ex.Message);
                    }
                }

                return bResult;
            }
        }

        public ScrapGroup Parent_ScrapGroup
        {
            get { return _Parent_ScrapGroup; }
            set
            {
                _Parent_ScrapGroup = value;
                OnPropertyChanged("Parent_ScrapGroup");
            }
        }

        /// <summary>
        /// Target group held only for the next scrap: the bIsScrapped setter passes it to
        /// AddScrapArticle and then clears it.
        /// </summary>
        public ScrapGroup Temp_ScrapGroup
        {
            get { return _Temp_ScrapGroup; }
            set
            {
                _Temp_ScrapGroup = value;
                OnPropertyChanged("Temp_ScrapGroup");
            }
        }

        /// <summary>
        /// Every placed copy of this article that was registered through the Add methods;
        /// RemoveFennevelAritcleAndPage takes copies out of it.
        /// </summary>
        public ObservableCollection<FennevelArticle> colFennevelArticle
        {
            get { return _colFennevelArticle; }
            set
            {
                _colFennevelArticle = value;
                OnPropertyChanged("colFennevelArticle");
            }
        }

        /// <summary>
        /// This places an existing or new copy on a cover page without registering it in
        /// colFennevelArticle. The caller owns that bookkeeping. A nZorder of -1 appends on top,
        /// and any explicit order at or above nMaxZorder raises it, so nMaxZorder stays one past
        /// the highest order in use. For example, nMaxZorder 3 with nZorder 7 sets it to 8.
        /// </summary>
        public FennevelArticle CoverEditAddFennevelAritcleAndPageEx(CoverEditWindow _win, CoverPage page, int nZorder = -1, FennevelArticle fennevelArticle = null)
        {
            if (fennevelArticle == null)
                fennevelArticle = new FennevelArticle(this.window, this, _win);
            fennevelArticle.ParentCoverPage = page;

            page.colScrapArticle.Add(fennevelArticle);

            if (nZorder == -1)
            {
                fennevelArticle.nZOrder = page.nMaxZorder;
                page.nMaxZorder++;
            }
            else
            {
                fennevelArticle.nZOrder = nZorder;
                if (nZorder >= page.nMaxZorder)
                    page.nMaxZorder = nZorder + 1;
            }

            // Records the addition with the cover page; the final true argument marks it as an
            // add.
            fennevelArticle.ParentCoverPage.AddCoverPageWork(fennevelArticle, null, null, null, null, true);

            page.OnPropertyChanged("colScrapArticle");
            page.OnPropertyChanged("colScrapArticleThumb");

            // Raised even though colFennevelArticle itself is unchanged here, so views bound to it
            // refresh anyway.
            OnPropertyChanged("colFennevelArticle");

            return fennevelArticle;
        }

        /// <summary>
        /// This is the page-template counterpart of the cover-page method. It has the same z-order
        /// rule and likewise does not add to colFennevelArticle.
        /// </summary>
        public FennevelArticle PageTemplateEditAddFennevelAritcleAndPageEx(PageTemplateSetWindow _win, PageTemplatePage page, int nZorder = -1, FennevelArticle fennevelArticle = null)
        {
            if (fennevelArticle == null)
                fennevelArticle = new FennevelArticle(this.window, this, _win);
            fennevelArticle.ParentPageTemplatePage = page;

            page.colScrapArticle.Add(fennevelArticle);

            if (nZorder == -1)
            {
                fennevelArticle.nZOrder = page.nMaxZorder;
                page.nMaxZorder++;
            }
            else
            {
                fennevelArticle.nZOrder = nZorder;
                if (nZorder >= page.nMaxZorder)
                    page.nMaxZorder = nZorder + 1;
            }

            // Same role as the cover page work record in CoverEditAddFennevelAritcleAndPageEx, but
            // kept by the template page.
            fennevelArticle.ParentPageTemplatePage.AddPageTemplatePageWork(fennevelArticle, null, null, null, null, true);

            page.OnPropertyChanged("colScrapArticle");
            page.OnPropertyChanged("colScrapArticleThumb");

            OnPropertyChanged("colFennevelArticle");

            return fennevelArticle;
        }

        /// <summary>
        /// Places a scrap copy of this article on a page, or on the scrap canvas when page is null,
        /// pairs it with a thumbnail copy and registers it in colFennevelArticle.
        /// </summary>
        public FennevelArticle AddFennevelAritcleAndPageEx(ScrapPage page = null, int nZorder = -1, FennevelArticle fennevelArticle = null)
        {
            FennevelArticle thumbnailFennevelArticle = null;

            // A new copy gets a new thumbnail; a reused copy keeps its thumbnail, and one is
            // created only when it has none.
            if (fennevelArticle == null)
            {
                fennevelArticle = new FennevelArticle(this.window, this, false);
                thumbnailFennevelArticle = new FennevelArticle(this.window, this, true);
            }
            else
            {
                thumbnailFennevelArticle = fennevelArticle.ThumbnailArticle;
                if (thumbnailFennevelArticle == null)
                    thumbnailFennevelArticle = new FennevelArticle(this.window, this, true);
            }

            fennevelArticle.ParentScrapPage = page;
            thumbnailFennevelArticle.ParentScrapPage = page;

            bool bOnScrapCanvas = false;
            if (page == null)
                bOnScrapCanvas = true;

            colFennevelArticle.Add(fennevelArticle);

            if (bOnScrapCanvas == false)
            {
                page.colScrapArticle.Add(fennevelArticle);
                page.colScrapArticleThumb.Add(thumbnailFennevelArticle);
                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");

                // Main copy and thumbnail share one z-order; e.g. with nMaxZorder 5 and nZorder -1
                // both get 5 and the page moves on to 6, while an explicit 9 raises it to 10.
                if (nZorder == -1)
                {
                    fennevelArticle.nZOrder = page.nMaxZorder;
                    thumbnailFennevelArticle.nZOrder = page.nMaxZorder;
                    page.nMaxZorder++;
                }
                else
                {
                    fennevelArticle.nZOrder = nZorder;
                    thumbnailFennevelArticle.nZOrder = nZorder;
                    if (nZorder >= page.nMaxZorder)
                        page.nMaxZorder = nZorder + 1;
                }

                // Records the addition through ScrapWorkUtil; the same call with false is made by
                // RemoveFennevelAritcleAndPage.
                ScrapWorkUtil.AddScrapFennevelArticleWork(fennevelArticle, null, null, null, null, true, null, null, null, null, null, null, -1);

                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");
            }
            else
            {
                // On the canvas the given order is used as is, so the default -1 is stored,
                // nMaxZorder is not touched and no work is recorded.
                fennevelArticle.nZOrder = nZorder;
                thumbnailFennevelArticle.nZOrder = nZorder;

                window.scrapData.colOnScrapCanvasArticle.Add(fennevelArticle);
                window.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
            }

            OnPropertyChanged("colFennevelArticle");
            // The two-way link is set last, after both copies have their page and z-order.
            fennevelArticle.ThumbnailArticle = thumbnailFennevelArticle;
            thumbnailFennevelArticle.ThumbnailParentArticle = fennevelArticle;
            return fennevelArticle;
        }

        /// <summary>
        /// This differs from AddFennevelAritcleAndPageEx by re-registering a reused copy's grouped
        /// children with their own source articles before placing it. It also refreshes the parent
        /// scrap group's list.
        /// </summary>
        public FennevelArticle AddFennevelAritcleAndPage(ScrapPage page = null, int nZorder = -1, FennevelArticle fennevelArticle = null)
        {
            // Unlike AddFennevelAritcleAndPageEx, this puts the grouped children of a reused copy
            // back into their source articles' colFennevelArticle, reversing what
            // RemoveFennevelAritcleAndPage took out.
            FennevelArticle thumbnailFennevelArticle = null;

            if (fennevelArticle == null)
            {
                fennevelArticle = new FennevelArticle(this.window, this, false);
                thumbnailFennevelArticle = new FennevelArticle(this.window, this, true);
            }
            else
            {
                thumbnailFennevelArticle = fennevelArticle.ThumbnailArticle;
                if (thumbnailFennevelArticle == null)
                    thumbnailFennevelArticle = new FennevelArticle(this.window, this, true);
            }

            // Each child belongs to its own ParentArticle, which may be another article, so each
            // of those articles is updated and notified.
            if (fennevelArticle.colFennevelArticle.Count > 0)
            {
                foreach (FennevelArticle item in fennevelArticle.colFennevelArticle)
                {
                    item.ParentArticle.colFennevelArticle.Add(item);
                    item.ParentArticle.OnPropertyChanged("colFennevelArticle");
                }
            }

            bool bOnScrapCanvas = false;
            if (page == null)
                bOnScrapCanvas = true;

            fennevelArticle.ParentScrapPage = page;
            colFennevelArticle.Add(fennevelArticle);

            thumbnailFennevelArticle.ParentScrapPage = page;

            if (bOnScrapCanvas == false)
            {
                page.colScrapArticle.Add(fennevelArticle);
                page.colScrapArticleThumb.Add(thumbnailFennevelArticle);
                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");

                // Same z-order rule as AddFennevelAritcleAndPageEx: -1 appends at nMaxZorder, an
                // explicit value at or above it raises the maximum to value plus one.
                if (nZorder == -1)
                {
                    fennevelArticle.nZOrder = page.nMaxZorder;
                    thumbnailFennevelArticle.nZOrder = page.nMaxZorder;
                    page.nMaxZorder++;
                }
                else
                {
                    fennevelArticle.nZOrder = nZorder;
                    thumbnailFennevelArticle.nZOrder = nZorder;
                    if (nZorder >= page.nMaxZorder)
                        page.nMaxZorder = nZorder + 1;
                }

                ScrapWorkUtil.AddScrapFennevelArticleWork(fennevelArticle, null, null, null, null, true, null, null, null, null, null, null, -1);
            }
            else
            {
                fennevelArticle.nZOrder = nZorder;
                thumbnailFennevelArticle.nZOrder = nZorder;

                window.scrapData.colOnScrapCanvasArticle.Add(fennevelArticle);
                window.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
            }

            // Refreshes the scrap group list holding this article so it reflects the new copy.
            if (this.Parent_ScrapGroup != null)
            {
                this.Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
            }

            OnPropertyChanged("colFennevelArticle");
            fennevelArticle.ThumbnailArticle = thumbnailFennevelArticle;
            thumbnailFennevelArticle.ThumbnailParentArticle = fennevelArticle;
            return fennevelArticle;
        }

        /// <summary>
        /// Builds a child copy with its thumbnail inside an existing grouped copy: the child joins
        /// the group's list, and its thumbnail joins the group thumbnail's list when there is one.
        /// </summary>
        public FennevelArticle AddFennevelAritcleForStoredGrouping(FennevelArticle ParentFennevelArticle)
        {
            FennevelArticle fennevelArticle = new FennevelArticle(this.window, this, false);
            FennevelArticle thumbnailFennevelArticle = new FennevelArticle(this.window, this, true);
            fennevelArticle.ThumbnailArticle = thumbnailFennevelArticle;
            thumbnailFennevelArticle.ThumbnailParentArticle = fennevelArticle;

            // Grouped children get no context menu of their own.
            fennevelArticle.ContextMenu = null;
            thumbnailFennevelArticle.ContextMenu = null;

            fennevelArticle.ParentFennevelArticle = ParentFennevelArticle;
            ParentFennevelArticle.colFennevelArticle.Add(fennevelArticle);

            if (ParentFennevelArticle.ThumbnailArticle != null)
            {
                thumbnailFennevelArticle.ParentFennevelArticle = ParentFennevelArticle.ThumbnailArticle;
                ParentFennevelArticle.ThumbnailArticle.colFennevelArticle.Add(thumbnailFennevelArticle);
            }

            // The child is registered with this article only; it is not put on any page, gets no
            // z-order and raises no change notification.
            colFennevelArticle.Add(fennevelArticle);

            return fennevelArticle;
        }

        /// <summary>
        /// Like CoverEditAddFennevelAritcleAndPageEx, but it also registers the copy in
        /// colFennevelArticle and falls back to the scrap canvas when page is null; cover copies
        /// have no thumbnail.
        /// </summary>
        public FennevelArticle AddFennevelAritcleAndCoverPage(CoverEditWindow _win, CoverPage page, int nZorder = -1, FennevelArticle fennevelArticle = null)
        {
            if (fennevelArticle == null)
                fennevelArticle = new FennevelArticle(this.window, this, _win);

            bool bOnScrapCanvas = false;
            if (page == null)
                bOnScrapCanvas = true;

            fennevelArticle.ParentCoverPage = page;
            colFennevelArticle.Add(fennevelArticle);

            if (bOnScrapCanvas == false)
            {
                page.colScrapArticle.Add(fennevelArticle);

                if (nZorder == -1)
                {
                    fennevelArticle.nZOrder = page.nMaxZorder;
                    page.nMaxZorder++;
                }
                else
                {
                    fennevelArticle.nZOrder = nZorder;
                    if (nZorder >= page.nMaxZorder)
                        page.nMaxZorder = nZorder + 1;
                }

                fennevelArticle.ParentCoverPage.AddCoverPageWork(fennevelArticle, null, null, null, null, true);

                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");
            }
            else
            {
                // On the canvas the raw nZorder is stored, so the default gives -1.
                fennevelArticle.nZOrder = nZorder;

                window.scrapData.colOnScrapCanvasArticle.Add(fennevelArticle);
            }

            if (this.Parent_ScrapGroup != null)
            {
                this.Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
            }

            OnPropertyChanged("colFennevelArticle");

            return fennevelArticle;
        }

        /// <summary>
        /// Page-template version of AddFennevelAritcleAndCoverPage, with the same registration,
        /// canvas fallback and z-order rule.
        /// </summary>
        public FennevelArticle AddFennevelAritcleAndPageTemplatePage(PageTemplateSetWindow _win, PageTemplatePage page, int nZorder = -1, FennevelArticle fennevelArticle = null)
        {
            if (fennevelArticle == null)
                fennevelArticle = new FennevelArticle(this.window, this, _win);

            bool bOnScrapCanvas = false;
            if (page == null)
                bOnScrapCanvas = true;

            fennevelArticle.ParentPageTemplatePage = page;
            colFennevelArticle.Add(fennevelArticle);

            if (bOnScrapCanvas == false)
            {
                page.colScrapArticle.Add(fennevelArticle);

                if (nZorder == -1)
                {
                    fennevelArticle.nZOrder = page.nMaxZorder;
                    page.nMaxZorder++;
                }
                else
                {
                    fennevelArticle.nZOrder = nZorder;
                    if (nZorder >= page.nMaxZorder)
                        page.nMaxZorder = nZorder + 1;
                }

                fennevelArticle.ParentPageTemplatePage.AddPageTemplatePageWork(fennevelArticle, null, null, null, null, true);

                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");
            }
            else
            {
                fennevelArticle.nZOrder = nZorder;

                window.scrapData.colOnScrapCanvasArticle.Add(fennevelArticle);
            }

            if (this.Parent_ScrapGroup != null)
            {
                this.Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
            }

            OnPropertyChanged("colFennevelArticle");

            return fennevelArticle;
        }

        /// <summary>
        /// Undoes a placement: uninitialises the copy and its thumbnail, records the removal,
        /// unregisters grouped children from their source articles, then optionally drops the copy
        /// from colFennevelArticle and from its page or canvas list; it returns true on every path
        /// that completes.
        /// </summary>
        public bool RemoveFennevelAritcleAndPage(FennevelArticle fennevelArticle, bool bFennevelColRemove, bool bPageColRemove)
        {
            fennevelArticle.UnInitFennevelArticle();

            if (fennevelArticle.ThumbnailArticle != null)
                fennevelArticle.ThumbnailArticle.UnInitFennevelArticle();

            // The false flag marks the work entry as a removal, matching the true used when a copy
            // is added.
            ScrapWorkUtil.AddScrapFennevelArticleWork(fennevelArticle, null, null, null, null, false, null, null, null, null, null, null, -1);

            if (fennevelArticle.colFennevelArticle.Count > 0)
            {
                foreach (FennevelArticle item in fennevelArticle.colFennevelArticle)
                {
                    // Reverses the registration made in AddFennevelAritcleAndPage, so a copy
                    // removed here can be placed again with its children restored.
                    item.ParentArticle.colFennevelArticle.Remove(item);
                    item.ParentArticle.OnPropertyChanged("colFennevelArticle");
                }
            }

            // The flags let a caller keep the copy in either collection, for example when it is
            // iterating that collection itself.
            if (bFennevelColRemove)
                colFennevelArticle.Remove(fennevelArticle);

            if (fennevelArticle.ParentScrapPage != null)
            {
                if (bPageColRemove == true)
                {
                    fennevelArticle.ParentScrapPage.colScrapArticle.Remove(fennevelArticle);
                    if (fennevelArticle.ThumbnailArticle != null)
                        fennevelArticle.ParentScrapPage.colScrapArticleThumb.Remove(fennevelArticle.ThumbnailArticle);
                }
            }
            else
            {
                if (bPageColRemove == true)
                {
                    // A copy without a scrap page lives either in the canvas list or, for subtitle
                    // articles, in the subtitle list, chosen by the source article's mode.
                    if (fennevelArticle.ParentArticle.nArticleMode != ArticleMode.SubTitle)
                    {
                        window.scrapData.colOnScrapCanvasArticle.Remove(fennevelArticle);
                        window.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
                    }
                    else
                    {
                        window.scrapData.colSubtitle.Remove(fennevelArticle);
                        window.scrapData.OnPropertyChanged("colScrapPage");
                    }
                }
            }

            if (Parent_ScrapGroup != null)
            {
                Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
            }

            if (fennevelArticle.ParentScrapPage != null)
            {
                fennevelArticle.ParentScrapPage.OnPropertyChanged("colScrapArticle");
                fennevelArticle.ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");
            }

            try
            {
                // An edited copy owns a separate scrap image file; that file is deleted and the
                // path cleared so the copy no longer points at it, while an unedited copy's file
                // is kept.
                if (fennevelArticle.bIsContentsChanged && fennevelArticle.strScrapImageFilePath != "")
                {
                    if (File.Exists(fennevelArticle.strScrapImageFilePath))
                        File.Delete(fennevelArticle.strScrapImageFilePath);

                    fennevelArticle.strScrapImageFilePath = "";
                }
            }
            catch (Exception ex)
            {
                // Any failure while deleting is logged with its HResult and details and not thrown
                // again, so the removal above still stands.
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }

            OnPropertyChanged("colFennevelArticle");

            return true;
        }

        /// <summary>
        /// Parses strCoordinate, a '|'-separated list of "x,y" pairs, scaling by ratio and then
        /// subtracting the margins; e.g. "10,20|30.5,40" with ratio 2 and leftMargin 5 gives
        /// (15,40) and (56,80).
        /// </summary>
        public PointCollection GetCoordinateCollection(double ratio = 1.0, int leftMargin = 0, int topMargin = 0)
        {
            PointCollection points = new PointCollection();

            string[] strCoordinateList = strCoordinate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in strCoordinateList)
            {
                // Entries without a comma, or splitting into anything but exactly two parts, are
                // skipped; a part that is not a number makes double.Parse throw to the caller.
                if ((item.IndexOf(",") != -1))
                {
                    string[] strCoordinate = item.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strCoordinate.Count() == 2)
                    {
                        // The cast to int cuts off the fraction toward zero after scaling and
                        // before the margin is subtracted, so points land on whole pixels.
                        int nX = (int)(double.Parse(strCoordinate[0]) * ratio) - leftMargin;
                        int nY = (int)(double.Parse(strCoordinate[1]) * ratio) - topMargin;
                        points.Add(new System.Windows.Point(nX, nY));
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Bounding box of the coordinate polygon in page pixels; an article without coordinates
        /// gives an empty (0,0,0,0) box.
        /// </summary>
        public Rect GetBoundRect()
        {
            // Starting from Rect.Empty, the first Union gives a zero-size rect at that point and
            // later points grow it; e.g. (10,20) and (30,5) give x 10, y 5, width 20, height 15.
            Rect rect = Rect.Empty;
            foreach (System.Windows.Point pt in GetCoordinateCollection())
                rect.Union(pt);

            return rect.IsEmpty ? new Rect() : rect;
        }

        /// <summary>
        /// Same parsing and truncation as GetCoordinateCollection, but without margins and returned
        /// as a List.
        /// </summary>
        public List<System.Windows.Point> GetCoordinatePointList(double ratio = 1.0)
        {
            List<System.Windows.Point> points = new List<System.Windows.Point>();

            string[] strCoordinateList = strCoordinate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in strCoordinateList)
            {
                if ((item.IndexOf(",") != -1))
                {
                    string[] strCoordinate = item.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strCoordinate.Count() == 2)
                    {
                        int nX = (int)(double.Parse(strCoordinate[0]) * ratio);
                        int nY = (int)(double.Parse(strCoordinate[1]) * ratio);
                        points.Add(new System.Windows.Point(nX, nY));
                    }
                }
            }

            return points;
        }
    }
}
