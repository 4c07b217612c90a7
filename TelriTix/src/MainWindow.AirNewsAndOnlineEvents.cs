/*
 * Handles the main window's page gamma controls, the air-news and online article lists and detail
 * views, the air-news video player and the scrap-page edit tabs. The gamma text box, slider and
 * two one-shot timers keep each other in step: each writer unhooks the other control's handler
 * while it writes, and stores the value for a page key before redrawing. Article handlers flip
 * scrap flags, write action-log codes, refresh list views and pass open or download requests to
 * shared helpers; the download path checks the medium's monthly quota and asks before counting a
 * download. Player handlers read MediaElement's non-public state by reflection to pick which
 * overlay images to show. Scrap editing keeps single and multi editor selections and the left
 * sidebar's column widths in step through the mode fields nCurScrapPageEditMode and
 * ScrapEditLeftBarTabMode.
 */
using System;
using System.Diagnostics;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.XtraRichEdit;
using System.Windows.Controls.Primitives;
using TelriTix;
using Spire.License;
using DevExpress.Xpf.RichEdit;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters;
using System.Net.Http;
using System.Security.Cryptography;
using System.Management;
using System.Reflection;
using System.Linq.Expressions;
using System.Windows.Resources;
using System.Resources;
using Xceed.Wpf.Toolkit.Core.Input;
using System.Windows.Markup;
using System.Windows.Shell;

namespace TelriTix
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Checks the gamma box text, clamps it to 0–20, stores it for the selected page's key,
        /// syncs the slider and redraws the page. Most exceptions, such as text that won't parse,
        /// are only written to Trace.
        /// </summary>
        private void PageGammaRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each start of the timer produces exactly one tick, however long the
            // work below takes.
            PageGammaRefreshTimer.Stop();
            try
            {
                bool CanChangeGamma = true;

                // Only the dot layout of the text is checked here; anything else, letters
                // included, is left for double.Parse to reject.
                string strGamma = tbPaperGammaValue.Text;
                int nDotIndex = strGamma.IndexOf('.');
                int nLastDotIndex = strGamma.LastIndexOf('.');

                // No dot at all, e.g. "12", counts as a whole number and is accepted.
                if (nDotIndex == -1 && nLastDotIndex == -1)
                {
                    //정수일 경우
                    CanChangeGamma = true;
                }
                else if (nDotIndex != nLastDotIndex)
                {
                    // Two or more dots, e.g. "1.2.3" (first dot at 1, last at 3), reject the text
                    // and leave the stored gamma unchanged.
                    CanChangeGamma = false;
                }
                else if(nLastDotIndex + 2 < strGamma.Length)
                {
                    // More than one digit after the dot is rejected: for "1.25" the dot is at 1
                    // and 1 + 2 = 3 < 4. For "1.5", 3 < 3 is false and the text falls through as
                    // valid.
                    CanChangeGamma = false;
                }
                else if (nLastDotIndex + 1 == strGamma.Length)
                {
                    // A trailing dot such as "7." is accepted; strGamma is stripped here, but the
                    // value parsed below comes from the box text itself.
                    strGamma = strGamma.Replace(".", "");
                    CanChangeGamma = true;
                }

                // Rejected text simply ends the tick, so the user can keep typing without the box
                // being overwritten.
                if (!CanChangeGamma)                
                    return;

                // Text that passes the dot checks but is not a number, an empty box included,
                // makes Parse throw; the catch only traces it, so nothing is saved or redrawn.
                double fBoxValue = double.Parse(tbPaperGammaValue.Text);

                // Negative input is clamped to 0 and written back as "0.0".
                if (fBoxValue < 0.0f)
                {
                    fBoxValue = 0.0f;
                    // TextChanged is unhooked while the box is rewritten, so this programmatic
                    // edit does not run tbPaperGammaValue_TextChanged, then it is hooked back.
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = fBoxValue.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                // Values above 20 are clamped the same way; e.g. "35" becomes 20 and the box shows
                // "20.0".
                if (fBoxValue > 20.0f)
                {
                    fBoxValue = 20.0f;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = fBoxValue.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                string strBoxValue = fBoxValue.ToString("F1");
                float fChangeGammaValue = (float)fBoxValue;

                // With no page selected the value is checked and clamped but neither stored nor
                // drawn.
                Page curPage = newspaperPageComboBox.SelectedItem as Page;
                if (curPage != null)
                {
                    // Gamma is stored per key taken from characters 8–11 of the page serial, e.g.
                    // "ABCDEFGH1234XY" gives "1234"; a serial shorter than 12 characters makes
                    // Substring throw into the catch.
                    setting.SetPaperGamma(curPage.strSerial.Substring(8, 4), fChangeGammaValue);

                    // PaperGammaSlider_ValueChanged writes the slider value back into the box, so
                    // it is unhooked while the slider is moved to match.
                    PaperGammaSlider.ValueChanged -= PaperGammaSlider_ValueChanged;
                    PaperGammaSlider.Value = fBoxValue;
                    PaperGammaSlider.ValueChanged += PaperGammaSlider_ValueChanged;

                    // Gamma temp files for the same key are deleted before DrawPage runs.
                    MediaData.DelGammaTempFiles(curPage.strSerial.Substring(8, 4));
                    DrawPage(curPage, false);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same checks, clamping, storing, slider sync and redraw as PageGammaRefreshTimer_Tick,
        /// followed by one extra step once the page is drawn.
        /// </summary>
        private void PageDefaultGammaRefreshTimer_Tick(object sender, EventArgs e)
        {
            PageDefaultGammaRefreshTimer.Stop();

            try
            {
                bool CanChangeGamma = true;

                string strGamma = tbPaperGammaValue.Text;
                int nDotIndex = strGamma.IndexOf('.');
                int nLastDotIndex = strGamma.LastIndexOf('.');

                if (nDotIndex == -1 && nLastDotIndex == -1)
                {
                    //정수일 경우
                    CanChangeGamma = true;
                }
                else if (nDotIndex != nLastDotIndex)
                {
                    CanChangeGamma = false;
                }
                else if (nLastDotIndex + 2 < strGamma.Length)
                {
                    CanChangeGamma = false;
                }
                else if (nLastDotIndex + 1 == strGamma.Length)
                {
                    strGamma = strGamma.Replace(".", "");
                    CanChangeGamma = true;
                }

                if (!CanChangeGamma)
                    return;

                double fBoxValue = double.Parse(tbPaperGammaValue.Text);

                if (fBoxValue < 0.0f)
                {
                    fBoxValue = 0.0f;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = fBoxValue.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                if (fBoxValue > 20.0f)
                {
                    fBoxValue = 20.0f;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = fBoxValue.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                string strBoxValue = fBoxValue.ToString("F1");
                float fChangeGammaValue = (float)fBoxValue;

                Page curPage = newspaperPageComboBox.SelectedItem as Page;
                if (curPage != null)
                {
                    setting.SetPaperGamma(curPage.strSerial.Substring(8, 4), fChangeGammaValue);

                    PaperGammaSlider.ValueChanged -= PaperGammaSlider_ValueChanged;
                    PaperGammaSlider.Value = fBoxValue;
                    PaperGammaSlider.ValueChanged += PaperGammaSlider_ValueChanged;

                    MediaData.DelGammaTempFiles(curPage.strSerial.Substring(8, 4));
                    DrawPage(curPage, false);

                    // After the page has been drawn with the value just set, the stored gamma for
                    // this key is reset through setting.ResetPaperGamma.
                    setting.ResetPaperGamma(curPage.strSerial.Substring(8, 4));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Mirrors every slider move into the box as one decimal, e.g. 3.14 shows "3.1"; the timer
        /// ticks unhook this handler when they move the slider, so the two don't feed each other.
        /// </summary>
        private void PaperGammaSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                double fGammaValue = PaperGammaSlider.Value;
                string strGammaValue = fGammaValue.ToString("F1");
                tbPaperGammaValue.Text = strGammaValue;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Puts the default gamma into the box for the selected page; with no page selected it does
        /// nothing.
        /// </summary>
        private void btnPaperGammaSetDefault_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page curPage = newspaperPageComboBox.SelectedItem as Page;
                if (curPage != null)
                {
                    // The flag is raised before the text changes, so anything the text change sets
                    // off already sees it.
                    IsDefaultGamma = true;
                    tbPaperGammaValue.Text = setting.fDefaultPaperGamma.ToString("F1");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Pushes a new default gamma string into the box, but only while the selected page's key
        /// is still on the default according to setting.IsDefaultGamma; pages with their own gamma
        /// keep it.
        /// </summary>
        public void DefaultPaperGammaChange(string _gamma)
        {
            try
            {
                Page curPage = newspaperPageComboBox.SelectedItem as Page;
                // Substring(8, 4) gives the same per-page key used when gamma is stored; a short
                // serial throws into the catch.
                if (curPage != null && setting.IsDefaultGamma(curPage.strSerial.Substring(8, 4)))
                {
                    IsDefaultGamma = true;
                    tbPaperGammaValue.Text = _gamma;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Flips the scrap flag of the air-news article bound to the clicked button and logs an
        /// action code chosen by the new state and by which list view hosts the button.
        /// </summary>
        private void AirNewArticleScrapButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Article ar = (sender as Button).DataContext as Article;

                if (ar != null)
                {
                    ar.bIsScrapped = !ar.bIsScrapped;

                    // The same item template appears in more than one list, so the hosting
                    // ListView is found by walking up from the button and told apart by name.
                    ListView parentView = FennevelTools.FindAncestor<ListView>(sender as Button);
                    if(parentView != null)
                    {
                        if(ar.bIsScrapped)
                        {
                            if(parentView.Name.Equals("lvAirNewsArticle"))
                            {
                                Log4NetUtil.ActionLogWriteToFile("N-006-B-0002");
                            }
                            else
                            {
                                Log4NetUtil.ActionLogWriteToFile("N-008-B-0001");
                            }
                        }
                        else
                        {
                            if (parentView.Name.Equals("lvAirNewsArticle"))
                            {
                                Log4NetUtil.ActionLogWriteToFile("N-006-B-0006");
                            }
                            else
                            {
                                Log4NetUtil.ActionLogWriteToFile("N-008-B-0006");
                            }
                        }
                    }
                }

                // Only lvAirNewsArticle is refreshed, and it is refreshed even when the button had
                // no Article as its data context.
                lvAirNewsArticle.Items.Refresh();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Logs a code that depends on the hosting list, then sends the button's article to
        /// DownloadAirNewsArticleMovFile, which returns early if no article is bound.
        /// </summary>
        private void AirNewArticleDownButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView parentView = FennevelTools.FindAncestor<ListView>(sender as Button);
                if (parentView != null)
                {
                    if (parentView.Name.Equals("lvAirNewsArticle"))
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-006-B-0003");
                    }
                    else
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-008-B-0002");
                    }
                }

                // The cast yields null when the data context is not an Article;
                // DownloadAirNewsArticleMovFile does nothing for a null article.
                Article ar = (sender as Button).DataContext as Article;
                DownloadAirNewsArticleMovFile(ar);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Shared by the list-item and detail-view download buttons. It checks the current medium's
        /// monthly quota, asks before a first download, counts it and opens an encrypted server
        /// link for the article.
        /// </summary>
        public void DownloadAirNewsArticleMovFile(Article ar)
        {
            if (CurAirNewsMedium == null)
                return;

            // The quota check and its notice run before the article is looked at, so a null
            // article still shows the no-downloads-left message when the quota is used up.
            if (!CurAirNewsMedium.CheckDownloadable())
            {
                CustomMessageBox.Show("해당 매체의 당월 다운로드 잔여 횟수가 없습니다.\r\n추가 다운로드를 원하시면 고객센터(02-000-0000)로 문의 부탁드립니다."
                    , Default.MESSAGEBOX_HEADER, true);
                return;
            }

            try
            {
                if (ar != null)
                {
                    // Only an article not yet downloaded asks for confirmation; an already
                    // downloaded one goes straight to the link without asking again.
                    if (!ar.bDownloaded)
                    {
                        MessageBoxResult yesNo = CustomMessageBox.Show("[ " + ar.strTitle + " ] \r\n기사의 동영상 파일을 다운로드 받으시겠습니까?" +
                            "\r\n\r\n(이번 달 해당 매체의 다운로드 횟수가 차감됩니다.)", "스크랩마스터 5",
                            MessageBoxButton.YesNo, MessageBoxImage.Question, true);
                        if (yesNo == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // The article is marked and the medium's count raised before the link is
                    // built, and the count text is refreshed from strDownloadedCount.
                    ar.bDownloaded = true;
                    CurAirNewsMedium.nDownloadedCount++;
                    tbAirNewsCurYearMonthDownCount.Text = CurAirNewsMedium.strDownloadedCount;

                    Util util = new Util();
                    // The request string carries the article serial and is encrypted with the user
                    // ID; only the ID and the encrypted string travel in the query.
                    string data = "mode=data&articleSerial=" + ar.strSerial;
                    string param = util.AirNewsAPIParamEncrypt(data, ui.strID);

                    // An empty result ends here, after the flag and the local count above have
                    // already been updated.
                    if (param == "")
                        return;

                    // Process.Start hands the URL to the system's default handler; the GUID in
                    // dummy gives each request a different query string.
                    Process.Start("http://" + si.GetServerAddress("SEARCH_API_SERVER") +
                        "/broad/broadDown?smId=" + ui.strID + "&ev2=" + param + "&dummy=" + util.MakeGUID());
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Clicking the thumbnail opens the article without writing an action log, unlike the grid
        /// handler below.
        /// </summary>
        private void AirNewsArticleImage_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Article ar = (sender as Image).DataContext as Article;
                if (ar != null)
                {
                    OpenAirNewsArticle(ar);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Logs a code chosen by the hosting list's name, then opens the bound air-news article.
        /// </summary>
        private void AirNewsArticleGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Article ar = (sender as Grid).DataContext as Article;

                if (ar != null)
                {
                    ListView parentView = FennevelTools.FindAncestor<ListView>(sender as Grid);
                    if (parentView != null)
                    {
                        if (parentView.Name.Equals("lvAirNewsArticle"))
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-006-M-0005");
                        }
                        else
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-008-M-0005");
                        }
                    }

                    OpenAirNewsArticle(ar);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the bound online article from its thumbnail without writing an action log.
        /// </summary>
        private void OnlineArticleImage_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Article ar = (sender as Image).DataContext as Article;
                if (ar != null)
                {
                    OpenOnlineArticle(ar);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Logs a single fixed code, because online articles are not told apart by list, then opens
        /// the article.
        /// </summary>
        private void OnlineArticleGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Article ar = (sender as Grid).DataContext as Article;

                if (ar != null)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-009-M-0004");
                    OpenOnlineArticle(ar);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void AirNewsArticleListViewScrollToTopHoverButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The count check keeps Items[0] from being read on an empty list.
                if (lvAirNewsArticle.Items.Count > 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-006-B-0004");
                    lvAirNewsArticle.ScrollIntoView(lvAirNewsArticle.Items[0]);
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Filters the air-news list by program by setting each article's bEnableInList and
        /// refreshing the view; "전체" ("all") shows every article.
        /// </summary>
        private void cbAirNewsProgram_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string selectValue = cbAirNewsProgram.SelectedValue as string;
                Log4NetUtil.ActionLogWriteToFile("N-002-M-0007");

                // A null CurAirNewsMedium throws here and the filter is left as it was, apart from
                // the action log already written.
                foreach (Article ar in CurAirNewsMedium.colArticle)
                {
                    // Articles whose program doesn't match the choice are hidden, not removed from
                    // colArticle, so picking "전체" brings them all back.
                    if (selectValue == "전체")
                    {
                        ar.bEnableInList = true;
                    }
                    else if (selectValue == ar.strAirNewsProgram)
                    {
                        ar.bEnableInList = true;
                    }
                    else
                    {
                        ar.bEnableInList = false;
                    }
                }

                // Refresh makes the list view re-read the changed flags.
                lvAirNewsArticle.Items.Refresh();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void AirNewsRefreshButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0008");
            AirNewsMediumRefresh();
        }

        /// <summary>
        /// Opens the download list for the current air-news code and the current month.
        /// </summary>
        private void OpenAirNewsDownloadListViewButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0010");
            // The month is passed as six digits, year then month, in the same "yyyyMM" form the
            // month picker below compares against.
            DateTime curDt = DateTime.Today;
            OpenAirNewsArticleDownload(CurAirNewsCode, curDt.ToString("yyyyMM"));
            
        }

        private void AirNewsArticleViewCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0011");
            CloseAirNewsArticleView();
        }

        private void AirNewsArticleRefreshButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0014");
            AirNewsArticleRefresh();
        }

        /// <summary>
        /// Downloads the article in the detail view through the same quota and confirmation path as
        /// the list buttons.
        /// </summary>
        private void AirNewsArticleDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurAirNewsArticle == null)
                return;

            Log4NetUtil.ActionLogWriteToFile("N-007-B-0002");
            DownloadAirNewsArticleMovFile(CurAirNewsArticle);
        }

        /// <summary>
        /// Flips the scrap flag of the article in the detail view and logs the matching code.
        /// </summary>
        private void AirNewsArticleScrapButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurAirNewsArticle == null)
                    return;

                CurAirNewsArticle.bIsScrapped = !CurAirNewsArticle.bIsScrapped;

                if (CurAirNewsArticle.bIsScrapped)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-007-B-0001");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("N-007-B-0005");
                }

                // The list view is refreshed so the list item bound to the same article shows the
                // new scrap state.
                lvAirNewsArticle.Items.Refresh();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the article's online URL in the default handler, skipping an empty string.
        /// </summary>
        private void AirNewsArticleOpenURLButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurAirNewsArticle == null)
                return;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("N-002-B-0015");
                string url = CurAirNewsArticle.strOnlineArticleURL;
                if (url != "")
                    Process.Start(url);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void AirNewsDownloadViewCloseButton_Click(object sender, RoutedEventArgs e)
        {
            CloseAirNewsArticleDownloadView();
        }

        private void AirNewsArticleViewCloseHoverButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-007-B-0003");
            CloseAirNewsArticleView();
        }

        /// <summary>
        /// ScrollToTop sets the vertical offset, and ScrollToHome also moves the horizontal offset
        /// to the left edge.
        /// </summary>
        private void AirNewsArticleViewScrollToTopHoverButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-007-B-0004");
            svAirNewsArticleContents.ScrollToTop();
            svAirNewsArticleContents.ScrollToHome();
        }

        private void AirNewsArticleDownListViewCloseHoverButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-008-B-0003");
            CloseAirNewsArticleDownloadView();
        }

        /// <summary>
        /// The count check keeps Items[0] from being read when the download list is empty.
        /// </summary>
        private void AirNewsArticleDownListViewScrollToTopHoverButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lvAirNewsArticleDown.Items.Count > 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-008-B-0004");
                    lvAirNewsArticleDown.ScrollIntoView(lvAirNewsArticleDown.Items[0]);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Toggles the air-news player from its overlay image. MediaElement has no public property
        /// for its current state, so it is read from non-public fields by reflection.
        /// </summary>
        private void AirNewsPlayerActionImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The lookup depends on the MediaElement internals having a field named "_helper" that
            // holds a "_currentState" field; if either is missing, GetField returns null and the
            // next call throws out of this handler, which has no catch.
            var helper = typeof(MediaElement).GetField("_helper", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meAirNewsPlayer);
            var currState = (MediaState)helper.GetType().GetField("_currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);

            // Paused goes back to playing with the play and pause overlays hidden and the "on"
            // image hidden if it was showing.
            if (currState == MediaState.Pause)
            {
                meAirNewsPlayer.Play();
                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 0;

                if (AirNewsPlayerOnImage.Visibility == Visibility.Visible)
                    AirNewsPlayerOnImage.Visibility = Visibility.Hidden;
            }
            else if (currState == MediaState.Play)
            {
                meAirNewsPlayer.Pause();
                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 70;
                AirNewsPlayerLoading.Opacity = 0;
            }
            else
            {
                // Any state other than Pause and Play, such as before the first play, shows the
                // loading overlay and starts playback.
                AirNewsPlayerLoading.Opacity = 70;

                meAirNewsPlayer.Play();
                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 0;
            }
        }

        /// <summary>
        /// Clicking the video itself goes through the same three-way state check as
        /// AirNewsPlayerActionImage_MouseLeftButtonDown, with the same reflection and the same lack
        /// of a catch.
        /// </summary>
        private void meAirNewsPlayer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var helper = typeof(MediaElement).GetField("_helper", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meAirNewsPlayer);
            var currState = (MediaState)helper.GetType().GetField("_currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);

            if (currState == MediaState.Pause)
            {
                meAirNewsPlayer.Play();
                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 0;

                if (AirNewsPlayerOnImage.Visibility == Visibility.Visible)
                    AirNewsPlayerOnImage.Visibility = Visibility.Hidden;
            }
            else if (currState == MediaState.Play)
            {
                meAirNewsPlayer.Pause();
                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 70;
                AirNewsPlayerLoading.Opacity = 0;
            }
            else
            {
                AirNewsPlayerLoading.Opacity = 70;

                meAirNewsPlayer.Play();
                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 0;
            }
        }

        /// <summary>
        /// While playing, buffering shows the "on" image and loading overlay and hides the play and
        /// pause images; in any other state only the loading overlay is hidden.
        /// </summary>
        private void meAirNewsPlayer_BufferingStarted(object sender, RoutedEventArgs e)
        {
            var helper = typeof(MediaElement).GetField("_helper", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meAirNewsPlayer);
            var currState = (MediaState)helper.GetType().GetField("_currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);
            // The state is read by reflection as in the click handlers, because buffering can
            // begin while playing or while paused.
            if (currState == MediaState.Play)
            {
                AirNewsPlayerOnImage.Visibility = Visibility.Visible;
                AirNewsPlayerLoading.Opacity = 70;

                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 0;                
            }
            else
            {
                AirNewsPlayerLoading.Opacity = 0;
            }
        }

        /// <summary>
        /// Hides the loading overlay in every state; while playing it also hides the play, pause
        /// and "on" images.
        /// </summary>
        private void meAirNewsPlayer_BufferingEnded(object sender, RoutedEventArgs e)
        {
            var helper = typeof(MediaElement).GetField("_helper", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meAirNewsPlayer);
            var currState = (MediaState)helper.GetType().GetField("_currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);
            if (currState == MediaState.Play)
            { 
                AirNewsPlayerLoading.Opacity = 0;

                AirNewsPlayerPlayImage.Opacity = 0;
                AirNewsPlayerPauseImage.Opacity = 0;
                AirNewsPlayerOnImage.Visibility = Visibility.Hidden;
            }
            else
            {
                AirNewsPlayerLoading.Opacity = 0;
            }

            // Clearing OverrideCursor returns the mouse to each element's own cursor, whatever
            // override was set elsewhere.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Reloads the download list when the month picker's popup closes, but only if the chosen
        /// month differs from the one shown.
        /// </summary>
        private void deAirNewsDownloadYearMonth_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            try
            {
                // A null EditValue fails the DateTime unbox and is only traced.
                DateTime valueDT = (DateTime)deAirNewsDownloadYearMonth.EditValue;
                string valueString = valueDT.ToString("yyyyMM");
                // Comparing the "yyyyMM" strings ignores the day, so picking another day in the
                // same month reloads nothing.
                if (CurAirNewsArticleDownloadYearMonth != valueString)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-002-M-0013");
                    OpenAirNewsArticleDownload(CurAirNewsCode, valueString);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Flips the scrap flag of an online list item and logs one of two codes by the new state,
        /// then refreshes lvOnlineArticle.
        /// </summary>
        private void OnlineArticleItemScrapButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Article ar = (sender as Button).DataContext as Article;

                if (ar != null)
                {
                    ar.bIsScrapped = !ar.bIsScrapped;

                    if (ar.bIsScrapped)
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-009-B-0002");
                    }
                    else
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-009-B-0005");
                    }
                }

                // As in the air-news version, the refresh runs even when no Article was bound.
                lvOnlineArticle.Items.Refresh();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void OnlineArticleListViewScrollToTopHoverButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lvOnlineArticle.Items.Count > 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-009-B-0003");
                    lvOnlineArticle.ScrollIntoView(lvOnlineArticle.Items[0]);
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void OnlineRefreshButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0009");
            OnlineMediumRefresh();
        }

        private void OnlineArticleViewCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0012");
            CloseOnlineArticleView();
        }

        private void OnlineArticleRefreshButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0016");
            OnlineArticleRefresh();
        }

        /// <summary>
        /// Flips the scrap flag of the online article in the detail view and refreshes
        /// lvOnlineArticle so the list item matches.
        /// </summary>
        private void OnlineArticleScrapButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                 if (CurOnlineArticle == null)
                    return;

                CurOnlineArticle.bIsScrapped = !CurOnlineArticle.bIsScrapped;

                if (CurOnlineArticle.bIsScrapped)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-010-B-0001");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("N-010-B-0004");
                }

                lvOnlineArticle.Items.Refresh();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the online article's URL in the default handler, skipping an empty string.
        /// </summary>
        private void OnlineArticleOpenURLButton_Click(object sender, RoutedEventArgs e)
        {
            if (CurOnlineArticle == null)
                return;
            try
            {
                Log4NetUtil.ActionLogWriteToFile("N-002-B-0017");
                string url = CurOnlineArticle.strOnlineArticleURL;
                if (url != "")
                    Process.Start(url);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void OnlineArticleViewCloseHoverButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-010-B-0002");
            CloseOnlineArticleView();
        }

        /// <summary>
        /// Scrolls the online article view back to its top-left corner.
        /// </summary>
        private void OnlineArticleViewScrollToTopHoverButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-010-B-0003");
            svOnlineArticleContents.ScrollToTop();
            svOnlineArticleContents.ScrollToHome();
        }

        /// <summary>
        /// Each set raises a change notification for bindings, even when the value is unchanged.
        /// </summary>
        public bool AddArticleToPageProcessing
        {
            get
            {
                return _AddArticleToPageProcessing;
            }
            set
            {
                _AddArticleToPageProcessing = value;
                OnPropertyChanged("AddArticleToPageProcessing");
            }
        }

        /// <summary>
        /// Switches between single-page (index 0) and multi-page (index 1) editing and carries the
        /// selected page across, tracking the current mode in nCurScrapPageEditMode.
        /// </summary>
        private void ScrapPageEditTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The first SelectionChanged only records the starting mode, so no selection is copied
            // and no sidebar tab is touched on that first call.
            if (!bInitScrapPageEditTab)
            {
                bInitScrapPageEditTab = true;

                nCurScrapPageEditMode = ScrapPageEditTab.SelectedIndex;

                return;
            }

            // Returning to single mode copies the multi list's selection into the single editor
            // tabs; -1 means nothing is selected and it is skipped.
            if (ScrapPageEditTab.SelectedIndex == 0)
            {
                if (nCurScrapPageEditMode == 0)
                    return;

                int nSelectIndex = FennevelMultiEditor.MultiPageEditList.SelectedIndex;
                if (nSelectIndex != -1)
                {
                    FennevelSingleEditor.SingleEidtTap.SelectedIndex = nSelectIndex;
                }

                // The mode is set to 0 before the sidebar selection changes, so
                // ScrapEditLeftBarTab_SelectionChanged, which ignores mode 1, acts on that change
                // and restores the column width.
                nCurScrapPageEditMode = 0;

                ((TabItem)ScrapEditLeftBarTab.Items[1]).Visibility = Visibility.Visible;
                // The sidebar's second tab is shown again and the sidebar tab that was active
                // before multi mode is selected again.
                ScrapEditLeftBarTab.SelectedIndex = lastScrapEditLeftBarTabSelected;
            }
            else if (ScrapPageEditTab.SelectedIndex == 1)
            {
                if (nCurScrapPageEditMode == 1)
                    return;

                // Entering multi mode copies the single editor's tab index into the multi list and
                // lets ScrapPageUtil move that item.
                int nSelectIndex = FennevelSingleEditor.SingleEidtTap.SelectedIndex;
                if (nSelectIndex != -1)
                {
                    FennevelMultiEditor.MultiPageEditList.SelectedIndex = nSelectIndex;
                    ScrapPageUtil.MoveSelectedItem_FennevelMultiEditor();
                }

                // The sidebar is only adjusted when coming from single mode; the tab remembered
                // here is restored on the way back.
                if (nCurScrapPageEditMode == 0)
                {
                    lastScrapEditLeftBarTabSelected = ScrapEditLeftBarTabMode;
                    if (ScrapEditLeftBarTabMode == 1)
                    {
                        // The second sidebar tab is hidden in multi mode, so the sidebar is moved
                        // to the first tab first. Since nCurScrapPageEditMode is still 0 at this
                        // point, ScrapEditLeftBarTab_SelectionChanged runs, saves the second tab's
                        // width and applies the first tab's width.
                        ScrapEditLeftBarTab.SelectedIndex = 0;
                    }

                    ((TabItem)ScrapEditLeftBarTab.Items[1]).Visibility = Visibility.Hidden;
                }

                // Set last, so the sidebar change above was still handled as a single-mode change.
                nCurScrapPageEditMode = 1;
            }
        }

        private void btnSetPaperTemplate_Click(object sender, RoutedEventArgs e)
        {
            SetPaperTemplate(true);
        }

        /// <summary>
        /// Opens the page template dialog and, after OK, reloads the default template, saves it as
        /// an image and applies it to the scrap pages. askall decides whether the user is asked
        /// about applying it to every page.
        /// </summary>
        public void SetPaperTemplate(bool askall)
        {
            PageTemplateSetWindow popup = new PageTemplateSetWindow(this, true)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = this
            };
            // ShowDialog blocks until the dialog closes; a result of false or null leaves every
            // page as it was.
            bool? result = popup.ShowDialog();

            if (result == true)
            {
                try
                {
                    scrapData.DefaultPageTemplateLoad();
                    scrapData.DefaultPageTemplateSaveToImageFile();

                    // Without askall, or with "No" ("아니오"), pages only get a background change
                    // notice; "Yes" ("예") marks every page to use the template.
                    bool applyAll = false; //true applyAll; false applyInList

                    if (askall && MessageBoxResult.Yes == CustomMessageBox.ShowYesNo("모든 용지에 서식을 적용하시겠습니까?", Default.MESSAGEBOX_HEADER, "예", "아니오", System.Windows.MessageBoxImage.Question))
                    {
                        applyAll = true;
                    }

                    // Either way each page in colScrapPage is touched: IsPageTemplateApply is set
                    // to true, or a "scrapPageBackground" change notice makes its bindings read
                    // the background again.
                    foreach (ScrapPage sp in scrapData.colScrapPage)
                    {
                        if (applyAll)
                            sp.IsPageTemplateApply = true;
                        else
                            sp.OnPropertyChanged("scrapPageBackground");
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the cover editor as a modal dialog centered on and owned by this window.
        /// </summary>
        private void btnSetCover_Click(object sender, RoutedEventArgs e)
        {
            CoverEditWindow popup = new CoverEditWindow(this, true)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = this
            };
            bool? result = popup.ShowDialog();

            if (result == true)
            {
            }
        }

        /// <summary>
        /// Opens the contents-table editor as a modal dialog centered on and owned by this window.
        /// </summary>
        private void btnSetTable_Click(object sender, RoutedEventArgs e)
        {
            ScrapContensTableEditWindow popup = new ScrapContensTableEditWindow(this)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = this
            };
            bool? result = popup.ShowDialog();

            if (result == true)
            {
            }
        }

        /// <summary>
        /// Gives each of the two sidebar tabs its own width for the left column: the width of the
        /// tab being left is saved and the width of the tab being entered is applied.
        /// ScrapEditLeftBarTabMode records which tab is active.
        /// </summary>
        private void ScrapEditLeftBarTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes made while in multi mode, where the second tab is hidden, are ignored, so
            // they never swap the widths.
            if (nCurScrapPageEditMode == 1)
                return;

            // Selecting the tab that is already active returns early, so one tab's width is never
            // saved into the other tab's slot.
            if (ScrapEditLeftBarTab.SelectedIndex == ScrapEditLeftBarTabMode)
                return;

            if (ScrapEditLeftBarTab.SelectedIndex == 0)
            {
                Log4NetUtil.ActionLogWriteToFile("E-034-B-0001");

                try
                {
                   // The first switch to tab 0 only marks the widths as set up; after that,
                   // leaving tab 1 saves the current width into Tab2Width.
                   if(IsInitWidth)
                    {
                        Tab2Width = LayerScrapEdit.ColumnDefinitions[0].Width.Value;
                    }    
                   else
                    {
                        IsInitWidth = true;
                    }    
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                // The left column then takes the width last saved for tab 0.
                LayerScrapEdit.ColumnDefinitions[0].Width = new GridLength(Tab1Width);

                ScrapEditLeftBarTabMode = 0;
            }
            else if (ScrapEditLeftBarTab.SelectedIndex == 1)
            {
                Log4NetUtil.ActionLogWriteToFile("E-034-B-0002");
                try
                {
                    // Leaving tab 0 saves its width into Tab1Width before tab 1's width is
                    // applied.
                    Tab1Width = LayerScrapEdit.ColumnDefinitions[0].Width.Value;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                // The left column then takes the width last saved for tab 1.
                LayerScrapEdit.ColumnDefinitions[0].Width = new GridLength(Tab2Width);

                ScrapEditLeftBarTabMode = 1;
            }
        }
    }
}
