/*
 * Runs the press-release page of the main window. It handles a horizontally scrolled tab strip
 * with edge buttons, a list of press releases, a view pane and related-article search for the
 * selected release, and popups for keyword, filter and order settings. Selecting a release stores
 * it in CurPressRelease before the async search starts, and the search checks that field after its
 * await so a late result cannot overwrite controls that now belong to a newer selection. The
 * keyword popup opened by RepeatPressReleaseButton closes on mouse leave, or on a one-second timer
 * if the mouse never entered it. Picking an article opens a second column in gridPressReleaseView,
 * and ResetPressReleaseSearch folds the layout back to one column.
 */
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private void gsPressReleaseHor_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void gsPressReleaseHor_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void im_help_pressrelease_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Turns vertical wheel motion over the tab strip into horizontal scrolling: a Delta of
        /// +120 moves the offset 120 units left and -120 moves it right. If the named ScrollViewer
        /// lookup yields nothing, the resulting exception is only traced.
        /// </summary>
        private void gridPressReleasePageTabItem_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer sc = FindVisualChildByNameT<ScrollViewer>(sender as Grid, "svPressReleasePageTabItemlScroll");
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset - e.Delta);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The grid's outer columns 0 and 2 collapse to zero width when the content fits
        /// (ScrollableWidth 0) and get 20 pixels each when there is something to scroll. Index
        /// access assumes the grid has at least three column definitions.
        /// </summary>
        private void gridPressReleasePageTabItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                Grid grid = sender as Grid;
                ScrollViewer sc = FindVisualChildByNameT<ScrollViewer>(grid, "svPressReleasePageTabItemlScroll");

                if (sc.ScrollableWidth == 0)
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(0);
                    grid.ColumnDefinitions[2].Width = new GridLength(0);
                }
                else
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(20);
                    grid.ColumnDefinitions[2].Width = new GridLength(20);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Scrolls 200 units left. The ScrollViewer is found by name under the button's nearest
        /// ancestor Grid, not through a field.
        /// </summary>
        private void btnPressReleasePageTabItemFront_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Grid parent_grid = FennevelTools.FindAncestor<Grid>(sender as Button);
                ScrollViewer sc = FindVisualChildByNameT<ScrollViewer>(parent_grid, "svPressReleasePageTabItemlScroll");
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset - 200);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the Front handler, scrolling 200 units right.
        /// </summary>
        private void btnPressReleasePageTabItemBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Grid parent_grid = FennevelTools.FindAncestor<Grid>(sender as Button);
                ScrollViewer sc = FindVisualChildByNameT<ScrollViewer>(parent_grid, "svPressReleasePageTabItemlScroll");
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset + 200);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Applies the same column rule as the SizeChanged handler, rerun here because
        /// ScrollableWidth can change with the content's extent while the grid itself keeps its
        /// size.
        /// </summary>
        private void svPressReleasePageTabItemlScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                ScrollViewer sc = sender as ScrollViewer;
                Grid grid = FennevelTools.FindAncestor<Grid>(sc);
                if (sc.ScrollableWidth == 0)
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(0);
                    grid.ColumnDefinitions[2].Width = new GridLength(0);
                }
                else
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(20);
                    grid.ColumnDefinitions[2].Width = new GridLength(20);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }
        private void HeaderPanel_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
        }

        private void cbPressReleaseArticleSelect_Click(object sender, RoutedEventArgs e)
        {
        }

        private void gridPressReleaseArticleListItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void im_help_pressrelease_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void gd_tempo_pressrelease_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnPressReleaseEitPageOpen_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnPressReleaseEditPageOpen_Click(object sender, RoutedEventArgs e)
        {
            // Opens the edit page through the shell, with the logged-in user's id in the query
            // string.
            Process.Start("http://releases.example/bodoInputPage?id="+ui.strID);
        }

        private void btnPressReleaseResultHelp_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Right-aligns the keyword popup under the element kept in its Tag. The left margin is the
        /// element's X in PressReleaseArticleListGrid minus the extra width of the popup. For
        /// example, a 300-wide popup under a 100-wide element at X 500 gets left margin 300, so
        /// both right edges sit at 600. The top margin is the element height plus 8.
        /// </summary>
        private void PressReleaseArticleSearchKeywordGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = PressReleaseArticleSearchKeywordGrid.Tag as FrameworkElement;
            Point pt = fe.TranslatePoint(new Point(), PressReleaseArticleListGrid);
            PressReleaseArticleSearchKeywordGrid.Margin = new Thickness(pt.X - (PressReleaseArticleSearchKeywordGrid.Width - fe.Width), fe.Height + 8, 0, 0);

            // Any hide, whether by mouse leave, timer or otherwise, gives the opening button back.
            if (PressReleaseArticleSearchKeywordGrid.Visibility != Visibility.Visible)
            {
                if (RepeatPressReleaseButton.IsEnabled == false)
                {
                    RepeatPressReleaseButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Leaving the popup closes it at once and re-enables the button that opened it.
        /// </summary>
        private void PressReleaseArticleSearchKeywordGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PressReleaseArticleSearchKeywordGrid.Visibility == Visibility.Visible)
            {
                RepeatPressReleaseButton.IsEnabled = true;
                PressReleaseArticleSearchKeywordGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Marks the popup as entered, so the close timer's tick no longer hides it; from then on
        /// only mouse leave closes it.
        /// </summary>
        private void PressReleaseArticleSearchKeywordGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            PressReleaseArticleSearchKeywordGrid.IsMouseEnter = true;
        }
        /// <summary>
        /// Opens the filter dialog for the current release's search group just below the button.
        /// The point (7,7) inside the button is converted to window coordinates, then the window
        /// rectangle's Left/Top from Util.GetWindowRect is added to give a screen position, and the
        /// button height is added so the dialog drops below the button. The selected result tab
        /// index is passed along.
        /// </summary>
        private void btnPressReleaseResultFilter_Click(object sender, RoutedEventArgs e)
        {
            if (CurPressRelease == null)
                return;
            if (CurPressRelease.RelatedArticleSearchGroup == null)
                return;

            Point p = btnPressReleaseResultFilter.TransformToAncestor(this).Transform(new Point(7, 7));
            RECT rect = new RECT() { };
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rect);
            SearchGroup DataContextSearchGroup = CurPressRelease.RelatedArticleSearchGroup;
            if (DataContextSearchGroup == null)
            {
                return;
            }
            SearchFilterDialogVer2 searchFilterDialog = new SearchFilterDialogVer2(this, DataContextSearchGroup, mediaData, this.tcPressReleaseArticleResultTab.SelectedIndex) { Owner = this, Left = (double)rect.Left + p.X, Top = (double)rect.Top + p.Y + btnPressReleaseResultFilter.Height };
            // ShowDialog blocks until the dialog closes, so the button stays disabled for exactly
            // the dialog's lifetime.
            btnPressReleaseResultFilter.IsEnabled = false;
            searchFilterDialog.ShowDialog();
            btnPressReleaseResultFilter.IsEnabled = true;
        }

        /// <summary>
        /// Uses the same placement and disable-while-modal pattern as the filter dialog, for the
        /// order dialog on the current release's search group.
        /// </summary>
        private void btnPressReleaseResultOrder_Click(object sender, RoutedEventArgs e)
        {
            btnPressReleaseResultOrder.IsEnabled = false;
            Point p = btnPressReleaseResultOrder.TransformToAncestor(this).Transform(new Point(7, 7));
            RECT rect = new RECT() { };
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rect);
            SearchGroup DataContextSearchGroup = CurPressRelease.RelatedArticleSearchGroup;
            SearchOrderDialog searchOrderDialog = new SearchOrderDialog(this, DataContextSearchGroup, true) { Owner = this, Left = (double)rect.Left + p.X, Top = (double)rect.Top + p.Y + btnPressReleaseResultOrder.Height };
            searchOrderDialog.ShowDialog();
            btnPressReleaseResultOrder.IsEnabled = true;
        }

        /// <summary>
        /// Shows the keyword popup with focus in its text box and starts the auto-close timer.
        /// IsMouseEnter is cleared first so the tick can close the popup if the pointer never
        /// reaches it.
        /// </summary>
        private void RepeatPressReleaseButton_Click(object sender, RoutedEventArgs e)
        {
            RepeatPressReleaseButton.IsEnabled = false;
            PressReleaseArticleSearchKeywordGrid.IsMouseEnter = false;
            PressReleaseArticleSearchKeywordGrid.Visibility = Visibility.Visible;
            Keyboard.Focus(PressReleaseArticleSearchKeywordGrid.tb_keyword);

            // The timer is created once and reused, so the Tick handler is subscribed only once.
            if (RepeatPressReleaseSearchCloseTimer == null)
            {
                RepeatPressReleaseSearchCloseTimer = new DispatcherTimer();
                RepeatPressReleaseSearchCloseTimer.Interval = TimeSpan.FromMilliseconds(1000);
                RepeatPressReleaseSearchCloseTimer.Tick += RepeatPressReleaseSearchCloseTimer_Tick;
            }
            // Stopping before Start makes a repeated click restart a full second instead of
            // keeping the earlier deadline.
            if (RepeatPressReleaseSearchCloseTimer.IsEnabled)
            {
                RepeatPressReleaseSearchCloseTimer.Stop();
            }
            RepeatPressReleaseSearchCloseTimer.Start();
        }

        /// <summary>
        /// Fires once per start, because it stops itself. It hides the popup only when the mouse
        /// has not entered since it opened, and re-enables the button at the same time.
        /// </summary>
        private void RepeatPressReleaseSearchCloseTimer_Tick(object sender, EventArgs e)
        {
            RepeatPressReleaseSearchCloseTimer.Stop();
            if (PressReleaseArticleSearchKeywordGrid.IsMouseEnter == false)
            {
                if (PressReleaseArticleSearchKeywordGrid.Visibility == Visibility.Visible)
                {
                    RepeatPressReleaseButton.IsEnabled = true;
                    PressReleaseArticleSearchKeywordGrid.Visibility = Visibility.Hidden;
                }
            }
        }

        private void PressReleaseSearchTabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void PressReleaseKeywordSearchGrid_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void PressReleaseKeywordSearchGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Uses the same right-aligned placement as the article keyword popup, anchored to
        /// btnPressReleaseKeywordSearch inside PressReleaseSearchGrid. Hiding the popup re-enables
        /// that button.
        /// </summary>
        private void PressReleaseKeywordSearchGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = btnPressReleaseKeywordSearch;
            Point pt = fe.TranslatePoint(new Point(), this.PressReleaseSearchGrid);
            PressReleaseKeywordSearchGrid.Margin = new Thickness(pt.X - (PressReleaseKeywordSearchGrid.Width - btnPressReleaseKeywordSearch.Width), btnPressReleaseKeywordSearch.Height + 8, 0, 0);

            if (PressReleaseKeywordSearchGrid.Visibility != Visibility.Visible)
            {
                if (btnPressReleaseKeywordSearch.IsEnabled == false)
                {
                    btnPressReleaseKeywordSearch.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Toggles the popup between Visible and Hidden; each change fires IsVisibleChanged, which
        /// repositions it.
        /// </summary>
        private void btnPressReleaseKeywordSearch_Click(object sender, RoutedEventArgs e)
        {
            if (PressReleaseKeywordSearchGrid.Visibility == Visibility.Visible)
            {
                PressReleaseKeywordSearchGrid.Visibility = Visibility.Hidden;
            }
            else
            {
                PressReleaseKeywordSearchGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns the page to its empty state. Setting SelectedIndex to -1 raises
        /// SelectionChanged, which exits early on -1. Clearing CurPressRelease makes a
        /// related-article search still in flight return after its await without touching the
        /// controls. Column 0 then takes all the space (1*) and column 1 gets 0*.
        /// </summary>
        public void ResetPressReleaseSearch()
        {
            lvPressReleaseSearchListPage.SelectedIndex = -1;
            CurPressRelease = null;

            // Both panes are created lazily on first use, so either may still be null here.
            if (PressReleaseViewGrid != null)
            {
                PressReleaseViewGrid.OpenPressRelease(null);
            }
            if (PressReleaseSearchArticleViewGrid != null)
            {
                PressReleaseSearchArticleViewGrid.articleExit();
            }
            this.gridPressReleaseView.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            this.gridPressReleaseView.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
            gridPressReleaseViewFold.Visibility = Visibility.Hidden;
            gsPressReleaseViewHor.IsEnabled = true;
            this.PressReleaseArticleListGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens the selected release, resets the article pane and layout, and starts its
        /// related-article search. A -1 index comes from ResetPressReleaseSearch clearing the list,
        /// and then nothing is opened.
        /// </summary>
        private void lvPressReleaseSearchListPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (lvPressReleaseSearchListPage.SelectedIndex == -1)
                {
                    return;
                }

                PressRelease PressRSelected = lvPressReleaseSearchListPage.SelectedItem as PressRelease ; 
                // Set before the search starts, because PressReleaseRelatedArticleSearch compares
                // against this field after its await.
                CurPressRelease = PressRSelected;
                // The view pane is created on the first selection only, in column 0 with ZIndex 1,
                // and is reused afterwards.
                if (this.PressReleaseViewGrid == null)
                {
                    this.PressReleaseViewGrid = new PressReleaseViewGrid(this);
                    Grid.SetColumn(this.PressReleaseViewGrid, 0);
                    Panel.SetZIndex(this.PressReleaseViewGrid, 1);
                    this.gridPressReleaseView.Children.Add(this.PressReleaseViewGrid);
                }
                PressReleaseArticleSearchKeywordChange();

                this.PressReleaseViewGrid.OpenPressRelease(PressRSelected);
                if (this.PressReleaseSearchArticleViewGrid != null)
                {
                    this.PressReleaseSearchArticleViewGrid.articleExit();
                }
                this.gridPressReleaseView.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                this.gridPressReleaseView.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
                gridPressReleaseViewFold.Visibility = Visibility.Hidden;
                gsPressReleaseViewHor.IsEnabled = true;

                // Mode 1 shows the full-list busy indicator and hides the list. The call is async
                // void and not awaited, so this handler returns before results arrive, and its
                // catch block cannot see exceptions thrown after the first await.
                PressReleaseRelatedArticleSearch(PressRSelected,1) ;

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        public async void PressReleaseRelatedArticleSearch(PressRelease _pr , int _mode)//mode 1 ; 보도자료 선택, mode 2 ; 필터, 정렬등 설정 변경
        {
            // Shows a busy indicator chosen by mode, runs the search if needed, then binds the
            // result tabs, filter buttons and keyword popup to the release's search group and
            // labels the date button. A mode other than 1 or 2 shows no indicator but still binds.
            if (_pr != null)
            {
                if (_mode == 1)
                {
                    this.busyPressReleaseArticleList.Visibility = Visibility.Visible;
                    this.busyPressReleaseArticleList.IsBusy = true;

                    PressReleaseArticleListGrid.Visibility = Visibility.Hidden;
                }
                else if(_mode == 2)
                {
                    this.borderBusyPressReleaseArticleListIn.Visibility = Visibility.Visible;
                    this.busyPressReleaseArticleListIn.IsBusy = true;


                }

                // A release already searched, with a group present, reuses its cached results, so
                // selecting it again skips the network work.
                if (_pr.IsSearched == false || _pr.RelatedArticleSearchGroup == null )
                {
                    await _pr.Searching();
                }
                // Another release may have been selected, or the page reset, during the await.
                // Returning here leaves the indicators in whatever state the newer call set.
                if (CurPressRelease != _pr)
                {
                    return;
                }
                tcPressReleaseArticleResultTab.DataContext = _pr.RelatedArticleSearchGroup;
                tcPressReleaseArticleResultTab.ItemsSource = _pr.RelatedArticleSearchGroup.colSearchGroupType;
                tcPressReleaseArticleResultTab.SelectedIndex = _pr.RelatedArticleSearchGroup.SearchGroupTypeIndex;
                sp_filters_pressrelease.DataContext = _pr.RelatedArticleSearchGroup;
                btnPressReleaseResultFilter.DataContext = _pr.RelatedArticleSearchGroup;
                btnPressReleaseResultFilterE.DataContext = _pr.RelatedArticleSearchGroup;
                this.PressReleaseArticleSearchKeywordGrid.SearchGroup = _pr.RelatedArticleSearchGroup;

                // The two filter buttons are bound to the same IsFilterSetted value with inverse
                // and normal bool-to-visibility converters, so they show opposite states of that
                // flag.
                var filterSetBinding = new Binding("IsFilterSetted");
                filterSetBinding.Source = _pr.RelatedArticleSearchGroup;
                filterSetBinding.Converter = new DevExpress.Xpf.Core.BoolToVisibilityInverseConverter();
                btnPressReleaseResultFilter.SetBinding(Button.VisibilityProperty, filterSetBinding);

                filterSetBinding = new Binding("IsFilterSetted");
                filterSetBinding.Source = _pr.RelatedArticleSearchGroup;
                filterSetBinding.Converter = new BoolToVisibilityConverter();
                btnPressReleaseResultFilterE.SetBinding(Button.VisibilityProperty, filterSetBinding);

                filterSetBinding = new Binding("IsFilterSetted");
                filterSetBinding.Source = _pr.RelatedArticleSearchGroup;
                filterSetBinding.Converter = new BoolToVisibilityConverter();
                btnPressReleaseResultFilterE.SetBinding(Button.VisibilityProperty, filterSetBinding);


                // Takes PubDate's first ten characters in yyyy-MM-dd form and strips the dashes to
                // get yyyyMMdd, then parses the year, month and day at offsets 0, 4 and 6.
                // strBeginDate and strEndDate are parsed the same way and must already be
                // eight-digit yyyyMMdd strings, or int.Parse/DateTime throws.
                string strTmpDate = _pr.PubDate.Substring(0, 10).Replace("-", "");
                string strBD = _pr.RelatedArticleSearchGroup.strBeginDate;
                string strED = _pr.RelatedArticleSearchGroup.strEndDate;
                DateTime pubDate = new DateTime(int.Parse(strTmpDate.Substring(0, 4)), int.Parse(strTmpDate.Substring(4, 2)), int.Parse(strTmpDate.Substring(6, 2)));
                DateTime beginD = new DateTime(int.Parse(strBD.Substring(0, 4)), int.Parse(strBD.Substring(4, 2)), int.Parse(strBD.Substring(6, 2)));
                DateTime endD = new DateTime(int.Parse(strED.Substring(0, 4)), int.Parse(strED.Substring(4, 2)), int.Parse(strED.Substring(6, 2)));

                var oneDay = new TimeSpan(1, 0, 0, 0);
                // A range of exactly one day either side of the publication date shows the fixed
                // ±1 label. Any other range shows both ends in yyyy.MM.dd form.
                if (pubDate - oneDay == beginD && pubDate + oneDay == endD)
                {
                    btnPressReleaseArticleSearchDateSet.Content = "발행일 ±1 ▼";
                }
                else
                {
                    btnPressReleaseArticleSearchDateSet.Content = beginD.ToString("yyyy.MM.dd") + "~" + endD.ToString("yyyy.MM.dd") + " ▼";
                }

                // Both indicators are cleared whichever mode set them, and the list is shown.
                this.busyPressReleaseArticleList.Visibility = Visibility.Hidden;
                this.busyPressReleaseArticleList.IsBusy = false;
                this.borderBusyPressReleaseArticleListIn.Visibility = Visibility.Hidden;
                this.busyPressReleaseArticleListIn.IsBusy = false;
                this.PressReleaseArticleListGrid.Visibility = Visibility.Visible;
            }
        }

        private void btnPressReleaseSearchKeywordReset_Click(object sender, RoutedEventArgs e)
        {
            SearchPressRelease.ResetKeyword();
        }

        /// <summary>
        /// Opens the selected article in the right-hand pane, in column 1 with a 4-pixel left gap;
        /// the pane is created once. ArSelected is null when the selection is cleared and is passed
        /// on as it is.
        /// </summary>
        private void lvPressReleaseSearchTabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView != null)
            {
                Article ArSelected = listView.SelectedItem as Article;

                if (this.PressReleaseSearchArticleViewGrid == null)
                {
                    this.PressReleaseSearchArticleViewGrid = new ArticleViewGrid(this , this.gridPressReleaseView );

                    Grid.SetColumn(this.PressReleaseSearchArticleViewGrid, 1);
                    this.PressReleaseSearchArticleViewGrid.Margin = new Thickness(4, 0, 0, 0);
                    this.gridPressReleaseView.Children.Add(this.PressReleaseSearchArticleViewGrid);

                }
                // A zero-width column 1, as after a reset or a new release selection, is widened
                // to 1* so the two columns split evenly, and the fold state is set with false.
                if (this.gridPressReleaseView.ColumnDefinitions[1].ActualWidth == 0)
                {
                    this.gridPressReleaseView.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    PressReleaseViewFoldExpand(false);
                }
                this.PressReleaseSearchArticleViewGrid.OpenArticleInPressReleaseMode(ArSelected);

            }
        }

        private void btnPressReleaseViewFold_Click(object sender, RoutedEventArgs e)
        {
            // An exact 30-pixel width in column 0 is read as the folded state: the click passes
            // false in that case and true in every other case.
            if (gridPressReleaseView.ColumnDefinitions[0].Width == new GridLength(30))
            {
                PressReleaseViewFoldExpand(false);
            }
            else
            {
                PressReleaseViewFoldExpand(true);
            }
        }


    }
}
