/*
 * Builds an article viewer and wires it into the main window. The main constructor first applies a
 * DevExpress theme. It then restores the saved view mode from an INI section and connects WPF
 * bindings. These bindings tie the viewer's article, view mode, scrap state and custom-cut state
 * to its buttons, image, embedded browser and selection rectangle. It also binds six docking
 * ratios to the main window's outer rows and columns, and, when a newspaper view is supplied,
 * drives the window's splitters' IsEnabled. The press-release constructor runs the main one with
 * null views and sets its own fields afterwards. The constructor ends by setting up a 300 ms timer
 * that tells single from multiple left clicks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Threading;
using System.ComponentModel;
using System.Printing;
using Xceed.Wpf.Toolkit;
using DevExpress.Xpf.Core;
using static TelriTix.MainWindow;

namespace TelriTix
{
    public partial class ArticleViewGrid : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Each of these six ratios is the target of a MultiBinding built in the constructor. That
        /// binding reads two outer sizes and a center size of one main-window view, plus the ratio
        /// object itself, through FrontRatioToTwoGridLength.
        /// </summary>
        public BindDouble DockingNewspaperRowRatio = new BindDouble();
        public BindDouble DockingNewspaperColumnRatio = new BindDouble();
        public BindDouble DockingSearchRowRatio = new BindDouble();
        public BindDouble DockingSearchColumnRatio = new BindDouble();
        public BindDouble DockingScrapEditRowRatio = new BindDouble();
        public BindDouble DockingScrapEditColumnRatio = new BindDouble();
        /// <summary>
        /// Both ratios start at 1 and are not changed by the constructors.
        /// </summary>
        private double _dArticleViewRatio = 1;
        private double _dArticlePageViewRatio = 1;
        SortedDictionary<int, double> _colDoubleArticleViewRatio = new SortedDictionary<int, double>();
        /// <summary>
        /// Only a starting value: the constructor replaces it with the mode read from the INI file.
        /// </summary>
        private int _nArticleViewMode = (int)eArticleViewMode.FULL;
        public IntPtr send_param = IntPtr.Zero;

        Point point_TopGrid = new Point(0, 0);
        /// <summary>
        /// (-1, -1) is the sentinel for "no press recorded". The click timer treats a start point
        /// of -1 as invalid and resets the start point to it after every tick.
        /// </summary>
        Point mouseStartPt = new Point(-1, -1);
        Point mouseEndPt = new Point(-1, -1);

        /// <summary>
        /// The press-release viewer: it stays in column 1 of its own grid, which articleExit
        /// collapses instead of moving the viewer.
        /// </summary>
        public ArticleViewGrid(MainWindow _window, Grid _gridPressReleaseParent)
            : this(_window, null, null, null)
        {
            // This runs only after the chained constructor has finished, so the whole setup above
            // ran before IsPressReleaseMode was set. Because the three views were passed as null,
            // the splitter bindings guarded by the newspaper-view null check were skipped.
            IsPressReleaseMode = true;
            gridPressReleaseParent = _gridPressReleaseParent;
        }

        public ArticleViewGrid(MainWindow _window                         
                          , Grid _newspaperView
                          , Grid _searchView
                          , Grid _scrapeditView)
        {

            // The theme is set up inside try/catch. If the theme cannot be built or applied, only
            // the message is traced, and the viewer continues with whatever theme it would
            // otherwise get.
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                // The assembly name is set explicitly as well, alongside the value passed to the
                // Theme constructor.
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);

            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
            // Must run before any binding below, because the named elements (OnlineArticleWB,
            // ArticleImage, ScrapRect, the buttons) are created here. Binding them earlier would
            // dereference null.
            InitializeComponent();

            window = _window;
            // The viewer keeps the result of window.si.Clone() rather than the window's own
            // instance.
            si = window.si.Clone();


            newspaperView = _newspaperView;
            searchView = _searchView;
            scrapeditView = _scrapeditView;


            // Settings come from the "ExSetting" INI under section "ArticleView", key "Mode". If
            // the key is absent, the default is FULL.
            INI pf = new INI("ExSetting");

            _nArticleViewMode = pf.GetInteger("ArticleView", "Mode", (int)eArticleViewMode.FULL);
            // A stored NONE is mapped to FULL, so the viewer always starts in a concrete mode. For
            // example, a stored NONE value yields FULL here, and the FULL button below starts
            // disabled-by-converter input rather than having no matching mode.
            if (_nArticleViewMode == (int)eArticleViewMode.NONE)
            {
                _nArticleViewMode = (int)eArticleViewMode.FULL;
            }

            // Width and Height follow the templated parent's actual size. These bindings resolve
            // only when the grid sits inside a control template; otherwise they produce no value.
            this.SetBinding(WidthProperty, new Binding("FrameworkElement.ActualWidth") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) });
            this.SetBinding(HeightProperty, new Binding("FrameworkElement.ActualHeight") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) });


            MultiBinding mbinding0 = new MultiBinding();
            mbinding0 = new MultiBinding();
            // The three inputs are the article, its online HTML string, and the grid itself. The
            // converter therefore reruns when either the article or its HTML string changes, and
            // it also receives this viewer as context.
            mbinding0.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article") });
            mbinding0.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article.strOnlineArticleViewHTML") });
            mbinding0.Bindings.Add(new Binding() { Source = this });
            mbinding0.Converter = new OnlineArticleViewPageHTMLString();
            // The converted string goes into BrowserBehavior.HtmlProperty, an attached property on
            // the browser control, rather than a property of the browser itself.
            OnlineArticleWB.SetBinding(BrowserBehavior.HtmlProperty, mbinding0);

            Binding bi = new Binding() { Source = this, Path = new PropertyPath("article.strTitle") };
            articleViewNewsName.SetBinding(TextBlock.TextProperty, bi);

            MultiBinding mbinding = new MultiBinding();
            // The sharpen effect depends on the window-wide sharpen level and on the image's own
            // Source. A new level or a new image both re-run the converter, which also gets the
            // image element through the Self binding.
            mbinding.Bindings.Add(new Binding() { Source = window, Path = new PropertyPath("nPageSharpen") });
            mbinding.Bindings.Add(new Binding() { RelativeSource = new RelativeSource(RelativeSourceMode.Self), Path = new PropertyPath("Source") });
            mbinding.Bindings.Add(new Binding() { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            mbinding.Converter = new PaperViewPageImageSharpen();
            ArticleImage.SetBinding(UIElement.EffectProperty, mbinding);


            mbinding = new MultiBinding();
            // The newspaper view's top, bottom and center row heights are combined with the ratio
            // object itself as the fourth input, and the result is written back into that same
            // ratio's value. The same four-input pattern repeats below for the search and
            // scrap-edit rows, and for all three views' column widths.
            mbinding.Bindings.Add(new Binding() { Source = window.NewspaperViewTop, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = window.NewspaperViewBottom, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = window.NewspaperViewRowCenter, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = DockingNewspaperRowRatio } );

            mbinding.Converter = new FrontRatioToTwoGridLength();
            // The binding target is the BindDouble's own dependency property, so the ratio updates
            // whenever any of the three row heights changes.
            DockingNewspaperRowRatio.SetBinding(BindDouble.valueProperty, mbinding);


            mbinding = new MultiBinding();
            // Same pattern as the newspaper rows, for the search view's rows.
            mbinding.Bindings.Add(new Binding() { Source = window.SearchViewTop, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = window.SearchViewBottom, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = window.SearchViewRowCenter, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = DockingSearchRowRatio });

            mbinding.Converter = new FrontRatioToTwoGridLength();
            DockingSearchRowRatio.SetBinding(BindDouble.valueProperty, mbinding);

            mbinding = new MultiBinding();
            // Same pattern for the scrap-edit view's rows.
            mbinding.Bindings.Add(new Binding() { Source = window.ScrapEditViewTop, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = window.ScrapEditViewBottom, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = window.ScrapEditViewRowCenter, Path = new PropertyPath("Height") });
            mbinding.Bindings.Add(new Binding() { Source = DockingScrapEditRowRatio });

            mbinding.Converter = new FrontRatioToTwoGridLength();
            DockingScrapEditRowRatio.SetBinding(BindDouble.valueProperty, mbinding);


            mbinding = new MultiBinding();
            // Columns use Width instead of Height: left, right and center column widths of the
            // newspaper view.
            mbinding.Bindings.Add(new Binding() { Source = window.NewspaperViewLeft, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = window.NewspaperViewRight, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = window.NewspaperViewColumnCenter, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = DockingNewspaperColumnRatio });

            mbinding.Converter = new FrontRatioToTwoGridLength();
            DockingNewspaperColumnRatio.SetBinding(BindDouble.valueProperty, mbinding);

            mbinding = new MultiBinding();
            // Search view columns, same converter and self-reference.
            mbinding.Bindings.Add(new Binding() { Source = window.SearchViewLeft, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = window.SearchViewRight, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = window.SearchViewColumnCenter, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = DockingSearchColumnRatio});

            mbinding.Converter = new FrontRatioToTwoGridLength();
            DockingSearchColumnRatio.SetBinding(BindDouble.valueProperty, mbinding);


            mbinding = new MultiBinding();
            // Scrap-edit view columns, same converter and self-reference.
            mbinding.Bindings.Add(new Binding() { Source = window.ScrapEditViewLeft, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = window.ScrapEditViewRight, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = window.ScrapEditViewColumnCenter, Path = new PropertyPath("Width") });
            mbinding.Bindings.Add(new Binding() { Source = DockingScrapEditColumnRatio});

            mbinding.Converter = new FrontRatioToTwoGridLength();
            DockingScrapEditColumnRatio.SetBinding(BindDouble.valueProperty, mbinding);


            // The press-release viewer has no docking views: the splitters stay bound to the main viewer.
            if (_newspaperView != null)
            {
            // Each splitter's IsEnabled combines five inputs. These are this viewer, its docking
            // mode for that view, the fixed side the splitter serves (Top here), the view grid,
            // and ParentChanged, bound so the converter is re-evaluated whenever that property
            // notifies. Only _newspaperView is null-checked, yet the block also binds searchView
            // and scrapeditView.
            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = this });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("DockingModeNewspaper") });
            mbinding.Bindings.Add(new Binding() { Source = DockingMode.Top });
            mbinding.Bindings.Add(new Binding() { Source = newspaperView });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("ParentChanged") });
            mbinding.Converter = new EnableGridSliterbyArticleViewGridValues();
            window.NewspaperViewTopSplitter.SetBinding(GridSplitter.IsEnabledProperty, mbinding);

            // Search view's top splitter: same inputs with DockingModeSearch and searchView.
            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = this });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("DockingModeSearch") });
            mbinding.Bindings.Add(new Binding() { Source = DockingMode.Top });
            mbinding.Bindings.Add(new Binding() { Source = searchView });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("ParentChanged") });
            mbinding.Converter = new EnableGridSliterbyArticleViewGridValues();
            window.SearchViewTopSplitter.SetBinding(GridSplitter.IsEnabledProperty, mbinding);

            // Scrap-edit view's top splitter: same inputs with DockingModeScrapEdit and
            // scrapeditView.
            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = this });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("DockingModeScrapEdit") });
            mbinding.Bindings.Add(new Binding() { Source = DockingMode.Top });
            mbinding.Bindings.Add(new Binding() { Source = scrapeditView });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("ParentChanged") });
            mbinding.Converter = new EnableGridSliterbyArticleViewGridValues();
            window.ScrapEditViewTopSplitter.SetBinding(GridSplitter.IsEnabledProperty, mbinding);

            // The left splitters use DockingMode.Left as the fixed side. Otherwise they repeat the
            // three top-splitter bindings view by view.
            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = this });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("DockingModeNewspaper") });
            mbinding.Bindings.Add(new Binding() { Source = DockingMode.Left });
            mbinding.Bindings.Add(new Binding() { Source = newspaperView });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("ParentChanged") });
            mbinding.Converter = new EnableGridSliterbyArticleViewGridValues();
            window.NewspaperViewLeftSplitter.SetBinding(GridSplitter.IsEnabledProperty, mbinding);

            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = this });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("DockingModeSearch") });
            mbinding.Bindings.Add(new Binding() { Source = DockingMode.Left });
            mbinding.Bindings.Add(new Binding() { Source = searchView });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("ParentChanged") });
            mbinding.Converter = new EnableGridSliterbyArticleViewGridValues();
            window.SearchViewLeftSplitter.SetBinding(GridSplitter.IsEnabledProperty, mbinding);

            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = this });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("DockingModeScrapEdit") });
            mbinding.Bindings.Add(new Binding() { Source = DockingMode.Left });
            mbinding.Bindings.Add(new Binding() { Source = scrapeditView });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("ParentChanged") });
            mbinding.Converter = new EnableGridSliterbyArticleViewGridValues();
            window.ScrapEditViewLeftSplitter.SetBinding(GridSplitter.IsEnabledProperty, mbinding);
            }

            // The selection rectangle's width is derived from four values: the scroll viewport
            // width, the image's visibility, the image's actual width, and MainGrid's actual
            // width. Any of these changing, including the image being hidden or shown, recomputes
            // it.
            mbinding = new MultiBinding();
            mbinding.Bindings.Add(new Binding() { Source = ArticleViewScroll, Path = new PropertyPath("ViewportWidth") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleImage, Path = new PropertyPath("Visibility") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleImage, Path = new PropertyPath("ActualWidth") });
            mbinding.Bindings.Add(new Binding() { Source = MainGrid, Path = new PropertyPath("ActualWidth") });
            mbinding.Converter = new ArticleViewGridScrapRectSizeConverter();
            ScrapRect.SetBinding(WidthProperty, mbinding);


            mbinding = new MultiBinding();
            // The height mirrors the width binding with the vertical counterparts of the same four
            // values.
            mbinding.Bindings.Add(new Binding() { Source = ArticleViewScroll, Path = new PropertyPath("ViewportHeight") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleImage, Path = new PropertyPath("Visibility") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleImage, Path = new PropertyPath("ActualHeight") });
            mbinding.Bindings.Add(new Binding() { Source = MainGrid, Path = new PropertyPath("ActualHeight") });
            mbinding.Converter = new ArticleViewGridScrapRectSizeConverter();
            ScrapRect.SetBinding(HeightProperty, mbinding);


            mbinding = new MultiBinding();
            // The margin uses the viewport size, the rectangle's own HorizontalAlignment and the
            // scroller's actual size. This lets the position be recomputed when alignment or
            // scroll area changes.
            mbinding.Bindings.Add(new Binding() { Source = ArticleViewScroll, Path = new PropertyPath("ViewportWidth") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleViewScroll, Path = new PropertyPath("ViewportHeight") });
            mbinding.Bindings.Add(new Binding() { Source = ScrapRect, Path = new PropertyPath("HorizontalAlignment") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleViewScroll, Path = new PropertyPath("ActualWidth") });
            mbinding.Bindings.Add(new Binding() { Source = ArticleViewScroll, Path = new PropertyPath("ActualHeight") });
            mbinding.Converter = new ArticleViewGridScrapRectMarginConverter();
            ScrapRect.SetBinding(MarginProperty, mbinding);

            // ArticleImageRate visible
            mbinding = new MultiBinding();
            // Visibility of the ratio indicator depends on both the window-wide setting and this
            // viewer's own ArticleViewRatioVisible. A change in either re-runs the converter.
            mbinding.Bindings.Add(new Binding { Source = window.setting, Path = new PropertyPath("ArticleViewRatioVisible") });
            mbinding.Bindings.Add(new Binding { Source = this, Path = new PropertyPath("ArticleViewRatioVisible") });
            mbinding.Converter = new ArticleImageRateVisibilityConverter();
            ArticleImageRate.SetBinding(VisibilityProperty, mbinding);


            // The four mode buttons share one converter and differ only in ConverterParameter:
            // WIDTH, HEIGHT, FULL or ZOOM. Each button's IsEnabled is therefore computed by
            // comparing nArticleViewMode against its own mode.
            bi = new Binding() { Source = this, Path = new PropertyPath("nArticleViewMode"), Converter = new ParameterNotEqualsToBooleanConverter(), ConverterParameter = (int)eArticleViewMode.WIDTH };
            articleWidthButton.SetBinding(IsEnabledProperty, bi);

            bi = new Binding() { Source = this, Path = new PropertyPath("nArticleViewMode"), Converter = new ParameterNotEqualsToBooleanConverter(), ConverterParameter = (int)eArticleViewMode.HEIGHT };
            articleHeightButton.SetBinding(IsEnabledProperty, bi);

            bi = new Binding() { Source = this, Path = new PropertyPath("nArticleViewMode"), Converter = new ParameterNotEqualsToBooleanConverter(), ConverterParameter = (int)eArticleViewMode.FULL };
            articleAreaButton.SetBinding(IsEnabledProperty, bi);

            bi = new Binding() { Source = this, Path = new PropertyPath("nArticleViewMode"), Converter = new ParameterNotEqualsToBooleanConverter(), ConverterParameter = (int)eArticleViewMode.ZOOM };
            article100PButton.SetBinding(IsEnabledProperty, bi);

            mbinding = new MultiBinding();
            // Title colour depends on the current article and on the window's scrap collection.
            // The converter reruns when article or the colScrapArticle property value changes.
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article") });
            mbinding.Bindings.Add(new Binding() { Source = window.scrapData, Path = new PropertyPath("colScrapArticle") });
            mbinding.Converter = new ScrapedArticleListFontColorConverter();
            articleViewNewsName.SetBinding(TextBlock.ForegroundProperty, mbinding);

            mbinding = new MultiBinding();
            // The subtitle uses the same inputs and converter as the title, so both texts are
            // coloured alike.
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article") });
            mbinding.Bindings.Add(new Binding() { Source = window.scrapData, Path = new PropertyPath("colScrapArticle") });
            mbinding.Converter = new ScrapedArticleListFontColorConverter();
            articleViewNewsNameSub.SetBinding(TextBlock.ForegroundProperty, mbinding);

            mbinding = new MultiBinding();
            // The two scrap buttons share inputs and converter and differ only in
            // ConverterParameter "0" versus "1". This lets the converter give the pair different
            // visibility for the same article and collection.
            mbinding.ConverterParameter = "0";
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article") });            
            mbinding.Bindings.Add(new Binding() { Source = window.scrapData, Path = new PropertyPath("colScrapArticle") });
            mbinding.Converter = new Visibility_ScrapedArticle_Converter();
            articleScrapButton.SetBinding(VisibilityProperty, mbinding);

            mbinding = new MultiBinding();
            // Parameter "1" for the scraped-state button, paired with "0" above.
            mbinding.ConverterParameter = "1";
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article") });
            mbinding.Bindings.Add(new Binding() { Source = window.scrapData, Path = new PropertyPath("colScrapArticle") });
            mbinding.Converter = new Visibility_ScrapedArticle_Converter();
            articleScrapButton_Scraped.SetBinding(VisibilityProperty, mbinding);

            // The subtitle and info texts are plain one-way paths off article, so they go
            // empty-bound when article is null.
            bi = new Binding("article.strTitleThumnail") { Source = this };
            articleViewNewsNameSub.SetBinding(TextBlock.TextProperty, bi);

            bi = new Binding("article.strCrawlTimeInfo") { Source = this };
            articleViewNewsInfo.SetBinding(TextBlock.TextProperty, bi);


            mbinding = new MultiBinding();
            // The rectangle's visibility uses a separate converter. It adds nCustomCut as a third
            // input, so entering or leaving a custom-cut state also re-evaluates it.
            mbinding.ConverterParameter = "1";
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("article") });            
            mbinding.Bindings.Add(new Binding() { Source = window.scrapData, Path = new PropertyPath("colScrapArticle") });
            mbinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("nCustomCut") });
            mbinding.Converter = new Visibility_ScrapedArticle_Converter2();
            ScrapRect.SetBinding(VisibilityProperty, mbinding);

            // The custom-cut layer receives both the window and this viewer. It is added to
            // ArticleImagePanel, so it lives in the same panel as the article image.
            CustomCutGrid = new NewspaperCustomCutGrid(window, this);
            ArticleImagePanel.Children.Add(CustomCutGrid);

            // Each of the four newspaper tool buttons gets its own converter over the same
            // nCustomCut value, so each can enable on different cut states.
            bi = new Binding("nCustomCut") { Source = this, Converter = new EnablenewspaperScrapButton() };
            newspaperScrapButton.SetBinding(IsEnabledProperty, bi);

            bi = new Binding("nCustomCut") { Source = this, Converter = new EnablenewspaperLineButton() };
            newspaperLineButton.SetBinding(IsEnabledProperty, bi);

            bi = new Binding("nCustomCut") { Source = this, Converter = new EnablenewspaperSideButton() };
            newspaperSideButton.SetBinding(IsEnabledProperty, bi);

            bi = new Binding("nCustomCut") { Source = this, Converter = new EnablenewspaperLayerButton() };
            newspaperLayerButton.SetBinding(IsEnabledProperty, bi);


            // Every skin image path is strSkinPath, then the platform separator, then "button",
            // then the separator and the file name. For example, strSkinPath "Skin" on Windows
            // gives Skin\button\btn_newspaper_scrap.png. The last argument selects
            // premultiplied-alpha 32bpp ARGB for all images here except the request button.
            newspaperScrapButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_scrap.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            newspaperLineButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_line.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            newspaperSideButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_side.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            newspaperLayerButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_layer.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            // The zoom buttons use a different size pair (18, 12) from the 26, 25 used by most
            // toolbar buttons.
            articleExpendButton.SetImage(0, 0, 18, 12, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_zoom_up.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleReduceButton.SetImage(0, 0, 18, 12, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_zoom_down.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleWidthButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_width.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleHeightButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_height.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleAreaButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_size.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            article100PButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_100.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleNewWindowViewButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_imgpop.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articlePrintButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_print.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleSaveButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_save.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleClipboardButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_copy.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleScrapButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_scrap_none.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleScrapButton_Scraped.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_scrap.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleToPageButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleHighlightButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_highlighter.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleURLLinkCopyButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_copy.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleURLLinkOpenButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_open.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleNaverURLLinkOpenButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_open_naver.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleDaumURLLinkOpenButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_open_daum.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleURLnTitleCopyButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_title_copy.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleURLReload.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            // The "_1" buttons reuse the same image files as their unnumbered counterparts.
            articleURLLinkOpenButton_1.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_open.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleURLLinkCopyButton_1.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_copy.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleURLnTitleCopyButton_1.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_link_title_copy.png", (int)ePixelFormat.PixelFormat32bppPARGB);

            OnlineSearchArticleReCrawlButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            btnOnlineArticleStyleSet.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_txt_view.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            // The docking, maximize and exit buttons use their own size pairs (24, 22 and 17, 17).
            articleDockingBottom.SetImage(0, 0, 24, 22, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_box_height_h.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleDockingRight.SetImage(0, 0, 24, 22, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_box_width_h.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleMaximizeButton.SetImage(0, 0, 24, 22, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_preview_max.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            articleExitButton.SetImage(0, 0, 17, 17, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_preview_close.png", (int)ePixelFormat.PixelFormat32bppPARGB);
            // This is the only image loaded with 24bpp RGB, a format without alpha, instead of
            // 32bpp PARGB.
            btnErrorErrorCorrectionRequest.SetImage(0, 0, 68, 21, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_request.png", (int)ePixelFormat.PixelFormat24bppRGB);

            // The timer is created only while the field is still null. The Tick handler below is
            // added each time this constructor runs, whether or not the timer was new.
            if (LeftClickTimer == null)
            {
                LeftClickTimer = new DispatcherTimer();
                // 300 ms is the window in which further clicks are grouped with the first. The
                // count is read only when this interval elapses.
                LeftClickTimer.Interval = TimeSpan.FromMilliseconds(300);
            }
            LeftClickTimer.Tick += (s, args) =>
            {
                // Stopping first makes each click sequence produce exactly one tick.
                LeftClickTimer.Stop();
                // A single click acts only while ScrapButtonGrid is visible. Two or more clicks
                // fall to the else branch, and a single click with the grid hidden does nothing.
                if (ClickCount == 1 && ScrapButtonGrid.Visibility == System.Windows.Visibility.Visible)
                {
                    // Toggling the scrap flag needs several conditions. The one-click-scrap
                    // setting must be on and the viewer must not be in summary mode. The pointer
                    // must move less than 10 in both X and Y, a start point must have been
                    // recorded, and an article must be loaded. For example, press at (100, 50) and
                    // release at (106, 58) gives 6 and 8, so it toggles; release at (112, 50)
                    // gives 12 in X, so it does not.
                    if (window.setting.ArticleView1ClickScrapEnable && IsSummaryViewMode == false && Math.Abs(mouseEndPt.X - mouseStartPt.X) < 10 && Math.Abs(mouseEndPt.Y - mouseStartPt.Y) < 10 && mouseStartPt.X != -1 && mouseStartPt.Y != -1 && article != null)
                    {
                        // Flips the article's own flag rather than a local state, so anything
                        // bound to bIsScrapped sees the change.
                        article.bIsScrapped = !article.bIsScrapped;
                    }
                }
                else if (ClickCount > 1)
                {
                    // A multi-click uses the same under-10 movement test and recorded-start check.
                    // It skips the one-click setting and the button-grid visibility, and it is
                    // ignored while the window is in SearchMode.
                    if (Math.Abs(mouseEndPt.X - mouseStartPt.X) < 10 && Math.Abs(mouseEndPt.Y - mouseStartPt.Y) < 10 && mouseStartPt.X != -1 && mouseStartPt.Y != -1 && window.nMode != ViewMode.SearchMode)
                    {
                        // Closes the viewer. In press-release mode, per the class comment above,
                        // this collapses the viewer's grid column instead of moving it.
                        articleExit();
                    }
                }

                // Reset runs after every tick, whichever branch ran. The next sequence therefore
                // needs a fresh press, and a stale start point cannot satisfy the movement test.
                // mouseEndPt is not reset here.
                mouseStartPt = new Point(-1, -1);
                ClickCount = 0;
            };
        }
    }
}
