/*
 * Builds and tears down the frame of logo, text and info elements around an article, and places
 * the article on a scrap page. SetArticleData lays the elements held by colArticleData into four
 * areas of MainGrid, ties their visibility to bShowFennevelArticleData, and feeds their measured
 * sizes back into the head, tail, left and right size properties. GetArticleDataVisualBrush
 * rebuilds the same areas from clones in an off-screen window and returns brushes of them.
 * AutoArrange and AutoNArragne compute sizeOnPagePixel and pointOnPagePixel through ScrapPageUtil.
 * MovePoint turns a screen drag into page pixels, then clamps, snaps and checks the new point
 * against the page edges; SetArticlePosition binds Canvas.Left and Top back from that point and
 * the view ratio. UnInitFennevelArticle stops the editor timer, recursively tears down child
 * articles and empties the panels so that SetArticleData can run again.
 */
using TelriTix.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// FennevelArticle.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelArticle : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Only the timer of the editor mode now shown is stopped: the single-editor timer when
        /// ScrapPageUtil.IsVisibleSingleEditor is true, the multi-editor timer otherwise. The other
        /// timer is left as it is. bInitFennevelArticle ends false on every path.
        /// </summary>
        public void UnInitFennevelArticle()
        {
            if (ScrapPageUtil.IsVisibleSingleEditor)
            {
                if (ScrapArticleInitSingleTimer != null)
                {
                    if (ScrapArticleInitSingleTimer.IsEnabled)
                        ScrapArticleInitSingleTimer.Stop();
                }
            }
            else
            {
                if (ScrapArticleInitMultiTimer != null)
                {
                    if (ScrapArticleInitMultiTimer.IsEnabled)
                        ScrapArticleInitMultiTimer.Stop();
                }
            }

            // Child teardown and mark removal run only when colFennevelArticle has items. Each
            // child is uninitialised recursively and detached from its Panel parent. With no
            // children, only the MainGrid content below is cleared.
            if (colFennevelArticle.Count > 0)
            {
                foreach (FennevelArticle fennevelArticle in colFennevelArticle)
                {
                    fennevelArticle.UnInitFennevelArticle();
                    if (fennevelArticle.Parent is Panel PanelParent)
                    {
                        PanelParent.Children.Remove(fennevelArticle);
                    }
                }
                bInitFennevelArticle = false;


                // for remove mark
                int nCount = -1;
                // Finds the first child of this Grid whose runtime type name is exactly "Canvas",
                // clears it and removes it by index. A subclass of Canvas would not match, because
                // names are compared. nCount tracks the index because foreach gives none.
                foreach (UIElement uiElement in Children)
                {
                    nCount++;
                    if (uiElement.GetType().Name.Equals("Canvas"))
                    {
                        (uiElement as Canvas).Children.Clear();
                        Children.RemoveAt(nCount);
                        // The break is required: removing from Children while foreach enumerates
                        // it would make the next step of the enumeration throw.
                        break;
                    }
                }
            }

            // Panels are emptied before MainGrid is cleared. SetArticleData adds the element
            // objects held by colArticleData themselves, not copies. A WPF element can have only
            // one parent, so a later SetArticleData could not add them again while an old panel
            // still held them.
            foreach (UIElement uiElement in MainGrid.Children)
            {
                if (uiElement.GetType().Name.Equals("FennevelPanel"))
                {
                    (uiElement as FennevelPanel).Children.Clear();
                }
                else if (uiElement.GetType().Name.Equals("Grid"))
                {
                    Grid grid = uiElement as Grid;
                    // "TopGridPanel" is the name SetArticleData gives the top grid. Both its logo
                    // WrapPanel and its TopFennevelPanel are emptied.
                    if (grid.Name == "TopGridPanel")
                    {
                        foreach (UIElement uiElement2 in grid.Children)
                        {
                            if (uiElement2.GetType() == typeof(System.Windows.Controls.WrapPanel))
                            {
                                (uiElement2 as System.Windows.Controls.WrapPanel).Children.Clear();
                            }
                            else if (uiElement2.GetType() == typeof(FennevelPanel))
                            {
                                (uiElement2 as FennevelPanel).Children.Clear();
                            }
                        }
                    }
                    else if (grid.Name == "gridOnPage")
                    {
                        // In a grid named "gridOnPage", each FennevelImageGrid has every Image
                        // source set to null before its children are removed, so no image keeps
                        // its bitmap referenced.
                        foreach (UIElement uiElement2 in grid.Children)
                        {
                            if (uiElement2.GetType() != typeof(FennevelImageGrid))
                                continue;

                            FennevelImageGrid fennevelImageGrid = (FennevelImageGrid)uiElement2;
                            foreach (UIElement uiElement3 in fennevelImageGrid.Children)
                            {
                                if (uiElement3.GetType() == typeof(System.Windows.Controls.Image))
                                {
                                    Image image = (Image)uiElement3;
                                    image.Source = null;
                                }
                            }
                            fennevelImageGrid.Children.Clear();
                        }
                            
                        // The grid is then emptied completely, including children that are not
                        // FennevelImageGrid.
                        grid.Children.Clear();
                    }
                }
            }

            MainGrid.Children.Clear();

            // Set again here because the earlier assignment only runs when child articles exist.
            bInitFennevelArticle = false;
        }


        /// <summary>
        /// MainGrid gets a 3x3 frame. The top grid sits in column 1, row 0, with the logo WrapPanel
        /// in its row 0 and TopFennevelPanel in its row 1. The bottom panel sits in column 1, row
        /// 2; the left and right panels sit in columns 0 and 2 of row 1. Only items whose
        /// GridPosition is Top are placed. The other three panels are created empty, but they still
        /// take part in the bindings at the end.
        /// </summary>
        private void SetArticleData()
        {
            Grid topGrid = new Grid();
            topGrid.Name = "TopGridPanel";
            topGrid.Height = double.NaN;
            RowDefinition rowDefinition = new RowDefinition();
            rowDefinition.Height = GridLength.Auto;
            RowDefinition rowDefinition2 = new RowDefinition();
            rowDefinition2.Height = GridLength.Auto;
            topGrid.RowDefinitions.Add(rowDefinition);
            topGrid.RowDefinitions.Add(rowDefinition2);
            Grid.SetColumn(topGrid, 1);
            Grid.SetRow(topGrid, 0);
            MainGrid.Children.Add(topGrid);

            var wrapPanelLogoPanel = new System.Windows.Controls.WrapPanel();
            wrapPanelLogoPanel.Name = "LogoUpperFennevelPanel";
            wrapPanelLogoPanel.Orientation = Orientation.Horizontal;
            wrapPanelLogoPanel.HorizontalAlignment = HorizontalAlignment.Left;
            Grid.SetRow(wrapPanelLogoPanel, 0);
            topGrid.Children.Add(wrapPanelLogoPanel);

            FennevelPanel topFennevelPanel = new FennevelPanel();
            topFennevelPanel.Name = "TopFennevelPanel";
            topFennevelPanel.Orientation = Orientation.Vertical;
            Grid.SetRow(topFennevelPanel, 1);
            topGrid.Children.Add(topFennevelPanel);


            FennevelPanel bottomFennevelPanel = new FennevelPanel();
            bottomFennevelPanel.Orientation = Orientation.Vertical;
            Grid.SetColumn(bottomFennevelPanel, 1);
            Grid.SetRow(bottomFennevelPanel, 2);
            MainGrid.Children.Add(bottomFennevelPanel);

            FennevelPanel leftFennevelPanel = new FennevelPanel();
            leftFennevelPanel.Orientation = Orientation.Horizontal;
            Grid.SetColumn(leftFennevelPanel, 0);
            Grid.SetRow(leftFennevelPanel, 1);
            MainGrid.Children.Add(leftFennevelPanel);

            FennevelPanel rightFennevelPanel = new FennevelPanel();
            rightFennevelPanel.Orientation = Orientation.Horizontal;
            Grid.SetColumn(rightFennevelPanel, 2);
            Grid.SetRow(rightFennevelPanel, 1);
            MainGrid.Children.Add(rightFennevelPanel);

            // Items with GridPosition NONE or type None are skipped. Each item runs in its own try
            // block. An exception from one item, such as a null element after an as-cast, is
            // written to Trace and the loop moves on to the next.
            foreach (var articleData in colArticleData)
            {
                try
                {
                    if (articleData.GridPosition == ArticleDataGridPosition.NONE || articleData.articleDataType == ArticleDataType.None)
                        continue;

                    FrameworkElement element = null;
                    FrameworkElement element2 = null;
                    StackPanel stackPanel = null;
                    if (articleData.articleDataType == ArticleDataType.Image)
                        element = (articleData as ArticleImageData).image;
                    else if (articleData.articleDataType == ArticleDataType.Logo)
                        element = (articleData as ArticleLogoData).image;
                    else if (articleData.articleDataType == ArticleDataType.Text)
                        element = (articleData as ArticleTextData).textBlock;
                    else if (articleData.articleDataType == ArticleDataType.Info)
                    {
                        // An Info item brings two elements: its text block and a header panel.
                        // element stays null for it, so "element2 ?? element" below picks the text
                        // block.
                        element2 = (articleData as ArticleInfoData).textBlock;
                        stackPanel = (articleData as ArticleInfoData).headerTextPanel;

                        // 강제로 헤더를 표시 방법
                        if (_nSetHeaderMode == -1)
                        {
                            // A _nSetHeaderMode of -1 means no mode has been chosen yet. The first
                            // Info item takes nSetConfigHeaderMode from the settings; later items
                            // keep whatever value is set by then.
                            // SetFennevelArticleHeaderMode(false) then runs once for every Info
                            // item.
                            _nSetHeaderMode = mainWindow.setting.nSetConfigHeaderMode;
                        }

                        SetFennevelArticleHeaderMode(false);
                    }

                    // Only the Info text block and header panel get a FennevelPanel position in
                    // this method. Image, Logo and Text elements are added without one being set
                    // here.
                    if (element2 != null)
                    {
                        FennevelPanel.SetFennevelPanelPosition(element2, articleData.FennevelPanelPosition);
                    }

                    if (stackPanel != null)
                    {
                        FennevelPanel.SetFennevelPanelPosition(stackPanel, articleData.FennevelPanelPosition);
                    }


                    if (articleData.GridPosition == ArticleDataGridPosition.Top)
                    {
                        // With bAddExLogo set, a logo goes to the WrapPanel above the top panel
                        // when LogoExMode is on, with a 3-pixel right and bottom margin. Otherwise
                        // it goes into the top panel. Other items add the header panel first and
                        // then the text or element, so the header sits above its text in the
                        // vertical panel.
                        if (mainWindow.ui.bAddExLogo == true)
                        {
                            if (articleData.articleDataType == ArticleDataType.Logo && LogoExMode == true)
                            {
                                (element as Image).Margin = new Thickness(0, 0, 3, 3);
                                wrapPanelLogoPanel.Children.Add(element);
                            }
                            else if (articleData.articleDataType == ArticleDataType.Logo && LogoExMode != true)
                            {
                                topFennevelPanel.Children.Add(element);
                            }
                            else
                            {
                                if (stackPanel != null) topFennevelPanel.Children.Add(stackPanel);
                                topFennevelPanel.Children.Add(element2 ?? element);
                            }
                        }
                        else
                        {
                            // Without bAddExLogo, a logo whose bExLogo is true is not added
                            // anywhere. Other logos go into the top panel.
                            if (articleData.articleDataType == ArticleDataType.Logo)
                            {
                                if ((articleData as ArticleLogoData).bExLogo == false)
                                {
                                    topFennevelPanel.Children.Add(element);
                                }
                            }
                            else
                            {
                                if (stackPanel != null) topFennevelPanel.Children.Add(stackPanel);
                                topFennevelPanel.Children.Add(element2 ?? element);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }

            // All four side areas follow bShowFennevelArticleData. Each binding is a separate
            // object because each element gets its own binding.
            Binding bindingVisibility = null;
            bindingVisibility = new Binding("bShowFennevelArticleData");
            bindingVisibility.Source = this;
            bindingVisibility.Converter = new BoolToVisibilityConverter();
            topGrid.SetBinding(Grid.VisibilityProperty, bindingVisibility);

            bindingVisibility = null;
            bindingVisibility = new Binding("bShowFennevelArticleData");
            bindingVisibility.Source = this;
            bindingVisibility.Converter = new BoolToVisibilityConverter();
            bottomFennevelPanel.SetBinding(Grid.VisibilityProperty, bindingVisibility);

            bindingVisibility = null;
            bindingVisibility = new Binding("bShowFennevelArticleData");
            bindingVisibility.Source = this;
            bindingVisibility.Converter = new BoolToVisibilityConverter();
            leftFennevelPanel.SetBinding(Grid.VisibilityProperty, bindingVisibility);

            bindingVisibility = null;
            bindingVisibility = new Binding("bShowFennevelArticleData");
            bindingVisibility.Source = this;
            bindingVisibility.Converter = new BoolToVisibilityConverter();
            rightFennevelPanel.SetBinding(Grid.VisibilityProperty, bindingVisibility);

            try
            {
                // UpdateLayout forces a measure and arrange pass, so the ActualHeight and
                // ActualWidth bound below already hold the sizes of the panels just filled. Its
                // exceptions are only traced.
                UpdateLayout();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }


            // Each edge's measured size is combined with bShowFennevelArticleData by
            // BoolToDoubleNoZero: the top grid and bottom panel give ActualHeight, the left and
            // right panels give ActualWidth. The results go into dHeadHeightPixel,
            // dTailHeightPixel, dLeftWidthPixel and dRightWidthPixel. These properties then follow
            // the panels as their content or the flag changes. The converter receives the size
            // first and the flag second, in the order the bindings are added.
            MultiBinding multiBindingHeight = null;
            Binding bindingHeight = null;
            multiBindingHeight = new MultiBinding();
            bindingHeight = new Binding("ActualHeight");
            bindingHeight.Source = topGrid;
            multiBindingHeight.Bindings.Add(bindingHeight);

            bindingHeight = new Binding("bShowFennevelArticleData");
            bindingHeight.Source = this;
            multiBindingHeight.Bindings.Add(bindingHeight);

            multiBindingHeight.Converter = new BoolToDoubleNoZero();
            this.SetBinding(FennevelArticle.dHeadHeightPixelProperty, multiBindingHeight);


            multiBindingHeight = null;
            bindingHeight = null;
            multiBindingHeight = new MultiBinding();
            bindingHeight = new Binding("ActualHeight");
            bindingHeight.Source = bottomFennevelPanel;
            multiBindingHeight.Bindings.Add(bindingHeight);

            bindingHeight = new Binding("bShowFennevelArticleData");
            bindingHeight.Source = this;
            multiBindingHeight.Bindings.Add(bindingHeight);

            multiBindingHeight.Converter = new BoolToDoubleNoZero();
            this.SetBinding(FennevelArticle.dTailHeightPixelProperty, multiBindingHeight);

            multiBindingHeight = null;
            bindingHeight = null;
            multiBindingHeight = new MultiBinding();
            bindingHeight = new Binding("ActualWidth");
            bindingHeight.Source = leftFennevelPanel;
            multiBindingHeight.Bindings.Add(bindingHeight);

            bindingHeight = new Binding("bShowFennevelArticleData");
            bindingHeight.Source = this;
            multiBindingHeight.Bindings.Add(bindingHeight);

            multiBindingHeight.Converter = new BoolToDoubleNoZero();
            this.SetBinding(FennevelArticle.dLeftWidthPixelProperty, multiBindingHeight);

            multiBindingHeight = null;
            bindingHeight = null;
            multiBindingHeight = new MultiBinding();
            bindingHeight = new Binding("ActualWidth");
            bindingHeight.Source = rightFennevelPanel;
            multiBindingHeight.Bindings.Add(bindingHeight);

            bindingHeight = new Binding("bShowFennevelArticleData");
            bindingHeight.Source = this;
            multiBindingHeight.Bindings.Add(bindingHeight);

            multiBindingHeight.Converter = new BoolToDoubleNoZero();
            this.SetBinding(FennevelArticle.dRightWidthPixelProperty, multiBindingHeight);
        }


        #region 자동 배치
        /// <summary>
        /// The size the fitting starts from: the original article, else the scrap image, else the
        /// size on the page.
        /// </summary>
        private Size GetArrangeOrgSize()
        {
            if (ParentArticle.sizeOrgArticlePixel.Width > 0 && ParentArticle.sizeOrgArticlePixel.Height > 0)
                return ParentArticle.sizeOrgArticlePixel;
            if (ScrapImageSize.Width > 0 && ScrapImageSize.Height > 0)
                return ScrapImageSize;
            // This last fallback is returned without a check. Both callers return early when
            // either side of the result is not positive.
            return sizeOnPagePixel;
        }

        /// <summary>
        /// One article to one page: fits the article to the current page with ScrapPageUtil's
        /// fitting (Paper fills the printable area, the others shrink it to fit and center it),
        /// turning the page first when bAutoRotatePage is set and the turned page holds it
        /// better. With bDefaultAlign, as for a newly added article, it is then placed by the
        /// default article alignment of the settings instead of centered.
        /// </summary>
        public void AutoArrange(bool bAutoRotatePage, FennevelArticleAutoAlign align, bool bDefaultAlign = true)
        {
            if (ScrapPageUtil.CurrentEditPage == null)
                return;

            Size orgSize = GetArrangeOrgSize();
            if (orgSize.Width <= 0 || orgSize.Height <= 0)
                return;

            // bRotatePage goes in as permission to turn the page and comes back from ScrapPageUtil
            // as the decision. So the page is turned only when the caller allows it and the
            // fitting chose it.
            bool bRotatePage = bAutoRotatePage;
            Rect rc;
            if (align == FennevelArticleAutoAlign.Paper)
                rc = ScrapPageUtil.GetFitRectPaper(orgSize, rectArticleCut, 0, 0, 0, 0, ref bRotatePage, nRotateArticle);
            else
                rc = ScrapPageUtil.GetFitRectCenterVerHor(orgSize, rectArticleCut, 0, 0, 0, 0, align, ref bRotatePage, nRotateArticle);

            if (bRotatePage)
                ScrapPageUtil.RotateScrapPage(ScrapPageUtil.CurrentEditPage);

            // The default alignment replaces the fitted rectangle only for modes other than Paper
            // and only for an unrotated article (nRotateArticle 0). bNoRotate starts false and its
            // result is ignored, so this step never turns the page.
            if (bDefaultAlign && align != FennevelArticleAutoAlign.Paper && nRotateArticle == 0)
            {
                bool bNoRotate = false;
                rc = ScrapPageUtil.GetArticleAlignInPaper(orgSize, rectArticleCut, 0, 0, 0, 0,
                    mainWindow.setting.DefaultArticleVAlignMode, mainWindow.setting.DefaultArticleHAlignMode, ref bNoRotate);
            }

            // Every path that gets this far stores the chosen rectangle as the article's size and
            // position in page pixels.
            sizeOnPagePixel = rc.Size;
            pointOnPagePixel = rc.Location;
        }

        /// <summary>
        /// N articles to one page: places the article on the current page where it overlaps no
        /// other article, trying the top-left of the printable area and the right and lower edges
        /// of the articles already there, highest first. At each place it is shrunk to the room
        /// left (ScrapPageUtil.GetFitRectVerHor), never below half of the size it would have on
        /// the empty page, and its scale is held under dMaxRatio. Returns false when no place is
        /// left.
        /// </summary>
        public bool AutoNArragneFixedPage(double dMaxRatio = 1.0)
        {
            ScrapPage page = ScrapPageUtil.CurrentEditPage;
            if (page == null)
                return false;

            Size orgSize = GetArrangeOrgSize();
            if (orgSize.Width <= 0 || orgSize.Height <= 0)
                return false;
            // The size it gets on the empty page: under dMaxRatio, shrunk to the printable area.
            double dScale = Math.Min(1.0, dMaxRatio);
            Rect? rcWhole = ScrapPageUtil.GetFitRectVerHor(new Size(orgSize.Width * dScale, orgSize.Height * dScale), 0, 0, 0, 0, 0, 0);
            if (rcWhole == null)
                return false;
            // szWant is the target size at every candidate place. A place is refused when the fit
            // there is narrower than half of it. Example: with szWant 600 wide, a fit 280 wide is
            // refused and a fit 320 wide is kept if it overlaps nothing.
            Size szWant = rcWhole.Value.Size;

            List<Rect> listOther = new List<Rect>();
            // Candidates are in printable-area coordinates: (0,0), plus three points for each
            // other article. These are its top-right corner, its bottom-left corner, and the left
            // margin at its bottom, each shifted back by page.OffsetLeftTop. Example: with offset
            // (20,20) and another article at (20,20) sized 300x200, the points are (300,0),
            // (0,200) and (0,200). The duplicate does no harm, because the first fit returns.
            List<Point> listPlace = new List<Point> { new Point(0, 0) };
            foreach (FennevelArticle da in page.colScrapArticle)
            {
                if (da == this)
                    continue;
                // For nRotateArticle 1 or 3, the area another article occupies uses its
                // sizeOnPagePixel with width and height swapped.
                bool bSwap = (da.nRotateArticle == 1 || da.nRotateArticle == 3);
                Rect rcOther = new Rect(da.pointOnPagePixel, bSwap ? new Size(da.sizeOnPagePixel.Height, da.sizeOnPagePixel.Width) : da.sizeOnPagePixel);
                listOther.Add(rcOther);
                listPlace.Add(new Point(rcOther.Right - page.OffsetLeftTop.Width, rcOther.Top - page.OffsetLeftTop.Height));
                listPlace.Add(new Point(rcOther.Left - page.OffsetLeftTop.Width, rcOther.Bottom - page.OffsetLeftTop.Height));
                listPlace.Add(new Point(0, rcOther.Bottom - page.OffsetLeftTop.Height));
            }

            // Candidates with a negative coordinate are dropped; these come from articles reaching
            // left of or above the printable area. The rest are tried smallest Y first, then
            // smallest X, and the first one that fits without overlap wins.
            foreach (Point pt in listPlace.Where(p => p.X >= 0 && p.Y >= 0).OrderBy(p => p.Y).ThenBy(p => p.X))
            {
                Rect? rc = ScrapPageUtil.GetFitRectVerHor(szWant, pt.X, pt.Y, 0, 0, 0, 0);
                if (rc == null || rc.Value.Width < szWant.Width / 2)
                    continue;

                bool bOverlap = false;
                foreach (Rect rcOther in listOther)
                {
                    // Rect.Intersect gives Rect.Empty when the rectangles do not meet. An overlap
                    // of half a pixel or less in either direction is ignored, so articles placed
                    // edge to edge, whose intersection has zero width or height, do not block each
                    // other.
                    Rect rcCross = Rect.Intersect(rc.Value, rcOther);
                    if (!rcCross.IsEmpty && rcCross.Width > 0.5 && rcCross.Height > 0.5)
                    {
                        bOverlap = true;
                        break;
                    }
                }
                if (bOverlap)
                    continue;

                sizeOnPagePixel = rc.Value.Size;
                pointOnPagePixel = rc.Value.Location;
                return true;
            }
            return false;
        }

        /// <summary>
        /// As AutoNArragneFixedPage; when the current page has no room left, a page is inserted
        /// after it and the article goes there.
        /// </summary>
        public void AutoNArragne(double dMaxRatio = 1.0)
        {
            if (AutoNArragneFixedPage(dMaxRatio))
                return;

            // The new page comes from ScrapPageUtil.InsertScrapPage beside the current edit page.
            // If no page is returned, the article keeps its place. MovePageArticle moves the
            // article onto the new page before the search runs again; the second search's result
            // is not checked.
            ScrapPage newPage = ScrapPageUtil.InsertScrapPage(ScrapPageUtil.CurrentEditPage);
            if (newPage == null)
                return;
            ScrapPageUtil.MovePageArticle(newPage, this);
            AutoNArragneFixedPage(dMaxRatio);
        }
        #endregion


        /// <summary>
        /// The drag delta arrives in screen pixels and is divided by the view ratio of the editor
        /// that shows the article: cover, page template, scrap edit or thumbnail. At ratio 0.5, a
        /// delta of 30 moves the article 60 page pixels. This mirrors the ratio that
        /// SetArticlePosition binds into Canvas.Left and Top.
        /// </summary>
        public void MovePoint(Point point, bool IsMagnetApply = false)
        {
            Point tempPoint = pointOnPagePixel;

            if (IsCoverArticle == true)
            {
                tempPoint.X = tempPoint.X + point.X / CoverEditWnd.dCanvas.ScrapEditViewRatio;
                tempPoint.Y = tempPoint.Y + point.Y / CoverEditWnd.dCanvas.ScrapEditViewRatio;
            }
            else if (IsPageTemplateArticle == true)
            {
                tempPoint.X = tempPoint.X + point.X / PageTemplateSetWnd.dCanvas.ScrapEditViewRatio;
                tempPoint.Y = tempPoint.Y + point.Y / PageTemplateSetWnd.dCanvas.ScrapEditViewRatio;
            }
            else if (IsThumbMode == false)
            {
                tempPoint.X = tempPoint.X + point.X / ParentArticle.window.ScrapEditViewRatio;
                tempPoint.Y = tempPoint.Y + point.Y / ParentArticle.window.ScrapEditViewRatio;
            }
            else
            {
                tempPoint.X = tempPoint.X + point.X / ParentArticle.window.ThumbnailViewRatio;
                tempPoint.Y = tempPoint.Y + point.Y / ParentArticle.window.ThumbnailViewRatio;
            }

            // Unless the paper is shown centered, the top-left corner is held at or right of and
            // below the page origin.
            if (this.mainWindow.bPaperCenterView == false)
            {
                if (tempPoint.X < 0)
                    tempPoint.X = 0;
                if (tempPoint.Y < 0)
                    tempPoint.Y = 0;
            }

            // In the cover and page template editors, unless their view is centered, the corner is
            // also held so the article's right and bottom edges stay within the cover or template
            // size. Example: cover width 800, article 300 wide, X 600 becomes 500. An error while
            // reading the current cover or template, such as an index out of range, is traced and
            // the clamp is skipped.
            if (IsCoverArticle == true)
            {
                if (CoverEditWnd.bCoverCenterView == false)
                {
                    try
                    {
                        CoverScrap coverScrap = CoverEditWnd.colCoverScrap[CoverEditWnd.nCurSelectIndex];
                        if (tempPoint.X > (coverScrap.nDefaultCoverSizeWidth - sizeOnPagePixel.Width))
                            tempPoint.X = coverScrap.nDefaultCoverSizeWidth - sizeOnPagePixel.Width;
                        if (tempPoint.Y > (coverScrap.nDefaultCoverSizeHeight - sizeOnPagePixel.Height))
                            tempPoint.Y = coverScrap.nDefaultCoverSizeHeight - sizeOnPagePixel.Height;
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }
            }
            else if (IsPageTemplateArticle == true)
            {
                if (PageTemplateSetWnd.bPageTemplateCenterView == false)
                {
                    try
                    {
                        PageTemplateScrap pageTemplateScrap = PageTemplateSetWnd.CurPageTemplate;
                        if (tempPoint.X > (pageTemplateScrap.nDefaultPageTemplateSizeWidth - sizeOnPagePixel.Width))
                            tempPoint.X = pageTemplateScrap.nDefaultPageTemplateSizeWidth - sizeOnPagePixel.Width;
                        if (tempPoint.Y > (pageTemplateScrap.nDefaultPageTemplateSizeHeight - sizeOnPagePixel.Height))
                            tempPoint.Y = pageTemplateScrap.nDefaultPageTemplateSizeHeight - sizeOnPagePixel.Height;
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }

            }

            // Snapping compares the article with each other article on its page; the article
            // itself is skipped by serial. A left or top edge within 30 pixels snaps to the other
            // article's edge. Right and bottom edges are tried only when neither left nor top
            // snapped for that article. The loop stops at the first article that caused a snap.
            // Example: another article's left edge at 100 and X 115 gives X 100.
            if (IsMagnetApply == true && this.mainWindow.setting.bDisableMagneticMoveOnScrapPage == false)
            {
                if (this.ParentScrapPage != null)
                {
                    bool bSetPoint = false;
                    foreach (FennevelArticle fennevelArticle in this.ParentScrapPage.colScrapArticle)
                    {
                        if (fennevelArticle.serial == this.serial)
                            continue;

                        double dLeft = fennevelArticle.pointOnPagePixel.X;
                        double dTop = fennevelArticle.pointOnPagePixel.Y;
                        double dRight = dLeft + fennevelArticle.sizeOnPagePixel.Width;
                        double dBottom = dTop + fennevelArticle.sizeOnPagePixel.Height;

                        if ((Math.Abs(dLeft - tempPoint.X) < 30))
                        {
                            tempPoint.X = dLeft;
                            bSetPoint = true;
                        }

                        if ((Math.Abs(dTop - tempPoint.Y) < 30))
                        {
                            tempPoint.Y = dTop;
                            bSetPoint = true;
                        }

                        // 마주치는 좌표만 일치 ==> 긴변의 기사에 문제 - 일치되면 안됨. 무조건 거리가 가까운 기사에 자리를 잡게 인정을 하자.
                        if (bSetPoint == false)
                        {
                            // Example of the right-edge case: this article is 200 wide and
                            // another's right edge is at 500. X 285 puts this right edge at 485,
                            // which is within 30, so X becomes 300.
                            if ((Math.Abs(dRight - (this.sizeOnPagePixel.Width + tempPoint.X)) < 30))
                            {
                                tempPoint.X = dRight - this.sizeOnPagePixel.Width;
                                bSetPoint = true;
                            }

                            if ((Math.Abs(dBottom - (this.sizeOnPagePixel.Height + tempPoint.Y)) < 30))
                            {
                                tempPoint.Y = dBottom - this.sizeOnPagePixel.Height;
                                bSetPoint = true;
                            }
                        }

                        if (bSetPoint == true)
                            break;
                    }
                }
            }

            this.pointOnPagePixel = tempPoint;

            // The point is stored first. The page overflow test below applies only to scrap page
            // articles that have a parent page; cover and template articles are finished at this
            // point.
            if ((IsCoverArticle == false && IsPageTemplateArticle == false) && ParentScrapPage != null)
            {
                // The ratios scale the cut rectangle from original pixels to page pixels. For
                // example, a width of 400 against an original of 800 gives 0.5. With a cut Left of
                // 100 and Width of 200, dCutArea_Width is 400 - (50 + 100) = 250.
                double dRatioX = (_sizeOnPagePixel.Width / ParentArticle.sizeOrgPixel.Width);
                double dRatioY = (_sizeOnPagePixel.Height / ParentArticle.sizeOrgPixel.Height);
                double dCutArea_Width = _sizeOnPagePixel.Width - (rectArticleCut_For_sizeOrgPixel.Left * dRatioX + rectArticleCut_For_sizeOrgPixel.Width * dRatioX);
                double dCutArea_Height = _sizeOnPagePixel.Height - (rectArticleCut_For_sizeOrgPixel.Top * dRatioY + rectArticleCut_For_sizeOrgPixel.Height * dRatioY);

                double dRemainWidth = ParentScrapPage.nPageSizeWidth - _pointOnPagePixel.X;
                double dRemainHeight = ParentScrapPage.nPageSizeHeight - _pointOnPagePixel.Y;

                // dSubWidth > dRemainWidth holds when the cut area is more than twice the room
                // left to the page's right edge, so over half of it lies past the edge. Example:
                // page width 1000, X 900, dCutArea_Width 250. The room is 100 and dSubWidth is
                // 150, which exceeds 100, so the article overflows.
                double dSubWidth = dCutArea_Width - dRemainWidth;
                double dSubHeight = dCutArea_Height - dRemainHeight;

                if (dSubWidth > dRemainWidth || dSubHeight > dRemainHeight)
                {
                    // In the single editor, outside thumbnail mode, an overflowing article leaves
                    // its page. It is moved from colScrapArticle to colOnScrapCanvasArticle, both
                    // owners raise change notifications, ParentScrapPage becomes null and the
                    // method returns.
                    if (IsThumbMode == false && ScrapPageUtil.IsVisibleSingleEditor == true)
                    {
                        if (this.ParentScrapPage != null)
                        {
                            // 현재 기사는 RemoveArticle로 삭제해도 ParentScrapPage.colScrapArticleThumb는 삭제되지 않는다. 그래서 일단 수동으로 삭제해준다.
                            this.ParentScrapPage.colScrapArticle.Remove(this);
                            this.mainWindow.scrapData.colOnScrapCanvasArticle.Add(this);
                            this.ParentScrapPage.OnPropertyChanged("colScrapArticle");
                            this.ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");
                            this.mainWindow.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
                            this.ParentScrapPage = null;
                            return;
                        }
                    }
                    else if (ScrapPageUtil.IsVisibleMultiEditor == true || this.IsThumbMode == true)
                    {
                        // In the multi editor or in thumbnail mode, the article is pulled back so
                        // half its cut area, plus 5 pixels, extends past the edge. With the
                        // numbers above, X becomes 1000 - 125 - 5 = 870. Only the overflowing axis
                        // changes, and the change is written to the field _pointOnPagePixel, not
                        // through the pointOnPagePixel property.
                        if (dSubWidth > dRemainWidth)
                            _pointOnPagePixel.X = ParentScrapPage.nPageSizeWidth - (dCutArea_Width / 2) - 5;
                        if (dSubHeight > dRemainHeight)
                            _pointOnPagePixel.Y = ParentScrapPage.nPageSizeHeight - (dCutArea_Height / 2) - 5;
                    }
                }
            }
        }

        protected void FennevelGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The four arrow keys are marked handled and go no further. Every other key is passed
            // to the Grid's own OnKeyDown.
            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;
                    break;
                case Key.Left:
                    e.Handled = true;
                    break;
                case Key.Right:
                    e.Handled = true;
                    break;
                case Key.Up:
                    e.Handled = true;
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }
        /// <summary>
        /// Canvas.Left and Canvas.Top are bound to pointOnPagePixel.X and .Y. Each is combined by
        /// AllValMul with the ratio property named by EditRatioString on the editor that shows the
        /// article: the cover canvas, the page template canvas, or the article's window. Because
        /// these are bindings, later changes to the point or the ratio move the element as their
        /// sources notify. A failure while building them is only traced.
        /// </summary>
        private void SetArticlePosition()
        {
            try
            {
                MultiBinding multiBinding = new MultiBinding();
                Binding binding = new Binding("pointOnPagePixel.X");
                binding.Source = this;
                multiBinding.Bindings.Add(binding);

                binding = new Binding(EditRatioString);
                if (IsCoverArticle == true)
                {
                    binding.Source = CoverEditWnd.dCanvas;
                }
                else if (IsPageTemplateArticle == true)
                {
                    binding.Source = PageTemplateSetWnd.dCanvas;
                }
                else
                {
                    binding.Source = ParentArticle.window;
                }
                multiBinding.Bindings.Add(binding);

                multiBinding.Converter = new AllValMul();
                this.SetBinding(Canvas.LeftProperty, multiBinding);

                multiBinding = null;
                binding = null;
                multiBinding = new MultiBinding();
                binding = new Binding("pointOnPagePixel.Y");
                binding.Source = this;
                multiBinding.Bindings.Add(binding);

                binding = new Binding(EditRatioString);
                if (IsCoverArticle == true)
                {
                    binding.Source = CoverEditWnd.dCanvas;
                }
                else if (IsPageTemplateArticle == true)
                {
                    binding.Source = PageTemplateSetWnd.dCanvas;
                }
                else
                {
                    binding.Source = ParentArticle.window;
                }
                multiBinding.Bindings.Add(binding);

                multiBinding.Converter = new AllValMul();
                this.SetBinding(Canvas.TopProperty, multiBinding);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns four VisualBrushes, of the top, bottom, left and right areas in that order, or
        /// null when bShowFennevelArticleData is false. The areas are taken from a separate copy of
        /// the frame that SetArticleData builds.
        /// </summary>
        private VisualBrush[] GetArticleDataVisualBrush()
        {
            if (bShowFennevelArticleData == false)
                return null;

            Grid VisualBrushGrid = new Grid();
            VisualBrushGrid.RowDefinitions.Add(new RowDefinition());
            VisualBrushGrid.RowDefinitions.Last().Height = GridLength.Auto;
            VisualBrushGrid.RowDefinitions.Add(new RowDefinition());

            // The middle row gets the article's height on the page less the cut's Y and Height,
            // both scaled by sizeOnPagePixel over sizeOrgArticlePixel; the middle column does the
            // same with X and Width. Example: 600 high on the page against an original of 1200
            // gives a ratio of 0.5. With cut Y 100 and Height 800, the row is 600 - 50 - 400 =
            // 150.
            double dMiddleRowHeight = (sizeOnPagePixel.Height - rectArticleCut.Y * (sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height) - rectArticleCut.Height * (sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height));

            VisualBrushGrid.RowDefinitions.Last().Height = new GridLength(dMiddleRowHeight);

            VisualBrushGrid.RowDefinitions.Add(new RowDefinition());
            VisualBrushGrid.RowDefinitions.Last().Height = GridLength.Auto;



            VisualBrushGrid.ColumnDefinitions.Add(new ColumnDefinition());
            VisualBrushGrid.ColumnDefinitions.Last().Width = GridLength.Auto;

            VisualBrushGrid.ColumnDefinitions.Add(new ColumnDefinition());


            double dMiddleColumnWidth = (sizeOnPagePixel.Width - rectArticleCut.X * (sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width) - rectArticleCut.Width * (sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width));
                
            VisualBrushGrid.ColumnDefinitions.Last().Width = new GridLength(dMiddleColumnWidth);

            VisualBrushGrid.ColumnDefinitions.Add(new ColumnDefinition());
            VisualBrushGrid.ColumnDefinitions.Last().Width = GridLength.Auto;


            Grid topGrid = new Grid();
            topGrid.Name = "TopGridPanel";
            topGrid.Height = double.NaN;
            RowDefinition rowDefinition = new RowDefinition();
            rowDefinition.Height = GridLength.Auto;
            RowDefinition rowDefinition2 = new RowDefinition();
            rowDefinition2.Height = GridLength.Auto;
            topGrid.RowDefinitions.Add(rowDefinition);
            topGrid.RowDefinitions.Add(rowDefinition2);
            Grid.SetColumn(topGrid, 1);
            Grid.SetRow(topGrid, 0);
            VisualBrushGrid.Children.Add(topGrid);

            var wrapPanelLogoPanel = new System.Windows.Controls.WrapPanel();
            wrapPanelLogoPanel.Name = "LogoUpperFennevelPanel";
            wrapPanelLogoPanel.Orientation = Orientation.Horizontal;
            wrapPanelLogoPanel.HorizontalAlignment = HorizontalAlignment.Left;
            Grid.SetRow(wrapPanelLogoPanel, 0);
            topGrid.Children.Add(wrapPanelLogoPanel);


            FennevelPanel topFennevelPanel = new FennevelPanel();
            topFennevelPanel.Name = "TopFennevelPanel";
            topFennevelPanel.Orientation = Orientation.Vertical;
            Grid.SetRow(topFennevelPanel, 1);
            topGrid.Children.Add(topFennevelPanel);


            FennevelPanel bottomFennevelPanel = new FennevelPanel();
            bottomFennevelPanel.Orientation = Orientation.Vertical;
            Grid.SetColumn(bottomFennevelPanel, 1);
            Grid.SetRow(bottomFennevelPanel, 2);
            VisualBrushGrid.Children.Add(bottomFennevelPanel);

            FennevelPanel leftFennevelPanel = new FennevelPanel();
            leftFennevelPanel.Orientation = Orientation.Horizontal;
            Grid.SetColumn(leftFennevelPanel, 0);
            Grid.SetRow(leftFennevelPanel, 1);
            VisualBrushGrid.Children.Add(leftFennevelPanel);

            FennevelPanel rightFennevelPanel = new FennevelPanel();
            rightFennevelPanel.Orientation = Orientation.Horizontal;
            Grid.SetColumn(rightFennevelPanel, 2);
            Grid.SetRow(rightFennevelPanel, 1);
            VisualBrushGrid.Children.Add(rightFennevelPanel);

            foreach (var articleData in colArticleData)
            {
                if (articleData.GridPosition == ArticleDataGridPosition.NONE || articleData.articleDataType == ArticleDataType.None)
                    continue;

                // Clones are used so the elements held by colArticleData stay in the live panels
                // built by SetArticleData. Unlike there, an Info item gives only a cloned text
                // block with no header panel. Logos are placed by LogoExMode alone, without the
                // bAddExLogo and bExLogo tests. Only Top items are added.
                UIElement element = null;
                if (articleData is ArticleImageData)
                    element = (articleData as ArticleImageData).CloneImage();
                else if (articleData is ArticleLogoData)
                    element = (articleData as ArticleLogoData).CloneImage(this);
                else if (articleData is ArticleTextData)
                    element = (articleData as ArticleTextData).CloneTextBlock();
                else if (articleData is ArticleInfoData)
                    element = (articleData as ArticleInfoData).CloneTextBlock();

                FennevelPanel.SetFennevelPanelPosition(element, articleData.FennevelPanelPosition);

                if (articleData.GridPosition == ArticleDataGridPosition.Top)
                {
                    if (articleData.articleDataType == ArticleDataType.Logo && LogoExMode == true)
                    {
                        (element as Image).Margin = new Thickness(0, 0, 3, 3);
                        wrapPanelLogoPanel.Children.Add(element);
                    }
                    else
                    {
                        topFennevelPanel.Children.Add(element);
                    }
                }
            }
            // The grid is put into a shown Window so that layout gives its panels a size. The
            // position 10000,10000 keeps that window away from the visible screen area on usual
            // setups. After the brushes are created, the content is detached, the grid is emptied
            // and the window is closed.
            Window window = new Window();
            window.Content = VisualBrushGrid;
            window.Left = 10000;
            window.Top = 10000;
            window.Show();
            window.InvalidateArrange();

            VisualBrush[] visuals =
            {
                new VisualBrush(topGrid),
                new VisualBrush(bottomFennevelPanel),
                new VisualBrush(leftFennevelPanel),
                new VisualBrush(rightFennevelPanel)
            };

            window.Content = null;
            VisualBrushGrid.Children.Clear();
            window.Close();

            return visuals;
        }
    }
}
