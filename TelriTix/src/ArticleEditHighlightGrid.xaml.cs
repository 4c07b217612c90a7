/*
 * Edits highlight markers drawn over an article image, working on a copy in colMarker that
 * SaveButton_Click writes back to the Article or to its FennevelArticle siblings. One
 * OpenWindowArticleEditHighlightGrid overload places the editor inside an ArticleViewGrid, and the
 * other makes it a window's content; both bind through SetDefaultBinding and add a right-click
 * menu. Mouse handlers share SelectedMarker, two SelectionAdorner fields and a pressed flag: a
 * press selects a marker or starts a band, a move drags or stretches it, and a release stores a
 * new Marker. Markers are kept in original image pixels, so screen positions are multiplied or
 * divided by dArticleViewRatio.
 */
namespace TelriTix
{
    using DevExpress.Xpf.Core;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Collections.ObjectModel;
    using System.Windows.Media.Effects;
    using System.Diagnostics;

    /// <summary>
    /// Grid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ArticleEditHighlightGrid : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by the three mode properties; the bindings made in Grid_Loaded listen to it to
        /// enable or disable the mode buttons.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name and does nothing when no handler is
        /// attached.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #region MainWindow 전역 변수
        /// <summary>
        /// The application's MainWindow, found in the constructor. Its li.strSkinPath and setting
        /// values supply the button images, the alignment choice and the default highlight colors,
        /// and it is the last fallback owner of the color dialog.
        /// </summary>
        MainWindow window = null;
        #endregion
        #region 자락
        /// <summary>
        /// Set only by the window overload of OpenWindowArticleEditHighlightGrid;
        /// UnInitArticleEditHighlightGrid uses it to close the editor when articleView is null.
        /// </summary>
        System.Windows.Window parentWindow;
        #endregion
        #region Article
        /// <summary>
        /// Set only by the in-view overload. A non-null value means the editor is a child of this
        /// grid, and it also switches zooming to the view's ratio table.
        /// </summary>
        ArticleViewGrid articleView;
        /// <summary>
        /// The article whose image is shown and whose pixel size drives dArticleViewRatio; it must
        /// be assigned before that property is set.
        /// </summary>
        Article article;
        #endregion
        #region FennevelArticle
        /// <summary>
        /// Optional; when non-null, markers are loaded from it and saved to it (and to its
        /// siblings) instead of the article.
        /// </summary>
        FennevelArticle dahamiarticle;
        #endregion
        /// <summary>
        /// Visibility of the view's OnlineArticleWB before the editor hid it, restored when the
        /// editor closes.
        /// </summary>
        private Visibility WebView_Visibility;
        /// <summary>
        /// Static list filled once by the window overload and shared by every instance.
        /// </summary>
        private static List<int> listRatio;

        /// <summary>
        /// Applies the theme, finds MainWindow, sets the button images and alignment, and seeds the
        /// pen colors from settings. It requires an open MainWindow, because window is used outside
        /// any try block from the image setup onward.
        /// </summary>
        public ArticleEditHighlightGrid()
        {
            try
            {
                // A failure to load the theme assembly is only traced, so the editor still opens
                // with the default look.
                Theme themeTelriTix = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                themeTelriTix.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, themeTelriTix);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            InitializeComponent();
            #region MainWindow 전역 변수 저장
            // Takes the first MainWindow among the open windows; if none is open, window stays
            // null.
            foreach (System.Windows.Window w in Application.Current.Windows)
            {
                if (w is MainWindow)
                {
                    window = (MainWindow)w;
                    break;
                }
            }
            #endregion
            #region 버튼 이미지 설정
            // Each image path is built as skin path, separator, "button", separator, file name.
            this.ExpendButton.SetImage(0, 0, 18, 12, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_zoom_up.png", 4);
            this.ReduceButton.SetImage(0, 0, 18, 12, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_zoom_down.png", 4);
            this.FillRectModeButton.SetImage(0, 0, 31, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_highlight1.png", 4);
            this.StrokeRectModeButton.SetImage(0, 0, 31, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_highlight2.png", 4);
            this.LineModeButton.SetImage(0, 0, 31, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_highlight3.png", 4);
            this.AllDelButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_highlight_del.png", 4);
            #endregion
            #region 기사 센터 정렬
            try
            {
                // With centering on, the panel and the image grid stretch so the image can sit
                // centered; otherwise both are pinned to the top-left corner.
                if (window.setting.bArticleViewAlignCenterEnable)
                {
                    ArticleImagePanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    ArticleImagePanel.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                    FennevelImageGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    FennevelImageGrid.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                }
                else
                {
                    ArticleImagePanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    ArticleImagePanel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    FennevelImageGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    FennevelImageGrid.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                }
                // Starts with the scroll viewer at its origin.
                this.ArticleViewScroll.ScrollToHorizontalOffset(0);
                this.ArticleViewScroll.ScrollToVerticalOffset(0);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            #endregion
            // Splits each settings color into an opaque RGB color and a separate alpha. The alphas
            // are later passed back as the first argument of System.Drawing.Color.FromArgb, so
            // they stay in 0..255.
            this.FillColor = System.Windows.Media.Color.FromRgb(window.setting.HighlightFillColor.R, window.setting.HighlightFillColor.G, window.setting.HighlightFillColor.B);
            this.FillOpacity = window.setting.HighlightFillColor.A;
            this.StrokeColor = System.Windows.Media.Color.FromRgb(window.setting.HighlightStrokeColor.R, window.setting.HighlightStrokeColor.G, window.setting.HighlightStrokeColor.B);
            this.StrokeOpacity = window.setting.HighlightStrokeColor.A;
        }

        /// <summary>
        /// Binds the article image and fills colMarker with Clone results of the source markers, so
        /// edits stay in colMarker until SaveButton_Click writes them back. The image always comes
        /// from article, even when da supplies the markers.
        /// </summary>
        public void SetDefaultBinding(Article article, FennevelArticle da)
        {
            bool bDa = false;
            // A FennevelArticle, when given, supplies the markers instead of the article.
            if (da != null)
                bDa = true;
            #region 기사 이미지 바인딩 설정
            // The CheckArticleImageLocalPath converter turns the article's local image path into
            // the Image source.
            Binding binding_ArticleImage = new Binding("strArticleImageLocalPath");
            binding_ArticleImage.Source = article;
            binding_ArticleImage.Converter = new CheckArticleImageLocalPath();
            this.FennevelImageGrid.ArticleImage.SetBinding(Image.SourceProperty, binding_ArticleImage);

            // These center settings replace the alignment the constructor gave FennevelImageGrid.
            this.FennevelImageGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            this.FennevelImageGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            FennevelImageGrid.CutRect.Visibility = Visibility.Collapsed;
            #endregion
            #region 마커 바인딩 설정
            // Cleared first so a repeated call does not keep markers from an earlier load.
            colMarker.Clear();
            if (!bDa)
            {
                foreach (Marker m in article.colMarker)
                {
                    // mode is copied explicitly onto each Clone result.
                    Marker marker = m.Clone();
                    marker.mode = m.mode;
                    colMarker.Add(marker);
                }
            }
            else
            {
                foreach (Marker m in da.colMarker)
                {
                    Marker marker = m.Clone();
                    marker.mode = m.mode;
                    colMarker.Add(marker);
                }
            }
            // The Highlight list draws colMarker, so later Add and Remove calls on the collection
            // show up on screen at once.
            this.FennevelImageGrid.Highlight.ItemsSource = colMarker;
            #endregion
        }

        /// <summary>
        /// Closes the editor. With articleView set it detaches from the view, restores the web
        /// view's saved visibility and unsubscribes from IsVisibleChanged; otherwise it empties and
        /// closes parentWindow. Both paths first clear the image source and the marker ItemsSource.
        /// Reached from Save, Cancel and the view's visibility change.
        /// </summary>
        public void UnInitArticleEditHighlightGrid()
        {
            if (articleView != null)
            {
                // Removing the editor from the view's children returns the view to its normal
                // content.
                articleView.Children.Remove(this);
                #region 기사 이미지 바인딩 해제
                this.FennevelImageGrid.ArticleImage.Source = null;
                #endregion
                #region 마커 바인딩 설정 해제
                this.FennevelImageGrid.Highlight.ItemsSource = null;
                #endregion
                articleView.OnlineArticleWB.Visibility = WebView_Visibility;
                // Unsubscribing keeps a later visibility change of the view from running this
                // teardown a second time.
                articleView.IsVisibleChanged -= articleView_IsVisibleChanged;
            }
            else
            {
                #region 기사 이미지 바인딩 해제
                this.FennevelImageGrid.ArticleImage.Source = null;
                #endregion
                #region 마커 바인딩 설정 해제
                this.FennevelImageGrid.Highlight.ItemsSource = null;
                #endregion

                // Content is cleared before Close so the window no longer holds this grid.
                this.parentWindow.Content = null;
                this.parentWindow.Close();
            }
        }

        /// <summary>
        /// Any visibility change of the host view, such as the view being hidden, closes the editor
        /// without saving.
        /// </summary>
        public void articleView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UnInitArticleEditHighlightGrid();
        }

        #region 기사 확대/축소
        private double _dArticleViewRatio = 1.0;
        /// <summary>
        /// Zoom ratio, where 1.0 is the article's original pixel size. Setting it resizes
        /// FennevelImageGrid to the original size times the ratio, passes the ratio to the
        /// Highlight list so markers stored in original pixels are drawn scaled, and shows the
        /// percentage. For example, a 1200 x 1600 image at 0.8 becomes 960 x 1280, and the text
        /// reads 80.0%.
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
                // The format keeps one decimal, so 0.85 shows as 85.0%.
                string str = String.Format("{0:0.0}", _dArticleViewRatio * 100) + "%";
                // Reads article, so both open methods assign article before this property.
                FennevelImageGrid.Width = (article.sizeOrgArticlePixel.Width) * value;
                FennevelImageGrid.Height = (article.sizeOrgArticlePixel.Height) * value;
                FennevelImageGrid.Highlight.RatioWidth = value;
                FennevelImageGrid.Highlight.RatioHeight = value;
                articleViewRatio.Text = str;
            }
        }
        #endregion
        #region 형광펜 그리기
        /// <summary>
        /// 형광펜 채우기 색상
        /// </summary>
        System.Windows.Media.Color FillColor = System.Windows.Media.Colors.Red;
        /// <summary>
        /// 형광펜 채우기 투명도
        /// </summary>
        int FillOpacity = 100;
        /// <summary>
        /// 형광펜 테두리 채우기 색상
        /// </summary>
        System.Windows.Media.Color StrokeColor = System.Windows.Media.Colors.Red;
        /// <summary>
        /// 형광펜 테투리 채우기 투명도
        /// </summary>
        int StrokeOpacity = 200;
        /// <summary>
        /// 마커 컬렉션
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Marker> colMarker = new ObservableCollection<Marker>();
        #endregion
        #region 기사 뷰 안에 형광펜 편집 화면을 여는 메서드
        /// <summary>
        /// Opens the editor inside articleView at the view's current zoom ratio. The web view is
        /// hidden while the editor is open, and the editor closes itself when the view's visibility
        /// changes. Nothing happens if the view is not visible.
        /// </summary>
        public static void OpenWindowArticleEditHighlightGrid(Article article, ArticleViewGrid articleView, FennevelArticle da)
        {
            // Skipped when the view is hidden, since a visibility change is what closes the
            // editor.
            if (articleView.IsVisible == false) return;

            ArticleEditHighlightGrid ArticleEditHighlightGrid = new ArticleEditHighlightGrid();
            ArticleEditHighlightGrid.articleView = articleView;
            ArticleEditHighlightGrid.article = article;
            ArticleEditHighlightGrid.dahamiarticle = da;
            // The current visibility is saved so UnInitArticleEditHighlightGrid can restore it
            // exactly.
            ArticleEditHighlightGrid.WebView_Visibility = articleView.OnlineArticleWB.Visibility;
            articleView.OnlineArticleWB.Visibility = System.Windows.Visibility.Collapsed;
            // Set after article, because the ratio setter reads article.sizeOrgArticlePixel.
            ArticleEditHighlightGrid.dArticleViewRatio = articleView.dArticleViewRatio;

            #region 컨텍스트 메뉴 설정
            // One context menu per editor. The right-click handler below opens it with the clicked
            // marker as its DataContext, which the menu items inherit.
            ContextMenu cm = new ContextMenu();
            MenuItem delMenu = new MenuItem() { Header = "삭제" };
            delMenu.Click += (s, e) =>
            {
                // Removes the clicked marker from the working copy only; the article changes only
                // on save.
                ArticleEditHighlightGrid.colMarker.Remove((s as MenuItem).DataContext as Marker);
            };
            cm.Items.Add(delMenu);
            MenuItem changeMenu = new MenuItem() { Header = "색상 변경" };
            changeMenu.Click += (s, e) =>
            {
                try
                {
                    MenuItem menuItem = s as MenuItem;
                    if (menuItem == null)
                        return;
                    // The grid is found from the menu's PlacementTarget, which the right-click
                    // handler sets to the editor; any missing link ends the handler silently.
                    ArticleEditHighlightGrid menuTarget = menuItem.Parent is ContextMenu ? (menuItem.Parent as ContextMenu).PlacementTarget as ArticleEditHighlightGrid : null;
                    if (menuTarget == null)
                        return;
                    ArticleEditHighlightGrid editorGrid = menuItem.Parent is ContextMenu ? FennevelTools.FindAncestor<ArticleEditHighlightGrid>(menuTarget) : null;
                    if (editorGrid == null)
                        return;
                    // The marker comes from the menu's DataContext, set when the menu was opened.
                    Marker marker = (s as MenuItem).DataContext as Marker;
                    if (marker != null)
                        editorGrid.MakerColorChange(marker);
                }
                catch (Exception exx)
                {
                    // Errors from the color dialog are traced, and the click is otherwise ignored.
                    Trace.WriteLine(exx.Message);
                }
            };
            cm.Items.Add(changeMenu);
            ArticleEditHighlightGrid.FennevelImageGrid.Highlight.Focusable = true;
            // Hit-tests each generated ListBoxItem against the mouse position in that item's own
            // coordinates. When markers overlap, each hit reassigns the menu's DataContext, so the
            // one with the highest index wins. If no marker is under the mouse, the menu is not
            // opened.
            ArticleEditHighlightGrid.FennevelImageGrid.Highlight.MouseRightButtonDown += (s, e) =>     // 오른쪽 버튼 클릭
            {
                for (int i = 0; i < ArticleEditHighlightGrid.FennevelImageGrid.Highlight.Items.Count; i++)
                {
                    ListBoxItem item = ArticleEditHighlightGrid.FennevelImageGrid.Highlight.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                    Point point = MouseUtilities.GetMousePosition(item);
                    Rect itemRect = new Rect(0, 0, item.ActualWidth, item.ActualHeight);
                    if (itemRect.Contains(point))
                    {
                        cm.IsOpen = true;
                        cm.DataContext = item.DataContext;
                        cm.PlacementTarget = ArticleEditHighlightGrid;
                    }
                }
            };
            #endregion
            #region 바인딩 설정
            // Binding runs after the handlers are wired and before the editor joins the view.
            ArticleEditHighlightGrid.SetDefaultBinding(article, da);
            #endregion
            Grid.SetRow(ArticleEditHighlightGrid, 3);
            Grid.SetRowSpan(ArticleEditHighlightGrid, 5);
            // Subscribed before the editor is added, so a later hide of the view runs the
            // teardown.
            articleView.IsVisibleChanged += ArticleEditHighlightGrid.articleView_IsVisibleChanged;
            articleView.Children.Add(ArticleEditHighlightGrid);
        }
        #endregion
        #region 별도 창에 형광펜 편집 화면을 여는 메서드
        /// <summary>
        /// Opens the editor as the whole content of _parent at a fixed 80% zoom. Because
        /// articleView stays null, closing goes through parentWindow, and zoom steps by 0.1 between
        /// the limits in ArticleViewZoomIn and ArticleViewZoomOut.
        /// </summary>
        public static void OpenWindowArticleEditHighlightGrid(System.Windows.Window _parent, Article _article, FennevelArticle _da)
        {
            ArticleEditHighlightGrid ArticleEditHighlightGrid = new ArticleEditHighlightGrid();
            ArticleEditHighlightGrid.parentWindow = _parent;
            ArticleEditHighlightGrid.article = _article;
            ArticleEditHighlightGrid.dahamiarticle = _da;
            // Fixed starting ratio, set after _article because the setter reads the article size.
            ArticleEditHighlightGrid.dArticleViewRatio = 0.8;
            #region 리스트 배율 콤보박스 리스트 등록
            // The static list is filled only on the first call; later editors reuse it.
            if (listRatio == null)
            {
                listRatio = new List<int>();
                listRatio.Add(30);
                listRatio.Add(40);
                listRatio.Add(50);
                listRatio.Add(60);
                listRatio.Add(70);
                listRatio.Add(80);
                listRatio.Add(90);
                listRatio.Add(100);
                listRatio.Add(120);
                listRatio.Add(140);
                listRatio.Add(160);
                listRatio.Add(180);
                listRatio.Add(200);
            }
            #endregion
            #region 컨텍스트 메뉴 설정
            // The menu setup matches the in-view overload: delete removes the clicked marker from
            // colMarker, and color change opens MakerColorChange for it.
            ContextMenu cm = new ContextMenu();
            MenuItem delMenu = new MenuItem() { Header = "삭제" };
            delMenu.Click += (s, e) =>
            {
                ArticleEditHighlightGrid.colMarker.Remove((s as MenuItem).DataContext as Marker);
            };
            cm.Items.Add(delMenu);
            MenuItem changeMenu = new MenuItem() { Header = "색상 변경" };
            changeMenu.Click += (s, e) =>
            {
                try
                {
                    MenuItem menuItem = s as MenuItem;
                    if (menuItem == null)
                        return;
                    ArticleEditHighlightGrid menuTarget = menuItem.Parent is ContextMenu ? (menuItem.Parent as ContextMenu).PlacementTarget as ArticleEditHighlightGrid : null;
                    if (menuTarget == null)
                        return;
                    ArticleEditHighlightGrid editorGrid = menuItem.Parent is ContextMenu ? FennevelTools.FindAncestor<ArticleEditHighlightGrid>(menuTarget) : null;
                    if (editorGrid == null)
                        return;
                    Marker marker = (s as MenuItem).DataContext as Marker;
                    if (marker != null)
                        editorGrid.MakerColorChange(marker);
                }
                catch (Exception exx)
                {
                    Trace.WriteLine(exx.Message);
                }
            };
            cm.Items.Add(changeMenu);
            ArticleEditHighlightGrid.FennevelImageGrid.Highlight.Focusable = true;
            // The same overlap rule applies as in the other overload: the last matching marker
            // index decides the menu's DataContext.
            ArticleEditHighlightGrid.FennevelImageGrid.Highlight.MouseRightButtonDown += (s, e) =>     // 오른쪽 버튼 클릭
            {
                for (int i = 0; i < ArticleEditHighlightGrid.FennevelImageGrid.Highlight.Items.Count; i++)
                {
                    ListBoxItem item = ArticleEditHighlightGrid.FennevelImageGrid.Highlight.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                    Point point = MouseUtilities.GetMousePosition(item);
                    Rect itemRect = new Rect(0, 0, item.ActualWidth, item.ActualHeight);
                    if (itemRect.Contains(point))
                    {
                        cm.IsOpen = true;
                        cm.DataContext = item.DataContext;
                        cm.PlacementTarget = ArticleEditHighlightGrid;
                    }
                }
            };
            #endregion
            #region 바인딩 설정
            ArticleEditHighlightGrid.SetDefaultBinding(_article, _da);
            #endregion
            Grid.SetRow(ArticleEditHighlightGrid, 2);
            Grid.SetRowSpan(ArticleEditHighlightGrid, 3);
            // Replacing the window's content makes this editor the only thing shown in _parent.
            _parent.Content = ArticleEditHighlightGrid;
        }
        #endregion
        /// <summary>
        /// Button zoom passes false, so the scroll offsets are rescaled instead of anchored at the
        /// mouse.
        /// </summary>
        private void ExpendButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0001");
            ArticleViewZoomIn(false);
        }

        private void ReduceButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0002");
            ArticleViewZoomOut(false);
        }
        #region 마커 저장버튼 클릭 이벤트
        /// <summary>
        /// Commits colMarker to the article or the FennevelArticle, raises change notifications and
        /// closes the editor.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // A marker being edited is held outside colMarker, so it is put back first; otherwise
            // it would be lost on save.
            if (SelectedMarker != null)
            {
                colMarker.Add(SelectedMarker);
            }
            #region 기사 타입에 따른 마커 저장
            if (dahamiarticle == null)
            {
                // The article's collection is cleared and refilled with the same Marker objects
                // held in colMarker.
                article.colMarker.Clear();
                foreach (Marker m in colMarker)
                {
                    article.colMarker.Add(m);
                }
            }
            else
            {
                // A split article, or a parent with more than one FennevelArticle, gets the same
                // markers written to every sibling.
                if (dahamiarticle.strSplitGUID != "" || dahamiarticle.ParentArticle.colFennevelArticle.Count > 1)
                {
                    Article parentArticle = dahamiarticle.ParentArticle;
                    if (parentArticle != null)
                    {
                        // Each sibling receives the same Marker objects, and each raises its own
                        // colMarker change.
                        foreach (FennevelArticle da in parentArticle.colFennevelArticle)
                        {
                            da.colMarker.Clear();
                            foreach (Marker m in colMarker)
                            {
                                da.colMarker.Add(m);
                            }
                            da.OnPropertyChanged("colMarker");
                        }
                    }
                }
                else
                {
                    dahamiarticle.colMarker.Clear();
                    foreach (Marker m in colMarker)
                    {
                        dahamiarticle.colMarker.Add(m);
                    }
                    dahamiarticle.OnPropertyChanged("colMarker");
                }
            }
            #endregion
            #region 로그 작성
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0008");
            #endregion
            // The article is notified even when the markers went to a FennevelArticle.
            article.OnPropertyChanged("colMarker");
            // Only the in-view editor has an articleView to refresh.
            if (articleView != null)
                articleView.OnPropertyChanged("article");
            // Closes the editor after saving; Cancel comes straight here.
            UnInitArticleEditHighlightGrid();
        }
        #endregion
        #region 마커 취소버튼 이벤트
        /// <summary>
        /// Closes without writing colMarker back, which discards all edits.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            UnInitArticleEditHighlightGrid();
        }
        #endregion
        #region 컨트롤그리드 내부 포커스 변화에 따른 이벤트
        private void Grid_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Changes the zoom to dRate and repositions the scroll viewer. With bWheel false it scales
        /// the old offsets: an offset of 200 at ratio 1.0 becomes 220 at 1.1. With bWheel true it
        /// keeps the image point under the mouse in place; the panel is sized to the image only
        /// along axes where the image exceeds the viewport, and only those axes scroll.
        /// </summary>
        public void CalcArticleViewRatio(Boolean bWheel, double dRate)
        {
            #region 배율이 변경되지 않았으면
            // Equal ratios return early, so repeated clicks at a limit do nothing.
            if (dArticleViewRatio.Equals(dRate))
                return;
            #endregion
            #region 이전 스크롤 위치 포인트 체크
            // Offsets are computed with the old ratio before dArticleViewRatio changes on the next
            // line; this order matters.
            System.Windows.Point p = new System.Windows.Point(this.ArticleViewScroll.HorizontalOffset / dArticleViewRatio * dRate, this.ArticleViewScroll.VerticalOffset / dArticleViewRatio * dRate);
            #endregion
            // The setter resizes FennevelImageGrid at once, but layout has not run yet, so the
            // panel's ActualWidth and ActualHeight read below still hold the old size.
            dArticleViewRatio = dRate;
            System.Windows.Point scrollPointLocation = System.Windows.Input.Mouse.GetPosition(this.ArticleViewScroll);
            // The mouse position in the panel is taken before the resize, in old content
            // coordinates.
            System.Windows.Point contentMousePointLocation = System.Windows.Input.Mouse.GetPosition(this.ArticleImagePanel);
            #region 현재 이미지 패널 사이즈 정보 저장
            System.Windows.Size curPanelSize = new System.Windows.Size(this.ArticleImagePanel.ActualWidth, this.ArticleImagePanel.ActualHeight);
            #endregion
            #region 확장 사이즈를 구할 수 있으면
            System.Windows.Size exSize = new System.Windows.Size(0, 0);
            #endregion
            #region 스크롤뷰어의 가로 길이에 그림의 가로 길이를 뺀 값이 0보다 작으면 → 배율 100% 이상이면
            // If the scaled image is wider than the viewport, the panel takes the image width so
            // there is room to scroll; otherwise NaN lets the panel size itself to fill the
            // viewer.
            if (this.ArticleViewScroll.ActualWidth - this.FennevelImageGrid.Width < 0)
            {
                #region 이미지 패널의 가로사이즈를 이미지에 맞춘 비율로 변경
                ArticleImagePanel.Width = this.FennevelImageGrid.Width;
                #endregion
                #region 가로에 이미지 비율 확장된 패널의 이전 비율로부터의 비율을 구해서 저장
                exSize.Width = this.FennevelImageGrid.Width;
                #endregion
            }
            #region 아니면
            else
            {
                #region 이미지패널 가로사이즈를 비운다. (전체 화면에 맞추게 됨)
                ArticleImagePanel.Width = System.Double.NaN;
                #endregion
            }
            #endregion
            #endregion
            #region 스크롤뷰어의 세로 길이에 그림의 세로길이를 뺀 값이 0보다 작으면 → 배율 100% 이상이면
            // The same rule applies to height.
            if (ArticleViewScroll.ActualHeight - this.FennevelImageGrid.Height < 0)
            {
                #region 이미지 패널의 세로사이즈를 이미지에 맞춘 비율로 변경
                ArticleImagePanel.Height = this.FennevelImageGrid.Height;
                #endregion
                #region 세로에 이미지 비율 확장된 패널의 이전 비율로부터의 비율을 구해서 저장
                exSize.Height = this.FennevelImageGrid.Height;
                #endregion
            }
            #region 아니면
            else
            {
                #region 이미지패널 세로사이즈를 비운다. (전체 화면에 맞추게 됨)
                ArticleImagePanel.Height = System.Double.NaN;
                #endregion
            }
            #endregion
            #endregion
            #region 포인트 변경비율을 기본값으로 사전에 설정
            // A factor stays 0 on an axis that fits, which makes the new position 0 and skips
            // scrolling on that axis.
            double dPointWChange = 0.0;
            double dPointHChange = 0.0;
            #endregion
            #region 가로방향 확장 사이즈 값이 0보다 크면
            if (exSize.Width > 0)
            {
                #region 사이즈를 기존패널 사이즈로 나눠서 변경비율을 구한다.
                // New width divided by old panel width; an 1100-wide image in a panel that was
                // 1000 wide gives 1.1.
                dPointWChange = exSize.Width / curPanelSize.Width;
                #endregion
            }
            #endregion
            #region 세로방향 확장 사이즈 값이 0보다 크면
            if (exSize.Height > 0)
            {
                #region 사이즈를 기존패널 사이즈로 나눠서 변경비율을 구한다.
                dPointHChange = exSize.Height / curPanelSize.Height;
                #endregion
            }
            #endregion
            #region 이미지 확장 사이즈에 대한 기존 이미지 현재 스크롤 위치 비율 구함
            // Scales the mouse's old content position into the new content size; a mouse at X 500
            // with a factor of 1.1 gives 550.
            double newX = contentMousePointLocation.X * dPointWChange;
            double newY = contentMousePointLocation.Y * dPointHChange;
            #endregion
            // Forces layout so the scroll viewer knows the new extent before offsets are set.
            ArticleViewScroll.UpdateLayout();
            #region 만약 위치조정값이 0보다 크고/또는 작으면
            if (newX > 0 && bWheel)
            {
                #region 이미지 스크롤 현재위치에서 마우스 위치만큼 뺀다.
                // Subtracting the mouse's viewport position keeps the same image point under the
                // cursor: 550 minus a viewport X of 300 scrolls to 250.
                newX -= scrollPointLocation.X;
                #endregion
                #region 이미지 스크롤 위치 이동
                ArticleViewScroll.ScrollToHorizontalOffset(newX);
                #endregion
            }
            if (newY > 0 && bWheel)
            {
                #region 이미지 스크롤 현재위치에서 마우스 위치만큼 뺀다.
                newY -= scrollPointLocation.Y;
                #endregion
                #region 이미지 스크롤 위치 이동
                ArticleViewScroll.ScrollToVerticalOffset(newY);
                #endregion
            }
            // Non-wheel zoom restores the offsets that were rescaled before the change.
            if (!bWheel)
            {
                ArticleViewScroll.ScrollToHorizontalOffset(p.X);
                ArticleViewScroll.ScrollToVerticalOffset(p.Y);
            }
            #endregion
        }

        #region 입력 마우스 휠에 의한 이벤트
        /// <summary>
        /// Zooms only while Ctrl is held; a negative Delta zooms out. Handled is set so the
        /// enclosing scroll viewer does not also scroll.
        /// </summary>
        private void ArticleImagePanel_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (e.Delta < 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-043-M-0002");
                    ArticleViewZoomOut(true);
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("E-043-M-0001");
                    ArticleViewZoomIn(true);
                }
                e.Handled = true;
            }
        }
        #endregion
        #region 보드 확대
        /// <summary>
        /// Standalone editors step up by 0.1 until the ratio reaches 2. In a view, the first value
        /// in articleView.colDoubleArticleViewRatio larger than the current ratio is used, which
        /// steps to the next level only when the values enumerate in ascending order; at the
        /// largest value nothing happens.
        /// </summary>
        private void ArticleViewZoomIn(Boolean bWheel)
        {
            if (articleView == null)
            {
                if (dArticleViewRatio >= 2)
                    return;
                CalcArticleViewRatio(bWheel, dArticleViewRatio + 0.1);
            }
            else
            {
                foreach (int item in articleView.colDoubleArticleViewRatio.Keys)
                {
                    if (articleView.colDoubleArticleViewRatio[item] > dArticleViewRatio)
                    {
                        CalcArticleViewRatio(bWheel, articleView.colDoubleArticleViewRatio[item]);
                        break;
                    }
                }
            }
        }
        #endregion
        #region 보드 축소
        /// <summary>
        /// Standalone editors step down by 0.1 and stop once the ratio is 0.2 or less. In a view,
        /// it walks the ratio table and uses the value just before the first one that is not
        /// smaller than the current ratio; if the first table value already qualifies, no smaller
        /// level exists and it returns.
        /// </summary>
        private void ArticleViewZoomOut(Boolean bWheel)
        {
            if (articleView == null)
            {
                if (dArticleViewRatio <= 0.2)
                    return;
                CalcArticleViewRatio(bWheel, dArticleViewRatio - 0.1);
            }
            else
            {
                // prevrat stays 0.0 until a table value has been passed, and 0.0 marks that case.
                double prevrat = 0.0;
                foreach (int item in articleView.colDoubleArticleViewRatio.Keys)
                {
                    if (articleView.colDoubleArticleViewRatio[item] >= dArticleViewRatio)
                    {
                        if (prevrat.Equals(0.0))
                            return;
                        CalcArticleViewRatio(bWheel, prevrat);
                        break;
                    }
                    prevrat = articleView.colDoubleArticleViewRatio[item];
                }
            }
        }
        #endregion

        #region 지면기사 그리드 왼쪽 마우스 버튼 셀렉션 나타내기
        /// <summary>
        /// 현 패널에 대한 블록 그리기 요청자
        /// </summary>
        SelectionAdorner HighlightAdorner;
        /// <summary>
        /// 현 블록 수정에 대한 요청자
        /// </summary>
        SelectionAdorner HighlightModifyAdorner;
        /// <summary>
        /// Starts an interaction when the press is over the panel or the image. If a marker is
        /// being edited and the press lands inside its adorner, a drag begins; a press outside ends
        /// that edit. With no edit active, the press either selects the marker under the mouse,
        /// taking it out of colMarker and showing it in HighlightModifyAdorner, or begins a new
        /// rubber band in HighlightAdorner using the current pen mode.
        /// </summary>
        void ArticleImagePanel_PreviewMouseLeftButtonDown(Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            #region 형광펜 패널이 있으면
            if (ArticleImagePanel.IsMouseOver || FennevelImageGrid.IsMouseOver)
            {
                #region 블록 수정이 활성화되어 있으면
                if (HighlightModifyAdorner != null)
                {
                    #region 형광펜 색션이 누른 위치에 포함되면
                    // Hit-tests the press against the edit adorner's rectangle in
                    // FennevelImageGrid coordinates.
                    Point start = HighlightModifyAdorner.StartPosition;
                    Point end = HighlightModifyAdorner.EndPosition;
                    Point MouseLocation = MouseUtilities.GetMousePosition(FennevelImageGrid);
                    Rect rect = new Rect(start.X, start.Y, end.X - start.X, end.Y - start.Y);
                    if (rect.Contains(MouseLocation))
                    {
                        HighlightModifyAdornerPressed = true;
                        // Window-relative position, which is the reference point for the drag
                        // deltas in PreviewMouseMove.
                        lastMousePoint = e.GetPosition(null);
                    }
                    #endregion
                    #region 아니면
                    else
                    {
                        SelectionAdorner.UnInitSelectionAdorner(HighlightModifyAdorner, sender as UIElement);
                        // Nulling the field lets the next block run in this same press, which
                        // returns the old selected marker to colMarker before hit-testing again.
                        HighlightModifyAdorner = null;
                    }
                    #endregion
                }
                #endregion
                #region 아니면
                if (HighlightModifyAdorner == null)
                {
                    HighlightModifyAdornerPressed = false;
                    #region 현재 선택된 마커가 있으면
                    if (SelectedMarker != null)
                    {
                        #region 컬렉션에 다시 추가한다.
                        colMarker.Add(SelectedMarker);
                        #endregion
                    }
                    #endregion
                    #region 현재 선택된 마커 초기화
                    SelectedMarker = null;
                    #endregion
                    #region 선택된 마커를 새로 찾는다.
                    // Hit-tests every generated marker container; with overlapping markers, the
                    // last matching index becomes the selection.
                    for (int i = 0; i < FennevelImageGrid.Highlight.Items.Count; i++)
                    {
                        // 형광펜 리스트에서 ListBoxItem을 찾은 후에 DataContext를 찾아 해당 객체를 리턴시키기
                        ListBoxItem item = FennevelImageGrid.Highlight.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                        Point point = MouseUtilities.GetMousePosition(item);
                        Rect itemRect = new Rect(0, 0, item.ActualWidth, item.ActualHeight);
                        if (itemRect.Contains(point))
                        {
                            Marker marker = item.DataContext as Marker;
                            if (marker != null)
                                SelectedMarker = marker;
                        }
                    }
                    #endregion
                    #region 선택된 마커가 있으면
                    if (SelectedMarker != null)
                    {
                        #region 컬렉션에서 선택된 마커를 제거한다.
                        // The selected marker leaves colMarker so only the adorner shows it while
                        // it moves. The other paths that end the edit add it back, while the
                        // Delete key leaves it out.
                        colMarker.Remove(SelectedMarker);
                        #endregion
                        #region 블록 수정 adonor가 없으면
                        if (HighlightModifyAdorner == null)
                        {
                            HighlightModifyAdorner = new SelectionAdorner(sender as UIElement, SelectionAdorner.SelectionAdornerType.FillRect);
                            // Focus moves back to ArticleImagePanel when the mouse leaves the
                            // adorner, keeping keyboard input such as Escape and Delete inside
                            // this grid.
                            HighlightModifyAdorner.MouseLeave += (se, ev) =>
                            {
                                ArticleImagePanel.Focus();
                            };
                        }
                        #endregion
                        #region 선택된 마커 모드 타입에 따른 설정
                        // Each mode shows the marker's own color; line markers keep their visible
                        // color in MarkerFillBrush, matching how they are created on mouse up.
                        if (SelectedMarker.mode == Marker.MakerMode.FillMode)
                        {
                            HighlightModifyAdorner.SetMode(SelectionAdorner.SelectionAdornerType.MarkerSelectFillRect);
                            HighlightModifyAdorner.fillColor = SelectedMarker.MarkerFillBrush.Color;
                            HighlightModifyAdorner.Opacity = 1.0;
                        }
                        else if (SelectedMarker.mode == Marker.MakerMode.StrokeMode)
                        {
                            HighlightModifyAdorner.SetMode(SelectionAdorner.SelectionAdornerType.MarkerSelectStrokeRect);
                            HighlightModifyAdorner.strokeColor = SelectedMarker.MarkerStrokeBrush.Color;
                            HighlightModifyAdorner.Opacity = 1.0;
                        }
                        else if (SelectedMarker.mode == Marker.MakerMode.LineMode)
                        {
                            HighlightModifyAdorner.SetMode(SelectionAdorner.SelectionAdornerType.MarkerSelectLine);
                            HighlightModifyAdorner.fillColor = SelectedMarker.MarkerFillBrush.Color;
                            HighlightModifyAdorner.Opacity = 1.0;
                        }
                        #endregion
                        #region 블록 수정 초기화
                        SelectionAdorner.InitSelectionAdorner(HighlightModifyAdorner, sender as UIElement);
                        #endregion
                        #region 이미지 패널에 위치에 맞게 현재 선택된 마커가 있는 좌표로 이동
                        // TranslatePoint gives the panel's origin in image-grid coordinates, and
                        // subtracting it moves the marker's scaled rectangle into panel
                        // coordinates. For example, Left 100 at ratio 0.8 with the panel origin at
                        // X -20 puts the adorner at X 100.
                        Point ptOffset = new Point(0, 0);
                        ptOffset = ArticleImagePanel.TranslatePoint(ptOffset, this.FennevelImageGrid);
                        HighlightModifyAdorner.StartPosition = new Point(SelectedMarker.Left * dArticleViewRatio - ptOffset.X, SelectedMarker.Top * dArticleViewRatio - ptOffset.Y);
                        HighlightModifyAdorner.EndPosition = new Point((SelectedMarker.Left + SelectedMarker.Width) * dArticleViewRatio - ptOffset.X, (SelectedMarker.Top + SelectedMarker.Height) * dArticleViewRatio - ptOffset.Y);
                        HighlightModifyAdorner.UpdateLocation();
                        #endregion
                        #region 마우스 마지막 위치 저장
                        // The selecting press also starts a drag, so the marker can be moved
                        // without a second click.
                        HighlightModifyAdornerPressed = true;
                        lastMousePoint = e.GetPosition(null);
                        #endregion
                    }
                    #endregion
                    #region 아니면
                    else
                    {
                        #region 블록 수정 adonor가 없으면
                        // The draw adorner is created on the first press and reused until it is
                        // torn down.
                        if (HighlightAdorner == null)
                        {
                            HighlightAdorner = new SelectionAdorner(sender as UIElement, SelectionAdorner.SelectionAdornerType.FillRect);
                        }
                        #endregion
                        #region 선택된 마커 모드 타입에 따른 설정
                        // The mode flags are inverted: the mode whose flag is false is the active
                        // one, and its button is disabled through the Grid_Loaded bindings. If no
                        // flag is false, the adorner keeps the type it was created with.
                        if (IsFillRectButtonMode == false)
                        {
                            HighlightAdorner.SetMode(SelectionAdorner.SelectionAdornerType.FillRect);
                        }
                        else if (IsStrokeRectButtonMode == false)
                        {
                            HighlightAdorner.SetMode(SelectionAdorner.SelectionAdornerType.StrokeRect);
                        }
                        else if (IsLineButtonMode == false)
                        {
                            HighlightAdorner.SetMode(SelectionAdorner.SelectionAdornerType.Line);
                        }
                        #endregion
                        #region 블록 수정 초기화
                        SelectionAdorner.InitSelectionAdorner(HighlightAdorner, sender as UIElement);
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region 지면기사 그리드 왼쪽 마우스 버튼 뗄 때 블록 그리기 업데이트
        /// <summary>
        /// Finishes the press. A drag of a selected marker just ends, since PreviewMouseMove
        /// already updated its rectangle. A finished rubber band becomes a new Marker in original
        /// image pixels and is added to colMarker. Releasing outside the panel and image ends any
        /// edit or drawing without adding a marker.
        /// </summary>
        void ArticleImagePanel_PreviewMouseLeftButtonUp(Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ArticleImagePanel.IsMouseOver || FennevelImageGrid.IsMouseOver)
            {
                #region 블록 수정이 활성화되어 있고 선택된 마커가 있고 선택된 마커음 누른 상태이면
                if (HighlightModifyAdorner != null && SelectedMarker != null && HighlightModifyAdornerPressed == true)
                {
                    #region 값 초기화
                    HighlightModifyAdornerPressed = false;
                    lastMousePoint = new Point(0, 0);
                    #endregion
                    return;
                }
                #endregion
                #region 아니면
                else
                {
                    #region 형광펜 색션이 활성화 되어 있으면
                    if (HighlightAdorner != null)
                    {
                        #region 형광펜 셀렉션 포인트 체크
                        // Band corners move from the sender's coordinates into FennevelImageGrid
                        // coordinates.
                        Point start = (sender as UIElement).TranslatePoint(HighlightAdorner.StartPosition, this.FennevelImageGrid);
                        Point end = (sender as UIElement).TranslatePoint(HighlightAdorner.EndPosition, this.FennevelImageGrid);
                        #endregion
                        #region 포인트 변경 처리
                        // Dragging up or left leaves start past end, so the corners are swapped
                        // per axis; the band is then clipped to the image.
                        if (start.X > end.X)
                        {
                            double temp = start.X;
                            start.X = end.X;
                            end.X = temp;
                        }
                        if (start.Y > end.Y)
                        {
                            double temp = start.Y;
                            start.Y = end.Y;
                            end.Y = temp;
                        }
                        if (start.X < 0)
                            start.X = 0;
                        if (start.Y < 0)
                            start.Y = 0;
                        if (end.X > FennevelImageGrid.ActualWidth)
                            end.X = FennevelImageGrid.ActualWidth;
                        if (end.Y > FennevelImageGrid.ActualHeight)
                            end.Y = FennevelImageGrid.ActualHeight;
                        // Dividing by the ratio converts to original image pixels. A drag from
                        // (300, 50) to (100, 250) at ratio 0.5 swaps to (100, 50)-(300, 250) and
                        // stores (200, 100)-(600, 500).
                        start.X = start.X / dArticleViewRatio;
                        start.Y = start.Y / dArticleViewRatio;
                        end.X = end.X / dArticleViewRatio;
                        end.Y = end.Y / dArticleViewRatio;
                        #endregion
                        #region 너무 작으면 선택 해제
                        // A click, or a band under 5 pixels on both sides, counts as no drawing,
                        // and the adorner is removed.
                        if ((end.X - start.X) < 5 && (end.Y - start.Y) < 5)
                        {
                            SelectionAdorner.UnInitSelectionAdorner(HighlightAdorner, sender as UIElement);
                            HighlightAdorner = null;
                            return;
                        }
                        #endregion
                        #region 너무 작으면 처리
                        // A band that is thin on one side only is widened to 5 pixels there, so a
                        // line drag still makes a visible marker.
                        if ((end.X - start.X) < 5)
                            end.X = start.X + 5;
                        if ((end.Y - start.Y) < 5)
                            end.Y = start.Y + 5;
                        #endregion

                        #region 형광펜 채우기 타입에 맞게 형광펜 기능 추가
                        Marker marker = new Marker();
                        // Fill mode: the fill has FillOpacity alpha and the stroke has alpha 0, so
                        // only the fill shows.
                        if (IsFillRectButtonMode == false)
                        {
                            // The int casts truncate fractional pixels.
                            marker.markerRect = new System.Drawing.Rectangle((int)start.X, (int)start.Y, (int)(end.X - start.X), (int)(end.Y - start.Y));
                            marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                                (this.FillOpacity, (int)this.FillColor.R, (int)this.FillColor.G, (int)this.FillColor.B);
                            marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                                (0, (int)this.StrokeColor.R, (int)this.StrokeColor.G, (int)this.StrokeColor.B);
                            marker.mode = Marker.MakerMode.FillMode;
                        }
                        else if (IsStrokeRectButtonMode == false)
                        {
                            // Stroke mode: the fill alpha is 0 and the stroke uses StrokeOpacity,
                            // which gives an outline only.
                            marker.markerRect = new System.Drawing.Rectangle((int)start.X, (int)start.Y, (int)(end.X - start.X), (int)(end.Y - start.Y));
                            marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                                (0, (int)this.FillColor.R, (int)this.FillColor.G, (int)this.FillColor.B);
                            marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                                (this.StrokeOpacity, (int)this.StrokeColor.R, (int)this.StrokeColor.G, (int)this.StrokeColor.B);
                            marker.mode = Marker.MakerMode.StrokeMode;
                        }
                        else
                        {
                            // Line mode: the stroke pen color and StrokeOpacity go into the fill
                            // slot, and the stroke slot gets alpha 0. MakerColorChange and
                            // ColorSetButton_Click read and write line markers with the same swap.
                            marker.markerRect = new System.Drawing.Rectangle((int)start.X, (int)start.Y, (int)(end.X - start.X), (int)(end.Y - start.Y));
                            marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                                (this.StrokeOpacity, (int)this.StrokeColor.R, (int)this.StrokeColor.G, (int)this.StrokeColor.B);
                            marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                                (0, (int)this.FillColor.R, (int)this.FillColor.G, (int)this.FillColor.B);
                            marker.mode = Marker.MakerMode.LineMode;
                        }
                        colMarker.Add(marker);
                        #endregion
                    }
                    #endregion
                }
                #endregion
                #region 형광펜 색션 초기화
                #region 블록 수정 초기화
                // Reached after drawing and also when HighlightAdorner was already null; the field
                // is nulled so the next press builds a new band.
                SelectionAdorner.UnInitSelectionAdorner(HighlightAdorner, sender as UIElement);
                HighlightAdorner = null;
                #endregion
                #endregion
            }
            else
            {
                #region 블록수정 adorner가 있으면
                // Outside the panel, a marker edit ends and its marker is put back into colMarker.
                if (HighlightModifyAdorner != null)
                {
                    try
                    {
                        #region 블록 수정 초기화
                        SelectionAdorner.UnInitSelectionAdorner(HighlightModifyAdorner, sender as UIElement);
                        #endregion
                        #region 값 및 객체 초기화
                        HighlightModifyAdorner = null;
                        HighlightModifyAdornerPressed = false;
                        lastMousePoint = new Point(0, 0);
                        #endregion
                        #region 현재 선택된 마커가 있으면
                        if (SelectedMarker != null)
                        {
                            #region 컬렉션에 다시 추가한다.
                            colMarker.Add(SelectedMarker);
                            #endregion
                        }
                        #endregion
                        #region 현재 선택된 마커 초기화
                        SelectedMarker = null;
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
                #endregion
                #region 아니면
                else
                {
                    #region 블록 수정 adorner가 없으면
                    // Otherwise an unfinished band is discarded.
                    if (HighlightAdorner != null)
                    {
                        try
                        {
                            #region 블록 수정 초기화
                            SelectionAdorner.UnInitSelectionAdorner(HighlightAdorner, sender as UIElement);
                            #endregion
                            #region 값 및 객체 초기화
                            HighlightAdorner = null;
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    #endregion
                }
                #endregion
            }
        }
        #endregion
        #region 마커 수정값을 위한 포인트 정의
        /// <summary>
        /// The marker being edited. While set, it is out of colMarker and shown only by
        /// HighlightModifyAdorner.
        /// </summary>
        Marker SelectedMarker;
        #endregion
        #region 마커 수정을 위한 마우스 누름 변수 및 위치값 저장
        /// <summary>
        /// True between a press on the edit adorner and the matching release; PreviewMouseMove
        /// moves the marker only while it is true.
        /// </summary>
        bool HighlightModifyAdornerPressed;
        /// <summary>
        /// Last mouse position relative to the window, used for drag deltas; reset to (0, 0) when a
        /// drag ends.
        /// </summary>
        Point lastMousePoint;
        #endregion
        #region 지면 기사 왼쪽 마우스 버튼 누른채로 블록 만들기
        /// <summary>
        /// Moves the selected marker while its drag is active, or stretches the rubber band while
        /// drawing. The marker's rectangle is recomputed on every move, so releasing needs no extra
        /// step.
        /// </summary>
        void ArticleImagePanel_PreviewMouseMove(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            #region 블록 수정
            if (ArticleImagePanel.IsMouseOver)
            {
                #region 블록 수정이면
                if (HighlightModifyAdorner != null && HighlightModifyAdornerPressed == true)
                {
                    #region 형광펜 색션 각각의 포인트
                    Point start = HighlightModifyAdorner.StartPosition;
                    Point end = HighlightModifyAdorner.EndPosition;
                    Point now = e.GetPosition(null);
                    #endregion
                    #region 현재 위치와 마지막 클릭 위치의 차 계산
                    // Previous minus current, so subtracting the delta shifts the adorner with the
                    // mouse: from (200, 100) to (210, 95) the delta is (-10, 5), and the adorner
                    // moves 10 right and 5 up.
                    Vector delta = lastMousePoint - now;
                    #endregion
                    #region 왼쪽 버튼이 눌려져 있는 상태면
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        #region 형광펜 시작과 끝 위치 재계산
                        HighlightModifyAdorner.StartPosition = new Point(start.X - delta.X, start.Y - delta.Y);
                        HighlightModifyAdorner.EndPosition = new Point(end.X - delta.X, end.Y - delta.Y);
                        #endregion
                        #region 형광펜 수정위치 초기화
                        HighlightModifyAdorner.UpdateLocation();
                        #endregion
                        #region 마우스 마지막 클릭 위치 다시 저장
                        lastMousePoint = now;
                        #endregion
                        #region 수정된 형광펜 셀렉션 포인트 체크
                        // The same translate, order, clip and divide steps as on mouse up turn the
                        // moved adorner into original image pixels. Only the stored rectangle is
                        // clipped; the adorner itself can still be dragged past the image edge.
                        start = (sender as UIElement).TranslatePoint(HighlightModifyAdorner.StartPosition, this.FennevelImageGrid);
                        end = (sender as UIElement).TranslatePoint(HighlightModifyAdorner.EndPosition, this.FennevelImageGrid);
                        #endregion
                        #region 포인트 변경 처리
                        if (start.X > end.X)
                        {
                            double temp = start.X;
                            start.X = end.X;
                            end.X = temp;
                        }
                        if (start.Y > end.Y)
                        {
                            double temp = start.Y;
                            start.Y = end.Y;
                            end.Y = temp;
                        }
                        if (start.X < 0)
                            start.X = 0;
                        if (start.Y < 0)
                            start.Y = 0;
                        if (end.X > FennevelImageGrid.ActualWidth)
                            end.X = FennevelImageGrid.ActualWidth;
                        if (end.Y > FennevelImageGrid.ActualHeight)
                            end.Y = FennevelImageGrid.ActualHeight;
                        start.X = start.X / dArticleViewRatio;
                        start.Y = start.Y / dArticleViewRatio;
                        end.X = end.X / dArticleViewRatio;
                        end.Y = end.Y / dArticleViewRatio;
                        #endregion
                        #region 너무 작으면 처리
                        // Unlike drawing, no marker is dropped here; each side is kept at least 5
                        // pixels.
                        if ((end.X - start.X) < 5)
                            end.X = start.X + 5;
                        if ((end.Y - start.Y) < 5)
                            end.Y = start.Y + 5;
                        #endregion
                        #region 수정된 포인트를 마커Rect에 그림
                        // SelectedMarker is out of colMarker at this point, so the change is seen
                        // through the adorner until the marker is put back.
                        SelectedMarker.markerRect = new System.Drawing.Rectangle((int)start.X, (int)start.Y,
                            (int)(end.X - start.X), (int)(end.Y - start.Y));
                        #endregion
                    }
                    #endregion
                }
                #endregion
                #region 블록 채움 OR 블록 한 줄
                else if (HighlightAdorner != null)
                {
                    #region 블록 채움
                    // While the adorner reports it is selecting, the band's end follows the mouse
                    // in the sender's coordinates.
                    if (HighlightAdorner.IsSelecting == true)
                    {
                        HighlightAdorner.EndPosition = Mouse.GetPosition(sender as UIElement);
                        Rect rect = new Rect(HighlightAdorner.StartPosition, HighlightAdorner.EndPosition);
                        HighlightAdorner.UpdateLocation();
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region 형광펜 그리기 모드 설정
        #region 채우기 모드
        /// <summary>
        /// Inverted flag: false means fill mode is active. It starts false, so fill is the default
        /// mode.
        /// </summary>
        private bool _IsFillRectButtonMode = false;
        public bool IsFillRectButtonMode
        {
            get
            {
                return _IsFillRectButtonMode;
            }
            set
            {
                _IsFillRectButtonMode = value;
                this.OnPropertyChanged("IsFillRectButtonMode");
            }
        }
        #endregion
        #region 선그리기 모드 확인
        /// <summary>
        /// Inverted flag: false means outline mode is active.
        /// </summary>
        private bool _IsStrokeRectButtonMode = true;
        public bool IsStrokeRectButtonMode
        {
            get
            {
                return _IsStrokeRectButtonMode;
            }
            set
            {
                _IsStrokeRectButtonMode = value;
                this.OnPropertyChanged("IsStrokeRectButtonMode");
            }
        }
        #endregion
        #region 밑줄그리기 모드 확인
        /// <summary>
        /// Inverted flag: false means underline mode is active.
        /// </summary>
        private bool _IsLineButtonMode = true;
        public bool IsLineButtonMode
        {
            get
            {
                return _IsLineButtonMode;
            }
            set
            {
                _IsLineButtonMode = value;
                this.OnPropertyChanged("IsLineButtonMode");
            }
        }
        #endregion
        #region 채우기 모드 셋팅
        /// <summary>
        /// Each mode button sets its own flag false and the other two true, so exactly one mode is
        /// active afterward.
        /// </summary>
        private void FillRectModeButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0003");
            IsFillRectButtonMode = false;
            IsStrokeRectButtonMode = true;
            IsLineButtonMode = true;
        }
        #endregion
        #region 선 그리기 모드 셋팅
        private void StrokeRectModeButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0004");
            IsFillRectButtonMode = true;
            IsStrokeRectButtonMode = false;
            IsLineButtonMode = true;
        }
        #endregion
        #region 밑줄 그리기 모드 셋팅
        private void LineModeButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0005");
            IsFillRectButtonMode = true;
            IsStrokeRectButtonMode = true;
            IsLineButtonMode = false;
        }
        #endregion
        /// <summary>
        /// After confirmation, clears the working copy only; the article keeps its markers unless
        /// Save follows.
        /// </summary>
        private void AllDelButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxResult.Cancel == CustomMessageBox.Show("모든 형광펜을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                return;
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0006");
            colMarker.Clear();
        }
        #endregion

        #region 로드 시 버튼과 os형광펜 모드 설정 바인딩
        /// <summary>
        /// Binds each mode button's IsEnabled to its flag, so the active mode's button (flag false)
        /// is disabled and the other two stay clickable.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            #region 버튼
            Binding bindingFillRect = new Binding("IsFillRectButtonMode");
            bindingFillRect.Source = this;
            FillRectModeButton.SetBinding(ImageButton.IsEnabledProperty, bindingFillRect);

            Binding bindingStrokeRect = new Binding("IsStrokeRectButtonMode");
            bindingStrokeRect.Source = this;
            StrokeRectModeButton.SetBinding(ImageButton.IsEnabledProperty, bindingStrokeRect);

            Binding bindingLine = new Binding("IsLineButtonMode");
            bindingLine.Source = this;
            LineModeButton.SetBinding(ImageButton.IsEnabledProperty, bindingLine);
            #endregion
        }
        #endregion

        /// <summary>
        /// A right press on the panel ends any marker edit or drawing through ResetAdorner.
        /// </summary>
        private void ArticleImagePanel_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetAdorner();
        }

        /// <summary>
        /// Escape cancels the same way ResetAdorner does. Delete ends an edit without returning
        /// SelectedMarker to colMarker, so the selected marker is dropped from the working copy.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    {
                        ResetAdorner();
                        break;
                    }
                case Key.Delete:
                    {
                        if (HighlightModifyAdorner != null && SelectedMarker != null)
                        {
                            try
                            {
                                #region 블록 수정 초기화
                                SelectionAdorner.UnInitSelectionAdorner(HighlightModifyAdorner, ArticleImagePanel);
                                #endregion
                                #region 값 및 객체 초기화
                                HighlightModifyAdorner = null;
                                HighlightModifyAdornerPressed = false;
                                lastMousePoint = new Point(0, 0);
                                #endregion
                                #region 현재 선택된 마커 초기화
                                SelectedMarker = null;
                                #endregion
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                        break;
                    }
            }

        }

        /// <summary>
        /// Leaving the panel or the scroll viewer also cancels the current edit or drawing.
        /// </summary>
        private void ArticleImagePanel_MouseLeave(object sender, MouseEventArgs e)
        {
            ResetAdorner();
        }

        private void ArticleViewScroll_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ResetAdorner();
        }

        /// <summary>
        /// Ends any marker edit, putting SelectedMarker back into colMarker, and removes any
        /// unfinished band. The edit branch runs only when both the edit adorner and a selected
        /// marker exist. If removing an adorner throws, the error is traced and the rest of that
        /// branch is skipped.
        /// </summary>
        private void ResetAdorner()
        {
            #region 블록수정 adorner가 있으면
            if (HighlightModifyAdorner != null && SelectedMarker != null)
            {
                try
                {
                    #region 블록 수정 초기화
                    SelectionAdorner.UnInitSelectionAdorner(HighlightModifyAdorner, ArticleImagePanel);
                    #endregion
                    #region 값 및 객체 초기화
                    HighlightModifyAdorner = null;
                    HighlightModifyAdornerPressed = false;
                    lastMousePoint = new Point(0, 0);
                    #endregion
                    #region 현재 선택된 마커가 있으면
                    if (SelectedMarker != null)
                    {
                        #region 컬렉션에 다시 추가한다.
                        colMarker.Add(SelectedMarker);
                        #endregion
                    }
                    #endregion
                    #region 현재 선택된 마커 초기화
                    SelectedMarker = null;
                    #endregion
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
            #endregion
            #region 블록 그리기 adorner가 있으면
            if (HighlightAdorner != null)
            {
                try
                {
                    #region 블록 수정 초기화
                    SelectionAdorner.UnInitSelectionAdorner(HighlightAdorner, ArticleImagePanel);
                    #endregion
                    #region 값 및 객체 초기화
                    HighlightAdorner = null;
                    #endregion
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
            #endregion
        }

        #region 형광펜 채우기 색 설정
        /// <summary>
        /// 형광펜 색상 셋팅
        /// </summary>
        private void ColorSetButton_Click(object sender, RoutedEventArgs e)
        {
            #region 블록 수정 adorner가 있으면
            // Ends any marker edit first and returns its marker to colMarker, so a later recolor
            // of all markers includes it.
            if (HighlightModifyAdorner != null)
            {
                try
                {
                    #region 블록 수정 초기화
                    SelectionAdorner.UnInitSelectionAdorner(HighlightModifyAdorner, sender as UIElement);
                    #endregion
                    #region 값 및 객체 초기화
                    HighlightModifyAdorner = null;
                    HighlightModifyAdornerPressed = false;
                    lastMousePoint = new Point(0, 0);
                    #endregion
                    #region 현재 선택된 마커가 있으면
                    if (SelectedMarker != null)
                    {
                        #region 컬렉션에 다시 추가한다.
                        colMarker.Add(SelectedMarker);
                        #endregion
                    }
                    #endregion
                    #region 현재 선택된 마커 초기화
                    SelectedMarker = null;
                    #endregion
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
            #endregion
            GridWindow myWindow = null;
            try
            {
                // A containing GridWindow, if found, becomes the dialog owner; otherwise
                // parentWindow is used, and last of all the MainWindow.
                myWindow = FennevelTools.FindAncestor<GridWindow>(this);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            Log4NetUtil.ActionLogWriteToFile("E-029-B-0007");
            MarkerColorSetWindow mcsw = new MarkerColorSetWindow(window);
            if (myWindow != null)
                mcsw.Owner = myWindow;
            else if (parentWindow != null)
                mcsw.Owner = parentWindow;
            else
                mcsw.Owner = window;
            // The dialog starts from the current pen colors and alphas.
            mcsw.FillColor = this.FillColor;
            mcsw.FillOpacity = this.FillOpacity;
            mcsw.StrokeColor = this.StrokeColor;
            mcsw.StrokeOpacity = this.StrokeOpacity;

            mcsw.ResizeMode = ResizeMode.NoResize;
            // 메신저 창들보다 위에 뜨게 한다.
            mcsw.Topmost = true;
            // On OK, the pen colors change for markers drawn from then on; existing markers change
            // only if the user agrees to the next prompt.
            if (mcsw.ShowDialog() == true)
            {
                this.FillColor = mcsw.FillColor;
                this.FillOpacity = mcsw.FillOpacity;
                this.StrokeColor = mcsw.StrokeColor;
                this.StrokeOpacity = mcsw.StrokeOpacity;
                if (MessageBoxResult.Yes == CustomMessageBox.Show("현재 기사에 있는 모든 형광펜 색상에 적용하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, true))
                {
                    ObservableCollection<Marker> tmpColMarker = new ObservableCollection<Marker>();
                    // Each marker is recolored by mode with the same alpha rules used when markers
                    // are drawn, including the swap for line mode.
                    foreach (Marker marker in colMarker)
                    {
                        if (marker.mode == Marker.MakerMode.FillMode)
                        {
                            marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                                (this.FillOpacity, (int)this.FillColor.R, (int)this.FillColor.G, (int)this.FillColor.B);
                            marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                                (0, (int)this.StrokeColor.R, (int)this.StrokeColor.G, (int)this.StrokeColor.B);
                        }
                        else if (marker.mode == Marker.MakerMode.StrokeMode)
                        {
                            marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                                (0, (int)this.FillColor.R, (int)this.FillColor.G, (int)this.FillColor.B);
                            marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                                (this.StrokeOpacity, (int)this.StrokeColor.R, (int)this.StrokeColor.G, (int)this.StrokeColor.B);
                        }
                        else if (marker.mode == Marker.MakerMode.LineMode)
                        {
                            marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                                (this.StrokeOpacity, (int)this.StrokeColor.R, (int)this.StrokeColor.G, (int)this.StrokeColor.B);
                            marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                                (0, (int)this.FillColor.R, (int)this.FillColor.G, (int)this.FillColor.B);
                        }
                        tmpColMarker.Add(marker);
                    }
                    // Clearing and re-adding the same markers raises Reset and Add notifications
                    // on the collection the Highlight list is bound to, so the list rebuilds its
                    // items with the new colors.
                    colMarker.Clear();
                    foreach (Marker marker in tmpColMarker)
                    {
                        colMarker.Add(marker);
                    }
                    tmpColMarker.Clear();
                    tmpColMarker = null;
                }
            }

        }

        /// <summary>
        /// Opens the color dialog for one marker and recolors it on OK. The dialog is seeded from
        /// the marker's colors, and the alpha of the slot the mode does not use comes from
        /// settings. For line markers the slots are swapped, so the dialog's stroke shows the
        /// marker's visible color. Called from the context menu's color item.
        /// </summary>
        public void MakerColorChange(Marker marker)
        {
            GridWindow myWindow = null;
            try
            {
                myWindow = FennevelTools.FindAncestor<GridWindow>(this);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            MarkerColorSetWindow mcsw = new MarkerColorSetWindow(window);
            // The owner is a containing GridWindow when one is found, else MainWindow;
            // parentWindow is not used here.
            if (myWindow != null)
                mcsw.Owner = myWindow;
            else
                mcsw.Owner = window;
            // 메신저 창들보다 위에 뜨게 한다.
            mcsw.Topmost = true;
            if (marker.mode == Marker.MakerMode.FillMode)
            {
                mcsw.FillColor = System.Windows.Media.Color.FromRgb
                    (marker.colorMarkerFillColor.R, marker.colorMarkerFillColor.G, marker.colorMarkerFillColor.B);
                mcsw.FillOpacity = marker.colorMarkerFillColor.A;
                mcsw.StrokeColor = System.Windows.Media.Color.FromRgb
                    (marker.colorMarkerStrokeColor.R, marker.colorMarkerStrokeColor.G, marker.colorMarkerStrokeColor.B);
                mcsw.StrokeOpacity = this.window.setting.HighlightStrokeColor.A;
            }
            else if (marker.mode == Marker.MakerMode.StrokeMode)
            {
                mcsw.FillColor = System.Windows.Media.Color.FromRgb
                    (marker.colorMarkerFillColor.R, marker.colorMarkerFillColor.G, marker.colorMarkerFillColor.B);
                mcsw.FillOpacity = this.window.setting.HighlightFillColor.A;
                mcsw.StrokeColor = System.Windows.Media.Color.FromRgb
                    (marker.colorMarkerStrokeColor.R, marker.colorMarkerStrokeColor.G, marker.colorMarkerStrokeColor.B);
                mcsw.StrokeOpacity = marker.colorMarkerStrokeColor.A;
            }
            else if (marker.mode == Marker.MakerMode.LineMode)
            {
                mcsw.FillColor = System.Windows.Media.Color.FromRgb
                    (marker.colorMarkerStrokeColor.R, marker.colorMarkerStrokeColor.G, marker.colorMarkerStrokeColor.B);
                mcsw.FillOpacity = this.window.setting.HighlightFillColor.A;
                mcsw.StrokeColor = System.Windows.Media.Color.FromRgb
                    (marker.colorMarkerFillColor.R, marker.colorMarkerFillColor.G, marker.colorMarkerFillColor.B);
                mcsw.StrokeOpacity = marker.colorMarkerFillColor.A;
            }
            if (mcsw.ShowDialog() == true)
            {
                // The dialog values are copied into locals before the marker is recolored.
                System.Windows.Media.Color tmpfillColor = mcsw.FillColor;
                int tmpfillOpacity = mcsw.FillOpacity;
                System.Windows.Media.Color tmpstrokeColor = mcsw.StrokeColor;
                int tmpstrokeOpacity = mcsw.StrokeOpacity;
                // Removing and re-adding makes the list rebuild the marker's item, and the marker
                // ends up last in colMarker.
                colMarker.Remove(marker);
                if (marker.mode == Marker.MakerMode.FillMode)
                {
                    marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                        (tmpfillOpacity, (int)tmpfillColor.R, (int)tmpfillColor.G, (int)tmpfillColor.B);
                    marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                        (0, (int)tmpstrokeColor.R, (int)tmpstrokeColor.G, (int)tmpstrokeColor.B);
                }
                else if (marker.mode == Marker.MakerMode.StrokeMode)
                {
                    marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                        (0, (int)tmpfillColor.R, (int)tmpfillColor.G, (int)tmpfillColor.B);
                    marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                        (tmpstrokeOpacity, (int)tmpstrokeColor.R, (int)tmpstrokeColor.G, (int)tmpstrokeColor.B);
                }
                else if (marker.mode == Marker.MakerMode.LineMode)
                {
                    marker.colorMarkerFillColor = System.Drawing.Color.FromArgb
                        (tmpstrokeOpacity, (int)tmpstrokeColor.R, (int)tmpstrokeColor.G, (int)tmpstrokeColor.B);
                    marker.colorMarkerStrokeColor = System.Drawing.Color.FromArgb
                        (0, (int)tmpfillColor.R, (int)tmpfillColor.G, (int)tmpfillColor.B);
                }
                colMarker.Add(marker);
            }
        }
        #endregion
    }
}
