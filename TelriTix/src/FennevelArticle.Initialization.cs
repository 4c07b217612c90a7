/*
 * Builds the WPF visual tree for one article on a page and wires most of its sizes, scale and
 * overlays to data bindings, so later changes to the bound properties reach the view without the
 * view being rebuilt. InitFennevelArticle runs once per instance and picks one of three layouts: a
 * canvas that hosts nested child articles, a clipped image grid with marker and cut-rectangle
 * overlays, or a text box. All layouts place their content in column 1, row 1 of the article grid
 * and bind CenterCol and CenterRow to the content size, while ScaleGrid takes a render transform
 * from an edit-ratio property. The canvas layout returns early; the other layouts then get two
 * hide-marker lines, article data, a position update and an outline binding, each step in its own
 * try block so one failure does not stop the later steps. A small handler turns collection changes
 * into a property-changed notification for colArticleData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TelriTix
{
    public partial class FennevelArticle : Grid, INotifyPropertyChanged
    {
        #region INotifyBindImpl

        /// <summary>
        /// Builds the on-page view once per instance. Three shapes: a canvas of nested articles
        /// when colFennevelArticle is non-empty; a clipped image grid with highlight and cut-out
        /// overlays for image-based modes; or a text box for TextBoxArticle. Any other mode gets no
        /// content grid, only the hide-marker lines below.
        /// </summary>
        public void InitFennevelArticle()
        {
            // Guard that makes the method idempotent: once the flag is set, every later call
            // returns at once, whichever branch ran the first time.
            if(bInitFennevelArticle)
                return;
            try
            {
                // The flag is set before any work, so if an exception stops the build part way
                // through, later calls still return here and the partial tree is kept as it is.
                bInitFennevelArticle = true;
                // A non-empty child collection makes this article a container; the canvas branch
                // below ends with a return, so the data, position and outline steps at the end of
                // the method are not reached for containers.
                if(colFennevelArticle.Count > 0)
                {
                    // Column 1, row 1 is the centre cell of the article grid, the same cell every
                    // other layout uses for its content.
                    Canvas canvasInside = new Canvas();
                    // Starts true and is cleared by the first child that fails the paper-article
                    // test in the loop; it decides whether SetArticleData runs for the container.
                    bool bArticleDataOnFennevel = true;
                    SetColumn(canvasInside, 1);
                    SetRow(canvasInside, 1);
                    foreach (FennevelArticle article in colFennevelArticle)
                    {
                        // A WPF element can have only one parent, and adding it to a second panel
                        // throws, so each child is detached from any panel it sits in before it
                        // goes into the new canvas.
                        if (article.Parent is Panel)
                        {
                            (article.Parent as Panel).Children.Remove(article);
                        }
                        // Each child has its timer set up before it joins the canvas.
                        article.InitFennevelArticleTimer();
                        canvasInside.Children.Add(article);
                        // && binds tighter than ||. This reads as (mode is neither PaperArticle
                        // nor CropPaperArticle) || bShowFennevelArticleData. A single child that
                        // is not a paper article, or that shows its own data, stops this container
                        // from drawing article data itself.
                        if (article.ParentArticle.nArticleMode != ArticleMode.PaperArticle && article.ParentArticle.nArticleMode != ArticleMode.CropPaperArticle || article.bShowFennevelArticleData)
                        {
                            bArticleDataOnFennevel = false;
                        }
                    }
                    // The canvas takes its width and height from this article's on-page size, so
                    // resizing the article resizes the area the children are placed in.
                    Binding bindCanvas = new Binding("sizeOnPagePixel.Width");
                    bindCanvas.Source = this;
                    canvasInside.SetBinding(Canvas.WidthProperty, bindCanvas);
                    bindCanvas = new Binding("sizeOnPagePixel.Height");
                    bindCanvas.Source = this;
                    canvasInside.SetBinding(Canvas.HeightProperty, bindCanvas);

                    // The centre column and row follow the canvas size rather than the article
                    // size directly, so they also pick up any change made to the canvas
                    // dimensions.
                    bindCanvas = new Binding("Width");
                    bindCanvas.Source = canvasInside;
                    CenterCol.SetBinding(ColumnDefinition.WidthProperty, bindCanvas);

                    bindCanvas = new Binding("Height");
                    bindCanvas.Source = canvasInside;
                    CenterRow.SetBinding(RowDefinition.HeightProperty, bindCanvas);
                    
                    // The binding path is the string held in EditRatioString, so which property of
                    // the window is read is decided at runtime by that string; the converter turns
                    // the value into ScaleGrid's render transform.
                    bindCanvas = new Binding(this.EditRatioString);
                    bindCanvas.Source = ParentArticle.window; //mainWindow
                    bindCanvas.Converter = new RenderTransform_ScaleTransformbyDouble();
                    ScaleGrid.SetBinding(RenderTransformProperty, bindCanvas);

                    ScaleGrid.Background = new SolidColorBrush(Colors.Cyan);

                    // The canvas render transform is derived from ScaleGrid's render transform
                    // through CanvasRenderSize, so whenever the edit ratio changes ScaleGrid
                    // first, the canvas transform follows from it.
                    bindCanvas = new Binding("RenderTransform");
                    bindCanvas.Source = ScaleGrid;
                    bindCanvas.Converter = new CanvasRenderSize();
                    canvasInside.SetBinding(RenderTransformProperty, bindCanvas);

                    MainGrid.Children.Add(canvasInside);


                    // Positioning runs after the canvas and its bindings are in place, and it is
                    // the only SetArticlePosition call on the container path because of the return
                    // further down.
                    SetArticlePosition();

                    try
                    {
                        // Cover and page-template articles get no outline; their stroke thickness
                        // is forced to zero and the margin cleared in the else branch.
                        if (!this.IsCoverArticle && !this.IsPageTemplateArticle)
                        {
                            // The stroke thickness depends on three inputs together: the edit
                            // ratio, the outline-enabled setting and the configured thickness; the
                            // converter reads them by position, so the order of the Add calls must
                            // match what it expects.
                            MultiBinding multiBindingArticleOutline = new MultiBinding();
                            bindCanvas = new Binding(this.EditRatioString); //mainWindow
                            bindCanvas.Source = ParentArticle.window; //mainWindow
                            multiBindingArticleOutline.Bindings.Add(bindCanvas);

                            // Binding for PaperOutline appearance or not.
                            bindCanvas = new Binding("bArticleOutlineOnPaperEnable");
                            bindCanvas.Source = ParentArticle.window.setting;
                            multiBindingArticleOutline.Bindings.Add(bindCanvas);

                            // Binding for PaperOutline Thickness.
                            bindCanvas = new Binding("fArticleOutlineThicknessOnPage");
                            bindCanvas.Source = ParentArticle.window.setting;
                            multiBindingArticleOutline.Bindings.Add(bindCanvas);

                            multiBindingArticleOutline.Converter = new ArticleOutlineDrawThicknessConverter();
                            ArticleOutlineRectangle.SetBinding(Shape.StrokeThicknessProperty, multiBindingArticleOutline);

                            // Binding for PaperOutline Color.
                            bindCanvas = new Binding("colorArticleOutlineOnPage");
                            bindCanvas.Source = ParentArticle.window.setting;
                            bindCanvas.Converter = new DrawingColorToSolidColorBrushConverter();
                            ArticleOutlineRectangle.SetBinding(Shape.StrokeProperty, bindCanvas);

                            // The margin is worked out once, from the thickness at the moment of
                            // initialisation, and is not bound, so a later thickness change
                            // updates the stroke but not this margin. A thickness of 2 gives
                            // Margin(-2, -3, -2, -2), which pushes the rectangle out by its stroke
                            // on every side and by one extra pixel at the top.
                            if ( ParentArticle.window.setting.fArticleOutlineThicknessOnPage > 0)
                            {
                                double dOutlineMargin = -ParentArticle.window.setting.fArticleOutlineThicknessOnPage;
                                ArticleOutlineRectangle.Margin = new Thickness(dOutlineMargin, dOutlineMargin - 1, dOutlineMargin, dOutlineMargin);
                            } else
                            {
                                ArticleOutlineRectangle.Margin = new Thickness(0, 0, 0, 0);
                            }
                           
                        } else
                        {
                            ArticleOutlineRectangle.StrokeThickness = 0;
                            ArticleOutlineRectangle.Margin = new Thickness(0, 0, 0, 0);
                        }

                        // Container data is drawn only when every child is a paper or crop-paper
                        // article that does not show its own data, and bSetArticleDataGrid also
                        // allows it.
                        if ( bArticleDataOnFennevel && bSetArticleDataGrid)
                        {
                            SetArticleData();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in the outline or data step is only traced; the canvas and
                        // children added before it stay in the tree.
                        Trace.WriteLine(ex.Message);
                    }
                    // Leaves the method so that the second SetArticleData, SetArticlePosition and
                    // the outline block below do not run for containers; the outline was already
                    // bound above.
                    return;
                } else
                {
                    // These seven modes share the image layout; TextBoxArticle has its own branch,
                    // and any other mode gets no content grid, only the hide-marker lines.
                    if (ParentArticle.nArticleMode == ArticleMode.PaperArticle || ParentArticle.nArticleMode == ArticleMode.CropPaperArticle || ParentArticle.nArticleMode == ArticleMode.ImageArticle || ParentArticle.nArticleMode == ArticleMode.OnlineArticle || ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || ParentArticle.nArticleMode == ArticleMode.AirNewsArticle || ParentArticle.nArticleMode == ArticleMode.AefCompatibleArticle)
                    {
                        // gridOnPage is kept in a field and clips its contents, so the image grid
                        // inside it, which can be larger and shifted by a margin, shows only the
                        // part that falls within gridOnPage's bounds.
                        gridOnPage = new Grid();
                        gridOnPage.Name = "gridOnPage";
                        gridOnPage.ClipToBounds = true;
                        Grid.SetColumn(gridOnPage, 1);
                        Grid.SetRow(gridOnPage, 1);

                        FennevelImageGrid imageGrid = new FennevelImageGrid();

                        // The image source depends on eight inputs; the converter receives them as
                        // an array in the order they are added here, so inserting or reordering a
                        // binding changes what each index holds.
                        MultiBinding multiBinding = new MultiBinding();

                        Binding bindImage = new Binding("strThmImageLocalPath");
                        bindImage.Source = ParentArticle;
                        multiBinding.Bindings.Add(bindImage);

                        Binding bindPageWidth = new Binding("nDefaultPageSizeWidth");
                        bindPageWidth.Source = mainWindow.scrapData;
                        multiBinding.Bindings.Add(bindPageWidth);

                        Binding bindApplyEditRatio = new Binding(this.EditRatioString);
                        bindApplyEditRatio.Source = mainWindow;
                        multiBinding.Bindings.Add(bindApplyEditRatio);

                        Binding bindUseOrgArticleImageOnMultiEdit = new Binding("EnableUseOrgArticleImageOnMultiEdit");
                        bindUseOrgArticleImageOnMultiEdit.Source = mainWindow.setting;
                        multiBinding.Bindings.Add(bindUseOrgArticleImageOnMultiEdit);

                        Binding bindUseGammaValue = new Binding("fGammaValue");
                        bindUseGammaValue.Source = this;
                        multiBinding.Bindings.Add(bindUseGammaValue);

                        Binding bindArticleDontShow = new Binding("AddArticleToPageProcessing");
                        bindArticleDontShow.Source = mainWindow;
                        multiBinding.Bindings.Add(bindArticleDontShow);

                        // A Binding with no path passes the article object itself to the
                        // converter; it updates only when the source is replaced, so property
                        // changes on the article reach the converter only through the other
                        // bindings in this list.
                        Binding bindArticle = new Binding();
                        bindArticle.Source = this;
                        multiBinding.Bindings.Add(bindArticle);

                        Binding bindLoadLowImage = new Binding("LoadThumbImage");
                        bindLoadLowImage.Source = this;
                        multiBinding.Bindings.Add(bindLoadLowImage);

                        multiBinding.Converter = new CheckArticleImageLocalPathForCanvas();
                        // OneWay, because the image source is derived and never written back to
                        // the sources.
                        multiBinding.Mode = BindingMode.OneWay;

                        imageGrid.ArticleImage.SetBinding(Image.SourceProperty, multiBinding);

                        // The marker overlay receives the on-page width and the original article
                        // width as a pair, so its rectangles, which are stored against the
                        // original image, can be scaled to the on-page size; the height pair
                        // follows the same pattern.
                        multiBinding = new MultiBinding();

                        //Canvas OnPagesize
                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this; //FennevelArticle , Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        //nOrgArticlePixelWidth ~ Height
                        bindImage = new Binding("sizeOrgArticlePixel.Width");
                        bindImage.Source = ParentArticle; //orgArticle Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new TwoValDivision();
                        multiBinding.Mode = BindingMode.OneWay;
                        imageGrid.Highlight.SetBinding(DrawRectListBox.RatioWidthProperty, multiBinding);

                        multiBinding = new MultiBinding();

                        //Canvas OnPagesize
                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this; //FennevelArticle , Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        //nOrgArticlePixelWidth ~ Height
                        bindImage = new Binding("sizeOrgArticlePixel.Height");
                        bindImage.Source = ParentArticle; //orgArticle Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new TwoValDivision();
                        multiBinding.Mode = BindingMode.OneWay;
                        imageGrid.Highlight.SetBinding(DrawRectListBox.RatioHeightProperty, multiBinding);

                        // Marker visibility follows the bShowHighlight property through a
                        // bool-to-visibility converter, separately from the scale bindings above.
                        bindImage = new Binding("bShowHighlight");
                        bindImage.Source = this;
                        bindImage.Converter = new BoolToVisibilityConverter();
                        imageGrid.Highlight.SetBinding(DrawRectListBox.VisibilityProperty, bindImage);

                        // Markers come from colMarker; since it is set as ItemsSource, adding to
                        // or removing from the collection updates the overlay if it raises
                        // collection-change notifications.
                        imageGrid.Highlight.ItemsSource = colMarker;

                        // The marker list box is kept in Maker so other code can reach the overlay
                        // after this method has built it.
                        Maker = imageGrid.Highlight;

                        // The cut-rectangle overlay gets the same width and height pairs as the
                        // marker overlay, so both overlays scale together from the same source
                        // sizes.
                        multiBinding = new MultiBinding();

                        //Canvas OnPagesize
                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this; //FennevelArticle , Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        //nOrgArticlePixelWidth ~ Height
                        bindImage = new Binding("sizeOrgArticlePixel.Width");
                        bindImage.Source = ParentArticle; //orgArticle Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new TwoValDivision();
                        multiBinding.Mode = BindingMode.OneWay;
                        imageGrid.CutRect.SetBinding(DrawRectListBox.RatioWidthProperty, multiBinding);

                        multiBinding = new MultiBinding();

                        //Canvas OnPagesize
                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this; //FennevelArticle , Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        //nOrgArticlePixelWidth ~ Height
                        bindImage = new Binding("sizeOrgArticlePixel.Height");
                        bindImage.Source = ParentArticle; //orgArticle Width or Height
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new TwoValDivision();
                        multiBinding.Mode = BindingMode.OneWay;
                        imageGrid.CutRect.SetBinding(DrawRectListBox.RatioHeightProperty, multiBinding);

                        // Cut rectangles come from colCuttedRect, shown on a separate list box so
                        // they can be bound apart from the markers.
                        imageGrid.CutRect.ItemsSource = colCuttedRect;


                        //GridOnPageGridPanel the Size of FennevelArticle
                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this; //FennevelArticle , Width or Height
                        imageGrid.SetBinding(Grid.WidthProperty, bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this; //FennevelArticle , Width or Height
                        imageGrid.SetBinding(Grid.HeightProperty, bindImage);

                        //ImageGrid TopChecked position
                        multiBinding = new MultiBinding();

                        //Width Height Bindings
                        bindImage = new Binding("sizeOnPagePixel");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOrgArticlePixel");
                        bindImage.Source = ParentArticle;
                        multiBinding.Bindings.Add(bindImage);

                        //ArticleCut position X Y Bindings
                        bindImage = new Binding("rectArticleCut");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new ImageOnPageMarginbySizes();

                        // The margin shifts the full-size image grid inside the clipping grid, so
                        // that the part selected by rectArticleCut lines up with gridOnPage's
                        // top-left corner.
                        imageGrid.SetBinding(Grid.MarginProperty, multiBinding);
                        //GridOnPageGridPanel Size Cut
                        multiBinding = new MultiBinding();

                        //Width
                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOrgArticlePixel.Width");
                        bindImage.Source = ParentArticle;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.X");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.Width");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new GridOnPageSizebySizes();

                        gridOnPage.SetBinding(Grid.WidthProperty, multiBinding);

                        //Height
                        multiBinding = new MultiBinding();

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOrgArticlePixel.Height");
                        bindImage.Source = ParentArticle;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.Y");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.Height");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new GridOnPageSizebySizes();

                        gridOnPage.SetBinding(Grid.HeightProperty, multiBinding);

                        // A bold, half-transparent grey label is added to the same centre cell as
                        // the image, with its text bound to SizeimageOnPageText.
                        TextBlock textBlock = new TextBlock();
                        textBlock.Name = "articleRatioTextBlock";
                        textBlock.TextAlignment = TextAlignment.Center;
                        //5월 요구세번 , 폰트 30 -> 60
                        textBlock.FontSize = 60.0;
                        textBlock.FontWeight = FontWeights.Bold;
                        textBlock.Opacity = 0.5;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                        textBlock.Foreground = Brushes.Gray;

                        SetColumn(textBlock, 1);
                        SetRow(textBlock, 1);

                        bindImage = new Binding("SizeimageOnPageText");
                        bindImage.Source = this;
                        textBlock.SetBinding(TextBlock.TextProperty, bindImage);

                        //Set Size Binding to Center Canvas for set Edit Rect

                        //Width
                        bindImage = new Binding("Width");
                        // Here the centre column and row follow gridOnPage, the clipped cut area,
                        // not the full on-page size of the image grid.
                        bindImage.Source = gridOnPage;
                        CenterCol.SetBinding(ColumnDefinition.WidthProperty, bindImage);
                        //Height
                        bindImage = new Binding("Height");
                        bindImage.Source = gridOnPage;
                        CenterRow.SetBinding(RowDefinition.HeightProperty, bindImage);

                        // The scale source depends on where the article is shown: the cover editor
                        // canvas or the page-template canvas give a plain scale from the edit
                        // ratio, while the main window case also feeds rotation, on-page size and
                        // head height, so only that case rotates the article.
                        if (this.IsCoverArticle)
                        {
                            bindImage = new Binding(this.EditRatioString);
                            bindImage.Source = CoverEditWnd.dCanvas;
                            bindImage.Converter = new RenderTransform_ScaleTransformbyDouble();
                            ScaleGrid.SetBinding(RenderTransformProperty, bindImage);
                        } else if(this.IsPageTemplateArticle)
                        {
                            bindImage = new Binding(this.EditRatioString);
                            bindImage.Source = PageTemplateSetWnd.dCanvas;
                            bindImage.Converter = new RenderTransform_ScaleTransformbyDouble();
                            ScaleGrid.SetBinding(RenderTransformProperty, bindImage);
                        }
                        else
                        {
                            multiBinding = new MultiBinding();

                            bindImage = new Binding(this.EditRatioString); //mainWindow
                            bindImage.Source = ParentArticle.window;
                            multiBinding.Bindings.Add(bindImage);

                            bindImage = new Binding("nRotateArticle");
                            bindImage.Source = this;
                            multiBinding.Bindings.Add(bindImage);

                            bindImage = new Binding("sizeOnPagePixel");
                            bindImage.Source = this;
                            multiBinding.Bindings.Add(bindImage);

                            bindImage = new Binding("dHeadHeightPixel");
                            bindImage.Source = this;
                            multiBinding.Bindings.Add(bindImage);

                            // The converter receives the edit ratio, rotation, on-page size and
                            // head height by position, in the order added above.
                            multiBinding.Converter = new RenderTransform_ScaleAndRotateTransformbyDouble();

                            ScaleGrid.SetBinding(RenderTransformProperty, multiBinding);
                        }

                        // Children added later in the same grid cell draw on top, so the label is
                        // added after gridOnPage and appears over the image.
                        gridOnPage.Children.Add(imageGrid);
                        MainGrid.Children.Add(gridOnPage);
                        MainGrid.Children.Add(textBlock);
                    }
                    else if (ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        // The text-box layout uses the same clipped centre grid, sized from the
                        // on-page size, the original size and the cut rectangle, as the image
                        // layout does.
                        gridOnPage = new Grid();
                        gridOnPage.Name = "gridOnPage";
                        gridOnPage.ClipToBounds = true;
                        Grid.SetColumn(gridOnPage, 1);
                        Grid.SetRow(gridOnPage, 1);

                        // The text box and a transparent grid share the centre cell with
                        // gridOnPage.
                        TextBox textBox = GetTextBox();
                        Grid.SetColumn(textBox, 1);
                        Grid.SetRow(textBox, 1);

                        Grid rectBoundForControl = new Grid();
                        Grid.SetColumn(rectBoundForControl, 1);
                        Grid.SetRow(rectBoundForControl, 1);
                        // A transparent brush, unlike a null background, is hit-testable, and this
                        // grid is added last, so it sits over the text box and receives mouse
                        // input in that cell first.
                        rectBoundForControl.Background = new SolidColorBrush(Colors.Transparent);

                        Binding bindImage;
                        MultiBinding multiBinding = new MultiBinding();
                        //Width
                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOrgArticlePixel.Width");
                        bindImage.Source = ParentArticle;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.X");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.Width");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new GridOnPageSizebySizes();

                        gridOnPage.SetBinding(Grid.WidthProperty, multiBinding);

                        //Height
                        multiBinding = new MultiBinding();

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOrgArticlePixel.Height");
                        bindImage.Source = ParentArticle;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.Y");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        bindImage = new Binding("rectArticleCut.Height");
                        bindImage.Source = this;
                        multiBinding.Bindings.Add(bindImage);

                        multiBinding.Converter = new GridOnPageSizebySizes();

                        gridOnPage.SetBinding(Grid.HeightProperty, multiBinding);
                        //Set Size Binding to Center Canvas for set Edit Rect

                        //Width
                        bindImage = new Binding("Width");
                        bindImage.Source = gridOnPage;
                        CenterCol.SetBinding(ColumnDefinition.WidthProperty, bindImage);
                        //Height
                        bindImage = new Binding("Height");
                        bindImage.Source = gridOnPage;
                        CenterRow.SetBinding(RowDefinition.HeightProperty, bindImage);

                        // One binding is created and only its Source changes per case; unlike the
                        // main-window image case, the text box gets a plain scale with no rotation
                        // input.
                        bindImage = new Binding(this.EditRatioString);
                        if (this.IsCoverArticle)
                        {
                            bindImage.Source = CoverEditWnd.dCanvas;
                        }
                        else if (this.IsPageTemplateArticle)
                        {
                            bindImage.Source = PageTemplateSetWnd.dCanvas;
                        }
                        else
                        {
                            bindImage.Source = ParentArticle.window;
                        }
                        bindImage.Converter = new RenderTransform_ScaleTransformbyDouble();
                        ScaleGrid.SetBinding(RenderTransformProperty, bindImage);

                        MainGrid.Children.Add(gridOnPage);
                        MainGrid.Children.Add(textBox);
                        MainGrid.Children.Add(rectBoundForControl);
                        // A transparent background makes the whole main grid hit-testable,
                        // including areas that have no child.
                        MainGrid.Background = new SolidColorBrush(Colors.Transparent);
                    }



                    //Article 아웃라인용 투명 픽셀 크기조정
                    {
                        // Every line coordinate below is computed from the same five inputs in the
                        // same order: edit ratio, on-page width, on-page height, head height and
                        // rotation. WidthCalcConverter yields the X values and HeightCalcConverter
                        // the Y values.
                        MultiBinding arrowHideArea1 = new MultiBinding();

                        Binding bindImage = new Binding(this.EditRatioString); //mainWindow
                        bindImage.Source = ParentArticle.window;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("dHeadHeightPixel");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("nRotateArticle");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        arrowHideArea1.Converter = new WidthCalcConverter();
                        // The first line takes its X2 end from the width converter and its Y2 end
                        // from the height converter.
                        ArticleHideLine1.SetBinding(Line.X2Property, arrowHideArea1);


                        arrowHideArea1 = new MultiBinding(); // 이번엔 Y를 바인딩 합니다

                        bindImage = new Binding(this.EditRatioString); //mainWindow
                        bindImage.Source = ParentArticle.window;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("dHeadHeightPixel");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("nRotateArticle");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        arrowHideArea1.Converter = new HeightCalcConverter();
                        ArticleHideLine1.SetBinding(Line.Y2Property, arrowHideArea1);

                        bindImage = new Binding("IsHideInPremiumViewer");
                        bindImage.Source = this;
                        bindImage.Converter = new BoolToVisibilityConverter();
                        // Each hide line is visible only while IsHideInPremiumViewer is true.
                        ArticleHideLine1.SetBinding(Line.VisibilityProperty, bindImage);


                        arrowHideArea1 = new MultiBinding(); // Article빗금처리용

                        bindImage = new Binding(this.EditRatioString); //mainWindow
                        bindImage.Source = ParentArticle.window;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("dHeadHeightPixel");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("nRotateArticle");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        arrowHideArea1.Converter = new WidthCalcConverter();
                        // The second line binds X1 instead of X2, together with Y2, so its far end
                        // along X comes from the converters while its near end along X stays at
                        // whatever value it already has.
                        ArticleHideLine2.SetBinding(Line.X1Property, arrowHideArea1);


                        arrowHideArea1 = new MultiBinding(); // 이번엔 Y를 바인딩 합니다

                        bindImage = new Binding(this.EditRatioString); //mainWindow
                        bindImage.Source = ParentArticle.window;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Width");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("sizeOnPagePixel.Height");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("dHeadHeightPixel");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        bindImage = new Binding("nRotateArticle");
                        bindImage.Source = this;
                        arrowHideArea1.Bindings.Add(bindImage);

                        arrowHideArea1.Converter = new HeightCalcConverter();
                        ArticleHideLine2.SetBinding(Line.Y2Property, arrowHideArea1);

                        bindImage = new Binding("IsHideInPremiumViewer");
                        bindImage.Source = this;
                        bindImage.Converter = new BoolToVisibilityConverter();
                        ArticleHideLine2.SetBinding(Line.VisibilityProperty, bindImage);

                    }
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the layout building is traced and swallowed; the data,
                // position and outline steps that follow still run, on whatever part of the tree
                // was built.
                Trace.WriteLine(ex.Message);
            }

            try
            {
                // Article data is drawn here only for paper, crop-paper and image articles; the
                // other image-layout modes and the text box do not get it from this method.
                if (ParentArticle.nArticleMode == ArticleMode.PaperArticle || ParentArticle.nArticleMode == ArticleMode.CropPaperArticle || ParentArticle.nArticleMode == ArticleMode.ImageArticle)
                {
                    SetArticleData();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }


            // Positioning runs after the content and its bindings exist, and it runs even if an
            // earlier try block failed.
            SetArticlePosition();

            //article outline
            try
            {
                // Nested articles, which have a ParentFennevelArticle, get no outline of their
                // own, so that an outline is not drawn inside the container's outline.
                if (!this.IsCoverArticle && !this.IsPageTemplateArticle && ParentFennevelArticle == null)
                {
                    MultiBinding multiBindingArticleOutline = new MultiBinding();
                    Binding bindCanvas = new Binding(this.EditRatioString); //mainWindow
                    bindCanvas.Source = ParentArticle.window;
                    multiBindingArticleOutline.Bindings.Add(bindCanvas);

                    // Binding for PaperOutline appearance or not.
                    bindCanvas = new Binding("bArticleOutlineOnPaperEnable");
                    bindCanvas.Source = ParentArticle.window.setting;
                    multiBindingArticleOutline.Bindings.Add(bindCanvas);

                    // Binding for PaperOutline Thickness.
                    bindCanvas = new Binding("fArticleOutlineThicknessOnPage");
                    bindCanvas.Source = ParentArticle.window.setting;
                    multiBindingArticleOutline.Bindings.Add(bindCanvas);

                    multiBindingArticleOutline.Converter = new ArticleOutlineDrawThicknessConverter();
                    ArticleOutlineRectangle.SetBinding(Shape.StrokeThicknessProperty, multiBindingArticleOutline);

                    // Binding for PaperOutline Color.
                    bindCanvas = new Binding("colorArticleOutlineOnPage");
                    bindCanvas.Source = ParentArticle.window.setting;
                    bindCanvas.Converter = new DrawingColorToSolidColorBrushConverter();
                    ArticleOutlineRectangle.SetBinding(Shape.StrokeProperty, bindCanvas);
                } 
                else
                {
                    // Cover, template and nested articles get a zero stroke; this path does not
                    // reset the rectangle's margin.
                    ArticleOutlineRectangle.StrokeThickness = 0;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Raises a property-changed notification for colArticleData whenever the collection it
        /// handles changes, so bindings on that property are re-evaluated after items are added,
        /// removed or replaced.
        /// </summary>
        private void ColArticleData_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("colArticleData");
        }

        #endregion INotifyBindImpl
    }
}
