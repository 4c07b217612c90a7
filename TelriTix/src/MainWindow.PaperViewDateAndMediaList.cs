/*
 * Drives the left-hand date and media panel of the main window: a DevExpress date navigator that
 * marks the days a chosen paper was published, a filterable media tree, and fold buttons for the
 * left panel. Clicks on the navigator are sorted by the element hit. Month-page clicks refresh the
 * published-day marks through GetPublishedDates, while day picks flow into SelectDate, which may
 * move to a server-reported press date before opening the paper, air news or online item.
 * LastPublishedDate and LastPublishedMedia cache the last month and paper fetched, and two
 * DispatcherTimer fields defer work until the navigator or the filter box settles.
 * GetPublishedDates is started without await from several handlers, which is why the
 * unawaited-call warning CS4014 is silenced here.
 */
#pragma warning disable CS4014
#pragma warning disable CS8625

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Editors.DateNavigator;
using String = System.String;

namespace TelriTix {
    public partial class MainWindow : Window, INotifyPropertyChanged {

        #region PaperViewDateSet

        #region MainGridEvents
        
        /// <summary>
        /// Runs on both show and hide. On show it clears the marks and starts a reload. Because
        /// GetPublishedDates is not awaited, its cache check runs before the reset below, and its
        /// own cache write normally lands after it. On hide the reset makes the next show fetch
        /// again.
        /// </summary>
        private void gridPaperViewDateSet_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {

            if (gridPaperViewDateSet.Visibility == Visibility.Visible) {

                // Cleared before the fetch because GetPublishedDates only adds dates and never
                // removes any.
                dnPaperViewDate.SpecialDates.Clear();

                if (this.CurPaperCode != "") {
                    this.GetPublishedDates();
                }
            }

            this.LastPublishedDate = "";
            this.LastPublishedMedia = "";
        }

        /// <summary>
        /// Marks the published days of the month shown by dnPaperViewDate for CurPaperCode. Returns
        /// true when that month is already loaded for the same paper or the fetch succeeds. Returns
        /// false on an empty paper code, an unreadable month, a reply without a comma, or any
        /// exception.
        /// </summary>
        private async Task<Boolean> GetPublishedDates() {

            if(this.CurPaperCode == "") return false;

            try {
                String curmonth = "";
                // The caption of the navigator's header button names the month on screen, which
                // can differ from FocusedDate after paging; FocusedDate is used only when the
                // button is not found.
                Button b = FindVisualChildByNameT<Button>(dnPaperViewDate, "PART_CurrentDateButton");
                if (b == null) {
                    curmonth = dnPaperViewDate.FocusedDate.ToString("yyyyMM");
                } else {
                    // The caption carries Korean year and month markers. Removing spaces, turning
                    // each marker into a dash and appending 1 gives a year-month-1 string that
                    // TryParse reads as the first day of that month. If parsing fails, curmonth
                    // stays empty and the method returns false.
                    string d = b.Content.ToString().Trim().Replace(" ", "").Replace("년", "-").Replace("월", "-") + "1";
                    System.DateTime result;
                    if (System.DateTime.TryParse(d, out result)) {
                        curmonth = result.ToString("yyyyMM");
                    }
                }
                if (curmonth == "") return false;
                // Same month and same paper as the last successful fetch: the marks are already on
                // the navigator, so no request is made.
                if (this.LastPublishedDate == curmonth && this.LastPublishedMedia == this.CurPaperCode) return true;

                // 월간 발행설정을 가져옴
                String APP_SERVER_ADDRESS_URL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/paper/months_paper_service.php";
                String APP_SERVER_ADDRESS_PAR = "paper=" + this.CurPaperCode + "&date=" + curmonth + "&sm_id=" + this.ui.strID + "&dummy=" + new Util().MakeGUID();
                string strData = await this.si.GetHttpDataAsync(APP_SERVER_ADDRESS_URL, APP_SERVER_ADDRESS_PAR, 1, false, 0);
                // Flattens a bracketed, quoted list: spaces, brackets and single quotes are
                // stripped so only comma-separated date strings remain. For example, a reply of
                // two quoted dates becomes "d1,d2".
                strData = strData.Trim();
                strData = strData.Replace(" ", "");
                strData = strData.Replace("[", "");
                strData = strData.Replace("]", "");
                strData = strData.Replace("'", "");

                // With no comma the reply is taken as holding no list; the method returns false
                // and leaves the cache unchanged, so the next call requests again.
                if (strData.IndexOf(",") == -1) return false;

                foreach (String strDate in strData.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
                    // Only ten-character tokens, the length of a yyyy-MM-dd date, are parsed.
                    // Other tokens are dropped silently, and a token that still fails to parse is
                    // traced and skipped, so one bad entry does not stop the rest.
                    if (strDate.Length == 10) {
                        try {
                            DateTime aDate = DateTime.Parse(strDate);
                            dnPaperViewDate.SpecialDates.Add(aDate);
                        } catch (Exception ee) {
                            System.Diagnostics.Trace.WriteLine(ee.Message);
                        }
                    }
                }

                // Forces the navigator to redraw with the newly added special dates.
                dnPaperViewDate.UpdateLayout();

                // The cache is written only after the list was processed without an outer
                // exception, so a failed fetch is retried on the next call.
                this.LastPublishedDate = curmonth;
                this.LastPublishedMedia = this.CurPaperCode;

            } catch (Exception e1) {
                System.Diagnostics.Trace.WriteLine(e1.Message);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// One-shot: the timer stops itself first, so each Start from the year-page click yields a
        /// single run. It then checks the navigator for up to 101 passes, sleeping 10 ms between
        /// them. A month page triggers loading the marks, a decade page ends the wait with nothing
        /// to load, and a collapsed panel ends it silently.
        /// </summary>
        private void PublishedDateRefreshTimer_Tick(object sender, EventArgs e) {

            this.PublishedDateRefreshTimer.Stop();

            try {

                if (dnPaperViewDate.Visibility == Visibility.Collapsed) return;

                for (int i = 0; i <= 100; i++) {

                    if (dnPaperViewDate.Visibility == Visibility.Collapsed) return;

                    if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Month) { 
                        this.GetPublishedDates();
                        break;
                    }
                    if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Decade) {
                        break;
                    }

                    System.Threading.Thread.Sleep(10);
                }
                    
            } catch (Exception e1) {
                System.Diagnostics.Trace.WriteLine(e1.Message);
            }
        }

        /// <summary>
        /// Has no body; day selection is driven by dnPaperViewDate_PreviewMouseLeftButtonUp.
        /// </summary>
        private void dnPaperViewDate_SelectedDatesChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Sorts a mouse-up on the navigator by the element under the pointer. Only three kinds of
        /// hit count as picking a day: the today button, one of three named borders, or an unnamed
        /// text block holding a number from 1 to 31. Every other hit only refreshes the
        /// published-day marks when a month page is showing.
        /// </summary>
        private void dnPaperViewDate_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {

            bool bIsToday = false;

            // 오늘날짜 버튼
            if (e.OriginalSource.GetType() == typeof(Button)) {
                // The today button falls through to select DateTime.Today below; any other button
                // only refreshes the marks and returns.
                if ((e.OriginalSource as Button).Name == "PART_TodayButton") {
                    bIsToday = true;
                } else {
                    if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Month) { 
                        this.GetPublishedDates();
                    }
                    return;
                }

            // 날짜버튼 빈칸
            } else if (e.OriginalSource.GetType() == typeof(Border)) {
                // Of all borders, only these three names lead on to a day pick; any other border
                // is handled like a navigation click.
                if (((Border)(e.OriginalSource)).Name == "BorderToday" || ((Border)(e.OriginalSource)).Name == "BorderFocused" || ((Border)(e.OriginalSource)).Name == "BorderSelected") {
                } else {
                    if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Month) { 
                        this.GetPublishedDates();
                    }
                    return;
                }

            // 날짜버튼 글씨부분
            } else if (e.OriginalSource.GetType() == typeof(TextBlock)) {
                // A named text block is never taken as a day number.
                if (((TextBlock)(e.OriginalSource)).Name != "") {
                    if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Month) { 
                        this.GetPublishedDates();
                    }
                    return;
                }

                int iClickDate = 0;
                // The text must parse as a whole number from 1 to 31: "7" passes, while "0", "32"
                // or a word does not.
                if (!int.TryParse(((TextBlock)(e.OriginalSource)).Text, out iClickDate) || iClickDate < 1 || iClickDate > 31) {

                    if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Month) { 
                        this.GetPublishedDates();
                    }
                    return;
                }

            } else {

                // A click on any other element of a month page only refreshes the marks.
                if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Month) { 
                    this.GetPublishedDates();
                    return;
                }

                // 년 페이지
                if (dnPaperViewDate.CalendarView == DateNavigatorCalendarView.Year) {

                    // Created and wired once on first need with a 1 ms interval, then reused.
                    // Stopping a running timer before Start restarts its interval rather than
                    // queuing a second tick.
                    if (this.PublishedDateRefreshTimer == null) {
                        this.PublishedDateRefreshTimer = new System.Windows.Threading.DispatcherTimer {
                            Interval = TimeSpan.FromMilliseconds(1),
                        };
                        this.PublishedDateRefreshTimer.Tick += PublishedDateRefreshTimer_Tick;
                    }

                    if (this.PublishedDateRefreshTimer.IsEnabled) {
                        this.PublishedDateRefreshTimer.Stop();
                    }

                    this.PublishedDateRefreshTimer.Start();
                }
                return;
                
            }

            // Reached only for a day pick: the today button, one of the three borders, or a valid
            // day number.
            Log4NetUtil.ActionLogWriteToFile("N-001-B-0005");

            DateTime dt = DateTime.Today;
            // For any pick other than today, the navigator's FocusedDate is taken as the chosen
            // day.
            if (bIsToday == false) dt = dnPaperViewDate.FocusedDate;

            // The date editors of the paper, air news and online menu bars are all kept on the
            // same day.
            dePaperViewDateMenuBar.SelectedDate = dt; // old tabpaper
            deAirNewsViewDateMenuBar.SelectedDate = dt; // old tabairnews
            deOnlineViewDateMenuBar.SelectedDate = dt; // old tabonline

            this.SelectDate(dt);
        }

        /// <summary>
        /// Makes selecteddate the current date and opens the current item for it. Only one kind is
        /// opened, in priority order paper, air news, online, chosen by the first non-empty code.
        /// </summary>
        private void SelectDate(DateTime selecteddate) {

            // Compares year, month and day only, so picking the same date again does nothing
            // whatever its time of day.
            if (this.CurDate.Year == selecteddate.Year && this.CurDate.Month == selecteddate.Month && this.CurDate.Day == selecteddate.Day) {
                return;
            }

            this.CurDate = selecteddate;
            // The button caption uses Korean year, month and day markers with no leading zeros.
            this.btnSetDate.Content = this.CurDate.ToString("yyyy년 M월 d일");

            if(this.CurPaperCode != "") {
                String LastPaperCode = this.CurPaperCode;
                String LastDate = this.CurDate.ToString("yyyyMMdd");
                try {
                    // For papers where mediaData.IsWMPaper holds, the day may be replaced by the
                    // press date from GetLastPressDate. When it differs, every date control and
                    // CurDate move to it, so the calendar and caption show the day actually
                    // opened.
                    if (this.mediaData.IsWMPaper(this.CurPaperCode)) {
                        String PublishDateString = GetLastPressDate(this.CurPaperCode, LastDate);

                        if (PublishDateString != LastDate) {
                            DateTime oDatePublishDate = DateTime.ParseExact(PublishDateString, "yyyyMMdd", null);
                            dnPaperViewDate.FocusedDate = oDatePublishDate;
                            dePaperViewDateMenuBar.SelectedDate = oDatePublishDate;
                            deAirNewsViewDateMenuBar.SelectedDate = oDatePublishDate;
                            deOnlineViewDateMenuBar.SelectedDate = oDatePublishDate;
                            this.CurDate = oDatePublishDate;
                            LastDate = this.CurDate.ToString("yyyyMMdd");
                            this.btnSetDate.Content = this.CurDate.ToString("yyyy년 M월 d일");
                       } 
                    }
                } catch (Exception e1) {
                    // If the reported date fails to parse, the paper opens on the chosen day,
                    // because LastDate is reassigned only after ParseExact succeeds.
                    System.Diagnostics.Trace.WriteLine(e1.Message);
				}
                // LastPaperCode was copied before the lookup, so the paper opened is the one that
                // was current when the day was chosen.
                OpenPaper(LastPaperCode, LastDate, "", null);
            } else if (this.CurAirNewsCode != "") {
                String LastAirNewsCode = this.CurAirNewsCode;
                String LastDate2 = this.CurDate.ToString("yyyyMMdd");

                OpenAirNews(LastAirNewsCode, LastDate2);
            } else if (this.CurOnlineCode != "") {
                String LastOnlineCode = this.CurOnlineCode;
                String LastDate3 = this.CurDate.ToString("yyyyMMdd");

                OpenOnline(LastOnlineCode, LastDate3);
            }
        }

        /// <summary>
        /// Returns the press date for _code on _date in yyyyMMdd form. It falls back to _date
        /// itself when the request throws, returns blank text, or returns something that is not
        /// eight characters once dashes are removed. The result is used directly rather than
        /// awaited, so SelectDate continues only after this returns.
        /// </summary>
        private String GetLastPressDate(String _code, String _date) {
            String PublishDateString = _date;

            try {
                String APP_SERVER_ADDRESS_URL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/wm_paper_pub.php";
                String APP_SERVER_ADDRESS_PAR = "paper=" + _code + "&date=" + _date + "&dummy=" + new Util().MakeGUID();
                string strData;
                { 
                    // 서버에서 발행정보 가져오기
                    strData = this.si.GetHttpData(APP_SERVER_ADDRESS_URL, APP_SERVER_ADDRESS_PAR, 1, false, 5000);
                    strData = strData.Trim();
                    if(strData != "") { 
                        // Dashes are removed so a yyyy-MM-dd reply becomes the eight-digit
                        // yyyyMMdd form. Any other length, such as a message or a date with a
                        // time, keeps the fallback.
                        strData = strData.Replace("-", "");
                        if (strData.Length == 8) {
                            PublishDateString = strData;
                        }
                    }
                }

            } catch (Exception e1) {
                System.Diagnostics.Trace.WriteLine(e1.Message);
            }

            return PublishDateString;
        }

        // 언론사 펼치기
        private void btnSetMedia_Click(object sender, RoutedEventArgs e) {
            // Toggles the left stack between the media tree and the article tree by resizing two
            // named grid rows and switching visibility. The media tree opens only when its grid is
            // Collapsed; any other state takes the branch back to articles.
            if(gridPaperViewMediumList.Visibility == Visibility.Collapsed) {

                // A star height gives the media row all free space while the article row drops to
                // zero pixels. The rows are matched by name, so a renamed row is simply not
                // resized.
                foreach (RowDefinition rd in PaperViewSetPanel.RowDefinitions) {
                    if (rd.Name == "MediumTreeRow") {
                        rd.Height = new GridLength(1, GridUnitType.Star);
                    } else if (rd.Name == "ArticleTreeRow") {
                        rd.Height = new GridLength(0, GridUnitType.Pixel);
                    } 
                }

                Log4NetUtil.ActionLogWriteToFile("N-001-B-0007");

                gridPaperViewMediumList.Visibility = Visibility.Visible;
                gridPageViewArticleList.Visibility = Visibility.Hidden;
            } else {
                // With no article items source, or while CurAirNewsMedium is set, the click leaves
                // the media tree showing.
                if (treeArticleList.ItemsSource == null) return;

                if (this.CurAirNewsMedium != null) return;

                foreach (RowDefinition rd in PaperViewSetPanel.RowDefinitions) {
                    if (rd.Name == "MediumTreeRow") {
                        rd.Height = new GridLength(0, GridUnitType.Pixel);
                    } else if (rd.Name == "ArticleTreeRow") {
                        rd.Height = new GridLength(1, GridUnitType.Star);
                    } 
                }

                Log4NetUtil.ActionLogWriteToFile("N-001-B-0033");

                gridPaperViewMediumList.Visibility = Visibility.Hidden;
                gridPageViewArticleList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs 600 ms after the last change in tbMediaListFilter. It scrolls the media tree to the
        /// top, resets the expansion of the top-level group rows, and flags each MediumName whose
        /// strName contains the filter text through bIsSearched. It then sets strSearchedMediaCount
        /// to "[ n ]" and brings the first hit, or the first paper, into view. Any exception is
        /// traced and ends the pass.
        /// </summary>
        private void MediaListFilterTimer_Tick(object sender, EventArgs e) {

            this.MediaListFilterTimer.Stop();

            try {

                // 언론사 검색하면 스크롤이 맨 위로 가도록 
                var parent = this.FindVisualChild<ScrollViewer>(treeMediumList);
                parent.ScrollToVerticalOffset(0);
                treeMediumList.UpdateLayout();

                // Index 0 is the first top-level group. Each expansion change below is followed by
                // UpdateLayout, so the next ContainerFromIndex works against the new layout.
                TreeViewItem tvi = (TreeViewItem) treeMediumList.ItemContainerGenerator.ContainerFromIndex(0);
                if(tvi != null) {
                    if(tvi.IsExpanded) {
                        tvi.IsExpanded = false; // 서버지역 카테고리 언론사 contract
                        treeMediumList.UpdateLayout();
                    }

                    // With two groups, group 1 is expanded and then collapsed, ending collapsed.
                    // With three, group 1 is opened, group 2 and then group 1 are closed, and
                    // group 0 is reopened, leaving only group 0 open.
                    if(this.mediaData.colServiceMedium.Count == 2) {
                        TreeViewItem tmpTvi = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(1);
                        if ((tmpTvi.DataContext as MediumGroup) != null && tmpTvi.IsExpanded == false) {
                            tmpTvi.IsExpanded = true; // 주요언론사 카테고리 언론사 expand
                            treeMediumList.UpdateLayout();
                        }
                        if ((tmpTvi.DataContext as MediumGroup) != null && tmpTvi.IsExpanded) {
                            tmpTvi.IsExpanded = false; // 주요언론사 카테고리 언론사 contract
                            treeMediumList.UpdateLayout();
                        }
                    } else if(this.mediaData.colServiceMedium.Count == 3) {
                        TreeViewItem tmpTvi1 = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(1);
                        if ((tmpTvi1.DataContext as MediumGroup) != null && tmpTvi1.IsExpanded == false) {
                            tmpTvi1.IsExpanded = true; // 주요언론사 카테고리 언론사 expand
                            treeMediumList.UpdateLayout();
                        }

                        TreeViewItem tmpTvi2 = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(2);
                        if ((tmpTvi2.DataContext as MediumGroup) != null && tmpTvi2.IsExpanded) {
                            tmpTvi2.IsExpanded = false; // 지방지 카테고리 언론사 contract
                            treeMediumList.UpdateLayout();
                        }

                        if ((tmpTvi1.DataContext as MediumGroup) != null && tmpTvi1.IsExpanded) {
                            tmpTvi1.IsExpanded = false; // 주요언론사 카테고리 언론사 contract
                            treeMediumList.UpdateLayout();
                        }

                        if (tvi.IsExpanded == false) {
                            tvi.IsExpanded = true; // 서버지역 카테고리 언론사 expand
                            treeMediumList.UpdateLayout();
                        }
                    }
                }

                // Both sides are upper-cased before comparing, which makes the match
                // case-insensitive.
                String strSearch = tbMediaListFilter.Text.ToUpper();

                int inPaperCount1 = 0;
                int inPaperCount2 = 0;
                int inPaperCount3 = 0;

                // The first paper in tree order serves as the scroll target when the filter is too
                // short or matches nothing.
                MediumName firstPaper = null;

                int loop = 0;
                // Clears every search flag and sums the rows of each kind for group indexes 0, 1
                // and 2: its papers plus one for the kind itself. Groups past the third are
                // cleared but not counted. Example: group 0 with kinds of 3 and 4 papers gives
                // inPaperCount1 = 4 + 5 = 9.
                foreach (MediumGroup oGroup in this.mediaData.colServiceMedium) {
                    foreach (MediumKind oMediumKind in oGroup.colServicePaper) {
                        foreach(MediumName oName in oMediumKind.colServicePaperExceptSearchOnlyPaper) {
                            if (firstPaper == null) firstPaper = oName;

                            oName.bIsSearched = false;
                        }

                        if (loop == 0) {
                            inPaperCount1 += oMediumKind.colServicePaper.Count() + 1;   // 하위 언론사 합 개수 +1 카테고리
                        } else if (loop == 1) {
                            inPaperCount2 += oMediumKind.colServicePaper.Count() + 1;   // 하위 언론사 합 개수 +1 카테고리
                        } else if (loop == 2) {
                            inPaperCount3 += oMediumKind.colServicePaper.Count() + 1;   // 하위 언론사 합 개수 +1 카테고리
                        }
                    }
                    loop++;
                }

                // Fewer than two characters, including an empty box, counts as no search. Flags
                // stay cleared, the list goes back to its first paper and the count shows "[ 0 ]".
                // If tvi is null, GetVirtualTreeViewItem returns null at once and nothing scrolls.
                if (strSearch.Length < 2)
                {
                    if (firstPaper != null) GetVirtualTreeViewItem(tvi, firstPaper);
                    strSearchedMediaCount = "[ 0 ]";

                    return;
                }

                // inTotalCateCount counts the kind and paper rows that come before the first hit
                // in tree order, leaving out the hit's own kind row. The comparisons below use it
                // to find which group holds the hit.
                int totalcount = 0;
                int inTotalCateCount = 0;

                MediumName firstSearchedPaper = null;
                foreach (MediumGroup oGroup in this.mediaData.colServiceMedium) {
                    foreach (MediumKind oMediumKind in oGroup.colServicePaper) {
                        foreach (MediumName oName in oMediumKind.colServicePaperExceptSearchOnlyPaper) {
                            // A substring match anywhere in strName. Every match is flagged and
                            // counted, but only the first becomes the scroll target.
                            if (oName.strName.ToUpper().IndexOf(strSearch) != -1) {
                                if (firstSearchedPaper == null) firstSearchedPaper = oName;

                                oName.bIsSearched = true;
                                totalcount++;
                            }

                            if(firstSearchedPaper == null) inTotalCateCount++;
                        }

                        if(firstSearchedPaper == null) inTotalCateCount++;
                    }
                }

                if (firstSearchedPaper != null) {

                    // Example: group 0 with one kind of 3 papers gives inPaperCount1 = 4, and
                    // group 1 with one kind of 5 gives inPaperCount2 = 6. A first hit on the
                    // second paper of group 1 gives inTotalCateCount = 3 + 1 + 1 = 5. Since 10 is
                    // not below 5 but 4 is, the group 1 branch runs; a hit past 10 rows takes this
                    // group 2 branch.
                    if ((inPaperCount1 + inPaperCount2) < inTotalCateCount) { // 지방 언론사 검색일때
                        if (tvi.IsExpanded) {
                            tvi.IsExpanded = false;
                            treeMediumList.UpdateLayout();
                        }

                        // Before searching group 2, group 0 and group 1 are closed and group 2 is
                        // opened, so the search walks only the group that holds the hit.
                        TreeViewItem tmpTvi1 = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(1);
                        if ((tmpTvi1.DataContext as MediumGroup) != null && tmpTvi1.IsExpanded) { 
                            tmpTvi1.IsExpanded = false; // 주요언론사 카테고리 언론사 contract
                            treeMediumList.UpdateLayout();
                        }

                        TreeViewItem tmpTvi2 = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(2);
                        if ((tmpTvi2.DataContext as MediumGroup) != null && tmpTvi2.IsExpanded == false) { 
                            tmpTvi2.IsExpanded = true; // 지방지 카테고리 언론사 expand
                            treeMediumList.UpdateLayout();
                        }

                        // The return value is ignored; the call is used for bringing each walked
                        // item, and finally the hit, into view.
                        GetVirtualTreeViewItem(tmpTvi2, firstSearchedPaper);
                    } else if (inPaperCount1 < inTotalCateCount) { // 중앙or지역 언론사 검색일때
                        tvi.IsExpanded = false; // 서버지역 카테고리 언론사 contract
                        treeMediumList.UpdateLayout();

                        TreeViewItem tmpTvi = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(1);
                        if ((tmpTvi.DataContext as MediumGroup) != null && tmpTvi.IsExpanded == false) { 
                            tmpTvi.IsExpanded = true; // 주요언론사 카테고리 언론사 expand
                            treeMediumList.UpdateLayout();
                        }
                        GetVirtualTreeViewItem(tmpTvi, firstSearchedPaper);
                    } else {
                        GetVirtualTreeViewItem(tvi, firstSearchedPaper);
                    }
                } else if (firstPaper != null) {
                    GetVirtualTreeViewItem(tvi, firstPaper);
                }

                strSearchedMediaCount = "[ " + totalcount.ToString() + " ]";
            } catch (Exception e1) {
                System.Diagnostics.Trace.WriteLine(e1.Message);
            }
        }


        /// <summary>
        /// Debounces typing: each change stops and restarts the 600 ms timer, so the filter runs
        /// once, 600 ms after the last change. The timer is created and wired on the first change
        /// only.
        /// </summary>
        private void tbMediaListFilter_TextChanged(object sender, TextChangedEventArgs e) {
            // Guards the case where the box field is not yet assigned when the event fires.
            if (tbMediaListFilter == null) return;

            if (this.MediaListFilterTimer == null) {
                this.MediaListFilterTimer = new System.Windows.Threading.DispatcherTimer {
                    Interval = TimeSpan.FromMilliseconds(600),
                };
                this.MediaListFilterTimer.Tick += MediaListFilterTimer_Tick;
            }

            if (this.MediaListFilterTimer.IsEnabled) {
                this.MediaListFilterTimer.Stop();
            }

            this.MediaListFilterTimer.Start();
        }

        /// <summary>
        /// Depth-first search under container for the TreeViewItem whose DataContext is item,
        /// compared by reference. Each child is brought into view before the generator is asked for
        /// its container, so containers that virtualization has not created yet get built. A null
        /// container, or one whose DataContext is null, yields null at once and is not searched.
        /// Returns null when no descendant matches.
        /// </summary>
        private TreeViewItem GetVirtualTreeViewItem(ItemsControl container, object item)
        {
            if (container != null)
            {
                if (container.DataContext == null) return null;

                if (container.DataContext == item)
                {
                    return container as TreeViewItem;
                }

                // Try to generate the ItemsPresenter and the ItemsPanel.
                // by calling ApplyTemplate.  Note that in the
                // virtualizing case even if the item is marked
                // expanded we still need to do this step in order to
                // regenerate the visuals because they may have been virtualized away.

                container.ApplyTemplate();
                // The template's ItemsHost part is preferred. Failing that, the visual tree is
                // searched, and searched once more after UpdateLayout in case the presenter had
                // not been built yet.
                ItemsPresenter itemsPresenter =
                    (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                if (itemsPresenter != null)
                {
                    itemsPresenter.ApplyTemplate();
                }
                else
                {
                    itemsPresenter = this.FindVisualChild<ItemsPresenter>(container);
                    if (itemsPresenter == null)
                    {
                        container.UpdateLayout();
                        itemsPresenter = this.FindVisualChild<ItemsPresenter>(container);
                    }
                }

                // The presenter's first visual child is taken as the panel that hosts the items.
                Panel itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);


                // Ensure that the generator for this panel has been created.
                UIElementCollection children = itemsHostPanel.Children;

                // Null when the host is another panel type. The else branch then asks the
                // generator first and brings the container into view afterwards.
                FindableTreeViewVirtualizingStackPanel virtualizingPanel =
                    itemsHostPanel as FindableTreeViewVirtualizingStackPanel;

                // Children are visited in order, and the search descends into each before moving
                // on, so items before the target are brought into view one after another.
                for (int i = 0, count = container.Items.Count; i < count; i++)
                {
                    TreeViewItem subContainer;
                    if (virtualizingPanel != null)
                    {
                        // Bring the item into view so 
                        // that the container will be generated.
                        virtualizingPanel.BringIntoView(i);

                        subContainer =
                            (TreeViewItem)container.ItemContainerGenerator.
                            ContainerFromIndex(i);
                    }
                    else
                    {
                        subContainer =
                            (TreeViewItem)container.ItemContainerGenerator.
                            ContainerFromIndex(i);

                        // Bring the item into view to maintain the 
                        // same behavior as with a virtualizing panel.
                        subContainer.BringIntoView();
                    }

                    // A child for which no container was produced is skipped rather than searched.
                    if (subContainer != null)
                    {
                        // Search the next level for the object.
                        TreeViewItem resultContainer = GetVirtualTreeViewItem(subContainer, item);
                        if (resultContainer != null)
                        {
                            return resultContainer;
                        }
                    }
                }
            }

            return null;
        }

        // 언론사 변경
        private void treeMediumList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Reacts only to clicks on text bound to a MediumName. It switches the stack to the
            // article tree and collapses the date and media panels, changing layout only. The same
            // guards as btnSetMedia_Click apply: no article items source, or a set
            // CurAirNewsMedium, leaves the layout as it is.
            if (e.OriginalSource is TextBlock) {
                if (treeArticleList.ItemsSource == null) return;

                if (this.CurAirNewsMedium != null) return;
                
                TextBlock o = e.OriginalSource as TextBlock;
                if (o.DataContext == null) return;
                if (!(o.DataContext is MediumName)) return;

                foreach (RowDefinition rd in PaperViewSetPanel.RowDefinitions)
                {
                    if (rd.Name == "MediumTreeRow")
                    {
                        rd.Height = new GridLength(0, GridUnitType.Pixel);
                    }
                    else if (rd.Name == "ArticleTreeRow")
                    {
                        rd.Height = new GridLength(1, GridUnitType.Star);
                    }
                }
                // Unlike btnSetMedia_Click, which hides the media grid, this collapses it, so the
                // next btnSetMedia_Click opens the media tree again.
                gridPaperViewDateSet.Visibility = Visibility.Collapsed;
                gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                gridPageViewArticleList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Folds the left panel to zero width and shows spPaperMenuBarExtand. The fold and unfold
        /// buttons of all six panels are switched together, so each tab shows the same fold state.
        /// </summary>
        private void leftPanelFoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Collapsed;
            leftPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlinePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            spPaperMenuBarExtand.Visibility = Visibility.Visible;

            // cdPaperLeftPanel is the one column every tab's fold and unfold handlers resize, so
            // folding here folds the panel for each view.
            cdPaperLeftPanel.Width = new GridLength(0);
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0030");
        }

        /// <summary>
        /// Restores the left panel to 240 pixels and hides spPaperMenuBarExtand, switching every
        /// fold and unfold pair back. Only the two paper-side handlers write an action log entry.
        /// </summary>
        private void leftPanelUnfoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Visible;
            leftPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftOnlinePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Collapsed;

            spPaperMenuBarExtand.Visibility = Visibility.Collapsed;

            cdPaperLeftPanel.Width = new GridLength(240);
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0001");
        }

        /// <summary>
        /// Same fold as leftPanelFoldButton_Click, but it shows spAirNewsMenuBarExtand instead of
        /// spPaperMenuBarExtand and writes no log entry.
        /// </summary>
        private void leftAirNewsPanelFoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Collapsed;
            leftPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlinePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            spAirNewsMenuBarExtand.Visibility = Visibility.Visible;
            
            cdPaperLeftPanel.Width = new GridLength(0);
        }

        /// <summary>
        /// Unfolds to 240 pixels and hides spAirNewsMenuBarExtand; spPaperMenuBarExtand is left as
        /// it was.
        /// </summary>
        private void leftAirNewsPanelUnfoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Visible;
            leftPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftOnlinePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Collapsed;

            spAirNewsMenuBarExtand.Visibility = Visibility.Collapsed;

            cdPaperLeftPanel.Width = new GridLength(240);
        }

        /// <summary>
        /// Identical in effect to leftAirNewsPanelFoldButton_Click.
        /// </summary>
        private void leftAirNewsArticlePanelFoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Collapsed;
            leftPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlinePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            spAirNewsMenuBarExtand.Visibility = Visibility.Visible;

            cdPaperLeftPanel.Width = new GridLength(0);
        }

        /// <summary>
        /// Identical in effect to leftAirNewsPanelUnfoldButton_Click.
        /// </summary>
        private void leftAirNewsArticlePanelUnfoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Visible;
            leftPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftOnlinePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Collapsed;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Collapsed;

            spAirNewsMenuBarExtand.Visibility = Visibility.Collapsed;

            cdPaperLeftPanel.Width = new GridLength(240);
        }

        /// <summary>
        /// Identical in effect to leftAirNewsPanelFoldButton_Click; the air news list, article and
        /// download folds all share the width of cdPaperLeftPanel.
        /// </summary>
        private void leftAirNewsDownloadPanelFoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Collapsed;
            leftPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Collapsed;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlinePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Collapsed;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            spAirNewsMenuBarExtand.Visibility = Visibility.Visible;
            
            cdPaperLeftPanel.Width = new GridLength(0);
        }
        #endregion
    }
}
