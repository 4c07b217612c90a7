/*
 * Context menu for the scrap-page canvas: each menu item or shortcut key logs an action code, then
 * calls ScrapPageUtil or the main window to add, delete, rotate, rebuild, save, print, arrange or
 * align pages and articles. State is shared through the static ScrapPageUtil members (the page
 * being edited, the selections) and through the MainWindow found when the menu is built. The owner
 * sets IsSingleEditMode and IsThumbnailMode; together they choose the action-log code and, for
 * delete and rotate, which selection is used. ContextMenu_Opened runs before the items appear and
 * shows, hides, enables or relabels them for the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.IO;


namespace TelriTix
{
    /// <summary>
    /// FennevelCanvasContextMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelCanvasContextMenu : ContextMenu
    {
        /// <summary>
        /// True makes handlers write codes from the E-026 series; false makes them write the E-033
        /// series, or E-038 for delete, rotate and empty-page removal when IsThumbnailMode is also
        /// true.
        /// </summary>
        public static readonly DependencyProperty IsSingleEditModeProperty =
                  DependencyProperty.Register("IsSingleEditMode", typeof(bool?), typeof(FennevelCanvasContextMenu),
                  new FrameworkPropertyMetadata(null));

        public bool? IsSingleEditMode
        {
            // The cast is to bool? because the registered default is null rather than false.
            get { return (bool?)GetValue(IsSingleEditModeProperty); }
            set { SetValue(IsSingleEditModeProperty, value); }
        }

        // 섬네일 모드인 경우 일부 항목이 다름.. 이를 위하여. 별도 구분.
        public static readonly DependencyProperty IsThumbnailModeProperty =
                  DependencyProperty.Register("IsThumbnailMode", typeof(bool), typeof(FennevelCanvasContextMenu),
                  null);

        /// <summary>
        /// Registered without metadata, so it reads false until the owner sets it; true hides most
        /// items in ContextMenu_Opened and points delete and rotate at
        /// ThumbnailEditPage_SelectedPages.
        /// </summary>
        public bool IsThumbnailMode
        {
            get { return (bool)GetValue(IsThumbnailModeProperty); }
            set { SetValue(IsThumbnailModeProperty, value); }
        }

        /// <summary>
        /// First MainWindow found in App.Current.Windows when this menu is constructed; it stays
        /// null if none is open then, and the handlers that use scrapData, setting or
        /// gridScrapTempBox depend on it.
        /// </summary>
        MainWindow window;

        public FennevelCanvasContextMenu()
        {

            // Runs before the window search so that the named items such as ScrapEditPageAddButton
            // exist before any handler touches them.
            InitializeComponent();

            // MainWindow 찾기
            foreach (Window w in App.Current.Windows)
            {
                // The loop stops at the first match, so with several MainWindow instances the
                // earliest in the collection is used.
                if (w is MainWindow) { window = w as MainWindow; break; }
            }
        }

        private void ScrapEditPageAddButton_Click(object sender, RoutedEventArgs e)
        {
            // IsSingleEditMode is a nullable bool with a null default; the owners set it (the
            // single editor's page view True, the multi editor's page list False), as every
            // handler that reads .Value needs.
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0010");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0005");

            // The insert position relative to the page being edited is left entirely to
            // InsertScrapPage.
            ScrapPageUtil.InsertScrapPage(ScrapPageUtil.CurrentEditPage);
        }

        private void ScrapEditPageDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer goes on; No or closing the box skips both the log entry and the
            // removal.
            if (MessageBoxResult.Yes == CustomMessageBox.Show("선택된 용지를 삭제하시겠습니까?",
                                                       Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo))
            {
                if (IsSingleEditMode.Value)
                    Log4NetUtil.ActionLogWriteToFile("E-026-C-0011");
                else
                {
                    // In multi-editor mode the thumbnail flag picks between two log codes for the
                    // same delete action.
                    if (!IsThumbnailMode)
                        Log4NetUtil.ActionLogWriteToFile("E-033-C-0006");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-038-C-0001");
                }
                // The thumbnail flag picks the selection that is removed; single-editor mode
                // without thumbnails uses the canvas selection.
                if (!IsThumbnailMode)
                    ScrapPageUtil.RemoveScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
                else
                    ScrapPageUtil.RemoveScrapPages(ScrapPageUtil.ThumbnailEditPage_SelectedPages);
            }
        }

        /// <summary>
        /// Unlike delete, rotation asks for no confirmation and acts on the selection immediately.
        /// </summary>
        private void ScrapEditPageRotateButton_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0012");
            else
            {
                if (!IsThumbnailMode)
                    Log4NetUtil.ActionLogWriteToFile("E-033-C-0007");
                else
                    Log4NetUtil.ActionLogWriteToFile("E-038-C-0002");

            }
            // The selection is chosen the same way as in delete: thumbnail selection when
            // IsThumbnailMode is true, canvas selection otherwise.
            if (!IsThumbnailMode)
                ScrapPageUtil.RotateScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
            else
                ScrapPageUtil.RotateScrapPages(ScrapPageUtil.ThumbnailEditPage_SelectedPages);
        }

        private void NoneArticleScrapEditPageDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0013");
            else
            {
                if (!IsThumbnailMode)
                    Log4NetUtil.ActionLogWriteToFile("E-033-C-0008");
                else
                    Log4NetUtil.ActionLogWriteToFile("E-038-C-0003");
            }
            // Every page in the whole document with no articles is removed, not just the
            // selection; for pages holding 2, 0, 1 and 0 articles, the second and fourth are
            // removed.
            var colRemovePage = new List<ScrapPage>();

            foreach (var p in window.scrapData.colScrapPage)
            {
                if (p.colScrapArticle.Count == 0)
                    colRemovePage.Add(p);
            }

            // The empty pages are handed over in one call after the loop over colScrapPage has
            // finished.
            ScrapPageUtil.RemoveScrapPages(colRemovePage);
        }

        // 파일 저장하기
        private void ScrapScrollViewer_Save(object sender, RoutedEventArgs e)
        {
            // Any exception during naming, the dialog or saving is only written to Trace; the user
            // sees no error.
            try
            {
                // Saving always uses the canvas selection, CurrentEditPage_SelectedPages, even
                // when thumbnail mode is set.
                if (ScrapPageUtil.CurrentEditPage_SelectedPages.Count == 0)
                {
                    CustomMessageBox.Show(@"선택된 페이지가 없습니다.", Default.MESSAGEBOX_HEADER);
                    return;
                }

                var sfd = new Microsoft.Win32.SaveFileDialog();
                // The dialog opens in the application path held by the main window.
                sfd.InitialDirectory = window.li.strAppPath;
                // When several pages are selected, no file name is suggested and bMakeFolder
                // stays true; only a single selected page sets it to false.
                bool bMakeFolder = true;

                //파일명 만들기
                if (ScrapPageUtil.CurrentEditPage_SelectedPages.Count == 1)
                {
                    // A suggested name is built only for naming types 0, 1 and 3; any other value
                    // leaves the name box empty.
                    bMakeFolder = false;
                    if (window.setting.nTypeArticleSaveFileName == 0)
                    {
                        // The selection has one page here; a name is suggested only if that page
                        // holds exactly one article, otherwise the dialog starts with no name.
                        foreach (var page in ScrapPageUtil.CurrentEditPage_SelectedPages)
                        {
                            if (page.colScrapArticle.Count == 1)
                            {
                                // D3 pads the numeric index to at least three digits, so "7"
                                // becomes "007" and "1234" stays "1234"; a non-numeric index makes
                                // int.Parse throw, and the outer catch ends the save.
                                var strFileName = int.Parse(page.index).ToString("D3") + "_";
                                // Type 0 builds index_media_title_date, e.g. 007_media_title_date.
                                strFileName += page.colScrapArticle[0].medianame + "_";
                                strFileName += page.colScrapArticle[0].title + "_";
                                strFileName += page.colScrapArticle[0].date;
                                // The joined name goes through Util.CleanFileName before it is
                                // offered in the dialog.
                                strFileName = new Util().CleanFileName(strFileName);
                                sfd.FileName = strFileName;
                                break;
                            }
                        }
                    }
                    else if (window.setting.nTypeArticleSaveFileName == 1)
                    {
                        foreach (var page in ScrapPageUtil.CurrentEditPage_SelectedPages)
                        {
                            if (page.colScrapArticle.Count == 1)
                            {
                                // Type 1 puts the date before the media name, then appends
                                // pagename, or the title when pagename is the empty string.
                                var strFileName = int.Parse(page.index).ToString("D3") + "_";

                                strFileName += page.colScrapArticle[0].date + "_";
                                strFileName += page.colScrapArticle[0].medianame + "_";
                                // A null pagename does not equal "" and is appended as nothing,
                                // since string concatenation treats null as empty.
                                if (page.colScrapArticle[0].pagename != "")
                                {
                                    strFileName += page.colScrapArticle[0].pagename;
                                }
                                else
                                {
                                    strFileName += page.colScrapArticle[0].title;
                                }

                                strFileName = new Util().CleanFileName(strFileName);
                                sfd.FileName = strFileName;
                                break;
                            }
                        }
                    }
                    else if (window.setting.nTypeArticleSaveFileName == 3)
                    {
                        foreach (var page in ScrapPageUtil.CurrentEditPage_SelectedPages)
                        {
                            if (page.colScrapArticle.Count == 1)
                            {
                                // Type 3 starts from the user's custom pattern in settings and
                                // replaces each %%TOKEN%% with a value from the article's _table
                                // fields.
                                var strFileName = int.Parse(page.index).ToString("D3") + "_";

                                var article = page.colScrapArticle[0];
                                strFileName += window.setting.strCustomArticleSaveFileName;
                                // Only the first 10 characters are kept, the yyyy-MM-dd part of a
                                // longer date-time string, so that ParseExact can match the
                                // pattern.
                                var strDate = article.date_table;
                                if (strDate.Length > 10)
                                    strDate = strDate.Substring(0, 10);
                                var Culture = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                                DateTime dtart;
                                try
                                {
                                    // If parsing fails, today's date is used for every date token
                                    // and the parse error goes to Trace.
                                    dtart = DateTime.ParseExact(strDate, "yyyy-MM-dd", Culture);
                                }
                                catch (Exception e1)
                                {
                                    dtart = DateTime.Today;
                                    Trace.WriteLine(e1.Message);
                                }

                                // %%TITLE_LINK%% is first rewritten to %%TITLE%% so that the next
                                // replacement fills both with the same title.
                                strFileName = strFileName.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                strFileName = strFileName.Replace("%%TITLE%%", article.title_table);
                                strFileName = strFileName.Replace("%%MEDIA%%", article.medianame_table);
                                strFileName = strFileName.Replace("%%CATEGORY%%", article.category_table);
                                strFileName = strFileName.Replace("%%PAGE%%", article.pagename_table);
                                strFileName = strFileName.Replace("%%REPORTER%%", article.reporter_table);
                                // Each token is bounded by %% on both sides, so a short token
                                // never matches inside a longer one; %%M%% is not found within
                                // %%MM%%, and %%YY%% is not found within %%YYYY%%.
                                strFileName = strFileName.Replace("%%DATE%%", dtart.ToString("yyyy-MM-dd"));
                                strFileName = strFileName.Replace("%%YYYY%%", dtart.ToString("yyyy"));
                                strFileName = strFileName.Replace("%%YY%%", dtart.ToString("yy"));
                                strFileName = strFileName.Replace("%%MM%%", dtart.ToString("MM"));
                                // The en-US culture gives the three-letter English month
                                // abbreviation no matter which culture was used to parse the date.
                                strFileName = strFileName.Replace("%%MMM%%", dtart.ToString("MMM", new System.Globalization.CultureInfo("en-US")));        // 월이 영문약어
                                // The % prefix makes M a custom single specifier, giving the month
                                // without padding: 3 rather than 03, while %%MM%% gives 03.
                                strFileName = strFileName.Replace("%%M%%", dtart.ToString("%M"));
                                strFileName = strFileName.Replace("%%DD%%", dtart.ToString("dd"));
                                strFileName = strFileName.Replace("%%D%%", dtart.ToString("%d"));
                                // Uses the current local time in 24-hour form, so two saves a
                                // second apart get different names.
                                strFileName = strFileName.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));

                                // Width and height come from the parent article's real size
                                // fields, inserted as stored.
                                strFileName = strFileName.Replace("%%SIZE_WIDTH%%", article.ParentArticle.PaperArticleRealWidth_mm);
                                strFileName = strFileName.Replace("%%SIZE_HEIGHT%%", article.ParentArticle.PaperArticleRealHeight_mm);

                                strFileName = new Util().CleanFileName(strFileName);
                                sfd.FileName = strFileName;
                                break;
                            }
                        }
                    }

                }

                // FilterIndex is 1-based: 1 selects JPEG, 2 selects PNG; the previous save's
                // extension picks the default.
                sfd.Filter = "JPEG Image (.jpg)|*.jpg|PNG Image (.png)|*.png";
                sfd.FilterIndex = 1;
                if (window.setting.strLastArticleSaveFileExt == ".png")
                    sfd.FilterIndex = 2;
                if (sfd.ShowDialog() == true)
                {
                    // The type code passed to SaveSelectedScrapPage is 4 when the chosen extension
                    // contains lowercase "jpg" and 3 otherwise, so ".JPG" typed by hand gives 3.
                    int nFileType = 3;
                    if (Path.GetExtension(sfd.FileName).IndexOf("jpg") > -1)
                        nFileType = 4;
                    // The extension is remembered as soon as a name is accepted, even if the file
                    // then proves to be locked.
                    window.setting.strLastArticleSaveFileExt = Path.GetExtension(sfd.FileName);
                    // For a locked file the handler calls itself to reopen the dialog, then
                    // returns so that this call saves nothing; cancelling the new dialog ends the
                    // chain.
                    if (Util.IsFileLocked(sfd.FileName))
                    {
                        CustomMessageBox.Show(sfd.FileName + "\n다른 프로그램이 이 파일을 사용중입니다. 다른 이름을 써서 저장해주세요.", Default.MESSAGEBOX_HEADER);
                        ScrapScrollViewer_Save(sender, e);
                        return;
                    }

                    // The save is logged only after a usable file name has been chosen.
                    if (IsSingleEditMode.Value)
                        Log4NetUtil.ActionLogWriteToFile("E-026-C-0014");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-033-C-0009");

                    // The save window is shown, the save runs synchronously on this thread, and
                    // the window is closed when SaveSelectedScrapPage returns.
                    var fsw = new FileSaveWindow(window, window.scrapData);
                    fsw.Show();
                    fsw.SaveSelectedScrapPage(nFileType, sfd.FileName, bMakeFolder);
                    fsw.Close();
                }
            }
            catch (Exception IoEx)
            {
                Trace.WriteLine(IoEx.Message);
            }
        }

        // 페이지 프린트하기
        private void ScrapScrollViewer_Print(object sender, RoutedEventArgs e)
        {
            try
            {
                // As with saving, printing checks only the canvas selection; SelectedPagePrint
                // takes no arguments and works out what to print itself.
                if (ScrapPageUtil.CurrentEditPage_SelectedPages.Count == 0)
                {
                    CustomMessageBox.Show(@"선택된 페이지가 없습니다.", Default.MESSAGEBOX_HEADER);
                    return;
                }

                if (IsSingleEditMode.Value)
                    Log4NetUtil.ActionLogWriteToFile("E-026-C-0015");
                else
                    Log4NetUtil.ActionLogWriteToFile("E-033-C-0010");

                ScrapPageUtil.SelectedPagePrint();
            }
            catch (Exception IoEx)
            {
                Trace.WriteLine(IoEx.Message);
            }
        }

        /// <summary>
        /// Runs on every opening, so items are always set from the current state rather than from
        /// the previous opening.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Thumbnail mode hides the items that work on the canvas page; the other branch turns
            // them back on, apart from the stock-image, separator4/5 and template items, which are
            // set below.
            if (IsThumbnailMode)
            {
                ScrapEditPageAddButton.Visibility = Visibility.Hidden;
                ScrapEditPageSaveButton.Visibility = Visibility.Hidden;
                ScrapEditPagePrintButton.Visibility = Visibility.Hidden;
                OnPageArticlesArrangeButton.Visibility = Visibility.Hidden;
                ReCreateArticleOneByOne.Visibility = Visibility.Hidden;
                ReCreateArticleByAuto.Visibility = Visibility.Hidden;
                OnPageArticlesAlignButton.Visibility = Visibility.Hidden;
                ScrapTempBoxPositionReset.Visibility = Visibility.Hidden;
                separator1.Visibility = Visibility.Hidden;
                separator2.Visibility = Visibility.Hidden;
                separator3.Visibility = Visibility.Hidden;
                AddStockImage.Visibility = Visibility.Hidden;
                separator4.Visibility = Visibility.Hidden;
                separator5.Visibility = Visibility.Hidden;
                ScrapPageTemplateSet.Visibility = Visibility.Hidden;
                ScrapPageTemplateApply.Visibility = Visibility.Hidden;
            }
            else
            {
                ScrapEditPageAddButton.Visibility = Visibility.Visible;
                ScrapEditPageSaveButton.Visibility = Visibility.Visible;
                ScrapEditPagePrintButton.Visibility = Visibility.Visible;
                OnPageArticlesArrangeButton.Visibility = Visibility.Visible;
                ReCreateArticleOneByOne.Visibility = Visibility.Visible;
                ReCreateArticleByAuto.Visibility = Visibility.Visible;
                OnPageArticlesAlignButton.Visibility = Visibility.Visible;
                ScrapTempBoxPositionReset.Visibility = Visibility.Visible;
                separator1.Visibility = Visibility.Visible;
                separator2.Visibility = Visibility.Visible;
                separator3.Visibility = Visibility.Visible;
            }
            // The stock-image item and its separator start hidden on every opening and are shown
            // only by the single-editor branch further down.
            AddStockImage.Visibility = Visibility.Hidden;
            separator4.Visibility = Visibility.Hidden;
            // With no page being edited, every page command is disabled and the template items are
            // hidden.
            if (ScrapPageUtil.CurrentEditPage == null)
            {
                ScrapEditPageRotateButton.IsEnabled = false;
                ScrapEditPageDeleteButton.IsEnabled = false;
                ScrapEditPageSaveButton.IsEnabled = false;
                ScrapEditPagePrintButton.IsEnabled = false;

                ReCreateArticleOneByOne.IsEnabled = false;
                ReCreateArticleByAuto.IsEnabled = false;
                OnPageArticlesArrangeButton.IsEnabled = false;
                OnPageArticlesAlignButton.IsEnabled = false;
                separator5.Visibility = Visibility.Hidden;
                ScrapPageTemplateSet.Visibility = Visibility.Hidden;
                ScrapPageTemplateApply.Visibility = Visibility.Hidden;
            }
            else
            {
                ScrapEditPageRotateButton.IsEnabled = true;
                ScrapEditPageDeleteButton.IsEnabled = true;
                ScrapEditPageSaveButton.IsEnabled = true;
                ScrapEditPagePrintButton.IsEnabled = true;
                // Rebuilding articles needs the single editor to be visible; arranging and
                // aligning also need at least one article on the current page.
                if (ScrapPageUtil.IsVisibleSingleEditor)
                {
                    ReCreateArticleOneByOne.IsEnabled = true;
                    ReCreateArticleByAuto.IsEnabled = true;
                    if (ScrapPageUtil.CurrentEditPage.colScrapArticle.Count > 0)
                    {
                        OnPageArticlesArrangeButton.IsEnabled = true;
                        OnPageArticlesAlignButton.IsEnabled = true;
                    }
                    else
                    {
                        OnPageArticlesArrangeButton.IsEnabled = false;
                        OnPageArticlesAlignButton.IsEnabled = false;
                    }
                    // The stock-image item appears only when the main window's setting enables it.
                    if (window.setting.AddStockImageEnable)
                    {
                        AddStockImage.Visibility = Visibility.Visible;
                        separator4.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    ReCreateArticleOneByOne.IsEnabled = false;
                    ReCreateArticleByAuto.IsEnabled = false;
                    OnPageArticlesArrangeButton.IsEnabled = false;
                    OnPageArticlesAlignButton.IsEnabled = false;
                }
                separator5.Visibility = Visibility.Visible;
                ScrapPageTemplateSet.Visibility = Visibility.Visible;
                ScrapPageTemplateApply.Visibility = Visibility.Visible;

                // The caption shows the action the template item will take next, based on the
                // page's current IsPageTemplateApply flag.
                if (ScrapPageUtil.CurrentEditPage.IsPageTemplateApply)
                {
                    ScrapPageTemplateApply.Header = "용지 서식 해제";
                }
                else
                {
                    ScrapPageTemplateApply.Header = "용지 서식 적용";
                }

            }
        }

        private void OnPageArticlesArrangeButton_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0018");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0013");

            // The null argument and what it selects are handled inside NArrangeAllArticleOnPage.
            ScrapPageUtil.NArrangeAllArticleOnPage(null);
        }

        /// <summary>
        /// The six alignment handlers differ only in log code and mode; each applies to the page
        /// being edited and passes null as the second argument.
        /// </summary>
        private void OnPageArticlesGroupAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0019");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0014");

            ScrapPageUtil.GroupHAlignArticles(ScrapPageUtil.CurrentEditPage, null, ArticleHAlignMode.Left);
        }

        private void OnPageArticlesGroupAlignHCenter_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0020");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0015");

            ScrapPageUtil.GroupHAlignArticles(ScrapPageUtil.CurrentEditPage, null, ArticleHAlignMode.HCenter);
        }

        private void OnPageArticlesGroupAlignRight_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0021");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0016");

            ScrapPageUtil.GroupHAlignArticles(ScrapPageUtil.CurrentEditPage, null, ArticleHAlignMode.Right);
        }

        /// <summary>
        /// The vertical alignments go through GroupVAlignArticles with an ArticleVAlignMode; the
        /// horizontal ones go through GroupHAlignArticles.
        /// </summary>
        private void OnPageArticlesGroupAlignTop_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0022");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0017");

            ScrapPageUtil.GroupVAlignArticles(ScrapPageUtil.CurrentEditPage, null, ArticleVAlignMode.Top);
        }

        private void OnPageArticlesGroupAlignVCenter_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0023");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0018");

            ScrapPageUtil.GroupVAlignArticles(ScrapPageUtil.CurrentEditPage, null, ArticleVAlignMode.VCenter);
        }

        private void OnPageArticlesGroupAlignBottom_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0024");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0019");

            ScrapPageUtil.GroupVAlignArticles(ScrapPageUtil.CurrentEditPage, null, ArticleVAlignMode.Bottom);
        }


        private void ScrapTempBoxPositionReset_Click(object sender, RoutedEventArgs e)
        {
            // Without a temp box nothing happens, and no log entry is written.
            if (window.gridScrapTempBox != null)
            {
                if (IsSingleEditMode.Value)
                    Log4NetUtil.ActionLogWriteToFile("E-026-C-0025");
                else
                    Log4NetUtil.ActionLogWriteToFile("E-033-C-0020");

                // Resets the temp box to the Right mode; the two false flags are passed on
                // unchanged to ModeChange.
                window.gridScrapTempBox.ModeChange(TempBoxMode.Right, false, false);
            }
        }

        /// <summary>
        /// Shortcut keys while the menu is open: A removes every empty page and M resets the temp
        /// box, matching the menu handlers but writing no log entries.
        /// </summary>
        private void ContextMenu_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.A:
                    var colRemovePage = new List<ScrapPage>();

                    foreach (var p in window.scrapData.colScrapPage)
                    {
                        if (p.colScrapArticle.Count == 0)
                            colRemovePage.Add(p);
                    }

                    ScrapPageUtil.RemoveScrapPages(colRemovePage);
                    // Marking A and M handled stops the menu from acting on those keys as well.
                    e.Handled = true;
                    break;
                case Key.M:
                    if (window.gridScrapTempBox != null)
                    {
                        window.gridScrapTempBox.ModeChange(TempBoxMode.Right, false, false);

                    }
                    e.Handled = true;
                    break;
                default:
                    // Other keys stay unhandled so that the menu's arrow and Enter navigation
                    // keeps working.
                    e.Handled = false;
                    break;

            }
        }

        /// <summary>
        /// The menu item is logged before the document is rebuilt.
        /// </summary>
        private void ReCreateArticleByAuto_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0016");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0011");

            // The dictionary keeps one parent article per strSerial, in the order first met; pages
            // holding serials A, B and B, C give A, B, C.
            var dic = new Dictionary<string, Article>();
            foreach (var page in window.scrapData.colScrapPage)
            {
                foreach (var da in page.colSortedScrapArticles)
                {
                    if (!dic.ContainsKey(da.ParentArticle.strSerial))
                        dic.Add(da.ParentArticle.strSerial, da.ParentArticle);
                }
            }
            // The article list is built before ScrapEditNewScrap is called, so it holds the
            // articles as they were before that call.
            window.ScrapEditNewScrap(false, false, true);
            // Auto mode passes NArticleToOnePage, so AddFennevelArticle can place several articles
            // on one page.
            ScrapPageUtil.AddFennevelArticle(dic.Values.ToList(), AddArticleMode.NArticleToOnePage, true);
        }

        /// <summary>
        /// Collects articles in the same way as ReCreateArticleByAuto_Click but passes
        /// OneArticleToOnePage, giving each article its own page.
        /// </summary>
        private void ReCreateArticleOneByOne_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleEditMode.Value)
                Log4NetUtil.ActionLogWriteToFile("E-026-C-0017");
            else
                Log4NetUtil.ActionLogWriteToFile("E-033-C-0012");

            var dic = new Dictionary<string, Article>();
            foreach (var page in window.scrapData.colScrapPage)
            {
                foreach (var da in page.colSortedScrapArticles)
                {
                    if (!dic.ContainsKey(da.ParentArticle.strSerial))
                        dic.Add(da.ParentArticle.strSerial, da.ParentArticle);
                }
            }
            window.ScrapEditNewScrap(false, false, true);
            ScrapPageUtil.AddFennevelArticle(dic.Values.ToList(), AddArticleMode.OneArticleToOnePage, true);
        }

        private void AddStockImage_Click(object sender, RoutedEventArgs e)
        {
            // Unlike most items, adding a stock image writes no action-log entry.
            ScrapPageUtil.AddStockImageOnCurrentPage();
        }

        private void ScrapPageTemplateSet_Click(object sender, RoutedEventArgs e)
        {
            // Template editing is handed to the main window; false is passed through unchanged.
            window.SetPaperTemplate(false);
        }

        private void ScrapPageTemplateApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The default template is loaded and saved as an image only the first time;
                // IsDefaultPageTemplateLoaded prevents repeats.
                if (!window.scrapData.IsDefaultPageTemplateLoaded)
                {
                    window.scrapData.DefaultPageTemplateLoad();
                    window.scrapData.DefaultPageTemplateSaveToImageFile();
                }
                // Flips the flag on the page being edited; with no such page the exception is
                // caught, though ContextMenu_Opened hides this item in that case.
                ScrapPageUtil.CurrentEditPage.IsPageTemplateApply = !ScrapPageUtil.CurrentEditPage.IsPageTemplateApply;
                // The caption is updated at once so it agrees with the label that
                // ContextMenu_Opened would set on the next opening.
                if (ScrapPageUtil.CurrentEditPage.IsPageTemplateApply)
                {
                    ScrapPageTemplateApply.Header = "용지 서식 해제";
                }
                else
                {
                    ScrapPageTemplateApply.Header = "용지 서식 적용";
                }
            }
            catch (Exception IoEx)
            {
                Trace.WriteLine(IoEx.Message);
            }

        }

    }



}
