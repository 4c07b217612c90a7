/*
 * Drives the main window's help menu, the advanced-search guide popup, the repeat-search panel,
 * the search-result order and filter dialogs, and the filter combo boxes. Most search handlers
 * read the tree's selected SearchGroup, change its sub-keywords, filters or deleted items, and
 * then call SearchThreadStart to rerun the search. Some reruns happen only when bStartSearch is
 * set. Two DispatcherTimers, created on first use and then reused, auto-close the guide menu after
 * 5 s and the repeat-search panel after 1 s unless the pointer is over them. Dialogs open modally
 * at a spot computed from the window rectangle plus a control's offset, and their launching button
 * stays disabled until ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DevExpress.Xpf.RichEdit;
using WpfScreenHelper;
using static System.Reflection.MethodBase;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxEdit = DevExpress.Xpf.Editors.ComboBoxEdit;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using Size = System.Windows.Size;
using TabControl = System.Windows.Controls.TabControl;

namespace TelriTix {
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        /// <summary>
        /// Raises change notifications for CurrentViewPage and its colArticle, then lays out the
        /// inspection list view. It does nothing unless a page is loaded and inspection mode is on.
        /// </summary>
        public void RefreshInspectionArticleList() {
            if (CurrentViewPage != null && IsInspectionModeOn) {
                OnPropertyChanged("CurrentViewPage");
                CurrentViewPage.OnPropertyChanged("colArticle");
                // UpdateLayout runs measure and arrange synchronously, so the list shows the
                // rebound articles before the handler returns.
                gridPaperArticleInspect.tempPaperArticleInspectionListView.UpdateLayout();
            }
        }
        private void btnShowGuideMenu_Click(object sender, RoutedEventArgs e) {
            // A click while the menu is visible closes it and cancels any pending auto-close. A
            // click while it is hidden or collapsed opens it and starts a 5-second auto-close.
            if (panelGuideMenu.Visibility == Visibility.Visible) {
                if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled)
                    GuideMenuCloseTimer.Stop();

                panelGuideMenu.Visibility = Visibility.Hidden;
            }
            else {
                panelGuideMenu.Visibility = Visibility.Visible;

                // The timer is built once, and Tick is attached only here, so opening the menu
                // many times never stacks duplicate Tick handlers.
                if (GuideMenuCloseTimer == null) {
                    GuideMenuCloseTimer = new DispatcherTimer() {
                        Interval = TimeSpan.FromMilliseconds(5000)
                    };
                    GuideMenuCloseTimer.Tick += GuideMenuCloseTimer_Tick;
                }

                // Stopping before Start restarts the countdown, so every reopen gets a full 5
                // seconds.
                if (GuideMenuCloseTimer.IsEnabled)
                    GuideMenuCloseTimer.Stop();

                GuideMenuCloseTimer.Start();
            }
        }

        /// <summary>
        /// Stopping first makes the timer one-shot. If the pointer is over the menu, it stays open
        /// and then closes only through MouseLeave or another click.
        /// </summary>
        private void GuideMenuCloseTimer_Tick(object sender, EventArgs e) {
            GuideMenuCloseTimer.Stop();
            if (panelGuideMenu.IsMouseOver == false) panelGuideMenu.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Entering the menu cancels the pending auto-close, so a user reading it is not
        /// interrupted.
        /// </summary>
        private void panelGuideMenu_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled)
                GuideMenuCloseTimer.Stop();
        }

        /// <summary>
        /// Leaving hides the menu at once, with no delay.
        /// </summary>
        private void panelGuideMenu_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled)
                GuideMenuCloseTimer.Stop();

            panelGuideMenu.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the menu and shows gridGuidePanel as a backdrop while GuideWindow runs.
        /// ShowDialog blocks until that window closes. The hide after the try/catch runs even when
        /// construction or display throws, because such exceptions are only traced.
        /// </summary>
        private void btnOpenGuidePanel_Click(object sender, RoutedEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled)
                GuideMenuCloseTimer.Stop();

            panelGuideMenu.Visibility = Visibility.Hidden;

            gridGuidePanel.Visibility = Visibility.Visible;
            try {
                GuideWindow guideWindow = new GuideWindow(this, false);
                guideWindow.Owner = this;
                guideWindow.ShowDialog();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }

            gridGuidePanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// UseShellExecute must be true so that the address opens in the system's default handler
        /// and is not treated as an executable path.
        /// </summary>
        private void btnOpenHelpPage_Click(object sender, RoutedEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled) GuideMenuCloseTimer.Stop();
            panelGuideMenu.Visibility = Visibility.Hidden;
            Process process = new Process() {
                StartInfo = new ProcessStartInfo {
                    UseShellExecute = true,
                    FileName = "http://help.vendor.example"
                }
            };
            process.Start();
        }

        /// <summary>
        /// Follows the same backdrop-and-modal pattern as btnOpenGuidePanel_Click, but passes
        /// GuideWindow extra constructor arguments that select different guide content.
        /// </summary>
        private void btnOpenNewVerGuidePage_Click(object sender, RoutedEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled) GuideMenuCloseTimer.Stop();
            panelGuideMenu.Visibility = Visibility.Hidden;

            gridGuidePanel.Visibility = Visibility.Visible;
            try {
                var newVerWindow = new GuideWindow(this, false, "스크랩마스터 5.1", "신기능 안내", "new_search_guide_", 5, "5.1 신기능 안내");
                newVerWindow.Owner = this;
                newVerWindow.ShowDialog();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }

            gridGuidePanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the menu and opens a fixed web page through the shell, as in
        /// btnOpenHelpPage_Click.
        /// </summary>
        private void btnOpenBlogPage_Click(object sender, RoutedEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled) GuideMenuCloseTimer.Stop();
            panelGuideMenu.Visibility = Visibility.Hidden;
            Process process = new Process() {
                StartInfo = new ProcessStartInfo {
                    UseShellExecute = true,
                    FileName = "http://blog.vendor.example/dev"
                }
            };
            process.Start();
        }

        /// <summary>
        /// Closes the menu and opens a fixed web page through the shell, as in
        /// btnOpenHelpPage_Click.
        /// </summary>
        private void btnOpenUpdateHistoryPage_Click(object sender, RoutedEventArgs e) {
            if (GuideMenuCloseTimer != null && GuideMenuCloseTimer.IsEnabled) GuideMenuCloseTimer.Stop();
            panelGuideMenu.Visibility = Visibility.Hidden;
            Process process = new Process() {
                StartInfo = new ProcessStartInfo {
                    UseShellExecute = true,
                    FileName = "http://www.vendor.example/notice/update.html"
                }
            };
            process.Start();
        }

        /// <summary>
        /// Flips bIsFolded on the Article bound to the clicked control. The triangle glyph changes
        /// only when the article has children; childless articles keep their current GeometryData.
        /// </summary>
        private void buttonFold_Click(object sender, RoutedEventArgs e) {
            Control c = sender as Control;
            if (c != null) {
                Log4NetUtil.ActionLogWriteToFile("S-012-B-0012");
                Article a = c.DataContext as Article;
                a.bIsFolded = !a.bIsFolded;
                if (!a.ChildCount.Equals(0)) {
                    // Folded uses a right-pointing triangle with points (0,0), (2.5,2) and (0,4).
                    // Expanded uses a small corner triangle.
                    if (a.bIsFolded)
                        a.GeometryData = "M0,0 L2.5,2 L0,4Z";
                    else
                        a.GeometryData = "M2.5,0 L0,2.5 L2.5,2.5Z";
                }
            }
        }

        /// <summary>
        /// Opens the repeat-search panel, disables the button so it cannot be opened twice, and
        /// puts keyboard focus in the keyword box.
        /// </summary>
        private void RepeatSearchButton_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0006");
            RepeatSearchButton.IsEnabled = false;

            // IsMouseEnter is set true by repeatSearchGrid_MouseEnter, and this file resets it
            // only here. Without the reset, a pointer visit from an earlier opening would stop the
            // 1 s timer from closing the panel.
            repeatSearchGrid.IsMouseEnter = false;
            repeatSearchGrid.Visibility = Visibility.Visible;

            Keyboard.Focus(repeatSearchGrid.tb_keyword);

            // The timer is created once and reused, like the guide menu timer, so Tick is never
            // attached twice.
            if (RepeatSearchCloseTimer == null) {
                RepeatSearchCloseTimer = new DispatcherTimer() {
                    Interval = TimeSpan.FromMilliseconds(1000)
                };
                RepeatSearchCloseTimer.Tick += RepeatSearchCloseTimer_Tick;
            }

            if (RepeatSearchCloseTimer.IsEnabled)
                RepeatSearchCloseTimer.Stop();

            RepeatSearchCloseTimer.Start();
        }

        /// <summary>
        /// After 1 s, the panel closes and the button is re-enabled only if the pointer never
        /// entered the panel. Otherwise the panel stays open until repeatSearchGrid_MouseLeave
        /// hides it.
        /// </summary>
        private void RepeatSearchCloseTimer_Tick(object sender, EventArgs e) {
            RepeatSearchCloseTimer.Stop();
            if (!repeatSearchGrid.IsMouseEnter) {
                if (repeatSearchGrid.Visibility == Visibility.Visible) {
                    RepeatSearchButton.IsEnabled = true;
                    repeatSearchGrid.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// When the guide setting is on, the popup is placed just right of the text box and 55
        /// units above it. TranslatePoint is taken relative to this window, not the screen. For a
        /// box at (100, 200) with width 300, the margin becomes (400, 145, 0, 0).
        /// </summary>
        private void tb_advanceSearch_GotFocus(object sender, RoutedEventArgs e) {
            if (setting.bSearchAdvanceGuideShowEnable) {
                var locationFromScreen = tb_advanceSearch.TranslatePoint(new Point(0, 0), this);

                gridSearchAdvanceGuide.Margin = new Thickness(tb_advanceSearch.ActualWidth + locationFromScreen.X, locationFromScreen.Y - 55, 0, 0);
                gridSearchAdvanceGuide.Visibility = Visibility.Visible;
                // The two guide buttons are swapped as a pair: the plain one hides while the _on
                // one shows, and every handler here sets both.
                btnShowSearchAdvanceGuide.Visibility = Visibility.Hidden;
                btnShowSearchAdvanceGuide_on.Visibility = Visibility.Visible;
            }
            else {
                btnShowSearchAdvanceGuide.Visibility = Visibility.Visible;
                btnShowSearchAdvanceGuide_on.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Lost focus leaves the popup open when the pointer is over it, so a click into the guide
        /// does not dismiss it. It also does nothing while the first search tab is selected.
        /// </summary>
        private void tb_advanceSearch_LostFocus(object sender, RoutedEventArgs e) {
            if (gridSearchAdvanceGuide.IsMouseOver == true) return;
            if (TabSearch.SelectedIndex == 0) return;

            if (gridSearchAdvanceGuide.Visibility == Visibility.Visible) {
                gridSearchAdvanceGuide.Visibility = Visibility.Hidden;
            }

            btnShowSearchAdvanceGuide.Visibility = Visibility.Visible;
            btnShowSearchAdvanceGuide_on.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only writes an action-log code; it changes no visible state.
        /// </summary>
        private void tb_advanceSearch_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-005-M-0001");
        }

        /// <summary>
        /// Leaving the popup hides it and swaps the button pair back to the plain button.
        /// </summary>
        private void gridSearchAdvanceGuide_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            if (gridSearchAdvanceGuide.Visibility == Visibility.Visible) {
                gridSearchAdvanceGuide.Visibility = Visibility.Hidden;
            }

            btnShowSearchAdvanceGuide.Visibility = Visibility.Visible;
            btnShowSearchAdvanceGuide_on.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only tab 0 is handled. It hides the popup and shows the _on button; other tabs leave the
        /// guide state unchanged.
        /// </summary>
        private void TabSearch_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (TabSearch.SelectedIndex == 0) {
                btnShowSearchAdvanceGuide.Visibility = Visibility.Hidden;
                btnShowSearchAdvanceGuide_on.Visibility = Visibility.Visible;
                gridSearchAdvanceGuide.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Turning the setting off means later focus on tb_advanceSearch no longer pops the guide,
        /// until btnShowSearchAdvanceGuide_Click turns it back on.
        /// </summary>
        private void btnSearchAdvanceGuideNerver_Click(object sender, RoutedEventArgs e) {
            setting.bSearchAdvanceGuideShowEnable = false;
            gridSearchAdvanceGuide.Visibility = Visibility.Hidden;

            btnShowSearchAdvanceGuide.Visibility = Visibility.Visible;
            btnShowSearchAdvanceGuide_on.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Re-enables the setting and shows the popup immediately, using the same placement as
        /// tb_advanceSearch_GotFocus. The inner braces only limit the scope of locationFromScreen.
        /// </summary>
        private void btnShowSearchAdvanceGuide_Click(object sender, RoutedEventArgs e) {
            setting.bSearchAdvanceGuideShowEnable = true;
            {
                var locationFromScreen = tb_advanceSearch.TranslatePoint(new Point(0, 0), this);

                gridSearchAdvanceGuide.Margin = new Thickness(tb_advanceSearch.ActualWidth + locationFromScreen.X, locationFromScreen.Y - 55, 0, 0);
                gridSearchAdvanceGuide.Visibility = Visibility.Visible;
                btnShowSearchAdvanceGuide.Visibility = Visibility.Hidden;
                btnShowSearchAdvanceGuide_on.Visibility = Visibility.Visible;
            }
        }

        private void toggleHelp_Click(object sender, RoutedEventArgs e) {
            // The cast and IsChecked.Value assume an EXT_ToggleButton with a non-null check state.
            // A null IsChecked throws InvalidOperationException on .Value.
            bool? isChecked = (sender as EXT_ToggleButton).IsChecked;
            if (isChecked.Value) {
                this.gridVisibility = Visibility.Visible;
            }
            else {
                // Collapsed, unlike Hidden, frees the layout space the help grid occupied.
                this.gridVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clearing both fields first means any failure below leaves the connection flag false and
        /// the path empty.
        /// </summary>
        private void CheckNetFolder() {
            SharedNetworkFolderConnection = false;
            SharedNetworkFolderPath = "";

            INI exINI = new INI("ExSetting");
            // The path comes from the "SharedNetworkFolderPath" key in the "Fennevel" section of
            // the ExSetting INI.
            string folderPath = exINI.GetString("Fennevel", "SharedNetworkFolderPath");

            try {
                var folder = new System.IO.DirectoryInfo(folderPath);
                if (folder != null) {
                    // The directory listing is discarded and is called only to prove the folder is
                    // reachable. A missing, invalid or inaccessible path throws, lands in the
                    // catch, and is only traced.
                    folder.GetDirectories();
                    // The path and the flag are set only after the probe succeeds.
                    SharedNetworkFolderPath = folderPath;
                    SharedNetworkFolderConnection = true;
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Checked state draws the button as an active tab: blue fill, white text, height 30,
        /// default margin. It also frames the tree border in the same blue and shows the
        /// logic-operator panel sp_logicOp.
        /// </summary>
        private void combineButton_Click(object sender, RoutedEventArgs e) {
            if (combineButton.IsChecked.Value) {
                combineButton.Background = new SolidColorBrush(Color.FromArgb(255, 52, 140, 199));
                combineButton.Foreground = new SolidColorBrush(Colors.White);
                combineButton.Height = 30;
                combineButton.ClearValue(FrameworkElement.MarginProperty);

                // The border gets a 2-unit top edge and 1-unit sides, and the margin is shifted by
                // -1 left and -2 top.
                bd_searchTreeview.Margin = new Thickness(-1, -2, 0, 1);
                bd_searchTreeview.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 52, 140, 199));
                bd_searchTreeview.BorderThickness = new Thickness(1, 2, 1, 1);

                sp_logicOp.Visibility = Visibility.Visible;
            }
            else {
                // Unchecked state restores a light button at height 25 with an explicit margin.
                combineButton.Background = new SolidColorBrush(Color.FromArgb(255, 249, 249, 249));
                combineButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 115, 182, 255));

                combineButton.Height = 25;
                combineButton.Margin = new Thickness(0, 0, 4, 5);

                // ClearValue returns the border's margin, brush and thickness to their style or
                // markup values instead of fixing new ones.
                bd_searchTreeview.ClearValue(FrameworkElement.MarginProperty);
                bd_searchTreeview.ClearValue(BorderBrushProperty);
                bd_searchTreeview.ClearValue(BorderThicknessProperty);

                sp_logicOp.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs on each change to visible. UpdateLayout makes sure the template's ScrollViewer
        /// exists before FindVisualChild looks for it, and its margin is then zeroed. Hiding the
        /// tree does nothing.
        /// </summary>
        private void treeSearchResultGroups_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (treeSearchResultGroups.IsVisible == false) return;

            treeSearchResultGroups.UpdateLayout();
            ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(treeSearchResultGroups);
            if (sv != null) {
                sv.Margin = new Thickness(0);
            }
        }

        private void btnSearchResultOrder_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0005");
            btnSearchResultOrder.IsEnabled = false;
            // p is the point (7, 7) inside the button, expressed in window coordinates.
            Point p = btnSearchResultOrder.TransformToAncestor(this).Transform(new Point(7, 7));

            RECT mainwindow_pos;
            // GetWindowRect fills mainwindow_pos with the window's outer rectangle, taken from its
            // native handle.
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out mainwindow_pos);

            SearchGroup selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            SearchOrderDialog orderWindow = new SearchOrderDialog(this, selectedSearchGroup, false);

            orderWindow.Owner = this;
            // The dialog opens just below the button. For a window at (100, 50), p = (300, 80) and
            // a button height of 25, Left = 400 and Top = 155.
            orderWindow.Left = mainwindow_pos.Left + p.X;
            orderWindow.Top = mainwindow_pos.Top + p.Y + btnSearchResultOrder.Height;
            orderWindow.ShowDialog();
            // ShowDialog blocks, so the button is re-enabled only after the order dialog closes.
            btnSearchResultOrder.IsEnabled = true;
        }

        /// <summary>
        /// Places the filter dialog from the result-count combo's position plus the filter button's
        /// height. The selected result tab index is passed to the dialog.
        /// </summary>
        private void btnSearchResultFilter_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0004");
            Point p = comboSearchResultCount_ext.TransformToAncestor(this).Transform(new Point(7, 7));

            RECT mainwindow_pos;
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out mainwindow_pos);

            SearchGroup selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            // With no group selected, it returns before disabling the button, so the button stays
            // usable.
            if (selectedSearchGroup == null) return;

            var SearchFilterWindow = new SearchFilterDialogVer2(this, selectedSearchGroup, mediaData, tcSearchResultTab.SelectedIndex);

            SearchFilterWindow.Owner = this;
            SearchFilterWindow.Left = mainwindow_pos.Left + p.X;
            SearchFilterWindow.Top = mainwindow_pos.Top + p.Y + btnSearchResultFilter.Height;

            // The button is disabled only around the modal ShowDialog call.
            btnSearchResultFilter.IsEnabled = false;
            SearchFilterWindow.ShowDialog();
            btnSearchResultFilter.IsEnabled = true;
        }

        /// <summary>
        /// Swaps the plain filter button for btnSearchResultFilterE when state is true, and back
        /// when false. Exactly one of the pair is left visible.
        /// </summary>
        public void FilterSet(bool state) {
            try {
                if (state == true) {
                    btnSearchResultFilter.Visibility = Visibility.Hidden;
                    btnSearchResultFilterE.Visibility = Visibility.Visible;
                }
                else {
                    btnSearchResultFilter.Visibility = Visibility.Visible;
                    btnSearchResultFilterE.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception e) {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Shows the help overlay and disables the button. Either im_help_MouseUp or
        /// gd_tempo_MouseUp collapses the overlay and re-enables the button.
        /// </summary>
        private void btnSearchResultHelp_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0007");
            btnSearchResultHelp.IsEnabled = false;
            this.gridVisibility = Visibility.Visible;
        }

        private void im_help_MouseUp(object sender, MouseButtonEventArgs e) {
            this.gridVisibility = Visibility.Collapsed;
            btnSearchResultHelp.IsEnabled = true;
        }

        private void gd_tempo_MouseUp(object sender, MouseButtonEventArgs e) {
            this.gridVisibility = Visibility.Collapsed;
            btnSearchResultHelp.IsEnabled = true;
        }

        /// <summary>
        /// DragLeave also fires when the drag moves over child elements, so the guide canvas is
        /// cleared only when InMouse finds the pointer outside the list.
        /// </summary>
        private void lvOnPageArticleListView_PreviewDragLeave(object sender, DragEventArgs e) {
            if (!InMouse(lvOnPageArticleListView))
                this.cv_guide.Children.Clear();
        }
        /// <summary>
        /// The hit area is a rectangle from (0,0) sized to target.DesiredSize. Rect.Contains counts
        /// the edges, but a point on the top edge still returns false. With a 200x300 size, (50,
        /// 10) returns true, while (50, 0) and (250, 10) return false.
        /// </summary>
        private bool InMouse(UIElement target) {
            Rect TargetRect;
            if (target != null)
                TargetRect = new Rect(new Point(0, 0), target.DesiredSize);
            else
                TargetRect = VisualTreeHelper.GetDescendantBounds(target);

            Point MousePosition = MouseUtilities.GetMousePosition(target);
            if (TargetRect.Contains(MousePosition))
                return MousePosition.Y.Equals(TargetRect.Top) == false;

            return false;
        }
        /// <summary>
        /// Adds the repeat-search text as a sub-keyword of the selected group, include or exclude
        /// according to rb_include_keyword. It then clears the box and resets the radio to include.
        /// The search reruns only if the group's search has started. Empty text or no selection
        /// does nothing, but whitespace-only text is still added.
        /// </summary>
        private void add_repeat_search_keyword() {
            var selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            if (selectedSearchGroup == null) return;
            if (tb_repeat_search.Text.Equals("")) return;

            selectedSearchGroup.AddSubKeyword(tb_repeat_search.Text, rb_include_keyword.IsChecked.Value);
            tb_repeat_search.Text = "";
            rb_include_keyword.IsChecked = true;
            if (selectedSearchGroup.bStartSearch)
                selectedSearchGroup.SearchThreadStart();
        }
        /// <summary>
        /// Only the Return key submits; all other keys are ignored.
        /// </summary>
        private void tb_repeat_search_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            Key key = e.Key;
            if (key == Key.Return) {
                add_repeat_search_keyword();
                return;
            }
        }
        private void TextSearchButton_Click(object sender, RoutedEventArgs e) {
            add_repeat_search_keyword();
        }
        /// <summary>
        /// Builds the icon path as skin folder, then "button", then btn_delete_keyword.png, joined
        /// with the platform's directory separator.
        /// </summary>
        private void DeleteKeywordButton_Loaded(object sender, RoutedEventArgs e) {
            ImageButton c = sender as ImageButton;
            c.SetImage(0, 0, 15, 15, (li.strSkinPath + System.IO.Path.DirectorySeparatorChar.ToString() + "button" + System.IO.Path.DirectorySeparatorChar.ToString() + "btn_delete_keyword.png"), 1);
        }

        /// <summary>
        /// The keyword to delete is taken from the DataContext of the nearest StackPanel ancestor
        /// of the button, and is removed by its id.
        /// </summary>
        private void DeleteKeywordButton_Click(object sender, RoutedEventArgs e) {
            var selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            if (selectedSearchGroup == null) return;

            var sp = (sender as System.Windows.FrameworkElement).FindAncestor<StackPanel>();
            var searchSubKeyword = sp.DataContext as SearchSubKeyword;

            selectedSearchGroup.DelSubKeyword(searchSubKeyword.id);

            if (selectedSearchGroup.bStartSearch)
                selectedSearchGroup.SearchThreadStart();
        }

        /// <summary>
        /// Clears all sub-keywords of the selected group, then reruns only if that group's search
        /// has started.
        /// </summary>
        private void btn_deselect_all_Click(object sender, RoutedEventArgs e) {
            var selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            if (selectedSearchGroup == null) return;

            selectedSearchGroup.ResetSubKeyword();

            if (selectedSearchGroup.bStartSearch)
                selectedSearchGroup.SearchThreadStart();
        }

        /// <summary>
        /// Discards half-typed text and resets to include whenever the box loses focus, so nothing
        /// carries over to the next entry.
        /// </summary>
        private void tb_repeat_search_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e) {
            this.tb_repeat_search.Text = "";
            this.rb_include_keyword.IsChecked = true;
        }

        private void selectallButton_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0011");
            // Only top-level folders, those with no parentFolder, are collected.
            List<SearchGroupFolder> list = (treeSearchResultGroups.ItemsSource as ObservableCollection<SearchGroupFolder>).Where(x => x.parentFolder == null).ToList();

            // The flag flips on every click regardless of the folders' current states. The first
            // click checks all of them if the field starts false.
            selectallButton_checked = !selectallButton_checked;
            foreach (SearchGroupFolder f in list) {
                f.bIsChecked = selectallButton_checked;
            }
        }

        /// <summary>
        /// Only logs which kind of folder checkbox was clicked. Two fixed folder names share one
        /// code, a third name has its own code, and all others use a third code. A null folder's
        /// exception inside the try is traced.
        /// </summary>
        private void ck_selectAll_Click(object sender, RoutedEventArgs e) {
            System.Windows.Controls.CheckBox chkBox = sender as System.Windows.Controls.CheckBox;
            SearchGroupFolder folder = chkBox.DataContext as SearchGroupFolder;
            try {
                if (folder.strFolderName == "관심 키워드" || folder.strFolderName == "관심 기자") {
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0015");
                }
                else if (folder.strFolderName == "수동 검색") {
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0017");
                }
                else {
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0019");
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }
        }

        private void repeatSearchGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            FrameworkElement FE = repeatSearchGrid.Tag as FrameworkElement;

            // Right-aligns the panel under the element stored in Tag and places it 8 units below
            // that element. With the element at X 500, element width 30 and panel width 300, the
            // left margin is 230, so both right edges meet at 530.
            repeatSearchGrid.Margin = new Thickness(FE.TranslatePoint(new Point(), SearchArticleListGrid).X - (repeatSearchGrid.Width - FE.Width), (FE.Height + 8), 0, 0);
            // Whatever path hides the panel, this re-enables RepeatSearchButton once the panel is
            // no longer visible.
            if (repeatSearchGrid.Visibility != Visibility.Visible && RepeatSearchButton.IsEnabled == false)
                RepeatSearchButton.IsEnabled = true;
        }

        /// <summary>
        /// Leaving the panel closes it at once and re-enables the button.
        /// </summary>
        private void repeatSearchGrid_MouseLeave(object sender, MouseEventArgs e) {
            if (repeatSearchGrid.Visibility == Visibility.Visible) {
                RepeatSearchButton.IsEnabled = true;
                repeatSearchGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Marks that the pointer reached the panel, so RepeatSearchCloseTimer_Tick leaves it open.
        /// </summary>
        private void repeatSearchGrid_MouseEnter(object sender, MouseEventArgs e) {
            repeatSearchGrid.IsMouseEnter = true;
        }

        private void repeatSearchGrid_SearchComplete(object sender, RoutedEventArgs e) {
            // Keeps the current-search combo in step with the group the panel just searched.
            cb_current_search_item.SelectedIndex = repeatSearchGrid.SearchGroup.Index;
        }

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            var selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            if (selectedSearchGroup == null) return;

            System.Windows.Controls.TextBlock tb = sender as System.Windows.Controls.TextBlock;
            var SearchSubKeyword = tb.DataContext as SearchSubKeyword;

            // Hands the clicked keyword to the group to change its state. Unlike add and delete,
            // this handler does not rerun the search.
            selectedSearchGroup.ChangeStateSearchSubKeyword(SearchSubKeyword);
        }
        #region combox 관련.
        private void cb_item_Loaded(object sender, RoutedEventArgs e) {
            ComboBoxEdit cbe = sender as ComboBoxEdit;

            SearchGroup selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            if (selectedSearchGroup == null) return;

            // index is this combo's position among the template items, found through its
            // ContentPresenter container. The same position picks the filter kind in
            // cb_item_SelectedIndexChanged.
            var index = cbe.FindAncestor<System.Windows.Controls.ItemsControl>().ItemContainerGenerator.IndexFromContainer(cbe.FindAncestor<ContentPresenter>());
            // Combos with no bound data are hidden.
            if (cbe.DataContext == null)
                cbe.Visibility = Visibility.Hidden;

            // Position 2 is the category filter. It is made non-editable with no incremental
            // filtering, so only list entries can be chosen. This step is skipped when no group is
            // selected because of the early return.
            if (index == 2) {
                cbe.IncrementalFiltering = false;
                cbe.IsTextEditable = false;
            }
        }
        #endregion
        /// <summary>
        /// async void lets handlers start SearchThreadStart without waiting. An exception from the
        /// awaited task is rethrown on the dispatcher, not returned to the caller.
        /// </summary>
        private async void RerunSearch(SearchGroup sg) {
            await sg.SearchThreadStart();
        }
        private void cb_item_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            ComboBoxEdit cbe = sender as ComboBoxEdit;
            SearchGroup selectedSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
            if (selectedSearchGroup == null) return;

            var index = cbe.FindAncestor<System.Windows.Controls.ItemsControl>().ItemContainerGenerator.IndexFromContainer(cbe.FindAncestor<ContentPresenter>());

            // Positions 0 to 3 map to paper media, online media, category and maximum character
            // count filters.
            switch (index) {
            case 0:
                // Entry 0 means no filter, so it sets an empty filter. Any later entry passes its
                // Key as a string.
                if (cbe.SelectedIndex > 0)
                    selectedSearchGroup.SetFilter_papermedia(((KeyValuePair<object, string>)cbe.SelectedItem).Key.ToString());
                else
                    selectedSearchGroup.SetFilter_papermedia("");
                break;

            case 1:
                if (cbe.SelectedIndex > 0)
                    selectedSearchGroup.SetFilter_onlinemedia(((KeyValuePair<object, string>)cbe.SelectedItem).Key.ToString());
                else
                    selectedSearchGroup.SetFilter_onlinemedia("");
                break;

            case 2:
                // Old secondary categories are cleared first so choices do not pile up. A chosen
                // category adds its own name plus every subcategory of the first ListCategory
                // entry that CategoryNameMatch.Matches accepts.
                selectedSearchGroup.ClearCategorySec();
                if (cbe.SelectedIndex > 0) {
                    CategoryNameMatch categoryMatch = new CategoryNameMatch();
                    categoryMatch.strCategoryName = ((KeyValuePair<object, string>)cbe.SelectedItem).Value;
                    selectedSearchGroup.AddCategorySec(categoryMatch.strCategoryName);
                    var maincat = selectedSearchGroup.ListCategory.Where(categoryMatch.Matches).FirstOrDefault();
                    foreach (var cat in maincat.ListSubCategory) {
                        selectedSearchGroup.AddCategorySec(cat.CategoryName);
                    }
                }
                break;

            case 3:
                // The Key is unboxed straight to int with no entry-0 check, so every entry,
                // including the first, sets a limit. A Key that is not a boxed int throws
                // InvalidCastException.
                selectedSearchGroup.SetFilter_maxCharNum((int)((KeyValuePair<object, string>)cbe.SelectedItem).Key);
                break;
            }

            // The search reruns after every filter change. RerunSearch is async void, so the
            // handler does not wait for it to finish.
            RerunSearch(selectedSearchGroup);
        }

        /// <summary>
        /// Clearing dic_delete_ar restores the articles the user deleted. HasDeletedItems is raised
        /// so bound controls update, and the search reruns without checking bStartSearch.
        /// </summary>
        private void btn_cancel_delete_Click(object sender, RoutedEventArgs e) {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0016");
            if ((sender as Button).DataContext is SearchGroupType groupType) {
                if (groupType != null) {
                    groupType.SearchGroup.dic_delete_ar.Clear();
                    groupType.SearchGroup.OnPropertyChanged("HasDeletedItems");

                    groupType.SearchGroup.SearchThreadStart();
                }
            }
        }

        /// <summary>
        /// 검색 게시물 건수 변경 이벤트
        /// </summary>
        private void comboSearchResultCount_ext_DropDownClosed(object sender, EventArgs e) {
            // Saves the chosen index into settings whenever the list closes, even if it is
            // unchanged. -1 is saved when nothing is selected.
            ComboBox cb = sender as ComboBox;

            if (cb != null) {
                setting.SearchResultCountIndex = cb.SelectedIndex;
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is the same.
        /// </summary>
        public int treeSearchResultGroups_Index {
            get { return _treeSearchResultGroups_Index; }
            set {
                _treeSearchResultGroups_Index = value;
                this.OnPropertyChanged("treeSearchResultGroups_Index");
            }
        }

        /// <summary>
        /// Selects in the tree the group whose Index equals the combo's choice and deselects all
        /// others, across every folder. It then tries to bring the matched item into view. The
        /// action is logged only when searchData exists.
        /// </summary>
        private void cb_current_search_item_DropDownClosed(object sender, EventArgs e) {
            treeSearchResultGroups_Index = cb_current_search_item.SelectedIndex;

            if (searchData != null) {
                SearchGroup sg_target = null;

                foreach (var searchGroupFolder in searchData.colSearchGroupFolder) {
                    // If several groups share the index, all of them are selected, but sg_target
                    // keeps the last one visited.
                    NavigateSearchGroupFolder(searchGroupFolder, x => {
                        if (x.Index.Equals(treeSearchResultGroups_Index) == false) {
                            x.IsSelected = false;
                        }
                        else {
                            x.IsSelected = true;
                            sg_target = x;
                        }
                    });
                }
                // 선택한 항목으로 스크롤.
                var treeViewItem = treeSearchResultGroups.ItemContainerGenerator.ContainerFromIndex(treeSearchResultGroups.Items.CurrentPosition) as TreeViewItem;
                // The container is null when the tree has not generated it, and in that case
                // scrolling is skipped.
                if (treeViewItem != null && sg_target != null) {
                    var vtvi = GetVirtualTreeViewItem(treeViewItem, sg_target);
                }

                Log4NetUtil.ActionLogWriteToFile("S-007-M-0001");
            }
        }

        /// <summary>
        /// When the combo loses its selection (-1), the index is refilled from the tree's selected
        /// group so the property does not go stale. Any other index leaves it unchanged.
        /// </summary>
        private void cb_current_search_item_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (cb_current_search_item.SelectedIndex.Equals(-1)) {
                if (treeSearchResultGroups.SelectedItem != null) {
                    var tempSearchGroup = treeSearchResultGroups.SelectedItem as SearchGroup;
                    if (tempSearchGroup != null)
                        treeSearchResultGroups_Index = tempSearchGroup.Index;
                }
            }
        }
    }
}
