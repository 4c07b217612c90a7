/*
 * Hosts the editing surface for one cover page at a time: a white page grid sized from the page
 * dimensions and the view ratio, with the page's FennevelArticle elements as canvas children.
 * Mouse and drag handlers sit on the surrounding grid and drive click and Ctrl-click selection,
 * rubber-band selection and group moves with a translucent preview. Key handlers nudge or delete
 * the selection and replay undo and redo entries stored on the current page. Assigning CurPage
 * tears down the old page and loads the new one. The layout overrides shift children so negative
 * positions stay visible, and the remaining helpers compute fitted or aligned rectangles inside
 * the page margins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// Implements INotifyPropertyChanged because the CurPage setter binds the page grid size, the
    /// offset rectangle margin and the preview trigger to this object's ScrapEditViewRatio, so a
    /// ratio change has to reach those bindings.
    /// </summary>
    public class CoverCanvas : Canvas, INotifyPropertyChanged
    {
        //전체 화면을 차지하는 그리드
        private Grid parentGrid;
        /// <summary>
        /// The members are numbered explicitly from 1, so a zero-initialised variable of this type
        /// matches none of the named modes.
        /// </summary>
        public enum AddArticleMode
        {
            NArticleToOnePage = 1,  //1개의 기사영역에 n개의 문서를 추가하는 연출모드
            OneArticleToOnePage = 2, //1개의 기사영역에 모든 문서(기사 추출영역)을 추가 하는 연출모드
            OnaArticleToThisPage = 3, //이 페이지에 모든문서(기사 추출영역)을 추가 하는 연출모드
        }

        /// <summary>
        /// Backing field for CurPage; it stays null until the first non-null page is assigned, and
        /// the undo, redo, fit and align helpers read CurPage without further checks beyond the
        /// ones shown in Undo and Redo.
        /// </summary>
        private CoverPage _CurPage;

        private CoverEditWindow covEditWnd;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached; with
        /// no subscribers the call does nothing.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));

              
        }

        /// <summary>
        /// Returns 0, so every place that adds this margin (MeasureOverride, ArrangeOverride and
        /// the band-selection hit test) adds nothing; it only needs changing here to move all of
        /// them together.
        /// </summary>
        public double dCanvasMargin
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Zoom factor between page pixels and screen units. Setting it also refreshes the
        /// percentage text and raises the change notification that the page-size multi-bindings in
        /// the CurPage setter listen to.
        /// </summary>
        public double ScrapEditViewRatio
        {
            get
            {
                return _ScrapEditViewRatio;
            }
            set
            {
                _ScrapEditViewRatio = value;
                // Formats the ratio as a percentage with one decimal, for example 0.756 becomes
                // "75.6%" and 1.0 becomes "100.0%"; the decimal separator follows the current
                // culture.
                strScrapEditViewRatio = (_ScrapEditViewRatio * 100).ToString("F1") + "%";
                OnPropertyChanged("ScrapEditViewRatio");
            }
        }

        private string _strScrapEditViewRatio;

        /// <summary>
        /// Display text for the zoom level; it is written by the ScrapEditViewRatio setter and
        /// raises its own notification so a bound label updates.
        /// </summary>
        public string strScrapEditViewRatio
        {
            get
            {
                return _strScrapEditViewRatio;
            }
            set
            {
                _strScrapEditViewRatio = value;
                OnPropertyChanged("strScrapEditViewRatio");
            }
        }

        //셀비주얼 생성시, 각 편집창의 픽셀좌표를 셀비주얼픽셀좌표로 변환해주는 변수들
        public double dMinusFieldX, dMinusFieldY;
        //스크랩
        public TelriTix.Scrap scrapData;



        /// <summary>
        /// Mouse position relative to parentGrid captured at the last left or right button press
        /// and moved to the drag start in MouseMove; MoveSelectedFennevelArticle measures the drop
        /// offset from it, and MouseMove does not start a drag while either coordinate is -1.
        /// </summary>
        private Point curLPoint;

        /// <summary>
        /// The page itself: a white grid holding ScrapEditPageRect and OffsetRect. It is the only
        /// child the CurPage setter keeps when it clears the canvas, and its Width and Height are
        /// bound to the page size times the view ratio.
        /// </summary>
        public Grid ScrapEditPage = new Grid();
        /// <summary>
        /// Lower of the two background rectangles; its Fill is bound in the CurPage setter with the
        /// foreground flag false.
        /// </summary>
        public Rectangle ScrapEditPageRect = new Rectangle();
        public ObservableCollection<CoverPage> colCoverPage = new ObservableCollection<CoverPage>();
        /// <summary>
        /// Current selection. SelectFennevelArticle adds an article only if it is not already
        /// present, so each article appears at most once, and every handler that moves, aligns or
        /// deletes works on this list.
        /// </summary>
        public ObservableCollection<FennevelArticle> colSelectedFennevelArticles = new ObservableCollection<FennevelArticle>();
        public ObservableCollection<FennevelArticle> colCoverFennevelArticles = new ObservableCollection<FennevelArticle>();

        /// <summary>
        /// Holds the visual brush for the page background; the CurPage setter feeds it the page's
        /// background and binds both background rectangles to its visualBrush property.
        /// </summary>
        public ScrapEditPageBackgroundVisualBrush scrapEditPageBackgroundVisualBrush = new ScrapEditPageBackgroundVisualBrush();

        /// <summary>
        /// Upper background rectangle, added to the page grid after ScrapEditPageRect so it draws
        /// above it; its Margin and Fill are bound per page in the CurPage setter.
        /// </summary>
        public Rectangle OffsetRect = new Rectangle();

        /// <summary>
        /// Starts at 1.0, so page pixels and screen units match until the window sets another zoom
        /// through the property.
        /// </summary>
        private double _ScrapEditViewRatio = 1.0;
        public int ScrapPageEditViewMode = 2; //2:첫번쨰페이지가 두쪽부터 시작 기사라서인지 1페이지는 지면사이즈를 1.5배해줌

        SortedDictionary<int, Double> colDoubleScrapEditViewRatio = new SortedDictionary<int, Double>();


        /// <summary>
        /// True only while DragAndDrop is inside DoDragDrop; MouseMove checks it so a second drag
        /// is not started from within the first.
        /// </summary>
        public bool isDragInProgress = false;
        /// <summary>
        /// Set by DragEnter and cleared by DragLeave on parentGrid; after DoDragDrop returns, the
        /// selection is moved only if the pointer was last inside the grid.
        /// </summary>
        public bool isDragEnter = false;
        /// <summary>
        /// Translucent image of the dragged group; created in InitializeAdornerLayer, positioned by
        /// UpdateDragAdornerLocation and removed and reset to null when DragAndDrop finishes.
        /// </summary>
        DragAdorner dragAdorner = null;
        /// <summary>
        /// During a drag, holds the cursor's offset from the top-left of the dragged group, so the
        /// preview can be kept at that same offset from the cursor.
        /// </summary>
        Point ptMouseDown;
        /// <summary>
        /// Rubber-band rectangle; created lazily on the first left-button move and reused, its
        /// IsSelecting flag tells MouseMove and MouseUp whether a band sweep is active.
        /// </summary>
        private SelectionAdorner fennevelArticleSelectionAdorner = null;
        /// <summary>
        /// Mouse and drag events are attached to parentGrid rather than to the canvas, so presses
        /// anywhere in the full-window grid reach the selection logic; key events stay on the
        /// canvas, which is why MouseMove moves keyboard focus here.
        /// </summary>
        public CoverCanvas(CoverEditWindow _covEditWnd, Grid _parentGrid)
        {
            covEditWnd = _covEditWnd;
            parentGrid = _parentGrid;

            // A null fill leaves the rectangle invisible and not hit-testable until the CurPage
            // setter binds its Fill.
            OffsetRect.Fill = null;




            ScrapEditPage.Background = Brushes.White;


            ScrapEditPageRect.Margin = new Thickness(0);
            // Order matters: ScrapEditPageRect is added before OffsetRect, so OffsetRect is drawn
            // on top of it inside the page grid.
            ScrapEditPage.Children.Add(ScrapEditPageRect);
            ScrapEditPage.Children.Add(OffsetRect);
            this.Children.Add(ScrapEditPage);

            

            // The explicit 0 matters because MeasureOverride and ArrangeOverride read
            // Canvas.GetLeft and GetTop of every child, and an unset Canvas.Left or Top is NaN,
            // which would spoil their min and max sums.
            Canvas.SetLeft(ScrapEditPage, 0);

            Canvas.SetTop(ScrapEditPage, 0);

       

            this.KeyDown += new KeyEventHandler(CoverCanvas_KeyDown);
            this.KeyUp += new KeyEventHandler(CoverCanvas_KeyUp);

            parentGrid.MouseDown += new MouseButtonEventHandler(CoverCanvas_MouseDown);
            parentGrid.MouseUp += new MouseButtonEventHandler(CoverCanvas_MouseUp);
            parentGrid.MouseMove += new MouseEventHandler(CoverCanvas_MouseMove);
            parentGrid.AllowDrop = true;
            parentGrid.DragOver += new DragEventHandler(CoverCanvas_DragOver);
            parentGrid.DragLeave += new DragEventHandler(CoverCanvas_DragLeave);
            parentGrid.DragEnter += new DragEventHandler(CoverCanvas_DragEnter);
        }

        /// <summary>
        /// Marks the article selected, adds it to the selection once, and then, unless a band sweep
        /// is running, copies the article's settings into the edit window. Text-box articles load
        /// their text, font, size, colour, style toggles, alignment, background transparency and
        /// border into the toolbar; any other article just enables the image panel.
        /// </summary>
        void SelectFennevelArticle(FennevelArticle article)
        {
            article.Selected = true;
            

            if (this.colSelectedFennevelArticles.IndexOf(article) == -1)
            {
                this.colSelectedFennevelArticles.Add(article);
            }

            // With several articles selected by clicking, the toolbar ends up showing the settings
            // of whichever article was selected last.
            if (bDragging == false)
            {
                if (article.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    covEditWnd.btnText.IsEnabled = false;
                    covEditWnd.btnSignatureHelp.Visibility = Visibility.Visible;

                    covEditWnd.panelTextBoxArticleEnable1.IsEnabled = true;
                    covEditWnd.panelTextBoxArticleEnable2.IsEnabled = true;
                    covEditWnd.panelTextBoxArticleEnable3.IsEnabled = true;
                    covEditWnd.panelTextBoxArticleEnable4.IsEnabled = true;
                    covEditWnd.tbTextBoxArticleEditContent.Text = article.ParentArticle.strTBText;

                    
                    // Font names are matched against the combo items as strings and the first
                    // equal one is selected; if none matches, the combo keeps its previous
                    // selection.
                    foreach (string s in covEditWnd.comboFonts.Items)
                    {
                        if (s == article.ParentArticle.ftTBFont.Name)
                        {
                            covEditWnd.comboFonts.SelectedValue = s;
                            break;
                        }
                    }
                    // This loop has no break, so if several items carry the same size the last one
                    // stays selected; every matching size is also written to the trace output.
                    foreach (CoverEditWindow.CBItem cbItemSize in covEditWnd.comboFontSize.ItemsSource)
                    {
                        if (cbItemSize.fontSize == article.ParentArticle.ftTBFont.Size)
                        {
                            covEditWnd.comboFontSize.SelectedItem = cbItemSize;
                            System.Diagnostics.Trace.WriteLine(cbItemSize.fontSize);
                        }
                    }

                    covEditWnd.comboColors.Color = article.ParentArticle.colTBText;

                    // Each style uses a pair of buttons of which only one is shown: the plain
                    // button when the style is off and the Select variant when it is on. Bold,
                    // italic and underline follow the same pattern below.
                    if (article.ParentArticle.ftTBFont.Bold == false)
                    {
                        covEditWnd.btnBoldText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectBoldText.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        covEditWnd.btnBoldText.Visibility = Visibility.Hidden;
                        covEditWnd.btnSelectBoldText.Visibility = Visibility.Visible;
                    }

                    if (article.ParentArticle.ftTBFont.Italic == false)
                    {
                        covEditWnd.btnItalicText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectItalicText.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        covEditWnd.btnItalicText.Visibility = Visibility.Hidden;
                        covEditWnd.btnSelectItalicText.Visibility = Visibility.Visible;
                    }

                    if (article.ParentArticle.ftTBFont.Underline == false)
                    {
                        covEditWnd.btnUnderLineText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectUnderLineText.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        covEditWnd.btnUnderLineText.Visibility = Visibility.Hidden;
                        covEditWnd.btnSelectUnderLineText.Visibility = Visibility.Visible;
                    }

                    // For the three horizontal buttons, the current alignment's plain button is
                    // collapsed and its Select variant shown, while the other two show their plain
                    // form; an alignment other than Left, Center or Right leaves all six as they
                    // were.
                    if (article.ParentArticle.alignHorTBTextBox == HorizontalAlignment.Left)
                    {
                        covEditWnd.btnLeftAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectLeftAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnCenterAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnRightAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectRightAlignText.Visibility = Visibility.Collapsed;
                    }
                    else if (article.ParentArticle.alignHorTBTextBox == HorizontalAlignment.Center)
                    {
                        covEditWnd.btnLeftAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnCenterAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectCenterAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnRightAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectRightAlignText.Visibility = Visibility.Collapsed;
                    }
                    else if (article.ParentArticle.alignHorTBTextBox == HorizontalAlignment.Right)
                    {
                        covEditWnd.btnLeftAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnCenterAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnRightAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectRightAlignText.Visibility = Visibility.Visible;
                    }

                    // Same scheme as the horizontal buttons, with Top, Center (shown as the middle
                    // button) and Bottom; Stretch matches no branch and changes nothing.
                    if (article.ParentArticle.alignVerTBTextBox == VerticalAlignment.Top)
                    {
                        covEditWnd.btnTopAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectTopAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnMiddleAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnBottomAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectBottomAlignText.Visibility = Visibility.Collapsed;
                    }
                    else if (article.ParentArticle.alignVerTBTextBox == VerticalAlignment.Center)
                    {
                        covEditWnd.btnTopAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectTopAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnMiddleAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectMiddleAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnBottomAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectBottomAlignText.Visibility = Visibility.Collapsed;

                    }
                    else if (article.ParentArticle.alignVerTBTextBox == VerticalAlignment.Bottom)
                    {
                        covEditWnd.btnTopAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectTopAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnMiddleAlignText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnBottomAlignText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectBottomAlignText.Visibility = Visibility.Visible;
                    }

                    // A transparent background shows the Select variant; an opaque one shows the
                    // plain button.
                    if (article.ParentArticle.isTBBackgroundTransparent == false)
                    {
                        covEditWnd.btnTransBackText.Visibility = Visibility.Visible;
                        covEditWnd.btnSelectTransBackText.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        covEditWnd.btnTransBackText.Visibility = Visibility.Collapsed;
                        covEditWnd.btnSelectTransBackText.Visibility = Visibility.Visible;
                    }

                    covEditWnd.comboBorderColors.Color = article.ParentArticle.colTBBorder;

                    // Thicknesses 1 to 5 map to the same combo index; any other value, such as 0
                    // or 2.5, selects index 0.
                    if (article.ParentArticle.dTBBorderLineThickness == 1)
                        covEditWnd.comboBorderThickness.SelectedIndex = 1;
                    else if (article.ParentArticle.dTBBorderLineThickness == 2)
                        covEditWnd.comboBorderThickness.SelectedIndex = 2;
                    else if (article.ParentArticle.dTBBorderLineThickness == 3)
                        covEditWnd.comboBorderThickness.SelectedIndex = 3;
                    else if (article.ParentArticle.dTBBorderLineThickness == 4)
                        covEditWnd.comboBorderThickness.SelectedIndex = 4;
                    else if (article.ParentArticle.dTBBorderLineThickness == 5)
                        covEditWnd.comboBorderThickness.SelectedIndex = 5;
                    else
                        covEditWnd.comboBorderThickness.SelectedIndex = 0;
                }
                else
                {
                    // Non text-box articles only get the image panel enabled; the text controls
                    // keep whatever state they had.
                    covEditWnd.bdImgEnable.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Clears the article's flag and drops it from the selection; removing an article that is
        /// not in the list leaves the list unchanged.
        /// </summary>
        void nonSelectFennevelArticle(FennevelArticle article)
        {
            article.Selected = false;
            this.colSelectedFennevelArticles.Remove(article);
        }

        /// <summary>
        /// Each article is unflagged inside its own try block, so an exception from one setter is
        /// logged and the others are still processed before the list is emptied.
        /// </summary>
        public void ClearSelectedFennevelArticles()
        {
            foreach (FennevelArticle o in this.colSelectedFennevelArticles)
            {
                try
                {
                    if (o != null)
                    {
                        o.Selected = false;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
            this.colSelectedFennevelArticles.Clear();
        }

        /// <summary>
        /// Removes every FennevelArticle from the canvas and leaves the page grid and any other
        /// children; it does not touch the selection list or uninitialise the removed articles.
        /// </summary>
        public void InitCover()
        {
            List<FennevelArticle> colRemoveFennevelArticle = new List<FennevelArticle>(); //removeAt때문에)
            // Articles are collected first and removed in a second loop because removing from
            // Children while enumerating it would make the enumerator throw.
            foreach (object o in this.Children)
            {
                if (o is FennevelArticle)
                    colRemoveFennevelArticle.Add((FennevelArticle)o);
            }

            foreach (UIElement o in colRemoveFennevelArticle)
            {
                this.Children.Remove(o);
            }
        }

        /// <summary>
        /// Left button: records the press point, then looks for the first article under the mouse.
        /// Ctrl toggles that article; without Ctrl an unselected article replaces the selection,
        /// while an already selected one leaves the group intact so it can be dragged together.
        /// Pressing away from all articles clears the selection and resets the toolbar. Right
        /// button follows the same search without toggling, and clears without resetting the
        /// toolbar.
        /// </summary>
        void CoverCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                curLPoint = MouseUtilities.GetMousePosition(this.parentGrid);

                foreach (UIElement childElement in this.Children)
                {
                    // GetType().Name is the runtime type's simple name, so only elements whose
                    // exact class is named FennevelArticle pass this test, not subclasses.
                    if (childElement.GetType().Name == "FennevelArticle")
                    {
                        FennevelArticle childFennevelArticle = childElement as FennevelArticle;

                        // The first article in Children order whose IsMouseOver is true wins; the
                        // loop breaks after it, so overlapping articles further in the list are
                        // not considered.
                        if (childFennevelArticle.IsMouseOver)
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                            {
                                if (this.colSelectedFennevelArticles.Contains(childFennevelArticle) == false)
                                {
                                    SelectFennevelArticle(childFennevelArticle);
                                }
                                else
                                {
                                    nonSelectFennevelArticle(childFennevelArticle);
                                }
                            }
                            else
                            {
                                if (this.colSelectedFennevelArticles.Contains(childFennevelArticle) == false)
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");
                                    ClearSelectedFennevelArticles();
                                    SelectFennevelArticle(childFennevelArticle);
                                }
                                else if (colSelectedFennevelArticles.Count == 0)
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");
                                    SelectFennevelArticle(childFennevelArticle);
                                }
                            }
                            // Handled doubles as the "an article was hit" flag read after the
                            // loop.
                            e.Handled = true;
                            break;
                        }
                    }
                }

                if (!e.Handled)
                {
                    this.ClearSelectedFennevelArticles();
                    covEditWnd.ResetButtonState(); // 선택초기화알림
                }
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                curLPoint = MouseUtilities.GetMousePosition(this.parentGrid);

                foreach (UIElement childElement in this.Children)
                {
                    if (childElement.GetType().Name == "FennevelArticle")
                    {
                        FennevelArticle childFennevelArticle = childElement as FennevelArticle;

                        if (childFennevelArticle.IsMouseOver)
                        {
                            // Ctrl with the right button on an article changes nothing in the
                            // selection but still marks the event handled, so the selection is not
                            // cleared.
                            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                            {
                                if (this.colSelectedFennevelArticles.Contains(childFennevelArticle) == false)
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");
                                    //선택x->선택     / 이것이 초기화
                                    this.ClearSelectedFennevelArticles();
                                    this.SelectFennevelArticle(childFennevelArticle);
                                }
                                else if (colSelectedFennevelArticles.Count == 0)
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");
                                    SelectFennevelArticle(childFennevelArticle);
                                }
                            }
                            e.Handled = true;
                            break;
                        }
                    }
                }

                if (e.Handled == false)
                {
                    this.ClearSelectedFennevelArticles();
                }
            }
        }

        /// <summary>
        /// Ends a band sweep: clears bDragging, takes the band adorner off the adorner layer if it
        /// is there, zeroes its start and end points, and releases the capture MouseMove took when
        /// the band started.
        /// </summary>
        void CoverCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            bDragging = false;
            if (this.fennevelArticleSelectionAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer == null)
                {
                    return;
                }
                Adorner[] adorners = layer.GetAdorners(this);
                if (adorners != null && adorners.Contains(this.fennevelArticleSelectionAdorner))
                {
                    layer.Remove(this.fennevelArticleSelectionAdorner);
                }
                
                this.fennevelArticleSelectionAdorner.IsSelecting = false;
                this.fennevelArticleSelectionAdorner.StartPosition = new Point(0, 0);
                this.fennevelArticleSelectionAdorner.EndPosition = new Point(0, 0);
            }

            this.ReleaseMouseCapture();
        }

        /// <summary>
        /// Any key release clears the Shift flag, not only a Shift release, before normal key-up
        /// handling runs.
        /// </summary>
        protected void CoverCanvas_KeyUp(object sender, KeyEventArgs e)
        {
            bKeyDownShift = false;
            base.OnKeyUp(e);
        }

        bool _bKeyDownShift = false;

        /// <summary>
        /// Raises a change notification only when the value actually changes, so repeated key-down
        /// events while Shift is held notify once.
        /// </summary>
        public bool bKeyDownShift
        {
            set
            {
                if (_bKeyDownShift == value)
                    return;

                _bKeyDownShift = value;

                OnPropertyChanged("bKeyDownShift");
            }
            get
            {
                return _bKeyDownShift;
            }
        }

        /// <summary>
        /// Takes the newest entry of the page's work list and applies it; CoverPageWork_Work moves
        /// it to the cancel list so Redo can reapply it. Both lists are cleared whenever the page
        /// changes, so history covers only the current visit to a page.
        /// </summary>
        public void Undo_CurCoverPageWork()
        {
            if (CurPage == null)
            {
                return;
            }

            if (CurPage.colCoverPageWork.Count == 0)
            {
                return;
            }

            CoverPage.ScrapPageWork work = CurPage.colCoverPageWork.Last();
            CoverPageWork_Work(work, ref CurPage.colCoverPageWork_Cancel, ref CurPage.colCoverPageWork);
        }

        /// <summary>
        /// Mirror of Undo: the newest cancel entry is applied and moved back to the work list.
        /// </summary>
        public void Redo_CurCoverPageWork()
        {
            if (CurPage == null)
            {
                return;
            }

            if (CurPage.colCoverPageWork_Cancel.Count == 0)
            {
                return;
            }

            CoverPage.ScrapPageWork work = CurPage.colCoverPageWork_Cancel.Last();
            CoverPageWork_Work(work, ref CurPage.colCoverPageWork, ref CurPage.colCoverPageWork_Cancel);
        }

        /// <summary>
        /// Each entry is symmetric: every flagged property is swapped between the article and the
        /// entry's _Prev value, so applying an entry twice restores the start state. For example,
        /// an article at (100,50) with a stored previous point (80,50) moves to (80,50) and the
        /// entry then holds (100,50) for redo. Add and delete entries flip into each other and
        /// remove or re-add the article. bAddScrapPageWork is held false while this runs and set
        /// back to true at each exit.
        /// </summary>
        void CoverPageWork_Work(CoverPage.ScrapPageWork work, ref ObservableCollection<CoverPage.ScrapPageWork> add, ref ObservableCollection<CoverPage.ScrapPageWork> remove)
        {
            work.fennevelArticle.bAddScrapPageWork = false;
            // The entry leaves its source list before anything else; if the remove or add below
            // fails, the function returns without putting the entry into the destination list and
            // the property swaps already made stay in place.
            remove.Remove(work);

            if (work.bShowFennevelArticleData)
            {
                bool bShowFennevelArticleData = work.fennevelArticle.bShowFennevelArticleData;
                work.fennevelArticle.bShowFennevelArticleData = work.bShowFennevelArticleData_Prev;
                work.bShowFennevelArticleData_Prev = bShowFennevelArticleData;
            }
            if (work.bsizeOnPagePixel)
            {
                Size sizeOnPagePixel = work.fennevelArticle.sizeOnPagePixel;
                work.fennevelArticle.sizeOnPagePixel = work.sizeOnPagePixel_Prev;
                work.sizeOnPagePixel_Prev = sizeOnPagePixel;
            }
            if (work.bpointOnPagePixel)
            {
                Point pointOnPagePixel = work.fennevelArticle.pointOnPagePixel;
                work.fennevelArticle.pointOnPagePixel = work.pointOnPagePixel_Prev;
                work.pointOnPagePixel_Prev = pointOnPagePixel;
            }
            if (work.brectArticleCut)
            {
                Rect rectArticleCut = work.fennevelArticle.rectArticleCut;
                work.fennevelArticle.rectArticleCut = work.rectArticleCut_Prev;
                work.rectArticleCut_Prev = rectArticleCut;
            }

            // Undoing an add removes the article from its article and page and from the canvas,
            // and the entry becomes a delete so replaying it puts the article back.
            if (work.bAdd)
            {
                work.bDelete = true;
                work.bAdd = false;
                if (!work.fennevelArticle.ParentArticle.RemoveFennevelAritcleAndPage(work.fennevelArticle, true, true))
                {
                    work.fennevelArticle.bAddScrapPageWork = true;
                    return;
                }
                if (this.Children.IndexOf(work.fennevelArticle) > -1)
                {
                    this.Children.Remove(work.fennevelArticle);
                }
            }
            else if (work.bDelete)
            {
                work.bAdd = true;
                work.bDelete = false;
                // A null result means the re-add failed; on success LoadArticle puts the element
                // back on the canvas and re-initialises it.
                if (work.fennevelArticle.ParentArticle.AddFennevelAritcleAndCoverPage(work.fennevelArticle.CoverEditWnd, CurPage, work.fennevelArticle.nZOrder, work.fennevelArticle) == null)
                {
                    work.fennevelArticle.bAddScrapPageWork = true;
                    return;
                }
                LoadArticle(work.fennevelArticle);
            }
            add.Add(work);
            work.fennevelArticle.bAddScrapPageWork = true;
        }

        /// <summary>
        /// Sets the Shift flag, handles Ctrl+Z and Ctrl+Y, then turns arrow keys into a move of the
        /// selection. With nArticleMoveHotkeyMode 0 a plain arrow moves 5 and Ctrl+arrow moves 1;
        /// with mode 1 the two are swapped; Shift+arrow moves 10 in either mode. Ctrl+Shift counts
        /// as Ctrl, and any other mode value yields a move of 0. For example, mode 0 with Ctrl+Left
        /// gives moveX = -1.
        /// </summary>
        protected void CoverCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                bKeyDownShift = true;
            }

            // Ctrl+Y and Ctrl+Z return before the arrow switch and leave Handled unset; any other
            // Ctrl combination continues into the switch below.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                switch (e.Key)
                {
                    case Key.Y:// redo
                        Redo_CurCoverPageWork();
                        return;
                    case Key.Z:// undo
                        Undo_CurCoverPageWork();
                        return;
                }
            }

            double moveX = 0;
            double moveY = 0;

            switch (e.Key)
            {
                case Key.Down:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveY = 1;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveY = 5;
                        }
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        moveY = 10;
                    }
                    else
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveY = 5;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveY = 1;
                        }
                    }
                    break;
                case Key.Left:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveX = -1;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveX = -5;
                        }
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        moveX = -10;
                    }
                    else
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveX = -5;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveX = -1;
                        }
                    }
                    break;
                case Key.Right:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveX = 1;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveX = 5;
                        }
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        moveX = 10;
                    }
                    else
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveX = 5;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveX = 1;
                        }
                    }
                    break;
                case Key.Up:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveY = -1;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveY = -5;
                        }
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        moveY = -10;
                    }
                    else
                    {
                        if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 0)
                        {
                            moveY = -5;
                        }
                        else if (covEditWnd.window.setting.nArticleMoveHotkeyMode == 1)
                        {
                            moveY = -1;
                        }
                    }
                    break;
                case Key.Delete:
                    if (DeleteSelectedFennevelArticle())
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-013-K-0003");
                        e.Handled = true;
                        return;
                    }
                    // Delete falls through to base handling whenever DeleteSelectedFennevelArticle
                    // returns false.
                    base.OnKeyDown(e);
                    return;
                default:
                    base.OnKeyDown(e);
                    return;
            }

            // The same delta goes to every selected article whose Selected flag is still set;
            // Handled is set only if at least one article was moved.
            foreach (FennevelArticle dAricle in this.colSelectedFennevelArticles)
            {
                if (dAricle.Selected)
                {
                    dAricle.MovePoint(new Point(moveX, moveY), false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// After an OK/Cancel prompt, removes each selected article from a copy of the page's
        /// article list, installs that copy as colScrapArticle, removes the article from its parent
        /// article and page and from the canvas, and resets the matching toolbar panel. Every path
        /// returns false.
        /// </summary>
        public bool DeleteSelectedFennevelArticle()
        {
            if (this.colSelectedFennevelArticles.Count > 0)
            {
                MessageBoxResult res = CustomMessageBox.Show("선택한 글상자 또는 이미지를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true);

                if (res == MessageBoxResult.OK)
                {
                    ObservableCollection<FennevelArticle> EmptyFennevelArticles = new ObservableCollection<FennevelArticle>();

                    //표지편집 window에 남아있는 fennevelArticle을 삭제명령이 있던 fennevelArticle을 제외한 채로 복사
                    foreach (FennevelArticle d in CurPage.colScrapArticle)
                    {
                        EmptyFennevelArticles.Add(d);
                    }

                    //표지편집 window에 남아있는 fennevelArticle을 삭제명령이 있던 fennevelArticle을 제외한 채로 복사 2
                    foreach (FennevelArticle fennevelArticle in this.colSelectedFennevelArticles)
                    {
                        // ToList takes a snapshot, so the page list is read from a copy even
                        // though colScrapArticle is replaced inside the outer loop.
                        foreach (FennevelArticle sizedahamiArticle in CurPage.colScrapArticle.ToList())
                        {
                            if (sizedahamiArticle == fennevelArticle)
                            {
                                if (sizedahamiArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                                {
                                    covEditWnd.btnText.IsEnabled = true;
                                    covEditWnd.btnSignatureHelp.Visibility = Visibility.Collapsed;
                                    
                                    covEditWnd.panelTextBoxArticleEnable1.IsEnabled = false;
                                    covEditWnd.panelTextBoxArticleEnable2.IsEnabled = false;
                                    covEditWnd.panelTextBoxArticleEnable3.IsEnabled = false;
                                    covEditWnd.panelTextBoxArticleEnable4.IsEnabled = false;
                                    covEditWnd.tbTextBoxArticleEditContent.Clear();
                                }
                                else
                                {
                                    covEditWnd.btnLoadImg.IsEnabled = true;
                                    covEditWnd.bdImgEnable.IsEnabled = false;
                                }

                                EmptyFennevelArticles.Remove(sizedahamiArticle);
                            }

                        }

                        // Assigned inside the outer loop, so the same shrinking copy is installed
                        // once per selected article.
                        CurPage.colScrapArticle = EmptyFennevelArticles;
                        fennevelArticle.ParentArticle.RemoveFennevelAritcleAndPage(fennevelArticle, true, true);

                        if (this.Children.IndexOf(fennevelArticle) > -1)
                        {
                            this.Children.Remove(fennevelArticle);
                        }
                    }
                    this.colSelectedFennevelArticles.Clear();
                }
            }

            return false;
        }

        /// <summary>
        /// Prompts with strTxt inserted into the question. The canvas and toolbar are touched only
        /// when the article belongs to the current page and is on the canvas; the removal from its
        /// parent article and page runs on OK whichever page it belongs to.
        /// </summary>
        public void DeleteFennevelArticle(FennevelArticle fennevelArticle, String strTxt)
        {
            if (fennevelArticle != null)
            {
                MessageBoxResult res = CustomMessageBox.Show("선택한 " + strTxt + "를 삭제하시겠습니까 ?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true);

                if (res == MessageBoxResult.OK)
                {
                    if (fennevelArticle.ParentCoverPage == CurPage)
                    {
                        if (this.Children.IndexOf(fennevelArticle) > -1)
                        {
                            if (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                            {
                                covEditWnd.btnText.IsEnabled = true;
                                covEditWnd.btnSignatureHelp.Visibility = Visibility.Collapsed;

                                covEditWnd.panelTextBoxArticleEnable1.IsEnabled = false;
                                covEditWnd.panelTextBoxArticleEnable2.IsEnabled = false;
                                covEditWnd.panelTextBoxArticleEnable3.IsEnabled = false;
                                covEditWnd.panelTextBoxArticleEnable4.IsEnabled = false;
                                covEditWnd.tbTextBoxArticleEditContent.Clear();
                            }
                            else
                            {
                                covEditWnd.btnLoadImg.IsEnabled = true;
                                covEditWnd.bdImgEnable.IsEnabled = false; 
                            }


                            this.Children.Remove(fennevelArticle);

                        }
                    }
                    fennevelArticle.ParentArticle.RemoveFennevelAritcleAndPage(fennevelArticle, true, true);
                }
            }
        }

        /// <summary>
        /// The move delta is the drop point minus curLPoint, which MouseMove set at drag start. For
        /// example, a drag started at (200,150) and dropped at (230,140) passes (30,-10) to every
        /// selected article; a zero delta moves nothing.
        /// </summary>
        private void MoveSelectedFennevelArticle(Point point)
        {
            foreach (FennevelArticle dAricle in this.colSelectedFennevelArticles)
            {
                Point pt = point;
                pt.X -= this.curLPoint.X;
                pt.Y -= this.curLPoint.Y;

                if (pt.X != 0 || pt.Y != 0)
                {
                    dAricle.MovePoint(pt, false);
                }
            }
        }

        /// <summary>
        /// Builds the drag preview. It takes the union of the dragged articles' page-pixel
        /// rectangles, each including its left, right, head and tail extents, scales it by the view
        /// ratio and paints every article into it with a red outline. For example, articles at
        /// (100,50) sized 200x100 and at (400,300) sized 100x100 at ratio 0.5 give a min of
        /// (50,25), a max of (250,200) and a 200x175 image. The adorner is then placed at the
        /// cursor's offset from the group's top-left.
        /// </summary>
        private AdornerLayer InitializeAdornerLayer(SortedDictionary<int, TelriTix.FennevelArticle> draggedItems)
        {
            // Start values far outside any page, so the first article always replaces them.
            Point ptMinPosition = new Point(10000000, 10000000);
            Point ptMaxPosition = new Point(-10000000.0, -10000000.0);
            Point ptMostTopLeftFennevelArticle = new Point(10000000, 10000000); //gridOnPage
            foreach (TelriTix.FennevelArticle articleData in draggedItems.Values)
            {
                Rect fennevelArticleRect = new Rect(articleData.pointOnPagePixel.X, articleData.pointOnPagePixel.Y, articleData.dLeftWidthPixel + articleData.dRightWidthPixel + articleData.ArticleWidthOnPage, articleData.dHeadHeightPixel + articleData.dTailHeightPixel + articleData.ArticleHeightOnPage);
                if (ptMinPosition.X > fennevelArticleRect.X)
                    ptMinPosition.X = fennevelArticleRect.X;
                if (ptMinPosition.Y > fennevelArticleRect.Y)
                    ptMinPosition.Y = fennevelArticleRect.Y;

                if (ptMaxPosition.X < fennevelArticleRect.X + fennevelArticleRect.Width)
                    ptMaxPosition.X = fennevelArticleRect.X + fennevelArticleRect.Width;
                if (ptMaxPosition.Y < fennevelArticleRect.Y + fennevelArticleRect.Height)
                    ptMaxPosition.Y = fennevelArticleRect.Y + fennevelArticleRect.Height;



                Point pt = new Point(0.0, 0.0);
                // The top-left of each article is taken in parentGrid coordinates, the same space
                // as the mouse position, and X and Y minima are kept separately, so the resulting
                // corner may combine coordinates from different articles.
                pt = articleData.TranslatePoint(pt, (UIElement)parentGrid);
                if (pt.X < ptMostTopLeftFennevelArticle.X)
                    ptMostTopLeftFennevelArticle.X = pt.X;
                if (pt.Y < ptMostTopLeftFennevelArticle.Y)
                    ptMostTopLeftFennevelArticle.Y = pt.Y;



            }
            ptMinPosition.X *= this.ScrapEditViewRatio;
            ptMinPosition.Y *= this.ScrapEditViewRatio;
            ptMaxPosition.X *= this.ScrapEditViewRatio;
            ptMaxPosition.Y *= this.ScrapEditViewRatio;
            Size sizeBitmap = new Size(ptMaxPosition.X - ptMinPosition.X, ptMaxPosition.Y - ptMinPosition.Y);
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                foreach (TelriTix.FennevelArticle articleData in draggedItems.Values)
                {
                    VisualBrush vb;
                    // Articles with bShowFennevelArticleData set are painted from the element
                    // itself; others from their gridOnPage part only.
                    if (articleData.bShowFennevelArticleData)
                    {
                        vb = new VisualBrush(articleData);
                    }
                    else
                    {
                        vb = new VisualBrush(articleData.gridOnPage);
                    }

                    Rect renderRect = new Rect(articleData.pointOnPagePixel.X, articleData.pointOnPagePixel.Y, articleData.ArticleWidthOnPage + articleData.dLeftWidthPixel + articleData.dRightWidthPixel, articleData.ArticleHeightOnPage + articleData.dHeadHeightPixel + articleData.dTailHeightPixel);
                    renderRect.X *= this.ScrapEditViewRatio;
                    renderRect.Y *= this.ScrapEditViewRatio;
                    renderRect.Width *= this.ScrapEditViewRatio;
                    renderRect.Height *= this.ScrapEditViewRatio;

                    // Each rectangle is shifted by the scaled minimum so the group's top-left
                    // lands at (0,0) of the preview image.
                    dc.DrawRectangle(vb, null, new Rect(renderRect.X - ptMinPosition.X, renderRect.Y - ptMinPosition.Y, renderRect.Width, renderRect.Height));
                }
                dc.DrawRectangle(null, new Pen(Brushes.Red, 1), new Rect(0, 0, sizeBitmap.Width, sizeBitmap.Height));
            }
            VisualBrush dragCursor = new VisualBrush(dv);

            this.ptMouseDown = MouseUtilities.GetMousePosition(this.parentGrid);
            this.dragAdorner = new DragAdorner(this.parentGrid, sizeBitmap, new Point(0, 0), dragCursor);
            this.dragAdorner.Opacity = 0.6;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.parentGrid);
            layer.Add(this.dragAdorner);

            // ptMouseDown becomes the cursor's offset from the group's top-left;
            // UpdateDragAdornerLocation subtracts it from later cursor positions so the preview
            // keeps that offset.
            this.ptMouseDown.X -= ptMostTopLeftFennevelArticle.X;
            this.ptMouseDown.Y -= ptMostTopLeftFennevelArticle.Y;
            this.dragAdorner.SetOffsets(this.ptMouseDown.X, this.ptMouseDown.Y);

            return layer;
        }

        /// <summary>
        /// Collects the selection keyed by nZOrder, so the preview paints articles in ascending
        /// z-order; two articles with the same nZOrder keep only the later one in the dictionary.
        /// DoDragDrop blocks until the drag ends, and the selection is moved only if a non-None
        /// effect came back while the pointer was inside the grid. The adorner is removed
        /// afterwards in every case where the layer was found.
        /// </summary>
        private void DragAndDrop()
        {
            isDragInProgress = true;
            SortedDictionary<int, TelriTix.FennevelArticle> draggedItems = new SortedDictionary<int,FennevelArticle>();
                
                foreach ( TelriTix.FennevelArticle article in this.colSelectedFennevelArticles)
                {
                    draggedItems[article.nZOrder] = article;
                }

                DragDropEffects finalDropEffect;
                finalDropEffect = DragDropEffects.Move | DragDropEffects.Scroll;

                AdornerLayer layer = InitializeAdornerLayer(draggedItems);

                DragDropEffects de; ;
                if (((de = DragDrop.DoDragDrop(this, draggedItems, finalDropEffect)) != DragDropEffects.None) && this.isDragEnter)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0002");
                    MoveSelectedFennevelArticle(MouseUtilities.GetMousePosition(this.parentGrid));
                }
                isDragInProgress = false;
                if (layer != null)
                {
                     layer.Remove(this.dragAdorner);
                     this.dragAdorner = null;
                }
       }

        bool bDragging = false;

        /// <summary>
        /// While the text-box editor has focus this handler does nothing, so typing there is not
        /// interrupted by the focus change below. Otherwise it forces keyboard focus onto the
        /// canvas so arrow and Delete keys reach KeyDown. With the left button down it either
        /// starts a drag of the existing selection or runs the rubber band, reselecting on every
        /// move.
        /// </summary>
        void CoverCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (Keyboard.FocusedElement is TextBox && (Keyboard.FocusedElement as TextBox).Name == "tbTextBoxArticleEditContent")
                return;

            FocusManager.SetIsFocusScope(this, true);
            Keyboard.Focus(this);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (this.colSelectedFennevelArticles.Count > 0 && this.isDragInProgress == false)
                {
                    if (this.fennevelArticleSelectionAdorner == null || this.fennevelArticleSelectionAdorner.IsSelecting == false)
                    {
                        Point ptMousePosition = MouseUtilities.GetMousePosition(this.parentGrid);
                        // Any movement at all from the press point, even one unit, starts the
                        // drag.
                        if (this.curLPoint.X != ptMousePosition.X || this.curLPoint.Y != ptMousePosition.Y)
                        {
                            if (this.curLPoint.X != -1 && this.curLPoint.Y != -1)
                            {
                                // curLPoint is moved to the start position of the drag.
                                // MoveSelectedFennevelArticle later measures the drop offset from
                                // it.
                                this.curLPoint = ptMousePosition;
                                DragAndDrop();
                                e.Handled = true;
                                 return;
                            }
                        }
                    }
                }

                if (this.fennevelArticleSelectionAdorner == null)
                {
                    this.fennevelArticleSelectionAdorner = new SelectionAdorner(this, SelectionAdorner.SelectionAdornerType.Select);
                }

                if (this.fennevelArticleSelectionAdorner.IsSelecting == false)
                {
                    // The band lives on the canvas's own adorner layer; without one there is
                    // nothing to draw on and the move is ignored.
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                    if (layer == null)
                    {
                        return;
                    }
                    Adorner[] adorners = layer.GetAdorners(this);
                    if (adorners == null || adorners.Contains(this.fennevelArticleSelectionAdorner) == false)
                    {
                        layer.Add(this.fennevelArticleSelectionAdorner);
                    }

                    this.fennevelArticleSelectionAdorner.IsSelecting = true;
                    // The band uses canvas coordinates from Mouse.GetPosition(this), unlike
                    // curLPoint, which is relative to parentGrid.
                    this.fennevelArticleSelectionAdorner.StartPosition = Mouse.GetPosition(this);
                    // Capturing the mouse keeps move events flowing to the canvas while the band
                    // extends past its edges, until MouseUp releases it.
                    this.CaptureMouse();
                }
                if (this.fennevelArticleSelectionAdorner.IsSelecting)
                {
                    this.fennevelArticleSelectionAdorner.EndPosition = Mouse.GetPosition(this);
                    Rect selectionRect = new Rect(this.fennevelArticleSelectionAdorner.StartPosition, this.fennevelArticleSelectionAdorner.EndPosition);

                    foreach (UIElement childElement in this.Children)
                    {
                        // bDragging is set while the band is active, so SelectFennevelArticle
                        // skips the toolbar refresh during the sweep. MouseUp clears it.
                        bDragging = true;
                        if (childElement.GetType().Name == "FennevelArticle")
                        {
                            FennevelArticle childFennevelArticle = childElement as FennevelArticle;
                            // The article's box is rebuilt in arranged coordinates, subtracting
                            // dMinusFieldX and dMinusFieldY as ArrangeOverride does, with its size
                            // taken from MainGrid scaled by the view ratio. Contains requires the
                            // whole box inside the band, so a partly covered article is
                            // deselected.
                            Rect rc = new Rect(Canvas.GetLeft(childFennevelArticle) - this.dMinusFieldX + dCanvasMargin, Canvas.GetTop(childFennevelArticle) - this.dMinusFieldY + dCanvasMargin, childFennevelArticle.MainGrid.ActualWidth * ScrapEditViewRatio, childFennevelArticle.MainGrid.ActualHeight * ScrapEditViewRatio);
                            if (selectionRect.Contains(rc))
                            {
                                Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");
                                SelectFennevelArticle(childFennevelArticle);
                            }
                            else
                            {
                                nonSelectFennevelArticle(childFennevelArticle);
                            }
                        }
                    }

                    this.fennevelArticleSelectionAdorner.UpdateLocation();
                }
            }
        }

        /// <summary>
        /// Measures every child with unlimited space, then finds the lowest Left and Top (never
        /// above 0, since both start at 0) and the furthest right and bottom edges. Articles
        /// contribute their page-pixel size times the view ratio, other children their DesiredSize.
        /// For example, one article at Left -30 with a scaled width of 100 plus the page grid from
        /// 0 to 600 gives dMinusFieldX = -30 and a width of 600 - (-30) = 630.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            this.dMinusFieldX = this.dMinusFieldY = 0;

            Size resultSize = new Size(0, 0);

            foreach (UIElement childElement in this.Children)
            {
                try
                {
                    // Errors from measuring or updating a child are written to the trace output
                    // and do not stop the layout of the remaining children.
                    childElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    childElement.UpdateLayout();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
                if (childElement.GetType().Name == "FennevelArticle")
                {
                    FennevelArticle childFennevelArticle = childElement as FennevelArticle;
                    double dLeft = Canvas.GetLeft(childElement);
                    if (dLeft < this.dMinusFieldX)
                        this.dMinusFieldX = dLeft;
                    dLeft += (childFennevelArticle.dLeftWidthPixel + childFennevelArticle.dRightWidthPixel + childFennevelArticle.ArticleWidthOnPage) * ScrapEditViewRatio;
                    if (resultSize.Width < dLeft)
                        resultSize.Width = dLeft;

                    double dTop = Canvas.GetTop(childElement);
                    if (dTop < this.dMinusFieldY)
                        this.dMinusFieldY = dTop;
                    dTop += (childFennevelArticle.dHeadHeightPixel + childFennevelArticle.dTailHeightPixel + childFennevelArticle.ArticleHeightOnPage) * ScrapEditViewRatio;
                    if (resultSize.Height < dTop)
                        resultSize.Height = dTop;
                }
                else
                {
                    double dLeft = Canvas.GetLeft(childElement);
                    if (dLeft < this.dMinusFieldX)
                        this.dMinusFieldX = dLeft;

                    dLeft += childElement.DesiredSize.Width;
                    if (resultSize.Width < dLeft)
                        resultSize.Width = dLeft;
               

                double dTop = Canvas.GetTop(childElement);
                if (dTop < this.dMinusFieldY)
                    this.dMinusFieldY = dTop;
                    dTop += childElement.DesiredSize.Height;
                    if (resultSize.Height < dTop)
                        resultSize.Height = dTop;
                }
            }
            resultSize.Width = resultSize.Width - this.dMinusFieldX + this.dCanvasMargin * 2;
            resultSize.Height = resultSize.Height - this.dMinusFieldY + this.dCanvasMargin * 2;

            return resultSize;
        }

        /// <summary>
        /// Shifts every child right and down by the most negative Left and Top found in
        /// MeasureOverride, so an article at Left -30 is arranged at x 0; each child gets its
        /// desired size, and the current page redraws its preview with the final size on every
        /// arrange pass.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement childElement in this.Children)
            {
                childElement.Arrange(new Rect(Canvas.GetLeft(childElement) - this.dMinusFieldX + this.dCanvasMargin, Canvas.GetTop(childElement) - this.dMinusFieldY + this.dCanvasMargin, childElement.DesiredSize.Width, childElement.DesiredSize.Height));
            }
            if (CurPage != null)
                CurPage.DrawPreview(finalSize);
            return finalSize;
        }

        /// <summary>
        /// Positions the preview at cursor minus ptMouseDown, so its top-left stays at the same
        /// offset from the cursor as when the drag began.
        /// </summary>
        private void UpdateDragAdornerLocation()
        {
            if (this.dragAdorner != null)
            {
                Point ptCursor = MouseUtilities.GetMousePosition(this.parentGrid);
                double left = ptCursor.X - this.ptMouseDown.X;
                double top = ptCursor.Y - this.ptMouseDown.Y;
                this.dragAdorner.SetOffsets(left, top);
            }
        }

        void CoverCanvas_DragOver(object sender, DragEventArgs e)
        {
            if (this.dragAdorner != null)
            {
                UpdateDragAdornerLocation();
            }
        }

        /// <summary>
        /// Shows the preview again if DragLeave had collapsed it, updating its position first so it
        /// does not flash at a stale spot.
        /// </summary>
        void CoverCanvas_DragEnter(object sender, DragEventArgs e)
        {
            this.isDragEnter = true;
            if (this.dragAdorner != null && this.dragAdorner.Visibility != Visibility.Visible)
            {
                UpdateDragAdornerLocation();
                this.dragAdorner.Visibility = Visibility.Visible;
            }
        }

        void CoverCanvas_DragLeave(object sender, DragEventArgs e)
        {
            this.isDragEnter = false;
            if (this.dragAdorner != null)
            {
                this.dragAdorner.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Ignores null and the page already shown. Otherwise it clears the selection, wipes both
        /// history lists of the old and new page, removes every child except the page grid, rebinds
        /// the page size, margin and background fills to the new page and this canvas, hooks the
        /// preview trigger, loads the page's articles, forces a layout pass and draws the preview.
        /// </summary>
        public CoverPage CurPage
        {
            get { return _CurPage; }
            set
            {
                if (value == null)
                    return;

                if (value.Equals(_CurPage))
                {
                    return;
                }

                this.ClearSelectedFennevelArticles();

                // Writing a local value to a property that carries a one-way binding replaces that
                // binding, so this detaches the previous page's preview trigger before the new
                // binding is set below.
                this.DrawPreviewbyFillDummy = false;

                if (_CurPage != null)
                {
                    _CurPage.colCoverPageWork.Clear();
                    _CurPage.colCoverPageWork_Cancel.Clear();

                    _CurPage.DrawPreview();
                }

                value.colCoverPageWork.Clear();
                value.colCoverPageWork_Cancel.Clear();

                _CurPage = value;


                //cp 관련 dh들만 윈도우에서 제거
                for (int i = 0; i < this.Children.Count; i++)
                {
                    UIElement element = this.Children[i];
                    if (element != this.ScrapEditPage)
                    {
                        if (element.GetType().Name.Equals("FennevelArticle"))
                        {
                            FennevelArticle dhArticle = element as FennevelArticle;
                            // Each article is uninitialised before it is detached from the canvas.
                            // LoadArticle calls InitFennevelArticle again when the article is
                            // re-added.
                            dhArticle.UnInitFennevelArticle();
                        }
                        this.Children.RemoveAt(i);
                        i--;
                    }
                }

                //Cover
                MultiBinding RectMarginCoverbinding;
                Binding RectMarginCoverbindingConvertVal;
                RectMarginCoverbinding = new MultiBinding();
                RectMarginCoverbindingConvertVal = new Binding("ScrapEditViewRatio");
                RectMarginCoverbindingConvertVal.Source = this;
                RectMarginCoverbinding.Bindings.Add(RectMarginCoverbindingConvertVal);
                RectMarginCoverbindingConvertVal = new Binding("OffsetLeftTop");
                RectMarginCoverbindingConvertVal.Source = value;
                RectMarginCoverbinding.Bindings.Add(RectMarginCoverbindingConvertVal);
                RectMarginCoverbindingConvertVal = new Binding("OffsetRightBottom");
                RectMarginCoverbindingConvertVal.Source = value;
                RectMarginCoverbinding.Bindings.Add(RectMarginCoverbindingConvertVal);
                RectMarginCoverbinding.Converter = new RectMarginConverter();
                // The offset rectangle's Margin is recomputed by RectMarginConverter from the view
                // ratio and the page's two offsets whenever any of them notifies.
                this.OffsetRect.SetBinding(Rectangle.MarginProperty, RectMarginCoverbinding);

                
                MultiBinding multiScrapEditPageRatio = new MultiBinding();

                Binding bindingEditViewRatio = new Binding("ScrapEditViewRatio");
                bindingEditViewRatio.Source = this;
                multiScrapEditPageRatio.Bindings.Add(bindingEditViewRatio);

                Binding bindingEditViewWidth = new Binding("nPageSizeWidth");
                bindingEditViewWidth.Source = value;
                multiScrapEditPageRatio.Bindings.Add(bindingEditViewWidth);

                multiScrapEditPageRatio.Converter = new AllValMul();
                // The page grid's width is bound to the view ratio and the page width through
                // AllValMul; the height binding below does the same with the page height.
                ScrapEditPage.SetBinding(Grid.WidthProperty, multiScrapEditPageRatio);

                multiScrapEditPageRatio = new MultiBinding();

                bindingEditViewRatio = new Binding("ScrapEditViewRatio");
                bindingEditViewRatio.Source = this;
                multiScrapEditPageRatio.Bindings.Add(bindingEditViewRatio);

                Binding bindingEditViewHeight = new Binding("nPageSizeHeight");
                bindingEditViewHeight.Source = value;
                multiScrapEditPageRatio.Bindings.Add(bindingEditViewHeight);

                multiScrapEditPageRatio.Converter = new AllValMul();
                ScrapEditPage.SetBinding(Grid.HeightProperty, multiScrapEditPageRatio);

                covEditWnd.SetScrapBackground(value.CoverPageBackground);

                // The brush helper is given the page's background first, so the Fill bindings
                // below have a brush to read.
                scrapEditPageBackgroundVisualBrush.SetScrapBackground(value.CoverPageBackground, value, this);

                MultiBinding boundForeGroundBackGround = new MultiBinding();

                //벨류클래스에 있는 비쥬얼브러쉬
                Binding myBinding = new Binding("visualBrush");
                myBinding.Source = scrapEditPageBackgroundVisualBrush;
                boundForeGroundBackGround.Bindings.Add(myBinding);

                myBinding = new Binding("bOffsetBackground");
                myBinding.Source = value.CoverPageBackground;
                boundForeGroundBackGround.Bindings.Add(myBinding);

                // A constant third binding tells the shared converter which rectangle it is
                // filling: true for OffsetRect here, false for ScrapEditPageRect below; an empty
                // path binds to the boxed value itself.
                bool bForeGround = true;
                //오프셋 적용해서
                myBinding = new Binding("");
                myBinding.Source = bForeGround;
                boundForeGroundBackGround.Bindings.Add(myBinding);

                boundForeGroundBackGround.Converter = new scrapPageBackground_Rectangle();
                this.OffsetRect.SetBinding(Rectangle.FillProperty, boundForeGroundBackGround); //변경시마다 비쥬얼브러쉬를 적용시켜줌

                boundForeGroundBackGround = new MultiBinding();

                //벨류클래스에 있는 비쥬얼브러쉬
                myBinding = new Binding("visualBrush");
                myBinding.Source = scrapEditPageBackgroundVisualBrush;
                boundForeGroundBackGround.Bindings.Add(myBinding);

                myBinding = new Binding("bOffsetBackground");
                myBinding.Source = value.CoverPageBackground;
                boundForeGroundBackGround.Bindings.Add(myBinding);

                bForeGround = false;
                //오프셋 적용해서
                myBinding = new Binding("");
                myBinding.Source = bForeGround;
                boundForeGroundBackGround.Bindings.Add(myBinding);

                boundForeGroundBackGround.Converter = new scrapPageBackground_Rectangle();
                this.ScrapEditPageRect.SetBinding(Rectangle.FillProperty, boundForeGroundBackGround); //변경시마다 비쥬얼브러쉬를 적용시켜줌


              

                //실제 보여지는 이미지
                MultiBinding bindingShowPreview = new MultiBinding();
                Binding bindingShowPreviewSource;

                bindingShowPreviewSource = new Binding("Fill");
                bindingShowPreviewSource.Source = OffsetRect;
                bindingShowPreview.Bindings.Add(bindingShowPreviewSource);

                bindingShowPreviewSource = new Binding("Fill");
                bindingShowPreviewSource.Source = ScrapEditPageRect;
                bindingShowPreview.Bindings.Add(bindingShowPreviewSource);

                // Bindings without a path pass the source object itself, so the converter receives
                // the page and this canvas alongside both fills and the image size ratio.
                bindingShowPreviewSource = new Binding();
                bindingShowPreviewSource.Source = value;
                bindingShowPreview.Bindings.Add(bindingShowPreviewSource);

                bindingShowPreviewSource = new Binding();
                bindingShowPreviewSource.Source = this;
                bindingShowPreview.Bindings.Add(bindingShowPreviewSource);

                bindingShowPreviewSource = new Binding("scrapPageBackground.ImageSizeRatio");
                bindingShowPreviewSource.Source = value;
                bindingShowPreview.Bindings.Add(bindingShowPreviewSource);

                bindingShowPreview.Converter = new DrawPreviewCoverbyFill();
                bindingShowPreview.Mode = BindingMode.OneWay;
                // DrawPreviewbyFillDummy exists only as the target of this binding: any change in
                // a bound source reruns DrawPreviewCoverbyFill, and the resulting value is not
                // read anywhere in this class.
                this.SetBinding(CoverCanvas.DrawPreviewbyFillDummyProperty, bindingShowPreview);


                //각 기사들 로드

               
                foreach (FennevelArticle fennevelArticle in CurPage.colScrapArticle)
                {
                    LoadArticle(fennevelArticle);
                }

                // Runs layout before DrawPreview so the newly added articles have been measured
                // and arranged.
                this.UpdateLayout();

                value.DrawPreview();

                OnPropertyChanged("CurPage");
            }
        }

        public void LoadCoverPage(CoverPage page)
        {
            CurPage = page;
            //기사 추가도 동시에
        }

        /// <summary>
        /// If the article is already a child of a CoverCanvas it is left there and not
        /// re-initialised. If another Canvas holds it, it is detached first, because a WPF element
        /// can have only one parent and adding it here would otherwise throw. It is then added to
        /// this canvas and initialised.
        /// </summary>
        public void LoadArticle(FennevelArticle article)
        {
            // 이미 차일드에 존재하는 기사라면 붙이지않고 리턴
            DependencyObject dependObj = article.Parent;
            if (!(dependObj == null))
            {
                if (dependObj.GetType() == typeof(CoverCanvas))
                {
                    CoverCanvas pframe = (CoverCanvas)dependObj;
                    if (pframe.Children.Contains(article))
                    {
                        return;
                    }
                }
                else if (dependObj is Canvas)
                {
                    Canvas parentCanvas = (Canvas)dependObj;
                    if (parentCanvas.Children.Contains(article))
                    {
                        parentCanvas.Children.Remove(article);
                    }
                }
            }

            this.Children.Add(article);
            article.InitFennevelArticle();
        }

/// <summary>
/// Shrinks the article to fit the page's content area, keeping its aspect ratio, then aligns it.
/// Example: page 1000x1400, offsets 50 on every side, no extra margins: the fit area is 900x1300;
/// an 1800x1000 article becomes 900x500; with HCenter and VCenter it lands at (50, 450, 900, 500).
/// Left and Top keep 0 before the page offset is added.
/// </summary>
public Rect GetArticleAlignInPaper(Size ArticleOrgSize, Rect rectArticleCut, double dLeft, double dTop, double dRight, double dBottom, ArticleVAlignMode vAlign, ArticleHAlignMode hAlign, ref bool PageRotate)
    {
        // The size is reduced by the cut rectangle's position plus its extent, so a width of 2000
        // with a cut at X 100 of width 100 becomes 1800.
        ArticleOrgSize.Width -= rectArticleCut.X + rectArticleCut.Width;
        ArticleOrgSize.Height -= rectArticleCut.Y + rectArticleCut.Height;


        Rect pageRect = new Rect(0, 0, CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
        // Content area: page size minus the left-top and right-bottom page offsets and the four
        // extra margins passed in.
        Rect fit = new Rect(0, 0, pageRect.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight, pageRect.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom);
        Rect newRect = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

        // Width is constrained first and height second, each scaling the other side by the same
        // factor, so an article too big in both directions ends up within both limits.
        if (fit.Width < newRect.Width)
        {
            newRect.Height = newRect.Height * fit.Width / newRect.Width;
            newRect.Width = fit.Width;
        }
        if (fit.Height < newRect.Height)
        {
            newRect.Width = newRect.Width * fit.Height / newRect.Height;
            newRect.Height = fit.Height;
        }

        if (newRect.Width > ArticleOrgSize.Width && newRect.Height > ArticleOrgSize.Height)
        {
            newRect = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
        }


        if (hAlign == ArticleHAlignMode.HCenter)
        {
            // Centring is done inside the fit area; the left-top page offset is added afterwards
            // for every alignment.
            newRect.X = (fit.Width - newRect.Width) / 2;
        }
        else if (hAlign == ArticleHAlignMode.Right)
        {
            newRect.X = fit.Width - newRect.Width - CurPage.OffsetLeftTop.Width * 2;
        }

        if (vAlign == ArticleVAlignMode.VCenter)
        {
            newRect.Y = (fit.Height - newRect.Height) / 2;
        }
        else if (vAlign == ArticleVAlignMode.Bottom)
        {
            newRect.Y = fit.Height - newRect.Height - CurPage.OffsetLeftTop.Height * 2;
        }

        newRect.X += CurPage.OffsetLeftTop.Width;
        newRect.Y += CurPage.OffsetLeftTop.Height;

            return newRect;
}

/// <summary>
/// Fits and centres the article, constraining both sides for Align, only the width for Hor and only
/// the height for Ver. If PageRotate is true on entry, it also fits into the fit area with width
/// and height swapped and returns whichever result is wider, updating PageRotate. Example with fit
/// 900x1300 and an 1800x1000 article: unrotated 900x500, rotated 1300x722.2, so the rotated one
/// wins and is placed at (50, 138.9).
/// </summary>
public Rect GetFitRectCenterVerHor(Size ArticleOrgSize, Rect rectArticleCut, double dLeft, double dTop, double dRight, double dBottom, FennevelArticleAutoAlign align, ref bool PageRotate)
    {
        ArticleOrgSize.Width -= rectArticleCut.X + rectArticleCut.Width;
        ArticleOrgSize.Height -= rectArticleCut.Y + rectArticleCut.Height;


        Rect pageRect = new Rect(0, 0, CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
        Rect fit = new Rect(0, 0, pageRect.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight, pageRect.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom);
        Rect newRect = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

        if (align == FennevelArticleAutoAlign.Align || align == FennevelArticleAutoAlign.Hor)
        {
            if (fit.Width < newRect.Width)
            {
                newRect.Height = newRect.Height * fit.Width / newRect.Width;
                newRect.Width = fit.Width;
            }
        }
        if (align == FennevelArticleAutoAlign.Align || align == FennevelArticleAutoAlign.Ver)
        {
            if (fit.Height < newRect.Height)
            {
                newRect.Width = newRect.Width * fit.Height / newRect.Height;
                newRect.Height = fit.Height;
            }
        }
        if (newRect.Width > ArticleOrgSize.Width && newRect.Height > ArticleOrgSize.Height)
        {
            newRect = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
        }
        newRect.X = (fit.Width - newRect.Width) / 2;
        newRect.Y = (fit.Height - newRect.Height) / 2;

        newRect.X += CurPage.OffsetLeftTop.Width;
        newRect.Y += CurPage.OffsetLeftTop.Height;

        if (PageRotate == false)
        {
            return newRect;
        }

        //회전된 지면
        double d = pageRect.Height;
        pageRect.Height = pageRect.Width;
        pageRect.Width = d;

        d = fit.Height;
        fit.Height = fit.Width;
        fit.Width = d;

        // The rotated attempt starts again from the article size and repeats the same constrain,
        // clamp and centre steps against the swapped fit area.
        Rect rc2rotated = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
        if (align == FennevelArticleAutoAlign.Align || align == FennevelArticleAutoAlign.Hor)
        {
            if (fit.Width < rc2rotated.Width)
            {
                rc2rotated.Height = rc2rotated.Height * fit.Width / rc2rotated.Width;
                rc2rotated.Width = fit.Width;
            }
        }
        if (align == FennevelArticleAutoAlign.Align || align == FennevelArticleAutoAlign.Ver)
        {
            if (fit.Height < rc2rotated.Height)
            {
                rc2rotated.Width = rc2rotated.Width * fit.Height / rc2rotated.Height;
                rc2rotated.Height = fit.Height;
            }
        }
        if (rc2rotated.Width > ArticleOrgSize.Width && rc2rotated.Height > ArticleOrgSize.Height)
        {
            rc2rotated = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
        }
        rc2rotated.X = (fit.Width - rc2rotated.Width) / 2;
        rc2rotated.Y = (fit.Height - rc2rotated.Height) / 2;

        rc2rotated.X += CurPage.OffsetLeftTop.Width;
        rc2rotated.Y += CurPage.OffsetLeftTop.Height;

        // Wider wins: the rotated rectangle is returned only when its width is strictly larger.
        if (newRect.Width < rc2rotated.Width)
        {
            PageRotate = true;
            return rc2rotated;
        }
        else
        {
            PageRotate = false;
            return newRect;
        }
    }

    /// <summary>
    /// Returns the whole content area placed at the left-top offset. With PageRotate true on entry,
    /// it also builds the swapped area and picks whichever area's width-to-height ratio is closer
    /// to the article's. Example: an 1800x1000 article (1.8) against 900x1300 (0.692, difference
    /// 1.108) and 1300x900 (1.444, difference 0.356) picks the rotated area and sets PageRotate.
    /// </summary>
    public Rect GetFitRectPaper(Size ArticleOrgSize, Rect rectArticleCut, double dLeft, double dTop, double dRight, double dBottom, ref bool PageRotate)
    {
        ArticleOrgSize.Width -= rectArticleCut.X + rectArticleCut.Width;
        ArticleOrgSize.Height -= rectArticleCut.Y + rectArticleCut.Height;


        Rect pageRect = new Rect(0, 0, CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
        Rect fit = new Rect(0, 0, pageRect.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight, pageRect.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom);

        Rect newRect = new Rect(0, 0, fit.Width, fit.Height);
        newRect.X += CurPage.OffsetLeftTop.Width;
        newRect.Y += CurPage.OffsetLeftTop.Height;

        if (PageRotate == false)
        {
            return newRect;
        }

        //회전된 지면
        double d = pageRect.Height;
        pageRect.Height = pageRect.Width;
        pageRect.Width = d;

        d = fit.Height;
        fit.Height = fit.Width;
        fit.Width = d;

        Rect rc2rotated = new Rect(0, 0, fit.Width, fit.Height);
        rc2rotated.X += CurPage.OffsetLeftTop.Width;
        rc2rotated.Y += CurPage.OffsetLeftTop.Height;

        double gapOrg = ArticleOrgSize.Width / ArticleOrgSize.Height;
        double gap2WithMargin = newRect.Width / newRect.Height;
        double gap2withMarginRotated = rc2rotated.Width / rc2rotated.Height;

        gap2WithMargin -= gapOrg;
        if (gap2WithMargin < 0)
            gap2WithMargin = -gap2WithMargin;

        gap2withMarginRotated -= gapOrg;
        if (gap2withMarginRotated < 0)
            gap2withMarginRotated = -gap2withMarginRotated;

        if (gap2withMarginRotated < gap2WithMargin)
        {
            PageRotate = true;
            return rc2rotated;
        }
        else
        {
            PageRotate = false;
            return newRect;
        }
    }

        /// <summary>
        /// Fits the article into the content area further reduced by offsetX and offsetY, which
        /// also shift its start; returns null when no width or height is left. Example: page width
        /// 1000, offsets 50 and 50, no margins, offsetX 300: the area is 600 wide starting at x
        /// 350. The result is shrunk with its aspect ratio kept and placed at the area's top-left
        /// without centring.
        /// </summary>
        public Rect? GetFitRectVerHor(Size ArticleOrgSize, double offsetX, double offsetY, double dLeft, double dTop, double dRight, double dBottom)
    {
            Rect pageRect = new Rect(0, 0, CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
            double newWidth = pageRect.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight - offsetX;
            double newHeight = pageRect.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom - offsetY;

            if (newWidth <= 0 || newHeight <= 0)
            {
                return null;
            }

            Rect fit = new Rect(CurPage.OffsetLeftTop.Width + offsetX, CurPage.OffsetLeftTop.Height + offsetY, newWidth, newHeight);

            Rect newRect = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);



            if (fit.Width < newRect.Width)
            {
                newRect.Height = newRect.Height * fit.Width / newRect.Width;
                newRect.Width = fit.Width;
            }
            if (fit.Height < newRect.Height)
            {
                newRect.Width = newRect.Width * fit.Height / newRect.Height;
                newRect.Height = fit.Height;
            }

            if (newRect.Width > ArticleOrgSize.Width && newRect.Height > ArticleOrgSize.Height)
            {
                newRect = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
            }

            newRect.X = fit.X;
            newRect.Y = fit.Y;
            
            return newRect;

        }

        /// <summary>
        /// Sets high-quality bitmap scaling on this visual each time it renders, so zoomed article
        /// images are resampled smoothly.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            VisualBitmapScalingMode = BitmapScalingMode.HighQuality;
            base.OnRender(dc);
        }

        /// <summary>
        /// Aligns every selected article to the left page offset; the align methods below compute
        /// the article's full width or height including its side or head and tail extents.
        /// </summary>
        public void SelectedFennevelArticles_HorAlignLeft()
        {
            foreach (FennevelArticle fennevelArticle in colSelectedFennevelArticles)
            {
                // Point is a struct, so the copy is edited and assigned back; this also runs the
                // property setter on the article.
                Point pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                pointOnPagePixel.X = CurPage.OffsetLeftTop.Width;
                fennevelArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SelectedFennevelArticles_HorAlignCenter()
        {
            foreach (FennevelArticle fennevelArticle in colSelectedFennevelArticles)
            {
                // Example: page width 1000, offsets 50 and 50, full article width 300: X = (900 -
                // 300) / 2 + 50 = 350.
                double withMargin = CurPage.nPageSizeWidth - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width;
                Point pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                pointOnPagePixel.X = (withMargin - fennevelArticle.dLeftWidthPixel - fennevelArticle.dRightWidthPixel - fennevelArticle.ArticleWidthOnPage) / 2;
                pointOnPagePixel.X += CurPage.OffsetLeftTop.Width;
                fennevelArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SelectedFennevelArticles_HorAlignRight()
        {
            foreach (FennevelArticle fennevelArticle in colSelectedFennevelArticles)
            {
                // Example: page width 1000, right offset 50, full article width 300: X = 1000 - 50
                // - 300 = 650.
                double withMargin = CurPage.nPageSizeWidth - CurPage.OffsetRightBottom.Width;
                Point pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                pointOnPagePixel.X = withMargin - fennevelArticle.dLeftWidthPixel - fennevelArticle.dRightWidthPixel - fennevelArticle.ArticleWidthOnPage;
                fennevelArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SelectedFennevelArticles_VerAlignTop()
        {
            foreach (FennevelArticle fennevelArticle in colSelectedFennevelArticles)
            {
                Point pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                pointOnPagePixel.Y = CurPage.OffsetLeftTop.Height;
                fennevelArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SelectedFennevelArticles_VerAlignCenter()
        {
            foreach (FennevelArticle fennevelArticle in colSelectedFennevelArticles)
            {
                // Same arithmetic as the horizontal centre, using the page height, both vertical
                // offsets and the head, tail and article heights.
                double heightMargin = CurPage.nPageSizeHeight - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height;
                Point pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                pointOnPagePixel.Y = (heightMargin - fennevelArticle.dHeadHeightPixel - fennevelArticle.dTailHeightPixel - fennevelArticle.ArticleHeightOnPage) / 2;
                pointOnPagePixel.Y += CurPage.OffsetLeftTop.Height;
                fennevelArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SelectedFennevelArticles_VerAlignBottom()
        {
            foreach (FennevelArticle fennevelArticle in colSelectedFennevelArticles)
            {
                // The bottom edge of the article's full height is placed on the page height minus
                // the bottom offset.
                double heightMargin = CurPage.nPageSizeHeight - CurPage.OffsetRightBottom.Height;
                Point pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                pointOnPagePixel.Y = heightMargin - fennevelArticle.dHeadHeightPixel - fennevelArticle.dTailHeightPixel - fennevelArticle.ArticleHeightOnPage;
                fennevelArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SaveNonScrapArticle(Article _aticle)
        {
        }

        /// <summary>
        /// Paints the element through a VisualBrush into a DrawingVisual at the origin, so the
        /// bitmap contains the element alone at (0,0) rather than at its offset inside its parent.
        /// The bitmap is its ActualWidth by ActualHeight, truncated to whole pixels, at 96 dpi in
        /// Pbgra32.
        /// </summary>
        public RenderTargetBitmap ConverterBitmapImage(FrameworkElement element)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            dc.DrawRectangle(
                new VisualBrush(element),
                null,
                new Rect(new Point(0, 0),
                new Point(element.ActualWidth, element.ActualHeight)));
            dc.Close();

            RenderTargetBitmap bmp = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(drawingVisual);

            return bmp;
        }

        /// <summary>
        /// Registered without metadata, so its default is false; outside the reset in the CurPage
        /// setter it is written only by the preview binding set there.
        /// </summary>
        public static readonly DependencyProperty DrawPreviewbyFillDummyProperty =
            DependencyProperty.Register("DrawPreviewbyFillDummy", typeof(bool), typeof(CoverCanvas));

        public bool DrawPreviewbyFillDummy
        {
            get { return (bool)GetValue(DrawPreviewbyFillDummyProperty); }
            set { SetValue(DrawPreviewbyFillDummyProperty, value); }
        }

    }
}
