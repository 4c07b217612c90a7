/*
 * Handles the main window's left-panel fold and unfold buttons, the three menu-bar date pickers,
 * the media combo boxes, the article keyword filters and the media tree. Each date picker copies
 * its day into dnPaperViewDate and the other two pickers, then calls SelectDate. Choosing a
 * medium, from a combo box or from a tree leaf, sets one of CurPaperCode, CurAirNewsCode and
 * CurOnlineCode and empties the other two. It then resizes the rows of PaperViewSetPanel and calls
 * OpenPaper, OpenAirNews or OpenOnline with the day read from dnPaperViewDate as a yyyyMMdd
 * string; for paper codes where IsWMPaper is true, that day is first moved to GetLastPressDate's
 * result. Typing in a filter box restarts a 300 ms DispatcherTimer, and its Tick handler sets
 * isFilterInList on every article of the current medium. Exceptions are written to Trace and not
 * rethrown, and the wait cursor is cleared on each exit.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;

using System.Net.Mail;


using System.Management;

using System.Windows.Media.Animation;

using System.Printing;

using log4net;

using Microsoft.Web.WebView2.Core;

using WpfScreenHelper;

using DevExpress.Office;

using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region ICON 버튼 이벤트

        /// <summary>
        /// 신문스크랩 패널 열기
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void leftAirNewsDownloadPanelUnfoldButton_Click(object sender, RoutedEventArgs e)
        {
            //신문 스크랩
            leftPanelFoldButton.Visibility = Visibility.Visible;
            // Each fold/unfold pair is switched together, so only one button of a pair is visible
            // at a time; here the fold button shows because the panel is being opened.
            leftPanelUnfoldButton.Visibility = Visibility.Hidden;

            // All six left-side pairs are set the same way, whichever pane's button was clicked,
            // so every pane offers the same action afterwards.
            leftAirNewsPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftOnlinePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Hidden;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Hidden;

            // The expanded air-news menu-bar strip is hidden because the panel comes back, and a
            // column width of 240 reopens the left panel that the fold handlers set to 0.
            spAirNewsMenuBarExtand.Visibility = Visibility.Hidden;
            cdPaperLeftPanel.Width = new GridLength(240);
        }

        /// <summary>
        /// Folds the left panel, the reverse of the unfold handlers: all six pairs switch to show
        /// the unfold button, the online strip appears and the column shrinks to 0.
        /// </summary>
        private void leftOnlinePanelFoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Hidden;
            leftPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Hidden;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Hidden;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Hidden;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlinePanelFoldButton.Visibility = Visibility.Hidden;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Hidden;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            // A width of 0 removes the column from layout without discarding its content, and the
            // online menu-bar strip becomes visible in its place.
            spOnlineMenuBarExtand.Visibility = Visibility.Visible;
            cdPaperLeftPanel.Width = new GridLength(0);
        }

        /// <summary>
        /// Same steps as leftAirNewsDownloadPanelUnfoldButton_Click, except that
        /// spOnlineMenuBarExtand is hidden instead of spAirNewsMenuBarExtand.
        /// </summary>
        private void leftOnlinePanelUnfoldButton_Click(object sender, RoutedEventArgs e)
        {
            //신문 스크랩
            leftPanelFoldButton.Visibility = Visibility.Visible;
            leftPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftOnlinePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Hidden;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Hidden;

            // Hides the strip that the online fold handlers show, then restores the column to 240.
            spOnlineMenuBarExtand.Visibility = Visibility.Hidden;
            cdPaperLeftPanel.Width = new GridLength(240);
        }

        /// <summary>
        /// Identical to leftOnlinePanelFoldButton_Click; both buttons fold the same column and show
        /// the same strip.
        /// </summary>
        private void leftOnlineArticlePanelFoldButton_Click(object sender, RoutedEventArgs e)
        {
            leftPanelFoldButton.Visibility = Visibility.Hidden;
            leftPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Hidden;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Hidden;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Hidden;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlinePanelFoldButton.Visibility = Visibility.Hidden;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Visible;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Hidden;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Visible;

            // After this the panel can be reopened by any of the six unfold buttons.
            spOnlineMenuBarExtand.Visibility = Visibility.Visible;
            cdPaperLeftPanel.Width = new GridLength(0);
        }

        /// <summary>
        /// Identical to leftOnlinePanelUnfoldButton_Click.
        /// </summary>
        private void leftOnlineArticlePanelUnfoldButton_Click(object sender, RoutedEventArgs e)
        {
            //신문 스크랩
            leftPanelFoldButton.Visibility = Visibility.Visible;
            leftPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsArticlePanelUnfoldButton.Visibility = Visibility.Hidden;

            leftAirNewsDownloadPanelFoldButton.Visibility = Visibility.Visible;
            leftAirNewsDownloadPanelUnfoldButton.Visibility = Visibility.Hidden;

            leftOnlinePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlinePanelUnfoldButton.Visibility = Visibility.Hidden;

            leftOnlineArticlePanelFoldButton.Visibility = Visibility.Visible;
            leftOnlineArticlePanelUnfoldButton.Visibility = Visibility.Hidden;

            // Both online unfold handlers hide only the online strip; the air-news strip is hidden
            // by the air-news unfold handler.
            spOnlineMenuBarExtand.Visibility = Visibility.Hidden;
            cdPaperLeftPanel.Width = new GridLength(240);
        }

        #endregion
        #region 지면 메뉴바 이벤트

        /// <summary>
        /// 지면 날짜 선택
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void dePaperViewDateMenuBar_CalendarClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime? dtSelected = dePaperViewDateMenuBar.SelectedDate;
                // If the calendar closes without a pick, SelectedDate is null and the handler ends
                // without changing any other control.
                if (dtSelected == null)
                {
                    return;
                }
                else
                {
                    // dnPaperViewDate is written first because the media handlers read the date
                    // from it. The other two pickers are then set so that all three menu bars show
                    // the same day.
                    dnPaperViewDate.FocusedDate = (DateTime)dtSelected;

                    deAirNewsViewDateMenuBar.SelectedDate = (DateTime)dtSelected;
                    deOnlineViewDateMenuBar.SelectedDate = (DateTime)dtSelected;

                    // SelectDate receives the non-null day; an exception from it or from the lines
                    // above is written to Trace and swallowed.
                    SelectDate((DateTime)dtSelected);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 지면 미디어 선택
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void cbMenuBarPaperMedia_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The wait cursor is set before any work. Each early return clears it, and both the
            // normal path and the exception path reach the reset at the end.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                if (cbMenuBarPaperMedia.SelectedItem == null)
                {
                    Mouse.OverrideCursor = null;
                    return;
                }

                // Items are matched by runtime type name, so only a MediumName opens a paper; any
                // other item falls through, and only the cursor is reset.
                if (cbMenuBarPaperMedia.SelectedItem.GetType().Name.Equals("MediumName"))
                {
                    MediumName? selectedMedium = cbMenuBarPaperMedia.SelectedItem as MediumName;
                    if (selectedMedium == null)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // Paper mode gives the medium tree row 0 px and gives the article tree row all
                    // remaining height (1*); rows with other names keep their size. The air-news
                    // and online handlers do the opposite.
                    foreach (RowDefinition row in PaperViewSetPanel.RowDefinitions)
                    {
                        if (row.Name == "MediumTreeRow")
                        {
                            row.Height = new GridLength(0, GridUnitType.Pixel);
                        }
                        else if (row.Name == "ArticleTreeRow")
                        {
                            row.Height = new GridLength(1, GridUnitType.Star);
                        }
                    }

                    // Only the paper code is left non-empty; the other two are set to empty
                    // strings.
                    CurPaperCode = selectedMedium.strCode;
                    CurAirNewsCode = "";
                    CurOnlineCode = "";

                    // The button label is looked up by code in mediaData.dicCodeMediaName rather
                    // than taken from selectedMedium.strName.
                    btnSetMedia.Content = mediaData.dicCodeMediaName[CurPaperCode];
                    // The day to open comes from dnPaperViewDate, not CurDate, formatted as eight
                    // zero-padded digits of year, month and day.
                    DateTime currentSelectedDate = dnPaperViewDate.FocusedDate;
                    string currentSelectedDateString = currentSelectedDate.ToString("yyyyMMdd");

                    // This inner try isolates the last-press-date step: if it fails, the error is
                    // traced and OpenPaper below still runs with the day read above.
                    try
                    {
                        // Only codes for which IsWMPaper returns true have their day replaced;
                        // other papers open on the chosen day unchanged.
                        if (mediaData.IsWMPaper(CurPaperCode))
                        {
                            //최종발행일을 가져옴
                            string lastPressDate = GetLastPressDate(CurPaperCode, currentSelectedDateString);

                            // A differing last press date becomes the chosen day: it is parsed
                            // with ParseExact as yyyyMMdd, written to all four date controls and
                            // CurDate, and the string for OpenPaper is rebuilt from CurDate. A
                            // string in any other format makes ParseExact throw before anything
                            // changes.
                            if (lastPressDate != currentSelectedDateString)
                            {
                                //최종발행일을 날짜 선택창에 표시해주기 위함.
                                DateTime selectDayTime = DateTime.ParseExact(lastPressDate, "yyyyMMdd", null);

                                //지면 달력과 동기화
                                dnPaperViewDate.FocusedDate = selectDayTime;
                                dePaperViewDateMenuBar.SelectedDate = selectDayTime;

                                deAirNewsViewDateMenuBar.SelectedDate = selectDayTime;
                                deOnlineViewDateMenuBar.SelectedDate = selectDayTime;

                                CurDate = selectDayTime;
                                currentSelectedDateString = CurDate.ToString("yyyyMMdd");
                                // The date button gets a Korean year-month-day label with unpadded
                                // month and day.
                                btnSetDate.Content = CurDate.ToString("yyyy년 M월 d일");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }

                    // Reached for every MediumName selection, whether or not the last press date
                    // was found.
                    OpenPaper(CurPaperCode, currentSelectedDateString);
                }
            }
            catch (Exception ex)
            {
                // Errors from the lookup, layout or OpenPaper end up here, and the cursor is still
                // reset below.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            Mouse.OverrideCursor = null;
        }

        #endregion

        #region 신문 상단바 이벤트
        #region 메뉴바 이벤트
        #region 메뉴바 날짜 선택

        /// <summary>
        /// 신문 메뉴바 날짜 달력 달력 닫힐 때
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void deAirNewsViewDateMenuBar_CalendarClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the paper picker handler: it copies its own day to dnPaperViewDate and
                // to the paper and online pickers, then calls SelectDate.
                DateTime? dtSelected = deAirNewsViewDateMenuBar.SelectedDate;
                if (dtSelected == null)
                {
                    return;
                }
                else
                {
                    dnPaperViewDate.FocusedDate = (DateTime)dtSelected;

                    dePaperViewDateMenuBar.SelectedDate = (DateTime)dtSelected;
                    deOnlineViewDateMenuBar.SelectedDate = (DateTime)dtSelected;

                    SelectDate((DateTime)dtSelected);
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and not rethrown, so a closed calendar never raises to the
                // caller.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        #endregion

        #region 메뉴바 신문 선택

        /// <summary>
        /// 신문 매체 선택
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void cbMenuBarAirNewsMedia_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The cursor handling matches the paper combo box: each early return clears it, and
            // the end of the method resets it.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if (cbMenuBarAirNewsMedia.SelectedItem == null)
                {
                    Mouse.OverrideCursor = null;
                    return;
                }

                // As in the paper handler, only items whose runtime type name is MediumName are
                // acted on.
                if (cbMenuBarAirNewsMedia.SelectedItem.GetType().Name.Equals("MediumName"))
                {
                    MediumName? selectedMedium = cbMenuBarAirNewsMedia.SelectedItem as MediumName;
                    if (selectedMedium == null)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // Air-news mode gives the medium tree row all height and the article tree row
                    // 0 px, the reverse of paper mode.
                    foreach (RowDefinition row in PaperViewSetPanel.RowDefinitions)
                    {
                        if (row.Name == "MediumTreeRow")
                        {
                            row.Height = new GridLength(1, GridUnitType.Star);
                        }
                        else if (row.Name == "ArticleTreeRow")
                        {
                            row.Height = new GridLength(0, GridUnitType.Pixel);
                        }
                    }

                    // The medium list grid is shown and the article list grid hidden; the paper
                    // combo box handler does not set these two grids.
                    gridPaperViewMediumList.Visibility = Visibility.Visible;
                    gridPageViewArticleList.Visibility = Visibility.Hidden;

                    // Only the air-news code is left non-empty.
                    CurPaperCode = "";
                    CurAirNewsCode = selectedMedium.strCode;
                    CurOnlineCode = "";

                    // Unlike the paper handler, the label is selectedMedium.strName and there is
                    // no last-press-date step; the day is passed exactly as dnPaperViewDate holds
                    // it.
                    btnSetMedia.Content = selectedMedium.strName;
                    DateTime currentSelectedDate = dnPaperViewDate.FocusedDate;
                    string currentSelectedDateString = currentSelectedDate.ToString("yyyyMMdd");

                    // Opens the medium with its code and the yyyyMMdd day string.
                    OpenAirNews(CurAirNewsCode, currentSelectedDateString);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            Mouse.OverrideCursor = null;
        }

        #endregion

        #region 메뉴바 신문 기사 필터
        /// <summary>
        /// 신문 기사 필터
        /// </summary>
        private void AirNewsArticleListFilterTimer_Tick(object sender, EventArgs e)
        {
            // 타이머 중지
            AirNewsArticleListFilterTimer.Stop();

            // The timer is stopped first, so the filter runs once per pause in typing rather than
            // every 300 ms.
            try
            {
                //기사 갯수
                int nArticleCount = 0;
                // With no articles the method returns before reading the filter text, and the
                // count panel stays as TextChanged left it: empty and hidden.
                if (CurAirNewsMedium.colArticle.Count == 0)
                {
                    return;
                }

                //필터링 문자열
                string strFilter = tbAirNewsArticleListFilter.Text.Trim();
                // After Trim, empty or all-whitespace text resets every article to visible and
                // hides the count.
                if (strFilter.Length < 1)
                {
                    foreach (Article article in CurAirNewsMedium.colArticle)
                    {
                        article.isFilterInList = true;
                    }

                    tbAirNewsArticleListFilterCount.Text = "";
                    AirNewsArticleListFilterCountPanel.Visibility = Visibility.Hidden;
                }
                else
                {
                    //키워드를 분리
                    string[] strArFilter = strFilter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    //기사별 키워드 포함 판단 - 건건이 확인후 표시할지 말지 결정해달라는 요청
                    // 포함된 키워드가 하나라도 있으면 true, 하나도 없으면 fasle
                    foreach (Article article in CurAirNewsMedium.colArticle)
                    {
                        // The filter is split on plain spaces with empty entries dropped, so "a
                        // b" yields the keywords "a" and "b". An article is kept when any one
                        // keyword matches, not all of them.
                        bool bExistItem = false;

                        foreach (string strItem in strArFilter)
                        {
                            //찾는 문자열
                            string strTitle = article.strTitle;
                            // CR, LF, tab and space are removed from the title before matching.
                            // Keywords contain no spaces, so "ab" matches a title "a b". IndexOf
                            // with a string argument compares case-sensitively under the current
                            // culture.
                            strTitle = strTitle.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(" ", "");
                            string strCont = article.strContents;
                            // The contents are cleaned of the same four characters as the title,
                            // one Replace at a time.
                            strCont = strCont.Replace("\r", "");
                            strCont = strCont.Replace("\n", "");
                            strCont = strCont.Replace("\t", "");
                            strCont = strCont.Replace(" ", "");

                            //포함됨
                            if (strTitle.IndexOf(strItem) > -1 || strCont.IndexOf(strItem) > -1)
                            {
                                // The first matching keyword settles the article, and break skips
                                // the remaining keywords.
                                bExistItem = true;
                                break;
                            }
                        }

                        //위에서 검색된 키워드가 하나라도 있으면 보여주고, 아무키워드도 발견 못하면 숨김
                        article.isFilterInList = bExistItem;
                        // Only kept articles are counted; hidden ones still have isFilterInList
                        // set to false above.
                        if (bExistItem)
                        {
                            nArticleCount++;
                        }
                    }

                    // The count shows matched articles. With keywords "x y" and three articles,
                    // one containing x and another containing y, it shows 2.
                    tbAirNewsArticleListFilterCount.Text = nArticleCount.ToString();
                    AirNewsArticleListFilterCountPanel.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // An exception mid-loop leaves the earlier articles updated and the later ones
                // unchanged, and the count panel stays hidden because the line that shows it is
                // not reached.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

        }


        /// <summary>
        /// 신문 기사 필터 텍스트가 바뀔 때
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void tbAirNewsArticleListFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // If the text box field has not been assigned yet, nothing is done.
            if (tbAirNewsArticleListFilter == null)
            {
                return;
            }

            // 즉시 기사 개수 숨김
            tbAirNewsArticleListFilterCount.Text = "";
            // The count is cleared on every change, so it never describes text that has since been
            // edited; it comes back only when Tick finishes a non-empty filter.
            AirNewsArticleListFilterCountPanel.Visibility = Visibility.Hidden;

            // 지연 실행용 타이머 생성
            if (AirNewsArticleListFilterTimer == null)
            {
                // The timer is created on the first change and reused afterwards. Tick is attached
                // only at creation, so the filter handler is subscribed once.
                AirNewsArticleListFilterTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(300) // 300ms 딜레이
                };
                AirNewsArticleListFilterTimer.Tick += AirNewsArticleListFilterTimer_Tick;
            }

            // 기존 타이머가 실행 중이면 초기화 (이전 Tick 취소)
            if (AirNewsArticleListFilterTimer.IsEnabled)
            {
                // Stopping and then starting restarts the 300 ms interval: four characters typed
                // 100 ms apart give one Tick, 300 ms after the last character.
                AirNewsArticleListFilterTimer.Stop();
            }

            // 타이머 재시작 (사용자가 타이핑을 마칠 때까지 실행 X)
            AirNewsArticleListFilterTimer.Start();
        }


        /// <summary>
        /// 신문 기사 검색 키워드 입력창 키 눌림시
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void tbAirNewsArticleListFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape only moves keyboard focus away from the box; the filter text and the
                // current results stay as they are.
                if (e.Key == Key.Escape)
                {
                    Keyboard.ClearFocus();
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and the key event carries on unchanged.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        #endregion
        #endregion
        #endregion
        #region 온라인 상단바 이벤트
        #region 메뉴바 이벤트
        #region 메뉴바 날짜 선택
        /// <summary>
        /// 온라인 메뉴바 날짜 달력 달력 닫힐 때
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void deOnlineViewDateMenuBar_CalendarClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the other two picker handlers: it copies its day to dnPaperViewDate and
                // to the paper and air-news pickers, then calls SelectDate.
                DateTime? dtSelected = deOnlineViewDateMenuBar.SelectedDate;
                if (dtSelected == null)
                {
                    return;
                }
                else
                {
                    dnPaperViewDate.FocusedDate = (DateTime)dtSelected;

                    dePaperViewDateMenuBar.SelectedDate = (DateTime)dtSelected;
                    deAirNewsViewDateMenuBar.SelectedDate = (DateTime)dtSelected;

                    SelectDate((DateTime)dtSelected);
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and swallowed, as in the other picker handlers.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        #endregion

        #region 메뉴바 온라인 매체 선택
        /// <summary>
        /// 온라인 매체 선택
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void cbMenuBarOnlineMedia_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The wait cursor is cleared on each early return and at the end of the method.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                if (cbMenuBarOnlineMedia.SelectedItem == null)
                {
                    Mouse.OverrideCursor = null;
                    return;
                }

                // Only MediumName items are acted on, matched by runtime type name.
                if (cbMenuBarOnlineMedia.SelectedItem.GetType().Name.Equals("MediumName"))
                {
                    MediumName? selectedMedium = cbMenuBarOnlineMedia.SelectedItem as MediumName;
                    if (selectedMedium == null)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // The layout is the same as in air-news mode: the medium tree row gets all
                    // height and the article tree row 0 px.
                    foreach (RowDefinition row in PaperViewSetPanel.RowDefinitions)
                    {
                        if (row.Name == "MediumTreeRow")
                        {
                            row.Height = new GridLength(1, GridUnitType.Star);
                        }
                        else if (row.Name == "ArticleTreeRow")
                        {
                            row.Height = new GridLength(0, GridUnitType.Pixel);
                        }
                    }

                    // The same two grids are switched as in the air-news handler.
                    gridPaperViewMediumList.Visibility = Visibility.Visible;
                    gridPageViewArticleList.Visibility = Visibility.Hidden;

                    // Only the online code is left non-empty.
                    CurPaperCode = "";
                    CurAirNewsCode = "";
                    CurOnlineCode = selectedMedium.strCode;

                    // The label comes from strName, and the day is not adjusted, as for air news.
                    btnSetMedia.Content = selectedMedium.strName;
                    DateTime currentSelectedDate = dnPaperViewDate.FocusedDate;
                    string currentSelectedDateString = currentSelectedDate.ToString("yyyyMMdd");

                    // Opens the online medium for the day held in dnPaperViewDate.
                    OpenOnline(CurOnlineCode, currentSelectedDateString);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            Mouse.OverrideCursor = null;
        }

        #endregion
        #region 메뉴바 온라인 기사 필터

        /// <summary>
        /// 온라인 기사 필터
        /// </summary>
        private void OnlineArticleListFilterTimer_Tick(object sender, EventArgs e)
        {
            // 타이머 중지
            OnlineArticleListFilterTimer.Stop();

            // Same algorithm as the air-news Tick, but run over CurOnlineMedium and the online
            // text box and count controls.
            try
            {
                //기사 갯수
                int nArticleCount = 0;
                // With an empty article collection the method ends here, leaving the count hidden.
                if (CurOnlineMedium.colArticle.Count == 0)
                {
                    return;
                }

                //필터링 문자열
                string strFilter = tbOnlineArticleListFilter.Text.Trim();
                // Empty text after Trim makes every article visible and hides the count.
                if (strFilter.Length < 1)
                {
                    foreach (Article article in CurOnlineMedium.colArticle)
                    {
                        article.isFilterInList = true;
                    }

                    tbOnlineArticleListFilterCount.Text = "";
                    OnlineArticleListFilterCountPanel.Visibility = Visibility.Hidden;
                }
                else
                {
                    //키워드를 분리
                    string[] strArFilter = strFilter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    //기사별 키워드 포함 판단 - 건건이 확인후 표시할지 말지 결정해달라는 요청
                    // 포함된 키워드가 하나라도 있으면 true, 하나도 없으면 fasle
                    foreach (Article article in CurOnlineMedium.colArticle)
                    {
                        // Keywords are combined with OR: one match keeps the article.
                        bool bExistItem = false;

                        foreach (string strItem in strArFilter)
                        {
                            //찾는 문자열
                            string strTitle = article.strTitle;
                            // Matching ignores CR, LF, tab and space in the title, so a keyword
                            // can match across a line break or a gap between words.
                            strTitle = strTitle.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(" ", "");
                            string strCont = article.strContents;
                            // The contents are cleaned the same way before IndexOf.
                            strCont = strCont.Replace("\r", "");
                            strCont = strCont.Replace("\n", "");
                            strCont = strCont.Replace("\t", "");
                            strCont = strCont.Replace(" ", "");

                            //포함됨
                            if (strTitle.IndexOf(strItem) > -1 || strCont.IndexOf(strItem) > -1)
                            {
                                // The remaining keywords are skipped once one has matched.
                                bExistItem = true;
                                break;
                            }
                        }

                        //위에서 검색된 키워드가 하나라도 있으면 보여주고, 아무키워드도 발견 못하면 숨김
                        article.isFilterInList = bExistItem;
                        // Counts kept articles only.
                        if (bExistItem)
                        {
                            nArticleCount++;
                        }
                    }

                    // The count panel is shown only after a non-empty filter has finished without
                    // error.
                    tbOnlineArticleListFilterCount.Text = nArticleCount.ToString();
                    OnlineArticleListFilterCountPanel.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // A failure leaves some articles updated and the count hidden.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

        }


        /// <summary>
        /// 온라인 기사 필터 텍스트가 바뀔 때
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void tbOnlineArticleListFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The handler does nothing until the text box field exists.
            if (tbOnlineArticleListFilter == null)
            {
                return;
            }

            // 즉시 기사 개수 숨김
            tbOnlineArticleListFilterCount.Text = "";
            // The stale count is hidden at once on each change.
            OnlineArticleListFilterCountPanel.Visibility = Visibility.Hidden;

            // 지연 실행용 타이머 생성
            if (OnlineArticleListFilterTimer == null)
            {
                // Created once and then reused, with Tick subscribed only here.
                OnlineArticleListFilterTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(300) // 300ms 딜레이
                };
                OnlineArticleListFilterTimer.Tick += OnlineArticleListFilterTimer_Tick;
            }

            // 기존 타이머가 실행 중이면 초기화 (이전 Tick 취소)
            if (OnlineArticleListFilterTimer.IsEnabled)
            {
                // Restarting on every change delays filtering until 300 ms pass without a new
                // change.
                OnlineArticleListFilterTimer.Stop();
            }

            // 타이머 재시작 (사용자가 타이핑을 마칠 때까지 실행 X)
            OnlineArticleListFilterTimer.Start();
        }
        

        /// <summary>
        /// 온라인 기사 검색 키워드 입력창 키 눌림시
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void tbOnlineArticleListFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape clears keyboard focus and leaves the filter as it is.
                if (e.Key == Key.Escape)
                {
                    Keyboard.ClearFocus();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        #endregion
        #endregion
        #endregion
        #region 지면 신문 및 기사 목록 트리 이벤트
        /// <summary>
        /// 지면 신문 및 기사 목록 트리 선택 아이템 바뀔 때
        /// 아이템이 달라지거나 아이템 내용이 다시 선택될 때마다
        /// 지면 정보가 다시 조회되기 때문에 주의해서 변경해야 한다.
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 객체</param>
        /// <param name="e">이벤트 발생에 대한 데이터</param>
        private void treeMediumList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The cursor is reset on every early return and once more at the end of the method.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                //신문사 선택시
                Type newItemType = e.NewValue.GetType();
                // Tree nodes are told apart by runtime type name: MediumGroup, MediumKind or
                // MediumName. Only a MediumName opens a medium; the other two only expand their
                // node. A null e.NewValue makes GetType throw, and the catch below traces it.
                if (newItemType.Name.Equals("MediumGroup"))
                {
                    MediumGroup? selectedMediumGroup = (MediumGroup)e.NewValue;
                    if (selectedMediumGroup == null)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    //기사가 없는 경우
                    if (selectedMediumGroup.colServicePaper.Count == 0)
                    {
                        // A group with no papers is left collapsed.
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    //선택유지... 선택이 살아계도록 해줌. 아주 훈훈한 기능인데... ㅋ
                    int idx = mediaData.colServiceMedium.IndexOf(selectedMediumGroup);
                    // The group's index in mediaData.colServiceMedium is used as its container
                    // index in treeMediumList, which relies on the tree's top level listing that
                    // collection in the same order.
                    if (idx > -1)
                    {
                        // ContainerFromIndex returns null when no container has been generated for
                        // that index, and then nothing is expanded.
                        TreeViewItem mg = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(idx);
                        if (mg != null)
                        {
                            if (mg.IsExpanded == false)
                            {
                                mg.IsExpanded = true;
                                // UpdateLayout forces a layout pass right after expanding, so the
                                // node's child containers are generated now.
                                treeMediumList.UpdateLayout();
                            }
                        }
                    }

                    // Selecting a group ends here; no medium is opened and the current codes are
                    // unchanged.
                    Mouse.OverrideCursor = null;
                    return;
                }
                else if (newItemType.Name.Equals("MediumKind"))
                {
                    MediumKind? selectedMediumKind = (MediumKind)e.NewValue;
                    if (selectedMediumKind == null)
                    {
                        // Kind nodes follow the same rules as group nodes: no papers means no
                        // expansion.
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    //기사가 없는 경우
                    if (selectedMediumKind.colServicePaper.Count == 0)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }


                    //선택유지... 선택이 살아계도록 해줌. 아주 훈훈한 기능인데... ㅋ
                    for (int i = 0; i < mediaData.colServiceMedium.Count; i++)
                    {
                        //신문사
                        MediumGroup mg = mediaData.colServiceMedium[i];
                        if (mg != null)
                        {
                            // The kind's group is found by scanning each group's colServicePaper.
                            // The first group containing it is used: its container is looked up by
                            // group index, then the kind's container inside it by its index within
                            // the group.
                            int idx = mg.colServicePaper.IndexOf(selectedMediumKind);
                            if (idx > -1)
                            {
                                //신문사
                                TreeViewItem tvi = (TreeViewItem)treeMediumList.ItemContainerGenerator.ContainerFromIndex(i);
                                // If the group container is missing, break ends the scan without
                                // expanding.
                                if (tvi == null)
                                {
                                    break;
                                }

                                //신문
                                TreeViewItem? tvi2 = (TreeViewItem)tvi.ItemContainerGenerator.ContainerFromIndex(idx);
                                // A missing kind container also ends the scan.
                                if (tvi2 == null)
                                {
                                    break;
                                }

                                //신문명 트리
                                if (tvi2.IsExpanded == false)
                                {
                                    // Expands the kind node and forces layout, as for groups.
                                    tvi2.IsExpanded = true;
                                    treeMediumList.UpdateLayout();
                                }
                                // Each path through a matching group stops the scan, so at most
                                // one kind node is expanded.
                                break;
                            }
                        }
                    }

                    // Kind selection, like group selection, opens nothing.
                    Mouse.OverrideCursor = null;
                    return;
                }
                else if (newItemType.Name.Equals("MediumName"))
                {
                    MediumName? selectedMedium = e.NewValue as MediumName;
                    if (selectedMedium == null)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // The day is read once here and shared by all three branches below.
                    DateTime currentSelectedDate = dnPaperViewDate.FocusedDate;
                    string currentSelectedDateString = currentSelectedDate.ToString("yyyyMMdd");

                    // MediaType chooses the branch; any other value leads only to the cursor
                    // reset.
                    if (selectedMedium.MediaType == MediaType.Paper)
                    {
                        // Same paper layout as the paper combo box: medium tree row 0 px, article
                        // tree row 1*.
                        foreach (RowDefinition row in PaperViewSetPanel.RowDefinitions)
                        {
                            if (row.Name == "MediumTreeRow")
                            {
                                row.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                            else if (row.Name == "ArticleTreeRow")
                            {
                                row.Height = new GridLength(1, GridUnitType.Star);
                            }
                        }

                        // Only the paper code is left non-empty.
                        CurPaperCode = selectedMedium.strCode;
                        CurAirNewsCode = "";
                        CurOnlineCode = "";

                        // The label is looked up by code, as in the paper combo box.
                        btnSetMedia.Content = mediaData.dicCodeMediaName[CurPaperCode];

                        try
                        {
                            // Same last-press-date step as the paper combo box: for IsWMPaper
                            // codes, a different last press date replaces the day in every date
                            // control, CurDate, the label and the string passed to OpenPaper.
                            if (mediaData.IsWMPaper(CurPaperCode))
                            {
                                //최종발행일을 가져옴
                                string lastPressDate = GetLastPressDate(CurPaperCode, currentSelectedDateString);
                                if (lastPressDate != currentSelectedDateString)
                                {
                                    DateTime selectDayTime = DateTime.ParseExact(lastPressDate, "yyyyMMdd", null);

                                    //지면 달력과 동기화
                                    dnPaperViewDate.FocusedDate = selectDayTime;
                                    dePaperViewDateMenuBar.SelectedDate = selectDayTime;

                                    deAirNewsViewDateMenuBar.SelectedDate = selectDayTime;
                                    deOnlineViewDateMenuBar.SelectedDate = selectDayTime;

                                    CurDate = selectDayTime;
                                    currentSelectedDateString = CurDate.ToString("yyyyMMdd");
                                    btnSetDate.Content = CurDate.ToString("yyyy년 M월 d일");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed lookup or parse is traced, and the paper still opens on the
                            // day read above.
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }

                        // Code "1111" is logged with a different action entry from other paper
                        // codes. The entry is written before OpenPaper, so it is logged even when
                        // opening fails.
                        if (selectedMedium.strCode.Equals("1111"))
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-001-M-0010");
                        }
                        else
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-001-M-0009");
                        }

                        OpenPaper(CurPaperCode, currentSelectedDateString);
                    }
                    else if (selectedMedium.MediaType == MediaType.AirNews)
                    {
                        // Air-news layout: the medium tree row gets all height and the article
                        // tree row 0 px.
                        foreach (RowDefinition row in PaperViewSetPanel.RowDefinitions)
                        {
                            if (row.Name == "MediumTreeRow")
                            {
                                row.Height = new GridLength(1, GridUnitType.Star);
                            }
                            else if (row.Name == "ArticleTreeRow")
                            {
                                row.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                        }

                        // Shows the medium list grid and hides the article list grid.
                        gridPaperViewMediumList.Visibility = Visibility.Visible;
                        gridPageViewArticleList.Visibility = Visibility.Hidden;

                        // Only the air-news code is left non-empty.
                        CurPaperCode = "";
                        CurAirNewsCode = selectedMedium.strCode;
                        CurOnlineCode = "";

                        btnSetMedia.Content = selectedMedium.strName;
                        // The action entry is written before the medium is opened.
                        Log4NetUtil.ActionLogWriteToFile("N-001-M-0011");

                        OpenAirNews(CurAirNewsCode, currentSelectedDateString);
                    }
                    else if (selectedMedium.MediaType == MediaType.Online)
                    {
                        // The online branch uses the same layout and grid switch as the air-news
                        // branch.
                        foreach (RowDefinition row in PaperViewSetPanel.RowDefinitions)
                        {
                            if (row.Name == "MediumTreeRow")
                            {
                                row.Height = new GridLength(1, GridUnitType.Star);
                            }
                            else if (row.Name == "ArticleTreeRow")
                            {
                                row.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                        }

                        gridPaperViewMediumList.Visibility = Visibility.Visible;
                        gridPageViewArticleList.Visibility = Visibility.Hidden;

                        // Only the online code is left non-empty.
                        CurPaperCode = "";
                        CurAirNewsCode = "";
                        CurOnlineCode = selectedMedium.strCode;

                        btnSetMedia.Content = selectedMedium.strName;
                        // Logged before OpenOnline, as in the other branches.
                        Log4NetUtil.ActionLogWriteToFile("N-001-M-0018");

                        OpenOnline(CurOnlineCode, currentSelectedDateString);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch are traced here, and the cursor is reset below.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Collapses the tree: each top-level item whose container has been generated is passed to
        /// CollapseTreeviewItems, and items without a container are skipped.
        /// </summary>
        private void CollapseAllPaperGroup()
        {
            foreach (Object o in this.treeMediumList.Items)
            {
                DependencyObject treeViewItem = this.treeMediumList.ItemContainerGenerator.ContainerFromItem(o);
                if (treeViewItem != null)
                {
                    CollapseTreeviewItems((TreeViewItem)treeViewItem);
                }
            }
        }

        /// <summary>
        /// Collapses Item, then looks up each child's container through treeMediumList's own
        /// generator rather than Item's. Children for which no container is returned are skipped;
        /// the others are collapsed, and those with items are handled recursively, so the recursion
        /// goes as deep as the tree.
        /// </summary>
        private void CollapseTreeviewItems(TreeViewItem Item)
        {
            Item.IsExpanded = false;
            foreach (Object b in Item.Items)
            {
                DependencyObject treeViewItem = this.treeMediumList.ItemContainerGenerator.ContainerFromItem(b);
                if (treeViewItem != null)
                {
                    ((TreeViewItem)treeViewItem).IsExpanded = false;
                    // Only nodes with children recurse, which ends the recursion at leaves.
                    if (((TreeViewItem)treeViewItem).HasItems == true)
                    {
                        CollapseTreeviewItems((TreeViewItem)treeViewItem);
                    }
                }
            }
        }
        #endregion
    }


}
