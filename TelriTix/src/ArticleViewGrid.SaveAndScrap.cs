/*
 * Handles the article viewer's toolbar, title-bar and mouse events. It saves the current article:
 * paper articles and media originals go through the article's own save window, and online articles
 * are saved as JPEG, PNG or HTML with a suggested file name and a progress window running on its
 * own thread. It scraps or unscraps an article. In search mode it can also regroup the related
 * search results under one parent in the scrap tree. It also records docking choices per view
 * mode, drag-moves or maximizes the hosting grid window, and, while nCustomCut is Scrap, pans the
 * article scroll view and records click points for the cut-line logic. The handlers share the
 * fields article, window, nCustomCut, send_param, lastDragPoint and the drag flags, so a change to
 * one handler's use of them affects the others.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using static TelriTix.MainWindow;

namespace TelriTix
{
    /// <summary>
    /// ArticleViewGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ArticleViewGrid : Grid, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Chooses the save path by the kind of article shown. Paper articles and visible media
        /// originals use the article's own save window. Online articles whose view HTML is loaded
        /// get a save dialog here. If none of these holds, the click does nothing apart from the
        /// action log.
        /// </summary>
        private void articleSaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (article == null)
                return;

            // Writes an action-log code chosen by view mode and, in scrap edit mode, by whether
            // dahamiarticle is set. Other modes log nothing.
            switch (window.nMode)
            {
                case ViewMode.NewspaperMode: Log4NetUtil.ActionLogWriteToFile("N-011-B-0011"); break;                       // 기사 저장
                case ViewMode.ScrapEditMode:
                    if (dahamiarticle != null)
                        Log4NetUtil.ActionLogWriteToFile("E-027-B-0011");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-028-B-0011");
                    break;
            }

            // 스크린 신문기사
            if (article.nArticleMode == ArticleMode.PaperArticle)
            {
                // Returning here keeps paper articles from reaching the online-article dialog
                // below, even when the web view is also visible.
                article.SaveToImageFileWithSaveWindow();
                return;
            }

            // 미디어 원본
            if (ArticleImage.IsVisible)
            {
                // The image control being visible takes precedence over the web view, so a media
                // original is saved as an image even when HTML is loaded.
                article.SaveToImageFileWithSaveWindow();
                return;
            }

            // 온라인 미디어 기사
            if (OnlineArticleWB.IsVisible && OnlineArticleWB.IsLoaded && article.strOnlineArticleViewHTML != "")
            {
                // The filter order fixes FilterIndex later: 1 is JPEG, 2 is PNG and 3 is HTML.
                // Reordering the filter string changes which branch of the save switch runs.
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.Filter = "JPEG Image (.jpg)|*.jpg|PNG Image (.png)|*.png|HTML File (.html)|*.html";
                saveFileDialog.DefaultExt = ".jpg";
                // The name starts empty. Setting values other than 0, 1 and 3, including 2, leave
                // the suggested name blank.
                saveFileDialog.FileName = "";

                // 파일명 제안 설정에 따라 초기 파일명 설정
                if (window.setting.nTypeArticleSaveFileName == 0)
                {
                    // Setting 0 gives media_title_datetime. The date-time loses its colons,
                    // hyphens and spaces, so a value shaped like yyyy-MM-dd HH:mm becomes
                    // yyyyMMddHHmm.
                    string strOnlineArticleDateTimeToSaveName = article.strOnlineArticleDateTime;
                    strOnlineArticleDateTimeToSaveName = strOnlineArticleDateTimeToSaveName.Replace(":", "");
                    strOnlineArticleDateTimeToSaveName = strOnlineArticleDateTimeToSaveName.Replace("-", "");
                    strOnlineArticleDateTimeToSaveName = strOnlineArticleDateTimeToSaveName.Replace(" ", "");

                    string strSaveFilename = "";
                    strSaveFilename += article.strMediaData + "_";
                    strSaveFilename += article.strTitle + "_";
                    strSaveFilename += strOnlineArticleDateTimeToSaveName;
                    // CleanFileName runs on the whole joined string, so characters not allowed in
                    // file names are handled in the title and media name as well as in the date.
                    strSaveFilename = new Util().CleanFileName(strSaveFilename);
                    saveFileDialog.FileName = strSaveFilename;
                }
                else if (window.setting.nTypeArticleSaveFileName == 1)
                {
                    // Setting 1 uses the same date-time cleanup but puts it first:
                    // datetime_media_title, which sorts saved files by time.
                    string strOnlineArticleDateTimeToSaveName = article.strOnlineArticleDateTime;
                    strOnlineArticleDateTimeToSaveName = strOnlineArticleDateTimeToSaveName.Replace(":", "");
                    strOnlineArticleDateTimeToSaveName = strOnlineArticleDateTimeToSaveName.Replace("-", "");
                    strOnlineArticleDateTimeToSaveName = strOnlineArticleDateTimeToSaveName.Replace(" ", "");

                    string strSaveFilename = "";
                    strSaveFilename += strOnlineArticleDateTimeToSaveName + "_";
                    strSaveFilename += article.strMediaData + "_";
                    strSaveFilename += article.strTitle;
                    strSaveFilename = new Util().CleanFileName(strSaveFilename);
                    saveFileDialog.FileName = strSaveFilename;
                }
                else if (window.setting.nTypeArticleSaveFileName == 3)
                {
                    // Setting 3 fills a user template. Each %%TOKEN%% is replaced by plain string
                    // substitution, and any text outside the tokens is kept as written.
                    string fileName = window.setting.strCustomArticleSaveFileName;
                    var dateString = article.strMediaDate;
                    // Only the first 10 characters are parsed, so a value such as yyyy-MM-dd
                    // HH:mm:ss is cut to its date part. Shorter strings are passed through
                    // unchanged and may fail to parse.
                    if (dateString.Length > 10)
                        dateString = dateString.Substring(0, 10);

                    CultureInfo provider = CultureInfo.CreateSpecificCulture("ko-KR");
                    DateTime dt;
                    try
                    {
                        // ParseExact demands exactly yyyy-MM-dd. Any other shape throws and is
                        // caught just below.
                        dt = DateTime.ParseExact(dateString, "yyyy-MM-dd", provider);
                    }
                    catch (Exception ex)
                    {
                        // An unparsable media date falls back to today, so the date tokens still
                        // produce a value and the name never keeps a raw %%DATE%%.
                        dt = DateTime.Today;
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }

                    // Fields such as title, media, category, page and reporter are inserted before
                    // CleanFileName runs, which lets them contain characters that are stripped
                    // afterwards.
                    fileName = fileName.Replace("%%TITLE%%", article.strTitle);
                    fileName = fileName.Replace("%%MEDIA%%", article.strMediaData);
                    fileName = fileName.Replace("%%CATEGORY%%", article.strCategory);
                    fileName = fileName.Replace("%%PAGE%%", article.strPageName);
                    fileName = fileName.Replace("%%REPORTER%%", article.strReporter);
                    fileName = fileName.Replace("%%DATE%%", dt.ToString("yyyy-MM-dd"));
                    fileName = fileName.Replace("%%YYYY%%", dt.ToString("yyyy"));
                    fileName = fileName.Replace("%%YY%%", dt.ToString("yy"));
                    fileName = fileName.Replace("%%MM%%", dt.ToString("MM"));
                    // MMM uses the en-US culture, so the month is an English abbreviation such as
                    // Jan, whatever the system culture is.
                    fileName = fileName.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                    // The % prefix makes M a single custom specifier, giving a month without a
                    // leading zero (3 instead of 03). %d below does the same for the day.
                    fileName = fileName.Replace("%%M%%", dt.ToString("%M"));
                    fileName = fileName.Replace("%%DD%%", dt.ToString("dd"));
                    fileName = fileName.Replace("%%D%%", dt.ToString("%d"));
                    // The save time is read when the name is built, as HHmmss, before the dialog
                    // is shown.
                    fileName = fileName.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                    fileName = fileName.Replace("%%SIZE_WIDTH%%", article.PaperArticleRealWidth_mm);
                    fileName = fileName.Replace("%%SIZE_HEIGHT%%", article.PaperArticleRealHeight_mm);
                    // Page-number and index tokens are removed with empty text, because a single
                    // online article has neither.
                    fileName = fileName.Replace("%%PAPERPAGE%%", "");
                    fileName = fileName.Replace("%%INDEX%%", "");
                    fileName = new Util().CleanFileName(fileName);

                    // If the template yields fewer than 3 characters after cleaning, for example
                    // an empty template or one made only of removed tokens, the article serial is
                    // used instead. The serial is not passed through CleanFileName.
                    if (fileName.Length < 3)
                    {
                        fileName = article.strSerial;
                    }

                    saveFileDialog.FileName = fileName;
                }

                // Everything below runs only when the user confirms. Cancelling returns without
                // showing the progress window.
                if (saveFileDialog.ShowDialog() == true)
                {
                    // 저장전 윈도우 업드레이드
                    window.Activate();

                    // Reads the main window's screen rectangle through its native handle. The
                    // progress window runs on another thread and cannot read the main window's WPF
                    // properties, so the values are read here first.
                    RECT rt_window = new RECT();
                    Util.GetWindowRect((new WindowInteropHelper(window)).Handle, out rt_window);
                    var msg = "파일 저장 중입니다...";
                    // The centre is in the main window's own units, measured from its top-left
                    // corner. It is added to the screen rectangle's origin when the progress
                    // window is placed.
                    var pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);

                    // One object reference serves as the lock, the wait target and the progress
                    // window's Tag, so whatever pulses the Tag object ends the wait below.
                    object _lockobj = rt_window;
                    // The progress window gets its own thread so it keeps redrawing while the UI
                    // thread is busy rendering and writing the file.
                    Thread bg = new Thread(() =>
                    {
                        ProgressWindow progress = null;
                        progress = new ProgressWindow(0, msg, "", null);
                        // Centres the progress window over the main window. For example, a
                        // rectangle Left of 100, an ActualWidth of 1200 (centre 600) and a
                        // progress width of 300 give Left = 100 + 600 - 150 = 550.
                        progress.Left = rt_window.Left + (pt.X - progress.Width / 2);
                        progress.Top = rt_window.Top + (pt.Y - progress.Height / 2);
                        progress.WindowStartupLocation = WindowStartupLocation.Manual;
                        progress.Tag = _lockobj;
                        progress.Show();
                        // send_param is a field assigned on the background thread and read on the
                        // UI thread. It carries the progress window's handle to the image
                        // converter and to the close messages.
                        send_param = new WindowInteropHelper(progress).Handle;
                        Util.SendMessage(send_param, (int)E_MESSAGE.MOVE_WINODOW_CENTER, IntPtr.Zero, IntPtr.Zero);
                        // Dispatcher.Run starts the message loop of this thread. It returns only
                        // when that dispatcher is shut down, so the thread lives as long as the
                        // progress window.
                        System.Windows.Threading.Dispatcher.Run();
                    });
                    // WPF windows need a single-threaded apartment, so the apartment state must be
                    // set before Start.
                    bg.SetApartmentState(ApartmentState.STA);
                    bg.Start();

                    // Monitor.Wait releases the lock and returns true if the object is pulsed
                    // within 2000 ms. On timeout an error is logged and a close message is sent to
                    // whatever handle send_param holds at that moment.
                    lock (_lockobj)
                    {
                        if (!Monitor.Wait(_lockobj, 2000))
                        {
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                            Util.SendMessage(send_param, (int)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
                        }
                    }

                    // FilterIndex is 1-based and follows the filter order: 1 is JPEG, 2 is PNG and
                    // 3 is HTML.
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                        case 2:
                            {
                                // 온라인 기사는 HTML 코드에서 이미지 파일을 만들어야 함.
                                if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    // Image output is built from strOnlineArticleHTML, which is a
                                    // different field from the strOnlineArticleViewHTML checked
                                    // before the dialog. This one can still be empty, and then the
                                    // failure message is shown.
                                    if (article.strOnlineArticleHTML != "")
                                    {
                                        // GetExtension includes the leading dot, or is empty when
                                        // the name has none. In the empty case ext becomes ".",
                                        // and the format passed on is then an empty string.
                                        string ext = System.IO.Path.GetExtension(saveFileDialog.FileName);
                                        string fileName = saveFileDialog.FileName;
                                        if (ext.IndexOf(".") == -1)
                                            ext = "." + ext;

                                        // Passes the lower-case extension without its dot, such as
                                        // jpg or png, together with the progress window handle, so
                                        // the converter can talk to the progress window.
                                        string resultFile = ImageTools.ArticleHtmlToImageFile(article, ext.Replace(".", "").ToLower(), fileName, send_param);
                                        // The NO_DATA result returns at once. No message is shown,
                                        // and the close message at the end of this handler is not
                                        // reached on this path.
                                        if (resultFile == "NO_DATA")
                                            return;
                                        // An empty result means the direct conversion produced
                                        // nothing, so the dialog-based maker renders the file
                                        // instead.
                                        if (resultFile == "")
                                        {
                                            // This local named window shadows the field, which is
                                            // why the lines after this block use this.window for
                                            // the main window.
                                            ExtendedArticleImageMakeWindow window = new ExtendedArticleImageMakeWindow(this.window, article, ext.ToLower(), true, fileName);
                                            window.WindowStartupLocation = WindowStartupLocation.Manual;
                                            window.Left = 0;
                                            // Top = 5000 puts the modal maker window far below the
                                            // visible screen area, so its rendering work is not
                                            // seen while ShowDialog blocks.
                                            window.Top = 5000;
                                            window.ShowDialog();
                                        }

                                        // Success is judged only by whether the chosen file exists
                                        // afterwards, not by any return value. A file already
                                        // there before the save also counts as success.
                                        if (File.Exists(fileName))
                                        {
                                            Mouse.OverrideCursor = null;
                                            this.window.Activate();
                                            CustomMessageBox.Show(Path.GetFileName(fileName) + " 저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER, true);
                                        }
                                        else
                                        {
                                            Mouse.OverrideCursor = null;
                                            this.window.Activate();
                                            CustomMessageBox.Show("파일 저장 실패", Default.MESSAGEBOX_HEADER, true);
                                        }
                                    }
                                    else
                                    {
                                        // An online article without HTML source cannot be turned
                                        // into an image, so this reports failure without trying.
                                        Mouse.OverrideCursor = null;
                                        this.window.Activate();
                                        CustomMessageBox.Show("파일 저장 실패", Default.MESSAGEBOX_HEADER, true);
                                    }
                                }
                            }
                            break;
                        case 3:
                            try
                            {
                                // The HTML choice writes the view HTML as it is, with the default
                                // UTF-8 encoding of File.WriteAllText.
                                File.WriteAllText(saveFileDialog.FileName, article.strOnlineArticleViewHTML);

                                Mouse.OverrideCursor = null;
                                this.window.Activate();
                                var filename = saveFileDialog.FileName;
                                // Everything after the last backslash is the file name. If there
                                // is no backslash, LastIndexOf returns -1 and the whole path is
                                // shown.
                                CustomMessageBox.Show(filename.Substring(filename.LastIndexOf('\\') + 1) + "저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER, true);
                            }
                            catch (Exception ex)
                            {
                                Mouse.OverrideCursor = null;
                                this.window.Activate();
                                System.Diagnostics.Trace.WriteLine(ex.Message);
                                // HResult is shown as eight hex digits, so access-denied and disk
                                // errors can be told apart from the message.
                                CustomMessageBox.Show(saveFileDialog.FileName + " 파일 저장 실패 (" + ex.HResult.ToString("X8") + ")", Default.MESSAGEBOX_HEADER, true);
                            }
                            break;
                    }
                    // Closes the progress window after every FilterIndex branch. It is also sent
                    // after a paper-type case 1 or 2 that showed nothing.
                    Util.SendMessage(send_param, (int)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Opens the newspaper page that holds the article: the paper article itself, or the paper
        /// article matched to an online or air-news article. Online articles without a match are
        /// ignored.
        /// </summary>
        private void articleToPageButton_Click(object sender, RoutedEventArgs e)
        {
            var article = this.article;
            if (article == null)
                return;

            if (article.nArticleMode == ArticleMode.PaperArticle)
            {
                // Hides the medium tree by giving its row zero height and lets the article tree
                // row take all remaining space, before the page opens.
                foreach (RowDefinition row in window.PaperViewSetPanel.RowDefinitions)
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
                window.gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                window.gridPageViewArticleList.Visibility = Visibility.Visible;

                // The serial is split by position into three parts, characters 8 to 11, 0 to 7 and
                // 12 to 14, and passed to OpenPaper in that order. A serial shorter than 15
                // characters makes Substring throw.
                window.OpenPaper(article.strSerial.Substring(8, 4), article.strSerial.Substring(0, 8), article.strSerial.Substring(12, 3), article);
            }
            else if (article.nArticleMode == ArticleMode.OnlineArticle|| article.nArticleMode == ArticleMode.AirNewsArticle)  // 온라인 기사
            {
                // An empty matching serial means the online article has no paper counterpart, so
                // nothing changes.
                if (article.strMatchingPaperArticleSerial != "")
                {
                    foreach (RowDefinition row in window.PaperViewSetPanel.RowDefinitions)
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
                    window.gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                    window.gridPageViewArticleList.Visibility = Visibility.Visible;

                    window.OpenPaper(article.strMatchingPaperArticleSerial.Substring(8, 4), article.strMatchingPaperArticleSerial.Substring(0, 8), article.strMatchingPaperArticleSerial.Substring(12, 3), article);
                }
            }
        }

        /// <summary>
        /// Scraps an article that is not scrapped yet. With the group window enabled, the user
        /// picks a scrap group first, and it is stored in Temp_ScrapGroup. In search mode with
        /// related-article scrapping on, the whole parent-and-children run that holds the article
        /// is relinked in the scrap tree under one parent.
        /// </summary>
        private void articleScrapButton_Click(object sender, RoutedEventArgs e)
        {
            if (article == null)
                return;

            // Switches the viewer to scrap cut mode before any check, so the mouse handlers below
            // react even if the scrap is cancelled.
            nCustomCut = CustomCut.Scrap;

            // A second click on an article that is already scrapped does nothing here. Unscrapping
            // goes through articleScrapButton_Scraped_Click.
            if (!article.bIsScrapped)
            {
                if (article.window.setting.bScrapGroupSelectWindowEnable == true)
                {
                    try
                    {
                        // The second argument opens the group window in selection mode. Topmost
                        // and Owner keep it above the main window while ShowDialog blocks.
                        var scrapGroupWindow = new ManageScrapGroupWindow(window, true);
                        scrapGroupWindow.Topmost = true;
                        scrapGroupWindow.Owner = window;

                        // The cursor position comes in device pixels. TransformFromDevice converts
                        // it to WPF units, so the window lands under the cursor on high-DPI
                        // screens, shifted 30 units up and left.
                        var point = System.Windows.Forms.Control.MousePosition;
                        var transform = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                        var pt = transform.Transform(new Point(point.X, point.Y));

                        // 스크랩 버튼 중심
                        scrapGroupWindow.Left = pt.X - 30;
                        scrapGroupWindow.Top = pt.Y - 30;

                        // Cancelling the dialog, or confirming with no group selected, leaves the
                        // article unscrapped.
                        if (scrapGroupWindow.ShowDialog() == true && scrapGroupWindow.SelectedScrapGroup != null)
                        {
                            // --- 유사기사 연관스크랩 (순서 바뀌면 안됨) START ---
                            if (window.setting.SimilarRelateArticleScrapEnable && window.nMode == ViewMode.SearchMode
                                && (article.ChildCount != 0 || article.ParentIdx != -1))//~부모기사(ChildCount)기사or자식기사(ParentIdx!=-1) 인 경우에만 검색 그룹 기사들 존재하는지 확인
                            {
                                // The search result pages live in a TabControl named TabPage
                                // inside tcSearchResultTab. If it is not found, the article is
                                // scrapped on its own.
                                var tcOutter_ = MainWindow.FindVisualChildByNameT<TabControl>(window.tcSearchResultTab, "TabPage");
                                if (tcOutter_ != null)
                                {
                                    var FindSearchGroupedSta = false;//-->검색 그룹에 스크랩하려는 article 여부

                                    // Only the first page that contains the article is processed.
                                    // The break below stops the search after it.
                                    foreach (SearchGroupPage searchgrouppage in tcOutter_.Items)
                                    {
                                        if(searchgrouppage.colSearchArticle.Contains(article))//스크랩 버튼 클릭된 article이 해당 그룹안에 있는지 확인
                                        {
                                            //같은 검색 그룹에 있으면
                                            FindSearchGroupedSta= true;

                                            int inx_ = 0;//검색 그룹안에서 찾을 부모기사 인덱스
                                            Article article_TopTmp = null;//근본이 되는 자신의 부모 article

                                            // In colSearchArticle a parent is followed at once by
                                            // its children. A parent starts the run at its uniqKey
                                            // and a child at its ParentIdx, which assumes both
                                            // hold indexes into this collection.
                                            Article article_TopScrapGroup_Find = article;
                                            if (article.ChildCount != 0)//스크랩 버튼 클릭된 article이 부모기사
                                            {
                                                inx_ = article.uniqKey;
                                            }
                                            else
                                            {
                                                inx_ = article.ParentIdx;// [ParentIdx]에 부모기사 idx가 기록되니까
                                                article_TopScrapGroup_Find = searchgrouppage.colSearchArticle[inx_];
                                            }

                                            var FindScrapTopGroup_ = false;
                                            // Visits the parent and then ChildCount children. For
                                            // example, a parent at index 4 with ChildCount 2
                                            // visits indexes 4, 5 and 6. Each item is compared
                                            // with its scrap-tree copy by serial.
                                            for (int iChild_ = 0; iChild_ < article_TopScrapGroup_Find.ChildCount + 1; iChild_++)
                                            {
                                                Article articleTmp_Finded = null;
                                                Article articleTmp = searchgrouppage.colSearchArticle[inx_ + iChild_];//부모기사 뒤에 자식기사가 배열됨
                                                // When the scrap tree already holds an article with
                                                // this serial, that tree object is the one detached.
                                                // Otherwise the search object itself is used, and
                                                // then both names refer to the same object.
                                                var article_InScrapGroup = window.ScrapListTreeViewGrid.GetScrapGroupArticle(articleTmp.strSerial);//스크랩그룹 기사 가지에 있는지 찾기
                                                if (article_InScrapGroup == null)//스크랩 그룹 가지 에서 못찾음
                                                {
                                                    articleTmp_Finded = articleTmp;//기존 검색기사 ref 사용
                                                }
                                                else//스크랩그룹 에 있으면
                                                {
                                                    articleTmp_Finded = article_InScrapGroup;//스크랩그룹 기사 가지 ref 사용
                                                }

                                                //현재 article에 대한 가지 만들기(스크랩 그룹 떼기)
                                                if (iChild_ == 0)
                                                {
                                                    //--->첫번째 article == 부모기사
                                                    if (articleTmp_Finded.TopArticle != null)//스크랩그룹항목의 topArticle 있음
                                                    {
                                                        // The parent was a child in some scrap group, so it
                                                        // is removed from that group. A group left with no
                                                        // children gets a null SubArticle, the form used
                                                        // here for a leaf.
                                                        Article parentArticle = articleTmp_Finded.TopArticle;
                                                        parentArticle.SubArticle.Remove(articleTmp_Finded);
                                                        if (parentArticle.SubArticle.Count == 0)
                                                            parentArticle.SubArticle = null;
                                                        articleTmp_Finded.strPrimaryArticleSerial = "";
                                                        articleTmp_Finded.bIsScrapped = false;
                                                    }
                                                    else if (articleTmp_Finded.SubArticle != null)//스크랩그룹항목에서 topArticle 없음, 스크랩 그룹 맨 처음 기사
                                                    {
                                                        // The parent was itself a scrap-tree root. Its first
                                                        // child becomes the new root, the remaining children
                                                        // are moved under it, and the tree will need
                                                        // resorting.
                                                        FindScrapTopGroup_ = true;//스크랩_부모기사(ROOT 1층)를 찾음

                                                        //topArticle가 없으면 SubArticle 에 첫번째 항목을 부모로 두고 나머지는 형제로 연결
                                                        Article newTopArticle = articleTmp_Finded.SubArticle[0];
                                                        articleTmp_Finded.SubArticle.RemoveAt(0);

                                                        newTopArticle.TopArticle = null;
                                                        newTopArticle.SubArticle = articleTmp_Finded.SubArticle;
                                                        newTopArticle.strPrimaryArticleSerial = "";

                                                        foreach (var item in newTopArticle.SubArticle)
                                                        {
                                                            item.TopArticle = newTopArticle;
                                                            item.strPrimaryArticleSerial = newTopArticle.strSerial;
                                                        }
                                                        if (newTopArticle.SubArticle.Count == 0)
                                                            newTopArticle.SubArticle = null;
                                                        articleTmp_Finded.bIsScrapped = false;
                                                    }
                                                    
                                                    // The search-side parent becomes a fresh root with
                                                    // an empty child list. The children are appended to
                                                    // it in the else branch on later passes.
                                                    articleTmp.SubArticle = new System.Collections.ObjectModel.ObservableCollection<Article>();
                                                    articleTmp.TopArticle = null;//-->떼어내서 부모기사만

                                                    article_TopTmp = articleTmp;//부모기사 article 기록
                                                }
                                                else//나머지 모든 남은 자식 기사 연결
                                                {
                                                    // A child that sits in the scrap tree under a
                                                    // different parent, compared by serial, is detached
                                                    // from it. A child already under this parent is left
                                                    // in place before it is relinked.
                                                    if (articleTmp_Finded.TopArticle != null && articleTmp_Finded.TopArticle.strSerial != article_TopTmp.strSerial) //스크랩 그룹 article 이 부모도 형제도 아님
                                                    {
                                                        Article parentArticle = articleTmp_Finded.TopArticle;
                                                        if (parentArticle.SubArticle != null)
                                                        {
                                                            parentArticle.SubArticle.Remove(articleTmp_Finded);
                                                            if (parentArticle.SubArticle.Count == 0)
                                                                parentArticle.SubArticle = null;
                                                        }
                                                        articleTmp_Finded.bIsScrapped = false;
                                                    }
                                                    else if (articleTmp_Finded.SubArticle != null)
                                                    {
                                                        // A child that was itself a scrap-tree root with
                                                        // children hands its children to its first child, as
                                                        // done for the parent above.
                                                        FindScrapTopGroup_ = true;

                                                        //topArticle가 없으면 SubArticle 에 첫번째 항목을 부모로 두고 나머지는 형제로 연결
                                                        Article newTopArticle = articleTmp_Finded.SubArticle[0];
                                                        articleTmp_Finded.SubArticle.RemoveAt(0);

                                                        newTopArticle.TopArticle = null;
                                                        newTopArticle.SubArticle = articleTmp_Finded.SubArticle;
                                                        newTopArticle.strPrimaryArticleSerial = "";

                                                        foreach (var item in newTopArticle.SubArticle)
                                                        {
                                                            item.TopArticle = newTopArticle;
                                                            item.strPrimaryArticleSerial = newTopArticle.strSerial;
                                                        }
                                                        if (newTopArticle.SubArticle.Count == 0)
                                                            newTopArticle.SubArticle = null;
                                                        articleTmp_Finded.bIsScrapped = false;
                                                    }

                                                    // Links the child both ways: it points to the new
                                                    // root and is added to its list, and
                                                    // strPrimaryArticleSerial records the root's serial.
                                                    articleTmp.TopArticle = article_TopTmp;//검색 그룹의 부모기사로 설정
                                                    article_TopTmp.SubArticle.Add(articleTmp);
                                                    articleTmp.strPrimaryArticleSerial = article_TopTmp.strSerial;
                                                    articleTmp.SubArticle = null;//객체 초기화
                                                }
                                                // Every article in the run gets the chosen group,
                                                // not only the one whose button was clicked.
                                                articleTmp.Temp_ScrapGroup = scrapGroupWindow.SelectedScrapGroup;

                                                // Writing false first means the final true is a real
                                                // change from false, even when the flag was already
                                                // true.
                                                articleTmp.bIsScrapped = false;//제거 되지 않은 표시 제거용
                                                articleTmp.bIsScrapped = true;//연관 표시 추가용
                                            }

                                            // Resorting is needed only when an old scrap-tree root
                                            // lost its place. Plain detaches leave the order as it
                                            // was.
                                            if (FindScrapTopGroup_)
                                                window.ScrapListTreeViewGrid.TyeScrapArticleSort(article);//스크랩_부모기사(ROOT 1층)를 찾았을 땐 최신기사 순서로 다시 배열

                                            //기존 스크랩된 기사라는 표시가 남아 있어서 지워줌
                                            OpenArticleInPressReleaseMode(article);

                                            // Stops at the first search page holding the article,
                                            // so the same article on another page is not relinked
                                            // twice.
                                            break;
                                        }
                                    }

                                    // The whole group was handled above, so the single-article
                                    // scrap below is skipped.
                                    if (FindSearchGroupedSta)//"검색관련 스크랩 그룹연결" 종료
                                        return;

                                    //검색 그룹 안에 article 없으면 단일 스크랩
                                    article.Temp_ScrapGroup = scrapGroupWindow.SelectedScrapGroup;
                                    article.bIsScrapped = true;
                                }
                                else//검색 그룹과 연관 없는 기사는 단일 검색_스크랩
                                {
                                    article.Temp_ScrapGroup = scrapGroupWindow.SelectedScrapGroup;
                                    article.bIsScrapped = true;
                                }
                            }
                            else//검색 그룹과 연관 없는 기사는 단일 검색_스크랩
                            {//일반_스크랩
                                article.Temp_ScrapGroup = scrapGroupWindow.SelectedScrapGroup;
                                article.bIsScrapped = true;
                            }
                            // --- 유사기사 연관스크랩 (순서 바뀌면 안됨) END ---
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in this branch is traced and swallowed. The article then
                        // stays in whatever state it had reached, with no message to the user.
                        Trace.WriteLine(ex.Message);
                    }
                }
                else
                {
                    // --- 유사기사 연관스크랩 (순서 바뀌면 안됨) START ---
                    if (window.setting.SimilarRelateArticleScrapEnable && window.nMode == ViewMode.SearchMode
                        && (article.ChildCount != 0 || article.ParentIdx != -1))//~부모기사(ChildCount)기사or자식기사(ParentIdx!=-1) 인 경우에만 검색 그룹 기사들 존재하는지 확인
                    {
                        // Same relinking as the group-window branch, but no scrap group is chosen,
                        // so Temp_ScrapGroup is left untouched.
                        var tcOutter_ = MainWindow.FindVisualChildByNameT<TabControl>(window.tcSearchResultTab, "TabPage");
                        if (tcOutter_ != null)
                        {
                            var FindSearchGroupedSta = false;//-->검색 그룹에 스크랩하려는 article 여부

                            foreach (SearchGroupPage searchgrouppage in tcOutter_.Items)
                            {
                                if (searchgrouppage.colSearchArticle.Contains(article))//스크랩 버튼 클릭된 article이 해당 그룹안에 있는지 확인
                                {
                                    //같은 검색 그룹에 있으면
                                    FindSearchGroupedSta = true;

                                    int inx_ = 0;//검색 그룹안에서 찾을 부모기사 인덱스
                                    Article article_TopTmp = null;//근본이 되는 자신의 부모 article

                                    Article article_TopScrapGroup_Find = article;
                                    if (article.ChildCount != 0)//스크랩 버튼 클릭된 article이 부모기사
                                    {
                                        inx_ = article.uniqKey;
                                    }
                                    else
                                    {
                                        inx_ = article.ParentIdx;// [ParentIdx]에 부모기사 idx가 기록되니까
                                            article_TopScrapGroup_Find = searchgrouppage.colSearchArticle[inx_];
                                    }

                                    var FindScrapTopGroup_ = false;
                                    // Visits the parent and its ChildCount children at consecutive
                                    // indexes, as in the branch above.
                                    for (int iChild_ = 0; iChild_ < article_TopScrapGroup_Find.ChildCount + 1; iChild_++)
                                    {
                                        Article articleTmp_Finded = null;
                                        Article articleTmp = searchgrouppage.colSearchArticle[inx_ + iChild_];//부모기사 뒤에 자식기사가 배열됨
                                        var article_InScrapGroup = window.ScrapListTreeViewGrid.GetScrapGroupArticle(articleTmp.strSerial);//스크랩그룹 기사 가지에 있는지 찾기
                                        if (article_InScrapGroup == null)//스크랩 그룹 가지 에서 못찾음
                                        {
                                            articleTmp_Finded = articleTmp;//기존 검색기사 ref 사용
                                        }
                                        else//스크랩그룹 에 있으면
                                        {
                                            articleTmp_Finded = article_InScrapGroup;//스크랩그룹 기사 가지 ref 사용
                                        }

                                        //현재 article에 대한 가지 만들기(스크랩 그룹 떼기)
                                        if (iChild_ == 0)
                                        {
                                            //--->첫번째 article == 부모기사
                                            if (articleTmp_Finded.TopArticle != null)//스크랩그룹항목의 topArticle 있음
                                            {
                                                Article parentArticle = articleTmp_Finded.TopArticle;
                                                parentArticle.SubArticle.Remove(articleTmp_Finded);
                                                if (parentArticle.SubArticle.Count == 0)
                                                    parentArticle.SubArticle = null;
                                                articleTmp_Finded.strPrimaryArticleSerial = "";
                                                articleTmp_Finded.bIsScrapped = false;
                                            }
                                            else if (articleTmp_Finded.SubArticle != null)//스크랩그룹항목에서 topArticle 없음, 스크랩 그룹 맨 처음 기사
                                            {
                                                FindScrapTopGroup_ = true;//스크랩_부모기사(ROOT 1층)를 찾음

                                                //topArticle가 없으면 SubArticle 에 첫번째 항목을 부모로 두고 나머지는 형제로 연결
                                                Article newTopArticle = articleTmp_Finded.SubArticle[0];
                                                articleTmp_Finded.SubArticle.RemoveAt(0);

                                                newTopArticle.TopArticle = null;
                                                newTopArticle.SubArticle = articleTmp_Finded.SubArticle;
                                                newTopArticle.strPrimaryArticleSerial = "";

                                                foreach (var item in newTopArticle.SubArticle)
                                                {
                                                    item.TopArticle = newTopArticle;
                                                    item.strPrimaryArticleSerial = newTopArticle.strSerial;
                                                }
                                                if (newTopArticle.SubArticle.Count == 0)
                                                    newTopArticle.SubArticle = null;
                                                articleTmp_Finded.bIsScrapped = false;
                                            }
                                            
                                            articleTmp.SubArticle = new System.Collections.ObjectModel.ObservableCollection<Article>();
                                            articleTmp.TopArticle = null;//-->떼어내서 부모기사만

                                            article_TopTmp = articleTmp;//부모기사 article 기록
                                        }
                                        else//나머지 모든 남은 자식 기사 연결
                                        {
                                            if (articleTmp_Finded.TopArticle != null && articleTmp_Finded.TopArticle.strSerial != article_TopTmp.strSerial) //스크랩 그룹 article 이 부모도 형제도 아님
                                            {
                                                Article parentArticle = articleTmp_Finded.TopArticle;
                                                if (parentArticle.SubArticle != null)
                                                {
                                                    parentArticle.SubArticle.Remove(articleTmp_Finded);
                                                    if (parentArticle.SubArticle.Count == 0)
                                                        parentArticle.SubArticle = null;
                                                }
                                                articleTmp_Finded.bIsScrapped = false;
                                            }
                                            else if (articleTmp_Finded.SubArticle != null)
                                            {
                                                FindScrapTopGroup_ = true;

                                                //topArticle가 없으면 SubArticle 에 첫번째 항목을 부모로 두고 나머지는 형제로 연결
                                                Article newTopArticle = articleTmp_Finded.SubArticle[0];
                                                articleTmp_Finded.SubArticle.RemoveAt(0);

                                                newTopArticle.TopArticle = null;
                                                newTopArticle.SubArticle = articleTmp_Finded.SubArticle;
                                                newTopArticle.strPrimaryArticleSerial = "";

                                                foreach (var item in newTopArticle.SubArticle)
                                                {
                                                    item.TopArticle = newTopArticle;
                                                    item.strPrimaryArticleSerial = newTopArticle.strSerial;
                                                }
                                                if (newTopArticle.SubArticle.Count == 0)
                                                    newTopArticle.SubArticle = null;
                                                articleTmp_Finded.bIsScrapped = false;
                                            }

                                            articleTmp.TopArticle = article_TopTmp;//검색 그룹의 부모기사로 설정
                                            article_TopTmp.SubArticle.Add(articleTmp);
                                            articleTmp.strPrimaryArticleSerial = article_TopTmp.strSerial;
                                            articleTmp.SubArticle = null;//객체 초기화
                                        }
                                        // Setting false then true makes the final true a change
                                        // from false for every article in the run.
                                        articleTmp.bIsScrapped = false;//제거 되지 않은 표시 제거용
                                        articleTmp.bIsScrapped = true;//연관 표시 추가용
                                    }

                                    if (FindScrapTopGroup_)
                                        window.ScrapListTreeViewGrid.TyeScrapArticleSort(article);//스크랩_부모기사(ROOT 1층)를 찾았을 땐 최신기사 순서로 다시 배열

                                    //기존 스크랩된 기사라는 표시가 남아 있어서 지워줌
                                    OpenArticleInPressReleaseMode(article);

                                    break;
                                }
                            }

                            if (FindSearchGroupedSta)//"검색관련 스크랩 그룹연결" 종료
                                return;

                            // The article is in none of the search pages, so only it is scrapped.
                            article.bIsScrapped = true;//검색 그룹 안에 article 없으면 단일 스크랩
                        }
                        else//검색 그룹과 연관 없는 기사는 단일 검색_스크랩
                        {
                            article.bIsScrapped = true;
                        }
                    }
                    else//검색 그룹과 연관 없는 기사는 단일 검색_스크랩
                    {//일반_스크랩
                        article.bIsScrapped = true;
                    }
                    // --- 유사기사 연관스크랩 (순서 바뀌면 안됨) END ---
                }
            }
        }

        /// <summary>
        /// Unscraps the article when it is scrapped and duplicate scrapping is turned off. With
        /// duplicates allowed, this click does nothing.
        /// </summary>
        private void articleScrapButton_Scraped_Click(object sender, RoutedEventArgs e)
        {
            if (article == null)
                return;

            nCustomCut = CustomCut.Scrap;

            // Works on the scrap-tree copy found by serial, not on the viewer's article object. If
            // that copy is missing, nothing changes.
            if (article.bIsScrapped && window.setting.ArticleDuplicateScrapEnable==false)
            {
                Article article_ = window.ScrapListTreeViewGrid.GetScrapGroupArticle(article.strSerial);//스크랩그룹 기사 가지에 있는지 찾기
                if (article_ == null)
                    return;

                // A child is removed from its parent's list, with an empty list replaced by null,
                // and its parent links are cleared.
                if (article_.TopArticle != null)
                {
                    Article parentArticle = article_.TopArticle;
                    parentArticle.SubArticle.Remove(article_);
                    if (parentArticle.SubArticle.Count == 0)
                        parentArticle.SubArticle = null;
                    article_.TopArticle = null;
                    article_.strPrimaryArticleSerial = "";
                }
                else if (article_.SubArticle != null)
                {
                    //topArticle가 없으면 SubArticle 에 첫번째 항목을 부모로 두고 나머지는 형제로 연결
                    Article newTopArticle = article_.SubArticle[0];
                    // Removing the root's first child before reusing the list keeps the new root
                    // out of its own children.
                    article_.SubArticle.RemoveAt(0);

                    newTopArticle.TopArticle = null;
                    newTopArticle.SubArticle = article_.SubArticle;
                    newTopArticle.strPrimaryArticleSerial = "";

                    foreach (var item in newTopArticle.SubArticle)
                    {
                        item.TopArticle = newTopArticle;
                        item.strPrimaryArticleSerial = newTopArticle.strSerial;
                    }
                    if (newTopArticle.SubArticle.Count == 0)
                        newTopArticle.SubArticle = null;

                    // The old root keeps no children, so the promoted root now owns the moved list
                    // alone.
                    article_.SubArticle = null;//객체 초기화

                    //항목들에 대한 재정리
                    window.ScrapListTreeViewGrid.TyeScrapArticleSort(article_);
                }
                
                // The flag is cleared on the tree copy. A root that had no children only has its
                // flag cleared.
                article_.bIsScrapped = false;

                // Reopens the viewer's article so its scrap state is shown again after the change.
                OpenArticleInPressReleaseMode(article);
                return;
            }
        }

        #region 드래그 앤 드랍

        /// <summary>
        /// Records the press point in screen coordinates and arms a drag. The drag itself starts on
        /// the next mouse move.
        /// </summary>
        private void TopGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bReadyDrag_TopGrid = true;
            point_TopGrid = Mouse.GetPosition(TopGrid);
            point_TopGrid = TopGrid.PointToScreen(point_TopGrid);

            // A double click pops the viewer out and toggles maximize. It also disarms the drag,
            // so the move that follows does not start DragMove.
            if (e.ClickCount > 1)
            {
                DockingOnMainWindow(DockingMode.Popup);  // 팝업형태로 표시
                gridWindow.OnMaximizeOrNormalOfGridWindow();
                bReadyDrag_TopGrid = false;
            }
            e.Handled = true;
        }

        private void TopGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bReadyDrag_TopGrid = false;
            if (bDragMove == true)
            {
                TopGrid.ReleaseMouseCapture();
                Trace.WriteLine("DragMove 끝");
            }
            bDragMove = false;
        }

        /// <summary>
        /// The first move after an armed press pops the viewer out, restores normal size and hands
        /// control to DragMove.
        /// </summary>
        private void TopGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (bReadyDrag_TopGrid == true)
            {
                DockingOnMainWindow(DockingMode.Popup);  // 팝업형태로 표시
                bReadyDrag_TopGrid = false;

                gridWindow.OnWindowStateNormal(true);
                Trace.WriteLine("DragMove 시작");
                try
                {
                    // DragMove keeps control until the button is released, and throws if the left
                    // button is no longer down. That exception is ignored.
                    gridWindow.DragMove();
                }
                catch
                {
                }
            }
            else if (bDragMove == true)
            {
                // Moves the window by the pointer's screen movement since the last point, then
                // takes the current point as the new base. For example, a move from (100,100) to
                // (110,95) shifts it 10 right and 5 up.
                Point posMove = Mouse.GetPosition(TopGrid);
                posMove = TopGrid.PointToScreen(posMove);

                posMove.X = posMove.X - point_TopGrid.X;
                posMove.Y = posMove.Y - point_TopGrid.Y;

                gridWindow.Left = gridWindow.Left + posMove.X;
                gridWindow.Top = gridWindow.Top + posMove.Y;

                point_TopGrid = Mouse.GetPosition(TopGrid);
                point_TopGrid = TopGrid.PointToScreen(point_TopGrid);
            }
        }

        #endregion

        /// <summary>
        /// Logs the action by view mode, then makes the viewer a popup and toggles between
        /// maximized and normal size.
        /// </summary>
        private void articleMaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            switch (window.nMode)
            {
                case ViewMode.NewspaperMode: Log4NetUtil.ActionLogWriteToFile("N-011-B-0015"); break;                       // 최대화
                case ViewMode.ScrapEditMode:
                    if(dahamiarticle != null)
                        Log4NetUtil.ActionLogWriteToFile("E-027-B-0015");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-028-B-0015");
                    break;
            }

            DockingOnMainWindow(DockingMode.Popup);  // 팝업형태로 표시
            gridWindow.OnMaximizeOrNormalOfGridWindow();
        }

        /// <summary>
        /// Stores the docking choice separately for newspaper, search and scrap edit modes, so each
        /// mode remembers its own layout. Any other mode is ignored.
        /// </summary>
        private void DockingOnMainWindow(DockingMode Mode)
        {
            switch (window.nMode)
            {
                case ViewMode.NewspaperMode: DockingModeNewspaper = Mode; break;
                case ViewMode.SearchMode: DockingModeSearch = Mode; break;
                case ViewMode.ScrapEditMode: DockingModeScrapEdit = Mode; break;
            }
        }

        /// <summary>
        /// Collapses whichever grid the pointer left. The sender is checked because the handler may
        /// be attached to more than one element.
        /// </summary>
        private void Grid_MouseLeave_Visibility_Collapsed(object sender, MouseEventArgs e)
        {
            var gr = sender as Grid;
            if (gr != null)
            {
                gr.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Center, top and left docking write no action log. Right and bottom docking do.
        /// </summary>
        private void articleDockingCenter_Click(object sender, RoutedEventArgs e)
        {
            DockingOnMainWindow(DockingMode.Center);
        }

        private void articleDockingTop_Click(object sender, RoutedEventArgs e)
        {
            DockingOnMainWindow(DockingMode.Top);
        }

        private void articleDockingLeft_Click(object sender, RoutedEventArgs e)
        {
            DockingOnMainWindow(DockingMode.Left);
        }

        /// <summary>
        /// Logs the right-docking code by mode and by whether dahamiarticle is set, then stores the
        /// docking choice.
        /// </summary>
        private void articleDockingRight_Click(object sender, RoutedEventArgs e)
        {
            switch (window.nMode)
            {
                case ViewMode.NewspaperMode: Log4NetUtil.ActionLogWriteToFile("N-011-B-0014"); break;                       // 우측 도킹
                case ViewMode.ScrapEditMode:
                    if(dahamiarticle != null)
                        Log4NetUtil.ActionLogWriteToFile("E-027-B-0014");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-028-B-0014");
                    break;
            }
                DockingOnMainWindow(DockingMode.Right);
        }

        private void articleDockingBottom_Click(object sender, RoutedEventArgs e)
        {
            switch (window.nMode)
            {
                case ViewMode.NewspaperMode: Log4NetUtil.ActionLogWriteToFile("N-011-B-0013"); break;                       // 하단 도킹
                case ViewMode.ScrapEditMode:
                    if(dahamiarticle != null)
                        Log4NetUtil.ActionLogWriteToFile("E-027-B-0013");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-028-B-0013");
                    break;
            }

                DockingOnMainWindow(DockingMode.Bottom);
        }

        private void ArticleImage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region For Image Move

        /// <summary>
        /// Ends a pan when the pointer leaves the scroll view, so the SizeAll cursor and the
        /// capture do not stay behind.
        /// </summary>
        private void ArticleViewScroll_MouseLeave(object sender, MouseEventArgs e)
        {
            // 모드별 기능
            if (nCustomCut != CustomCut.Scrap)
            { e.Handled = false; return; }                  // 스크랩 모드인 경우만 처리계속

            Mouse.OverrideCursor = null;
            ArticleViewScroll.ReleaseMouseCapture();
            lastDragPoint = null;
        }

        /// <summary>
        /// In non-scrap modes, Handled is set to false so the event keeps routing. In scrap mode, a
        /// press inside the viewport starts a pan.
        /// </summary>
        private void ArticleViewScroll_PreviewMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // 모드별 기능
            if (nCustomCut != CustomCut.Scrap)
            { e.Handled = false; return; }                  // 스크랩 모드인 경우만 처리계속

            var scrollView = sender as ScrollViewer;
            if (scrollView == null)
                return;

            var relativePos = e.GetPosition(ArticleViewScroll);
            // Presses outside the viewport width and height, such as on the scroll bars, do not
            // start a pan, which leaves the scroll bars usable.
            if (relativePos.X <= ArticleViewScroll.ViewportWidth && relativePos.Y < ArticleViewScroll.ViewportHeight)
            {
                Mouse.OverrideCursor = Cursors.SizeAll;
                lastDragPoint = relativePos;
                Mouse.Capture(ArticleViewScroll);
            }
        }

        /// <summary>
        /// Pans only while a start point exists and the left button is still down, which avoids
        /// jumps after a release the handler missed.
        /// </summary>
        private void ArticleViewScroll_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // 모드별 기능
            if (nCustomCut != CustomCut.Scrap)
            { e.Handled = false; return; }                  // 스크랩 모드인 경우만 처리계속

            var scrollView = sender as ScrollViewer;
            if (scrollView == null)
                return;

            if (lastDragPoint.HasValue && e.LeftButton == MouseButtonState.Pressed)
            {
                Point curPoint = e.GetPosition(ArticleViewScroll);
                double dragX = curPoint.X - lastDragPoint.Value.X;
                double dragY = curPoint.Y - lastDragPoint.Value.Y;

                lastDragPoint = curPoint;

                // The offsets move against the drag, so the content follows the pointer. Dragging
                // 20 right lowers the horizontal offset by 20.
                ArticleViewScroll.ScrollToHorizontalOffset(ArticleViewScroll.HorizontalOffset - dragX);
                ArticleViewScroll.ScrollToVerticalOffset(ArticleViewScroll.VerticalOffset - dragY);
            }
        }

        /// <summary>
        /// Ends a pan: restores the cursor, releases the capture and clears the start point, so the
        /// next move does nothing.
        /// </summary>
        private void ArticleViewScroll_PreviewMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // 모드별 기능
            if (nCustomCut != CustomCut.Scrap)
            { e.Handled = false; return; }                  // 스크랩 모드인 경우만 처리계속

            var scrollView = sender as ScrollViewer;
            if (scrollView == null)
                return;

            Mouse.OverrideCursor = null;
            ArticleViewScroll.ReleaseMouseCapture();
            lastDragPoint = null;
        }

        #endregion




        #region 기사 절단선 그리기

        /// <summary>
        /// Counts presses and records the start point relative to this grid, for the cut-line logic
        /// that runs when LeftClickTimer fires.
        /// </summary>
        private void MainGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 모드별 기능
            if (nCustomCut != CustomCut.Scrap)
            { e.Handled = false; return; }                  // 스크랩 모드인 경우만 처리계속

            mouseStartPt = e.GetPosition(this);
            ClickCount++;
        }

        /// <summary>
        /// Stops the timer on every release. A release off MainGrid resets the count and sets both
        /// points to (-1,-1), the not-set value.
        /// </summary>
        private void MainGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 모드별 기능
            if (nCustomCut != CustomCut.Scrap)
            { e.Handled = false; return; }                  // 스크랩 모드인 경우만 처리계속

            LeftClickTimer.Stop();
            if (MainGrid.IsMouseOver == false)
            {
                ClickCount = 0;
                mouseStartPt = new Point(-1, -1);
                mouseEndPt = new Point(-1, -1);
                return;
            }

            mouseEndPt = e.GetPosition(this);

            // Starting the timer again after each release measures its interval from the latest
            // release.
            LeftClickTimer.Start();
        }

        #endregion

        /// <summary>
        /// Opens the highlight editor for the current article, passing this viewer and
        /// dahamiarticle along with it.
        /// </summary>
        private void articleHighlightButton_Click(object sender, RoutedEventArgs e)
        {
            ArticleEditHighlightGrid.OpenWindowArticleEditHighlightGrid(this.article, this, dahamiarticle);
        }
    }
}
