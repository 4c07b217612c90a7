/*
 * Handles the newspaper view's page/article tree and the opening of a paper issue. It finds the
 * outline polygon for an article on the page image and toggles selection from the keyboard. It
 * scraps or unscraps articles by double click or in bulk, which can detach an article from its
 * scrap-group hierarchy. OpenPaperAsync takes a cached or downloaded PaperMedium by code and date
 * and rebinds the tree, category and page combo boxes to it. Its page selection then drives the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using Spire.Pdf;
using System.Runtime.Serialization.Json;

using System.Diagnostics;
using System.Security.Cryptography;

namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// PolygonData
        /// </summary>
        /// <param name="article"></param>
        /// <returns></returns>
        private System.Windows.Shapes.Polygon GetPolygonByArticle(Article article)
        {
            // Returns null when the page canvas holds fewer than two children, before the polygon
            // layer is searched at all.
            if (PaperViewPageCanvas.Children.Count < 2)
            {
                return null;
            }

            foreach (UIElement tmpUIElement in PaperViewPagePolygon.Children)
            {
                // Children are matched by their simple type name, and the as-cast below then
                // confirms they really are Shapes.Polygon.
                if (tmpUIElement.GetType().Name.Equals("Polygon") == true)
                {
                    System.Windows.Shapes.Polygon tmpPolygon = tmpUIElement as System.Windows.Shapes.Polygon;
                    if (tmpPolygon != null)
                    {
                        // The match is by serial, not by reference, so a different Article
                        // instance with the same strSerial still finds its outline.
                        if ((tmpPolygon.Tag as Article).strSerial.Equals(article.strSerial) == true)
                        {
                            return tmpPolygon;
                        }
                    }
                }
            }
            // Null when no polygon's tagged article has the requested serial.
            return null;
        }

        private void treeArticleList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down only record the key in bUp/bDown and leave e unhandled, so the TreeView
            // still moves its selection; only Space is consumed.
            switch (e.Key)
            {
                case Key.Up:
                    bUp = true;
                    break;
                case Key.Space:
                    if (treeArticleList.SelectedItem == null) break;
                    if (treeArticleList.SelectedItem.GetType().Name.Equals("Article"))
                    {
                        Article tmpArticle = treeArticleList.SelectedItem as Article;
                        if (tmpArticle == null) return;
                        tmpArticle.bTreeSelected = !tmpArticle.bTreeSelected;
                        // Marking the event handled stops the TreeView from also acting on Space
                        // after the article's tree check is toggled.
                        e.Handled = true;
                    }
                    else if (treeArticleList.SelectedItem.GetType().Name.Equals("Page"))
                    {
                        Page tmpPage = treeArticleList.SelectedItem as Page;
                        if (tmpPage == null) return;
                        tmpPage.bSelected = !tmpPage.bSelected;
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    bDown = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// treeArticleList.MouseDoubleClick --> SerialNewspaperGrid - ArticleTreeItemGrid.PreviewMouseLeftButtonDown으로 수정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArticleTreeItemGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click goes on; a single click just writes its action code to the log.
            if (e.ClickCount != 2)
            {
                Log4NetUtil.ActionLogWriteToFile("N-001-M-0025");
                return;
            }
            try
            {
                if (treeArticleList.SelectedItem.GetType().Name.Equals("Article"))
                {
                    Article article = treeArticleList.SelectedItem as Article;
                    if (article == null) return;
                    // 자동수집직접추가

                    if (article.Parent_ScrapGroup == null)
                    {   //자동수집그룹에 등록되어 있지 않습니다.
                        // An article in no scrap group is always marked scrapped on double click.
                        article.bIsScrapped = true;
                    }
                    else
                    {
                        // An article already in a group is unscrapped only when duplicate
                        // scrapping is off; with it on, the double click changes nothing.
                        if (!setting.ArticleDuplicateScrapEnable)
                        {
                            article.bIsScrapped = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }


        #region Commands, Button

        private void tbPageViewArticleTitle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Walks every page and article in the tree and scraps or unscraps each one whose tree
        /// check box is set, then clears the page selections.
        /// </summary>
        private void btnPageViewArticleListScrap_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<Page> tmpPageArraySource = treeArticleList.ItemsSource as ObservableCollection<Page>;
            if (tmpPageArraySource == null) return;

            foreach (Page page in tmpPageArraySource)
            {
                if (page == null) continue;
                foreach (Article article in page.colArticle)
                {
                    if (article == null) continue;
                    if (article.bTreeSelected)
                    {
                        // An unscrapped article is simply scrapped; an already scrapped one is
                        // toggled back only when duplicate scrapping is disabled.
                        if (!article.bIsScrapped)
                        {
                            article.bIsScrapped = true;
                        }
                        else if (!setting.ArticleDuplicateScrapEnable)
                        {
                            // Fetches the article's entry in the scrap group by serial, because
                            // the group hierarchy links live on that entry.
                            Article rtrArticle = ScrapListTreeViewGrid.GetScrapGroupArticle(article.strSerial);
                            // A sub-article is unlinked from its top article and loses its primary
                            // serial.
                            if (rtrArticle.TopArticle != null)
                            {
                                Article TopArticle = rtrArticle.TopArticle;
                                TopArticle.SubArticle.Remove(rtrArticle);
                                if (TopArticle.SubArticle.Count == 0)
                                {
                                    // Nulling an emptied list keeps SubArticle either null or
                                    // non-empty, which the index-0 access below relies on.
                                    TopArticle.SubArticle = null;
                                }
                                rtrArticle.TopArticle = null;
                                rtrArticle.strPrimaryArticleSerial = "";
                            }
                            else if (rtrArticle.SubArticle != null)
                            {
                                // A top article with subs hands its place to the first sub. For
                                // example, with A over [B,C,D], B becomes top over [C,D], and C
                                // and D get TopArticle B and B's serial as primary.
                                Article SubArticle = rtrArticle.SubArticle[0];
                                rtrArticle.SubArticle.RemoveAt(0);
                                SubArticle.TopArticle = null;
                                SubArticle.SubArticle = rtrArticle.SubArticle;
                                SubArticle.strPrimaryArticleSerial = "";
                                foreach (Article SubArticle2 in SubArticle.SubArticle)
                                {
                                    SubArticle2.TopArticle = SubArticle;
                                    SubArticle2.strPrimaryArticleSerial = SubArticle.strSerial;
                                }
                                // If B was the only sub, its taken-over list is empty and is set
                                // to null to keep the same rule.
                                if (SubArticle.SubArticle.Count == 0)
                                {
                                    SubArticle.SubArticle = null;
                                }
                                rtrArticle.SubArticle = null;
                                // Re-sorts the scrap list once the group's top article has
                                // changed.
                                ScrapListTreeViewGrid.TyeScrapArticleSort(rtrArticle);
                            }
                            rtrArticle.bIsScrapped = false;
                        }
                    }
                }
            }
            // After logging, bSelected is cleared on every top-level tree item.
            Log4NetUtil.ActionLogWriteToFile("N-001-B-0014");
            for (int i = 0; i < treeArticleList.Items.Count; i++)
            {
                (treeArticleList.Items[i] as Page).bSelected = false;
            }
        }

        #endregion Commons

        /// <summary>
        /// Returns 0 when the issue has no pages or its download fails, and 1 otherwise, including
        /// after a caught exception.
        /// </summary>
        private async Task<int> OpenPaperAsync(string _code, string _date, string _page)
        {
            try
            {
                // Any open article view is closed first; a failure there is only traced so that
                // opening the paper still goes ahead.
                if (articleViewGrid != null)
                {
                    articleViewGrid.articleExit();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            try
            {
                // The issue is looked up by code and date among cached media, and a new
                // PaperMedium is downloaded only on a miss.
                PaperMedium medium = mediaData.GetPaperMediumByCode(_code, _date);
                if (medium == null)
                {
                    medium = new PaperMedium(this);
                    medium.si = si;
                    if (!await medium.DownLoadMediumData(_code, _date)) // 미디어 목록 다운로드에 오류 발생
                    {
                        // SelectedItemChanged is detached while ItemsSource is swapped, so the
                        // selection reset caused by the swap doesn't run the handler.
                        treeArticleList.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<Object>(treeArticleList_SelectedItemChanged);
                        treeArticleList.ItemsSource = medium.colPage;
                        treeArticleList.ContextMenu = null;
                        treeArticleList.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(treeArticleList_SelectedItemChanged);
                        if (medium.colPage.Count == 0)
                        {
                            // The label turns grey when there are no pages and near-black
                            // otherwise.
                            tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(100, 100, 100));
                        }
                        else
                        {
                            tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(32, 32, 32));
                        }
                        newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                        newspaperPageComboBox.ItemsSource = medium.colPage;
                        // The page image and polygons are cleared and the overlay menu hidden, so
                        // nothing from the previous issue stays on screen.
                        PaperViewPageImage.Source = null;
                        PaperViewPagePolygon.Children.Clear();

                        PaperViewOverMenuPanel.Visibility = Visibility.Collapsed;
                        return 0;
                    }
                    else
                    {
                        // Only issues with pages are cached, so an empty result is downloaded
                        // again on the next open.
                        if (medium.colPage.Count > 0)
                        {
                            mediaData.colPaperMedium.Add(medium);
                        }
                    }
                }

                // A cached or downloaded issue with no pages gets the same empty-view reset and
                // returns 0.
                if (medium.colPage.Count == 0)
                {
                    treeArticleList.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<Object>(treeArticleList_SelectedItemChanged);
                    treeArticleList.ItemsSource = medium.colPage;
                    treeArticleList.ContextMenu = null;
                    treeArticleList.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(treeArticleList_SelectedItemChanged);
                    if (medium.colPage.Count == 0)
                    {
                        tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(100, 100, 100));
                    }
                    else
                    {
                        tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(32, 32, 32));
                    }
                    newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                    newspaperPageComboBox.ItemsSource = medium.colPage;
                    PaperViewPageImage.Source = null;
                    PaperViewPagePolygon.Children.Clear();

                    PaperViewOverMenuPanel.Visibility = Visibility.Collapsed;
                    return 0;
                }

                // Switches to paper view mode before the page lists are bound.
                OpenScrapMasterMode(ViewMode.PaperViewMode, false);

                int selectedIndex = 0;
                // Picks the last page whose name starts with _page, ignoring case, and clears all
                // page and article selections. For example, _page "A" over pages "A1","B1","A2"
                // gives index 2.
                for (int i = 0; i < medium.colPage.Count; i++)
                {
                    if (medium.colPage[i] != null)
                    {
                        if (medium.colPage[i].strName.IndexOf(_page, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            selectedIndex = i;
                        }
                        medium.colPage[i].SetSelect(false);
                        foreach (Article article in medium.colPage[i].colArticle)
                        {
                            if (article != null)
                            {
                                article.SetTreeSelect(false);
                            }
                        }
                    }
                }
                // An empty _page is a prefix of every name, so without this line the last page
                // would be chosen; it forces the first page instead.
                if (_page == "") selectedIndex = 0;

                treeArticleList.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<Object>(treeArticleList_SelectedItemChanged);
                treeArticleList.ItemsSource = medium.colPage;
                treeArticleList.ContextMenu = null;
                treeArticleList.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(treeArticleList_SelectedItemChanged);
                if (medium.colPage.Count == 0)
                {
                    tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(100, 100, 100));
                }
                else
                {
                    tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(32, 32, 32));
                }
                if (medium.colMediumCategorys.Count > 0)
                {
                    newspaperCategoryComboBox.ItemsSource = medium.colMediumCategorys;
                    // When categories exist, the first one is selected before the page list
                    // binding is built.
                    newspaperCategoryComboBox.SelectedIndex = 0;
                }
                else
                {
                    newspaperCategoryComboBox.ItemsSource = null;
                }

                if (newspaperCategoryComboBox.ItemsSource != null)
                {
                    // The page list comes from ShowSelectedCategoryPage, fed all pages plus the
                    // category combo's SelectedItem, so it is recomputed whenever the category
                    // changes.
                    MultiBinding multiBinding = new MultiBinding();
                    Binding binding = new Binding();
                    binding.Source = medium.colPage;
                    multiBinding.Bindings.Add(binding);
                    binding = new Binding("SelectedItem");
                    binding.Source = newspaperCategoryComboBox;
                    multiBinding.Bindings.Add(binding);
                    multiBinding.Converter = new ShowSelectedCategoryPage();
                    newspaperPageComboBox.SetBinding(ComboBox.ItemsSourceProperty, multiBinding);
                }
                else
                {
                    // Without categories the pages are bound directly, with the SelectionChanged
                    // handler detached during the swap.
                    newspaperPageComboBox.SelectionChanged -= new SelectionChangedEventHandler(newspaperPageComboBox_SelectionChanged);
                    newspaperPageComboBox.ItemsSource = medium.colPage;
                    newspaperPageComboBox.SelectionChanged += new SelectionChangedEventHandler(newspaperPageComboBox_SelectionChanged);
                }
                newspaperPageComboBox.DisplayMemberPath = "strName";
                // The handler is attached again here, so setting SelectedIndex can run
                // newspaperPageComboBox_SelectionChanged for the chosen page.
                newspaperPageComboBox.SelectedIndex = selectedIndex;

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // HResult is shown as eight uppercase hex digits; for example, -2147467259 becomes
                // 80004005.
                string Msg = "MainWindow.OpenPaperAsync() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, Msg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
            // Reached after success and after any caught exception alike, so callers can't tell
            // those apart from the return value.
            return 1;
        }
    }
}
