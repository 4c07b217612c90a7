/*
 * Shows one scrap page as a WPF grid where the user can select, drag, resize, align, cut and drop
 * articles; the grid's size, margins and overlays are bound to the main window's view ratio and
 * settings. Grid_Loaded builds every binding once. When IsSingleEditor is set, it also moves the
 * mouse and drag handlers and the article panel from the inner page onto the grid, so
 * MousePointGrid and every position read later come from one element. A left press stores
 * curLPoint; a later move then starts DragAndDrop over a selected article, draws a rubber-band
 * selection, or tracks the cut adorner, and FennevelCanvasGrid_MouseUp resolves a pending cut and
 * resets curLPoint to (-1, -1). Key presses move, resize and align whatever ScrapPageUtil holds as
 * the current selection, and dropped Article dictionaries become new articles through
 * ScrapPageUtil.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TelriTix
{
	public partial class FennevelCanvasGrid : Grid, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Registered with null metadata, so the default is false and there is no change callback.
		/// Grid_Loaded reads IsSquare, IsSingleEditor and IsThumbnailMode once to decide which
		/// bindings to build, so changing them after loading does not rebuild anything, although
		/// IsSingleEditor is also bound live into two multibindings.
		/// </summary>
		public static readonly DependencyProperty IsSquareProperty = DependencyProperty.Register("IsSquare", typeof(bool), typeof(FennevelCanvasGrid), null);
		public static readonly DependencyProperty IsSingleEditorProperty = DependencyProperty.Register("IsSingleEditor", typeof(bool), typeof(FennevelCanvasGrid), null);
		public static readonly DependencyProperty IsThumbnailModeProperty = DependencyProperty.Register("IsThumbnailMode", typeof(bool), typeof(FennevelCanvasGrid), null);
		/// <summary>
		/// SetArticle and SetBackground are only binding targets. Their bool values are whatever
		/// the SetFennevelArticleListItems and SetBackground converters return, and WPF runs those
		/// converters again each time one of the bound sources changes.
		/// </summary>
		public static readonly DependencyProperty SetArticleProperty = DependencyProperty.Register("SetArticle", typeof(bool), typeof(FennevelCanvasGrid), null);
		public static readonly DependencyProperty SetBackgroundProperty = DependencyProperty.Register("SetBackground", typeof(bool), typeof(FennevelCanvasGrid), null);
		/// <summary>
		/// Sets the render options on every render pass, before the base grid draws.
		/// </summary>
		protected override void OnRender(DrawingContext dc)
		{
			// Bitmaps under this visual are resampled with high quality when the view ratio scales
			// them, while aliased edges keep thin outlines and guide lines from blurring across
			// pixels.
			VisualBitmapScalingMode = BitmapScalingMode.HighQuality;
			VisualEdgeMode = EdgeMode.Aliased;
			base.OnRender(dc);
		}

		public bool IsSquare
		{
			get { return (bool)GetValue(IsSquareProperty); }
			set { SetValue(IsSquareProperty, value); }
		}
		public bool IsSingleEditor
		{
			get { return (bool)GetValue(IsSingleEditorProperty); }
			set { SetValue(IsSingleEditorProperty, value); }
		}
		public bool IsThumbnailMode
		{
			get { return (bool)GetValue(IsThumbnailModeProperty); }
			set { SetValue(IsThumbnailModeProperty, value); }
		}
		public bool SetArticle
		{
			get { return (bool)GetValue(SetArticleProperty); }
			set { SetValue(SetArticleProperty, value); }
		}
		public bool SetBackground
		{
			get { return (bool)GetValue(SetBackgroundProperty); }
			set { SetValue(SetBackgroundProperty, value); }
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged with the given name only when at least one handler is subscribed;
		/// with no subscribers the call does nothing.
		/// </summary>
		public void OnPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
			}
		}

		/// <summary>
		/// isDragInProgress - MGR에서 들고 있는 isDragInProgress 상태 값 입니다.
		/// </summary>
		public bool isDragInProgress;
		
		/// <summary>
		/// isDragEnter - 이 컨트롤 안에 들어왔는지 알려줍니다.
		/// </summary>
		public bool isDragEnter;

		/// <summary>
		/// dragAdorner - 드래그할때 드래그글 대신 그림을 보내는데 쓰는 Adorner 입니다.
		/// </summary>
		private DragAdorner dragAdorner;

		/// <summary>
		/// ptMouseDown - 드래그할때 드래그 아도너 그림을 그리기 위해 마우스 다운 포인트를 보관합니다.
		/// </summary>
		private Point ptMouseDown;

		/// <summary>
		/// FennevelCanvasScrapEditPage,MousePointGrid - ixsatix 캔버스 페이지에서 마우스 포인트 위치를 알아내기 위해 쓰는 기준 타겟 컨트롤 입니다. 편집 도구에서는 자기 자신을 쓰지만 편집기 바탕용으로 쓸때는 자식컨트롤인 FennevelCanvasScrapEditPage 를 포인트 타겟으로 쓰는데 다른 GUI 컨텐츠등이 포함될 수 있기 때문에 이렇게 따로 포인트포가 있습니다.
		/// </summary>
		public Grid MousePointGrid
		{
			get
			{
				// Drag offsets, drop tests, press points and adorner positions all use this
				// element, so it has to match the element that receives the handlers wired in
				// Grid_Loaded.
				return IsSingleEditor ? this : FennevelCanvasScrapEditPage;
			}
		}

		public ScrapEditPageBackgroundVisualBrush scrapEditPageBackgroundVisualBrush = new ScrapEditPageBackgroundVisualBrush();

		/// <summary>
		/// Set in the constructor to the first open MainWindow. The handlers below dereference it
		/// without a null check, so a MainWindow must already be open when this control is created.
		/// </summary>
		public MainWindow window;
		/// <summary>
		/// (-1, -1) means no left-button press is recorded. PreviewMouseDown sets it to the press
		/// position in MousePointGrid coordinates, and MouseUp or the cut branch of MouseMove
		/// resets it. The drag move delta is measured from this point.
		/// </summary>
		public Point curLPoint = new Point(-1, -1);

		/// <summary>
		/// True between a left-button down and up on the page. While it is set, mouse moves give
		/// keyboard focus to this grid so the arrow and numpad keys reach PreviewKeyDown.
		/// </summary>
		private bool bMouseLeftDown;
		/// <summary>
		/// Rubber-band selection adorner, created lazily the first time
		/// FennevelCanvasGrid_MouseMove needs it and then reused; MouseUp un-initialises it but
		/// keeps the instance.
		/// </summary>
		private SelectionAdorner fennevelArticleSelectionAdorner;

		/// <summary>
		/// Finds the owning MainWindow before any handler can run, because Grid_Loaded and the
		/// mouse handlers read its ratios, settings and adorners.
		/// </summary>
		public FennevelCanvasGrid()
		{
			InitializeComponent();
			// Stops at the first MainWindow found among the application's windows; if there is
			// none, window stays null.
			foreach (Window view in Application.Current.Windows)
			{
				if (view is MainWindow)
				{
					window = view as MainWindow;
					break;
				}
			}
		}

		#region FennevelCanvasScrapEditPage 제어, 뷰

		private void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			// Any exception here is only traced. Bindings set before the failing step stay in
			// place and the later ones are skipped, so a failure early on can leave the page
			// unsized.
			try
			{
				// 페이지 보기 확대비율 바인딩 - ScrapEditViewRatio
				string ratiostr = "ScrapEditViewRatio";
				// The same ratio property name is used by every binding below. Thumbnail pages
				// follow the window's ThumbnailViewRatio, and editor pages follow
				// ScrapEditViewRatio.
				if (this.IsThumbnailMode == true)
				{
					ratiostr = "ThumbnailViewRatio";
				}
				// The first binding reads the ratio from the window. OffsetLeftTop and
				// OffsetRightBottom have no Source, so WPF resolves them against this grid's
				// DataContext (the page), and RectMarginConverter turns the three values into the
				// offset rectangle's margin.
				MultiBinding ratioOffsetMB = new MultiBinding();
				Binding ratioB = new Binding(ratiostr);
				ratioB.Source = window;
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding("OffsetLeftTop");
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding("OffsetRightBottom");
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioOffsetMB.Converter = new RectMarginConverter();
				PageOffsetRect.SetBinding(Shape.MarginProperty, ratioOffsetMB);

				// The offset rectangle's outline colour comes from the settings object and is
				// converted from a drawing colour to a brush, so a settings change repaints it
				// live.
				ratioB = new Binding("ScrapPageOffsetRectColor");
				ratioB.Source = window.setting;
				ratioB.Converter = new DrawingColorToSolidColorBrushConverter();
				PageOffsetRect.SetBinding(Shape.StrokeProperty, ratioB);


				// 페이지 너비, 높이 바인딩
				ratioOffsetMB = new MultiBinding();
				// Page width and height each combine the window ratio with the DataContext's
				// nPageSizeWidth or nPageSizeHeight through AllValMul, so the inner page resizes
				// whenever the zoom or the page size changes.
				ratioB = new Binding(ratiostr);
				ratioB.Source = window;
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding("nPageSizeWidth");
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioOffsetMB.Converter = new AllValMul();
				FennevelCanvasScrapEditPage.SetBinding(Grid.WidthProperty, ratioOffsetMB);

				ratioOffsetMB = new MultiBinding();
				ratioB = new Binding(ratiostr);
				ratioB.Source = window;
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding("nPageSizeHeight");
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioOffsetMB.Converter = new AllValMul();
				FennevelCanvasScrapEditPage.SetBinding(Grid.HeightProperty, ratioOffsetMB);

				// With IsSquare, the grid's width and height are both bound to
				// nDefaultPageSizeHeight, so the outer area is a square whose side follows the
				// default page height at the current ratio, whatever the page's own width is.
				if (this.IsSquare == true)
				{
					// 페이지 전체 영역 비율 조절
					ratioOffsetMB = new MultiBinding();
					ratioB = new Binding(ratiostr);
					ratioB.Source = window;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("nDefaultPageSizeHeight");
					// This value comes from window.scrapData, not from the DataContext, so every
					// square grid shares the same default size.
					ratioB.Source = window.scrapData;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioOffsetMB.Converter = new AllValMul();
					this.SetBinding(Grid.WidthProperty, ratioOffsetMB);

					ratioOffsetMB = new MultiBinding();
					ratioB = new Binding(ratiostr);
					ratioB.Source = window;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("nDefaultPageSizeHeight");
					ratioB.Source = window.scrapData;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioOffsetMB.Converter = new AllValMul();
					this.SetBinding(Grid.HeightProperty, ratioOffsetMB);
				}

				// The single editor takes input on the whole grid instead of only on the inner
				// page. Each page handler is detached first, and removing a handler that was never
				// attached does nothing.
				if( this.IsSingleEditor == true)
				{
					// 마지막으로 클릭한 페이지를 항상 이벤트 처리하도록 한다.
					FennevelCanvasScrapEditPage.PreviewMouseDown -= FennevelCanvasScrapEditPage_PreviewMouseDown;
					// PreviewMouseMove is not re-attached to the grid. In single-editor mode,
					// dragging starts from FennevelCanvasGrid_MouseMove instead, which also checks
					// that curLPoint is set.
					FennevelCanvasScrapEditPage.PreviewMouseMove -= FennevelCanvasScrapEditPage_PreviewMouseMove;


					FennevelCanvasScrapEditPage.DragOver -= FennevelCanvasScrapEditPage_DragOver;
					FennevelCanvasScrapEditPage.DragEnter -= FennevelCanvasScrapEditPage_DragEnter;
					FennevelCanvasScrapEditPage.DragLeave -= FennevelCanvasScrapEditPage_DragLeave;
					FennevelCanvasScrapEditPage.Drop -= FennevelCanvasScrapEditPage_Drop;

					// Grid-level MouseMove and MouseUp drive the guide lines, rubber-band
					// selection, cut selection and drag start. They are attached only in the
					// single editor, so thumbnail and multi-page grids have no rubber band or cut.
					this.MouseMove += FennevelCanvasGrid_MouseMove;
					this.MouseUp += FennevelCanvasGrid_MouseUp;
					this.PreviewMouseDown += FennevelCanvasScrapEditPage_PreviewMouseDown;
					this.DragOver += FennevelCanvasScrapEditPage_DragOver;
					this.DragEnter += FennevelCanvasScrapEditPage_DragEnter;
					this.DragLeave += FennevelCanvasScrapEditPage_DragLeave;
					this.Drop += FennevelCanvasScrapEditPage_Drop;
					// Without AllowDrop the grid would not raise the DragEnter, DragOver and Drop
					// events it has just subscribed to.
					this.AllowDrop = true;
					
					(FennevelArticlePanel.Parent as Grid).Children.Remove(FennevelArticlePanel);
					// A WPF element can have only one logical parent, so the panel is removed from
					// its old parent grid before it is added here. Articles are then laid out in
					// grid coordinates, the same space MousePointGrid returns in this mode.
					this.Children.Add(FennevelArticlePanel);

					// Pinning the page to the top-left gives the page and the grid one origin. The
					// cut math in FennevelCanvasGrid_MouseUp depends on this when it divides grid
					// positions by the view ratio to get page pixels.
					FennevelCanvasScrapEditPage.VerticalAlignment = VerticalAlignment.Top;
					FennevelCanvasScrapEditPage.HorizontalAlignment = HorizontalAlignment.Left;

					// The horizontal and vertical guide lines are shown only while the window's
					// cut mode is non-zero, through IntToVisibilityConverter; their positions are
					// set in FennevelCanvasGrid_MouseMove.
					ratioB = new Binding("nCutFennevelArticleMode");
					ratioB.Source = window;
					ratioB.Converter = new IntToVisibilityConverter();
					rectMouseGuideLineH.SetBinding(Rectangle.VisibilityProperty, ratioB);

					ratioB = new Binding("nCutFennevelArticleMode");
					ratioB.Source = window;
					ratioB.Converter = new IntToVisibilityConverter();
					rectMouseGuideLineV.SetBinding(Rectangle.VisibilityProperty, ratioB);
				}
				else
				{
					// A null background makes the grid's empty area invisible to hit testing, so
					// outside the single editor only the page and its content react to the mouse.
					// The guide lines stay hidden.
					this.Background = null;
					rectMouseGuideLineH.Visibility = Visibility.Collapsed;
					rectMouseGuideLineV.Visibility = Visibility.Collapsed;
				}

				// ixsatix 캔버스 페이지 데이터 어레이 바인딩
				ratioOffsetMB = new MultiBinding();
				// A Binding with a Source and no path passes the source object itself, so the
				// converter receives the article panel to fill.
				ratioB = new Binding();
				ratioB.Source = FennevelArticlePanel;
				ratioOffsetMB.Bindings.Add(ratioB);
				if( IsThumbnailMode == false)
				{
					// Thumbnail pages feed the converter from colScrapArticleThumb and editor
					// pages from colScrapArticle; both are resolved against the DataContext page.
					ratioB = new Binding("colScrapArticle");
					ratioOffsetMB.Bindings.Add(ratioB);
				}
				else
				{
					ratioB = new Binding("colScrapArticleThumb");
					ratioOffsetMB.Bindings.Add(ratioB);
				}
				ratioB = new Binding("IsSingleEditor");
				ratioB.Source = this;
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding("colOnScrapCanvasArticle");
				ratioB.Source = window.scrapData;
				ratioOffsetMB.Bindings.Add(ratioB);
				// A Binding with neither path nor source passes the DataContext itself, giving the
				// converter the page object along with its collections.
				ratioB = new Binding();
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioOffsetMB.Converter = new SetFennevelArticleListItems();
				this.SetBinding(SetArticleProperty, ratioOffsetMB);

				/*
				* SetArticle 을 한번이라도 가져가야 그 이후로 ArticleList 의 갯수를 세서 그림자효과를 주게 되는데 이 값이 캐시되어 다시 참조되기 때문에
				* 여기에서 Article 을 변경하는 작업은 처리되지 못하여 아래에다가 다른 목적의 갱신 로직을 하나 더 추가 하였다.
				*/

				// 스크랩 페이지 백그라운드 색 바인딩
				ratioOffsetMB = new MultiBinding();
				// The background converter gets this grid, its DataContext page and
				// IsSingleEditor. It is kept as a separate multibinding so background updates do
				// not depend on the cached SetArticle result described above.
				ratioB = new Binding();
				ratioB.Source = this;
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding();
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioB = new Binding("IsSingleEditor");
				ratioB.Source = this;
				ratioOffsetMB.Bindings.Add(ratioB);
				ratioOffsetMB.Converter = new SetBackground();
				this.SetBinding(SetBackgroundProperty, ratioOffsetMB);


				if (this.IsSingleEditor == true)
				{
					// 바닥 페이지 그리드 격자 그림을 붙여준다
					ratioOffsetMB = new MultiBinding();
					// The grid-point image is rebuilt whenever the ratio, the page size, the
					// grid-point setting or the window's PaperGridRefreshTimerEnable flag changes.
					// Toggling that flag is enough to force a redraw.
					ratioB = new Binding(ratiostr);
					ratioB.Source = window;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("nPageSizeWidth");
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("nPageSizeHeight");
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("ScrapPageGridPointViewEnable");
					ratioB.Source = window.setting;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("PaperGridRefreshTimerEnable");
					ratioB.Source = window;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding();
					ratioB.Source = this;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioOffsetMB.Converter = new SetGridPointToImage();
					ShowGridPointImage.SetBinding(Image.SourceProperty, ratioOffsetMB);

					// 격자 크기를 조정함
					ratioOffsetMB = new MultiBinding();
					// The grid-point image is sized the same way as the page, so its points stay
					// aligned with page coordinates at any zoom.
					ratioB = new Binding(ratiostr);
					ratioB.Source = window;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("nPageSizeWidth");
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioOffsetMB.Converter = new AllValMul();
					ShowGridPointImage.SetBinding(Grid.WidthProperty, ratioOffsetMB);

					ratioOffsetMB = new MultiBinding();
					ratioB = new Binding(ratiostr);
					ratioB.Source = window;
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioB = new Binding("nPageSizeHeight");
					ratioOffsetMB.Bindings.Add(ratioB);
					ratioOffsetMB.Converter = new AllValMul();

					ShowGridPointImage.SetBinding(Grid.HeightProperty, ratioOffsetMB);

					// The centre mark follows bCenterMarkEnable in the settings, only in the
					// single editor; on other grids it is always collapsed.
					ratioB = new Binding("bCenterMarkEnable");
					ratioB.Source = window.setting;
					ratioB.Converter = new BoolToVisibilityConverter();
					gridCenterMark.SetBinding(Grid.VisibilityProperty, ratioB);

				}

				else
				{
					gridCenterMark.Visibility = Visibility.Collapsed;
				}
			}
			catch (Exception ex)
			{
                // Only the message is traced; the stack and the failing binding step are not
                // recorded.
                Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// 익명 마우스 포커스를 해당 편집기 편집 페이지로 옮겨준다.
		/// </summary>
		private void FennevelCanvasScrapEditPage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// The press point is stored only for the left button. Any other button clears it to
			// (-1, -1), which stops FennevelCanvasGrid_MouseMove from treating a following move as
			// a drag or a rubber band.
			if( e.LeftButton == MouseButtonState.Pressed)
            {
				curLPoint = MouseUtilities.GetMousePosition(MousePointGrid);
			}
			else
            {
				curLPoint = new Point(-1, -1);
			}
			// In cut mode, and only in the single editor, a press starts a new cut rectangle. The
			// shared cut adorner on the window is created once and re-initialised on each press,
			// and article selection is left unchanged.
			if (window.nCutFennevelArticleMode != 0 && IsSingleEditor == true)
            {
				if (window.CutFennevelArticleAdorner == null)
				{
					window.CutFennevelArticleAdorner = new SelectionAdorner(this, SelectionAdorner.SelectionAdornerType.Cut);
				}
				SelectionAdorner.InitSelectionAdorner(window.CutFennevelArticleAdorner, this);
			}
			else
            {
				// Articles are scanned in panel order, and the first one whose IsMouseOver is true
				// takes the click; the method returns right after handling it.
				foreach (UIElement elem in FennevelArticlePanel.Children)
				{
					// Matches the exact runtime type name, so a subclass of FennevelArticle would
					// not be picked up here, unlike the `is` test used in the mouse-move handlers.
					if (elem.GetType().Name == "FennevelArticle")
					{
						FennevelArticle fennevelArticle = elem as FennevelArticle;
						if (fennevelArticle.IsMouseOver == true)
						{
							// A double click acts according to nArticleDoubleClickFuncMode.
							// Articles with child articles either auto-arrange or re-centre, and
							// plain articles either auto-arrange or return to their original pixel
							// size; any other mode value does nothing.
							if (e.ClickCount > 1)
							{
								// 이도너 기사나 쪼개지 않은 유 라이브러리에서 넘어온 2개이상 묶은 기사같은 경우 영역 조절이 안되게 한다
								if (fennevelArticle.colFennevelArticle.Count > 0)
								{
									// With mode 0, a grouped article that has more than one child
									// element auto-arranges around the centre without rotation,
									// and a grouped article with one element is only moved to the
									// page centre.
									if (window.setting.nArticleDoubleClickFuncMode == 0)
									{
										if (fennevelArticle.MainGrid.Children.Count > 1)
										{
											// 쪼개지 않은 유 라이브러리에서 넘어온 2개 이상 묶은 기사            
											fennevelArticle.AutoArrange(false, FennevelArticleAutoAlign.Center, false);
										}
										else
										{
											// 이도너 기사
											ScrapPageUtil.MoveFennevelArticle(fennevelArticle, ArticleVAlignMode.VCenter, ArticleHAlignMode.HCenter);
										}
									}
									else if (window.setting.nArticleDoubleClickFuncMode == 1)
									{
										if (fennevelArticle.MainGrid.Children.Count > 1)
										{
											// 쪼개지 않은 유 라이브러리에서 넘어온 2개 이상 묶은 기사
											Point oPoint = fennevelArticle.pointOnPagePixel;
											// Mode 1 keeps the grouped article where it is: the
											// position is saved before AutoArrange resizes it and
											// then written back.
											fennevelArticle.AutoArrange(false, FennevelArticleAutoAlign.Center, false);
											fennevelArticle.pointOnPagePixel = oPoint;

										}
										else
										{
											// 이도너 기사
											CustomMessageBox.Show("기사 비율 조절 기능을 사용할 수 없는 종류의 묶은 기사입니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
										}
									}
								}
								else
								{
									// For a plain article, mode 0 auto-arranges it (rotating it if
									// bAutoRotatePage is on), and mode 1 resets its size to the
									// parent article's sizeOrgPixel, which is 100%.
									if (window.setting.nArticleDoubleClickFuncMode == 0)
									{
										// 보통의 기사
										fennevelArticle.AutoArrange(window.setting.bAutoRotatePage, FennevelArticleAutoAlign.Center, false);
									}
									else if (window.setting.nArticleDoubleClickFuncMode == 1)
									{
										// 보통의 기사
										fennevelArticle.sizeOnPagePixel = new Size(fennevelArticle.ParentArticle.sizeOrgPixel.Width, fennevelArticle.ParentArticle.sizeOrgPixel.Height);
									}
								}

							}
							else
							{
								// Ctrl + 클릭은 더 추가. Shift + 클릭은 더  추가 그리고 그 사이에 있는 기사들을 모두 선택
								if (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
								{
									// Ctrl+left-click toggles this article's selection and keeps
									// the others, so a multi-selection can be built one article at
									// a time. The log code written depends on the kind of grid.
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-M-0079");
									}
									else if( IsThumbnailMode == true)
									{
										Log4NetUtil.ActionLogWriteToFile("E-038-M-0010");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-M-0078");
									}
									// Toggling flips Selected; a Ctrl-click on a selected article
									// therefore removes it from the selection instead of preparing
									// a drag.
									if (fennevelArticle.Selected)
									{
										fennevelArticle.Selected = false;
									}
									else
									{
										fennevelArticle.Selected = true;
									}
								}
								/*
								* 이미 선택한 기사를 한 번 더 클릭해서 드래깅을 못해서 이미 선택한 기사를 한 번 더 클릭하는 경우 우선 그 기사를 선택해제했다가
								* 다시 선택해서 드래깅이 되도록 하였다.
								* */
								else if(fennevelArticle.Selected == false)
								{
									// A plain click on an unselected article clears the whole
									// selection and selects only this one. A plain click on an
									// already selected article changes nothing, so the current
									// multi-selection can still be dragged as a group.
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-M-0080");
									}
									else if (IsThumbnailMode == true)
									{
										Log4NetUtil.ActionLogWriteToFile("E-038-M-0009");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-M-0077");
									}
									ScrapPageUtil.ClearSelectedFennevelArticle();
									fennevelArticle.Selected = true;
								}
								// Clicking an article also makes its page the current edit page,
								// which the ScrapPageUtil selection and key operations act on.
								if (fennevelArticle.ParentScrapPage != null)
								{
									ScrapPageUtil.CurrentEditPage = fennevelArticle.ParentScrapPage;
								}
							}
							// Marking the event handled stops the press from reaching the page
							// underneath. Focus moves to this grid so that the key handlers
							// receive the next keystrokes.
							e.Handled = true;
							FocusManager.SetIsFocusScope(this, true);
							Keyboard.Focus(this);
							return;
						}
					}
				}
				// Reached only when no article is under the mouse: a click on empty page area
				// clears the selection.
				ScrapPageUtil.ClearSelectedFennevelArticle();
			}
		}

		/// <summary>
		/// 선택된 ixsatix 기사 이동 및 정렬
		/// </summary>
		private void FennevelCanvasScrapEditPage_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Any exception, such as a size label that does not parse, is swallowed by the empty
			// catch, and the key is left unhandled with no move.
			try
			{
				int moveX = 0;
				int moveY = 0;

				// Cases that end in `return` finish the key on their own. Cases that `break` fall
				// through to the shared SelectedFennevelArticles_Move call below, which for the
				// resize and reset keys moves by (0, 0) and marks the key handled.
				switch (e.Key)
				{
					case Key.Delete:	// 기사를 제거한다.
						// Delete is consumed only when the ScrapPageUtil delete reports that
						// something was removed; otherwise the key goes on to the base handler.
						if (ScrapPageUtil.SelectedFennevelArticles_Delete())
						{
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					case Key.Enter:
						// Enter opens the article viewer only when the viewer is hidden and
						// exactly one article is selected. Its parent must be one of the listed
						// article modes; any other mode passes the key to the base handler.
						if(window.articleViewGrid.IsVisible == false)
						{
							if(ScrapPageUtil.colSelectedFennevelArticles.Count == 1)
							{
								FennevelArticle relatedFennevelArticle = ScrapPageUtil.colSelectedFennevelArticles[0];
								if (relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.PaperArticle || relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle || relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.ImageArticle || relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle || relatedFennevelArticle.ParentArticle.nArticleMode == ArticleMode.AefCompatibleArticle)
								{
									Article selectedArticle = relatedFennevelArticle.ParentArticle;
									// Cover and page-template articles are not opened, but Enter
									// is still marked handled for them so nothing else reacts to
									// it.
									if( relatedFennevelArticle.IsCoverArticle == false && relatedFennevelArticle.IsPageTemplateArticle == false)
									{
										window.articleViewGrid.OpenArticle(selectedArticle, window.nMode, relatedFennevelArticle, false);

									}
									e.Handled = true;
									return;
								}
							}
						}
						base.OnKeyDown(e);
						return;
					// Arrow step sizes depend on nArticleMoveHotkeyMode. Mode 0 moves 5 px plain
					// and 1 px with Ctrl; mode 1 moves 1 px plain and 5 px with Ctrl; Shift always
					// moves 10 px. For any other mode value the plain and Ctrl steps stay 0.
					case Key.Down:
						if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
						{
							if( this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0029");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0022");
							}
							// Ctrl is tested before Shift, so Ctrl+Shift+Down uses the Ctrl step,
							// not the Shift step of 10.
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveY = 1;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveY = 5;
							}
						}
						else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0030");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0023");
							}
							// Shift gives a fixed 10-pixel step in either hotkey mode.
							moveY = 10;
						}
						else
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0028");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0021");
							}
							// The plain arrow's default is the reverse of Ctrl's, so each mode
							// swaps which of the two gives the fine 1-pixel move.
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveY = 5;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveY = 1;
							}
						}
						break;
					// Left, Right and Up repeat the Down logic with the sign and axis changed and
					// write the same log codes per modifier.
					case Key.Left:
						if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0029");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0022");
							}
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveX = -1;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveX = -5;
							}
						}
						else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0030");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0023");
							}
							moveX = -10;
						}
						else
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0028");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0021");
							}
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveX = -5;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveX = -1;
							}
						}
						break;
					case Key.Right:
						if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0029");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0022");
							}
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveX = 1;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveX = 5;
							}
						}
						else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0030");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0023");
							}
							moveX = 10;
						}
						else
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0028");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0021");
							}
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveX = 5;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveX = 1;
							}
						}
						break;
					case Key.Up:
						if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0029");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0022");
							}
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveY = -1;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveY = -5;
							}
						}
						else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0030");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0023");
							}
							moveY = -10;
						}
						else
						{
							if (this.IsSingleEditor)
							{
								Log4NetUtil.ActionLogWriteToFile("E-026-K-0028");
							}
							else
							{
								Log4NetUtil.ActionLogWriteToFile("E-033-K-0021");
							}
							if (window.setting.nArticleMoveHotkeyMode == 0)
							{
								moveY = -5;
							}
							else if (window.setting.nArticleMoveHotkeyMode == 1)
							{
								moveY = -1;
							}
						}
						break;

					// D4, NumPad1 and Subtract shrink each selected article. A plain article loses
					// 5 percentage points of its displayed scale and never goes below 20%; a
					// grouped article shrinks by 5%.
					case Key.D4:
					case Key.NumPad1:
					case Key.Subtract:
						foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
						{
							// An article with no child articles is resized from its percentage
							// label. Converting the scale back to pixels of sizeOrgPixel keeps
							// repeated presses exact, instead of compounding pixel rounding.
							if (fennevelArticle.colFennevelArticle.Count == 0)
							{
								// The label is split on '/' after removing '%' and line breaks.
								// One part is a uniform scale, and two parts are separate
								// horizontal and vertical scales; for example, "80%/60%" becomes
								// {"80","60"}.
								string[] perText = fennevelArticle.SizeimageOnPageText.Replace("%", "").Replace("\n", "").Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
								if (perText.Length == 1)
								{
									double per = Convert.ToDouble(perText[0]);
									// Worked example: at 23%, the scale drops to 18 and is clamped
									// to 20, so the new width is sizeOrgPixel.Width × 20 / 100. At
									// 20% or below nothing changes.
									if (per > 20)
									{
										per -= 5;
										if (per <= 20)
										{
											per = 20;
										}
										fennevelArticle.sizeOnPagePixel = new Size((fennevelArticle.ParentArticle.sizeOrgPixel.Width) * per / 100, (fennevelArticle.ParentArticle.sizeOrgPixel.Height) * per / 100);
									}
								}

								if (perText.Length == 2)
								{
									double horPer = Convert.ToDouble(perText[0]);
									double verPer = Convert.ToDouble(perText[1]);
									// Both axes must be above 20% before either shrinks. For
									// example, 50/21 becomes 45/20, while 50/20 is left as it is.
									if (horPer > 20 && verPer > 20)
									{
										horPer -= 5;
										verPer -= 5;
										if (horPer <= 20)
										{
											horPer = 20;
										}
										if (verPer <= 20)
										{
											verPer = 20;
										}
										fennevelArticle.sizeOnPagePixel = new Size((fennevelArticle.ParentArticle.sizeOrgPixel.Width) * horPer / 100, (fennevelArticle.ParentArticle.sizeOrgPixel.Height) * verPer / 100);
									}
								}
							}
							else
							{
								bool bSelectedColArticleIsComplete = true;
								// A grouped article whose MainGrid has at most one child cannot be
								// resized by ratio; that case shows a message for each such
								// article instead.
								if (fennevelArticle.MainGrid.Children.Count <= 1)
								{
									bSelectedColArticleIsComplete = false;
								}
								if (bSelectedColArticleIsComplete)
								{
									/*
									 * 유 라이브러리에서 넘어온 하나로 합쳐진 기사는 다음에 따라 기사 크기를 조절한다
									 * */
									double maxWidth = fennevelArticle.ParentScrapPage.nPageSizeWidth / 5;
									// The shrink is refused once either side would fall below a
									// fifth of the page. For example, on a 1000×1400 page a
									// 300×400 article shrinks to 285×380, since both sides stay at
									// or above 200×280.
									double maxHeight = fennevelArticle.ParentScrapPage.nPageSizeHeight / 5;
									double width = fennevelArticle.sizeOnPagePixel.Width * 0.95;
									double height = fennevelArticle.sizeOnPagePixel.Height * 0.95;

									if (maxWidth <= width && maxHeight <= height)
									{

										fennevelArticle.sizeOnPagePixel = new Size(width, height);
									}
								}
								else
								{
									CustomMessageBox.Show("기사 비율 조절 기능을 사용할 수 없는 종류의 묶은 기사입니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
								}
							}
						}
						break;
					// D5 restores every plain selected article to the parent's sizeOrgPixel
					// (100%). Grouped articles are skipped without a message.
					case Key.D5:	// 원래대로
						foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
						{
							if (fennevelArticle.colFennevelArticle.Count == 0)
							{
								fennevelArticle.sizeOnPagePixel = new Size(fennevelArticle.ParentArticle.sizeOrgPixel.Width, fennevelArticle.ParentArticle.sizeOrgPixel.Height);
							}

						}
						break;
					case Key.D6:
					case Key.NumPad3:
					case Key.Add:
						foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
						{
							if (fennevelArticle.colFennevelArticle.Count == 0)
							{
								string[] perText = fennevelArticle.SizeimageOnPageText.Replace("%", "").Replace("\n", "").Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
								if (perText.Length == 1)
								{
									double per = Convert.ToDouble(perText[0]);
									// Growing mirrors shrinking, with a 200% ceiling. For example,
									// 198% becomes 203% and is clamped to 200, and at 200% nothing
									// changes.
									if (per < 200)
									{
										per += 5;
										if (per >= 200)
										{
											per = 200;
										}
										fennevelArticle.sizeOnPagePixel = new Size((fennevelArticle.ParentArticle.sizeOrgPixel.Width) * per / 100, (fennevelArticle.ParentArticle.sizeOrgPixel.Height) * per / 100);
									}
								}

								if (perText.Length == 2)
								{
									double horPer = Convert.ToDouble(perText[0]);
									double verPer = Convert.ToDouble(perText[1]);
									// Both axes must be below 200% before either grows; each is
									// then clamped separately.
									if (horPer < 200 && verPer < 200)
									{
										horPer += 5;
										verPer += 5;
										if (horPer >= 200)
										{
											horPer = 200;
										}
										if (verPer >= 200)
										{
											verPer = 200;
										}
										fennevelArticle.sizeOnPagePixel = new Size((fennevelArticle.ParentArticle.sizeOrgPixel.Width) * horPer / 100, (fennevelArticle.ParentArticle.sizeOrgPixel.Height) * verPer / 100);
									}
								}
							}
							else
							{
								bool bSelectedColArticleIsComplete = true;
								if (fennevelArticle.MainGrid.Children.Count <= 1)
								{
									bSelectedColArticleIsComplete = false;
								}
								if (bSelectedColArticleIsComplete)
								{
									/*
									 * 유 라이브러리에서 넘어온 하나로 합쳐진 기사는 다음에 따라 기사 크기를 조절한다
									 * */
									double maxWidth = fennevelArticle.ParentScrapPage.nPageSizeWidth * 1.5;
									// A grouped article grows by 5% only while both new sides stay
									// within 1.5 times the page size. For example, on a 1000×1400
									// page the width cap is 1500, so a 1450-wide article (1522.5
									// after growing) stays as it is.
									double maxHeight = fennevelArticle.ParentScrapPage.nPageSizeHeight * 1.5 ;
									double width = fennevelArticle.sizeOnPagePixel.Width* 1.05;
									double height = fennevelArticle.sizeOnPagePixel.Height* 1.05;

									if (maxWidth >= width && maxHeight >= height)
									{
										
										fennevelArticle.sizeOnPagePixel = new Size(width, height);
									}
								}
								else
								{
									CustomMessageBox.Show("기사 비율 조절 기능을 사용할 수 없는 종류의 묶은 기사입니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
								}
							}
						}
						break;
					// NumPad2 centres each selected article with AutoArrange without rotation,
					// then falls through to the zero move.
					case Key.NumPad2:	// 가운데 정렬
						foreach (FennevelArticle fennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
						{
							fennevelArticle.AutoArrange(false, FennevelArticleAutoAlign.Center, false);
						}
						break;
					case Key.NumPad4:	// ixsatix 기사 - 왼쪽정렬
						// NumPad4 to NumPad9 share one pattern. With no selection the key goes to
						// the base handler. Ctrl aligns the selected articles to each other
						// through the Group align calls, and only when two or more are selected;
						// without Ctrl, each article is aligned on its own page.
						if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
							{
								// Ctrl with only one article selected does nothing, but the key is
								// still marked handled.
								if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
								{
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-K-0055");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-K-0047");
									}
									ScrapPageUtil.GroupHAlignArticles(null, ScrapPageUtil.colSelectedFennevelArticles, ArticleHAlignMode.Left);
								}

							}
							else
							{
								if (this.IsSingleEditor)
								{
									Log4NetUtil.ActionLogWriteToFile("E-026-K-0043");
								}

								else
								{
									Log4NetUtil.ActionLogWriteToFile("E-033-K-0035");
								}
								ScrapPageUtil.SelectedFennevelArticles_HorAlignLeft();
							}
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					case Key.NumPad5:	// ixsatix 기사 - 가로 중앙정렬
						if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
							{
								if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
								{
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-K-0056");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-K-0048");
									}
									ScrapPageUtil.GroupHAlignArticles(null, ScrapPageUtil.colSelectedFennevelArticles, ArticleHAlignMode.HCenter);
								}
							}
							else
							{
								if (this.IsSingleEditor)
								{
									Log4NetUtil.ActionLogWriteToFile("E-026-K-0044");
								}

								else
								{
									Log4NetUtil.ActionLogWriteToFile("E-033-K-0036");
								}
								ScrapPageUtil.SelectedFennevelArticles_HorAlignCenter();
							}
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					case Key.NumPad6:	// ixsatix 기사 - 오른쪽정렬
						if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
							{
								if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
								{
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-K-0057");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-K-0049");
									}
									ScrapPageUtil.GroupHAlignArticles(null, ScrapPageUtil.colSelectedFennevelArticles, ArticleHAlignMode.Right);
								}
							}
							else
							{
								if (this.IsSingleEditor)
								{
									Log4NetUtil.ActionLogWriteToFile("E-026-K-0045");
								}

								else
								{
									Log4NetUtil.ActionLogWriteToFile("E-033-K-0037");
								}
								ScrapPageUtil.SelectedFennevelArticles_HorAlignRight();
							}
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					case Key.NumPad7:	// ixsatix 기사 - 위쪽정렬
						if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
							{
								if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
								{
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-K-0061");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-K-0053");
									}
									ScrapPageUtil.GroupVAlignArticles(null, ScrapPageUtil.colSelectedFennevelArticles, ArticleVAlignMode.Top);
								}

							}
							else
							{
								if (this.IsSingleEditor)
								{
									Log4NetUtil.ActionLogWriteToFile("E-026-K-0049");
								}
								
								else
								{
									Log4NetUtil.ActionLogWriteToFile("E-033-K-0041");
								}
								ScrapPageUtil.SelectedFennevelArticles_VerAlignTop();
							}
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					case Key.NumPad8:	// ixsatix 기사 - 세로 중앙정렬
						if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
							{
								if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
								{
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-K-0062");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-K-0054");
									}
									ScrapPageUtil.GroupVAlignArticles(null, ScrapPageUtil.colSelectedFennevelArticles, ArticleVAlignMode.VCenter);
								}

							}
							else
							{
								if (this.IsSingleEditor)
								{
									Log4NetUtil.ActionLogWriteToFile("E-026-K-0050");
								}
								
								else
								{
									Log4NetUtil.ActionLogWriteToFile("E-033-K-0042");
								}
								ScrapPageUtil.SelectedFennevelArticles_VerAlignCenter();
							}
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					case Key.NumPad9:	// ixsatix 기사 - 아래쪽정렬
						if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
							{
								if (ScrapPageUtil.colSelectedFennevelArticles.Count > 1)
								{
									if (this.IsSingleEditor)
									{
										Log4NetUtil.ActionLogWriteToFile("E-026-K-0063");
									}
									else
									{
										Log4NetUtil.ActionLogWriteToFile("E-033-K-0055");
									}
									ScrapPageUtil.GroupVAlignArticles(null, ScrapPageUtil.colSelectedFennevelArticles, ArticleVAlignMode.Bottom);
								}

							}
							else
							{
								if (this.IsSingleEditor)
								{
									Log4NetUtil.ActionLogWriteToFile("E-026-K-0051");
								}
								
								else
								{
									Log4NetUtil.ActionLogWriteToFile("E-033-K-0043");
								}
								ScrapPageUtil.SelectedFennevelArticles_VerAlignBottom();
							}
							e.Handled = true;
							return;
						}
						base.OnKeyDown(e);
						return;
					// Keys not listed here pass to the base handler and are left unhandled for
					// other elements.
					default:
						base.OnKeyDown(e);
						return;
				}
				// Reached by the arrow, resize, reset and centre keys; only the arrow keys set a
				// non-zero move.
				ScrapPageUtil.SelectedFennevelArticles_Move(moveX, moveY);
				e.Handled = true;
			}
			catch (Exception)
			{
			}
		}

		private void FennevelCanvasScrapEditPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            try
            {
                // Only records that the left button is down; the matching up handler clears the
                // flag.
                bMouseLeftDown = true;
            }
            catch (Exception)
            {
            }
        }

		private void FennevelCanvasScrapEditPage_MouseMove(object sender, MouseEventArgs e)
		{
            try
            {
                // Taking keyboard focus while the button is held keeps the key handlers working
                // after a press-and-drag that began somewhere that would not focus this grid.
                if (bMouseLeftDown == true)
                {
                    FocusManager.SetIsFocusScope(this, true);
                    Keyboard.Focus(this);
                }
            }
            catch (Exception)
            {
            }

		}
		private void FennevelCanvasScrapEditPage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				bMouseLeftDown = false;
			}
			catch (Exception)
			{
			}
		}

		#endregion // FennevelCanvasScrapEditPage 제어

		#region FennevelArticle 드래그&드랍

		/// <summary>
		/// 선택된 기사 위에서 마우스를 끌면 드래그를 시작합니다.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FennevelCanvasScrapEditPage_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Ctrl-drags are ignored here, so Ctrl+click toggling cannot start a move. This
			// handler runs only on the inner page, since Grid_Loaded detaches it in single-editor
			// mode.
			if (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Control) == 0)
			{
				// Only the first article under the mouse is considered, and the loop stops after
				// it whether or not a drag starts.
				foreach (UIElement elem in FennevelArticlePanel.Children)
				{
					if (elem is FennevelArticle)
					{
						FennevelArticle fennevelArticle = elem as FennevelArticle;
						if (fennevelArticle.IsMouseOver == true)
						{
							// The current position is compared with curLPoint, so a press with no
							// movement never starts a drag. Unlike the grid-level handler, this
							// check does not reject curLPoint being (-1, -1).
							Point currentPoint = MouseUtilities.GetMousePosition(MousePointGrid);

							// releases the drag if the drag location doesn't exceed the DragSize.  
							if (fennevelArticle.Selected == false || this.isDragInProgress == true || curLPoint.X == currentPoint.X && curLPoint.Y == currentPoint.Y)
							{
								break;
							}
							// DragAndDrop runs the drag modally and returns only after the drop or
							// cancel. Marking the move handled keeps it from also reaching the
							// article.
							DragAndDrop();
							e.Handled = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// FennevelCanvasScrapEditPage_DragOver - 드래그 오버이벤트 , 드래그 중에 마우스 커서 변경
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FennevelCanvasScrapEditPage_DragOver(object sender, DragEventArgs e)
		{
			// Only the two SortedDictionary payloads are accepted: articles from lists, and placed
			// articles dragged between pages. Any other data shows the no-drop cursor.
			if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)) || e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
			{
				e.Effects = DragDropEffects.Move;
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}
			// While the drag image exists, each drag-over event moves it to follow the cursor.
			if (dragAdorner != null)
				UpdateDragAdornerLocation();
		}

		/// <summary>
		/// FennevelCanvasScrapEditPage_DragEnter - 드래그 이벤트 시작						
		/// </summary>
		/// <param name="sender"></param>
		private void FennevelCanvasScrapEditPage_DragEnter(object sender, DragEventArgs e)
		{
			// Same payload test as DragOver, run on entry so the cursor is right from the first
			// frame.
			if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)) || e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
			{
				e.Effects = DragDropEffects.Move;
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}
			// isDragEnter tells DragAndDrop, after DoDragDrop returns, whether the drop happened
			// over this grid; only then are the dragged articles moved here.
			isDragEnter = true;
			if (dragAdorner != null)
			{
				// The drag image is placed before it is made visible, so it does not flash at its
				// old position on re-entry.
				if (dragAdorner.Visibility != Visibility.Visible)
				{
					UpdateDragAdornerLocation();
					dragAdorner.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// FennevelCanvasScrapEditPage_DragLeave - 드래그 이벤트가 끝남
		/// </summary>
		/// <param name="sender"></param>
		private void FennevelCanvasScrapEditPage_DragLeave(object sender, DragEventArgs e)
		{
			// Leaving hides the drag image and clears isDragEnter, so a drop elsewhere will not
			// move the articles on this page.
			isDragEnter = false;
			if (dragAdorner != null)
			{
				dragAdorner.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// InitializeAdornerLayer - 드래깅할 때 보여지는 퍼셜 이미지를 초기화 합니다.
		/// </summary>
		/// <param name="draggedItems"></param>
		private AdornerLayer InitializeAdornerLayer(SortedDictionary<int, FennevelArticle> draggedItems)
		{
			// Stays null if anything fails; DragAndDrop then runs without a drag image and skips
			// the adorner cleanup.
			AdornerLayer adl = null;
			try
			{
				// The extreme start values act as +∞ and −∞, so the first article always replaces
				// them when the running minimum and maximum are taken.
				Point orgPoint = new Point(10000000, 10000000);
				Point maxPoint = new Point(-10000000, -10000000);
				// dragTopLeft is the smallest top-left of the dragged articles in MousePointGrid
				// coordinates. It is later used to keep the cursor's grab point constant inside
				// the drag image.
				Point dragTopLeft = new Point(10000000, 10000000);

				foreach (FennevelArticle fennevelArticle in draggedItems.Values)
				{
					// Each article's box includes its left and right margins and its head and tail
					// heights around the content size, all in page pixels.
					Rect articleBox = new Rect(fennevelArticle.pointOnPagePixel.X, fennevelArticle.pointOnPagePixel.Y, fennevelArticle.dLeftWidthPixel + fennevelArticle.dRightWidthPixel + fennevelArticle.ArticleWidthOnPage, fennevelArticle.dHeadHeightPixel + fennevelArticle.dTailHeightPixel + fennevelArticle.ArticleHeightOnPage);
					int rotArt = fennevelArticle.nRotateArticle;
					// For rotation values 1 and 3 the box's width and height are swapped, so a
					// turned article's footprint is measured correctly.
					if (rotArt == 1 || rotArt == 3)
					{
						articleBox = new Rect(fennevelArticle.pointOnPagePixel.X, fennevelArticle.pointOnPagePixel.Y, fennevelArticle.dHeadHeightPixel + fennevelArticle.dTailHeightPixel + fennevelArticle.ArticleHeightOnPage, fennevelArticle.dLeftWidthPixel + fennevelArticle.dRightWidthPixel + fennevelArticle.ArticleWidthOnPage);
					}
					if (orgPoint.X > articleBox.X) orgPoint.X = articleBox.X;
					if (orgPoint.Y > articleBox.Y) orgPoint.Y = articleBox.Y;
					if (maxPoint.X < articleBox.X + articleBox.Width) maxPoint.X = articleBox.X + articleBox.Width;
					if (maxPoint.Y < articleBox.Y + articleBox.Height) maxPoint.Y = articleBox.Y + articleBox.Height;

					Point p = new Point(0, 0);
					// Translating the article's own origin into MousePointGrid space gives its
					// on-screen top-left at the current zoom.
					p = fennevelArticle.TranslatePoint(p, this.MousePointGrid);
					if (p.X < dragTopLeft.X) dragTopLeft.X = p.X;
					if (p.Y < dragTopLeft.Y) dragTopLeft.Y = p.Y;
				}

				// The union box is converted from page pixels to view pixels before its size is
				// taken. For example, a 400×300 union at ratio 0.5 gives a 200×150 drag image.
				orgPoint.X *= window.ScrapEditViewRatio;
				orgPoint.Y *= window.ScrapEditViewRatio;
				maxPoint.X *= window.ScrapEditViewRatio;
				maxPoint.Y *= window.ScrapEditViewRatio;

				Size adornerSize = new Size(maxPoint.X - orgPoint.X, maxPoint.Y - orgPoint.Y);

				// Every dragged article is painted into one DrawingVisual, each at its offset from
				// the union's top-left, so a multi-selection moves as a single image.
				DrawingVisual drawingVisual = new DrawingVisual();
				using (DrawingContext drawingContext = drawingVisual.RenderOpen())
				{
					foreach (FennevelArticle fennevelArticle in draggedItems.Values)
					{
						VisualBrush vb;
						// The brush shows either the whole article control or only its gridOnPage
						// part, depending on bShowFennevelArticleData.
						if (fennevelArticle.bShowFennevelArticleData == true)
						{
							vb = new VisualBrush(fennevelArticle);
						}
						else
						{
							vb = new VisualBrush(fennevelArticle.gridOnPage);
						}
						
						
						Rect articleBox = new Rect(fennevelArticle.pointOnPagePixel.X, fennevelArticle.pointOnPagePixel.Y, fennevelArticle.ArticleWidthOnPage + fennevelArticle.dLeftWidthPixel + fennevelArticle.dRightWidthPixel, fennevelArticle.ArticleHeightOnPage + fennevelArticle.dHeadHeightPixel + fennevelArticle.dTailHeightPixel);
						int rotArt = fennevelArticle.nRotateArticle;
						if (rotArt == 1 || rotArt == 3)
						{
							articleBox = new Rect(fennevelArticle.pointOnPagePixel.X, fennevelArticle.pointOnPagePixel.Y, fennevelArticle.dHeadHeightPixel + fennevelArticle.dTailHeightPixel + fennevelArticle.ArticleHeightOnPage, fennevelArticle.dLeftWidthPixel + fennevelArticle.dRightWidthPixel + fennevelArticle.ArticleWidthOnPage);
						}
						// Each article's box is scaled by the ratio that matches this grid's mode,
						// so thumbnails and editor pages give images at their displayed size.
						if (IsThumbnailMode == false)
						{

							articleBox.X *= window.ScrapEditViewRatio;
							articleBox.Y *= window.ScrapEditViewRatio;
							articleBox.Width *= window.ScrapEditViewRatio;
							articleBox.Height *= window.ScrapEditViewRatio;
						}
						else
						{
							articleBox.X *= window.ThumbnailViewRatio;
							articleBox.Y *= window.ThumbnailViewRatio;
							articleBox.Width *= window.ThumbnailViewRatio;
							articleBox.Height *= window.ThumbnailViewRatio;
						}

						// Subtracting orgPoint shifts each article into the drawing's local space,
						// where the top-left article starts at (0, 0).
						drawingContext.DrawRectangle(vb, null, new Rect(articleBox.X - orgPoint.X, articleBox.Y - orgPoint.Y, articleBox.Width, articleBox.Height));
					}
					// A 1-pixel red outline marks the bounds of the whole dragged group.
					drawingContext.DrawRectangle(null, new Pen(Brushes.Red, 1), new Rect(0, 0, adornerSize.Width, adornerSize.Height));
				}
				var brush = new VisualBrush(drawingVisual);
				// The mouse position here is the drag start, and it is turned into the grab offset
				// below.
				ptMouseDown = MouseUtilities.GetMousePosition(MousePointGrid);

				dragAdorner = new DragAdorner(MousePointGrid, adornerSize, new Point(0, 0), brush);

				dragAdorner.Opacity = 0.6;
				// The adorner is added to the adorner layer above MousePointGrid, the same element
				// whose coordinates the offsets use.
				adl = AdornerLayer.GetAdornerLayer(MousePointGrid);
				adl.Add(dragAdorner);

				// Worked example: mouse at (300, 200) with dragTopLeft at (250, 150) gives a grab
				// offset of (50, 50). UpdateDragAdornerLocation then places the image at the
				// cursor minus (50, 50), so the image keeps its grip point under the pointer.
				ptMouseDown.X -= dragTopLeft.X;
				ptMouseDown.Y -= dragTopLeft.Y;
				dragAdorner.SetOffsets(ptMouseDown.X, ptMouseDown.Y);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
			return adl;
		}


		/// <summary>
		/// DragAndDrop - FennevelArticle을 드래깅 합니다.
		/// </summary>
		public void DragAndDrop()
		{
			try
			{
				// Drags the current ScrapPageUtil selection, not just the article under the mouse;
				// an empty selection returns without starting a drag.
				SortedDictionary<int, FennevelArticle> items = ScrapPageUtil.GetSelectedFennevelArticles();
				if (items == null || items.Count == 0)
				{
					return;
				}
				// The flag stops both mouse-move handlers from starting a second drag while this
				// one is running.
				isDragInProgress = true;
				DragDropEffects de = DragDropEffects.Move | DragDropEffects.Scroll;
				AdornerLayer adl = InitializeAdornerLayer(items);
				// DoDragDrop blocks until the user drops or cancels. A drop counts here only when
				// it reports an effect other than None, for example Move from this grid's drop and
				// drag-over handlers.
				if (DragDrop.DoDragDrop(this, items, de) != DragDropEffects.None)
				{
					// Articles are moved only when the drop landed over this grid and it is not a
					// thumbnail; a drop on another page or a thumbnail leaves the positions as
					// they are.
					if (isDragEnter == true && IsThumbnailMode == false)
					{
						if (this.IsSingleEditor)
						{
							Log4NetUtil.ActionLogWriteToFile("E-026-M-0031");
						}
						
						else
						{
							Log4NetUtil.ActionLogWriteToFile("E-033-M-0024");
						}
						// The drop position is taken after DoDragDrop returns and compared with
						// curLPoint from the press, giving one shared move delta.
						MoveSelectedFennevelArticle(items, MouseUtilities.GetMousePosition(MousePointGrid));
					}
				}
				// Cleared after the move so the next mouse move can start a new drag; the adorner
				// is then removed and released.
				isDragInProgress = false;
				if (adl != null)
				{
					adl.Remove(dragAdorner);
					dragAdorner = null;
				}
			}
			catch (Exception e)
			{
				// The HResult is written as eight upper-case hex digits after "0x", followed by
				// help link, source, stack trace and target site on separate log lines.
				string str = "Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
				Log4NetUtil.LogMessageToFile(LogLevel.Error, str);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
			}
		}

		/// <summary>
		/// DragAndDrop에 의해서 퍼셜이미지가 보여질시에 퍼셜이미지를 자료현여가 보여지는 포인트에 위치시킴
		/// </summary>
		private void UpdateDragAdornerLocation()
		{
			if (dragAdorner != null)
			{
				// Subtracting the grab offset from the cursor keeps the image's top-left at the
				// same distance from the pointer as when the drag began.
				Point currentPosition = MouseUtilities.GetMousePosition(MousePointGrid);
				double leftOffset = currentPosition.X - ptMouseDown.X;
				double topOffset = currentPosition.Y - ptMouseDown.Y;
				dragAdorner.SetOffsets(leftOffset, topOffset);
			}
		}
		/// <summary>
		/// MoveSelectedFennevelArticle - 선택된 FennevelArticle을 이벤트가 끝나는 곳으로 옮스킴
		/// </summary>
		/// <param name="draggedItems"></param>
		/// <param name="point"></param>
		private void MoveSelectedFennevelArticle(SortedDictionary<int, FennevelArticle> draggedItems, Point point)
		{
			// Every dragged article receives the same delta, so the group keeps its relative
			// layout.
			foreach (FennevelArticle fennevelArticle in draggedItems.Values)
			{
				// Worked example: pressed at (120, 80) and dropped at (170, 60), the delta is (50,
				// -20). A zero delta skips MovePoint entirely.
				Point delta = point;
				delta.X -= curLPoint.X;
				delta.Y -= curLPoint.Y;
				if (delta.X != 0 || delta.Y != 0)
				{
					fennevelArticle.MovePoint(delta, true);
				}
			}
			// Forces a layout pass so the moved articles are arranged before the next input is
			// processed.
			FennevelArticlePanel.UpdateLayout();
		}

		private void Grid_Unloaded(object sender, RoutedEventArgs e)
		{
			// Each child is cast to FennevelArticle by the foreach, un-initialised, and then the
			// panel is emptied, so the articles are released when the page leaves the tree.
			if (FennevelArticlePanel.Children.Count > 0)
			{
				foreach (FennevelArticle article in FennevelArticlePanel.Children)
				{
					if (article != null)
					{
						article.UnInitFennevelArticle();
					}
				}
				FennevelArticlePanel.Children.Clear();
			}
		}

		private void FennevelCanvasScrapEditPage_Drop(object sender, DragEventArgs e)
		{
			// Only article dictionaries from lists are handled here. Placed articles dragged
			// within the canvas are moved by DragAndDrop after DoDragDrop returns.
			if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
			{
				// The drop target page becomes the current edit page, so
				// ScrapPageUtil.AddFennevelArticle places the articles on this page.
				ScrapPageUtil.CurrentEditPage = (ScrapPage)DataContext;
				SortedDictionary<int, Article> dragSource = e.Data.GetData(typeof(SortedDictionary<int, Article>)) as SortedDictionary<int, Article>;
				if (dragSource == null)
				{
					CustomMessageBox.Show("올바르지 않은 포멧입니다.", Default.MESSAGEBOX_HEADER, true);
					return;
				}
				bool bDropInsidePage = true;
				// The drop point is in view pixels, so the page bounds are scaled by the same
				// ratio the page is displayed at.
				Point dropPntArticle = MouseUtilities.GetMousePosition(MousePointGrid);
				ScrapPage ePage = ScrapPageUtil.CurrentEditPage;
				// Worked example: an 800-pixel-wide page at ratio 0.5 spans 400 view pixels, so a
				// drop at x = 450 counts as outside the page.
				double pageW = ePage.nPageSizeWidth * window.ScrapEditViewRatio;
				double pageH = ePage.nPageSizeHeight * window.ScrapEditViewRatio;
				if (IsThumbnailMode == true)
				{
					pageW = ePage.nPageSizeWidth * window.ThumbnailViewRatio;
					pageH = ePage.nPageSizeHeight * window.ThumbnailViewRatio;
				}

				// Only the right and bottom edges are compared, so a point left of or above the
				// page still counts as inside.
				if (dropPntArticle.X < pageW && dropPntArticle.Y < pageH)
				{
					bDropInsidePage = true;
				}
				else
				{
					bDropInsidePage = false;
				}

				
				if (IsSingleEditor)
				{
					Log4NetUtil.ActionLogWriteToFile("E-026-M-0085");
				}
				else if (IsThumbnailMode == true)
				{
					Log4NetUtil.ActionLogWriteToFile("E-038-M-0008");
				}
				else
				{
					Log4NetUtil.ActionLogWriteToFile("E-033-M-0075");
				}

				if (bDropInsidePage == true)
				{
					// The default adds every dropped article to this page. The three-way choice is
					// offered only when the setting allows it and more than one article is
					// dropped.
					AddArticleMode addmode = AddArticleMode.OneArticleToThisPage;
					if (window.setting.ScrapPageDropModeSelectEnable == true)
					{
						if (dragSource.Values.Count > 1)
						{
							// Yes keeps all articles on this page, No puts one article per page,
							// and Cancel arranges them automatically; the button captions are
							// passed in that order.
							MessageBoxResult mbret = CustomMessageBox.ShowYesNoCancel("기사 배치 방식을 선택해주세요.", Default.MESSAGEBOX_HEADER, "이 용지에 모두 올리기", "기사 하나씩 올리기", "자동 배치하기", MessageBoxImage.Question, true);
							if (mbret == MessageBoxResult.Yes)
							{
								addmode = AddArticleMode.OneArticleToThisPage;
							}
							else if (mbret == MessageBoxResult.No)
							{
								addmode = AddArticleMode.OneArticleToOnePage;
							}
							else if (mbret == MessageBoxResult.Cancel)
							{
								addmode = AddArticleMode.NArticleToOnePage;
							}
							else
							{
								// Any other dialog result, such as closing it, abandons the drop
								// but still marks it handled with a Move effect.
								e.Effects = DragDropEffects.Move;
								e.Handled = true;
								return;
							}
						}
					}
					// With related-article placement on, each dropped article brings its
					// SubArticle list along, except when the drag came from one of the four
					// temp-box list views, which add only the dragged articles.
					if (window.setting.RelatedArticlePlacementEnable)
					{ // 기사를 올릴 때 연계기사도 함께 올릴지 여부
						if (window.gridScrapTempBox.dragMgr_tempScrapArticleListViewS.isDragInProgress == true ||
							window.gridScrapTempBox.dragMgr_tempScrapArticleListView.isDragInProgress == true ||
							window.gridScrapTempBox.dragMgr_tempScrapArticleListViewL.isDragInProgress == true ||
							window.gridScrapTempBox.dragMgr_tempScrapArticleListViewXL.isDragInProgress == true)
						{
							ScrapPageUtil.AddFennevelArticle(dragSource.Values, addmode, false);
						}
						else
						{
							// Related articles follow their main article in the list, so placement
							// keeps each group together.
							List<Article> relatedList = new List<Article>();
							foreach (Article article in dragSource.Values)
							{
								relatedList.Add(article);
								if (article.SubArticle != null)
									relatedList.AddRange(article.SubArticle);
							}
							ScrapPageUtil.AddFennevelArticle(relatedList, addmode, false);
						}
					}
					else
					{
						ScrapPageUtil.AddFennevelArticle(dragSource.Values, addmode, false);
					}
					window.OnPageArticleListViewRefresh();
				}
				else
				{
					// A drop outside the page area goes to the canvas through
					// AddFennevelArticleToCanvas, not onto the page, and no drop-mode choice is
					// offered.
					ScrapPageUtil.AddFennevelArticleToCanvas(dragSource.Values);
				}

				// The dropped source articles are deselected in their list once placed.
				foreach (Article article in dragSource.Values)
				{
					article.bIsScrapListSelected = false;
				}
				// Reporting Move tells the source that the drop succeeded.
				e.Effects = DragDropEffects.Move;
				e.Handled = true;
			}
		}
		#endregion


		private void FennevelCanvasGrid_MouseMove(object sender, MouseEventArgs e)
		{
			// Runs only in single-editor mode. It updates the cut guide lines, extends an active
			// cut rectangle, starts a drag, or drives the rubber-band selection, in that order of
			// priority.
			if( window.nCutFennevelArticleMode != 0)
            {
				// The position is taken relative to the grid, because the guide lines are children
				// laid out in grid space.
				Point dragPoint = e.GetPosition(this);
				// The red guide lines follow the cursor and are visible only while
				// nCutFennevelArticleMode is nonzero through the binding.
				rectMouseGuideLineH.Margin = new Thickness(0, dragPoint.Y, 0, 0);
				rectMouseGuideLineV.Margin = new Thickness(dragPoint.X, 0, 0, 0);
			}

			// ixsatix 기사 자르기 일 때 영역 잡아주기
			if (window.nCutFennevelArticleMode != 0 && window.CutFennevelArticleAdorner != null)
            {
				// While a cut is being drawn, its end point follows the mouse and the adorner is
				// redrawn; nothing else runs in cut mode.
				if (window.CutFennevelArticleAdorner.IsSelecting == true)
				{
					window.CutFennevelArticleAdorner.EndPosition = System.Windows.Input.Mouse.GetPosition(this);
					var rect = new System.Windows.Rect(window.CutFennevelArticleAdorner.StartPosition, window.CutFennevelArticleAdorner.EndPosition);
					window.CutFennevelArticleAdorner.UpdateLocation();
				}
			}
			else
            {
				// Ctrl+드래그 시작한 두 가지 동작이 동시에 되지 않게 처리함
				if (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Control) == 0)
                {
					// With a selection present and no drag, rubber band or cut in progress, a left
					// drag over a selected article starts DragAndDrop. Any other position returns
					// without starting a rubber band, so the existing selection is kept.
					if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0 && this.isDragInProgress == false && (fennevelArticleSelectionAdorner == null || fennevelArticleSelectionAdorner.IsSelecting == false) && (window.CutFennevelArticleAdorner == null || window.CutFennevelArticleAdorner.IsSelecting == false))
					{
						foreach (UIElement elem in FennevelArticlePanel.Children)
						{
							if (elem is FennevelArticle)
							{
								FennevelArticle fennevelArticle = elem as FennevelArticle;
								if (fennevelArticle.IsMouseOver == true)
								{
									// A drag needs a recorded press and an actual move away from
									// it; a press elsewhere resets curLPoint to (-1, -1), which
									// blocks the drag.
									Point currentPoint = MouseUtilities.GetMousePosition(MousePointGrid);

									// releases the drag if the drag location doesn't exceed the DragSize.  
									if (fennevelArticle.Selected == false || this.isDragInProgress == true || curLPoint.X == -1 || curLPoint.Y == -1 || curLPoint.X == currentPoint.X && curLPoint.Y == currentPoint.Y)
									{
										break;
									}
									// Returning right after the modal drag keeps this move from
									// also being handled as a selection.
									DragAndDrop();
									e.Handled = true;
									return;
								}
							}
						}
						// Reached when the pointer is not over a selected article. Returning here
						// keeps a selection from being replaced by an accidental rubber band.
						return;
					}
					// 마우스 다운한 지점의 정보가 있는 경우
					if (curLPoint.X != -1 && curLPoint.Y != -1)
					{
						// ixsatix 기사 잘라내기 모드인 경우
						if (window.CutFennevelArticleAdorner != null)
						{
							// 선택 영역 꺼내기
							curLPoint = new Point(-1, -1);
							// Outside cut mode, a leftover cut adorner is discarded on the next
							// drag, and curLPoint is cleared so no rubber band starts from that
							// press.
							SelectionAdorner.UnInitSelectionAdorner(window.CutFennevelArticleAdorner, this);
							window.CutFennevelArticleAdorner = null;
						}
						else
						{
							// ixsatix 기사 선택 모드 인 경우
							if (fennevelArticleSelectionAdorner == null)
							{
								// The selection adorner is created once per grid and
								// re-initialised on each move.
								fennevelArticleSelectionAdorner = new SelectionAdorner(this, SelectionAdorner.SelectionAdornerType.Select);
							}
							SelectionAdorner.InitSelectionAdorner(fennevelArticleSelectionAdorner, this);

							if (fennevelArticleSelectionAdorner.IsSelecting == true)
							{
								// The rubber band runs from the adorner's start to the current
								// grid position, and each article's selection is recomputed from
								// scratch on every move.
								fennevelArticleSelectionAdorner.EndPosition = System.Windows.Input.Mouse.GetPosition(this);
								var rect = new System.Windows.Rect(fennevelArticleSelectionAdorner.StartPosition, fennevelArticleSelectionAdorner.EndPosition);
								foreach (UIElement elem in FennevelArticlePanel.Children)
								{
									if (elem.GetType().Name == "FennevelArticle")
									{
										FennevelArticle fennevelArticle = elem as FennevelArticle;

										// The article box is its canvas position with MainGrid's
										// actual size scaled by the ratio for this grid's mode, so
										// it is in the same view pixels as the band.
										System.Windows.Rect art = new Rect(Canvas.GetLeft(fennevelArticle), Canvas.GetTop(fennevelArticle), fennevelArticle.MainGrid.ActualWidth * window.ScrapEditViewRatio, fennevelArticle.MainGrid.ActualHeight * window.ScrapEditViewRatio);
										if (IsThumbnailMode == true)
										{
											art = new Rect(Canvas.GetLeft(fennevelArticle), Canvas.GetTop(fennevelArticle), fennevelArticle.MainGrid.ActualWidth * window.ThumbnailViewRatio, fennevelArticle.MainGrid.ActualHeight * window.ThumbnailViewRatio);
										}
										
										System.Windows.Rect interSectRect = art;
										// Rect.Intersect turns the copy into Rect.Empty when the
										// two boxes do not overlap, which the next test checks.
										interSectRect.Intersect(rect);
										if (interSectRect != System.Windows.Rect.Empty)
										{
											// An article is selected only when more than half of
											// its area is inside the band. For example, for a
											// 100×80 box the threshold is 4000; a 60×80 overlap is
											// 4800, so it is selected.
											double artArea = art.Width * art.Height * 0.5;
											double interSectArea = interSectRect.Width * interSectRect.Height;
											if (artArea < interSectArea)
											{
												fennevelArticle.Selected = true;
											}
											else
											{
												// Articles at or under half coverage, or with no
												// overlap, are deselected, so shrinking the band
												// drops them again.
												fennevelArticle.Selected = false;
											}
										}
										else
										{
											fennevelArticle.Selected = false;
										}
									}
								}
								fennevelArticleSelectionAdorner.UpdateLocation();
							}
						}
					}
				}
			}
			
		}

		private void FennevelCanvasGrid_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Releasing the button always clears the press point and removes the rubber band,
			// whether or not a cut follows.
			curLPoint = new Point(-1, -1);
			SelectionAdorner.UnInitSelectionAdorner(fennevelArticleSelectionAdorner, this);
			// ixsatix 기사 잘라내기 모드인 경우
			if (window.CutFennevelArticleAdorner != null)
			{
				// A cut applies only when exactly one article is selected; with none or several,
				// the cut adorner is simply discarded below.
				ObservableCollection<FennevelArticle> colSelectedArticles = ScrapPageUtil.colSelectedFennevelArticles;
				if (colSelectedArticles != null && colSelectedArticles.Count == 1)
				{
					FennevelArticle fennevelTopArticle = colSelectedArticles[0];
					// The start and end corners are swapped per axis so that the start is the
					// top-left, whichever way the rectangle was drawn.
					if (window.CutFennevelArticleAdorner.StartPosition.X > window.CutFennevelArticleAdorner.EndPosition.X)
					{
						double cutStartX = window.CutFennevelArticleAdorner.StartPosition.X;
						window.CutFennevelArticleAdorner.StartPosition.X = window.CutFennevelArticleAdorner.EndPosition.X;
						window.CutFennevelArticleAdorner.EndPosition.X = cutStartX;
					}
					if (window.CutFennevelArticleAdorner.StartPosition.Y > window.CutFennevelArticleAdorner.EndPosition.Y)
					{
						double cutStartY = window.CutFennevelArticleAdorner.StartPosition.Y;
						window.CutFennevelArticleAdorner.StartPosition.Y = window.CutFennevelArticleAdorner.EndPosition.Y;
						window.CutFennevelArticleAdorner.EndPosition.Y = cutStartY;
					}
					// Dividing by the view ratio turns grid pixels into page pixels. For example,
					// a start of (100, 60) at ratio 0.5 becomes (200, 120).
					Point cutStartPoint = new Point(window.CutFennevelArticleAdorner.StartPosition.X / window.ScrapEditViewRatio, window.CutFennevelArticleAdorner.StartPosition.Y / window.ScrapEditViewRatio);
					if (IsThumbnailMode == true)
                    {
						cutStartPoint = new Point(window.CutFennevelArticleAdorner.StartPosition.X / window.ThumbnailViewRatio, window.CutFennevelArticleAdorner.StartPosition.Y / window.ThumbnailViewRatio);
					}
					// The scale of the displayed article relative to its original article pixels.
					// For example, 400 shown over 800 original gives 0.5, used to turn page
					// distances back into original pixels.
					double artSizeRatioW = fennevelTopArticle.sizeOnPagePixel.Width / fennevelTopArticle.ParentArticle.sizeOrgArticlePixel.Width;
					double artSizeRatioH = fennevelTopArticle.sizeOnPagePixel.Height / fennevelTopArticle.ParentArticle.sizeOrgArticlePixel.Height;

					// The article's position minus its existing left and top cut, scaled, is where
					// the uncut article's origin would lie on the page.
					Point fennevelArticleToolPoint = new Point(fennevelTopArticle.pointOnPagePixel.X - fennevelTopArticle.rectArticleCut.Left * artSizeRatioW, fennevelTopArticle.pointOnPagePixel.Y - fennevelTopArticle.rectArticleCut.Top * artSizeRatioH);

					// Removing that origin and the left or head margin makes the start relative to
					// the uncut content.
					cutStartPoint.X -= (fennevelArticleToolPoint.X + fennevelTopArticle.dLeftWidthPixel);
					cutStartPoint.Y -= (fennevelArticleToolPoint.Y + fennevelTopArticle.dHeadHeightPixel);

					// The start cannot lie inside a region that is already cut away on the left or
					// top; it is moved to the edge of the remaining content.
					if (cutStartPoint.X < fennevelTopArticle.rectArticleCut.X * artSizeRatioW) cutStartPoint.X = fennevelTopArticle.rectArticleCut.X * artSizeRatioW;
					if (cutStartPoint.Y < fennevelTopArticle.rectArticleCut.Y * artSizeRatioH) cutStartPoint.Y = fennevelTopArticle.rectArticleCut.Y * artSizeRatioH;

					// A start beyond the article's displayed width or height cuts nothing, and the
					// adorner is discarded below.
					if (cutStartPoint.X < fennevelTopArticle.sizeOnPagePixel.Width)
					{
						if (cutStartPoint.Y < fennevelTopArticle.sizeOnPagePixel.Height)
						{
							// The end corner is converted to page pixels the same way as the
							// start. It is then turned into a size measured from the start.
							Size cutSize = new Size(window.CutFennevelArticleAdorner.EndPosition.X / (window.ScrapEditViewRatio), window.CutFennevelArticleAdorner.EndPosition.Y / (window.ScrapEditViewRatio));
							if (IsThumbnailMode == true)
                            {
								cutSize = new Size(window.CutFennevelArticleAdorner.EndPosition.X / (window.ThumbnailViewRatio), window.CutFennevelArticleAdorner.EndPosition.Y / (window.ThumbnailViewRatio));
							}
							// An end point within 5 page pixels of the start (or before it)
							// cancels the cut, so a tiny or inverted drag does not split the
							// article.
							if (fennevelArticleToolPoint.X + fennevelTopArticle.dLeftWidthPixel + cutStartPoint.X > cutSize.Width - 5 || fennevelArticleToolPoint.Y + fennevelTopArticle.dHeadHeightPixel + cutStartPoint.Y > cutSize.Height - 5)
							{
								SelectionAdorner.UnInitSelectionAdorner(window.CutFennevelArticleAdorner, this);
								window.CutFennevelArticleAdorner = null;
								return;
							}

							// Worked example: start at content x 50 with the content origin at
							// page x 300, and end at page x 500: the width is 500 − (300 + 50) =
							// 150.
							cutSize.Width = (cutSize.Width - (fennevelArticleToolPoint.X + fennevelTopArticle.dLeftWidthPixel + cutStartPoint.X));
							cutSize.Height = (cutSize.Height - (fennevelArticleToolPoint.Y + fennevelTopArticle.dHeadHeightPixel + cutStartPoint.Y));
							// Less than 5 pixels of content left to the right or below the start,
							// after the existing right and bottom cut, also cancels.
							if (fennevelTopArticle.sizeOnPagePixel.Width - cutStartPoint.X - (fennevelTopArticle.rectArticleCut.Width * artSizeRatioW) < 5
								|| fennevelTopArticle.sizeOnPagePixel.Height - cutStartPoint.Y - (fennevelTopArticle.rectArticleCut.Height * artSizeRatioH) < 5)
							{
								SelectionAdorner.UnInitSelectionAdorner(window.CutFennevelArticleAdorner, this);
								window.CutFennevelArticleAdorner = null;
								return;
							}

							// The cut size is limited to the content that remains, so the
							// rectangle cannot reach into the area already trimmed on the right or
							// bottom.
							if (cutSize.Width > fennevelTopArticle.sizeOnPagePixel.Width - cutStartPoint.X - (fennevelTopArticle.rectArticleCut.Width * artSizeRatioW))
							{
								cutSize.Width = (fennevelTopArticle.sizeOnPagePixel.Width - cutStartPoint.X - (fennevelTopArticle.rectArticleCut.Width * artSizeRatioW));
							}
							if (cutSize.Height > fennevelTopArticle.sizeOnPagePixel.Height - cutStartPoint.Y - fennevelTopArticle.rectArticleCut.Height * artSizeRatioH)
							{
								cutSize.Height = (fennevelTopArticle.sizeOnPagePixel.Height - cutStartPoint.Y - fennevelTopArticle.rectArticleCut.Height * artSizeRatioH);
							}
							// The new cut is in original article pixels and truncated to whole
							// numbers. X and Y are the left and top trim; Width and Height hold
							// the right and bottom trim, the same meaning rectArticleCut has in
							// the subtractions above. At ratio 0.5, a start of 50 gives a left
							// trim of 100.
							Rect rectCut = new Rect(
								(int)(cutStartPoint.X / artSizeRatioW),
								(int)(cutStartPoint.Y / artSizeRatioH),
								(int)(fennevelTopArticle.ParentArticle.sizeOrgArticlePixel.Width - ((cutStartPoint.X + cutSize.Width) / artSizeRatioW)),
								(int)(fennevelTopArticle.ParentArticle.sizeOrgArticlePixel.Height - ((cutStartPoint.Y + cutSize.Height) / artSizeRatioH)));
							// ScrapPageUtil splits the selected article into two articles along
							// this rectangle.
							ScrapPageUtil.CutFennevelArticleToTwoFennevelArticle(fennevelTopArticle, rectCut);
						}
					}
				}
			}
			// The cut adorner is always cleared after a release, so each cut needs a new press in
			// cut mode.
			SelectionAdorner.UnInitSelectionAdorner(window.CutFennevelArticleAdorner, this);
			window.CutFennevelArticleAdorner = null;
			// Focus returns to this grid only while the single editor is visible, so the key
			// shortcuts keep working after a cut or selection.
			if (window.FennevelSingleEditor.IsVisible == true)
			{
				this.Focus();
				Keyboard.Focus(this);
			}
        }
    }
}
