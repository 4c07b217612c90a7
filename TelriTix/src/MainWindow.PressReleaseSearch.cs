/*
 * Handles the press-release tab of the main window: folding the list pane, opening option dialogs
 * positioned under their buttons, bulk selecting, exporting selected press releases to a file, and
 * scrapping selected related articles. Related-article options are staged in the current press
 * release's new_ fields by the date and media dialogs. They are copied into the live fields only
 * when the apply button is pressed, which also clears the old result and reruns the search. A
 * DispatcherTimer drives a periodic duplicate-login check: each tick stops the timer and queries
 * the server. When the reply names another PC using the same ID, the user is asked whether to keep
 * the session, and the timer is then restarted with a 300- or 120-second interval.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Management;
using System.Windows.Documents;
using System.Xml;
using System.Windows.Data;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Printing;
using System.Net.NetworkInformation;
using System.Xml.XPath;
using log4net;
using System.Web;
using System.Security.Cryptography;
using System.Windows.Resources;
using System.Windows.Media.Effects;
using Xceed.Wpf.Toolkit;
using Ionic.Zip;
using Spire.Pdf;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Toggles the press-release split view. fold=false gives column 0 a star width, shows
        /// "&lt;", hides the collapsed border and enables the splitter. fold=true pins column 0 to
        /// 30 pixels, shows "&gt;", shows the collapsed border and disables the splitter, so the
        /// narrow strip cannot be dragged wider. gridPressReleaseViewFold is made visible in both
        /// branches; the apply handler is where it gets hidden.
        /// </summary>
        private void PressReleaseViewFoldExpand(bool fold)
        {
            if (fold == false)
            {
                gridPressReleaseView.ColumnDefinitions[0].Width = new System.Windows.GridLength(1.0, System.Windows.GridUnitType.Star);
                btnPressReleaseViewFold.Content = "<";
                gridPressReleaseViewFold.Visibility = Visibility.Visible;
                borderPressReleaseViewFold.Visibility = Visibility.Hidden;
                gsPressReleaseViewHor.IsEnabled = true;
            }
            else
            {
                gridPressReleaseView.ColumnDefinitions[0].Width = new System.Windows.GridLength(30);
                btnPressReleaseViewFold.Content = ">";
                gridPressReleaseViewFold.Visibility = Visibility.Visible;
                borderPressReleaseViewFold.Visibility = Visibility.Visible;
                gsPressReleaseViewHor.IsEnabled = false;
            }
        }

        /// <summary>
        /// Opens the date dialog for the press-release search as a modal popup just below the
        /// button and does nothing while SearchPressRelease is null. The category and order
        /// handlers below repeat these steps with other dialogs.
        /// </summary>
        private void btnPressReleaseSearchDateSet_Click(object sender, RoutedEventArgs e)
        {
            if (SearchPressRelease == null)
                return;

            // The button stays disabled for as long as the dialog is shown and is re-enabled once
            // ShowDialog returns, whatever the dialog's result.
            btnPressReleaseSearchDateSet.IsEnabled = false;
            // Converts a point 7,7 inside the button into window coordinates, then adds the
            // window's screen rectangle from GetWindowRect. Example: window left 100 and top 200,
            // button point 57,47, button height 25 gives Left 157 and Top 272, so the dialog opens
            // just under the button.
            System.Windows.Point pos = btnPressReleaseSearchDateSet.TransformToAncestor(this).Transform(new System.Windows.Point(7, 7));
            RECT wr = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out wr);

            // The dialog is handed the SearchPressRelease object itself, and this handler does not
            // read the ShowDialog result.
            PressReleaseDateSetDialog lw = new PressReleaseDateSetDialog(this, SearchPressRelease);
            lw.Owner = this;
            lw.Left = wr.Left + pos.X;
            lw.Top = wr.Top + pos.Y + btnPressReleaseSearchDateSet.Height;
            lw.ShowDialog();

            btnPressReleaseSearchDateSet.IsEnabled = true;
        }

        /// <summary>
        /// Same positioning and enable/disable pattern as the date button, opening the category
        /// selection dialog for SearchPressRelease.
        /// </summary>
        private void btnPressReleaseSearchCategorySet_Click(object sender, RoutedEventArgs e)
        {
            if (SearchPressRelease == null)
                return;

            btnPressReleaseSearchCategorySet.IsEnabled = false;
            System.Windows.Point pos = btnPressReleaseSearchCategorySet.TransformToAncestor(this).Transform(new System.Windows.Point(7, 7));
            RECT wr = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out wr);

            PressReleaseCategorySelectDialog lw = new PressReleaseCategorySelectDialog(this, SearchPressRelease);
            lw.Owner = this;
            lw.Left = wr.Left + pos.X;
            lw.Top = wr.Top + pos.Y + btnPressReleaseSearchCategorySet.Height;
            lw.ShowDialog();

            btnPressReleaseSearchCategorySet.IsEnabled = true;
        }

        /// <summary>
        /// Same pattern again, opening the search order dialog for SearchPressRelease.
        /// </summary>
        private void btnPressReleaseSearchOrderSet_Click(object sender, RoutedEventArgs e)
        {
            if (SearchPressRelease == null)
                return;

            btnPressReleaseSearchOrderSet.IsEnabled = false;
            System.Windows.Point pos = btnPressReleaseSearchOrderSet.TransformToAncestor(this).Transform(new System.Windows.Point(7, 7));
            RECT wr = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out wr);

            PressReleaseSearchOrderDialog lw = new PressReleaseSearchOrderDialog(this, SearchPressRelease);
            lw.Owner = this;
            lw.Left = wr.Left + pos.X;
            lw.Top = wr.Top + pos.Y + btnPressReleaseSearchOrderSet.Height;
            lw.ShowDialog();

            btnPressReleaseSearchOrderSet.IsEnabled = true;
        }

        /// <summary>
        /// Sets bIsSelected on every press release in the list's ItemsSource, which is the page
        /// currently shown; other pages in colPressReleaseSearchPage keep their flags.
        /// </summary>
        private void buttonlvTabPageAllSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If ItemsSource is not an ObservableCollection<PressRelease>, cp is null and the
                // foreach throws; the catch below only traces the message, so the click has no
                // effect.
                ObservableCollection<PressRelease> cp = lvPressReleaseSearchListPage.ItemsSource as ObservableCollection<PressRelease>;
                foreach (PressRelease pr in cp)
                {
                    pr.bIsSelected = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the select-all handler: clears bIsSelected on every item of the shown page
        /// only.
        /// </summary>
        private void buttonlvTabPageUnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<PressRelease> cp = lvPressReleaseSearchListPage.ItemsSource as ObservableCollection<PressRelease>;
                foreach (PressRelease pr in cp)
                {
                    pr.bIsSelected = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Collects the selected press releases from every page of the search, not just the visible
        /// one, and writes them through ExcelExportUtil to a file chosen in a save dialog.
        /// </summary>
        private void buttonlvTabPageSaveToExcelFile_Click(object sender, RoutedEventArgs e)
        {
            List<PressRelease> lipr = new List<PressRelease>();

            // Pages are walked in collection order and items in page order, so the exported rows
            // keep the result order across pages.
            foreach (PressReleaseSearchPage p in SearchPressRelease.colPressReleaseSearchPage)
            {
                foreach (PressRelease pr in p.colPressRelease)
                {
                    if (pr.bIsSelected)
                    {
                        lipr.Add(pr);
                    }
                }
            }

            // With nothing selected the user gets an information box and no save dialog appears.
            if (lipr.Count == 0)
            {
                CustomMessageBox.Show("선택한 보도자료가 없습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Information, true);
                return;
            }

            DateTime curDateTime = DateTime.Now;

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            // The first filter is .xlsx, also the default extension, and the second offers .csv;
            // the chosen path, extension included, is passed unchanged to the exporter.
            sfd.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv";
            // The suggested name is a fixed prefix plus the current date in yyyy-MM-dd form.
            sfd.FileName = "보도자료_" + curDateTime.ToString("yyyy-MM-dd");
            sfd.DefaultExt = ".xlsx";

            if (sfd.ShowDialog() == true)
            {
                ExcelExportUtil ec = new ExcelExportUtil(this);

                // PressReleaseListToExcelFile reports success as a bool that picks the message;
                // cancelling the save dialog skips both messages.
                if (ec.PressReleaseListToExcelFile(lipr, sfd.FileName))
                {
                    CustomMessageBox.Show("엑셀 저장 완료했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Information, true);
                }
                else
                {
                    CustomMessageBox.Show("엑셀 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);
                }
            }
        }

        /// <summary>
        /// Opens the date dialog for the related-article search of the current press release. An
        /// accepted result is only staged in new_BeginDate and new_EndDate and shown on the button;
        /// the live dates change when the apply button is pressed.
        /// </summary>
        private void btnPressReleaseArticleSearchDateSet_Click(object sender, RoutedEventArgs e)
        {
            if (CurPressRelease == null)
                return;

            btnPressReleaseArticleSearchDateSet.IsEnabled = false;
            System.Windows.Point pos = btnPressReleaseArticleSearchDateSet.TransformToAncestor(this).Transform(new System.Windows.Point(7, 7));
            RECT wr = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out wr);

            PressReleaseArticleDateSetDialog lw = new PressReleaseArticleDateSetDialog(this, CurPressRelease);
            lw.Owner = this;
            lw.Left = wr.Left + pos.X;
            lw.Top = wr.Top + pos.Y + btnPressReleaseArticleSearchDateSet.Height;
            bool? re = lw.ShowDialog();
            if (re == true)
            {
                // If either date comes back empty the result is discarded, so a half-set range is
                // never staged.
                if (lw.strBeginDate != "" && lw.strEndDate != "")
                {
                    CurPressRelease.new_BeginDate = lw.strBeginDate;
                    CurPressRelease.new_EndDate = lw.strEndDate;
                    btnPressReleaseArticleSearchDateSet.Content = lw.strButtonText;
                }
            }

            btnPressReleaseArticleSearchDateSet.IsEnabled = true;

        }

        /// <summary>
        /// Callback raised by MediaSelectWindow. For each of the three media kinds, a disabled kind
        /// is staged as the literal string "false" and an enabled one as its code list; the apply
        /// handler later turns "false" into an empty code list plus a disable flag.
        /// </summary>
        private void SelMediaInputEvent_PressRelease(string mediaList, int mediaCnt, bool paperMediaDisable, string onlinemediaList, int onlinemediaCnt, bool onlineMediaDisable, string airmediaList, int airmediaCnt, bool airMediaDisable, bool onlineAllSearch)
        {
            if (paperMediaDisable == true)
                CurPressRelease.new_SelectedPaperCodes = "false";
            else
                CurPressRelease.new_SelectedPaperCodes = mediaList;

            if (onlineMediaDisable == true)
                CurPressRelease.new_SelectedOnlineCodes = "false";
            else
                CurPressRelease.new_SelectedOnlineCodes = onlinemediaList;

            if (airMediaDisable == true)
                CurPressRelease.new_SelecteAirNewsCodes = "false";
            else
                CurPressRelease.new_SelecteAirNewsCodes = airmediaList;

            // When the media selection is fixed in settings, the choices are also copied into
            // setting, with the disable flags stored apart from the raw code lists rather than as
            // the "false" marker.
            if (setting.PressReleaseSearchMediaFixEnable == true)
            {
                setting.PressReleaseSearchMediaPaperDisable = paperMediaDisable;
                setting.PressReleaseSearchMediaPaperCodes = mediaList;

                setting.PressReleaseSearchMediaOnlineDisable = onlineMediaDisable;
                setting.PressReleaseSearchMediaOnlineCodes = onlinemediaList;

                setting.PressReleaseSearchMediaAirNewsDisable = airMediaDisable;
                setting.PressReleaseSearchMediaAirNewsCodes = airmediaList;
            }
        }

        /// <summary>
        /// Opens the media selection window pre-filled with the current press release's live codes
        /// and disable flags, not the staged ones, and wires SelMediaInputEvent_PressRelease to
        /// receive the choice.
        /// </summary>
        private void btnPressReleaseArticleSearchMediaSet_Click(object sender, RoutedEventArgs e)
        {
            if (CurPressRelease == null)
                return;

            string paperMediaCodeList = CurPressRelease.SelectedPaperCodes;
            string onlineMediaCodeList = CurPressRelease.SelectedOnlineCodes;
            string airNewsMediaCodeList = CurPressRelease.SelecteAirNewsCodes;

            // An empty live code list is replaced with every code of that kind from MediaData, so
            // the window is handed the full list for that kind instead of an empty string.
            if (paperMediaCodeList == "")
            {
                paperMediaCodeList = MediaData.GetAllPaperMediaCodeString();
            }
            if (onlineMediaCodeList == "")
            {
                onlineMediaCodeList = MediaData.GetAllOnlineMediaCodeString();
            }
            if (airNewsMediaCodeList == "")
            {
                airNewsMediaCodeList = MediaData.GetAllAirNewsMediaCodeString();
            }

            MediaSelectWindow mediaSelectWindow = new MediaSelectWindow(this, MediaData, paperMediaCodeList, onlineMediaCodeList, airNewsMediaCodeList, CurPressRelease.PaperMediaSearchDisable, CurPressRelease.OnlineMediaSearchDisable, CurPressRelease.AirNewsMediaSearchDisable, false);

            mediaSelectWindow.Topmost = true;
            mediaSelectWindow.Owner = this;
            // The handler is attached to a window created for this click only, so subscriptions do
            // not build up across clicks.
            mediaSelectWindow.OnSelMediaInputEvent += new MediaSelectWindow.OnSelMediaInputHandler(SelMediaInputEvent_PressRelease);
            mediaSelectWindow.ShowDialog();
        }

        /// <summary>
        /// Scraps selected articles of the related-article result tab. Walking the list's default
        /// collection view visits only the items in the current view, in view order. Only articles
        /// with ShowPaperSearchArticleContextViewEnable count; selected ones not yet scrapped are
        /// marked scrapped and collected, and every selected one is deselected. Example: three such
        /// selected articles, one already scrapped, yield two new scraps and three cleared
        /// selections.
        /// </summary>
        private void buttonlvTabPageScrapSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The list is found by name in the result tab's visual tree; until that ListView
                // exists the lookup gives null and the handler does nothing.
                ListView lvTabPage = FindVisualChildByNameT<ListView>(tcPressReleaseArticleResultTab, "lvTabPage");
                // The sender's DataContext must be a SearchGroupType, otherwise nothing is
                // scrapped.
                SearchGroupType searchGroupType = (sender as Button).DataContext as SearchGroupType;
                if (lvTabPage != null && searchGroupType != null)
                {
                    ListCollectionView cv = CollectionViewSource.GetDefaultView(lvTabPage.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                    // IsScrapSyncProcessing stays true from here until the sync call below has
                    // returned.
                    scrapData.IsScrapSyncProcessing = true;

                    List<Article> lia = new List<Article>();
                    for (int i = 0; i < cv.Count; i++)
                    {
                        Article ar = cv.GetItemAt(i) as Article;
                        if (ar.ShowPaperSearchArticleContextViewEnable)
                        {
                            if (ar.bIsSelected == true && ar.bIsScrapped == false)
                            {
                                ar.bIsScrapped = true;
                                lia.Add(ar);
                            }
                            if (ar.bIsSelected == true)
                            {
                                ar.bIsSelected = false;
                            }
                        }
                    }
                    // Collected articles go to AddArticlesToScrapGroupSync only when cloud sync of
                    // the scrap list is enabled; otherwise only the flags on the Article objects
                    // change here.
                    if (setting.ScrapListCloudSyncEnable == true)
                        AddArticlesToScrapGroupSync(lia);
                    scrapData.IsScrapSyncProcessing = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Commits the staged related-article options and reruns the search. It proceeds only when
        /// both staged dates are set or when both staged paper and online code lists are set.
        /// Staged air-news codes alone do not start it, though they are applied whenever the block
        /// runs.
        /// </summary>
        private void btnPressReleaseArticleSearchSetApply_Click(object sender, RoutedEventArgs e)
        {
            if (CurPressRelease == null)
                return;
            if (CurPressRelease.RelatedArticleSearchGroup == null)
                return;

            if ((CurPressRelease.new_BeginDate != "" && CurPressRelease.new_EndDate != "") || (CurPressRelease.new_SelectedPaperCodes != "" && CurPressRelease.new_SelectedOnlineCodes != ""))
            {
                // Each staged value is copied to its live field and then cleared, so a second
                // click with nothing newly staged fails the entry test and does nothing.
                if (CurPressRelease.new_BeginDate != "")
                {
                    CurPressRelease.BeginDate = CurPressRelease.new_BeginDate;
                    CurPressRelease.new_BeginDate = "";
                }
                if (CurPressRelease.new_EndDate != "")
                {
                    CurPressRelease.EndDate = CurPressRelease.new_EndDate;
                    CurPressRelease.new_EndDate = "";
                }
                if (CurPressRelease.new_SelectedPaperCodes != "")
                {
                    // The "false" marker from SelMediaInputEvent_PressRelease becomes an empty
                    // code list with PaperMediaSearchDisable set, while a real list clears the
                    // flag; the online and air-news blocks below do the same.
                    if (CurPressRelease.new_SelectedPaperCodes == "false")
                    {
                        CurPressRelease.SelectedPaperCodes = "";
                        CurPressRelease.PaperMediaSearchDisable = true;
                    }
                    else
                    {
                        CurPressRelease.SelectedPaperCodes = CurPressRelease.new_SelectedPaperCodes;
                        CurPressRelease.PaperMediaSearchDisable = false;
                    }
                    CurPressRelease.new_SelectedPaperCodes = "";
                }
                if (CurPressRelease.new_SelectedOnlineCodes != "")
                {
                    if (CurPressRelease.new_SelectedOnlineCodes == "false")
                    {
                        CurPressRelease.SelectedOnlineCodes = "";
                        CurPressRelease.OnlineMediaSearchDisable = true;
                    }
                    else
                    {
                        CurPressRelease.SelectedOnlineCodes = CurPressRelease.new_SelectedOnlineCodes;
                        CurPressRelease.OnlineMediaSearchDisable = false;
                    }
                    CurPressRelease.new_SelectedOnlineCodes = "";
                }
                if (CurPressRelease.new_SelecteAirNewsCodes != "")
                {
                    if (CurPressRelease.new_SelecteAirNewsCodes == "false")
                    {
                        CurPressRelease.SelecteAirNewsCodes = "";
                        CurPressRelease.AirNewsMediaSearchDisable = true;
                    }
                    else
                    {
                        CurPressRelease.SelecteAirNewsCodes = CurPressRelease.new_SelecteAirNewsCodes;
                        CurPressRelease.AirNewsMediaSearchDisable = false;
                    }
                    CurPressRelease.new_SelecteAirNewsCodes = "";
                }
                // Clearing IsSearched and the old result group, closing the article view, giving
                // column 0 the full width and collapsing column 1 resets the screen before
                // PressReleaseRelatedArticleSearch runs with the new settings.
                CurPressRelease.IsSearched = false;
                CurPressRelease.RelatedArticleSearchGroup = null;

                if (PressReleaseSearchArticleViewGrid != null)
                {
                    PressReleaseSearchArticleViewGrid.articleExit();
                }

                gridPressReleaseView.ColumnDefinitions[0].Width = new System.Windows.GridLength(1.0, System.Windows.GridUnitType.Star);
                gridPressReleaseView.ColumnDefinitions[1].Width = new System.Windows.GridLength(0.0, System.Windows.GridUnitType.Star);
                gridPressReleaseViewFold.Visibility = System.Windows.Visibility.Hidden;
                gsPressReleaseViewHor.IsEnabled = true;

                PressReleaseRelatedArticleSearch(CurPressRelease, 2);
            }
        }

        /// <summary>
        /// Rebuilds the sub-keyword strip of the related-article search. The panel is cleared
        /// first, so repeated calls never stack duplicates. Row 3 of the list grid is collapsed to
        /// 0 when there is no current press release, no result group or no sub keyword. Otherwise
        /// it is set to 30, and one CustomKeywordGrid is added per SearchSubKeyword, bound through
        /// DataContext.
        /// </summary>
        public void PressReleaseArticleSearchKeywordChange()
        {
            panelPressReleaseArticleSearchKeyword.Children.Clear();

            if (CurPressRelease == null)
            {
                PressReleaseArticleListGrid.RowDefinitions[3].Height = new System.Windows.GridLength(0.0);
                return;
            }

            if (CurPressRelease.RelatedArticleSearchGroup == null)
            {
                PressReleaseArticleListGrid.RowDefinitions[3].Height = new System.Windows.GridLength(0.0);
                return;
            }

            if (CurPressRelease.RelatedArticleSearchGroup.searchfilter.listSubKeyword.Count == 0)
            {
                PressReleaseArticleListGrid.RowDefinitions[3].Height = new System.Windows.GridLength(0.0);
                return;
            }
            PressReleaseArticleListGrid.RowDefinitions[3].Height = new System.Windows.GridLength(30.0);

            foreach (SearchSubKeyword ssk in CurPressRelease.RelatedArticleSearchGroup.searchfilter.listSubKeyword)
            {
                CustomKeywordGrid tb = new CustomKeywordGrid(this, null, CurPressRelease);
                tb.DataContext = ssk;

                panelPressReleaseArticleSearchKeyword.Children.Add(tb);
            }
        }

        /// <summary>
        /// Requires CurPressRelease and its RelatedArticleSearchGroup to be non-null; resets the
        /// group's sub keywords, then redraws the strip from the reset list.
        /// </summary>
        private void btnPressReleaseArticleSearchKeywordReset_Click(object sender, RoutedEventArgs e)
        {
            CurPressRelease.RelatedArticleSearchGroup.ResetSubKeyword();
            PressReleaseArticleSearchKeywordChange();
        }

        /// <summary>
        /// Records the chosen result tab index on the current result group as SearchGroupTypeIndex;
        /// ignored when there is no press release or no group.
        /// </summary>
        private void tcPressReleaseArticleResultTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CurPressRelease == null)
                return;
            if (CurPressRelease.RelatedArticleSearchGroup == null)
                return;

            CurPressRelease.RelatedArticleSearchGroup.SearchGroupTypeIndex = tcPressReleaseArticleResultTab.SelectedIndex;
        }

        /// <summary>
        /// Runs when a result list loads. It looks up the inner TabControl named TabPage, and needs
        /// a selected SearchGroupPage and a loaded ListView as sender. It then initializes the
        /// GridView columns through ListViewColumnUtil.ColumnInit with the two setting keys, hooks
        /// item generation status changes and sorts the page with an empty sort key.
        /// </summary>
        private void lvPressReleaseSerchTabPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TabControl tcTab = FindVisualChildByNameT<TabControl>(tcPressReleaseArticleResultTab, "TabPage");
                if (tcTab != null)
                {
                    SearchGroupPage tp = tcTab.SelectedItem as SearchGroupPage;
                    if (tp != null)
                    {
                        ListView lvTabPage = sender as ListView;
                        if (lvTabPage != null)
                        {
                            if (lvTabPage.IsLoaded == true)
                            {
                                ListViewColumnUtil.ColumnInit(lvTabPage.View as GridView, "lvSearchLayerArticleListColumn", "lvSearchLayerArticleListColumnWidth", "");

                                // 검색된 기사 갯수를 화면에 보여줄 때, SearchedItemListBox의 ItemsCount를 역시 참고하므로 count 변화 체크 이벤트 등록
                                lvTabPage.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);

                                lvTapPageSorting(tcTab, tp, "");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }


        // 중복로그인 체크

        private void StartLoginOverlapCheckTimer()
        {
            // Creates the timer once, with a 300-second interval and the tick handler. The
            // interval is set only here, so later values written by CheckLoginOverlap, 300 or 120,
            // stay in effect across restarts.
            if (LoginOverlapCheckTimer == null)
            {
                LoginOverlapCheckTimer = new DispatcherTimer();
                LoginOverlapCheckTimer.Interval = TimeSpan.FromSeconds(300);
                LoginOverlapCheckTimer.Tick += new EventHandler(LoginOverlapCheckTimer_Tick);
            }

            // Stopping a running timer before Start makes the countdown begin again from zero.
            if (LoginOverlapCheckTimer.IsEnabled == true)
            {
                LoginOverlapCheckTimer.Stop();
            }
            LoginOverlapCheckTimer.Start();
        }

        /// <summary>
        /// The timer is stopped before the check, so no further tick can start a second check while
        /// the server call or a message box is pending; CheckLoginOverlap restarts it when done.
        /// </summary>
        private void LoginOverlapCheckTimer_Tick(object sender, EventArgs e)
        {
            LoginOverlapCheckTimer.Stop();
            CheckLoginOverlap();
        }

        /// <summary>
        /// Asks the server whether the logged-in ID is in use elsewhere and reacts to the reply.
        /// The two customization markers on ui make it return before the final restart, so on those
        /// paths the timer stays stopped. Otherwise it queries login_ing_xml.php, parses the XML
        /// reply, possibly prompts the user and sends a second request, and always ends by
        /// restarting the timer.
        /// </summary>
        public void CheckLoginOverlap()
        {
            // Either marker anywhere in the customization string skips the check.
            if (ui.strCutomizationInfo.IndexOf("EnableOverlap") != -1)
            {
                return;
            }
            if (ui.strCutomizationInfo.IndexOf("NoCheckOverlap") != -1)
            {
                return;
            }

            Util utilSocket = new Util();
            string strResult = "";
            string strQuery = "";

            string strReqURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/login_ing_xml.php";
            // arg_fromsmstr carries the member number and the MAC CRC joined by a comma, and dummy
            // gets a fresh GUID on every call, so no two request strings are identical.
            string strQuerystring = "arg_fromsmstr=" + ui.nMemberNumber.ToString() + "," + utilSocket.GetMACAddressCRC();
            strQuerystring += "&dummy=" + utilSocket.MakeGUID() + "&rg_smstr=";
            // The extended field joins ID, IP, MAC CRC, computer name, local time and program
            // version with the |+| separator. It is turned into bytes with Encoding.Default,
            // Base64-encoded, then URL-encoded, because Base64 output can contain +, / and =,
            // which a query string would misread.
            string strQueryExt = ui.strID + "|+|" + utilSocket.GetIPAddress() + "|+|" + utilSocket.GetMACAddressCRC() + "|+|" + utilSocket.GetComputerName() + "|+|" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|+|" + utilSocket.GetSM5Version();
            string arg_fromsmstr_encode = HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.Default.GetBytes(strQueryExt)));
            strQuerystring += arg_fromsmstr_encode;
            strQuery = strQuerystring;

            // A reply that is not well-formed XML makes LoadXml throw XmlException, which is
            // caught below; the timer then restarts with its current interval.
            strResult = si.GetHttpData(strReqURL, strQuerystring, 1, false, 0);

            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(strResult);

                XmlElement root = document.DocumentElement;
                // The // paths match the element anywhere in the document, not only directly under
                // the root.
                XmlNode UserSerial = root.SelectSingleNode("//UserSerial");
                XmlNode Agreement = root.SelectSingleNode("//Agreement");
                XmlNode otherComputerName = root.SelectSingleNode("//otherComputerName");

                if (Agreement != null && UserSerial != null)
                {
                    string msagreement = Agreement.InnerText.Trim();
                    string userserial = UserSerial.InnerText.Trim();
                    // Only this pair triggers the prompt: Agreement text 0003 and a UserSerial
                    // equal to the logged-in ID, both trimmed. Any other reply leaves the interval
                    // unchanged.
                    if (msagreement == "0003" && userserial == ui.strID)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "OVERLAP_CHECK : QUERY=" + strQuery);
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "OVERLAP_CHECK : RESULT=" + strResult);

                        string comnputer_name = "";
                        // Without an otherComputerName element the message shows empty brackets.
                        if (otherComputerName != null)
                        {
                            comnputer_name = otherComputerName.InnerText.Trim();
                        }
                        if (CustomMessageBox.Show("[" + comnputer_name + "] 이름의 PC가 [" + ui.strID + "] 아이디를 사용 중입니다.\r\n\r\n이 PC에서 해당 아이디를 계속 사용하시겠습니까?\r\n", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Information, true) == MessageBoxResult.Yes)
                        {
                            // Answering Yes sends a second request to new_login16.php with the ID,
                            // the URL-encoded password, the MAC CRC and the version. It also
                            // carries the same extended field plus one more token, picked by
                            // setting.IsYonhapnewsOn, or "_".
                            string strReqURLAlive = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/new_login16.php";
                            string strQuerystringAlive = "arg_fromsmstr=" + ui.strID + "," + HttpUtility.UrlEncode(ui.strPW) + "," + utilSocket.GetMACAddressCRC() + "," + utilSocket.GetSM5Version() + "&dummy=" + utilSocket.MakeGUID() + "&rg_smstr=";
                            string strQueryExtAlive = ui.strID + "|+|" + utilSocket.GetIPAddress() + "|+|" + utilSocket.GetMACAddressCRC() + "|+|" + utilSocket.GetComputerName() + "|+|" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|+|" + utilSocket.GetSM5Version();
                            if (setting.IsYonhapnewsOn == true)
                            {
                                strQueryExtAlive += "|+|YONHAP";
                            }
                            else
                            {
                                strQueryExtAlive += "|+|_";
                            }
                            string arg_fromsmstr_encode_alive = HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.Default.GetBytes(strQueryExtAlive)));
                            strQuerystringAlive += arg_fromsmstr_encode_alive;

                            string strResultAlive = si.GetHttpData(strReqURLAlive, strQuerystringAlive, 1, false, 0);
                            // A reply containing <Conn>0000 or <Conn>0003 puts the interval back
                            // to 300 seconds. Any other reply is logged as a warning, the user is
                            // told a restart is needed, and checks repeat every 120 seconds.
                            if (strResultAlive.IndexOf("<Conn>0000") != -1 || strResultAlive.IndexOf("<Conn>0003") != -1)
                            {
                                LoginOverlapCheckTimer.Interval = TimeSpan.FromSeconds(300);
                            }
                            else
                            {
                                Log4NetUtil.LogMessageToFile(LogLevel.Warn, "OVERLAP_RECHECK_ERROR : RESULT=" + strResultAlive);
                                CustomMessageBox.Show("해당 아이디 로그인에 문제가 있습니다.\r\n프로그램 재시작이 필요합니다.", Default.MESSAGEBOX_HEADER, true);
                                LoginOverlapCheckTimer.Interval = TimeSpan.FromSeconds(120);
                            }
                        }
                        else
                        {
                            // Answering No also shortens the interval to 120 seconds, which
                            // returns to 300 only after a later Yes with an accepted reply.
                            // Example: No now, then no conflict on later checks, keeps the
                            // 120-second cadence.
                            LoginOverlapCheckTimer.Interval = TimeSpan.FromSeconds(120);
                        }
                    }
                }

            }
            catch (XmlException ex)
            {
                string err = ex.Message;
            }

            // Reached on every path except the two opt-out returns, including after an
            // XmlException.
            StartLoginOverlapCheckTimer();
        }

    }
}
