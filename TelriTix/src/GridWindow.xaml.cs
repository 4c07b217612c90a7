/*
 * Detaches a grid from its place in the main window, hosts it as this window's Content, and puts
 * it back when the window closes. Both static openers build the window and then call LoadRect,
 * merge the saved rectangle with their own fallback, and hand it to ShowAt. Window_Closing writes
 * the bounds to the INI file. Window_Closed, when bReturnToParent is set, reinserts the grid using
 * parentPanel and nParentIndex, which the constructor records.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 기사 보기, 스크랩 목록, 보관함 그리드를 메인 창에서 떼어 띄우는 창. 그리드가 창의 Content 가 된다.
    /// 창 위치와 크기는 ExSetting.ini [GridWindow] 의 이름별 값("left,top,width,height")으로 남는다.
    /// bReturnToParent 이면 닫을 때 그리드를 원래 자리(패널과 순서)로 돌려놓고 그리드의 gridWindow 를 비운다.
    /// 아니면 그리드(기사 보기)가 제 자리를 스스로 정한다.
    /// </summary>
    public partial class GridWindow : Window
    {
        private Grid grid;
        private string strSizeSettingName;
        private bool bReturnToParent;

        private Panel parentPanel = null;
        private int nParentIndex = -1;

        public GridWindow(Grid _grid, string _strSizeSettingName, bool _bReturnToParent, MainWindow _mainWindow)
        {
            try
            {
                // A theme failure is only traced, so the window still opens with its default look.
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            grid = _grid;
            strSizeSettingName = _strSizeSettingName;
            bReturnToParent = _bReturnToParent;

            // WPF refuses an Owner that has never been shown, hence the visibility check.
            if (_mainWindow != null && _mainWindow.IsVisible)
                Owner = _mainWindow;

            // 한 요소는 부모를 하나만 가질 수 있으므로 지금 자리에서 떼어낸다.
            if (grid.Parent is Panel)
            {
                // The index is kept so Window_Closed can put the grid back in the same slot among
                // its siblings.
                parentPanel = grid.Parent as Panel;
                nParentIndex = parentPanel.Children.IndexOf(grid);
                parentPanel.Children.Remove(grid);
            }
            else if (grid.Parent is ContentControl)
            {
                (grid.Parent as ContentControl).Content = null;
            }

            Content = grid;
        }

        /// <summary>
        /// 그리드를 지금 화면에 있는 자리에 띄운다 (끌어서 떼어낼 때). 크기는 남겨둔 크기, 없으면 그리드 크기.
        /// </summary>
        public static GridWindow OpenOnGridWindow(Grid grid, string strSizeSettingName, bool bReturnToParent, MainWindow mainWindow)
        {
            Rect rect = Rect.Empty;
            try
            {
                // PointToScreen throws when the grid is not in a presented visual tree, so an
                // unshown or zero-sized grid leaves rect empty.
                if (PresentationSource.FromVisual(grid) != null && grid.ActualWidth > 0 && grid.ActualHeight > 0)
                {
                    // PointToScreen gives device pixels but Left and Top are in DIPs: at 150%
                    // scaling, screen point 300,150 becomes 200,100.
                    Point pt = ScreenToDip(grid, grid.PointToScreen(new Point(0, 0)));
                    rect = new Rect(pt, new Size(grid.ActualWidth, grid.ActualHeight));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // The window is created only after the position is measured, because the constructor
            // removes the grid from the screen.
            GridWindow gridWindow = new GridWindow(grid, strSizeSettingName, bReturnToParent, mainWindow);

            // A saved size wins, but the position comes from the grid, so a torn-off grid opens
            // where it was dragged from.
            Rect saved = gridWindow.LoadRect();
            if (rect.IsEmpty)
                rect = saved;
            else if (!saved.IsEmpty)
                rect.Size = saved.Size;

            gridWindow.ShowAt(rect);
            return gridWindow;
        }

        /// <summary>
        /// 그리드를 남겨둔 자리와 크기로 띄운다. 남긴 값이 없으면 메인 창 가운데에 그리드 크기로 띄운다.
        /// </summary>
        public static GridWindow OpenWithSizeSetting(Grid grid, string strSizeSettingName, bool bReturnToParent, MainWindow mainWindow)
        {
            // The size is read before the constructor moves the grid.
            Size size = new Size(grid.ActualWidth, grid.ActualHeight);

            GridWindow gridWindow = new GridWindow(grid, strSizeSettingName, bReturnToParent, mainWindow);

            Rect rect = gridWindow.LoadRect();
            if (rect.IsEmpty && mainWindow != null)
            {
                if (size.Width <= 0 || size.Height <= 0)
                    size = new Size(400, 600);
                // Centers on the main window: Left 100, width 1200 and grid width 400 give a Left
                // of 500.
                rect = new Rect(mainWindow.Left + (mainWindow.ActualWidth - size.Width) / 2, mainWindow.Top + (mainWindow.ActualHeight - size.Height) / 2, size.Width, size.Height);
            }

            // With no saved value and no main window, rect stays empty and ShowAt leaves placement
            // to WPF.
            gridWindow.ShowAt(rect);
            return gridWindow;
        }

        private void ShowAt(Rect rect)
        {
            if (!rect.IsEmpty)
            {
                Left = rect.Left;
                Top = rect.Top;
                // Minimum of 200 by 100, so a tiny saved rectangle still gives a usable window.
                Width = Math.Max(rect.Width, 200);
                Height = Math.Max(rect.Height, 100);
            }
            Show();
            Activate();
        }

        /// <summary>
        /// 최대화와 보통 크기를 오간다 (제목줄 더블 클릭, 최대화 버튼).
        /// </summary>
        public void OnMaximizeOrNormalOfGridWindow()
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        /// <summary>
        /// 최대화 상태면 보통 크기로 돌린다. bMoveToMouse 이면 이어지는 DragMove 가 창을 잡도록 창 윗부분을 마우스 아래에 둔다.
        /// </summary>
        public void OnWindowStateNormal(bool bMoveToMouse)
        {
            if (WindowState != WindowState.Maximized)
                return;

            WindowState = WindowState.Normal;

            if (bMoveToMouse)
            {
                try
                {
                    // The mouse position is relative to this window, so it goes to screen pixels
                    // and then back to DIPs.
                    Point pt = ScreenToDip(this, PointToScreen(Mouse.GetPosition(this)));
                    // Centers the window under the cursor and keeps the cursor 10 DIPs below the
                    // top edge.
                    Left = pt.X - Width / 2;
                    Top = pt.Y - 10;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        private static Point ScreenToDip(Visual visual, Point ptScreen)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            // With no composition target, the point is returned unconverted.
            if (source == null || source.CompositionTarget == null)
                return ptScreen;
            return source.CompositionTarget.TransformFromDevice.Transform(ptScreen);
        }

        private Rect LoadRect()
        {
            try
            {
                // The value is written in the invariant format by Window_Closing, the same format
                // Rect.Parse reads.
                string str = new INI("ExSetting").GetString("GridWindow", strSizeSettingName);
                if (str != "")
                    return Rect.Parse(str);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return Rect.Empty;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // RestoreBounds is used when the window is not Normal, so a maximized close stores
                // its normal bounds.
                Rect rect = WindowState == WindowState.Normal ? new Rect(Left, Top, ActualWidth, ActualHeight) : RestoreBounds;
                if (!rect.IsEmpty && rect.Width > 0 && rect.Height > 0)
                    new INI("ExSetting").SetString("GridWindow", strSizeSettingName, rect.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "GridWindow Closing Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!bReturnToParent)
                return;

            try
            {
                // The grid must lose this parent before a panel can take it.
                if (Content == grid)
                    Content = null;

                // Reinsertion is skipped if something else has already given the grid a parent.
                if (parentPanel != null && grid.Parent == null)
                {
                    // Insert accepts an index equal to Count as an append; if the panel has shrunk
                    // below the index, Add is used instead.
                    if (nParentIndex >= 0 && nParentIndex <= parentPanel.Children.Count)
                        parentPanel.Children.Insert(nParentIndex, grid);
                    else
                        parentPanel.Children.Add(grid);
                }

                // The reference is cleared only when it still points to this window, so a newer
                // window opened for the grid is not forgotten.
                if (grid is ScrapListTreeViewGrid && (grid as ScrapListTreeViewGrid).gridWindow == this)
                    (grid as ScrapListTreeViewGrid).gridWindow = null;
                else if (grid is ScrapTempBoxGrid && (grid as ScrapTempBoxGrid).gridWindow == this)
                    (grid as ScrapTempBoxGrid).gridWindow = null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "GridWindow Closed Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }
    }
}
