/*
 * Draws cutting outlines over a newspaper page image and turns each finished outline into a scrap
 * article. The grid sits either on the paper view (nMode 0, bound to MainWindow) or on an article
 * view (nMode 1, bound to an ArticleViewGrid). The bound nCustomCut value selects a drawing mode
 * through Setting_CustomCutMode, which swaps the mouse handlers: Line traces axis-snapped
 * segments, Side drags one rectangle, and Layer unions overlapping rectangles into one shape. Each
 * mode converts its overlay shape from view pixels to page-image coordinates (divide by the view
 * ratio, add per-media margins) and hands the closed point list to CustomCutArticle, which matches
 * it against the page's articles, builds a timestamped article with its markers and opens the
 * scrap edit dialog beside the cut. Overlay children keep the view ratio they were drawn at in Tag
 * so Grid_SizeChanged can rescale them, and a 300 ms timer turns a double-click into the same
 * commit as the Return key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Windows.Threading;
using System.Linq;

namespace TelriTix
{
    public partial class NewspaperCustomCutGrid : Grid
    {
        /// <summary>
        /// Owning main window; in both modes it supplies the margin table and media data, and in
        /// paper mode also the view ratio and current page.
        /// </summary>
        MainWindow window;
        /// <summary>
        /// Article view this grid overlays; only the two-argument constructor sets it, so in paper
        /// mode it stays null.
        /// </summary>
        ArticleViewGrid grid;
        /// <summary>
        /// Stays 0 unless the article-view constructor sets it to 1; every drawing, conversion and
        /// rescaling branch checks it.
        /// </summary>
        int nMode; // 0->Paper, 1->Article
        
        /// <summary>
        /// Page holding the article shown in the article view; GridArticleChanged sets it, and
        /// every article-mode commit reads its image path and serial.
        /// </summary>
        Page curpage;
        
        /// <summary>
        /// Fires 300 ms after a left-button release over the grid; its Tick handler decides whether
        /// the clicks so far form a double-click.
        /// </summary>
        DispatcherTimer LeftClickTimer = null;
        /// <summary>
        /// Left presses counted since the timer last ticked; the Tick handler sets it back to 0.
        /// </summary>
        int ClickCount = 0;

        /// <summary>
        /// Red snap box around the first point of a Line outline; non-null while an outline is
        /// open, and a release inside it after more than three segments closes and commits the
        /// outline.
        /// </summary>
        Rectangle currentLinesRect = null;
        /// <summary>
        /// Rectangle being dragged in Side or Layer mode; null until the first move with the button
        /// held creates it.
        /// </summary>
        Rectangle currentRect = null;
        
        /// <summary>
        /// Label beside the Side rectangle that receives the 'W x H cm' size text.
        /// </summary>
        TextBlock tbRectSize = null;

        /// <summary>
        /// Corner the drag rectangle is anchored at, in overlay pixels; Grid_SizeChanged rescales
        /// it together with the rectangle.
        /// </summary>
        Point currentRectPoint;

        /// <summary>
        /// Layer-mode shape; its Data is a CombinedGeometry in page units, shown through a
        /// ScaleTransform by the view ratio.
        /// </summary>
        Path currentPath = null;
        /// <summary>
        /// Set after a Layer commit so that the next left press clears the old shape before a new
        /// one starts.
        /// </summary>
        bool IsLayerReset = false;

        /// <summary>
        /// Current drawing mode, pushed in by the nCustomCut binding; it defaults to Scrap, which
        /// attaches no drawing handlers.
        /// </summary>
        public CustomCut CustomCutMode
        {
            get { return (CustomCut)GetValue(CustomCutModeProperty); }
            set { SetValue(CustomCutModeProperty, value); }
        }
        public static readonly DependencyProperty CustomCutModeProperty =
            DependencyProperty.Register("CustomCutMode", typeof(CustomCut), typeof(NewspaperCustomCutGrid), new FrameworkPropertyMetadata(CustomCut.Scrap));

        /// <summary>
        /// Pass-through converter used for its side effect: each value the binding moves, in either
        /// direction, first resets the grid passed as the converter parameter to that mode, then
        /// comes back unchanged.
        /// </summary>
        public class CustomCutModeChange : System.Windows.Data.IValueConverter
        {
            #region IValueConverter 멤버
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                (parameter as NewspaperCustomCutGrid).Setting_CustomCutMode((CustomCut)value);
                return value;
            }
            public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                (parameter as NewspaperCustomCutGrid).Setting_CustomCutMode((CustomCut)value);
                return value;
            }
            #endregion
        }
        
        /// <summary>
        /// Half the side of the Line snap box, in page units; CreateLines multiplies it by the view
        /// ratio, so at ratio 0.5 the box is 40 x 40 pixels centred on the first click.
        /// </summary>
        public static int LinesRectSize = 40;
        /// <summary>
        /// Builds an open, stroked polyline geometry through the points, starting at Points[0]; an
        /// empty collection throws at that index.
        /// </summary>
        static private Geometry GetPathGeometry(PointCollection Points)
        {
            PolyLineSegment seg = new PolyLineSegment(Points, true);
            PathFigure fig = new PathFigure();
            fig.StartPoint = Points[0];
            fig.Segments.Add(seg);
            PathFigureCollection figs = new PathFigureCollection();
            figs.Add(fig);
            return new PathGeometry(figs);
        }
        /// <summary>
        /// True when the detail reports any relation between the fill of geometry and the polyline
        /// built from Points (containing, inside or crossing); Empty and NotCalculated both count
        /// as no hit.
        /// </summary>
        static private bool IsIntersects(Geometry geometry, PointCollection Points)
        {
            Geometry geometryTest = GetPathGeometry(Points);
            IntersectionDetail detail = geometry.FillContainsWithDetail(geometryTest);
            if (detail == IntersectionDetail.Empty || detail == IntersectionDetail.NotCalculated)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Turns a closed outline in page-image coordinates into a new article and opens the scrap
        /// editor for it, returning true only when the dialog does. The steps run in a fixed order:
        /// close the polygon, take its bounding box, match it to existing articles, build the
        /// serial and coordinate string, fill the article, attach markers, then place and show the
        /// dialog. Any exception along the way is written to Trace and becomes false.
        /// </summary>
        static public bool CustomCutArticle(MainWindow w, Page page, PointCollection Points, List<Marker> listMarker = null)
        {
            try
            {
                //시작점과 끝점이 다르면 시작점을 추가해 닫아준다.
                if (Points.First().X != Points.Last().X || Points.First().Y != Points.Last().Y)
                {
                    // Only reached when the outline still needs closing: if its first point lies
                    // within 2 units of the left or top edge, the outline is rejected instead.
                    Point newPoint = new Point(Points.First().X, Points.First().Y);
                    if (newPoint.X < 2 || newPoint.Y < 2)
                        return false;
                    Points.Add(newPoint);
                }

                //위치 잡아주기
                Point ptMin = new Point(Double.MaxValue, Double.MaxValue);
                // ptMin later places the dialog at the outline's top-left corner.
                Point ptMax = new Point(Double.MinValue, Double.MinValue);
                foreach (Point pt in Points)
                {
                    if (pt.X < 0)
                        pt.Offset(pt.X, 0);
                    else if (pt.X > page.sizOrgImage.Width)
                        pt.Offset(page.sizOrgImage.Width - pt.X, 0);
                    if(pt.Y < 0)
                        pt.Offset(0, pt.Y);
                    else if (pt.Y > page.sizOrgImage.Height)
                        pt.Offset(0, page.sizOrgImage.Height - pt.Y);
                    // Running bounding box; starting from MaxValue and MinValue lets the first
                    // point set all four values.
                    if (ptMin.X > pt.X)
                        ptMin.X = pt.X;
                    if (ptMin.Y > pt.Y)
                        ptMin.Y = pt.Y;
                    if (ptMax.X < pt.X)
                        ptMax.X = pt.X;
                    if (ptMax.Y < pt.Y)
                        ptMax.Y = pt.Y;
                }

                //기사 검사
                Article intersect = null;
                Geometry geometry = GetPathGeometry(Points);
                // Exactly one hit is reused; a second hit clears the match and stops the scan, so
                // an outline touching two or more articles is handled like one touching none.
                foreach (Article article in page.colArticle)
                {
                    // GetCoordinateCollection(1) supplies the article's outline, tested against
                    // the fill of the drawn shape.
                    if (IsIntersects(geometry, article.GetCoordinateCollection(1)))
                    {
                        if (intersect != null)
                        {
                            intersect = null;
                            break;
                        }
                        else
                            intersect = article;
                    }
                }

                //시간 -> 일련번호로 표시
                DateTime dtNow = DateTime.Now;
                
                //좌표 문자열 만들기
                string strCoordinate = "";

                // Each point is rounded to whole numbers and written as 'x,y|', so the points
                // (10.4, 20.6) and (30, 40) give '10,21|30,40|'.
                foreach (Point pt in Points)
                {
                    strCoordinate += Convert.ToInt32(pt.X).ToString() + "," + Convert.ToInt32(pt.Y).ToString() + "|";
                }
                strCoordinate.TrimEnd('|');

                string strReporter = "";

                string strTitle, strSerial;
                // A single matched article lends its title, serial and reporter; otherwise a
                // placeholder title, the page serial and an empty reporter are used.
                if (intersect != null)
                {
                    strTitle = intersect.strTitle;
                    strSerial = intersect.strSerial;
                    strReporter = intersect.strReporter;
                }
                else
                {
                    strTitle = "기사 제목을 입력하세요";
                    strSerial = page.strSerial;
                }

                // Appends a time stamp so that repeated cuts get distinct serials; at 14:05:09.037
                // the suffix is '_UC1405090037', with milliseconds padded to four digits.
                strSerial += "_UC" + dtNow.Hour.ToString("D2") + dtNow.Minute.ToString("D2") + dtNow.Second.ToString("D2") + dtNow.Millisecond.ToString("D4");
                // Whatever article this call leaves in intersect is the one filled in below.
                w.GetorAddArticlebySerial(strSerial, ref intersect, false);

                // Category always comes from the page; title, reporter and coordinate string come
                // from the steps above.
                intersect.strCategory = page.strCategory;
                intersect.strTitle = strTitle;
                intersect.strReporter = strReporter;
                intersect.strCoordinate = strCoordinate;

                // Serial characters 8-11 are the media code looked up for the media name, with '-'
                // when it is unknown. A serial shorter than 15 characters throws here or on the
                // next line, and the method returns false.
                if (w.MediaData.dicCodeMediaName.ContainsKey(strSerial.Substring(8, 4)))
                    intersect.strMediaData = w.MediaData.dicCodeMediaName[strSerial.Substring(8, 4)];
                else
                    intersect.strMediaData = "-";
                // Characters 12-14 of the serial form the page name, so 'A01' becomes 'A01 면'.
                intersect.strPageName = strSerial.Substring(12, 3) + " 면";
                intersect.bIsScrapped = false;

                // Markers from listMarker that MarkerUtil places inside the new article replace
                // any markers the article already held.
                List<Marker> listTarget = MarkerUtil.GetMarkerListInArticle(intersect, listMarker, w);
                intersect.colMarker.Clear();
                foreach (Marker item in listTarget)
                    intersect.colMarker.Add(item);
                //만들어진 기사를 스크랩작업창에 넘긴다.
                
                FennevelScrapArticleEditWindow scrapWindow = new FennevelScrapArticleEditWindow(w, intersect, page);
                // Maps the outline's top-left from page units back to view pixels and then to
                // screen coordinates, so the dialog opens at the cut's corner.
                Point scrapWindowPosition = w.PaperViewPageCanvas.PointToScreen(new Point(ptMin.X * w.dPaperViewRatio, ptMin.Y * w.dPaperViewRatio));
                // These caps keep the dialog's left at least 500 and its top at least 250 pixels
                // inside the main window's right and bottom edges; with w.Left 0 and w.Width 1920,
                // any X past 1420 becomes 1420.
                double dRight = w.Left + w.Width - 500;
                double dBottom = w.Top + w.Height - 250;                
                if (scrapWindowPosition.X > dRight)
                    scrapWindowPosition.X = dRight;
                if (scrapWindowPosition.Y > dBottom)
                    scrapWindowPosition.Y = dBottom;
                scrapWindow.Left = scrapWindowPosition.X;
                // Tops above the screen's 50-pixel line are lowered onto it, so the dialog never
                // opens higher than Top 50.
                if (scrapWindowPosition.Y > 50)
                    scrapWindow.Top = scrapWindowPosition.Y;
                else
                    scrapWindow.Top = 50;
                // ShowDialog blocks until the editor closes; a null or false result counts as not
                // scrapped.
                if (scrapWindow.ShowDialog() != true)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Article-view counterpart of the overload above. It differs only in passing page and g to
        /// the marker lookup and in placing the dialog from g.MainGrid scaled by
        /// g.dArticleViewRatio.
        /// </summary>
        static public bool CustomCutArticle(MainWindow w, ArticleViewGrid g, Page page, PointCollection Points, List<Marker> listMarker = null)
        {
            try
            {
                //시작점과 끝점이 다르면 시작점을 추가해 닫아준다.
                if (Points.First().X != Points.Last().X || Points.First().Y != Points.Last().Y)
                {
                    Point newPoint = new Point(Points.First().X, Points.First().Y);
                    // Same rejection as in the paper overload: a first point within 2 units of the
                    // left or top edge fails the cut when closing is needed.
                    if (newPoint.X < 2 || newPoint.Y < 2)
                        return false;
                    Points.Add(newPoint);
                }

                //위치 잡아주기
                Point ptMin = new Point(Double.MaxValue, Double.MaxValue);
                Point ptMax = new Point(Double.MinValue, Double.MinValue);

                foreach (Point pt in Points)
                {
                    if (pt.X < 0)
                        pt.Offset(pt.X, 0);
                    else if (pt.X > page.sizOrgImage.Width)
                        pt.Offset(page.sizOrgImage.Width - pt.X, 0);
                    if(pt.Y < 0)
                        pt.Offset(0, pt.Y);
                    else if (pt.Y > page.sizOrgImage.Height)
                        pt.Offset(0, page.sizOrgImage.Height - pt.Y);
                    if (ptMin.X > pt.X)
                        ptMin.X = pt.X;
                    if (ptMin.Y > pt.Y)
                        ptMin.Y = pt.Y;
                    if (ptMax.X < pt.X)
                        ptMax.X = pt.X;
                    if (ptMax.Y < pt.Y)
                        ptMax.Y = pt.Y;
                }

                //기사 검사
                Article intersect = null;
                Geometry geometry = GetPathGeometry(Points);
                // One overlapping article is adopted; none, or two and more, leave intersect null.
                foreach (Article article in page.colArticle)
                {
                    if (IsIntersects(geometry, article.GetCoordinateCollection(1)))
                    {
                        if (intersect != null)
                        {
                            intersect = null;
                            break;
                        }
                        else
                            intersect = article;
                    }
                }

                //시간 -> 일련번호로 표시
                DateTime dtNow = DateTime.Now;
                
                //좌표 문자열 만들기
                string strCoordinate = "";

                foreach (Point pt in Points)
                {
                    strCoordinate += Convert.ToInt32(pt.X).ToString() + "," + Convert.ToInt32(pt.Y).ToString() + "|";
                }
                strCoordinate.TrimEnd('|');

                string strReporter = "";

                string strTitle, strSerial;
                if (intersect != null)
                {
                    strTitle = intersect.strTitle;
                    strSerial = intersect.strSerial;
                    strReporter = intersect.strReporter;
                }
                else
                {
                    strTitle = "기사 제목을 입력하세요";
                    strSerial = page.strSerial;
                }

                // Same '_UC' plus HHmmss plus four-digit milliseconds suffix as in the paper
                // overload.
                strSerial += "_UC" + dtNow.Hour.ToString("D2") + dtNow.Minute.ToString("D2") + dtNow.Second.ToString("D2") + dtNow.Millisecond.ToString("D4");
                w.GetorAddArticlebySerial(strSerial, ref intersect, false);

                intersect.strCategory = page.strCategory;
                intersect.strTitle = strTitle;
                intersect.strReporter = strReporter;
                intersect.strCoordinate = strCoordinate;

                if (w.MediaData.dicCodeMediaName.ContainsKey(strSerial.Substring(8, 4)))
                    intersect.strMediaData = w.MediaData.dicCodeMediaName[strSerial.Substring(8, 4)];
                else
                    intersect.strMediaData = "-";
                intersect.strPageName = strSerial.Substring(12, 3) + " 면";
                intersect.bIsScrapped = false;

                // This marker lookup also receives the page and the article view, unlike the
                // paper-view call.
                List<Marker> listTarget = MarkerUtil.GetMarkerListInArticle(intersect, listMarker, page, g);

                intersect.colMarker.Clear();
                foreach (Marker item in listTarget)
                    intersect.colMarker.Add(item);
                //만들어진 기사를 스크랩작업창에 넘긴다.
                
                FennevelScrapArticleEditWindow scrapWindow = new FennevelScrapArticleEditWindow(w, intersect, page);
                // The position comes from the article view's MainGrid, so the dialog opens beside
                // the cut inside the article view.
                Point scrapWindowPosition = g.MainGrid.PointToScreen(new Point(ptMin.X * g.dArticleViewRatio, ptMin.Y * g.dArticleViewRatio));
                double dRight = w.Left + w.Width - 500;
                double dBottom = w.Top + w.Height - 250;                
                if (scrapWindowPosition.X > dRight)
                    scrapWindowPosition.X = dRight;
                if (scrapWindowPosition.Y > dBottom)
                    scrapWindowPosition.Y = dBottom;
                scrapWindow.Left = scrapWindowPosition.X;
                if (scrapWindowPosition.Y > 50)
                    scrapWindow.Top = scrapWindowPosition.Y;
                else
                    scrapWindow.Top = 50;
                if (scrapWindow.ShowDialog() != true)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Even-odd ray test: for each edge from j to i that straddles point.Y, it computes the
        /// edge's x at that height and flips bInside when that x lies left of the point. For the
        /// square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the left edge gives x 0
        /// &lt; 5, so there is one flip and the result is true.
        /// </summary>
        public static bool IsPointInPolygon(Point[] polygon, Point point)
        {
            bool bInside = false;
            int j = polygon.Count() - 1;
            for (int i = 0; i < polygon.Count(); i++)
            {
                // The strict and non-strict comparisons count a vertex lying exactly at point.Y
                // once, and they exclude horizontal edges, so the division below never sees two
                // equal Y values.
                if (polygon[i].Y < point.Y && polygon[j].Y >= point.Y || polygon[j].Y < point.Y && polygon[i].Y >= point.Y)
                {
                    if (polygon[i].X + (point.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) * (polygon[j].X - polygon[i].X) < point.X)
                    {
                        bInside = !bInside;
                    }
                }
                j = i;
            }
            return bInside;
        }

        /// <summary>
        /// Latest left press and release in overlay pixels; (-1,-1) means no pending press and
        /// blocks the double-click commit.
        /// </summary>
        Point mouseStartPt = new Point(-1, -1);
        Point mouseEndPt = new Point(-1, -1);


        //줄긋기 기능으로 기사검출기능
        List<Line> currentLines = new List<Line>();
        // Constructors.
        public NewspaperCustomCutGrid(MainWindow window)
        {
            // Paper-view setup: nMode stays 0, and visibility, drawing mode and size all bind to
            // the main window and its page image.
            InitializeComponent();
            this.window = window;

            // Visibility follows nCustomCut through ShowPaperViewPagePolygon with parameter 1.
            var binding = new Binding("nCustomCut");
            binding.Source = window;
            binding.ConverterParameter = 1;
            binding.Converter = new ShowPaperViewPagePolygon();
            SetBinding(NewspaperCustomCutGrid.VisibilityProperty, binding);

            // Because CustomCutModeChange has a side effect, each change of nCustomCut runs
            // Setting_CustomCutMode and wipes the overlay.
            binding = new Binding("nCustomCut");
            binding.Source = window;
            binding.Converter = new CustomCutModeChange();
            binding.ConverterParameter = this;
            SetBinding(NewspaperCustomCutGrid.CustomCutModeProperty, binding);

            // Matching the page image's size keeps overlay pixels aligned with image pixels at the
            // current view ratio.
            binding = new Binding("Width");
            binding.Source = window.PaperViewPageImage;
            SetBinding(NewspaperCustomCutGrid.WidthProperty, binding);

            binding = new Binding("Height");
            binding.Source = window.PaperViewPageImage;
            SetBinding(NewspaperCustomCutGrid.HeightProperty, binding);

            if (LeftClickTimer == null)
            {
                LeftClickTimer = new System.Windows.Threading.DispatcherTimer();
                LeftClickTimer.Interval = TimeSpan.FromMilliseconds(300);
            }

            // Double-click commit: when the timer fires in Line or Layer mode, more than one press
            // has been counted since the last tick, and the last press and release lie less than
            // 10 pixels apart on each axis, the outline is committed as Return would do. The click
            // state is reset whether or not it commits.
            LeftClickTimer.Tick += (s, args) =>
            {
                LeftClickTimer.Stop();
                if (CustomCutMode != CustomCut.Line && CustomCutMode != CustomCut.Layer)
                    return;
                // Two clicks ending with a press at (100,100) and a release at (106,97) give
                // ClickCount 2 and offsets 6 and 3, so the outline is committed.
                if (ClickCount > 1 && Math.Abs(mouseEndPt.X - mouseStartPt.X) < 10 && Math.Abs(mouseEndPt.Y - mouseStartPt.Y) < 10 && mouseStartPt.X != -1 && mouseStartPt.Y != -1)
                {
                    if (CustomCutMode == CustomCut.Line)
                        Line_AddArticle();
                    else if (CustomCutMode == CustomCut.Layer)
                        Layer_AddArticle();
                }
                mouseStartPt = new Point(-1, -1);
                ClickCount = 0;
            };
        }

        /// <summary>
        /// Article-view setup: the same bindings as the paper-view constructor, but taken from the
        /// ArticleViewGrid and its ArticleImage, with nMode set to 1.
        /// </summary>
        public NewspaperCustomCutGrid(MainWindow window, ArticleViewGrid grid)
        {
            InitializeComponent();
            this.window = window;
            this.grid = grid;
            nMode = 1;

            var binding = new Binding("nCustomCut");
            binding.Source = grid;
            binding.ConverterParameter = 1;
            binding.Converter = new ShowPaperViewPagePolygon();
            SetBinding(NewspaperCustomCutGrid.VisibilityProperty, binding);

            binding = new Binding("nCustomCut");
            binding.Source = grid;
            binding.Converter = new CustomCutModeChange();
            binding.ConverterParameter = this;
            SetBinding(NewspaperCustomCutGrid.CustomCutModeProperty, binding);
            
            binding = new Binding("Width");
            binding.Source = grid.ArticleImage;
            SetBinding(NewspaperCustomCutGrid.WidthProperty, binding);

            binding = new Binding("Height");
            binding.Source = grid.ArticleImage;
            SetBinding(NewspaperCustomCutGrid.HeightProperty, binding);

            if (LeftClickTimer == null)
            {
                LeftClickTimer = new System.Windows.Threading.DispatcherTimer();
                LeftClickTimer.Interval = TimeSpan.FromMilliseconds(300);
            }

            // Same double-click rule as in the paper-view constructor.
            LeftClickTimer.Tick += (s, args) =>
            {
                LeftClickTimer.Stop();
                if (CustomCutMode != CustomCut.Line && CustomCutMode != CustomCut.Layer)
                    return;
                if (ClickCount > 1 && Math.Abs(mouseEndPt.X - mouseStartPt.X) < 10 && Math.Abs(mouseEndPt.Y - mouseStartPt.Y) < 10 && mouseStartPt.X != -1 && mouseStartPt.Y != -1)
                {
                    if (CustomCutMode == CustomCut.Line)
                        Line_AddArticle();
                    else if (CustomCutMode == CustomCut.Layer)
                        Layer_AddArticle();
                }
                mouseStartPt = new Point(-1, -1);
                ClickCount = 0;
            };
        }

        // Event handlers.
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape discards the overlay by applying the current mode again, which drops every
            // child and any outline in progress.
            if (e.Key == Key.Escape)
            {
                Log4NetUtil.ActionLogWriteToFile("N-003-K-0004");
                Setting_CustomCutMode(CustomCutMode);
                return;
            }
            // Return commits the outline of the active mode; Scrap has nothing to commit. Handled
            // stays false, so the key keeps travelling.
            if (e.Key == Key.Return)
            {
                if (CustomCutMode == CustomCut.Line)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-003-K-0040");
                    Line_AddArticle();
                }
                else if (CustomCutMode == CustomCut.Side)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-003-K-0041");
                    Side_AddArticle();
                }
                else if (CustomCutMode == CustomCut.Layer)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-003-K-0003");
                    Layer_AddArticle();
                }
                e.Handled = false;
            }
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rescales every overlay child from the ratio stored in its Tag to the current view
            // ratio, then stores the new ratio; a line end at x 200 drawn at ratio 0.5 moves to
            // 300 at ratio 0.75. Path geometry is kept in page units, so a Path gets an absolute
            // scale by the new ratio instead of a relative one.
            if (nMode == 0)
            {
                foreach (FrameworkElement child in Children)
                {
                    try
                    {
                        // The cast needs a double in Tag; a child without one throws, the catch
                        // traces the error, and that child stays unscaled while the loop carries
                        // on.
                        double oldRatio = (double)child.Tag;
                        child.Tag = window.dPaperViewRatio;
                        if (child as Line != null)
                        {
                            (child as Line).X1 = (child as Line).X1 * window.dPaperViewRatio / oldRatio;
                            (child as Line).X2 = (child as Line).X2 * window.dPaperViewRatio / oldRatio;
                            (child as Line).Y1 = (child as Line).Y1 * window.dPaperViewRatio / oldRatio;
                            (child as Line).Y2 = (child as Line).Y2 * window.dPaperViewRatio / oldRatio;
                        }
                        else if (child as Polygon != null)
                        {
                            // Polygons get a new point collection with each point scaled.
                            Polygon polygon = child as Polygon;
                            PointCollection newPoints = new PointCollection();
                            foreach (Point pt in polygon.Points)
                            {
                                newPoints.Add(new Point(pt.X * window.dPaperViewRatio / oldRatio, pt.Y * window.dPaperViewRatio / oldRatio ));
                            }
                            polygon.Points = newPoints;
                        }
                        else if (child as Path != null)
                        {
                            (child as Path).Data.Transform = new ScaleTransform(window.dPaperViewRatio, window.dPaperViewRatio);

                        }
                        else
                        {
                            // Other children, such as rectangles and labels, are placed by their
                            // Margin; for the drag rectangle the anchor is scaled too, so a later
                            // move resizes from the matching corner.
                            if(child == currentRect)
                            {
                                currentRectPoint.X = currentRectPoint.X * window.dPaperViewRatio / oldRatio;
                                currentRectPoint.Y = currentRectPoint.Y * window.dPaperViewRatio / oldRatio;
                            }

                            child.Width = child.Width * window.dPaperViewRatio / oldRatio;
                            child.Height = child.Height * window.dPaperViewRatio / oldRatio;
                            // Right and bottom margins are set to 0; only the left-top offset
                            // positions the child.
                            child.Margin = new Thickness(child.Margin.Left * window.dPaperViewRatio / oldRatio, child.Margin.Top * window.dPaperViewRatio / oldRatio, 0, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }
            }
            else if (nMode == 1)
            {
                // Same rescaling, driven by the article view's ratio.
                foreach (FrameworkElement child in Children)
                {
                    try
                    {

                        double oldRatio = (double)child.Tag;
                        child.Tag = grid.dArticleViewRatio;
                        if (child as Line != null)
                        {
                            (child as Line).X1 = (child as Line).X1 * grid.dArticleViewRatio / oldRatio;
                            (child as Line).X2 = (child as Line).X2 * grid.dArticleViewRatio / oldRatio;
                            (child as Line).Y1 = (child as Line).Y1 * grid.dArticleViewRatio / oldRatio;
                            (child as Line).Y2 = (child as Line).Y2 * grid.dArticleViewRatio / oldRatio;
                        }
                        else if (child as Polygon != null)
                        {
                            Polygon polygon = child as Polygon;
                            PointCollection newPoints = new PointCollection();
                            foreach (Point pt in polygon.Points)
                            {
                                newPoints.Add(new Point(pt.X * grid.dArticleViewRatio / oldRatio, pt.Y * grid.dArticleViewRatio / oldRatio ));
                            }
                            polygon.Points = newPoints;
                        }
                        else if (child as Path != null)
                        {
                            (child as Path).Data.Transform = new ScaleTransform(grid.dArticleViewRatio, grid.dArticleViewRatio);

                        }
                        else
                        {
                            if(child == currentRect)
                            {
                                currentRectPoint.X = currentRectPoint.X * grid.dArticleViewRatio / oldRatio;
                                currentRectPoint.Y = currentRectPoint.Y * grid.dArticleViewRatio / oldRatio;
                            }

                            child.Width = child.Width * grid.dArticleViewRatio / oldRatio;
                            child.Height = child.Height * grid.dArticleViewRatio / oldRatio;
                            child.Margin = new Thickness(child.Margin.Left * grid.dArticleViewRatio / oldRatio, child.Margin.Top * grid.dArticleViewRatio / oldRatio, 0, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Finds the Page holding the article shown in the article view and stores it in curpage.
        /// Serial characters 0-7 are the paper code, 8-11 the media code and 0-14 the page serial.
        /// When the media data has no matching medium, a new PaperMedium is built and its data
        /// downloaded on the calling thread before the page list is searched.
        /// </summary>
        public void GridArticleChanged()
        {
            string strPaperCode = grid.article.strSerial.Substring(0, 8);
            string strMediaCode = grid.article.strSerial.Substring(8, 4);
            PaperMedium medium = window.MediaData.GetPaperMediumByCode(strMediaCode, strPaperCode);
            if (medium == null)
            {
                medium = new PaperMedium(window);
                medium.si = window.si;
                medium.DownLoadMediumDataNoThread(strMediaCode, strPaperCode);
            }
            string strPageSerial = grid.article.strSerial.Substring(0, 15);
            
            // If no page serial matches, curpage keeps its earlier value.
            foreach (Page page in medium.colPage)
            {
                if (page.strSerial == strPageSerial)
                {
                    curpage = page;
                    break;
                }
            }
        }

        /// <summary>
        /// Resets the overlay and wires the drawing mode: every child and in-progress shape is
        /// dropped, all nine drawing handlers are detached, and only the chosen mode's three are
        /// attached again. Detaching first means repeated calls never stack duplicate handlers.
        /// Scrap returns before anything is attached, so it leaves the grid with no drawing
        /// handlers and IsLayerReset unchanged.
        /// </summary>
        public void Setting_CustomCutMode(CustomCut CustomCutMode)
        {
            Children.Clear();
            currentLinesRect = null;
            currentLines.Clear();
            currentRect = null;
            currentPath = null;
            tbRectSize = null;

            // Removing a handler that isn't attached does nothing, so this sweep works whatever
            // the previous mode was.
            MouseLeftButtonDown -= new MouseButtonEventHandler(Line_MouseLeftButtonDown);
            MouseLeftButtonDown -= new MouseButtonEventHandler(Side_MouseLeftButtonDown);
            MouseLeftButtonDown -= new MouseButtonEventHandler(Layer_MouseLeftButtonDown);
            MouseLeftButtonUp -= new MouseButtonEventHandler(Line_MouseLeftButtonUp);
            MouseLeftButtonUp -= new MouseButtonEventHandler(Side_MouseLeftButtonUp);
            MouseLeftButtonUp -= new MouseButtonEventHandler(Layer_MouseLeftButtonUp);
            MouseMove -= new MouseEventHandler(Line_MouseMove);
            MouseMove -= new MouseEventHandler(Side_MouseMove);
            MouseMove -= new MouseEventHandler(Layer_MouseMove);

            if (CustomCutMode == CustomCut.Scrap)
                return;
            if (CustomCutMode == CustomCut.Line)
            {
                MouseLeftButtonDown += new MouseButtonEventHandler(Line_MouseLeftButtonDown);
                MouseLeftButtonUp += new MouseButtonEventHandler(Line_MouseLeftButtonUp);
                MouseMove += new MouseEventHandler(Line_MouseMove);
            }
            else if (CustomCutMode == CustomCut.Side)
            {
                MouseLeftButtonDown += new MouseButtonEventHandler(Side_MouseLeftButtonDown);
                MouseLeftButtonUp += new MouseButtonEventHandler(Side_MouseLeftButtonUp);
                MouseMove += new MouseEventHandler(Side_MouseMove);
            }
            else if (CustomCutMode == CustomCut.Layer)
            {
                MouseLeftButtonDown += new MouseButtonEventHandler(Layer_MouseLeftButtonDown);
                MouseLeftButtonUp += new MouseButtonEventHandler(Layer_MouseLeftButtonUp);
                MouseMove += new MouseEventHandler(Layer_MouseMove);
            }
            // A fresh Layer shape starts without the reset flag.
            IsLayerReset = false;
        }

        /// <summary>
        /// Commits the Line outline. It needs more than three segments, closes the outline if
        /// needed, converts each segment start and the final end from overlay pixels to page-image
        /// coordinates, and passes the polygon to the CustomCutArticle overload for the current
        /// view.
        /// </summary>
        private void Line_AddArticle()
        {
            if (currentLines.Count > 3)
            {
                if (currentLinesRect != null)
                {
                    // When Return or a double-click commits with the last end outside the snap
                    // box, the last segment is pulled to the first point so the shape closes.
                    if (!IsRectMouseOver(currentLinesRect, new Point(currentLines.Last().X2, currentLines.Last().Y2)))
                    {
                        currentLines.Last().X2 = currentLines.First().X1;
                        currentLines.Last().Y2 = currentLines.First().Y1;
                        currentLinesRect = null;
                    }
                }

                // Paper pages whose local path contains 'p70' get a 1.4285714285714286 factor on
                // every coordinate and margin; article mode keeps 1.
                double dTemplateSize = 1;
                if (nMode == 0)
                {
                    if (window.CurrentViewPage.strLocalOgnPath.IndexOf("p70.") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("p70") != -1)
                        dTemplateSize = 1.4285714285714286;
                }


                PointCollection Points = new PointCollection();

                string sCode = "";
                if (nMode == 0)
                {
                    // Characters 8-11 of the page image's file name are the key into
                    // DicCodeMargin.
                    sCode = System.IO.Path.GetFileName(window.CurrentViewPage.strLocalOgnPath).Substring(8, 4);

                    int nMarginLeft = 0;
                    int nMarginTop = 0;

                    if (window.DicCodeMargin.ContainsKey(sCode))
                    {
                        // Margins only apply to cut images (path contains '_cut' or 'cut.'). When
                        // the path also contains 'org', both margins are multiplied by 357/250, so
                        // 50 becomes 71.
                        if (window.CurrentViewPage.strLocalOgnPath.IndexOf("_cut") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("cut.") != -1)
                        {
                            int[] item = window.DicCodeMargin[sCode];
                            if (window.CurrentViewPage.strLocalOgnPath.IndexOf("org") != -1)
                            {
                                double dd = 357d / 250d;
                                nMarginLeft = Convert.ToInt32(item[0] * dd);
                                nMarginTop = Convert.ToInt32(item[1] * dd);
                            }
                            else
                            {
                                nMarginLeft = item[0];
                                nMarginTop = item[1];
                            }
                        }
                    }
                    foreach (Line line in currentLines)
                    {
                        // Page x = overlay x / view ratio × template + margin × template; x 300 at
                        // ratio 0.5 with template 1 and margin 20 gives 620.
                        Points.Add(new Point((line.X1 / window.dPaperViewRatio * dTemplateSize) + (nMarginLeft * dTemplateSize), (line.Y1 / window.dPaperViewRatio * dTemplateSize) + (nMarginTop * dTemplateSize)));
                    }
                    // The final vertex comes from the last segment's end, since the loop only
                    // takes segment starts.
                    Points.Add(new Point((currentLines.Last().X2 / window.dPaperViewRatio * dTemplateSize) + (nMarginLeft * dTemplateSize), (currentLines.Last().Y2 / window.dPaperViewRatio * dTemplateSize) + (nMarginTop * dTemplateSize)));
                    
                    // Closes the polygon when its end didn't land exactly on its start.
                    if(Points.First().X != Points.Last().X || Points.First().Y != Points.Last().Y)
                    {   
                        Points.Add(new Point(Points.First().X, Points.First().Y));
                    }

                    CustomCutArticle(window, window.CurrentViewPage, Points, window.listPaperViewMarker);
                }
                else if (nMode == 1)
                {
                    // Article mode takes the media code from the article serial and the image path
                    // from curpage; its margins get no 'org' scaling.
                    sCode = grid.article.strSerial.Substring(8, 4);

                    int nMarginLeft = 0;
                    int nMarginTop = 0;

                    if (window.DicCodeMargin.ContainsKey(sCode))
                    {
                        if (curpage.strLocalOgnPath.IndexOf("_cut") != -1 || curpage.strLocalOgnPath.IndexOf("cut.") != -1)
                        {
                            int[] item = window.DicCodeMargin[sCode];
                            nMarginLeft = item[0];
                            nMarginTop = item[1];
                        }
                    }

                    foreach (Line line in currentLines)
                    {
                        Points.Add(new Point( (line.X1 / grid.dArticleViewRatio* dTemplateSize) + (nMarginLeft * dTemplateSize), (line.Y1 / grid.dArticleViewRatio* dTemplateSize) + (nMarginTop * dTemplateSize)));
                    }
                    Points.Add(new Point((currentLines.Last().X2 / grid.dArticleViewRatio* dTemplateSize) + (nMarginLeft * dTemplateSize), (currentLines.Last().Y2 / grid.dArticleViewRatio* dTemplateSize) + (nMarginTop * dTemplateSize)));

                    if (Points.First().X != Points.Last().X || Points.First().Y != Points.Last().Y)
                    {
                        Points.Add(new Point(Points.First().X, Points.First().Y));
                    }

                    //기사 스크랩 실행
                    CustomCutArticle(window, grid, curpage, Points, grid.article.colMarker.ToList());




                }
            }
        }
        /// <summary>
        /// Starts a new Line outline at the click. It clears old segments, places the red snap box
        /// LinesRectSize × ratio around the point (tagged with the ratio for rescaling), adds the
        /// first zero-length segment, and takes keyboard focus so that Return and Escape reach the
        /// grid.
        /// </summary>
        private void CreateLines(Point currentPosition)
        {
            currentLines.Clear();
            currentLinesRect = new Rectangle();
            currentLinesRect.Stroke = new SolidColorBrush(Colors.Red);
            currentLinesRect.StrokeThickness = 1;
            currentLinesRect.HorizontalAlignment = HorizontalAlignment.Left;
            currentLinesRect.VerticalAlignment = VerticalAlignment.Top;
            if (nMode == 0)
            {
                currentLinesRect.Tag = window.dPaperViewRatio;
                currentLinesRect.Margin = new Thickness(currentPosition.X - LinesRectSize * window.dPaperViewRatio, currentPosition.Y - LinesRectSize * window.dPaperViewRatio, 0, 0);
                currentLinesRect.Width = LinesRectSize * window.dPaperViewRatio * 2;
                currentLinesRect.Height = LinesRectSize * window.dPaperViewRatio * 2;
            }
            else if (nMode == 1)
            {
                currentLinesRect.Tag = grid.dArticleViewRatio;
                currentLinesRect.Margin = new Thickness(currentPosition.X - LinesRectSize * grid.dArticleViewRatio, currentPosition.Y - LinesRectSize * grid.dArticleViewRatio, 0, 0);
                currentLinesRect.Width = LinesRectSize * grid.dArticleViewRatio * 2;
                currentLinesRect.Height = LinesRectSize * grid.dArticleViewRatio * 2;
            }
            Children.Add(currentLinesRect);
            AddLine(currentPosition);
            Focus();
            
        }

        /// <summary>
        /// Hit test against a Rectangle placed by its left-top Margin, as every overlay rectangle
        /// here is; points on the edges count as inside.
        /// </summary>
        private bool IsRectMouseOver(Rectangle Rect, Point currentPosition)
        {
            Rect rect = new Rect(Rect.Margin.Left, Rect.Margin.Top, Rect.Width, Rect.Height);
            return rect.Contains(currentPosition);
        }

        /// <summary>
        /// Snaps the cursor to a horizontal or vertical segment from the last segment's start,
        /// using the axis with the larger movement; Shift turns snapping off. From start (100,100)
        /// with the cursor at (130,110), dx 30 &gt; dy 10, so the result is (130,100). currentLines
        /// must not be empty.
        /// </summary>
        private Point GetLinePosition(Point currentPosition)
        {
            Point pt = new Point();
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                pt.X = currentPosition.X;
                pt.Y = currentPosition.Y;
            }
            else
            {
                if (Math.Abs(currentLines.Last().X1 - currentPosition.X) > Math.Abs(currentLines.Last().Y1 - currentPosition.Y))
                {
                    pt.X = currentPosition.X;
                    pt.Y = currentLines.Last().Y1;
                }
                else
                {
                    pt.X = currentLines.Last().X1;
                    pt.Y = currentPosition.Y;
                }
            }
            return pt;
        }
        /// <summary>
        /// Ends the current segment at the snapped point and opens the next one there. Once more
        /// than three segments exist and the point falls inside the snap box, the outline is
        /// committed instead and no new segment starts.
        /// </summary>
        private void AddLine(Point currentPosition)
        {
            if (currentLines.Count > 0)
            {
                currentPosition = GetLinePosition(currentPosition);
                currentLines.Last().X2 = currentPosition.X;
                currentLines.Last().Y2 = currentPosition.Y;
                if (currentLines.Count > 3 && IsRectMouseOver(currentLinesRect, currentPosition))
                {
                    Line_AddArticle();
                    // With currentLinesRect null and currentLines still filled, later presses and
                    // releases do nothing until Setting_CustomCutMode clears the list.
                    currentLinesRect = null;
                    return;
                }
            }

            // The new segment starts with zero length at the point; Line_MouseMove stretches it.
            Line currentLine = new Line();
            if (nMode == 0)
            {
                currentLine.Tag = window.dPaperViewRatio;
            }
            else if (nMode == 1)
            {
                currentLine.Tag = grid.dArticleViewRatio;
            }
            currentLine.Stroke = new SolidColorBrush(Colors.Red);
            currentLine.StrokeThickness = 1;
            currentLine.X1 = currentLine.X2 = currentPosition.X;
            currentLine.Y1 = currentLine.Y2 = currentPosition.Y;
            currentLines.Add(currentLine);
            Children.Add(currentLine);
        }

        /// <summary>
        /// A press only starts an outline when none is open or left over; capturing the mouse keeps
        /// move and release events coming even if the pointer leaves the grid.
        /// </summary>
        private void Line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CaptureMouse();
            if(currentLinesRect == null && currentLines.Count == 0)
            {
                CreateLines(e.GetPosition(this));
            }
        }

        /// <summary>
        /// Each release while an outline is open fixes one vertex.
        /// </summary>
        private void Line_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            Point currentPosition = e.GetPosition(this);
            if (currentLinesRect != null)
            {
                Log4NetUtil.ActionLogWriteToFile("N-003-M-0001");
                AddLine(currentPosition);
            }
        }

        /// <summary>
        /// Rubber-bands the last segment to the snapped cursor while an outline is open; the button
        /// state read here plays no part.
        /// </summary>
        private void Line_MouseMove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(this);
            MouseButtonState LeftButtonState = e.MouseDevice.LeftButton;

            if (currentLinesRect != null)
            {
                currentPosition = GetLinePosition(currentPosition);
                currentLines.Last().X2 = currentPosition.X;
                currentLines.Last().Y2 = currentPosition.Y;
            }
        }

        /// <summary>
        /// Shared by Side and Layer: creates the translucent red drag rectangle anchored at the
        /// point, with zero size until the next move, plus a size label 17 pixels above the corner,
        /// or 3 pixels below it when the corner lies within 20 pixels of the top.
        /// </summary>
        private void CreateRectangle(Point currentPosition)
        {
            currentRect = new Rectangle();
            currentRect.Tag = window.dPaperViewRatio;
            currentRect.Stroke = new SolidColorBrush(Colors.Red);
            currentRect.StrokeThickness = 1;
            currentRect.Fill = new SolidColorBrush(Color.FromArgb(0x28, 0xFF, 0x00, 0x00));
            currentRect.HorizontalAlignment = HorizontalAlignment.Left;
            currentRect.VerticalAlignment = VerticalAlignment.Top;
            currentRectPoint = currentPosition;
            currentRect.Margin = new Thickness(currentPosition.X, currentPosition.Y, 0, 0);

            tbRectSize = new TextBlock();
            tbRectSize.HorizontalAlignment = HorizontalAlignment.Left;
            tbRectSize.VerticalAlignment = VerticalAlignment.Top;
            tbRectSize.Text = "";
            if (currentPosition.Y < 20)
                tbRectSize.Margin = new Thickness(currentPosition.X + 3, currentPosition.Y + 3, 0, 0);
            else
                tbRectSize.Margin = new Thickness(currentPosition.X + 3, currentPosition.Y - 17, 0, 0);
            tbRectSize.FontWeight = FontWeights.Bold;
            tbRectSize.Foreground = new SolidColorBrush(Colors.Red);
            tbRectSize.Background = new SolidColorBrush(Colors.White);

            Children.Add(currentRect);
            Children.Add(tbRectSize);
            Focus();
        }

        /// <summary>
        /// Commits the Side rectangle. It requires exactly two children, the rectangle first and
        /// its label second, so a press that cleared the grid without any drag commits nothing. The
        /// rectangle becomes a closed five-point polygon in page coordinates, its printed size goes
        /// to the label, and the polygon goes to CustomCutArticle.
        /// </summary>
        private void Side_AddArticle()
        {
            if (Children.Count == 2 && Children[0] as Rectangle != null)
            {
                double dTemplateSize = 1;
                if (nMode == 0)
                {
                    if (window.CurrentViewPage.strLocalOgnPath.IndexOf("p70.") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("p70") != -1)
                        dTemplateSize = 1.4285714285714286;
                }

                if (nMode == 0)
                {
                    PointCollection Points = new PointCollection();
                    Rectangle r = Children[0] as Rectangle;
                    
                        // Images whose path has no 'cut' get no margin; the others follow the same
                        // table and 'org' rule as Line mode.
                        if (window.CurrentViewPage.strLocalOgnPath.IndexOf("cut") == -1)
                        {
                            double x = r.Margin.Left / window.dPaperViewRatio * dTemplateSize;
                            double y = r.Margin.Top / window.dPaperViewRatio * dTemplateSize;
                            double width = r.Width / window.dPaperViewRatio * dTemplateSize;
                            double height = r.Height / window.dPaperViewRatio * dTemplateSize;
                            Points.Add(new Point(x, y));
                            Points.Add(new Point(x + width, y));
                            Points.Add(new Point(x + width, y + height));
                            Points.Add(new Point(x, y + height));
                            Points.Add(new Point(x, y));
                        }
                        else
                        {
                            string sCode = System.IO.Path.GetFileName(window.CurrentViewPage.strLocalOgnPath).Substring(8, 4);
                            int nMarginLeft = 0;
                            int nMarginTop = 0;

                            if (window.DicCodeMargin.ContainsKey(sCode))
                            {
                                if (window.CurrentViewPage.strLocalOgnPath.IndexOf("_cut") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("cut.") != -1)
                                {
                                    int[] item = window.DicCodeMargin[sCode];
                                    if (window.CurrentViewPage.strLocalOgnPath.IndexOf("org") != -1)
                                    {
                                        double dd = 357d / 250d;
                                        nMarginLeft = Convert.ToInt32(item[0] * dd);
                                        nMarginTop = Convert.ToInt32(item[1] * dd);
                                    }
                                    else
                                    {
                                        nMarginLeft = item[0];
                                        nMarginTop = item[1];
                                    }
                                }
                            }
                            double x = r.Margin.Left / window.dPaperViewRatio * dTemplateSize + ( nMarginLeft * dTemplateSize);
                            double y = r.Margin.Top / window.dPaperViewRatio * dTemplateSize + (nMarginTop * dTemplateSize);
                            double width = r.Width / window.dPaperViewRatio * dTemplateSize;
                            double height = r.Height / window.dPaperViewRatio * dTemplateSize;
                            Points.Add(new Point(x, y));
                            Points.Add(new Point(x + width, y));
                            Points.Add(new Point(x + width, y + height));
                            Points.Add(new Point(x, y + height));
                            Points.Add(new Point(x, y));
                        }

                    // Measures the bounding box in page units and converts it to the size shown on
                    // the label.
                    if (Points.Count == 5)
                    {
                        Point ptMin = new Point(Double.MaxValue, Double.MaxValue);
                        Point ptMax = new Point(Double.MinValue, Double.MinValue);
                        foreach (Point pt in Points)
                        {
                            if (ptMin.X > pt.X)
                                ptMin.X = pt.X;
                            if (ptMin.Y > pt.Y)
                                ptMin.Y = pt.Y;
                            if (ptMax.X < pt.X)
                                ptMax.X = pt.X;
                            if (ptMax.Y < pt.Y)
                                ptMax.Y = pt.Y;
                        }
                        double nwidth = ptMax.X - ptMin.X;
                        double nheight = ptMax.Y - ptMin.Y;

                        string sCode = window.CurrentViewPage.strSerial.Substring(8, 4);
                        double dRatio;
                        // Media found in dicCodeToRatio use their value divided by 100; all others
                        // use 3.
                        if (window.MediaData.dicCodeToRatio.Keys.Contains(sCode))
                            dRatio = window.MediaData.dicCodeToRatio[sCode] / 100;
                        else
                            dRatio = 3;
                        // A width of 1270 with dRatio 3 gives 1270 / 3 / 42.33333095460331 × 96 =
                        // 960, then 960 / dPitoCmRatio ≈ 25.4, shown as '25.4'.
                        nwidth = nwidth / dRatio / 42.33333095460331 * 96;
                        nheight = nheight / dRatio / 42.33333095460331 * 96;
                        double dPitoCmRatio = 37.7952766418457;
                        double dResultWidth = nwidth / dPitoCmRatio;
                        double dResultHeight = nheight / dPitoCmRatio;
                        string strSizeInfo = dResultWidth.ToString("F1") + " x " + dResultHeight.ToString("F1") + " cm";
                        
                        if (tbRectSize != null)
                            tbRectSize.Text = strSizeInfo;
                    }

                    CustomCutArticle(window, window.CurrentViewPage, Points, window.listPaperViewMarker);
                }
                else if (nMode == 1)
                {
                    // Article-mode version: the view ratio comes from grid and the image path from
                    // curpage, with no 'org' margin scaling.
                    PointCollection Points = new PointCollection();
                    Rectangle r = Children[0] as Rectangle;
                    if (curpage.strLocalOgnPath.IndexOf("cut") == -1)
                    {
                        double x = r.Margin.Left / grid.dArticleViewRatio * dTemplateSize;
                        double y = r.Margin.Top / grid.dArticleViewRatio * dTemplateSize;
                        double width = r.Width / grid.dArticleViewRatio * dTemplateSize;
                        double height = r.Height / grid.dArticleViewRatio* dTemplateSize;
                        Points.Add(new Point(x, y));
                        Points.Add(new Point(x + width, y));
                        Points.Add(new Point(x + width, y + height));
                        Points.Add(new Point(x, y + height));
                        Points.Add(new Point(x, y));
                    }
                    else
                    {
                        string sCode = System.IO.Path.GetFileName(curpage.strLocalOgnPath).Substring(8, 4);
                        int nMarginLeft = 0;
                        int nMarginTop = 0;

                        if (window.DicCodeMargin.ContainsKey(sCode))
                        {
                            if (curpage.strLocalOgnPath.IndexOf("_cut") != -1 || curpage.strLocalOgnPath.IndexOf("cut.") != -1)
                            {
                                int[] item = window.DicCodeMargin[sCode];
                                nMarginLeft = item[0];
                                nMarginTop = item[1];
                            }
                        }
                        double x = r.Margin.Left / grid.dArticleViewRatio * dTemplateSize +  (nMarginLeft * dTemplateSize);
                        double y = r.Margin.Top / grid.dArticleViewRatio * dTemplateSize + (nMarginTop * dTemplateSize);
                        double width = r.Width / grid.dArticleViewRatio * dTemplateSize;
                        double height = r.Height / grid.dArticleViewRatio * dTemplateSize;

                        Points.Add(new Point(x, y));
                        Points.Add(new Point(x + width, y));
                        Points.Add(new Point(x + width, y + height));
                        Points.Add(new Point(x, y + height));
                        Points.Add(new Point(x, y));
                    }

                    // Same size label computation, with the media code taken from curpage's
                    // serial.
                    if (Points.Count == 5)
                    {
                        Point ptMin = new Point(Double.MaxValue, Double.MaxValue);
                        Point ptMax = new Point(Double.MinValue, Double.MinValue);
                        foreach (Point pt in Points)
                        {
                            if (ptMin.X > pt.X)
                                ptMin.X = pt.X;
                            if (ptMin.Y > pt.Y)
                                ptMin.Y = pt.Y;
                            if (ptMax.X < pt.X)
                                ptMax.X = pt.X;
                            if (ptMax.Y < pt.Y)
                                ptMax.Y = pt.Y;
                        }
                        double nwidth = ptMax.X - ptMin.X;
                        double nheight = ptMax.Y - ptMin.Y;

                        string sCode = curpage.strSerial.Substring(8, 4);
                        double dRatio;
                        if (window.MediaData.dicCodeToRatio.Keys.Contains(sCode))
                            dRatio = window.MediaData.dicCodeToRatio[sCode] / 100;
                        else
                            dRatio = 3;
                        nwidth = nwidth / dRatio / 42.33333095460331 * 96;
                        nheight = nheight / dRatio / 42.33333095460331 * 96;
                        double dPitoCmRatio = 37.7952766418457;
                        double dResultWidth = nwidth / dPitoCmRatio;
                        double dResultHeight = nheight / dPitoCmRatio;
                        string strSizeInfo = dResultWidth.ToString("F1") + " x " + dResultHeight.ToString("F1") + " cm";
                        
                        if (tbRectSize != null)
                            tbRectSize.Text = strSizeInfo;
                    }

                    // The label is filled before this call, so it is already showing while the
                    // modal editor is open.
                    CustomCutArticle(window, grid, curpage, Points, grid.article.colMarker.ToList());
                }
            }
        }

        /// <summary>
        /// A press discards the previous rectangle and label; the new rectangle only appears on the
        /// first move with the button held, anchored where that move happened.
        /// </summary>
        private void Side_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Children.Clear();
            CaptureMouse();
        }

        /// <summary>
        /// Every release tries to commit; when no drag took place, the child check in
        /// Side_AddArticle stops it.
        /// </summary>
        private void Side_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            currentRect = null;
            Focus();
            Log4NetUtil.ActionLogWriteToFile("N-003-M-0002");
            Side_AddArticle();
        }

        /// <summary>
        /// Resizes from the anchor so the rectangle covers both anchor and cursor whichever way the
        /// drag goes: left-top is the smaller of each coordinate, and the size is their absolute
        /// difference. Anchor (200,150) with the cursor at (120,180) gives margin (120,150) and
        /// size 80 x 30.
        /// </summary>
        private void Side_MouseMove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(this);

            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                if (currentRect != null)
                {
                    double mouseDownX = currentRectPoint.X;
                    double mouseDownY = currentRectPoint.Y;

                    double scropX = mouseDownX;
                    double scropY = mouseDownY;

                    if (mouseDownX > currentPosition.X)
                    {
                        scropX = currentPosition.X;
                    }
                    if (mouseDownY > currentPosition.Y)
                    {
                        scropY = currentPosition.Y;
                    }

                    currentRect.Margin = new Thickness(scropX, scropY, 0, 0);
                    currentRect.Width = Math.Abs(mouseDownX - currentPosition.X);
                    currentRect.Height = Math.Abs(mouseDownY - currentPosition.Y);
                }
                else
                {
                    CreateRectangle(currentPosition);
                }
            }
        }

        /// <summary>
        /// Commits the Layer shape. It clones the geometry, drops the view transform to get page
        /// units, outlines it, and sends each polyline segment of each figure, with template and
        /// margin applied, to CustomCutArticle, so a shape made of separate pieces opens one scrap
        /// dialog per piece.
        /// </summary>
        private void Layer_AddArticle()
        {
            if (currentPath != null)
            {

                double dTemplateSize = 1;
                if (nMode == 0)
                {
                    if (window.CurrentViewPage.strLocalOgnPath.IndexOf("p70.") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("p70") != -1)
                        dTemplateSize = 1.4285714285714286;
                }

                // Working on a clone leaves the displayed shape and its transform untouched.
                CombinedGeometry geometry = (currentPath.Data as CombinedGeometry).Clone();
                geometry.Transform = null;

                foreach (PathFigure figure in geometry.GetOutlinedPathGeometry().Figures)
                {
                    foreach (PathSegment seg in figure.Segments) {
                        PolyLineSegment polyLine = seg as PolyLineSegment;
                        // A segment of any other kind resets the mode, clearing the overlay and
                        // currentPath, and is skipped; the loop carries on over the cloned
                        // geometry.
                        if (polyLine == null)
                        {
                            Setting_CustomCutMode(CustomCutMode);
                            continue;
                        }
                        PointCollection Points = polyLine.Points.Clone();
                        PointCollection CustomPointsList = new PointCollection();
                        if (nMode == 0)
                        {
                            string sCode = System.IO.Path.GetFileName(window.CurrentViewPage.strLocalOgnPath).Substring(8, 4);
                            int nMarginLeft = 0;
                            int nMarginTop = 0;

                            if (window.DicCodeMargin.ContainsKey(sCode))
                            {
                                if (window.CurrentViewPage.strLocalOgnPath.IndexOf("_cut") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("cut.") != -1)
                                {
                                    int[] item = window.DicCodeMargin[sCode];
                                    if (window.CurrentViewPage.strLocalOgnPath.IndexOf("org") != -1)
                                    {
                                        double dd = 357d / 250d;
                                        nMarginLeft = Convert.ToInt32(item[0] * dd);
                                        nMarginTop = Convert.ToInt32(item[1] * dd);
                                    }
                                    else
                                    {
                                        nMarginLeft = item[0];
                                        nMarginTop = item[1];
                                    }
                                }
                            }

                            foreach (Point pt in Points)
                            {
                                // There is no division by the view ratio here, because the
                                // geometry is already in page units.
                                CustomPointsList.Add(new Point(pt.X * dTemplateSize + (nMarginLeft * dTemplateSize), pt.Y * dTemplateSize + (nMarginTop * dTemplateSize)));
                            }
                            CustomCutArticle(window, window.CurrentViewPage, CustomPointsList.Clone(), window.listPaperViewMarker);
                        }
                        else if (nMode == 1)
                        {
                            string sCode = System.IO.Path.GetFileName(curpage.strLocalOgnPath).Substring(8, 4);
                            int nMarginLeft = 0;
                            int nMarginTop = 0;
                            if (window.DicCodeMargin.ContainsKey(sCode))
                            {
                                if (curpage.strLocalOgnPath.IndexOf("_cut") != -1 || curpage.strLocalOgnPath.IndexOf("cut.") != -1)
                                {
                                    int[] margin = window.DicCodeMargin[sCode];
                                    nMarginLeft = margin[0];
                                    nMarginTop = margin[1];
                                }
                            }

                            foreach (Point pt in Points)
                            {
                                CustomPointsList.Add(new Point(pt.X * dTemplateSize + (nMarginLeft * dTemplateSize), pt.Y * dTemplateSize + (nMarginTop * dTemplateSize)));
                            }

                            CustomCutArticle(window, grid, curpage, CustomPointsList.Clone(), grid.article.colMarker.ToList());
                        }
                    }
                }

                // The shape stays visible; the next left press in Layer mode clears it through
                // Grid_PreviewMouseLeftButtonDown.
                IsLayerReset = true;
            }

        }
        /// <summary>
        /// Starts the Layer shape from a page-unit rectangle: a CombinedGeometry with only
        /// Geometry1 set, drawn through a ScaleTransform by the view ratio and tagged with that
        /// ratio for rescaling.
        /// </summary>
        private void CreatePolygon(Rect rect)
        {
            currentPath = new Path();
            CombinedGeometry geometry = new CombinedGeometry();
            geometry.Geometry1 = new RectangleGeometry(rect);
            geometry.Geometry2 = null;
            if (nMode == 0)
            {
                geometry.Transform = new ScaleTransform(window.dPaperViewRatio, window.dPaperViewRatio);
            }
            else if (nMode == 1)
            {
                geometry.Transform = new ScaleTransform(grid.dArticleViewRatio, grid.dArticleViewRatio);
            }
            currentPath.Data = geometry;
            if (nMode == 0)
            {
                currentPath.Tag = window.dPaperViewRatio;
            }
            else if (nMode == 1)
            {
                currentPath.Tag = grid.dArticleViewRatio;
            }
            currentPath.Stroke = new SolidColorBrush(Colors.Red);
            currentPath.StrokeThickness = 1;
            currentPath.Fill = new SolidColorBrush(Color.FromArgb(0x28, 0xFF, 0x00, 0x00));
            currentPath.HorizontalAlignment = HorizontalAlignment.Left;
            currentPath.VerticalAlignment = VerticalAlignment.Top;
            currentPath.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x21, 0x21, 0x21));
            Children.Add(currentPath);
            Focus();
        }

        /// <summary>
        /// Merges a page-unit geometry into the Layer shape. The union only happens when the
        /// shape's fill partly overlaps it (Intersects); a geometry that is disjoint, lies wholly
        /// inside the shape or covers it completely is ignored. The new CombinedGeometry wraps a
        /// transform-free clone of the old one and gets the view scale back.
        /// </summary>
        private void currentPathCombine(Geometry rect)
        {
            CombinedGeometry geometry = new CombinedGeometry();
            geometry.Geometry1 = currentPath.Data.Clone();
            geometry.Geometry1.Transform = null;
            
            if ((geometry.Geometry1 as CombinedGeometry).FillContainsWithDetail(rect) == IntersectionDetail.Intersects)
            {
                geometry.Geometry2 = rect.Clone();
                geometry.GeometryCombineMode = GeometryCombineMode.Union;
                if (nMode == 0)
                {
                    geometry.Transform = new ScaleTransform(window.dPaperViewRatio, window.dPaperViewRatio);
                }
                else if (nMode == 1)
                {
                    geometry.Transform = new ScaleTransform(grid.dArticleViewRatio, grid.dArticleViewRatio);
                }
                currentPath.Data = geometry;

                CombinedGeometry inter = ((currentPath.Data) as CombinedGeometry);
                // When the merged outline has more than one figure, the transform is cleared, the
                // second figure is taken in page units, and it is passed through this method
                // again.
                if (inter.GetOutlinedPathGeometry().Figures.Count > 1)
                {
                    geometry.Transform = null;
                    PathFigure fig = inter.GetOutlinedPathGeometry().Figures[1].Clone();
                    Geometry rect2 = new PathGeometry(new PathFigureCollection() { fig });
                    currentPathCombine(rect2);
                }
            }
        }
        /// <summary>
        /// A Layer press only captures the mouse; Layer_MouseMove creates the drag rectangle.
        /// </summary>
        private void Layer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CaptureMouse();
        }

        /// <summary>
        /// On release the drag rectangle is converted to page units by dividing by the view ratio;
        /// the first one becomes the shape, later ones are merged into it, and the rectangle is
        /// then removed from the overlay.
        /// </summary>
        private void Layer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            if (currentRect != null)
            {
                if (currentPath == null)
                {
                    if (nMode == 0)
                    {
                        // A margin left of 100 at ratio 0.5 gives a page x of 200.
                        CreatePolygon(new Rect((currentRect.Margin.Left) / window.dPaperViewRatio, currentRect.Margin.Top / window.dPaperViewRatio, currentRect.Width / window.dPaperViewRatio, currentRect.Height / window.dPaperViewRatio));
                    }
                    else if (nMode == 1)
                    {
                        CreatePolygon(new Rect((currentRect.Margin.Left) / grid.dArticleViewRatio, currentRect.Margin.Top / grid.dArticleViewRatio, currentRect.Width / grid.dArticleViewRatio, currentRect.Height / grid.dArticleViewRatio));
                    }
                }
                else
                {
                    if (nMode == 0)
                    {
                        currentPathCombine(new RectangleGeometry(new Rect((currentRect.Margin.Left) / window.dPaperViewRatio, currentRect.Margin.Top / window.dPaperViewRatio, currentRect.Width / window.dPaperViewRatio, currentRect.Height / window.dPaperViewRatio)));
                    }
                    else if (nMode == 1)
                    {
                        currentPathCombine(new RectangleGeometry(new Rect((currentRect.Margin.Left) / grid.dArticleViewRatio, currentRect.Margin.Top / grid.dArticleViewRatio, currentRect.Width / grid.dArticleViewRatio, currentRect.Height / grid.dArticleViewRatio)));
                    }
                }
                Children.Remove(currentRect);
            }
            currentRect = null;
            Focus();
        }

        /// <summary>
        /// Same anchored drag as Side_MouseMove.
        /// </summary>
        private void Layer_MouseMove(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(this);

            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                if (currentRect != null)
                {
                    double mouseDownX = currentRectPoint.X;
                    double mouseDownY = currentRectPoint.Y;

                    double scropX = mouseDownX;
                    double scropY = mouseDownY;

                    if (mouseDownX > currentPosition.X)
                    {
                        scropX = currentPosition.X;
                    }
                    if (mouseDownY > currentPosition.Y)
                    {
                        scropY = currentPosition.Y;
                    }

                    currentRect.Margin = new Thickness(scropX, scropY, 0, 0);
                    currentRect.Width = Math.Abs(mouseDownX - currentPosition.X);
                    currentRect.Height = Math.Abs(mouseDownY - currentPosition.Y);
                }
                else
                {
                    CreateRectangle(currentPosition);
                }
            }
        }

        /// <summary>
        /// Runs before the mode's own press handler: it clears a committed Layer shape, then
        /// records the press for the double-click check.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(IsLayerReset && CustomCutMode == CustomCut.Layer)
            {
                Setting_CustomCutMode(CustomCutMode);
            }
            mouseStartPt = e.GetPosition(this);
            ClickCount++;
        }

        /// <summary>
        /// A release over the grid records its position and restarts the 300 ms timer, so a second
        /// click inside that time is counted before Tick runs; a release outside the grid drops the
        /// pending click state.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LeftClickTimer.Stop();
            if (IsMouseOver)
            {
                mouseEndPt = e.GetPosition(this);
                LeftClickTimer.Start();
            }
            else
            {
                ClickCount = 0;
                mouseStartPt = new Point(-1, -1);
                mouseEndPt = new Point(-1, -1);
            }
        }
    }
}
