/*
 * Runs the scrap-group sidebar of the main window. It opens and collapses the scrap-list column
 * (column 2 of MainLayerGrid) with a width animation. It stores an open flag and a width for each
 * view mode in the application settings, and keeps the open and close buttons in step. It also
 * syncs the group tab and list box with scrapData, moves dragged articles into a group panel, and
 * adds or deletes groups. With cloud sync on, new groups are registered through
 * SyncToServerGroupAdd and the list box supports dragging; otherwise group names go to an INI
 * file. The mouse-down handler records _dragStartPoint, which the mouse-move handler then measures
 * against.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using TelriTix.Properties;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리입니다.
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        //--------------------- Scrap List Organized by ScrapGroup ---------------------//
        private void scrapbooksButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the scrap-group column for the current view mode. A column narrower than
            // ScrapGroupColumnMinWidth + 10 counts as closed and opens to that mode's saved width.
            // Any wider column collapses to ScrapGroupColumnMinWidth. The four handled modes
            // repeat one pattern, each with its own settings. Any other mode changes nothing.
            GridLengthAnimation scrapGroupWidthAnimation = new GridLengthAnimation();
            scrapGroupWidthAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.2));

            // The column is looked up by index 2, so this depends on the grid's column order.
            ColumnDefinition ScrapGroupColumn = MainLayerGrid.ColumnDefinitions[2];

            double fromWidthValue = ScrapGroupColumn.Width.Value;
            double toWidthValue = 0;

            switch (nMode)
            {
                case ViewMode.PaperViewMode:
                    // Example with a minimum of 40: a current width of 45 is below 50 and counts
                    // as closed, so the column opens; a width of 50 or more collapses.
                    if (fromWidthValue < ScrapGroupColumnMinWidth + 10)
                    {
                        // A saved width below minimum + 30 is raised and written back. With a
                        // minimum of 40, a stored 55 becomes 70. That is above the closed
                        // threshold of 50, so the next click treats the column as open.
                        if (Settings.Default.ScrapListWidthInPaperView < ScrapGroupColumnMinWidth + 30)
                        {
                            Settings.Default.ScrapListWidthInPaperView = ScrapGroupColumnMinWidth + 30;
                        }
                        toWidthValue = Settings.Default.ScrapListWidthInPaperView;
                        // The open flag is stored per view mode, separately from the width.
                        Settings.Default.ScrapListModeInPaperView = true;
                        // The plain and E button pairs are switched together, so each pair shows
                        // exactly one of open or close.
                        scrapbooksButton.Visibility = Visibility.Hidden;
                        scrapbooksCloseButton.Visibility = Visibility.Visible;
                        scrapbooksButtonE.Visibility = Visibility.Hidden;
                        scrapbooksCloseButtonE.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        toWidthValue = ScrapGroupColumnMinWidth;
                        Settings.Default.ScrapListModeInPaperView = false;

                        scrapbooksButton.Visibility = Visibility.Visible;
                        scrapbooksCloseButton.Visibility = Visibility.Hidden;
                        scrapbooksButtonE.Visibility = Visibility.Visible;
                        scrapbooksCloseButtonE.Visibility = Visibility.Hidden;
                    }

                    // Saves the open flag and any corrected width before the animation starts.
                    Settings.Default.Save();

                    // The animation starts from the column's current width, so the transition
                    // begins where the column stands.
                    scrapGroupWidthAnimation.From = new GridLength(fromWidthValue);
                    scrapGroupWidthAnimation.To = new GridLength(toWidthValue);
                    ScrapGroupColumn.BeginAnimation(ColumnDefinition.WidthProperty, scrapGroupWidthAnimation);
                    break;
                // Search mode follows the paper-view pattern with its own settings. Neither mode
                // writes an action log, unlike scrap-edit and press-release.
                case ViewMode.SearchMode:
                    if (fromWidthValue < ScrapGroupColumnMinWidth + 10)
                    {
                        if (Settings.Default.ScrapListWidthInSearch < ScrapGroupColumnMinWidth + 30)
                        {
                            Settings.Default.ScrapListWidthInSearch = ScrapGroupColumnMinWidth + 30;
                        }
                        toWidthValue = Settings.Default.ScrapListWidthInSearch;
                        Settings.Default.ScrapListModeInSearch = true;

                        scrapbooksButton.Visibility = Visibility.Hidden;
                        scrapbooksCloseButton.Visibility = Visibility.Visible;
                        scrapbooksButtonE.Visibility = Visibility.Hidden;
                        scrapbooksCloseButtonE.Visibility = Visibility.Visible;

                    }
                    else
                    {
                        toWidthValue = ScrapGroupColumnMinWidth;
                        Settings.Default.ScrapListModeInSearch = false;

                        scrapbooksButton.Visibility = Visibility.Visible;
                        scrapbooksCloseButton.Visibility = Visibility.Hidden;
                        scrapbooksButtonE.Visibility = Visibility.Visible;
                        scrapbooksCloseButtonE.Visibility = Visibility.Hidden;
                    }

                    Settings.Default.Save();

                    scrapGroupWidthAnimation.From = new GridLength(fromWidthValue);
                    scrapGroupWidthAnimation.To = new GridLength(toWidthValue);
                    ScrapGroupColumn.BeginAnimation(ColumnDefinition.WidthProperty, scrapGroupWidthAnimation);
                    break;

                case ViewMode.ScrapEditMode:
                    if (fromWidthValue < ScrapGroupColumnMinWidth + 10)
                    {
                        if (Settings.Default.ScrapListWidthInScrapEdit < ScrapGroupColumnMinWidth + 30)
                        {
                            Settings.Default.ScrapListWidthInScrapEdit = ScrapGroupColumnMinWidth + 30;
                        }
                        toWidthValue = Settings.Default.ScrapListWidthInScrapEdit;
                        Settings.Default.ScrapListModeInScrapEdit = true;

                        // Writes an action-log code for opening. Closing writes a different code
                        // below.
                        Log4NetUtil.ActionLogWriteToFile("E-040-B-0001");

                        scrapbooksButton.Visibility = Visibility.Hidden;
                        scrapbooksCloseButton.Visibility = Visibility.Visible;
                        scrapbooksButtonE.Visibility = Visibility.Hidden;
                        scrapbooksCloseButtonE.Visibility = Visibility.Visible;


                    }
                    else
                    {
                        toWidthValue = ScrapGroupColumnMinWidth;
                        Settings.Default.ScrapListModeInScrapEdit = false;

                        Log4NetUtil.ActionLogWriteToFile("E-040-B-0031");

                        scrapbooksButton.Visibility = Visibility.Visible;
                        scrapbooksCloseButton.Visibility = Visibility.Hidden;
                        scrapbooksButtonE.Visibility = Visibility.Visible;
                        scrapbooksCloseButtonE.Visibility = Visibility.Hidden;
                    }

                    Settings.Default.Save();

                    scrapGroupWidthAnimation.From = new GridLength(fromWidthValue);
                    scrapGroupWidthAnimation.To = new GridLength(toWidthValue);
                    ScrapGroupColumn.BeginAnimation(ColumnDefinition.WidthProperty, scrapGroupWidthAnimation);
                    break;
                // Press-release mode logs the same two codes as scrap-edit mode.
                case ViewMode.PressReleaseMode:
                    if (fromWidthValue < ScrapGroupColumnMinWidth + 10)
                    {
                        if (Settings.Default.ScrapListWidthInPressRelease < ScrapGroupColumnMinWidth + 30)
                        {
                            Settings.Default.ScrapListWidthInPressRelease = ScrapGroupColumnMinWidth + 30;
                        }
                        toWidthValue = Settings.Default.ScrapListWidthInPressRelease;
                        Settings.Default.ScrapListModeInPressRelease = true;

                        Log4NetUtil.ActionLogWriteToFile("E-040-B-0001");

                        scrapbooksButton.Visibility = Visibility.Hidden;
                        scrapbooksCloseButton.Visibility = Visibility.Visible;
                        scrapbooksButtonE.Visibility = Visibility.Hidden;
                        scrapbooksCloseButtonE.Visibility = Visibility.Visible;


                    }
                    else
                    {
                        toWidthValue = ScrapGroupColumnMinWidth;
                        Settings.Default.ScrapListModeInPressRelease = false;
                        Log4NetUtil.ActionLogWriteToFile("E-040-B-0031");
                        scrapbooksButton.Visibility = Visibility.Visible;
                        scrapbooksCloseButton.Visibility = Visibility.Hidden;
                        scrapbooksButtonE.Visibility = Visibility.Visible;
                        scrapbooksCloseButtonE.Visibility = Visibility.Hidden;
                    }

                    Settings.Default.Save();

                    scrapGroupWidthAnimation.From = new GridLength(fromWidthValue);
                    scrapGroupWidthAnimation.To = new GridLength(toWidthValue);
                    ScrapGroupColumn.BeginAnimation(ColumnDefinition.WidthProperty, scrapGroupWidthAnimation);
                    break;
                // Any other view mode leaves the column, buttons and settings as they are.
                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only while ScrapListSplitter is being dragged, so size changes from the toggle
        /// animation or window resizing are ignored. It clamps the column to its minimum, switches
        /// the buttons, and stores the width for the current mode once it is wide enough.
        /// </summary>
        private void LeftScrapGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ScrapListSplitter.IsDragging == false)
                return;

            ColumnDefinition ScrapGroupColumn = MainLayerGrid.ColumnDefinitions[2];

            // At or below the minimum, the column snaps back to exactly the minimum and the list
            // is marked closed for the current mode. The width check below then returns before
            // Save, so this flag change stays in memory until a later Save.
            if (ScrapGroupColumn.Width.Value <= ScrapGroupColumnMinWidth)
            {
                ScrapGroupColumn.Width = new GridLength(ScrapGroupColumnMinWidth);
                scrapbooksButton.Visibility = Visibility.Visible;
                scrapbooksCloseButton.Visibility = Visibility.Hidden;
                scrapbooksButtonE.Visibility = Visibility.Visible;
                scrapbooksCloseButtonE.Visibility = Visibility.Hidden;

                switch (nMode)
                {
                    case ViewMode.PaperViewMode:
                        Settings.Default.ScrapListModeInPaperView = false;
                        break;
                    case ViewMode.SearchMode:
                        Settings.Default.ScrapListModeInSearch = false;
                        break;

                    case ViewMode.ScrapEditMode:
                        Settings.Default.ScrapListModeInScrapEdit = false;
                        break;
                    case ViewMode.PressReleaseMode:
                        Settings.Default.ScrapListModeInPressRelease = false;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                // Any width above the minimum shows the close buttons. The open flag is not
                // changed here.
                scrapbooksButton.Visibility = Visibility.Hidden;
                scrapbooksCloseButton.Visibility = Visibility.Visible;
                scrapbooksButtonE.Visibility = Visibility.Hidden;
                scrapbooksCloseButtonE.Visibility = Visibility.Visible;
            }

            // Widths under minimum + 110 are not stored. With a minimum of 40, dragging to 120
            // keeps the earlier saved width, while 150 is stored.
            if (ScrapGroupColumn.Width.Value < ScrapGroupColumnMinWidth + 110)
                return;

            switch (nMode)
            {
                case ViewMode.PaperViewMode:
                    Settings.Default.ScrapListWidthInPaperView = ScrapGroupColumn.Width.Value;
                    break;
                case ViewMode.SearchMode:
                    Settings.Default.ScrapListWidthInSearch = ScrapGroupColumn.Width.Value;
                    break;
                case ViewMode.ScrapEditMode:
                    Settings.Default.ScrapListWidthInScrapEdit = ScrapGroupColumn.Width.Value;
                    break;
                case ViewMode.PressReleaseMode:
                    Settings.Default.ScrapListWidthInPressRelease = ScrapGroupColumn.Width.Value;
                    break;

                default:
                    break;
            }



            // Reached only for widths of at least minimum + 110, so only a usable width is written
            // to disk.
            Settings.Default.Save();
        }

        /// <summary>
        /// Shows ScrapBookUpDownWindow modally, owned by this window. An exception from creating or
        /// showing it goes to trace output and is swallowed, so callers get no failure signal.
        /// </summary>
        public void OpenScrapBookWindow()
        {
            try
            {
                ScrapBookUpDownWindow dlg = new ScrapBookUpDownWindow(this);
                dlg.Owner = this;
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

        }



        //--------------------- Scrap Group ---------------------//
        private void ScrapGroupTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps scrapData's current group in line with the selected tab. With no selection, it
            // selects the first group if one exists. It returns when the collection is empty, so
            // the indexing below never runs on an empty list.
            TabControl tc = sender as TabControl;

            if (tc == null)
                return;
            if (tc.SelectedIndex == -1)
            {
                if (scrapData.colScrapGroup.Count > 0)
                {
                    // Setting SelectedIndex raises SelectionChanged again inside this call. The
                    // outer call then continues with index 0.
                    tc.SelectedIndex = 0;
                    // The tree view scrolls only when the mouse is over the tab, so selection
                    // changes made by code do not move the tree.
                    if (this.ScrapListTreeViewGrid != null && ScrapGroupTab.IsMouseOver)
                    {
                        this.ScrapListTreeViewGrid.ScrollToGroup(scrapData.colScrapGroup[0]);
                    }
                }
                else
                    return;
            }

            // Indexes the group collection by tab index, which relies on the tabs matching
            // colScrapGroup one to one and in order.
            ScrapGroup sg = scrapData.colScrapGroup[((TabControl)sender).SelectedIndex];

            // The tree scrolls only when SetCurrentScrapGroup returns true and the pointer is over
            // the tab.
            if (scrapData.SetCurrentScrapGroup(sg) == true && this.ScrapListTreeViewGrid != null)
            {
                if (ScrapGroupTab.IsMouseOver)
                {
                    this.ScrapListTreeViewGrid.ScrollToGroup(sg);
                }
            }
        }

        /// <summary>
        /// Only drags that carry a SortedDictionary&lt;int, Article&gt; highlight the panel. Any
        /// other data gets DragDropEffects.None, so the cursor shows that no drop is possible.
        /// </summary>
        private void DockPanel_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
            {
                if (sender is DockPanel)
                {
                    (sender as DockPanel).Background = new SolidColorBrush(Colors.LightBlue);
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Clears the highlight only for article drags, matching DragEnter.
        /// </summary>
        private void DockPanel_DragLeave(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
            {
                if (sender is DockPanel)
                {
                    (sender as DockPanel).Background = null;
                }
            }
        }

        /// <summary>
        /// Repeats the DragEnter check on every move, so other data keeps Effects at None while
        /// over the panel.
        /// </summary>
        private void DockPanel_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
            {
                if (sender is DockPanel)
                {
                    (sender as DockPanel).Background = new SolidColorBrush(Colors.LightBlue);

                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves dropped articles into the group bound to the panel's DataContext. It first builds
        /// an order string and sends it to ScrapListTreeViewGrid.ScrapGroupArticleOrderChange. It
        /// then moves each article between the group collections, raises the pending sync count,
        /// and refreshes every count display.
        /// </summary>
        private void DockPanel_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
            {
                if (sender is DockPanel)
                {
                    (sender as DockPanel).Background = null;

                    // If the panel's DataContext is not a ScrapGroup, the drop ends here and
                    // Effects is not set.
                    ScrapGroup sg = (sender as DockPanel).DataContext as ScrapGroup;

                    if (sg == null)
                        return;


                    SortedDictionary<int, Article> colDroppedArticles = e.Data.GetData(typeof(SortedDictionary<int, Article>)) as SortedDictionary<int, Article>;
                    if (colDroppedArticles == null || sg == null)
                    {
                        CustomMessageBox.Show("올바르지 않은 포멧입니다.", Default.MESSAGEBOX_HEADER, true);
                        return;
                    }
                    string strOrder = "";
                    // Dropped articles are numbered after the existing ones: in a group of 3
                    // articles they get orders 4, 5 and so on.
                    int nOrder = sg.colScrapArticle.Count + 1;
                    foreach (Article a in colDroppedArticles.Values)
                    {
                        if (a != null)
                        {
                            // Each entry is serial@old folder seq@new folder seq@order followed by
                            // '/'. Example: serial A1 moving from folder 7 to folder 9 as the
                            // fourth item gives A1@7@9@4/. The old folder comes from
                            // Parent_ScrapGroup, which must be read here, before the move loop
                            // changes it.
                            strOrder += a.strSerial + '@' + a.Parent_ScrapGroup.FolderServerSeq + '@' + sg.FolderServerSeq + '@' + nOrder.ToString() + '/';
                            nOrder++;
                            // Clears the scrap-list selection flag on each dropped article.
                            a.bIsScrapListSelected = false;
                        }
                    }

                    this.ScrapListTreeViewGrid.ScrapGroupArticleOrderChange(strOrder);

                    // Takes each article out of its old group's collection and adds it to the
                    // target. It also updates the parent reference and the stored group name.
                    foreach (Article at in colDroppedArticles.Values)
                    {
                        at.Parent_ScrapGroup.colScrapArticle.Remove(at);
                        at.Parent_ScrapGroup = sg;
                        at.strGroupName = sg.strName;
                        sg.colScrapArticle.Add(at);
                    }

                    // With cloud sync on and the target group not yet fully synced, the group's
                    // pending server count grows by the number of dropped articles.
                    if (setting.ScrapListCloudSyncEnable)
                    {
                        if (sg.IsSyncToServerFinish == false)
                        {
                            sg.nArticleServerSyncCount += colDroppedArticles.Values.Count;
                        }
                    }


                    // Both source and target counts change, so every group is told to refresh
                    // strArticleCount and the window refreshes the overall total.
                    foreach (ScrapGroup group in scrapData.colScrapGroup)
                    {
                        group.OnPropertyChanged("strArticleCount");
                    }

                    OnPropertyChanged("strAllScrapGroupCount");

                }
                // Move and Handled are set for any article drag, including one where the sender is
                // not a DockPanel.
                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Switches to the wide group list with a minimum width of 250. The scrap list column is
        /// widened to 300 only when it is between 40 and 300. A column at 40 or less stays
        /// collapsed; for example, 200 becomes 300.
        /// </summary>
        private void buttonScrapGroupExpand_Click(object sender, RoutedEventArgs e)
        {
            IsScrapGruopListExpandMode = true;

            ScrapGroupColumnMinWidth = 250;
            if (ScrapListGridColumn.Width.Value < 300)
            {
                if (ScrapListGridColumn.Width.Value > 40)
                    ScrapListGridColumn.Width = new GridLength(300);
            }

            ScrapGroupPanelColumn.Width = new GridLength(ScrapGroupColumnMinWidth);

            LeftScrapGroupGridH.Visibility = Visibility.Visible;
            LeftScrapGroupGrid.Visibility = Visibility.Hidden;

            // The selection handler is detached while the list box is set to CurScrapGroup, so
            // this selection made by code does not scroll the tree view.
            lbScrapGroup.SelectionChanged -= lbScrapGroup_SelectionChanged;
            lbScrapGroup.SelectedItem = scrapData.CurScrapGroup;
            lbScrapGroup.SelectionChanged += lbScrapGroup_SelectionChanged;

            // Raising the column's MinWidth stops the splitter from dragging it below the new
            // minimum.
            MainLayerGrid.ColumnDefinitions[2].MinWidth = ScrapGroupColumnMinWidth;


        }

        /// <summary>
        /// Returns to the narrow group list with a minimum width of 40. A column narrower than 210
        /// collapses to 40, and a wider one keeps its width. For example, 180 becomes 40 and 250
        /// stays.
        /// </summary>
        private void buttonScrapGroupFold_Click(object sender, RoutedEventArgs e)
        {
            IsScrapGruopListExpandMode = false;

            ScrapGroupColumnMinWidth = 40;
            if (ScrapListGridColumn.Width.Value < 210)
            {
                ScrapListGridColumn.Width = new GridLength(40);
            }

            ScrapGroupPanelColumn.Width = new GridLength(ScrapGroupColumnMinWidth);
            LeftScrapGroupGrid.Visibility = Visibility.Visible;
            LeftScrapGroupGridH.Visibility = Visibility.Hidden;

            MainLayerGrid.ColumnDefinitions[2].MinWidth = ScrapGroupColumnMinWidth;
        }

        /// <summary>
        /// Opens ManageScrapGroupWindow modally near the mouse pointer. After it closes, a
        /// cloud-sync setup refreshes the article list in the background.
        /// </summary>
        private void buttonScrapGroupAdd_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point clickPoint = buttonScrapGroupAdd.TransformToAncestor(this).Transform(new Point(0.0, 0.0));

            clickPoint.X += buttonScrapGroupAdd.ActualWidth + buttonScrapGroupAdd.Margin.Left;
            clickPoint.Y += buttonScrapGroupAdd.Margin.Top;


            ManageScrapGroupWindow dlg = new ManageScrapGroupWindow(this, false);//밖에서 추가하는 창
            dlg.Topmost = true;
            dlg.Owner = this;

            // Control.MousePosition is in device pixels, and TransformFromDevice converts it to
            // WPF units. At 150% scaling, a pointer at (600, 300) becomes (400, 200), which places
            // the dialog at (150, 150).
            var sp = System.Windows.Forms.Control.MousePosition;
            System.Windows.Media.Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            Point scaleSp = m.Transform(new Point(sp.X, sp.Y));
            dlg.Left = scaleSp.X - 250;
            dlg.Top = scaleSp.Y - 50;

            dlg.ShowDialog();

            if (setting.ScrapListCloudSyncEnable)
            {
                this.ScrapListTreeViewGrid.RefreshArticleListThreadInBackground();
            }
        }

        /// <summary>
        /// Opens the same dialog with the same arguments and the same pointer-based placement as
        /// the add button, followed by the same background refresh.
        /// </summary>
        private void buttonScrapGroupSet_Click(object sender, RoutedEventArgs e)
        {
            Point p = new Point(0, 0);
            p = buttonScrapGroupSet.TransformToAncestor(this).Transform(p);
            p.X += buttonScrapGroupSet.ActualWidth + buttonScrapGroupSet.Margin.Left;
            p.Y += buttonScrapGroupSet.Margin.Top;


            ManageScrapGroupWindow dlg = new ManageScrapGroupWindow(this, false);//밖에서 추가하는 창
            dlg.Topmost = true;
            dlg.Owner = this;

            var sp = System.Windows.Forms.Control.MousePosition;
            System.Windows.Media.Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            Point scaleSp = m.Transform(new Point(sp.X, sp.Y));
            dlg.Left = scaleSp.X - 250;
            dlg.Top = scaleSp.Y - 50;

            dlg.ShowDialog();

            if (setting.ScrapListCloudSyncEnable)
            {
                this.ScrapListTreeViewGrid.RefreshArticleListThreadInBackground();
            }
        }

        /// <summary>
        /// Logs the action, then scrolls the group tab list up three lines per click.
        /// </summary>
        private void buttonScrapGroupTabScrolUp_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-040-B-0007");

            svScrapGroupTabScroll.LineUp();
            svScrapGroupTabScroll.LineUp();
            svScrapGroupTabScroll.LineUp();
        }

        /// <summary>
        /// Logs the action, then scrolls the group tab list down three lines per click.
        /// </summary>
        private void buttonScrapGroupTabScrolDown_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-040-B-0008");
            svScrapGroupTabScroll.LineDown();
            svScrapGroupTabScroll.LineDown();
            svScrapGroupTabScroll.LineDown();
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Reads svScrapGroupTabScroll directly instead of the sender, so this handler only
            // makes sense on that viewer. Up is enabled whenever the offset is above zero. Down is
            // disabled when there is nothing to scroll or the offset equals ScrollableHeight.
            var viewer = svScrapGroupTabScroll;

            // 스크롤의 위치
            double dOffsetY = viewer.VerticalOffset;

            // 스크롤의 끝지점
            double dScrollableY = viewer.ScrollableHeight;


            // 스크롤 바 UP 버튼에 대한 활성/비활성화
            if (dOffsetY == 0)
            {
                //The user is at the top of the scroll view. 
                // 비활성화
                buttonScrapGroupTabScrollUp.IsEnabled = false;
            }
            else
            {
                // 활성화
                buttonScrapGroupTabScrollUp.IsEnabled = true;
            }

            // 스크롤 바 DOWN 버튼에 대한 활성/비활성화
            if (dScrollableY == 0 || dOffsetY == dScrollableY)
            {
                //The user is at the bottom of the scroll view.
                // 비활성화
                buttonScrapGroupTabScrollDown.IsEnabled = false;
            }
            else
            {
                // 활성화
                buttonScrapGroupTabScrollDown.IsEnabled = true;
            }
        }

        /// <summary>
        /// Sets up the list box once, guarded by IsScrapGroupListInit, because Loaded can fire more
        /// than once. With cloud sync on, it wires the drag handlers and drop support, then binds
        /// the items and the selection to scrapData. Otherwise it hides the list.
        /// </summary>
        private void lbScrapGroup_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsScrapGroupListInit == false)
            {
                if (setting.ScrapListCloudSyncEnable)
                {
                    lbScrapGroup.PreviewMouseMove += new MouseEventHandler(lbScrapGroup_PreviewMouseMove);

                    // This style is built in code and assigned as ItemContainerStyle. It makes
                    // every generated ListBoxItem accept drops and carry the mouse-down, drop and
                    // drag-enter/leave handlers.
                    Style itemContainerStyle = new Style(typeof(ListBoxItem));

                    itemContainerStyle.Setters.Add(new Setter(ListBoxItem.AllowDropProperty, true));
                    // 마우스 왼쪽 버튼 다운
                    itemContainerStyle.Setters.Add(new EventSetter(ListBoxItem.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(s_PreviewMouseLeftButtonDown)));
                    // 마우스 드롭
                    itemContainerStyle.Setters.Add(new EventSetter(ListBoxItem.DropEvent, new DragEventHandler(lbScrapGroup_Drop)));
                    // 마우스 드래그 들어옴
                    itemContainerStyle.Setters.Add(new EventSetter(ListBoxItem.DragEnterEvent, new DragEventHandler(lbiScrapGroup_DragEnter)));
                    // 마우스 드래그 나감
                    itemContainerStyle.Setters.Add(new EventSetter(ListBoxItem.DragLeaveEvent, new DragEventHandler(lbiScrapGroup_DragLeave)));

                    lbScrapGroup.ItemContainerStyle = itemContainerStyle;

                    lbScrapGroup.ItemsSource = scrapData.colScrapGroup;
                    lbScrapGroup.Visibility = Visibility.Visible;

                    // The two-way binding sets scrapData.CurScrapGroup when the user selects an
                    // item. A change to CurScrapGroup in code moves the selection and fires
                    // SelectionChanged.
                    Binding myBinding = new Binding("CurScrapGroup");
                    myBinding.Source = scrapData;
                    myBinding.Mode = BindingMode.TwoWay;
                    lbScrapGroup.SetBinding(ListBox.SelectedItemProperty, myBinding);
                }
                else
                {
                    lbScrapGroup.ItemsSource = null;
                    lbScrapGroup.Visibility = Visibility.Hidden;
                }
            }

            // The flag is set in both branches, so a later Loaded never repeats setup, even if the
            // sync setting has changed.
            IsScrapGroupListInit = true;
        }

        /// <summary>
        /// Scrolls the tree view to the selected group only when the tree is not already on it.
        /// This avoids a second scroll when the selection came from the tree.
        /// </summary>
        private void lbScrapGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbScrapGroup.SelectedItem != null)
            {
                ScrapGroup sg = lbScrapGroup.SelectedItem as ScrapGroup;

                if (sg != null && this.ScrapListTreeViewGrid != null)
                {
                    if (this.ScrapListTreeViewGrid.CurScrapGroup != sg)
                    {
                        this.ScrapListTreeViewGrid.ScrollToGroup(sg);
                    }
                }
            }
        }

        /// <summary>
        /// Works only without cloud sync. Writes every group name, each followed by '|', into the
        /// GroupList key of the Scrap section in the INI for ui.strID. Groups News and Sports give
        /// News|Sports|. Errors go to trace output.
        /// </summary>
        private void RefreshScrapGroupListToINI()
        {
            if (setting.ScrapListCloudSyncEnable)
                return;
            //// ini에 새로 추가된 스크랩 그룹명 저장
            try
            {
                INI ini = new INI("Setting", ui.strID);

                string strScrapGroups = "";
                foreach (ScrapGroup grp in scrapData.colScrapGroup)
                {
                    strScrapGroups += grp.strName + "|";
                }

                ini.SetString("Scrap", "GroupList", strScrapGroups);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handles the Delete key on the group list. It refuses when only one group remains and
        /// asks for confirmation when the selected group holds articles. It then calls
        /// RemoveScrapGroup, removes the group from the collection and rewrites the INI list. Any
        /// exception is swallowed without a message.
        /// </summary>
        private void lbScrapGroup_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Delete)
                {
                    if (scrapData.colScrapGroup.Count == 1)
                    {
                        CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                        return;
                    }

                    ScrapGroup selScrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                    if (selScrapGroup != null)
                    {
                        // Finds the selected group by reference. Cancelling the confirmation
                        // returns before anything is removed.
                        foreach (ScrapGroup sg in scrapData.colScrapGroup)
                        {
                            if (selScrapGroup == sg)
                            {
                                if (sg.colScrapArticle.Count > 0)
                                {
                                    if (MessageBoxResult.OK != CustomMessageBox.Show("스크랩 그룹 삭제시 삭제한 선택된 스크랩 그룹에 스크랩된 기사도 삭제됩니다." + "\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                                        return;
                                }
                                RemoveScrapGroup(sg, true);
                                break;
                            }
                        }

                        scrapData.colScrapGroup.Remove(selScrapGroup);
                        RefreshScrapGroupListToINI();
                    }


                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enter adds the typed name when it is not empty and not already used. A duplicate is
        /// ignored with no message, unlike the add button. Names are compared with ==, which is
        /// exact and case-sensitive.
        /// </summary>
        private void tbNewScrapGroup_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    if (tbNewScrapGroup.Text == "")
                    {
                        System.Windows.Input.Keyboard.Focus(tbNewScrapGroup);
                        return;
                    }
                    bool bExist = false;

                    string strScrapGroup = tbNewScrapGroup.Text;

                    foreach (ScrapGroup sg in scrapData.colScrapGroup)
                    {
                        if (strScrapGroup == sg.strName)
                        {
                            bExist = true;
                            break;
                        }
                    }

                    if (bExist == false)
                    {
                        AddScrapGroup(strScrapGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// With cloud sync on, the server is asked first, and the group is added locally only when
        /// a non-empty sequence comes back. Without sync, the group is added directly and the INI
        /// list is rewritten. Both paths clear the text box and put focus back on it.
        /// </summary>
        private void AddScrapGroup(string groupname)
        {
            if (setting.ScrapListCloudSyncEnable)
            {
                string serverseq = this.SyncToServerGroupAdd(groupname);
                if (serverseq != "")
                {
                    ScrapGroup groupNew = new ScrapGroup(groupname, scrapData);
                    groupNew.FolderServerSeq = serverseq;
                    scrapData.colScrapGroup.Add(groupNew);
                }
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                Mouse.OverrideCursor = null;
            }
            else
            {
                ScrapGroup group = new ScrapGroup(groupname, scrapData);
                scrapData.colScrapGroup.Add(group);
                RefreshScrapGroupListToINI();
            }

            tbNewScrapGroup.Text = "";
            System.Windows.Input.Keyboard.Focus(tbNewScrapGroup);
        }

        /// <summary>
        /// The text is read and the box is cleared before validation. An empty or duplicate name
        /// shows a message and returns; otherwise AddScrapGroup does the work.
        /// </summary>
        private void btnAddScrapGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strScrapGroup = tbNewScrapGroup.Text;

                tbNewScrapGroup.Clear();

                if (strScrapGroup == "")
                {
                    CustomMessageBox.Show("1글자 이상 다시 입력해주세요", Default.MESSAGEBOX_HEADER, true);
                    tbNewScrapGroup.SelectAll();
                    System.Windows.Input.Keyboard.Focus(tbNewScrapGroup);
                    return;
                }

                foreach (ScrapGroup sg in scrapData.colScrapGroup)
                {
                    if (strScrapGroup == sg.strName)
                    {
                        CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                        tbNewScrapGroup.SelectAll();
                        System.Windows.Input.Keyboard.Focus(tbNewScrapGroup);
                        return;
                    }
                }

                AddScrapGroup(strScrapGroup);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Starts a Move drag of a list item, passing its DataContext, once the pointer has moved
        /// past the system drag distance since the last left-button press on an item. Example: with
        /// a threshold of 4, a 5-pixel horizontal move starts the drag.
        /// </summary>
        private void lbScrapGroup_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point ptDrag = e.GetPosition(null);
            Vector v = this._dragStartPoint - ptDrag;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(v.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(v.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // FindVisualParent searches upward from the element under the pointer. A null
                    // result means no item was found, so no drag starts.
                    ListBoxItem item = this.FindVisualParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                    if (item != null)
                    {
                        DragDrop.DoDragDrop(item, item.DataContext, System.Windows.DragDropEffects.Move);

                    }
                }
            }
        }

        /// <summary>
        /// Records the press position that PreviewMouseMove measures from. This handler is attached
        /// only through the cloud-sync item style, so it runs only in that mode.
        /// </summary>
        private void s_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStartPoint = e.GetPosition(null);
        }
    }

}
