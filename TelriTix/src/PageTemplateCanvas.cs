/*
 * Hosts the page-template editing surface: a WPF Canvas that shows one PageTemplatePage as a
 * scaled white page grid with FennevelArticle elements laid over it, and lets the user select,
 * drag, nudge with arrow keys, align, delete and undo changes to those articles. Setting CurPage
 * removes the previous page's article children, rebinds the page grid's size, margin and
 * background to the new page and to ScrapEditViewRatio, and loads the new page's articles. Mouse
 * and drag events are wired on the parent Grid, and keyboard events on the canvas itself. The
 * selection in colSelectedFennevelArticles is shared by the click, rubber-band, drag, arrow-key,
 * align and delete paths, and selecting an article pushes its text or image settings into controls
 * of the owning PageTemplateSetWindow. A group of geometry helpers fits an article into the page's
 * usable area, optionally testing a rotated page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Diagnostics;

namespace TelriTix
{
    /// <summary>
    /// Canvas that measures and arranges its children itself, so that articles placed at negative
    /// Canvas coordinates still lie inside its reported size. It also raises PropertyChanged so
    /// that bindings on ScrapEditViewRatio, strScrapEditViewRatio and bKeyDownShift update.
    /// </summary>
    public class PageTemplateCanvas : Canvas, INotifyPropertyChanged
    {
        /// <summary>
        /// Grid passed in by the window. Mouse and drag handlers are attached to it rather than to
        /// the canvas, so presses anywhere in the grid reach them, including empty space outside
        /// the page, and drag positions are measured in its coordinates.
        /// </summary>
        private Grid parentGrid;

        /// <summary>
        /// Page background grid. It is the one child that the CurPage setter keeps when it clears
        /// the canvas for a new page, and its Width and Height are bound to the page size times
        /// ScrapEditViewRatio.
        /// </summary>
        public Grid ScrapEditPage = new Grid();
        /// <summary>
        /// Full-page rectangle inside ScrapEditPage. Its Fill is bound through
        /// scrapPageBackground_Rectangle with the flag false, which separates it from OffsetRect.
        /// </summary>
        public Rectangle ScrapEditPageRect = new Rectangle();
        public ObservableCollection<PageTemplatePage> colPageTemplatePage = new ObservableCollection<PageTemplatePage>();
        /// <summary>
        /// Current selection. SelectFennevelArticle, nonSelectFennevelArticle and
        /// ClearSelectedFennevelArticles keep each member's Selected flag in step with its
        /// membership, and SelectFennevelArticle never adds the same article twice.
        /// </summary>
        public ObservableCollection<FennevelArticle> colSelectedFennevelArticles = new ObservableCollection<FennevelArticle>();
        public ObservableCollection<FennevelArticle> colPageTemplateFennevelArticles = new ObservableCollection<FennevelArticle>();

        /// <summary>
        /// Supplies the visualBrush that both background rectangle bindings read. The CurPage
        /// setter reinitialises it for each page.
        /// </summary>
        public ScrapEditPageBackgroundVisualBrush scrapEditPageBackgroundVisualBrush = new ScrapEditPageBackgroundVisualBrush();

        /// <summary>
        /// Rectangle drawn above ScrapEditPageRect in the same grid. Its Margin is bound to the
        /// page's OffsetLeftTop and OffsetRightBottom scaled by the view ratio, so it marks the
        /// usable area inside the page offsets.
        /// </summary>
        public Rectangle OffsetRect = new Rectangle();

        /// <summary>
        /// Backing field for CurPage. Only the CurPage setter writes it, and that setter ignores
        /// null, so once a page is set it stays non-null.
        /// </summary>
        private PageTemplatePage _CurPage;
        public enum AddArticleMode
        { NArticleToOnePage = 1, OneArticleToOnePage = 2, OnaArticleToThisPage = 3 }

        /// <summary>
        /// Most negative Canvas.Left found among the children in the last MeasureOverride, never
        /// above 0. ArrangeOverride and the rubber-band hit test subtract it to move such children
        /// back into view.
        /// </summary>
        public double dMinusFieldX = 0;
        public double dMinusFieldY = 0;
        /// <summary>
        /// Fixed at 0; it is added to every position and size computed from the children, so it
        /// adds nothing to them.
        /// </summary>
        public double dCanvasMargin => 0;

        public Scrap scrapData;

        /// <summary>
        /// Mouse position in parentGrid coordinates, recorded on button press and reset just before
        /// a drag starts. MouseMove compares against it to detect motion, and
        /// MoveSelectedFennevelArticle measures the drop offset from it.
        /// </summary>
        private Point curLPoint;
        /// <summary>
        /// True only while DragAndDrop is inside DoDragDrop, so that MouseMove does not start a
        /// second drag during the drag loop.
        /// </summary>
        public bool isDragInProgress = false;
        /// <summary>
        /// Set by DragEnter and cleared by DragLeave on parentGrid. After the drag loop ends, the
        /// articles are moved only if the pointer was still over the grid.
        /// </summary>
        public bool isDragEnter = false;

        /// <summary>
        /// Ghost image shown during a drag. It is created in InitializeAdornerLayer and removed and
        /// nulled when DragAndDrop finishes, so a non-null value means a drag is running.
        /// </summary>
        private DragAdorner dragAdorner;
        /// <summary>
        /// After InitializeAdornerLayer runs, this holds the offset of the grab point from the
        /// top-left of the dragged articles. UpdateDragAdornerLocation subtracts it so the ghost
        /// keeps that point under the cursor.
        /// </summary>
        private Point ptMouseDown;

        /// <summary>
        /// Rubber-band adorner. It is created lazily on the first left-button move that does not
        /// start a drag, then reused and only reset on mouse up.
        /// </summary>
        private SelectionAdorner fennevelArticleSelectionAdorner;
        private string _strScrapEditViewRatio;

        /// <summary>
        /// Backing field for bKeyDownShift.
        /// </summary>
        private bool _bKeyDownShift;

        /// <summary>
        /// Owning window whose text, font, alignment, border and image controls are switched on,
        /// filled or reset as articles are selected or deleted.
        /// </summary>
        private PageTemplateSetWindow ppSetWnd = null;

        /// <summary>
        /// Set while the rubber band runs and cleared on mouse up. While it is set,
        /// SelectFennevelArticle skips refreshing the window's property panel.
        /// </summary>
        private bool bDragging = false;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. The null check keeps the call from throwing
        /// when nothing is subscribed.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }


        /// <summary>
        /// Builds the page grid, with ScrapEditPageRect added before OffsetRect so that OffsetRect
        /// renders on top. It then hooks key events on the canvas and mouse and drag events on the
        /// parent grid. No page is shown until CurPage is set.
        /// </summary>
        public PageTemplateCanvas(PageTemplateSetWindow _ppSetWnd, Grid _parentGrid)
        {
            ppSetWnd = _ppSetWnd;
            this.parentGrid = _parentGrid;

            // A null Fill leaves OffsetRect invisible until the CurPage setter binds its Fill.
            OffsetRect.Fill = null;
            ScrapEditPage.Background = System.Windows.Media.Brushes.White;

            ScrapEditPageRect.Margin = new Thickness(0);
            ScrapEditPage.Children.Add(ScrapEditPageRect);
            ScrapEditPage.Children.Add(OffsetRect);
            this.Children.Add(ScrapEditPage);

            // MeasureOverride and ArrangeOverride add Canvas.Left and Canvas.Top into their sums,
            // and Canvas.GetLeft returns NaN when the property is unset, so the page grid gets
            // explicit zeros.
            Canvas.SetLeft(ScrapEditPage, 0);
            Canvas.SetTop(ScrapEditPage, 0);

            // Key events only arrive while the canvas has keyboard focus, which MouseMove gives
            // it.
            this.KeyDown += PageTemplateCanvas_KeyDown;
            this.KeyUp += PageTemplateCanvas_KeyUp;

            parentGrid.MouseDown += PageTemplateCanvas_MouseDown;
            parentGrid.MouseUp += PageTemplateCanvas_MouseUp;
            parentGrid.MouseMove += PageTemplateCanvas_MouseMove;

            // Drops must be allowed on the grid so that DragEnter, DragOver and DragLeave fire
            // during DragAndDrop's DoDragDrop.
            parentGrid.AllowDrop = true;
            parentGrid.DragOver += PageTemplateCanvas_DragOver;
            parentGrid.DragLeave += PageTemplateCanvas_DragLeave;
            parentGrid.DragEnter += PageTemplateCanvas_DragEnter;
        }

        #region FennevelArticle Method

        /// <summary>
        /// Adds an article to the selection and, unless a rubber band is running, loads that
        /// article's settings into the window's property controls. A text-box article fills the
        /// text, font, color, style, alignment and border controls; any other article only enables
        /// the image panel. When several articles are selected, the panel shows the one selected
        /// last.
        /// </summary>
        private void SelectFennevelArticle(FennevelArticle article)
        {
            article.Selected = true;

            // Guards against duplicates, because a rubber band calls this on every mouse move for
            // each article inside the band.
            if (colSelectedFennevelArticles.IndexOf(article) == -1)
            {
                colSelectedFennevelArticles.Add(article);
            }

            #region WPF 일반 버튼 상태표시 선택때문에 IsChecked 삭제 작업함 드래그 & 드랍 때문에 여기선 작동안함.
            if (!bDragging)
            {
                #region 텍스트 관련
                // Text-box articles turn off the add-text button and turn on the four text editing
                // panels.
                if (article.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    ppSetWnd.btnText.IsEnabled = false;
                    ppSetWnd.btnSignatureHelp.Visibility = Visibility.Visible;

                    ppSetWnd.panelTextBoxArticleEnable1.IsEnabled = true;
                    ppSetWnd.panelTextBoxArticleEnable2.IsEnabled = true;
                    ppSetWnd.panelTextBoxArticleEnable3.IsEnabled = true;
                    ppSetWnd.panelTextBoxArticleEnable4.IsEnabled = true;

                    ppSetWnd.tbTextBoxArticleEditContent.Text = article.ParentArticle.strTBText;

                    // Selects the font whose name equals the article's font name exactly. If none
                    // matches, the combo keeps its previous selection.
                    foreach (string item in ppSetWnd.comboFonts.Items)
                    {
                        if (item == article.ParentArticle.ftTBFont.Name)
                        {
                            ppSetWnd.comboFonts.SelectedValue = item;
                            break;
                        }
                    }

                    // This loop has no break, so if several items share the article's font size,
                    // the last of them ends up selected.
                    foreach (PageTemplateSetWindow.CBItem item in ppSetWnd.comboFontSize.ItemsSource)
                    {
                        if (item.fontSize == article.ParentArticle.ftTBFont.Size)
                        {
                            ppSetWnd.comboFontSize.SelectedItem = item;
                            Trace.WriteLine(item.fontSize);
                        }
                    }



                    ppSetWnd.comboColors.Color = article.ParentArticle.colTBText;

                    // Each style has a pair of buttons, a plain one and a Select one, and exactly
                    // one of the pair is visible. For example, a bold font shows btnSelectBoldText
                    // and collapses btnBoldText.
                    if (article.ParentArticle.ftTBFont.Bold == false)
                    {
                        ppSetWnd.btnBoldText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectBoldText.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ppSetWnd.btnBoldText.Visibility = Visibility.Collapsed;
                        ppSetWnd.btnSelectBoldText.Visibility = Visibility.Visible;
                    }

                    if (article.ParentArticle.ftTBFont.Italic == false)
                    {
                        ppSetWnd.btnItalicText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectItalicText.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ppSetWnd.btnItalicText.Visibility = Visibility.Collapsed;
                        ppSetWnd.btnSelectItalicText.Visibility = Visibility.Visible;
                    }

                    if (article.ParentArticle.ftTBFont.Underline == false)
                    {
                        ppSetWnd.btnUnderLineText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectUnderLineText.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ppSetWnd.btnUnderLineText.Visibility = Visibility.Collapsed;
                        ppSetWnd.btnSelectUnderLineText.Visibility = Visibility.Visible;
                    }

                    // For the current horizontal alignment, the plain button is hidden and its
                    // Select twin shown, while the other two alignments show their plain buttons.
                    // Hidden rather than Collapsed keeps each button's layout slot. Alignments
                    // other than Left, Center and Right leave all six buttons as they were.
                    if (article.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Left)
                    {
                        ppSetWnd.btnLeftAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnSelectLeftAlignText.Visibility = Visibility.Visible;

                        ppSetWnd.btnCenterAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectCenterAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnRightAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectRightAlignText.Visibility = Visibility.Hidden;
                    }
                    else if (article.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Center)
                    {
                        ppSetWnd.btnLeftAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectLeftAlignText.Visibility = Visibility.Hidden;

                        ppSetWnd.btnCenterAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnSelectCenterAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnRightAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectRightAlignText.Visibility = Visibility.Hidden;
                    }
                    else if (article.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Right)
                    {
                        ppSetWnd.btnLeftAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectLeftAlignText.Visibility = Visibility.Hidden;

                        ppSetWnd.btnCenterAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectCenterAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnRightAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnSelectRightAlignText.Visibility = Visibility.Visible;
                    }



                    // Same pattern for vertical alignment: Top, Center and Bottom each show their
                    // own Select button. Any other value changes nothing.
                    if (article.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Top)
                    {
                        ppSetWnd.btnTopAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnSelectTopAlignText.Visibility = Visibility.Visible;

                        ppSetWnd.btnMiddleAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectMiddleAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnBottomAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectBottomAlignText.Visibility = Visibility.Hidden;
                    }
                    else if (article.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Center)
                    {
                        ppSetWnd.btnTopAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectTopAlignText.Visibility = Visibility.Hidden;

                        ppSetWnd.btnMiddleAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnSelectMiddleAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnBottomAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectBottomAlignText.Visibility = Visibility.Hidden;
                    }
                    else if (article.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Bottom)
                    {
                        ppSetWnd.btnTopAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectTopAlignText.Visibility = Visibility.Hidden;

                        ppSetWnd.btnMiddleAlignText.Visibility = Visibility.Visible;
                        ppSetWnd.btnSelectMiddleAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnBottomAlignText.Visibility = Visibility.Hidden;
                        ppSetWnd.btnSelectBottomAlignText.Visibility = Visibility.Visible;
                    }

                    ppSetWnd.comboBorderColors.Color = article.ParentArticle.colTBBorder;
                    // Thickness values 1 to 5 select the combo entry at the same index, and every
                    // other value, including fractions such as 1.5, selects entry 0.
                    if (article.ParentArticle.dTBBorderLineThickness == 1)
                        ppSetWnd.comboBorderThickness.SelectedIndex = 1;
                    else if (article.ParentArticle.dTBBorderLineThickness == 2)
                        ppSetWnd.comboBorderThickness.SelectedIndex = 2;
                    else if (article.ParentArticle.dTBBorderLineThickness == 3)
                        ppSetWnd.comboBorderThickness.SelectedIndex = 3;
                    else if (article.ParentArticle.dTBBorderLineThickness == 4)
                        ppSetWnd.comboBorderThickness.SelectedIndex = 4;
                    else if (article.ParentArticle.dTBBorderLineThickness == 5)
                        ppSetWnd.comboBorderThickness.SelectedIndex = 5;
                    else
                        ppSetWnd.comboBorderThickness.SelectedIndex = 0;
                }
                else
                {
                    // Non-text articles only enable the image settings border. The text panels are
                    // left as they were.
                    ppSetWnd.bdImgEnable.IsEnabled = true;
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Removes one article from the selection without touching the window's property panel.
        /// </summary>
        private void nonSelectFennevelArticle(FennevelArticle article)
        {
            article.Selected = false;
            this.colSelectedFennevelArticles.Remove(article);
        }

        /// <summary>
        /// Clears Selected on every member before emptying the collection, so that no article is
        /// left flagged as selected.
        /// </summary>
        public void ClearSelectedFennevelArticles()
        {
            foreach (FennevelArticle article in colSelectedFennevelArticles)
                article.Selected = false;
            colSelectedFennevelArticles.Clear();
        }

        /// <summary>
        /// Removes every FennevelArticle child and keeps all other children, including the page
        /// grid. The page's article collections are not changed.
        /// </summary>
        public void InitPageTemplate()
        {
            List<FennevelArticle> articleRemoveList = new List<FennevelArticle>();
            foreach (object child in this.Children)
                if (child is FennevelArticle)
                    articleRemoveList.Add((FennevelArticle)child);

            // Remove FennevelArticle into temp list using foreach summit..
            // because this.Chilrend collection is imuttable during "foreach" loop.
            foreach (FennevelArticle article in articleRemoveList)
                this.Children.Remove(article);
        }
        #endregion


        #region WPF Event Handler

        #region MouseDown
        /// <summary>
        /// Click selection. The handler looks for an article child under the mouse; with Ctrl held,
        /// a left click toggles that article in or out of the selection. A left click without Ctrl
        /// on an unselected article makes it the only selection, while a click on an already
        /// selected article keeps the whole group so a following drag moves all of it. Clicking
        /// empty space clears the selection.
        /// </summary>
        private void PageTemplateCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Recorded before the hit test so that MouseMove can tell whether the mouse moved
                // since the press, even when the press lands on empty space.
                curLPoint = MouseUtilities.GetMousePosition(parentGrid);
                foreach (UIElement objUIEl in Children)
                {
                    // Matches by runtime type name, so only elements whose class is named exactly
                    // FennevelArticle count as articles here.
                    if (objUIEl.GetType().Name == "FennevelArticle")
                    {
                        FennevelArticle selectedArticle = objUIEl as FennevelArticle;
                        if (selectedArticle.IsMouseOver)
                        {
                            // Control Key
                            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                            {
                                if (!(colSelectedFennevelArticles.Contains(selectedArticle)))
                                {
                                    SelectFennevelArticle(selectedArticle);
                                }
                                else
                                {
                                    nonSelectFennevelArticle(selectedArticle);
                                }
                            }
                            else
                            {
                                if (!(colSelectedFennevelArticles.Contains(selectedArticle)))
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");

                                    ClearSelectedFennevelArticles();
                                    SelectFennevelArticle(selectedArticle);
                                }
                                else
                                {
                                    if (colSelectedFennevelArticles.Count == 0)
                                    {
                                        Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");

                                        SelectFennevelArticle(selectedArticle);
                                    }
                                }
                            }
                            // Marking the event handled and returning stops the scan, so at most
                            // one article reacts to a press even where articles overlap.
                            e.Handled = true;
                            return;
                        }
                    }
                }
                // Reached only when no article was under the mouse.
                ClearSelectedFennevelArticles();

                // Only the left-button empty click resets the window's buttons; the right-button
                // path below only clears the selection.
                ppSetWnd.ResetButtonState();
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                // The right button follows the left-button rules without the Ctrl toggle. With
                // Ctrl held, a right click on an article changes nothing but is still marked
                // handled.
                curLPoint = MouseUtilities.GetMousePosition(parentGrid);
                foreach (UIElement objUIEl in Children)
                {
                    if (objUIEl.GetType().Name == "FennevelArticle")
                    {
                        FennevelArticle selectedArticle = objUIEl as FennevelArticle;
                        if (selectedArticle.IsMouseOver)
                        {
                            // Control Key
                            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                            {
                                if (!(colSelectedFennevelArticles.Contains(selectedArticle)))
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");

                                    ClearSelectedFennevelArticles();
                                    SelectFennevelArticle(selectedArticle);
                                }
                                else
                                {
                                    if (colSelectedFennevelArticles.Count == 0)
                                    {
                                        Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");

                                        SelectFennevelArticle(selectedArticle);
                                    }
                                }
                            }
                            e.Handled = true;
                            return;
                        }
                    }
                }
                ClearSelectedFennevelArticles();
            }
        }
        #endregion

        #region MouseUp
        /// <summary>
        /// Ends both gestures. bDragging is cleared so that later selections refresh the property
        /// panel again, the rubber-band adorner is taken off the layer and zeroed, and the mouse
        /// capture taken in MouseMove is released.
        /// </summary>
        private void PageTemplateCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            bDragging = false;

            if (fennevelArticleSelectionAdorner != null)
            {
                AdornerLayer selectionAdornerLayer = AdornerLayer.GetAdornerLayer(this);
                if (selectionAdornerLayer == null)
                    return;
                // The adorner is removed only if the layer still holds it, because the same
                // instance is added again on the next rubber band.
                Adorner[] selectionAdorners = selectionAdornerLayer.GetAdorners(this);
                if (selectionAdorners != null && selectionAdorners.Contains(fennevelArticleSelectionAdorner))
                    selectionAdornerLayer.Remove(fennevelArticleSelectionAdorner);

                fennevelArticleSelectionAdorner.IsSelecting = false;
                fennevelArticleSelectionAdorner.StartPosition = new Point(0, 0);
                fennevelArticleSelectionAdorner.EndPosition = new Point(0, 0);
            }
            this.ReleaseMouseCapture();
        }
        #endregion



        #region TimerMove

        /// <summary>
        /// Any key release clears the Shift flag, not only a Shift release.
        /// </summary>
        protected void PageTemplateCanvas_KeyUp(object sender, KeyEventArgs e)
        {
            bKeyDownShift = false;

            base.OnKeyUp(e);
        }



        #region Page Work Memento Pattern for Undo

        /// <summary>
        /// Undoes the newest recorded change on the current page. The record is applied in place
        /// and moved onto the cancel list, so the same object is what Redo later re-applies.
        /// </summary>
        public void Undo_CurPageTemplatePageWork()
        {
            if (CurPage == null)
                return;

            if (CurPage.colPageTemplatePageWork.Count == 0)
                return;

            // Last() makes the lists work as stacks: undo takes the newest change, and redo takes
            // the newest undone one.
            PageTemplatePage.ScrapPageWork work = CurPage.colPageTemplatePageWork.Last();
            PageTemplatePageWork_Work(work,
                ref CurPage.colPageTemplatePageWork_Cancel,
                ref CurPage.colPageTemplatePageWork);
        }

        /// <summary>
        /// Mirror of Undo: it takes the newest record from the cancel list, applies it, and moves
        /// it back onto the work list.
        /// </summary>
        public void Redo_CurPageTemplatePageWork()
        {
            if (CurPage == null)
                return;

            if (CurPage.colPageTemplatePageWork_Cancel.Count == 0)
                return;

            PageTemplatePage.ScrapPageWork work = CurPage.colPageTemplatePageWork_Cancel.Last();
            PageTemplatePageWork_Work(work,
                ref CurPage.colPageTemplatePageWork,
                ref CurPage.colPageTemplatePageWork_Cancel);
        }
        /// <summary>
        /// Applies one change record and flips it so that applying it again reverses it. Each
        /// property flagged in the record is swapped with its stored _Prev value. For example, an
        /// article at (50,50) with pointOnPagePixel_Prev (10,10) moves to (10,10), and the record
        /// then holds (50,50) for the opposite direction. An add record deletes the article and
        /// becomes a delete record, and the reverse holds for a delete record.
        /// </summary>
        private void PageTemplatePageWork_Work(PageTemplatePage.ScrapPageWork work,
                    ref ObservableCollection<PageTemplatePage.ScrapPageWork> add,
                    ref ObservableCollection<PageTemplatePage.ScrapPageWork> remove)
        {
            // Held false for the whole replay and set back to true on every exit path below.
            work.fennevelArticle.bAddScrapPageWork = false;

            // The record leaves the source list before anything is applied.
            remove.Remove(work);

            if (work.bShowFennevelArticleData)
            {
                bool ShowFennevelArticleData_tmp = work.fennevelArticle.bShowFennevelArticleData;
                work.fennevelArticle.bShowFennevelArticleData = work.bShowFennevelArticleData_Prev;
                work.bShowFennevelArticleData_Prev = ShowFennevelArticleData_tmp;
            }
            if (work.bsizeOnPagePixel)
            {
                Size sizeOnPagePixel_tmp = work.fennevelArticle.sizeOnPagePixel;
                work.fennevelArticle.sizeOnPagePixel = work.sizeOnPagePixel_Prev;
                work.sizeOnPagePixel_Prev = sizeOnPagePixel_tmp;
            }
            if (work.bpointOnPagePixel)
            {
                Point pointOnPagePixel_tmp = work.fennevelArticle.pointOnPagePixel;
                work.fennevelArticle.pointOnPagePixel = work.pointOnPagePixel_Prev;
                work.pointOnPagePixel_Prev = pointOnPagePixel_tmp;
            }
            if (work.brectArticleCut)
            {
                Rect rectArticleCut_tmp = work.fennevelArticle.rectArticleCut;
                work.fennevelArticle.rectArticleCut = work.rectArticleCut_Prev;
                work.rectArticleCut_Prev = rectArticleCut_tmp;
            }
            // An add is reversed by removing the article from its page and from the canvas, and
            // the record becomes a delete so the next replay adds the article back.
            if (work.bAdd)
            {
                work.bDelete = true;
                work.bAdd = false;

                if (!work.fennevelArticle.ParentArticle.RemoveFennevelAritcleAndPage(work.fennevelArticle, true, true))
                {
                    work.fennevelArticle.bAddScrapPageWork = true;
                    return;
                }

                // The IndexOf check keeps Remove from being asked for an article that is not on
                // the canvas.
                if (this.Children.IndexOf(work.fennevelArticle) > -1)
                    this.Children.Remove(work.fennevelArticle);
            }
            else if (work.bDelete)
            {
                work.bAdd = true;
                work.bDelete = false;

                // A delete is reversed by re-adding the article to the current page at its stored
                // nZOrder, then showing it through LoadArticle. A null result stops the replay.
                if (work.fennevelArticle.ParentArticle.AddFennevelAritcleAndPageTemplatePage(work.fennevelArticle.PageTemplateSetWnd, CurPage, work.fennevelArticle.nZOrder, work.fennevelArticle) == null)
                {
                    work.fennevelArticle.bAddScrapPageWork = true;
                    return;
                }

                LoadArticle(work.fennevelArticle);
            }
            // The record lands on the opposite list only after the whole swap has succeeded.
            add.Add(work);

            work.fennevelArticle.bAddScrapPageWork = true;
        }
        #endregion

        /// <summary>
        /// Keyboard handling. Ctrl+Z and Ctrl+Y run undo and redo, Delete asks to remove the
        /// selection, and the arrow keys move every selected article. Ctrl gives a step of 1, Shift
        /// a step of 10, and no modifier a step of 5, with Ctrl taking precedence when both are
        /// held. For example, Shift+Left calls MovePoint with (-10, 0). Other keys go to the base
        /// handler.
        /// </summary>
        protected void PageTemplateCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            // Records Shift for bindings on bKeyDownShift. KeyUp clears it.
            if (((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
            {
                bKeyDownShift = true;
            }

            // Ctrl+Z and Ctrl+Y return here before the arrow-key switch. Other Ctrl combinations
            // fall through, which is how Ctrl+arrow reaches the one-step moves.
            if (((Keyboard.Modifiers & ModifierKeys.Control) != 0))
            {

                switch (e.Key)
                {
                    // 편집 취소
                    case Key.Z:
                        Undo_CurPageTemplatePageWork();
                        return;

                    // 편집 재실행
                    case Key.Y:
                        Redo_CurPageTemplatePageWork();
                        return;
                }
            }


            // Only one axis is set per key press, so the other offset stays 0.
            double dX = 0;
            double dY = 0;

            switch (e.Key)
            {
                case Key.Down:
                    if (((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                    {
                        dY = +1;
                    }
                    else if (((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
                    {
                        dY = +10;
                    }
                    else
                    {
                        dY = +5;
                    }
                    break;
                case Key.Left:
                    if (((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                    {
                        dX = -1;
                    }
                    else if (((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
                    {
                        dX = -10;
                    }
                    else
                    {
                        dX = -5;
                    }
                    break;
                case Key.Right:
                    if (((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                    {
                        dX = +1;
                    }
                    else if (((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
                    {
                        dX = +10;
                    }
                    else
                    {
                        dX = +5;
                    }
                    break;
                case Key.Up:
                    if (((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                    {
                        dY = -1;
                    }
                    else if (((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
                    {
                        dY = -10;
                    }
                    else
                    {
                        dY = -5;
                    }
                    break;
                // Delete goes through the confirmation dialog in DeleteSelectedFennevelArticle.
                case Key.Delete:
                    if (DeleteSelectedFennevelArticle())
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-013-K-0003");

                        e.Handled = true;
                        return;
                    }

                    base.OnKeyDown(e);
                    return;

                default:

                    base.OnKeyDown(e);
                    return;
            }

            // e.Handled is set only when at least one article moves, so an arrow key with an empty
            // selection stays unhandled.
            foreach (FennevelArticle article in colSelectedFennevelArticles)
                if (article.Selected)
                {
                    article.MovePoint(new Point(dX, dY), false);
                    e.Handled = true;
                }
        }



        /// <summary>
        /// Asks for confirmation and, if the user picks OK, removes every selected article. Each
        /// article is taken out of the current page's article list, its page entry is removed
        /// through RemoveFennevelAritcleAndPage, it is taken off the canvas, and the window's text
        /// or image panel is reset for its type. The selection is emptied afterwards.
        /// </summary>
        public bool DeleteSelectedFennevelArticle()
        {
            // An empty selection shows no dialog at all.
            if ((colSelectedFennevelArticles.Count > 0) && (MessageBoxResult.OK == CustomMessageBox.Show("선택한 글상자 또는 이미지를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true)))
            {
                // TempColection
                ObservableCollection<FennevelArticle> arNew = new ObservableCollection<FennevelArticle>();

                // The page list is copied into arNew so that matches can be removed while
                // CurPage.colScrapArticle itself is still being enumerated.
                foreach (var sA in CurPage.colScrapArticle) { arNew.Add(sA); }

                // Foreach를 remove를 할때는 다음 값으로 넘어갈 때 에러가 나므로 임시 객체를 만들어 준다.
                foreach (var item in colSelectedFennevelArticles)
                {
                    // ToList gives a snapshot, so the comparison loop is unaffected when
                    // colScrapArticle is replaced further down in the same outer loop.
                    foreach (FennevelArticle sa in CurPage.colScrapArticle.ToList())
                    {
                        if (sa == item)
                        {
                            // Deleting a text box re-enables the add-text button and locks the
                            // text panels. Deleting any other article re-enables image loading.
                            if (sa.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                            {
                                ppSetWnd.btnText.IsEnabled = true;
                                ppSetWnd.btnSignatureHelp.Visibility = Visibility.Hidden;

                                ppSetWnd.panelTextBoxArticleEnable1.IsEnabled = false;
                                ppSetWnd.panelTextBoxArticleEnable2.IsEnabled = false;
                                ppSetWnd.panelTextBoxArticleEnable3.IsEnabled = false;
                                ppSetWnd.panelTextBoxArticleEnable4.IsEnabled = false;
                                ppSetWnd.tbTextBoxArticleEditContent.Clear();
                            }
                            else
                            {
                                ppSetWnd.btnLoadImg.IsEnabled = true;
                                ppSetWnd.bdImgEnable.IsEnabled = false;
                            }
                            arNew.Remove(sa);
                        }
                    }
                    
                    // Replaces the page's collection with the filtered copy instead of removing
                    // items from the original.
                    CurPage.colScrapArticle = arNew;

                    item.ParentArticle.RemoveFennevelAritcleAndPage(item, true, true);
                    if (Children.IndexOf(item) > -1)
                        Children.Remove(item);
                }
                colSelectedFennevelArticles.Clear();
            }
            return false;
        }

        /// <summary>
        /// Deletes one given article after a confirmation whose message includes strTxt. It returns
        /// at once for null and does nothing if the user cancels.
        /// </summary>
        public void DeleteFennevelArticle(FennevelArticle fennevelArticle, string strTxt)
        {
            if (fennevelArticle == null)
                return;

            if (MessageBoxResult.OK == CustomMessageBox.Show("선택한 " + strTxt + "를 삭제하시겠습니까 ?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
            {
                // The canvas and the property panel are touched only when the article belongs to
                // the page being shown and is on the canvas. Removal from the article's page
                // happens in either case.
                if ((fennevelArticle.ParentPageTemplatePage == CurPage) && (Children.IndexOf(fennevelArticle) > -1))
                {
                    if (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        ppSetWnd.btnText.IsEnabled = true;
                        ppSetWnd.btnSignatureHelp.Visibility = Visibility.Hidden;

                        ppSetWnd.panelTextBoxArticleEnable1.IsEnabled = false;
                        ppSetWnd.panelTextBoxArticleEnable2.IsEnabled = false;
                        ppSetWnd.panelTextBoxArticleEnable3.IsEnabled = false;
                        ppSetWnd.panelTextBoxArticleEnable4.IsEnabled = false;
                        ppSetWnd.tbTextBoxArticleEditContent.Clear();
                    }
                    else
                    {
                        ppSetWnd.btnLoadImg.IsEnabled = true;
                        ppSetWnd.bdImgEnable.IsEnabled = false;
                    }

                    Children.Remove(fennevelArticle);
                }

                fennevelArticle.ParentArticle.RemoveFennevelAritcleAndPage(fennevelArticle, true, true);
            }
        }

        /// <summary>
        /// Moves every selected article by the offset from curLPoint to point, both in parentGrid
        /// coordinates. For example, curLPoint (100,80) and a drop at (160,95) pass (60,15) to
        /// MovePoint. A zero offset skips the call.
        /// </summary>
        private void MoveSelectedFennevelArticle(Point point)
        {
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                Point pt = point;
                pt.X -= curLPoint.X;
                pt.Y -= curLPoint.Y;
                if (pt.X != 0 || pt.Y != 0)
                    selectedArticle.MovePoint(pt, false);
            }
        }


        /// <summary>
        /// Builds the translucent ghost for a drag. It takes the union of the dragged articles'
        /// page rectangles and scales it by ScrapEditViewRatio to get the ghost's size. Each
        /// article is painted into a DrawingVisual at its position relative to that union, with a
        /// red outline around the whole. The adorner is added to parentGrid's layer and placed over
        /// the articles.
        /// </summary>
        private AdornerLayer InitializeAdornerLayer(SortedDictionary<int, FennevelArticle> draggedItems)
        {
            // The 1E7 and -1E7 starting values are outside any real coordinate, so the first
            // article always replaces them in the min and max tests below.
            Point ptStart4ArticleOnGrid = new Point(1E7, 1E7);
            Point ptStart4ScrapArticle = new Point(1E7, 1E7);
            Point ptEnd4ScrapArticle = new Point(-1E7, -1E7);

            Size adornerSize;

            DrawingVisual visual;
            VisualBrush visualBrush;

            foreach (FennevelArticle draggedItem in draggedItems.Values)
            {
                // An article's page extent is its body plus the left, right, head and tail bands,
                // measured from pointOnPagePixel.
                Rect rt = new Rect(draggedItem.pointOnPagePixel.X, draggedItem.pointOnPagePixel.Y, draggedItem.dLeftWidthPixel + draggedItem.dRightWidthPixel + draggedItem.ArticleWidthOnPage,
                    draggedItem.dHeadHeightPixel + draggedItem.dTailHeightPixel + draggedItem.ArticleHeightOnPage);
                if (ptStart4ScrapArticle.X > rt.X)
                    ptStart4ScrapArticle.X = rt.X;
                if (ptStart4ScrapArticle.Y > rt.Y)
                    ptStart4ScrapArticle.Y = rt.Y;
                if (ptEnd4ScrapArticle.X < (rt.X + rt.Width))
                    ptEnd4ScrapArticle.X = (rt.X + rt.Width);
                if (ptEnd4ScrapArticle.Y < (rt.Y + rt.Height))
                    ptEnd4ScrapArticle.Y = (rt.Y + rt.Height);



                // The articles' top-left corner in parentGrid coordinates is collected separately,
                // because the mouse offset is measured in that space.
                Point pt = new Point(0, 0);
                pt = draggedItem.TranslatePoint(pt, parentGrid);
                if (pt.X < ptStart4ArticleOnGrid.X)
                    ptStart4ArticleOnGrid.X = pt.X;
                if (pt.Y < ptStart4ArticleOnGrid.Y)
                    ptStart4ArticleOnGrid.Y = pt.Y;
            }
            // Scaling happens after the loop because the union is built in unscaled page pixels.
            ptStart4ScrapArticle.X *= ScrapEditViewRatio;
            ptStart4ScrapArticle.Y *= ScrapEditViewRatio;
            ptEnd4ScrapArticle.X *= ScrapEditViewRatio;
            ptEnd4ScrapArticle.Y *= ScrapEditViewRatio;

            adornerSize = new Size(ptEnd4ScrapArticle.X - ptStart4ScrapArticle.X, ptEnd4ScrapArticle.Y - ptStart4ScrapArticle.Y);
            visual = new DrawingVisual();

            // The dictionary is sorted by nZOrder, so articles are painted in ascending z-order
            // and a higher one draws over a lower one where they overlap.
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                foreach (FennevelArticle draggedItem in draggedItems.Values)
                {
                    VisualBrush vb;
                    // Articles that hide their data are drawn from gridOnPage only, so the ghost
                    // shows the same content as the article on the page.
                    if (draggedItem.bShowFennevelArticleData)
                    {
                        vb = new VisualBrush(draggedItem);
                    }
                    else
                    {
                        vb = new VisualBrush(draggedItem.gridOnPage);
                    }
                    Rect rt = new Rect(draggedItem.pointOnPagePixel.X, draggedItem.pointOnPagePixel.Y,
                            draggedItem.ArticleWidthOnPage + draggedItem.dLeftWidthPixel + draggedItem.dRightWidthPixel,
                            draggedItem.ArticleHeightOnPage + draggedItem.dHeadHeightPixel + draggedItem.dTailHeightPixel);
                    rt.X *= ScrapEditViewRatio;
                    rt.Y *= ScrapEditViewRatio;
                    rt.Width *= ScrapEditViewRatio;
                    rt.Height *= ScrapEditViewRatio;
                    // Subtracting the union's start puts the top-left article at the ghost's
                    // origin.
                    drawingContext.DrawRectangle(vb, null, new Rect(rt.X - ptStart4ScrapArticle.X, rt.Y - ptStart4ScrapArticle.Y, rt.Width, rt.Height));
                }
                // adorner with a red rectangle. 
                drawingContext.DrawRectangle(null, new Pen(System.Windows.Media.Brushes.Red, 1), new Rect(0, 0, adornerSize.Width, adornerSize.Height));
            }
            visualBrush = new VisualBrush(visual);

            // Create and initialize the drag adorner. 
            ptMouseDown = MouseUtilities.GetMousePosition(parentGrid);
            // The ghost starts at offset (0,0) with 0.6 opacity, and the offsets are set right
            // below.
            dragAdorner = new DragAdorner(parentGrid, adornerSize, new Point(0, 0), visualBrush);
            dragAdorner.Opacity = 0.6;
            AdornerLayer adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(parentGrid);
            adornerLayer.Add(dragAdorner);

            // Turns ptMouseDown into the grab point relative to the articles' corner. For example,
            // articles at grid (200,150) grabbed at (230,170) give (30,20), and a later cursor
            // position of (300,240) places the ghost at (270,220).
            ptMouseDown.X -= ptStart4ArticleOnGrid.X;
            ptMouseDown.Y -= ptStart4ArticleOnGrid.Y;
            dragAdorner.SetOffsets(ptMouseDown.X, ptMouseDown.Y);

            // The caller holds on to this layer to remove the adorner once the drag ends.
            return adornerLayer;
        }

        /// <summary>
        /// Runs a drag of the whole selection. DoDragDrop blocks in its own message loop until the
        /// drop or cancel, and the articles are moved afterwards, only if the drag produced an
        /// effect and the pointer was still over the grid.
        /// </summary>
        private void DragAndDrop()
        {
            isDragInProgress = true;
            // Keyed by nZOrder, so the articles come out sorted for painting. An article with the
            // same nZOrder as another replaces it in the map and is not drawn in the ghost.
            SortedDictionary<int, FennevelArticle> draggedItems = new SortedDictionary<int, FennevelArticle>();

            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                // Zoder order cmp
                draggedItems[selectedArticle.nZOrder] = selectedArticle;
            }

            // Move and Scroll are the effects this drag offers to drop targets.
            DragDropEffects dragDropEffects = DragDropEffects.Move | DragDropEffects.Scroll;

            // The ghost must exist before DoDragDrop starts, because DragEnter and DragOver fire
            // inside it and position the ghost.
            AdornerLayer adornerLayer = InitializeAdornerLayer(draggedItems);

            if (DragDrop.DoDragDrop(this, draggedItems, dragDropEffects) != DragDropEffects.None)
            {
                if (isDragEnter)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-013-M-0002");

                    // Uses the current mouse position as the drop point. curLPoint was set to the
                    // drag start in MouseMove.
                    MoveSelectedFennevelArticle(MouseUtilities.GetMousePosition(parentGrid));
                }
            }

            // Cleared before the adorner is removed, so the next mouse move can start a new drag.
            isDragInProgress = false;

            if (adornerLayer != null)
            {
                adornerLayer.Remove(dragAdorner);
                dragAdorner = null;
            }
        }

        /// <summary>
        /// Drives both dragging and rubber-band selection while the left button is down. A
        /// selection with no active rubber band, once the mouse has moved, becomes a drag.
        /// Otherwise the move starts or extends a rubber band and reselects articles on every move.
        /// </summary>
        private void PageTemplateCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Skipped while the text box editor has focus, because the focus grab below would take
            // the caret away from it.
            if (Keyboard.FocusedElement is System.Windows.Controls.TextBox && (Keyboard.FocusedElement as System.Windows.Controls.TextBox).Name == "tbTextBoxArticleEditContent")
                return;

            // Making the canvas a focus scope and focusing it routes key presses to
            // PageTemplateCanvas_KeyDown.
            FocusManager.SetIsFocusScope(this, true);
            Keyboard.Focus(this);

            // Moves with no button down only do the focus work above.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // 선택된 FennevelArticle이 있는 상태이고, Drag 중이 아닐 경우
                if ((colSelectedFennevelArticles.Count > 0) && (!(isDragInProgress)))
                {
                    // Selection  Adorner가 없는 상태이면.. DragAndDrop
                    if ((fennevelArticleSelectionAdorner == null) || (!(fennevelArticleSelectionAdorner.IsSelecting)))
                    {
                        // Any difference from the press position, even one unit, starts a drag.
                        Point curMPoint = MouseUtilities.GetMousePosition(parentGrid);
                        if ((curLPoint.X != curMPoint.X) || (curLPoint.Y != curMPoint.Y))
                        {
                            // A value of -1 on either axis keeps the drag from starting.
                            if ((curLPoint.X != -1) && (curLPoint.Y != -1))
                            {
                                // curLPoint is updated before the drag.
                                // MoveSelectedFennevelArticle measures the drop offset from this
                                // point.
                                curLPoint = curMPoint;
                                // Does not return until the drag has finished.
                                DragAndDrop();

                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }

                // The IsSelecting checks make the band start only once per press: the first move
                // adds the adorner, sets its start point and captures the mouse, and later moves
                // only update its end point.
                if (fennevelArticleSelectionAdorner == null)
                    fennevelArticleSelectionAdorner = new SelectionAdorner(this, SelectionAdorner.SelectionAdornerType.Select);

                if (!(fennevelArticleSelectionAdorner.IsSelecting))
                {
                    AdornerLayer selectionAdornerLayer = AdornerLayer.GetAdornerLayer(this);
                    if (selectionAdornerLayer == null)
                        return;
                    Adorner[] selectionAdorners = selectionAdornerLayer.GetAdorners(this);
                    // The same adorner instance is reused across gestures, so it is added only
                    // when the layer does not already hold it.
                    if (selectionAdorners == null || !selectionAdorners.Contains(fennevelArticleSelectionAdorner))
                        selectionAdornerLayer.Add(fennevelArticleSelectionAdorner);
                    fennevelArticleSelectionAdorner.IsSelecting = true;
                    fennevelArticleSelectionAdorner.StartPosition = Mouse.GetPosition(this);
                    // Capturing keeps mouse moves arriving while the pointer leaves the canvas,
                    // and MouseUp releases the capture.
                    CaptureMouse();
                }

                if (fennevelArticleSelectionAdorner.IsSelecting)
                {
                    fennevelArticleSelectionAdorner.EndPosition = Mouse.GetPosition(this);
                    // Rect accepts its two corner points in any order, so the band works when
                    // dragged up or to the left.
                    Rect selectionRect = new Rect(fennevelArticleSelectionAdorner.StartPosition, fennevelArticleSelectionAdorner.EndPosition);
                    foreach (UIElement child in Children)
                    {
                        // Set while the rubber band runs, so SelectFennevelArticle skips
                        // refreshing the property panel for every article it touches. It is
                        // cleared on mouse up.
                        bDragging = true;
                        if (child.GetType().Name == "FennevelArticle")
                        {
                            FennevelArticle childArticle = child as FennevelArticle;

                            // Rebuilds the article's on-screen box the same way ArrangeOverride
                            // places it, using its MainGrid's actual size scaled by the view
                            // ratio, so the test runs in canvas coordinates.
                            Rect childArticleRect = new Rect(Canvas.GetLeft(childArticle) - dMinusFieldX + dCanvasMargin, Canvas.GetTop(childArticle) - dMinusFieldY + dCanvasMargin
                                , childArticle.MainGrid.ActualWidth* ScrapEditViewRatio
                                , childArticle.MainGrid.ActualHeight* ScrapEditViewRatio);

                            // Rect.Contains with a Rect needs full containment, so a partly
                            // covered article is deselected. Every article outside the band loses
                            // its selection, whatever was selected before.
                            if (selectionRect.Contains(childArticleRect))
                            {
                                Log4NetUtil.ActionLogWriteToFile("E-013-M-0001");

                                SelectFennevelArticle(childArticle);

                            }
                            else
                                nonSelectFennevelArticle(childArticle);
                        }
                    }
                    fennevelArticleSelectionAdorner.UpdateLocation();
                }
            }
        }

        #endregion


        #region Override DesiredSize

        /// <summary>
        /// Reports a size covering every child, including children at negative coordinates. Article
        /// extents use their page size times ScrapEditViewRatio; other children use DesiredSize.
        /// For example, an article at Left -30 and a page grid spanning 0 to 500 give dMinusFieldX
        /// = -30 and a width of 500 + 30 = 530.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // Reset on every pass, so a child moved back to positive coordinates stops shifting
            // the layout.
            dMinusFieldX = dMinusFieldY = 0;
            Size szCanvas = new Size(0, 0);

            foreach (UIElement child in Children)
            {
                try
                {
                    // Children are measured with unlimited space so that their DesiredSize
                    // reflects their own content. An exception from one child is traced and the
                    // loop goes on with the next.
                    child.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    child.UpdateLayout();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }

                if (child.GetType().Name == "FennevelArticle")
                {
                    FennevelArticle childArticle = child as FennevelArticle;

                    // dMinusFieldX starts at 0 and only goes lower, so children at positive
                    // positions never shift the layout.
                    double dLeft = Canvas.GetLeft(child);
                    if (dLeft < dMinusFieldX)
                        dMinusFieldX = dLeft;
                    // The right edge of an article uses its body plus the left and right bands,
                    // scaled, and the bottom edge at dTop below uses the head and tail bands.
                    dLeft = dLeft + (childArticle.dLeftWidthPixel + childArticle.dRightWidthPixel + childArticle.ArticleWidthOnPage) * ScrapEditViewRatio;

                    if (szCanvas.Width < dLeft)
                        szCanvas.Width = dLeft;

                    double dTop = Canvas.GetTop(child);
                    if (dTop < dMinusFieldY)
                        dMinusFieldY = dTop;
                    dTop = dTop + (childArticle.dHeadHeightPixel + childArticle.dTailHeightPixel + childArticle.ArticleHeightOnPage) * ScrapEditViewRatio;

                    if (szCanvas.Height < dTop)
                        szCanvas.Height = dTop;
                }
                else
                {
                    double dLeft = Canvas.GetLeft(child);
                    if (dLeft < dMinusFieldX)
                        dMinusFieldX = dLeft;
                    dLeft = dLeft + child.DesiredSize.Width;

                    if (szCanvas.Width < dLeft)
                        szCanvas.Width = dLeft;

                    double dTop = Canvas.GetTop(child);
                    if (dTop < dMinusFieldY)
                        dMinusFieldY = dTop;
                    dTop = dTop + child.DesiredSize.Height;

                    if (szCanvas.Height < dTop)
                        szCanvas.Height = dTop;
                }
            }

            // Subtracting the negative minimum widens the canvas by the amount that sits left of 0
            // and above 0.
            szCanvas.Width = szCanvas.Width - dMinusFieldX + dCanvasMargin * 2;
            szCanvas.Height = szCanvas.Height - dMinusFieldY + dCanvasMargin * 2;

            return szCanvas;
        }

        /// <summary>
        /// Places each child at its Canvas position shifted by the negative minimum from the last
        /// measure, so the leftmost and topmost child lands at 0. The current page's preview is
        /// redrawn on every arrange.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Arrange each element

            foreach (UIElement child in Children)
                child.Arrange(new Rect(Canvas.GetLeft(child) - dMinusFieldX + dCanvasMargin, Canvas.GetTop(child) - dMinusFieldY + dCanvasMargin, child.DesiredSize.Width, child.DesiredSize.Height));

            if (CurPage != null) 
                CurPage.DrawPreview(finalSize);

            return finalSize;
        }
        #endregion


        #region Drag & Drop Method
        /// <summary>
        /// Positions the ghost so that the grab point stored in ptMouseDown stays under the cursor.
        /// </summary>
        private void UpdateDragAdornerLocation()
        {
            if (dragAdorner != null)
            {
                Point position = MouseUtilities.GetMousePosition(parentGrid);

                double left = position.X - ptMouseDown.X;
                double top = position.Y - ptMouseDown.Y;
                dragAdorner.SetOffsets(left, top);
            }
        }
        /// <summary>
        /// Fires repeatedly during the drag loop, so the ghost follows the pointer.
        /// </summary>
        private void PageTemplateCanvas_DragOver(object sender, DragEventArgs e)
        {
            if (dragAdorner != null)
                UpdateDragAdornerLocation();
        }

        /// <summary>
        /// The ghost's visibility is set only when it is not already visible, which happens after a
        /// DragLeave hid it.
        /// </summary>
        private void PageTemplateCanvas_DragEnter(object sender, DragEventArgs e)
        {
            isDragEnter = true;

            if (dragAdorner != null)
                if (dragAdorner.Visibility != Visibility.Visible)
                {
                    UpdateDragAdornerLocation();
                    dragAdorner.Visibility = Visibility.Visible;
                }
        }

        /// <summary>
        /// Hiding rather than removing lets the ghost reappear on the next DragEnter during the
        /// same drag.
        /// </summary>
        private void PageTemplateCanvas_DragLeave(object sender, DragEventArgs e)
        {
            isDragEnter = false;

            if (dragAdorner != null)
                dragAdorner.Visibility = Visibility.Hidden;
        }
        #endregion

        #endregion

        #region PageDraws

        /// <summary>
        /// Target property of the multi-binding set up in the CurPage setter. Whenever one of that
        /// binding's sources changes, WPF re-runs the DrawPreviewPageTemplatebyFill converter. This
        /// class only writes the resulting bool, resetting it to false on page change, and never
        /// reads it.
        /// </summary>
        public static readonly DependencyProperty DrawPreviewbyFillDummyProperty = DependencyProperty.Register("DrawPreviewbyFillDummy", typeof(bool), typeof(PageTemplateCanvas));

        public bool DrawPreviewbyFillDummy
        {
            get { return (bool)GetValue(DrawPreviewbyFillDummyProperty); }
            set { SetValue(DrawPreviewbyFillDummyProperty, value); }
        }
        #endregion

        #region CurPage - get/set
        /// <summary>
        /// Switching to a new page removes the old page's article children and its undo and redo
        /// history. It then rebinds the page grid's size, the OffsetRect margin and both background
        /// fills to the new page, and loads the page's articles. Assigning null or the page already
        /// shown does nothing.
        /// </summary>
        public PageTemplatePage CurPage
        {
            get { return _CurPage; }
            set
            {
                if ((value == null) || (value.Equals(_CurPage)))
                    return;

                // Selection is cleared first, so no article from the old page stays in
                // colSelectedFennevelArticles.
                ClearSelectedFennevelArticles();

                DrawPreviewbyFillDummy = false;

                // The outgoing page loses its undo and redo history and redraws its preview once
                // more before it is released.
                if (_CurPage != null)
                {
                    _CurPage.colPageTemplatePageWork.Clear();
                    _CurPage.colPageTemplatePageWork_Cancel.Clear();
                    _CurPage.DrawPreview();
                }
                // The incoming page also starts with empty undo and redo lists, so a change
                // recorded on it earlier cannot be replayed on this canvas.
                value.colPageTemplatePageWork.Clear();
                value.colPageTemplatePageWork_Cancel.Clear();

                _CurPage = value;
                
                // Removes every child except ScrapEditPage. After RemoveAt the remaining items
                // shift down, so i is decremented to look at the same index again.
                for (int i = 0; i < this.Children.Count; i++)
                {
                    UIElement refChild = this.Children[i];

                    if (refChild == ScrapEditPage)
                    {
                        continue;
                    }
                    // ScrapEditPage = this.Children[0]만 남겨두고 초기화.
                    if (refChild.GetType().Name.Equals("FennevelArticle"))
                    {
                        (refChild as FennevelArticle).UnInitFennevelArticle();
                    }
                    this.Children.RemoveAt(i);
                    i--;
                }

                
                // OffsetRect's Margin depends on the view ratio and both page offsets.
                // RectMarginConverter recomputes it whenever any of the three changes.
                MultiBinding mb = new MultiBinding();
                Binding b = new Binding("ScrapEditViewRatio");
                b.Source = this;
                mb.Bindings.Add(b);
                b = new Binding("OffsetLeftTop");
                b.Source = value;
                mb.Bindings.Add(b);
                b = new Binding("OffsetRightBottom");
                b.Source = value;
                mb.Bindings.Add(b);
                mb.Converter = new RectMarginConverter();
                OffsetRect.SetBinding(Rectangle.MarginProperty, mb);

                // The page grid's Width and Height come from the view ratio and the page size in
                // pixels, combined by AllValMul.
                mb = new MultiBinding();
                b = new Binding("ScrapEditViewRatio");
                b.Source = this;
                mb.Bindings.Add(b);
                b = new Binding("nPageSizeWidth");
                b.Source = value;
                mb.Bindings.Add(b);
                mb.Converter = new AllValMul();
                ScrapEditPage.SetBinding(Grid.WidthProperty, mb);

                mb = new MultiBinding();
                b = new Binding("ScrapEditViewRatio");
                b.Source = this;
                mb.Bindings.Add(b);
                b = new Binding("nPageSizeHeight");
                b.Source = value;
                mb.Bindings.Add(b);
                mb.Converter = new AllValMul();
                ScrapEditPage.SetBinding(Grid.HeightProperty, mb);

                // The window and the background brush are given the new page's background before
                // the Fill bindings below read the brush.
                ppSetWnd.SetScrapBackground(value.PageTemplatePageBackground);
                scrapEditPageBackgroundVisualBrush.SetScrapBackground(value.PageTemplatePageBackground, value, this);

                // Both rectangles bind to the same brush and offset flag. The third binding is a
                // constant bool, true here and false for ScrapEditPageRect, that tells the
                // converter which rectangle it is filling.
                mb = new MultiBinding();
                b = new Binding("visualBrush");
                b.Source = scrapEditPageBackgroundVisualBrush;
                mb.Bindings.Add(b);
                b = new Binding("bOffsetBackground");
                b.Source = value.PageTemplatePageBackground;
                mb.Bindings.Add(b);
                bool isOffsetRect = true;
                // An empty path binds to the Source object itself, so the bool is passed through
                // unchanged.
                b = new Binding("");
                b.Source = isOffsetRect;
                mb.Bindings.Add(b);
                mb.Converter = new scrapPageBackground_Rectangle();
                OffsetRect.SetBinding(Rectangle.FillProperty, mb);

                mb = new MultiBinding();
                b = new Binding("visualBrush");
                b.Source = scrapEditPageBackgroundVisualBrush;
                mb.Bindings.Add(b);
                b = new Binding("bOffsetBackground");
                b.Source = value.PageTemplatePageBackground;
                mb.Bindings.Add(b);
                isOffsetRect = false;
                b = new Binding("");
                b.Source = isOffsetRect;
                mb.Bindings.Add(b);
                mb.Converter = new scrapPageBackground_Rectangle();
                ScrapEditPageRect.SetBinding(Rectangle.FillProperty, mb);


                // Sources for the preview refresh: both fills, the page itself, this canvas, and
                // the page background's image size ratio. A change to any of them re-runs the
                // preview converter. OneWay keeps the converter from being asked to convert back.
                mb = new MultiBinding();
                b = new Binding("Fill");
                b.Source = OffsetRect;
                mb.Bindings.Add(b);
                b = new Binding("Fill");
                b.Source = ScrapEditPageRect;
                mb.Bindings.Add(b);

                b = new Binding();
                b.Source = value;
                mb.Bindings.Add(b);

                b = new Binding();
                b.Source = this;
                mb.Bindings.Add(b);

                b = new Binding("scrapPageBackground.ImageSizeRatio");
                b.Source = value;
                mb.Bindings.Add(b);
                mb.Converter = new DrawPreviewPageTemplatebyFill();
                mb.Mode = BindingMode.OneWay;
                SetBinding(DrawPreviewbyFillDummyProperty, mb);
                
                // Articles are loaded after the bindings are in place.
                foreach (FennevelArticle a in CurPage.colScrapArticle)
                {
                    LoadArticle(a);
                }

                // Forces a layout pass so that articles have measured sizes before the page
                // preview is drawn.
                this.UpdateLayout();

                value.DrawPreview();
                
                OnPropertyChanged("CurPage");
            }
        }

        /// <summary>
        /// Same as assigning CurPage, with the same handling of null and of the page already shown.
        /// </summary>
        public void LoadPageTemplatePage(PageTemplatePage page)
        {
            CurPage = page;
        }

        /// <summary>
        /// Puts an article on this canvas and initialises it. An article whose parent is a
        /// PageTemplateCanvas that still lists it returns early, so repeated calls neither add it
        /// twice nor re-run InitFennevelArticle. An article inside another Canvas is detached
        /// first, because WPF rejects adding an element that already has a panel parent.
        /// </summary>
        public void LoadArticle(FennevelArticle article)
        {
            DependencyObject parentObj = article.Parent;
            if (parentObj != null)
            {
                if (parentObj.GetType() == typeof(PageTemplateCanvas))
                {
                    PageTemplateCanvas panel = (PageTemplateCanvas)parentObj;
                    if (panel.Children.Contains(article))
                        return;
                }
                else if (parentObj is Canvas)
                {
                    Canvas panel = (Canvas)parentObj;
                    if (panel.Children.Contains(article))
                    {
                        panel.Children.Remove(article);
                    }
                }
            }

            Children.Add(article); 
            article.InitFennevelArticle();
        }

        #endregion

        #region Calc Page
        /// <summary>
        /// Fits a trimmed article into the page's usable area and aligns it. The area is the page
        /// minus both offsets and the extra margins. The article shrinks to fit, keeping its
        /// aspect, and is never enlarged. For a 1000x1400 page with offsets of 50 on every side,
        /// able is 900x1300, and an 1800x1000 article becomes 900x500. With VCenter it gets Y =
        /// (1300 - 500) / 2 + 50 = 450.
        /// </summary>
        public Rect GetArticleAlignInPaper(Size ArticleOrgSize, Rect rectArticleCut, 
            double dLeft, double dTop, double dRight, double dBottom, ArticleVAlignMode vAlign, ArticleHAlignMode hAlign, ref bool PageRotate)
        {
            // rectArticleCut holds trim amounts: X and Width come off the width, Y and Height off
            // the height. For example, a 1000x800 article with cut (10,20,30,40) leaves 960x740.
            ArticleOrgSize.Width = ArticleOrgSize.Width - rectArticleCut.X - rectArticleCut.Width;
            ArticleOrgSize.Height = ArticleOrgSize.Height - rectArticleCut.Y - rectArticleCut.Height;

            Rect rectPaper = new Rect(0, 0, (double)CurPage.nPageSizeWidth, (double)CurPage.nPageSizeHeight);

            // If the offsets and margins exceed the page, this size is negative and the Rect
            // constructor throws, because WPF rejects negative sizes.
            Rect rectAble = new Rect(0, 0, rectPaper.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight,
                rectPaper.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom);

            Rect rectOutArticle = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
            // 가로나 세로중 하나만 넘치면 가로나 세로중 모두 적용
            if (rectAble.Width < rectOutArticle.Width)
            {
                rectOutArticle.Height = rectOutArticle.Height * rectAble.Width / rectOutArticle.Width;
                rectOutArticle.Width = rectAble.Width;
            }
            // The height test runs on the already width-scaled size, so an article too large on
            // both axes ends up within both limits.
            if (rectAble.Height < rectOutArticle.Height)
            {
                rectOutArticle.Width = rectOutArticle.Width * rectAble.Height / rectOutArticle.Height;
                rectOutArticle.Height = rectAble.Height;
            }
            // 가로나 세로중 하나 다 넘치면 컷팅하지 않고 모두 이미지에 맞춰 적용
            if (rectOutArticle.Width > ArticleOrgSize.Width && rectOutArticle.Height > ArticleOrgSize.Height)
                rectOutArticle = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // Left and Top alignment keep 0 here. Right subtracts twice the left offset: with able
            // width 900, article width 600 and OffsetLeftTop.Width 50, X ends up 900 - 600 - 100 +
            // 50 = 250.
            if (hAlign == ArticleHAlignMode.HCenter)
                rectOutArticle.X = (rectAble.Width - rectOutArticle.Width) / 2;
            else if (hAlign == ArticleHAlignMode.Right)
                rectOutArticle.X = rectAble.Width - rectOutArticle.Width - CurPage.OffsetLeftTop.Width * 2;

            if (vAlign == ArticleVAlignMode.VCenter)
                rectOutArticle.Y = (rectAble.Height - rectOutArticle.Height) / 2;
            else if (vAlign == ArticleVAlignMode.Bottom)
                rectOutArticle.Y = rectAble.Height - rectOutArticle.Height - CurPage.OffsetLeftTop.Height * 2;

            // The usable area was built at the origin, so the left and top offset is added at the
            // end to give page coordinates.
            rectOutArticle.X += CurPage.OffsetLeftTop.Width;
            rectOutArticle.Y += CurPage.OffsetLeftTop.Height;

            return rectOutArticle;
        }
        /// <summary>
        /// Fits a trimmed article centred in the usable area. Auto limits both axes, Hor only the
        /// width and Ver only the height. When PageRotate is true on entry, it also fits into the
        /// area with width and height swapped and returns whichever fit is wider, setting
        /// PageRotate to tell the caller which one was chosen.
        /// </summary>
        public Rect GetFitRectCenterVerHor(Size ArticleOrgSize, Rect rectArticleCut, 
            double dLeft, double dTop, double dRight, double dBottom, FennevelArticleAutoAlign align, ref bool PageRotate)
        {
            ArticleOrgSize.Width = ArticleOrgSize.Width - rectArticleCut.X - rectArticleCut.Width;
            ArticleOrgSize.Height = ArticleOrgSize.Height - rectArticleCut.Y - rectArticleCut.Height;

            Rect rectPaper = new Rect(0, 0, (double)CurPage.nPageSizeWidth, (double)CurPage.nPageSizeHeight);

            Rect rectAble = new Rect(0, 0, rectPaper.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight,
                rectPaper.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom);

            Rect rectOutArticle = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // Scaling keeps the aspect ratio and only shrinks. Under Ver, an article wider than
            // the area keeps its full width.
            if ((align == FennevelArticleAutoAlign.Auto) || (align == FennevelArticleAutoAlign.Hor))
            {
                if (rectAble.Width < rectOutArticle.Width)
                {
                    rectOutArticle.Height = rectOutArticle.Height * rectAble.Width / rectOutArticle.Width;
                    rectOutArticle.Width = rectAble.Width;
                }
            }

            if ((align == FennevelArticleAutoAlign.Auto) || (align == FennevelArticleAutoAlign.Ver))
            {
                if (rectAble.Height < rectOutArticle.Height)
                {
                    rectOutArticle.Width = rectOutArticle.Width * rectAble.Height / rectOutArticle.Height;
                    rectOutArticle.Height = rectAble.Height;
                }
            }
            if (rectOutArticle.Width > ArticleOrgSize.Width && rectOutArticle.Height > ArticleOrgSize.Height)
                rectOutArticle = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // Centres on both axes whatever the align mode. An article larger than the area gets a
            // negative X or Y.
            rectOutArticle.X = (rectAble.Width - rectOutArticle.Width) / 2;
            rectOutArticle.Y = (rectAble.Height - rectOutArticle.Height) / 2;

            rectOutArticle.X += CurPage.OffsetLeftTop.Width;
            rectOutArticle.Y += CurPage.OffsetLeftTop.Height;

            // With PageRotate false, no rotated fit is tried and PageRotate stays false.
            if (PageRotate == false)
                return rectOutArticle;

            // For Image Rotation
            double dTemp;
            // Width and height are swapped to model the page turned 90 degrees, and the same fit
            // is repeated on the swapped area.
            dTemp = rectPaper.Height;
            rectPaper.Height = rectPaper.Width;
            rectPaper.Width = dTemp;

            dTemp = rectAble.Height;
            rectAble.Height = rectAble.Width;
            rectAble.Width = dTemp;

            Rect rectOutArticleR = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
            if ((align == FennevelArticleAutoAlign.Auto) || (align == FennevelArticleAutoAlign.Hor))
            {
                if (rectAble.Width < rectOutArticleR.Width)
                {
                    rectOutArticleR.Height = rectOutArticleR.Height * rectAble.Width / rectOutArticleR.Width;
                    rectOutArticleR.Width = rectAble.Width;
                }
            }

            if ((align == FennevelArticleAutoAlign.Auto) || (align == FennevelArticleAutoAlign.Ver))
            {
                if (rectAble.Height < rectOutArticleR.Height)
                {
                    rectOutArticleR.Width = rectOutArticleR.Width * rectAble.Height / rectOutArticleR.Height;
                    rectOutArticleR.Height = rectAble.Height;
                }
            }
            if (rectOutArticleR.Width > ArticleOrgSize.Width && rectOutArticleR.Height > ArticleOrgSize.Height)
                rectOutArticleR = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            rectOutArticleR.X = (rectAble.Width - rectOutArticleR.Width) / 2;
            rectOutArticleR.Y = (rectAble.Height - rectOutArticleR.Height) / 2;

            rectOutArticleR.X += CurPage.OffsetLeftTop.Width;
            rectOutArticleR.Y += CurPage.OffsetLeftTop.Height;

            // Only the widths are compared. For example, a 600x400 article on a 500x700 usable
            // area fits as 500x333 unrotated, but unscaled at 600x400 in the swapped 700x500 area;
            // since 500 < 600, the rotated rectangle is returned and PageRotate is set true.
            if (rectOutArticle.Width < rectOutArticleR.Width)
            {
                PageRotate = true;
                return rectOutArticleR;
            }

            PageRotate = false;
            return rectOutArticle;
        }
        /// <summary>
        /// Returns the full usable area, with no aspect kept, at the left and top offsets. When
        /// PageRotate is true on entry, it also takes the swapped area and picks whichever
        /// orientation has a width-to-height ratio closer to the trimmed article's.
        /// </summary>
        public Rect GetFitRectPaper(Size ArticleOrgSize, Rect rectArticleCut, 
            double dLeft, double dTop, double dRight, double dBottom, ref bool PageRotate)
        {
            ArticleOrgSize.Width = ArticleOrgSize.Width - rectArticleCut.X - rectArticleCut.Width;
            ArticleOrgSize.Height = ArticleOrgSize.Height - rectArticleCut.Y - rectArticleCut.Height;

            Rect rectPaper = new Rect(0, 0, (double)CurPage.nPageSizeWidth, (double)CurPage.nPageSizeHeight);

            Rect rectAble = new Rect(0, 0, rectPaper.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight,
                rectPaper.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom);

            // The result ignores the article's size apart from the orientation choice below.
            Rect rectOutArticle = new Rect(0, 0, rectAble.Width, rectAble.Height);
            rectOutArticle.X += CurPage.OffsetLeftTop.Width;
            rectOutArticle.Y += CurPage.OffsetLeftTop.Height;

            if (PageRotate == false)
                return rectOutArticle;

            // For Image Rotation
            double dTemp;
            dTemp = rectPaper.Height;
            rectPaper.Height = rectPaper.Width;
            rectPaper.Width = dTemp;

            dTemp = rectAble.Height;
            rectAble.Height = rectAble.Width;
            rectAble.Width = dTemp;

            Rect rectOutArticleR = new Rect(0, 0, rectAble.Width, rectAble.Height);
            rectOutArticleR.X += CurPage.OffsetLeftTop.Width;
            rectOutArticleR.Y += CurPage.OffsetLeftTop.Height;

            // For example, a 600x400 article (ratio 1.5) on a 500x700 area (ratio 0.714,
            // difference 0.786) against the swapped 700x500 (ratio 1.4, difference 0.1) picks the
            // rotated area.
            double _dRatio = ArticleOrgSize.Width / ArticleOrgSize.Height;
            double _dRatio1 = rectOutArticle.Width / rectOutArticle.Height;
            double _dRatio2 = rectOutArticleR.Width / rectOutArticleR.Height;

            _dRatio1 = _dRatio1 - _dRatio;
            if (_dRatio1 < 0)
                _dRatio1 = -_dRatio1;

            _dRatio2 = _dRatio2 - _dRatio;
            if (_dRatio2 < 0)
                _dRatio2 = -_dRatio2;

            // A tie keeps the unrotated area.
            if (_dRatio2 < _dRatio1)
            {
                PageRotate = true;
                return rectOutArticleR;
            }

            PageRotate = false;
            return rectOutArticle;
        }

        /// <summary>
        /// Shrinks an untrimmed article to fit the usable area shifted by offsetX and offsetY, and
        /// returns it at that area's top-left corner. It returns null when no room is left. For
        /// example, a 1000x1400 page with offsets of 50 and offsetX 100 leaves 800x1300 at
        /// (150,50), so a 1600x600 article becomes 800x300 at (150,50).
        /// </summary>
        public Rect? GetFitRectVerHor(Size ArticleOrgSize, double offsetX, double offsetY, 
            double dLeft, double dTop, double dRight, double dBottom)
        {
            Rect rectPaper = new Rect(0, 0, (double)CurPage.nPageSizeWidth, (double)CurPage.nPageSizeHeight);
            double dWidth = rectPaper.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - dLeft - dRight - offsetX;
            double dHeight = rectPaper.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - dTop - dBottom - offsetY;

            // The null return covers offsets and margins that use up the whole page, before a Rect
            // with a negative size is built.
            if (dWidth <= 0 || dHeight <= 0)
                return null;

            Rect rectAble = new Rect(CurPage.OffsetLeftTop.Width + offsetX, CurPage.OffsetLeftTop.Height + offsetY, dWidth, dHeight);

            Rect rectOutArticle = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
            // 가로나 세로중 하나만 넘치면 가로나 세로중 모두 적용
            if (rectAble.Width < rectOutArticle.Width)
            {
                rectOutArticle.Height = rectOutArticle.Height * rectAble.Width / rectOutArticle.Width;
                rectOutArticle.Width = rectAble.Width;
            }
            if (rectAble.Height < rectOutArticle.Height)
            {
                rectOutArticle.Width = rectOutArticle.Width * rectAble.Height / rectOutArticle.Height;
                rectOutArticle.Height = rectAble.Height;
            }
            // 가로나 세로중 하나 다 넘치면 컷팅하지 않고 모두 이미지에 맞춰 적용
            if (rectOutArticle.Width > ArticleOrgSize.Width && rectOutArticle.Height > ArticleOrgSize.Height)
                rectOutArticle = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // No centring: the article takes the usable area's corner.
            rectOutArticle.X = rectAble.X;
            rectOutArticle.Y = rectAble.Y;

            return rectOutArticle;
        }

        #endregion


        /// <summary>
        /// Requests high-quality bitmap scaling for this visual before the base drawing, which
        /// matters because articles and backgrounds are shown scaled by ScrapEditViewRatio.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            this.VisualBitmapScalingMode = BitmapScalingMode.HighQuality;
            base.OnRender(dc);
        }



        #region Button & Click Event

        // #1 Hor Align
        public void SelectedFennevelArticles_HorAlignLeft()
        {
            // Puts the left edge of each selected article at the page's left offset. The other
            // align methods below place each article on its own, relative to the page and not to
            // the other selected articles.
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                Point pointOnPagePixel = selectedArticle.pointOnPagePixel;
                pointOnPagePixel.X = CurPage.OffsetLeftTop.Width;
                selectedArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }
        /// <summary>
        /// Centres each article's full extent, body plus left and right bands, between the left and
        /// right offsets. For example, page width 1000 with offsets 50 and 50 and an article extent
        /// of 300 gives (900 - 300) / 2 + 50 = 350.
        /// </summary>
        public void SelectedFennevelArticles_HorAlignCenter()
        {
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                double dPageWidth = (CurPage.nPageSizeWidth - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width);

                Point pointOnPagePixel = selectedArticle.pointOnPagePixel;
                pointOnPagePixel.X = (dPageWidth - selectedArticle.dLeftWidthPixel - selectedArticle.dRightWidthPixel - selectedArticle.ArticleWidthOnPage) / 2;
                pointOnPagePixel.X += CurPage.OffsetLeftTop.Width;
                selectedArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }
        /// <summary>
        /// Puts each article's right edge at the page width minus the right offset. For example,
        /// 1000 - 50 - 300 = 650.
        /// </summary>
        public void SelectedFennevelArticles_HorAlignRight()
        {
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                double dPageWidth = (CurPage.nPageSizeWidth - CurPage.OffsetRightBottom.Width);

                Point pointOnPagePixel = selectedArticle.pointOnPagePixel;
                pointOnPagePixel.X = dPageWidth - selectedArticle.dLeftWidthPixel - selectedArticle.dRightWidthPixel - selectedArticle.ArticleWidthOnPage;
                selectedArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        // #2 Ver Align
        public void SelectedFennevelArticles_VerAlignTop()
        {
            // Puts the top edge of each selected article at the page's top offset.
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                Point pointOnPagePixel = selectedArticle.pointOnPagePixel;
                pointOnPagePixel.Y = CurPage.OffsetLeftTop.Height;
                selectedArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }
        /// <summary>
        /// Centres each article's full height, body plus head and tail bands, between the top and
        /// bottom offsets, in the same way as the horizontal centre.
        /// </summary>
        public void SelectedFennevelArticles_VerAlignCenter()
        {
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                double dPageHeight = (CurPage.nPageSizeHeight - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height);

                Point pointOnPagePixel = selectedArticle.pointOnPagePixel;
                pointOnPagePixel.Y = (dPageHeight - selectedArticle.dHeadHeightPixel - selectedArticle.dTailHeightPixel - selectedArticle.ArticleHeightOnPage) / 2;
                pointOnPagePixel.Y += CurPage.OffsetLeftTop.Height;
                selectedArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }
        /// <summary>
        /// Puts each article's bottom edge at the page height minus the bottom offset.
        /// </summary>
        public void SelectedFennevelArticles_VerAlignBottom()
        {
            foreach (FennevelArticle selectedArticle in colSelectedFennevelArticles)
            {
                double dPageHeight = (CurPage.nPageSizeHeight - CurPage.OffsetRightBottom.Height);

                Point pointOnPagePixel = selectedArticle.pointOnPagePixel;
                pointOnPagePixel.Y = dPageHeight - selectedArticle.dHeadHeightPixel - selectedArticle.dTailHeightPixel - selectedArticle.ArticleHeightOnPage;
                selectedArticle.pointOnPagePixel = pointOnPagePixel;
            }
        }

        public void SaveNonScrapArticle(Article _aticle)
        {
        }
        #endregion


        #region Visual Brush Coversions .PNG
        // 현재 캔버스의 자식 element를 png파일로 변환 (캐시 및 dpi 선언)

        public RenderTargetBitmap ConverterBitmapImage(FrameworkElement element)
        {
            // Painting through a VisualBrush places the element's content at (0,0) of the bitmap
            // regardless of where the element sits in its parent.
            DrawingVisual drawingVisual = new DrawingVisual();

            DrawingContext drawingContext = drawingVisual.RenderOpen();
            drawingContext.DrawRectangle(new VisualBrush(element), null, new Rect(new Point(0, 0), new Point(element.ActualWidth, element.ActualHeight)));
            drawingContext.Close();


            // The bitmap size is the element's actual size truncated to whole pixels at 96 DPI, so
            // one pixel per device-independent unit.
            RenderTargetBitmap targetBitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            targetBitmap.Render(drawingVisual);

            return targetBitmap;
        }

        #endregion

        /// <summary>
        /// Zoom factor for the whole editor. The page grid size, the OffsetRect margin, the
        /// measured article extents, the rubber-band hit test and the drag ghost are all multiplied
        /// by it.
        /// </summary>
        private double _ScrapEditViewRatio = 1;
        public double ScrapEditViewRatio
        {
            get { return _ScrapEditViewRatio; }
            set
            {
                _ScrapEditViewRatio = value;
                // Keeps the display text in step with the ratio. For example, 0.7556 becomes
                // "75.6%", because F1 rounds to one decimal.
                strScrapEditViewRatio = ( _ScrapEditViewRatio*100).ToString("F1") + "%";
                OnPropertyChanged("ScrapEditViewRatio");
            }
        }
        public int ScrapPageEditViewMode = 2;
        // EditViewRatio 테스트
        private SortedDictionary<int, double> colDoubleScrapEditViewRatio = new SortedDictionary<int, double>();

        /// <summary>
        /// Percentage text for the zoom display. It is written by the ScrapEditViewRatio setter and
        /// raises its own change notice.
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

        public bool bKeyDownShift
        {
            get
            {
                return _bKeyDownShift;
            }
            set
            {
                // The change notice fires only when the value actually changes.
                if (_bKeyDownShift == value)
                    return;
                _bKeyDownShift = value;
                OnPropertyChanged("bKeyDownShift");
            }
        }
    }
}
