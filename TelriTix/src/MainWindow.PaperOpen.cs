/*
 * Switches the main window to the paper view and loads one paper medium by code and date, or
 * re-displays one the caller already holds, filling the article tree, the category combo and the
 * page combo. OpenPaper may first offer to send pending inspection data and then checks the
 * subscription. It then runs the medium lookup or download and the list setup inside a
 * BackgroundWorker, pushing UI changes through Dispatcher.Invoke. The worker reports through a
 * captured result value (1 loaded, 0 failed download or no pages, -1 exception), and the
 * completion handler uses it to restore or rearrange the side panels and optionally focus one
 * article. RefreshCurPaper repeats the same list setup for a given medium without download,
 * caching or panel changes.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Ionic.Zip;
using log4net;
using log4net.Appender;
using Microsoft.Win32;
using Spire.Pdf;
using Spire.Pdf.Widget;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Controls.ComboBox;
using DataFormats = System.Windows.Forms.DataFormats;
using DataObject = System.Windows.Forms.DataObject;
using ListView = System.Windows.Controls.ListView;
using Orientation = System.Windows.Controls.Orientation;
using Point = System.Windows.Point;
using TabControl = System.Windows.Controls.TabControl;
using TextBox = System.Windows.Controls.TextBox;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window, INotifyPropertyChanged
    {
        /// <summary>
        /// _code picks the medium and _date goes to the cache lookup and the download. _page is a
        /// page-name prefix to select, with empty meaning the first page. _article, when given, is
        /// focused after a successful load. The method returns once the worker has started; the
        /// real outcome is handled in the completion handler.
        /// </summary>
        public void OpenPaper(string _code, string _date, string _page = "", Article _article = null)
        {
            #region 기사 데이터 자동 전송
            // This block runs before the subscription check, so the prompt can appear even when
            // the code being opened turns out not to be subscribed.
            if (IsInspectionModeOn)//검수 모드일때만
            {
                if (AutoSendInspectionDataEnable)
                {
                    // The prompt needs all of these: a previous code other than "1111", at least
                    // one recorded inspection page serial, and a code different from the one being
                    // opened. Reopening the same code never prompts.
                    if (CurPaperCode != "1111" && listInspectionPageSerials.Count > 0 && CurPaperCode != _code)
                    {
                        //매체명 or 서버 변경 되었을때에만
                        if (CustomMessageBox.Show("이전 매체의 검수정보를 전송하시겠습니까?",
                                Default.MESSAGEBOX_HEADER,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Question,
                                true) == MessageBoxResult.Yes)
                        {
                            // Runs synchronously on the calling thread before anything new is
                            // loaded. The serial list itself is cleared further down, and only
                            // when the code changes.
                            SendInspectionData();
                        }
                    }
                }
            }
            #endregion

            // An unsubscribed code stops here with an information box. Nothing is cleared, so
            // CurPaperCode and the inspection serial list keep their previous values.
            if (!MediaData.IsServicePaperMedia(_code))
            {
                CustomMessageBox.Show("구독 중인 매체가 아닙니다.",
                Default.MESSAGEBOX_HEADER,
                MessageBoxButton.OK,
                MessageBoxImage.Information,
                true);

                return;
            }

            if (CurPaperCode != _code)
            {
                // Inspection serials are dropped only on a code change. Opening another date or
                // page of the same code keeps them.
                listInspectionPageSerials.Clear();
            }

            // The visibility of the date, medium-list and article-list panels is captured before
            // the paper view is shown. The completion handler uses it to put them back when the
            // load gives no pages or fails.
            bool dateVisible = false;
            if (gridPaperViewDateSet.Visibility == Visibility.Visible)
            {
                dateVisible = true;
            }

            bool mediaVisible = false;
            if (gridPaperViewMediumList.Visibility == Visibility.Visible)
            {
                mediaVisible = true;
            }

            bool listVisible = false;
            if (gridPageViewArticleList.Visibility == Visibility.Visible)
            {
                listVisible = true;
            }

            // The paper view is shown at once, before any data arrives. The air-news and online
            // views are collapsed in the same step.
            PaperViewParentGrid.Visibility = Visibility.Visible;
            AirNewsViewParentGrid.Visibility = Visibility.Collapsed;
            OnlineViewParentGrid.Visibility = Visibility.Collapsed;

            // Shared by the worker and the completion handler through the closures. 1 means loaded
            // and displayed, 0 means the download failed or the medium has no pages, and -1 means
            // an exception in the worker. It is read only after DoWork has returned.
            int result = 0;
            try
            {
                // Both calls run on the calling thread before the worker exists, so the old page's
                // highlight shapes are gone before new data arrives.
                StopAllMediumDownloadThread();
                PaperViewHighlightCanvas.Children.Clear();
                // A new BackgroundWorker is created on each call, so RunWorkerAsync is never
                // called on a worker that is still running an earlier open.
                BackgroundWorker backGround = new BackgroundWorker();
                backGround.DoWork += (o, ea) =>
                {
                    // Closing the open article comes first and sits in its own try block. A
                    // failure there is only traced and does not stop the medium from loading.
                    try
                    {
                        if (articleViewGrid != null)
                            articleViewGrid.articleExit();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    try
                    {
                        // Stays null for code "1111", which is never looked up and is therefore
                        // downloaded again on every open.
                        PaperMedium medium = null;

                        if (_code != "1111") // 배너 매체가 아닐때
                        {
                            // Looks for an already loaded medium for this code and date. A hit
                            // skips the download block and goes straight to the page-count check.
                            medium = MediaData.GetPaperMediumByCode(_code, _date);
                        }

                        //로딩 언로딩 여러 버튼 반복을 줄이기 위한 데이터 처리
                        if (medium == null)
                        {
                            // si is handed to the new medium before the download, which runs
                            // synchronously here on the worker thread.
                            medium = new PaperMedium(this);
                            medium.si = si;

                            // A false return from the download leads to the empty state. The tree
                            // and combos point at the medium's page collection, the page image and
                            // polygons are cleared, the overlay menu is hidden, and result becomes
                            // 0.
                            if (!medium.DownLoadMediumDataNoThread(_code, _date))
                            {
                                // The selection handler is detached while ItemsSource is replaced
                                // and reattached afterwards, so swapping the collection does not
                                // run treeArticleList_SelectedItemChanged.
                                treeArticleList.SelectedItemChanged -= this.treeArticleList_SelectedItemChanged;

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    treeArticleList.ItemsSource = medium.colPage;
                                }));

                                // Code "1111" gets the treePageContext menu from the tree's
                                // resources, and every other code has its context menu removed.
                                // The same choice is repeated wherever the tree source is
                                // assigned.
                                if (_code == "1111")
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        treeArticleList.ContextMenu = treeArticleList.Resources["treePageContext"] as ContextMenu;
                                    }));
                                }
                                else
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        treeArticleList.ContextMenu = null;
                                    }));
                                }

                                treeArticleList.SelectedItemChanged += this.treeArticleList_SelectedItemChanged;

                                // The label color shows whether the list has content: gray
                                // (100,100,100) for no pages, and near-black (32,32,32) otherwise.
                                if (medium.colPage.Count == 0)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 100, 100));
                                    }));
                                }
                                else
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
                                    }));
                                }
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                                }));
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    newspaperPageComboBox.ItemsSource = medium.colPage;
                                }));
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    PaperViewPageImage.Source = null;
                                }));
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    PaperViewPagePolygon.Children.Clear();
                                }));
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    PaperViewOverMenuPanel.Visibility = Visibility.Collapsed;
                                }));

                                // Returning from the DoWork lambda ends the worker, and the
                                // completion handler then sees result 0.
                                result = 0;
                                return;
                            }
                            else
                            {
                                // Only a medium with at least one page is added to
                                // MediaData.colPaperMedium. An empty one is not kept there.
                                if (medium.colPage.Count > 0)
                                {
                                    MediaData.colPaperMedium.Add(medium);
                                }
                            }
                        }

                        // Reached for a cached medium or a successful download. A medium with no
                        // pages gets the same empty-state setup as a failed download and also ends
                        // with result 0.
                        if (medium.colPage.Count == 0)
                        {
                            treeArticleList.SelectedItemChanged -= this.treeArticleList_SelectedItemChanged;
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                treeArticleList.ItemsSource = medium.colPage;
                            }));
                            if (_code == "1111")
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    treeArticleList.ContextMenu = treeArticleList.Resources["treePageContext"] as ContextMenu;
                                }));
                            }
                            else
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    treeArticleList.ContextMenu = null;
                                }));
                            }

                            treeArticleList.SelectedItemChanged += this.treeArticleList_SelectedItemChanged;

                            if (medium.colPage.Count == 0)
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 100, 100));
                                }));
                            }
                            else
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
                                }));
                            }
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                            }));
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperPageComboBox.ItemsSource = medium.colPage;
                            }));
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                PaperViewPageImage.Source = null;
                            }));
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                PaperViewPagePolygon.Children.Clear();
                            }));
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                PaperViewOverMenuPanel.Visibility = Visibility.Collapsed;
                            }));


                            result = 0;
                            return;
                        }

                        //정상적으로 표출
                        int newPageIndex = 0;
                        // One pass picks the page to select and clears earlier selection state. A
                        // page matches when its strName starts with _page, ignoring case, and a
                        // later match overwrites an earlier one. Example: with pages "A1", "A10"
                        // and "B1" and _page "A1", indexes 0 and 1 match, so newPageIndex ends at
                        // 1. With no match the index stays 0.
                        for (int a = 0; a < medium.colPage.Count; a++)
                        {
                            if (medium.colPage[a] != null)
                            {
                                if (medium.colPage[a].strName.IndexOf(_page,
                                    StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    newPageIndex = a;
                                }

                                // Each page and each non-null article under it is deselected, so
                                // no selection left from an earlier display of a cached medium
                                // remains.
                                medium.colPage[a].SetSelect(false);

                                foreach (var article in medium.colPage[a].colArticle)
                                {
                                    if (article != null)
                                    {
                                        article.SetTreeSelect(false);
                                    }
                                }
                            }
                        }
                        // An empty _page is a prefix of every name (IndexOf returns 0), so the
                        // loop would leave the last page chosen. This resets the choice to the
                        // first page.
                        if (_page == "")
                        {
                            newPageIndex = 0;
                        }

                        treeArticleList.SelectedItemChanged -= this.treeArticleList_SelectedItemChanged;

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            treeArticleList.ItemsSource = medium.colPage;
                        }));
                        if (_code == "1111")
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                treeArticleList.ContextMenu = treeArticleList.Resources["treePageContext"] as ContextMenu;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                treeArticleList.ContextMenu = null;
                            }));
                        }

                        treeArticleList.SelectedItemChanged += this.treeArticleList_SelectedItemChanged;

                        if (medium.colPage.Count == 0)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 100, 100));
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
                            }));
                        }

                        // When the medium has categories, the first category is selected. Without
                        // any, the category combo's source is cleared, and the branch below binds
                        // the page combo straight to the pages.
                        if (medium.colMediumCategorys.Count > 0)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                            }));
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.SelectedIndex = 0;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.ItemsSource = null;
                            }));
                        }

                        // With categories, the page combo's ItemsSource becomes a MultiBinding.
                        // ShowSelectedCategoryPage receives the page collection and the category
                        // combo's SelectedItem, so the page list is recomputed whenever the
                        // category selection changes.
                        if (newspaperCategoryComboBox.ItemsSource != null)
                        {
                            MultiBinding binding = new MultiBinding();
                            binding.Bindings.Add(new System.Windows.Data.Binding { Source = medium.colPage });
                            binding.Bindings.Add(new System.Windows.Data.Binding("SelectedItem") { Source = newspaperCategoryComboBox });
                            binding.Converter = new ShowSelectedCategoryPage();
                            //콤보박스 아이템소스 속성이 다른 스레드에 의해 소유되지만 이 스레드에서 액세스할 수 없음 이라고 뜸
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperPageComboBox.SetBinding(ComboBox.ItemsSourceProperty, binding);
                            }));

                        }
                        else
                        {
                            // Without categories the page list is the full page collection.
                            // newspaperPageComboBox_SelectionChanged is detached around the
                            // assignment so replacing the source does not run it.
                            newspaperPageComboBox.SelectionChanged -= this.newspaperPageComboBox_SelectionChanged;

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperPageComboBox.ItemsSource = medium.colPage;
                            }));

                            newspaperPageComboBox.SelectionChanged += this.newspaperPageComboBox_SelectionChanged;
                        }

                        // DisplayMemberPath and then SelectedIndex are set after the source or
                        // binding is in place. The index was computed against medium.colPage.
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            newspaperPageComboBox.DisplayMemberPath = "strName";
                        }));
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            newspaperPageComboBox.SelectedIndex = newPageIndex;
                        }));


                        // Called last in the worker, after the lists and selection are set. An
                        // exception from it is caught below and turns the result into -1.
                        medium.DownloadAllPageFile();
                    }
                    catch (Exception ex)
                    {
                        // Errors are traced and then written as five log lines. The first holds
                        // the message with HResult as eight hex digits, and the others hold the
                        // help link, source, stack trace and target site. Example: HResult
                        // -2146233088 is written as 0x80131500.
                        Trace.WriteLine(ex.Message);
                        string errMsg;
                        errMsg = $"MainWindow.OpenPaper() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, errMsg);

                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : " + ex.TargetSite);

                        result = -1;
                        return;
                    }
                    result = 1;
                    return;
                };
                // Handles the outcome after DoWork returns, clearing the busy indicator first in
                // every case.
                backGround.RunWorkerCompleted += (o, ea) =>
                {
                    busyMainLayerWait.IsBusy = false;

                    // On 0 or -1 the side panels go back to the visibility captured before the
                    // load. The medium list wins if it was visible, otherwise the article list; if
                    // neither was, the row heights are left as they are. The date panel is
                    // restored separately.
                    if (result == 0 || result == -1)
                    {

                        if (dateVisible)
                        {
                            gridPaperViewDateSet.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            gridPaperViewDateSet.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        if (mediaVisible)
                        {
                            // The row heights give one tree all the space: the named row gets 1*
                            // and the other gets 0 pixels.
                            foreach (var item in PaperViewSetPanel.RowDefinitions)
                            {
                                if (item.Name == "MediumTreeRow")
                                    item.Height = new GridLength(1, GridUnitType.Star);
                                else if (item.Name == "ArticleTreeRow")
                                    item.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                            gridPaperViewMediumList.Visibility = Visibility.Visible;
                            gridPageViewArticleList.Visibility = Visibility.Collapsed;
                        }
                        else if (listVisible)
                        {
                            foreach (var item in PaperViewSetPanel.RowDefinitions)
                            {
                                if (item.Name == "MediumTreeRow")
                                    item.Height = new GridLength(0, GridUnitType.Pixel);
                                else if (item.Name == "ArticleTreeRow")
                                    item.Height = new GridLength(1, GridUnitType.Star);
                            }
                            gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                            gridPageViewArticleList.Visibility = Visibility.Visible;
                        }
                        // CurrentViewPage is reset for both failure results, since no page of the
                        // new medium is on screen.
                        CurrentViewPage = null;

                        // Only result 0 records the new code as current and shows a message. After
                        // an exception (-1), CurPaperCode keeps the previous code.
                        if (result == 0)
                        {
                            // A failure in the dicCodeMediaName lookup or in the label updates is
                            // caught and logged, so it does not escape the completion handler.
                            try
                            {
                                CurPaperCode = _code;
                                btnSetMedia.Content = mediaData.dicCodeMediaName[_code];
                                // cbMenuBarPaperMedia_SelectedIndexChanged is detached while the
                                // combo text is set, so showing the name does not run that
                                // handler.
                                cbMenuBarPaperMedia.SelectedIndexChanged -= cbMenuBarPaperMedia_SelectedIndexChanged;
                                cbMenuBarPaperMedia.Text = mediaData.dicCodeMediaName[_code];
                                cbMenuBarPaperMedia.SelectedIndexChanged += cbMenuBarPaperMedia_SelectedIndexChanged;
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);

                                string errMsg;
                                errMsg = $"MainWindow.OpenPaper() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, errMsg);

                                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : " + ex.HelpLink);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : " + ex.Source);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : " + ex.StackTrace);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : " + ex.TargetSite);

                            }

                            // The message depends on the third and fourth characters of the code:
                            // "01" gets the publication-time message and anything else gets the
                            // no-publication message. For "1111" those characters are "11". _code
                            // needs at least four characters here, or Substring throws.
                            if (_code.Substring(2, 2) != "01") //01(평일판), 02(주말판), 04(월간지), 08(주간지), 10(온라인전용), 20(특간지)
                            {
                                // 지면만 체크해준다.
                                CustomMessageBox.Show("해당 날짜에 발행정보가 없습니다.",
                                Default.MESSAGEBOX_HEADER,
                                MessageBoxButton.OK,
                                true);
                            }
                            else
                            {
                                CustomMessageBox.Show("지면 서비스 발행 시간이 아닙니다.",
                                Default.MESSAGEBOX_HEADER,
                                MessageBoxButton.OK,
                                true);
                            }
                        }

                    }
                    else if (result == 1)
                    {
                        // Result 1: the paper view mode is set, the toolbar is arranged for the
                        // kind of medium, and the article list panel is shown.
                        OpenScrapMasterMode(ViewMode.PaperViewMode, false);

                        try
                        {
                            // Ordinary codes show the category combo, the first, last, refresh and
                            // brightness buttons, and a page combo 67 wide. Code "1111" hides
                            // these and widens the page combo to 120. It also gives the prev
                            // button a left margin of 8 and the next and height buttons a right
                            // margin of 8.
                            if (_code != "1111")
                            {
                                newspaperCategoryComboBox.Visibility = Visibility.Visible;
                                newspaperCategoryComboBoxRect.Visibility = Visibility.Visible;
                                newspaperPageComboBox.Width = 67;
                                newspaperFirstButton.Visibility = Visibility.Visible;
                                newspaperEndButton.Visibility = Visibility.Visible;
                                newspaperRefreshButton.Visibility = Visibility.Visible;
                                newspaperBrightnessButton.Visibility = Visibility.Visible;
                                newspaperPrevButton.Margin = new Thickness(0, 0, 0, 1);
                                newspaperNextButton.Margin = new Thickness(0, 0, 0, 1);
                                newspaperHeightButton.Margin = new Thickness(0, 0, 0, 1);
                            }
                            else
                            {
                                newspaperCategoryComboBox.Visibility = Visibility.Collapsed;
                                newspaperCategoryComboBoxRect.Visibility = Visibility.Collapsed;
                                newspaperPageComboBox.Width = 120;
                                newspaperFirstButton.Visibility = Visibility.Collapsed;
                                newspaperEndButton.Visibility = Visibility.Collapsed;
                                newspaperRefreshButton.Visibility = Visibility.Collapsed;
                                newspaperBrightnessButton.Visibility = Visibility.Collapsed;
                                newspaperPrevButton.Margin = new Thickness(8, 0, 0, 1);
                                newspaperNextButton.Margin = new Thickness(0, 0, 8, 1);
                                newspaperHeightButton.Margin = new Thickness(0, 0, 8, 1);
                            }

                            // Unlike the result 0 branch, a failure here, including the name
                            // lookup, is only traced and not logged.
                            CurPaperCode = _code;
                            btnSetMedia.Content = mediaData.dicCodeMediaName[_code];
                            cbMenuBarPaperMedia.SelectedIndexChanged -= cbMenuBarPaperMedia_SelectedIndexChanged;
                            cbMenuBarPaperMedia.Text = mediaData.dicCodeMediaName[_code];
                            cbMenuBarPaperMedia.SelectedIndexChanged += cbMenuBarPaperMedia_SelectedIndexChanged;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        // After a success the article tree takes the whole panel and the date and
                        // medium-list panels are closed, whatever visibility was captured before
                        // the load.
                        foreach (var item in PaperViewSetPanel.RowDefinitions)
                        {
                            if (item.Name == "MediumTreeRow")
                                item.Height = new GridLength(0, GridUnitType.Pixel);
                            else if (item.Name == "ArticleTreeRow")
                                item.Height = new GridLength(1, GridUnitType.Star);
                        }
                        gridPaperViewDateSet.Visibility = Visibility.Collapsed;
                        gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                        gridPageViewArticleList.Visibility = Visibility.Visible;

                        // Forces a synchronous layout pass on the three panels, so the newly
                        // visible article list is measured before any article is focused below.
                        gridPaperViewDateSet.UpdateLayout();
                        gridPaperViewMediumList.UpdateLayout();
                        gridPageViewArticleList.UpdateLayout();

                        // Focusing an article is optional and happens only after a successful
                        // load.
                        if (_article != null)
                        {
                            Article targetArticle = _article;
                            string serial = "";
                            // A paper article is found by its own serial. Otherwise,
                            // the serial of its matching paper article is used.
                            if (targetArticle.nArticleMode == ArticleMode.PaperArticle)
                            {
                                serial = targetArticle.strSerial;
                            }
                            else if (targetArticle.strMatchingPaperArticleSerial != "")
                            {
                                serial = targetArticle.strMatchingPaperArticleSerial;
                            }

                            // If the article has neither its own paper serial nor a matching one,
                            // the handler ends here. The paper stays open with no article focused.
                            if (serial == "")
                            {
                                return;
                            }

                            // The serial must begin with eight digits, read as year (4), month (2)
                            // and day (2), and the resulting date becomes the date navigator's
                            // focused date. Non-digit or out-of-range values throw from
                            // Convert.ToInt32 or the DateTime constructor.
                            DateTime find_date = new DateTime(Convert.ToInt32(serial.Substring(0, 4)),
                               Convert.ToInt32(serial.Substring(4, 2)),
                               Convert.ToInt32(serial.Substring(6, 2)));
                            dnPaperViewDate.FocusedDate = find_date;

                            // The cast yields null when the tree's source is not an
                            // ObservableCollection<Page>, and then no article is focused.
                            ObservableCollection<Page> temp_listPage = treeArticleList.ItemsSource as ObservableCollection<Page>;
                            if (temp_listPage != null)
                            {
                                // Every article with the same serial on any page is passed to
                                // PaperViewArticleFocus; the search does not stop at the first
                                // match.
                                foreach (var item in temp_listPage)
                                {
                                    foreach (var item2 in item.colArticle)
                                    {
                                        if (serial == item2.strSerial)
                                        {
                                            PaperViewArticleFocus(item2);
                                        }
                                    }
                                }
                            }
                        }

                    }
                };
                // IsBusy is set just before the worker starts and cleared at the top of the
                // completion handler.
                busyMainLayerWait.IsBusy = true;
                backGround.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Only the setup on the calling thread is covered by this catch. The DoWork lambda
                // runs later on the worker and catches its own exceptions.
                Trace.WriteLine(ex.Message);

                string errMsg;
                errMsg = $"MainWindow.OpenPaper() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, errMsg);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : " + ex.TargetSite);

            }
        }

        /// <summary>
        /// Re-displays _medium with the page whose strName starts with _pagename, or the first page
        /// when it is empty. Unlike OpenPaper it does no lookup, download or caching, has no
        /// empty-state branch, always removes the tree's context menu, and clears only page
        /// selection, not article tree selection. Panel visibility and CurPaperCode are not
        /// touched.
        /// </summary>
        public void RefreshCurPaper(PaperMedium _medium, string _pagename)
        {
            int result = 0;
            try
            {
                StopAllMediumDownloadThread();
                PaperViewHighlightCanvas.Children.Clear();
                BackgroundWorker backGround = new BackgroundWorker();
                backGround.DoWork += (o, ea) =>
                {
                    try
                    {
                        if (articleViewGrid != null)
                            articleViewGrid.articleExit();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    try
                    {
                        // A null _medium throws on the first colPage access and is logged by the
                        // catch below, with result set to -1.
                        PaperMedium medium = _medium;

                        //정상적으로 표출
                        int newPageIndex = 0;
                        // Uses the same prefix rule as OpenPaper: the last page whose name starts
                        // with _pagename, ignoring case, is chosen, and index 0 is used when none
                        // matches or _pagename is empty.
                        for (int a = 0; a < medium.colPage.Count; a++)
                        {
                            if (medium.colPage[a] != null)
                            {
                                if (medium.colPage[a].strName.IndexOf(_pagename,
                                    StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    newPageIndex = a;
                                }

                                medium.colPage[a].SetSelect(false);
                            }
                        }
                        if (_pagename == "")
                        {
                            newPageIndex = 0;
                        }

                        // The handler is detached around the source swap, as in OpenPaper, so
                        // replacing the tree's items does not run it.
                        treeArticleList.SelectedItemChanged -= this.treeArticleList_SelectedItemChanged;

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            treeArticleList.ItemsSource = medium.colPage;
                        }));

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            treeArticleList.ContextMenu = null;
                        }));

                        treeArticleList.SelectedItemChanged += this.treeArticleList_SelectedItemChanged;

                        if (medium.colPage.Count == 0)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 100, 100));
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
                            }));
                        }

                        // The category and page combo setup mirrors OpenPaper. With categories,
                        // the page combo gets a MultiBinding through ShowSelectedCategoryPage;
                        // without them, it gets the plain page collection.
                        if (medium.colMediumCategorys.Count > 0)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                            }));
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.SelectedIndex = 0;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperCategoryComboBox.ItemsSource = null;
                            }));
                        }

                        if (newspaperCategoryComboBox.ItemsSource != null)
                        {
                            MultiBinding binding = new MultiBinding();
                            binding.Bindings.Add(new System.Windows.Data.Binding { Source = medium.colPage });
                            binding.Bindings.Add(new System.Windows.Data.Binding("SelectedItem") { Source = newspaperCategoryComboBox });
                            binding.Converter = new ShowSelectedCategoryPage();
                            //콤보박스 아이템소스 속성이 다른 스레드에 의해 소유되지만 이 스레드에서 액세스할 수 없음 이라고 뜸
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperPageComboBox.SetBinding(ComboBox.ItemsSourceProperty, binding);
                            }));

                        }
                        else
                        {
                            newspaperPageComboBox.SelectionChanged -= this.newspaperPageComboBox_SelectionChanged;

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                newspaperPageComboBox.ItemsSource = medium.colPage;
                            }));

                            newspaperPageComboBox.SelectionChanged += this.newspaperPageComboBox_SelectionChanged;
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            newspaperPageComboBox.DisplayMemberPath = "strName";
                        }));
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            newspaperPageComboBox.SelectedIndex = newPageIndex;
                        }));


                        // Runs last in the worker, after the page selection has been set.
                        medium.DownloadAllPageFile();
                    }
                    catch (Exception ex)
                    {
                        // Logged with the same OpenPaper message prefix, so entries from both
                        // methods carry one label.
                        Trace.WriteLine(ex.Message);

                        string errMsg;
                        errMsg = $"MainWindow.OpenPaper() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, errMsg);

                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : " + ex.TargetSite);

                        result = -1;
                        return;
                    }
                    result = 1;
                    return;
                };
                // Only the busy indicator is cleared here after the worker finishes.
                backGround.RunWorkerCompleted += (o, ea) =>
                {
                    busyMainLayerWait.IsBusy = false;
                };
                busyMainLayerWait.IsBusy = true;
                backGround.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // As in OpenPaper, this catch covers only the setup before the worker starts.
                Trace.WriteLine(ex.Message);

                string errMsg;
                errMsg = $"MainWindow.OpenPaper() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, errMsg);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : " + ex.TargetSite);

            }
        }
    }
}
