/*
 * Shows one article's image in a zoomable, drag-scrollable window. Setting article, or the image's
 * Loaded event, runs OpenArticle, which resets the zoom and binds the image source through a
 * converter. Zoom changes go through dArticleViewRatio, which scales the image and its panel from
 * the stored base width and height. The main grid's left-button handlers and a short timer treat a
 * click that barely moves as a request to close the window. Pressing and dragging inside the
 * scroll viewport pans the content instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Markup;

namespace TelriTix
{
    public partial class ArticleLargeViewWindow : Window, INotifyPropertyChanged
    {
        #region // Variables
        /// <summary>
        /// Owning main window passed to the constructor; nothing in this class reads it after
        /// storing it.
        /// </summary>
        public MainWindow window;

        private Article _article;
        private ListView listview; 
        /// <summary>
        /// Reset to zero whenever an article is opened.
        /// </summary>
        public int MarkerCount = 0;

        // Zoom
        private double _dArticleViewRatio = 1.0;
        /// <summary>
        /// Current zoom factor, where 1.0 is the base size. The setter resizes the image and its
        /// panel together. With a base size of 1000 x 1400 and a ratio of 1.5, both become 1500 x
        /// 2100. Nothing in this class assigns the base size fields, so while they stay at 0 every
        /// ratio gives a size of zero.
        /// </summary>
        public double dArticleViewRatio
        {
            get
            {
                return _dArticleViewRatio;
            }
            set
            {
                _dArticleViewRatio = value;
                ArticleImage.Width = dArticleViewImageOgnWidth * _dArticleViewRatio;
                ArticleImage.Height = dArticleViewImageOgnHeight * _dArticleViewRatio;

                ArticleImagePanel.Width = dArticleViewImageOgnWidth * _dArticleViewRatio;
                ArticleImagePanel.Height = dArticleViewImageOgnHeight * _dArticleViewRatio;

                // Forces an immediate layout pass so the scroll viewer's extent and offsets match
                // the new size before the next scroll or drag.
                ArticleViewScroll.UpdateLayout();
            }

        }

        /// <summary>
        /// ★ 확대/축소 시 판의 Width, Height 기준이 되는 판의 원래 Width(.Width의 100% 비율일 때, 100%로 나타내는 기준이 되는 .Width를 의미한다)
        /// </summary>
        public double dArticleViewImageOgnWidth = 0;

        /// <summary>
        /// ★ 확대/축소 시 판의 Width, Height 기준이 되는 판의 원래 Height(.Height의 100% 비율일 때, 100%로 나타내는 기준이 되는 .Height를 의미한다)
        /// </summary>
        public double dArticleViewImageOgnHeight = 0;

        // ArticleImage에 View중임을 나타내는 값
        private bool bArticleView = false;

        /// <summary>
        /// Last pointer position in scroll-viewer coordinates while a pan is in progress. It is
        /// null whenever no pan is active.
        /// </summary>
        private Point? lastDragPoint;
        #endregion

        #region // Variable for Click
        /// <summary>
        /// Restarted on each left-button release over the grid. After 300 ms without another
        /// release, its Tick handler decides whether the click should close the window.
        /// </summary>
        private DispatcherTimer LeftClickTimer = null; // when mouse left button is clicked once, detect and close the window
        private int ClickCount = 0;
        #endregion

        #region // Variable for Moving
        /// <summary>
        /// The value (-1, -1) marks that no press has been recorded. The timer's Tick handler
        /// refuses to close the window while the start point has this value.
        /// </summary>
        private Point mouseStartPt = new Point(-1, -1);
        private Point mouseEndPt = new Point(-1, -1);
        #endregion

        #region // PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raising "Marker" also refreshes the image's multi-binding by hand. Its sources do not
        /// change when markers change, so the converter would not run again otherwise.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            // event 핸들러 콜
            if (PropertyChanged != null)
            {
                // 원칙적으로는 value와 바인딩되어 있는 UI Property가 바뀔 때 view에게 알려야 하는데 
                // 여기서는 일단 무시하고 MarkerCount 값만 변경되면 View에게 알림
                if (info == "Marker")
                {
                    // This block is reached before OpenArticle has attached the multi-binding. At
                    // that point there is no expression to refresh, and the catch absorbs the
                    // resulting exception.
                    try
                    {
                        MultiBindingExpression be = BindingOperations.GetMultiBindingExpression(ArticleImage, Image.SourceProperty);
                        be.UpdateTarget(); // Update!! Update!!
                    }
                    catch (Exception ex) { string msg = ex.Message; }
                }

                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region // Property
        /// <summary>
        /// The setter stores the value before calling OpenArticle. That makes OpenArticle's Equals
        /// check see the same article, so the setter is not entered again. Assigning null only
        /// clears the field and does not reset the view.
        /// </summary>
        public Article article
        {
            get
            {
                return _article;
            }
            set
            {
                _article = value;
                if (_article != null)
                {
                    OpenArticle(_article);

                    // _articleEditHighlightGrid uninit
                    ArticleEditHighlightGrid _articleEditHighlightGrid = FennevelTools.FindVisualChild<ArticleEditHighlightGrid>(this, 0);
                    if (_articleEditHighlightGrid != null)
                    {
                        // The highlight grid is found as the first such descendant of this window.
                        _articleEditHighlightGrid.UnInitArticleEditHighlightGrid();
                    }
                    this.OnPropertyChanged("article"); // update all using values
                }
            }
        }
        #endregion

        #region // Constructor
        public ArticleLargeViewWindow(MainWindow _window, Article _article, ListView _listview)
        {
            // Custom defined Theme
            try
            {
                // If building or applying the custom theme throws, the error is traced and the
                // window still initializes. The theme is set before InitializeComponent so it is
                // in place when the XAML controls are created.
                DevExpress.Xpf.Core.Theme myTheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                myTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, myTheme);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            InitializeComponent();

            // user param init
            window = _window;
            // The constructor assigns the field directly instead of using the setter. The image is
            // therefore bound later, when ArticleImage_Loaded calls OpenArticle.
            this._article = _article;
            listview = _listview;

            // left button click timer init
            if (LeftClickTimer == null)
            {
                LeftClickTimer = new DispatcherTimer();
                LeftClickTimer.Interval = TimeSpan.FromMilliseconds(300);
            }

            // Left Button Click Event
            LeftClickTimer.Tick += (object s, EventArgs args) =>
            {
                // When timer operated, Stop the timer
                LeftClickTimer.Stop();

                // A press and release less than 10 pixels apart on both axes counts as a click. A
                // longer movement, such as a pan drag, leaves the window open.
                if (Math.Abs(mouseEndPt.X - mouseStartPt.X) < 10 && Math.Abs(mouseEndPt.Y - mouseStartPt.Y) < 10)
                {
                    if (mouseStartPt.X != -1 && mouseStartPt.Y != -1)
                        CloseWindow();
                }

                mouseStartPt = new Point(-1, -1);
                ClickCount = 0;
            };

        }
        private void CloseWindow()
        {
            this.Close();
        }

        #endregion

        #region // UI Event Handler
        /// <summary>
        /// Steps the zoom down by 0.05 and clamps it at 0.2. From 0.22 the next step would be 0.17,
        /// so the ratio becomes exactly 0.2, and the early return then stops further clicks.
        /// </summary>
        private void btnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            if (dArticleViewRatio == 0.2) return;

            double ratio = dArticleViewRatio - 0.05;
            if (ratio > 0.2)
            {
                dArticleViewRatio = ratio; // 화면에 보여지는 Ratio 수치가 바뀜
            }
            else
            {
                dArticleViewRatio = 0.2; // 화면에 보여지는 Ratio 수치가 바뀜
            }
        
        }
        /// <summary>
        /// Steps the zoom up by 0.05 and clamps it at 2. From 1.98 the next step would be 2.03, so
        /// the ratio becomes exactly 2.
        /// </summary>
        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            if(dArticleViewRatio == 2) return;

            double ratio = dArticleViewRatio + 0.05;
            if (ratio < 2)
            {
                dArticleViewRatio = ratio; // 화면에 보여지는 Ratio 수치가 바뀜 
            }
            else
            {
                dArticleViewRatio = 2; // 화면에 보여지는 Ratio 수치가 바뀜 
            }
        
        }
        private void btnZoom100_Click(object sender, RoutedEventArgs e)
        {
            dArticleViewRatio = 1; // 화면에 보여지는 Ratio 수치가 바뀜
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            
        }
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
           
        }
        #endregion

        #region // ETC Functions

        // OpenArticle
        private void OpenArticle(Article _article)
        {
            // Data Check
            if (_article == null) { return; }

            // Init
            ArticleImage.Source = null;
            // These resets write the backing field and set the sizes directly rather than using
            // the dArticleViewRatio setter. The display returns to a 100 x 100 placeholder and
            // ratio 1.0 without relying on the base size.
            _article.parentViewWindow = null;
            MarkerCount = 0;
            this._dArticleViewRatio = 1.0;
            this.ArticleImage.Width = 100;
            this.ArticleImage.Height = 100;
            this.ArticleImagePanel.Width = 100;
            this.ArticleImagePanel.Height = 100;
            // 
            if (!_article.Equals(this.article))
            {
                this.article = _article;
            }

            // 이미지 로딩
            try
            {
                // The article gets a reference back to this window before the binding is created.
                article.parentViewWindow = this;
                // The first binding follows the article property, so raising "article"
                // re-evaluates the source. The second binding has no path and passes the window
                // itself to the converter.
                MultiBinding multiBinding = new MultiBinding();
                Binding _binding = new Binding("article");  // bind "article" 
                _binding.Source = this;
                multiBinding.Bindings.Add(_binding);
                _binding= new Binding();
                _binding.Source = this;
                multiBinding.Bindings.Add(_binding);
                multiBinding.Converter = new ArticleViewWindowImageSource();
                ArticleImage.SetBinding(Image.SourceProperty, multiBinding);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
        }

        /// <summary>
        /// Switches between the loading indicator and the scroll viewer. It does nothing while no
        /// article is set.
        /// </summary>
        public void SetArticleView(bool bView)
        {
            if (article == null) { return; }
            try
            {
                // articleImage 판 활성화
                bArticleView = bView;

                if (bArticleView)
                {
                    // Loading 프로그레스바를 숨긴다
                    loading.Visibility = Visibility.Hidden;
                    ArticleViewScroll.Visibility = Visibility.Visible;
                }
                else
                {
                    // Loading 프로그레스바를 보인다
                    loading.Visibility = Visibility.Visible;
                    ArticleViewScroll.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }

        }
        #endregion // ETC Function

        // When mouseCursor leaves ArticleView Scroll region, restore cursor and stop dragging
        private void ArticleViewScroll_MouseLeave(object sender, MouseEventArgs e)
        {
            // Pointer leave also ends any pan, so a drag that exits the viewer does not resume
            // when the pointer returns.
            Mouse.OverrideCursor = null;
            this.ArticleViewScroll.ReleaseMouseCapture();
            this.lastDragPoint = null;
        }

        private void ArticleViewScroll_PreviewMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            
            if (!(sender is ScrollViewer)) { return; }
            try
            {
                // Presses outside the viewport, for example on a scroll bar, are not taken as a
                // pan start. With a ViewportWidth of 800, a press at X = 810 returns here and the
                // scroll bar behaves normally.
                Point p = e.GetPosition(ArticleViewScroll);

                if (p.X > ArticleViewScroll.ViewportWidth || p.Y >= ArticleViewScroll.ViewportHeight)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.SizeAll;
                this.lastDragPoint = p;
                // Capturing the mouse keeps move events arriving at the viewer while the pointer
                // is dragged.
                Mouse.Capture(ArticleViewScroll);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void ArticleViewScroll_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            
            if (!(sender is ScrollViewer)) { return; }
            try
            {
                if (this.lastDragPoint.HasValue && e.LeftButton == MouseButtonState.Pressed)
                {
                    Point ptCurrentContentMousePoint = e.GetPosition(this.ArticleViewScroll);
                    Vector ptDeltaDragPoint = ptCurrentContentMousePoint - this.lastDragPoint.Value;

                    this.lastDragPoint = ptCurrentContentMousePoint;

                    // The drag delta is subtracted from the offset so the content follows the
                    // pointer. Dragging 30 pixels to the right lowers the horizontal offset by 30.
                    ArticleViewScroll.ScrollToHorizontalOffset(ArticleViewScroll.HorizontalOffset - ptDeltaDragPoint.X);
                    ArticleViewScroll.ScrollToVerticalOffset(ArticleViewScroll.VerticalOffset - ptDeltaDragPoint.Y);
                }

            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }
        private void ArticleViewScroll_PreviewMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (!(sender is ScrollViewer)) { return; }
            try
            {
                Mouse.OverrideCursor = null;
                ArticleViewScroll.ReleaseMouseCapture();
                lastDragPoint = null;
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Records where the press began, relative to the window, for the close-on-click test.
        /// </summary>
        private void MainGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseStartPt = e.GetPosition(this);
            ClickCount++;
        }
        private void MainGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LeftClickTimer.Stop();
            // A release that is no longer over the grid clears the click state, so the timer
            // cannot close the window for it.
            if (!(MainGrid.IsMouseOver))
            {
                ClickCount = 0;
                mouseStartPt = new Point(-1, -1);
                mouseEndPt = new Point(-1, -1);
            }
            else
            {
                mouseEndPt = e.GetPosition(this);
                LeftClickTimer.Start();
            }
            
        }

        private void ArticleImagePanel_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // The sender is cast with as, so any other sender gives null. The Focus call then
                // throws, and the exception is traced.
                AntiAliasedGrid _AntiAliasedGrid = sender as AntiAliasedGrid;
                _AntiAliasedGrid.Focus();
                Keyboard.Focus(_AntiAliasedGrid);

            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        // Zoom In/Out by CTRL+wheel
        private void MainGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Without Ctrl the wheel event passes through and scrolls normally. With Ctrl it zooms
            // using the same 0.05 steps and 0.2 to 2 limits as the buttons.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.None)
            {
                // A negative Delta (wheel turned toward the user) zooms out, and any other value
                // zooms in.
                if (e.Delta < 0)
                {
                    if (dArticleViewRatio == 0.2) return;

                    double ratio = dArticleViewRatio - 0.05;
                    if (ratio > 0.2)
                    {
                        dArticleViewRatio = ratio; // 화면에 보여지는 Ratio 수치가 바뀜
                    }
                    else
                    {
                        dArticleViewRatio = 0.2; // 화면에 보여지는 Ratio 수치가 바뀜
                    }
                }
                else
                {
                    if (dArticleViewRatio == 2) return;

                    double ratio = dArticleViewRatio + 0.05;
                    if (ratio < 2)
                    {
                        dArticleViewRatio = ratio; // 화면에 보여지는 Ratio 수치가 바뀜 
                    }
                    else
                    {
                        dArticleViewRatio = 2; // 화면에 보여지는 Ratio 수치가 바뀜 
                    }
                }

                // stop mouse wheel event
                e.Handled = true;
            }

        }
        #region // Loading and Image Events

        /// <summary>
        /// Clicking the loading indicator closes the window, so the user can leave before the image
        /// appears.
        /// </summary>
        private void loading_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseWindow();
        }


        private void ArticleImage_Loaded(object sender, RoutedEventArgs e)
        {
            // This is the first point where the image is bound for an article given to the
            // constructor.
            OpenArticle(article);
        }

        #endregion // Loading and Image Events
    }
}
