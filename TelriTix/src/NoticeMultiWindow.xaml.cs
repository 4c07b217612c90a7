/*
 * Hosts several NoticeGrid panels side by side in gridNotice and closes itself when none is left.
 * On Loaded it builds the panels, each in its own auto-width column. A panel removes itself
 * through CloseNoticeGrid when it is closed, when its check box is clicked, or when it is still
 * inside its hide period. The window closes when the tracking collection becomes empty. The
 * close-all button closes the window at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// NoticeMultiWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticeMultiWindow : Window
    {
        /// <summary>
        /// Tracks the panels still open. Its count, not the visual children of gridNotice, decides
        /// when the window closes.
        /// </summary>
        private ObservableCollection<NoticeGrid> colNoticeGrids = new ObservableCollection<NoticeGrid>();
        
        private LoginWindow LoginWnd;
        private String NoticeJsonString = "";
        public NoticeMultiWindow(LoginWindow _loginWindow, String _NoticeJsonString)
        {
            try
            {
                var theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            LoginWnd = _loginWindow;
            NoticeJsonString = _NoticeJsonString;
        }

        private void btnAllNoticeClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds four panels in HTML mode with IDs 0 to 3 and the check box enabled. Panel i gets
        /// a hide period of i+1 days, so the first panel uses the default caption and the others
        /// show two, three and four days.
        /// </summary>
        private void SetNoticeGrid()
        {
            /* 공지사항 Grid 출력 */

            for (int i = 0; i < 4; i++)
            {
                int NoticeMode = 1;
                string NoticeID = i.ToString();
                string NoticeHTMLUri = "http://notice.example/board/public_view.php?id=&paper=&dummy=cf65eb36da374c36aa27ef926fdab2b9";
                string NoticeImgpath = "";
                Boolean EnableNoShowCB = true;
                int NoShowDay = i + 1;

                ColumnDefinition ng_column = new ColumnDefinition();
                ng_column.Width = GridLength.Auto;
                gridNotice.ColumnDefinitions.Add(ng_column);


                NoticeGrid ng = new NoticeGrid(NoticeMode, NoticeID, NoticeHTMLUri, NoticeImgpath, EnableNoShowCB, NoShowDay, this);
                // The column index matches the column just added, so the panels appear left to
                // right in loop order.
                ng.SetValue(Grid.ColumnProperty, i);
                gridNotice.Children.Add(ng);

                colNoticeGrids.Add(ng);
            }
        }

        /// <summary>
        /// Called by a panel as it hides. Remove returns false for a panel already removed, so a
        /// repeated call only checks the count again.
        /// </summary>
        public void CloseNoticeGrid(NoticeGrid ng)
        {
            try
            {
                colNoticeGrids.Remove(ng);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // The window closes when the last tracked panel goes, for example after all four have
            // been closed or hidden by their saved dates.
            if (colNoticeGrids.Count == 0)
            {
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetNoticeGrid();

            // Closes right away if SetNoticeGrid added no panel.
            if (colNoticeGrids.Count == 0)
            {
                this.Close();
            }
        }

        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down, which holds inside this
            // MouseLeftButtonDown handler. Handled stops the event from reaching parent elements.
            this.DragMove();
            e.Handled = true;
        }

        private void Window_PreviewMouseDown(object sendder, MouseButtonEventArgs e)
        {
            // The first mouse press anywhere in the window clears Topmost, so from then on other
            // windows can cover it.
            if (this.Topmost == true)
            {
                this.Topmost = false;
            }
        }
    }
}
