namespace TelriTix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// The single-page scrap editor: the scrap pages are the tabs of SingleEidtTap, and the open
    /// one is laid out by a FennevelCanvasGrid in single-editor mode inside a scroll viewer. Its
    /// toolbar zooms, moves the open page, undoes and redoes, cuts and pastes articles, sets the
    /// paper size and opens the page background panel; where the editor is too narrow, the edit
    /// buttons move into the overflow panel on the right (the buttons with a V suffix). The zoom
    /// steps it builds (window.colDoubleScrapEditViewRatio) also serve the multi-page editor.
    /// </summary>
    public partial class FennevelSingleEditor : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Width of the toolbar with every button in it; below it the edit buttons overflow.
        /// </summary>
        private const double ToolbarFullWidth = 431;

        private MainWindow window;
        /// <summary>
        /// Bindings and ItemsSource are wired once, on the first Loaded.
        /// </summary>
        private bool isInit = false;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised for IsNotFirst and IsNotLast, which the page move buttons bind to.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName));
            }
        }

        public FennevelSingleEditor()
        {
            this.InitializeComponent();
            foreach (Window child in Application.Current.Windows)
            {
                if (child is MainWindow)
                {
                    window = child as MainWindow;
                    break;
                }
            }
            string strButtonPath = window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar;
            ScrapEditExpendButton.SetImage(0, 0, 18, 12, strButtonPath + "btn_zoom_up.png");
            ScrapEditReduceButton.SetImage(0, 0, 18, 12, strButtonPath + "btn_zoom_down.png");
            ScrapEditPageForwardButton.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_forward.png");
            ScrapEditPageBackwardButton.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_backward.png");
            ScrapEditPageBackgroundButton.SetImage(0, 0, 145, 26, strButtonPath + "btn_pop_bg.png");
            ScrapEditWorkUndoButton.SetImage(0, 0, 26, 25, strButtonPath + "undo.png");
            ScrapEditWorkRedoButton.SetImage(0, 0, 26, 25, strButtonPath + "redo.png");
            ScrapEditArticleCutButton.SetImage(0, 0, 26, 25, strButtonPath + "cut.png");
            ScrapEditArticlePasteButton.SetImage(0, 0, 26, 25, strButtonPath + "paste.png");
            Show_A4_ScrapEditPageSizeButton.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_a4.png");
            Show_B4_ScrapEditPageSizeButton.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_b4.png");
            Show_A3_ScrapEditPageSizeButton.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_a3.png");
            ScrapEditPageSizeA4Button.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_a4.png");
            ScrapEditPageSizeB4Button.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_b4.png");
            ScrapEditPageSizeA3Button.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_a3.png");
            HideButtonExtentionBarShowButton.SetImage(0, 0, 20, 36, strButtonPath + "btn_extoolbar.png");
            //vertical
            ScrapEditWorkUndoButtonV.SetImage(0, 0, 26, 25, strButtonPath + "undo.png");
            ScrapEditWorkRedoButtonV.SetImage(0, 0, 26, 25, strButtonPath + "redo.png");
            ScrapEditArticleCutButtonV.SetImage(0, 0, 26, 25, strButtonPath + "cut.png");
            ScrapEditArticlePasteButtonV.SetImage(0, 0, 26, 25, strButtonPath + "paste.png");
            Show_A4_ScrapEditPageSizeButtonV.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_a4.png");
            Show_B4_ScrapEditPageSizeButtonV.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_b4.png");
            Show_A3_ScrapEditPageSizeButtonV.SetImage(0, 0, 26, 25, strButtonPath + "btn_paper_a3.png");
        }

        /// <summary>
        /// The scroll viewer of the open page (from the tab's content template); null before the
        /// tab has been laid out.
        /// </summary>
        private ScrollViewer ScrapScrollViewer
        {
            get { return MainWindow.FindVisualChildByNameT<ScrollViewer>(this.SingleEidtTap, "ScrapScrollViewer"); }
        }

        /// <summary>
        /// True when there is more than one page and the open one is not the first.
        /// </summary>
        public bool IsNotFirst
        {
            get { return window.scrapData.colScrapPage.Count > 1 && this.SingleEidtTap.SelectedIndex > 0; }
        }

        public bool IsNotLast
        {
            get { return window.scrapData.colScrapPage.Count > 1 && this.SingleEidtTap.SelectedIndex != -1 && this.SingleEidtTap.SelectedIndex < window.scrapData.colScrapPage.Count - 1; }
        }

        #region Event Method
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.isInit)
            {
                this.isInit = true;
                Binding binding = new Binding("strScrapEditViewRatio");
                binding.Source = this.window;
                binding.Mode = BindingMode.OneWay;
                this.ScrapEditViewRatioText.SetBinding(TextBox.TextProperty, binding);
                this.SingleEidtTap.ItemsSource = this.window.scrapData.colScrapPage;
                this.ScrapEditPageForwardButton.DataContext = this;
                this.ScrapEditPageBackwardButton.DataContext = this;
            }
            SetState_PageSizeButton(this.CurrentSize_A4, this.CurrentSize_B4, this.CurrentSize_A3, this.CurrentSize_A4V, this.CurrentSize_B4V, this.CurrentSize_A3V);
            SetScrapEditViewRatio();
        }

        /// <summary>
        /// Moves the edit buttons between the toolbar and the overflow panel, and fits the zoom to
        /// the new size in the fit modes.
        /// </summary>
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            bool bOverflow = this.ActualWidth < ToolbarFullWidth;
            Visibility visibilityV = bOverflow ? Visibility.Visible : Visibility.Collapsed;
            if (bOverflow && this.EditButtonPanel.Visibility == Visibility.Visible)
            {
                // The overflow buttons take over the enabled state the toolbar ones have now.
                this.ScrapEditWorkUndoButtonV.IsEnabled = this.ScrapEditWorkUndoButton.IsEnabled;
                this.ScrapEditWorkRedoButtonV.IsEnabled = this.ScrapEditWorkRedoButton.IsEnabled;
                this.ScrapEditArticlePasteButtonV.IsEnabled = this.ScrapEditArticlePasteButton.IsEnabled;
            }
            this.EditButtonPanel.Visibility = bOverflow ? Visibility.Collapsed : Visibility.Visible;
            this.HideButtonExtentionBarShowButton.Visibility = visibilityV;
            this.ScrapEditWorkUndoButtonV.Visibility = visibilityV;
            this.ScrapEditWorkRedoButtonV.Visibility = visibilityV;
            this.ScrapEditArticleCutButtonV.Visibility = visibilityV;
            this.ScrapEditArticlePasteButtonV.Visibility = visibilityV;
            this.ScrapEditPageSizeGrid_CurrentStateV.Visibility = visibilityV;
            if (!bOverflow)
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
            }

            SetScrapEditViewRatio();
        }

        /// <summary>
        /// Only the tab control's own selection counts; selectors inside a page raise the same
        /// event through it.
        /// </summary>
        private void SingleEidtTap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != this.SingleEidtTap)
                return;
            this.OnPropertyChanged("IsNotFirst");
            this.OnPropertyChanged("IsNotLast");
            // A page of another size or turn gets its own fit ratio.
            SetScrapEditViewRatio();
        }

        /// <summary>
        /// Ctrl+wheel zooms by one step instead of scrolling.
        /// </summary>
        private void SingleEidtTap_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (e.Delta < 0)
                {
                    ZoomOut_ScrapEditPage();
                }
                else
                {
                    ZoomIn_ScrapEditPage();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// A scroll bar that comes or goes changes the viewport, which the canvas follows.
        /// </summary>
        private void ScrapScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.ViewportWidthChange != 0 || e.ViewportHeightChange != 0)
            {
                SizeChange_ScrapCanvas_ScrapEditPage();
            }
        }

        private void ScrapEditExpendButton_Click(object sender, RoutedEventArgs e)
        {
            ZoomIn_ScrapEditPage();
        }

        private void ScrapEditReduceButton_Click(object sender, RoutedEventArgs e)
        {
            ZoomOut_ScrapEditPage();
        }

        private void ScrapEditPageForwardButton_Click(object sender, RoutedEventArgs e)
        {
            MoveOpenPage(true);
        }

        private void ScrapEditPageBackwardButton_Click(object sender, RoutedEventArgs e)
        {
            MoveOpenPage(false);
        }

        /// <summary>
        /// The panel edits the background of the open page; its own OK button hides it again.
        /// </summary>
        private void ScrapEditPageBackgroundButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.scrapPageBackgroundGrid.Visibility == Visibility.Visible)
            {
                this.scrapPageBackgroundGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.scrapPageBackgroundGrid.Visibility = Visibility.Visible;
            }
        }

        private void ScrapEditWorkUndoButton_Click(object sender, RoutedEventArgs e)
        {
            ScrapWorkUtil.Undo_CurScrapPageWork();
        }

        private void ScrapEditWorkRedoButton_Click(object sender, RoutedEventArgs e)
        {
            ScrapWorkUtil.Redo_CurScrapPageWork();
        }

        private void ScrapEditArticleCutButton_Click(object sender, RoutedEventArgs e)
        {
            window.CropSelectedFennevelArticle();
        }

        private void ScrapEditArticlePasteButton_Click(object sender, RoutedEventArgs e)
        {
            window.PasteSelectedFennevelArticle();
        }

        /// <summary>
        /// The paper size indicator opens the size choice under it.
        /// </summary>
        private void ScrapEditPageSizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.ScrapEditPageSizePopup.PlacementTarget = sender as UIElement;
            this.ScrapEditPageSizePopup.IsOpen = true;
        }

        private void ScrapEditPageSizeA4Button_Click(object sender, RoutedEventArgs e)
        {
            ChangePaperSize(793, 1122);
        }

        private void ScrapEditPageSizeB4Button_Click(object sender, RoutedEventArgs e)
        {
            ChangePaperSize(971, 1375);
        }

        private void ScrapEditPageSizeA3Button_Click(object sender, RoutedEventArgs e)
        {
            ChangePaperSize(1122, 1587);
        }

        private void HideButtonExtentionBarShowButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.HideButtonExtentionPanel.Visibility == Visibility.Visible)
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The overflow panel closes when the mouse leaves it, but stays while the size choice
        /// opened from it is open.
        /// </summary>
        private void HideButtonExtentionPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.ScrapEditPageSizePopup.IsOpen)
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Page
        /// <summary>
        /// Opens the page after the open one; bScrollToTop shows the new page from its top-left.
        /// </summary>
        public void LoadNextPage(bool bScrollToTop)
        {
            LoadPage(this.SingleEidtTap.SelectedIndex + 1, bScrollToTop);
        }

        public void LoadPrevPage(bool bScrollToTop)
        {
            LoadPage(this.SingleEidtTap.SelectedIndex - 1, bScrollToTop);
        }

        /// <summary>
        /// Nothing happens past the first or last page.
        /// </summary>
        private void LoadPage(int nIndex, bool bScrollToTop)
        {
            if (this.SingleEidtTap.SelectedIndex == -1 || nIndex < 0 || nIndex >= this.SingleEidtTap.Items.Count)
                return;

            ScrapPageUtil.CurrentEditPage = (ScrapPage)this.SingleEidtTap.Items[nIndex];
            ScrollViewer sv = this.ScrapScrollViewer;
            if (bScrollToTop && sv != null)
            {
                sv.ScrollToHome();
            }
        }

        /// <summary>
        /// Deletes the open page, or the pages selected for the single editor, once the user
        /// agrees ("delete the selected paper?").
        /// </summary>
        public void ScrapEditPageDelete()
        {
            if (ScrapPageUtil.CurrentEditPage_SelectedPages.Count > 0)
            {
                if (CustomMessageBox.Show("선택된 용지를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                {
                    ScrapPageUtil.RemoveScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
                }
            }
        }

        /// <summary>
        /// Swaps the open page with the one before (bToFront) or after it and keeps it open.
        /// </summary>
        private void MoveOpenPage(bool bToFront)
        {
            try
            {
                ScrapPage selected = this.SingleEidtTap.SelectedItem as ScrapPage;
                ScrapPageUtil.MoveScrapShift(this.SingleEidtTap.SelectedIndex, bToFront);
                this.SingleEidtTap.SelectedItem = selected;
                this.OnPropertyChanged("IsNotFirst");
                this.OnPropertyChanged("IsNotLast");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Lays the open page out again after its articles changed from outside (an article moved
        /// to it from another page), so the viewer's extent follows the canvas.
        /// </summary>
        public void ScrapScrollViewerReDraw()
        {
            ScrollViewer sv = this.ScrapScrollViewer;
            if (sv == null)
                return;
            UIElement canvas = sv.Content as UIElement;
            if (canvas != null)
            {
                canvas.InvalidateMeasure();
            }
            sv.InvalidateMeasure();
            sv.UpdateLayout();
        }

        /// <summary>
        /// Keeps the page canvas at least as large as the viewer, so articles can be placed and
        /// dragged anywhere in view, beside the page as well; a page larger than the viewer at the
        /// current zoom makes the canvas larger and the viewer scroll.
        /// </summary>
        public void SizeChange_ScrapCanvas_ScrapEditPage()
        {
            ScrollViewer sv = this.ScrapScrollViewer;
            if (sv == null)
                return;
            FennevelCanvasGrid canvas = sv.Content as FennevelCanvasGrid;
            if (canvas == null)
                return;
            canvas.MinWidth = sv.ViewportWidth;
            canvas.MinHeight = sv.ViewportHeight;
        }
        #endregion

        #region Paper size
        /// <summary>
        /// Shows exactly one of the three indicators in the toolbar and in the overflow panel, as
        /// the multi-page editor does for its own (B4 for a default page width of 971, A3 for 1122
        /// and A4 for any other width).
        /// </summary>
        public static void SetState_PageSizeButton(Grid A4_State, Grid B4_State, Grid A3_State, Grid A4_StateV, Grid B4_StateV, Grid A3_StateV)
        {
            ScrapPageUtil.window.FennevelMultiEditor.SetState_PageSizeButton(A4_State, B4_State, A3_State, A4_StateV, B4_StateV, A3_StateV);
        }

        /// <summary>
        /// After a paper size change, the multi-page editor's apply sequence (this editor's zoom
        /// and canvas, then its tiles).
        /// </summary>
        public void SetPaperSizeChangeApply()
        {
            window.FennevelMultiEditor.SetPaperSizeChangeApply();
        }

        /// <summary>
        /// The size is applied only when SetPageSize reports a change; the choice closes either
        /// way.
        /// </summary>
        private void ChangePaperSize(int nWidth, int nHeight)
        {
            if (window.scrapData.SetPageSize(nWidth, nHeight))
            {
                SetPaperSizeChangeApply();
            }
            this.ScrapEditPageSizePopup.IsOpen = false;
        }
        #endregion

        #region Zoom
        /// <summary>
        /// Rebuilds the zoom steps for the open page and applies the ratio of the current mode
        /// (window.ScrapPageEditViewMode: 1 fits the width, 2 the height, 0 keeps the chosen
        /// step).
        /// </summary>
        public void SetScrapEditViewRatio()
        {
            SetcolDoubleScrapEditViewRatio();
            CalcScrapEditViewRatio(window.ScrapEditViewRatio);
        }

        /// <summary>
        /// Steps from 15 % to 100 %, keyed by percent, plus the ratios that fit the open page to
        /// the viewer's width and height, keyed by their truncated percent (a fit key that meets
        /// a fixed step takes its place). If the page fitted to the width would still need a
        /// vertical scroll bar, 18 px are left for it. Without a laid-out viewer the steps of last
        /// time stay; the very first steps then have the window's preset fit keys (40 and 60).
        /// </summary>
        private void SetcolDoubleScrapEditViewRatio()
        {
            ScrollViewer sv = this.ScrapScrollViewer;
            bool bMeasured = sv != null && sv.ActualWidth > 0 && sv.ActualHeight > 0;
            if (!bMeasured && window.colDoubleScrapEditViewRatio != null)
                return;

            window.colDoubleScrapEditViewRatio = new SortedDictionary<int, double>();
            window.colDoubleScrapEditViewRatio.Add(15, 0.15);
            window.colDoubleScrapEditViewRatio.Add(20, 0.2);
            window.colDoubleScrapEditViewRatio.Add(30, 0.3);
            window.colDoubleScrapEditViewRatio.Add(40, 0.4);
            window.colDoubleScrapEditViewRatio.Add(50, 0.5);
            window.colDoubleScrapEditViewRatio.Add(60, 0.6);
            window.colDoubleScrapEditViewRatio.Add(80, 0.8);
            window.colDoubleScrapEditViewRatio.Add(100, 1.0);
            if (!bMeasured)
                return;

            ScrapPage page = this.SingleEidtTap.SelectedItem as ScrapPage;
            double dPageWidth = (page != null) ? page.nPageSizeWidth : window.scrapData.nDefaultPageSizeWidth;
            double dPageHeight = (page != null) ? page.nPageSizeHeight : window.scrapData.nDefaultPageSizeHeight;

            double dWidthAdjustRatio = sv.ActualWidth / dPageWidth;
            double dHeightAdjustRatio = sv.ActualHeight / dPageHeight;
            if ((dWidthAdjustRatio * dPageHeight) > sv.ActualHeight)
            {
                dWidthAdjustRatio = (sv.ActualWidth - 18) / dPageWidth;
            }

            window.nWidthAdjust_colDoubleScrapEditViewRatioKey = (int)(dWidthAdjustRatio * 100.0);
            window.nHeightAdjust_colDoubleScrapEditViewRatioKey = (int)(dHeightAdjustRatio * 100.0);
            window.colDoubleScrapEditViewRatio[window.nWidthAdjust_colDoubleScrapEditViewRatioKey] = dWidthAdjustRatio;
            window.colDoubleScrapEditViewRatio[window.nHeightAdjust_colDoubleScrapEditViewRatioKey] = dHeightAdjustRatio;
        }

        /// <summary>
        /// Mode 1 takes the fit-to-width step and mode 2 the fit-to-height step, whatever dRate
        /// is; mode 0 takes dRate. A ratio never set yet (0) fits the height, so the editor opens
        /// with the whole page in view.
        /// </summary>
        private void CalcScrapEditViewRatio(double dRate)
        {
            if (dRate == 0)
            {
                window.ScrapPageEditViewMode = 2;
            }
            if (window.ScrapPageEditViewMode == 1)
            {
                dRate = window.colDoubleScrapEditViewRatio[window.nWidthAdjust_colDoubleScrapEditViewRatioKey];
            }
            else if (window.ScrapPageEditViewMode == 2)
            {
                dRate = window.colDoubleScrapEditViewRatio[window.nHeightAdjust_colDoubleScrapEditViewRatioKey];
            }
            if (dRate == 0 || dRate.Equals(window.ScrapEditViewRatio))
                return;

            window.ScrapEditViewRatio = dRate;
        }

        /// <summary>
        /// Moves to the first step above the current ratio; a fit step selects its fit mode. At
        /// the top step nothing happens.
        /// </summary>
        public void ZoomIn_ScrapEditPage()
        {
            SetcolDoubleScrapEditViewRatio();
            foreach (int key in window.colDoubleScrapEditViewRatio.Keys)
            {
                if (window.colDoubleScrapEditViewRatio[key] > window.ScrapEditViewRatio)
                {
                    ZoomToStep(key);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves to the step just below the current ratio. At the lowest step nothing happens.
        /// </summary>
        public void ZoomOut_ScrapEditPage()
        {
            SetcolDoubleScrapEditViewRatio();
            int nOldKey = -1;
            foreach (int key in window.colDoubleScrapEditViewRatio.Keys)
            {
                if (window.colDoubleScrapEditViewRatio[key] >= window.ScrapEditViewRatio)
                    break;
                nOldKey = key;
            }
            if (nOldKey != -1)
            {
                ZoomToStep(nOldKey);
            }
        }

        private void ZoomToStep(int key)
        {
            if (key == window.nHeightAdjust_colDoubleScrapEditViewRatioKey)
            {
                window.ScrapPageEditViewMode = 2;
            }
            else if (key == window.nWidthAdjust_colDoubleScrapEditViewRatioKey)
            {
                window.ScrapPageEditViewMode = 1;
            }
            else
            {
                window.ScrapPageEditViewMode = 0;
            }
            CalcScrapEditViewRatio(window.colDoubleScrapEditViewRatio[key]);
        }
        #endregion
    }
}
