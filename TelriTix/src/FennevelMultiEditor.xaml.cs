/*
 * Shows every page of the shared scrap document in a virtualized ListView, either as a full
 * multi-page editor or, when IsThumbnailMode is set, as a thumbnail view without the editing
 * toolbar. The constructor finds the running MainWindow, and from then on the handlers read and
 * write that window's scrapData, its zoom ratios and its single-page editor, while ScrapPageUtil
 * and ScrapWorkUtil carry out the page and article operations. Grid_Loaded wires the list and the
 * page combo box to the same page collection once, and Grid_Unloaded detaches every article
 * control and stores the zoom ratio in the settings. Drag handlers on the list's items panel draw
 * an adorner, either a frame around the page under the pointer or an insertion bar between pages,
 * and the drop handler then moves the articles onto that page or into a newly inserted page.
 * Grid_SizeChanged hides top-bar buttons as the bar narrows, and each button's IsVisibleChanged
 * handler shows its V-suffixed copy in the overflow panel instead.
 */
namespace TelriTix
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class FennevelMultiEditor : Grid, INotifyPropertyChanged
    {
        private DragDropAndDragSelectionManager<ScrapPage> dragMgr_pagelistListView;
        /// <summary>
        /// Resolved once in the constructor and dereferenced by most handlers without a null check,
        /// so a MainWindow must already be open when this control is created.
        /// </summary>
        private MainWindow window;
        /// <summary>
        /// Guards the one-time binding setup in Grid_Loaded; WPF raises Loaded again each time the
        /// control re-enters the visual tree, and the flag is never reset.
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// Padding added on each side of the frame that DrawRectPoint draws around a page: the
        /// frame is the page size plus 2 * RectW and is placed RectW up and left, so a 200x280 page
        /// gets a 210x290 frame starting 5 units above and to the left of it.
        /// </summary>
        private static int RectW = 5;
        /// <summary>
        /// Width of the insertion bar drawn between pages when the pointer is over no page layout;
        /// DrawRectPoint also uses it to shift the bar left from the insert point.
        /// </summary>
        private static int LineW = 7;
        /// <summary>
        /// Set by VirtualizingTilePanel_Loaded to the items panel actually in use and stays null
        /// until that panel has loaded; tile sizing tests its type, while the drag and page-size
        /// code casts it straight to VirtualizingHorWrapPanel.
        /// </summary>
        public object MultiPageEditList_VirtualizingTilePanel;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by hand for IsNotFirst and IsNotLast, which are plain computed properties, so
        /// anything bound to them re-reads them only when these notifications fire.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName));
            }
        }
        //AddPage인디케이터를 보여주기위해 생성된 어드너
        public DragAdorner dragAdorner { get; private set; }
        /// <summary>
        /// Reads and writes the application setting directly with no Save call here; Grid_Unloaded
        /// stores the window's edit zoom in it and Grid_Loaded copies it back to the window when it
        /// is non-zero.
        /// </summary>
        public double MultiScrapEditViewRatio
        {
            get { return Properties.Settings.Default.MultiScrapEditViewRatio; }
            set { Properties.Settings.Default.MultiScrapEditViewRatio = value; }
        }
        /// <summary>
        /// Same pattern as MultiScrapEditViewRatio but for the thumbnail zoom, used only when
        /// IsThumbnailMode is true.
        /// </summary>
        public double ThumbnailViewRatio
        {
            get { return Properties.Settings.Default.ThumbnailViewRatio; }
            set { Properties.Settings.Default.ThumbnailViewRatio = value; }
        }
        /// <summary>
        /// InitializeComponent has to run first because every named button used below is created by
        /// it.
        /// </summary>
        public FennevelMultiEditor()
        {
            this.InitializeComponent();
            // Takes the first MainWindow among the open windows; if none is open, window stays
            // null and the first SetImage call below throws.
            foreach (Window child in Application.Current.Windows)
            {
                if (child is MainWindow)
                {
                    window = child as MainWindow;
                    break;
                }
            }
            // Each button gets an icon file from the button subfolder of the skin path, joined
            // with Path.DirectorySeparatorChar; the two zoom buttons pass 0, 0, 18, 12 to SetImage
            // and most other buttons pass 0, 0, 26, 25.
            ScrapEditExpendButton.SetImage(0, 0, 18, 12, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_zoom_up.png"); ScrapEditReduceButton.SetImage(0, 0, 18, 12, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_zoom_down.png");
            ScrapEditPageRotateButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_rotate.png");
            ScrapEditPageAddButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_add.png");
            ScrapEditPageDeleteButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_del.png");
            ScrapEditPageForwardButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_forward.png"); 
            ScrapEditPageBackwardButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_backward.png");
            ScrapEditArticleHorAlignLeftButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_left.png"); ScrapEditArticleHorAlignCenterButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_center.png"); ScrapEditArticleHorAlignRightButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_right.png");
            ScrapEditArticleVerAlignTopButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_top.png"); ScrapEditArticleVerAlignCenterButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_middle.png"); ScrapEditArticleVerAlignBottomButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_bottom.png");
            ScrapEditWorkUndoButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "undo.png");
            ScrapEditWorkRedoButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "redo.png");
            ScrapEditArticleCutButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "cut.png");
            ScrapEditArticlePasteButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "paste.png"); ScrapEditAddTextBoxButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_write.png"); ScrapEditAddImageArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_picture.png"); ScrapEditAddExtenedArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_explorer.png"); Show_A4_ScrapEditPageSizeButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a4.png"); Show_B4_ScrapEditPageSizeButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_b4.png"); Show_A3_ScrapEditPageSizeButton.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a3.png");
            ScrapEditPageSizeA4Button.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a4.png");
            ScrapEditPageSizeB4Button.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_b4.png");
            ScrapEditPageSizeA3Button.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a3.png");
            // The highlight keyword button is the one top-bar button given 31 instead of 26 as its
            // third SetImage argument.
            ScrapEditHighlightKeywordConfig.SetImage(0, 0, 31, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_highlight1.png");
            //vertical
            ScrapEditArticleVerAlignTopButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_top.png"); ScrapEditArticleVerAlignCenterButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_middle.png"); ScrapEditArticleVerAlignBottomButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_bottom.png");
            // The V-suffixed buttons are the copies shown in the overflow panel when
            // Grid_SizeChanged collapses their top-bar counterparts; they load the same icon files
            // so both copies look alike.
            ScrapEditPageAddButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_add.png");
            ScrapEditPageDeleteButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_del.png");
            ScrapEditPageForwardButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_forward.png");
            ScrapEditPageBackwardButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_backward.png");
            ScrapEditArticleHorAlignLeftButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_left.png"); ScrapEditArticleHorAlignCenterButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_center.png"); ScrapEditArticleHorAlignRightButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_align_right.png");
            ScrapEditWorkUndoButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "undo.png");
            ScrapEditWorkRedoButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "redo.png");
            ScrapEditArticleCutButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "cut.png");
            ScrapEditArticlePasteButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "paste.png"); ScrapEditAddTextBoxButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_write.png"); ScrapEditAddImageArticleV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_picture.png"); ScrapEditAddExtenedArticleV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_explorer.png"); Show_A4_ScrapEditPageSizeButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a4.png"); Show_B4_ScrapEditPageSizeButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_b4.png"); Show_A3_ScrapEditPageSizeButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a3.png");
            ScrapEditPageSizeA4ButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a4.png");
            ScrapEditPageSizeB4ButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_b4.png");
            ScrapEditPageSizeA3ButtonV.SetImage(0, 0, 26, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_paper_a3.png");
            ScrapEditHighlightKeywordConfigV.SetImage(0, 0, 31, 25, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_highlight1.png");
            // Icon for the button whose click handler opens and closes HideButtonExtentionPanel;
            // it is the only one given 20 by 36.
            HideButtonExtentionBarShowButton.SetImage(0, 0, 20, 36, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_extoolbar.png");
            //editList (ListView 멀티선택)에 대한 드래그드랍, 드래그셀렉트 등 드래그 속성 매니저클래스. this 자신을 담아서 생성.
            this.dragMgr_pagelistListView = new DragDropAndDragSelectionManager<ScrapPage>(this.MultiPageEditList, this.window,true,true);
        }
        /// <summary>
        /// 썸네일에서 확인
        /// </summary>
        public bool IsThumbnailMode
        {
            get { return (bool)GetValue(IsThumbnailModeProperty); }
            set { SetValue(IsThumbnailModeProperty, value); }
        }
        /// <summary>
        /// Registered with default false, so an instance that does not set it runs as the full
        /// multi-page editor; it has to be set before the first Loaded, because Grid_Loaded chooses
        /// its one-time bindings from it and Grid_Unloaded chooses which article collection to
        /// detach.
        /// </summary>
        public static readonly DependencyProperty IsThumbnailModeProperty =
            DependencyProperty.Register("IsThumbnailMode", typeof(bool), typeof(FennevelMultiEditor), new PropertyMetadata(false));
        #region Event Method
        /// <summary>
        /// Runs on every Loaded event. The bindings inside the isInit block are made only once,
        /// while the zoom restore, button enabling and page-size indicator below run on each load,
        /// because the selection and settings may have changed while the control was out of the
        /// tree.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.isInit)
            {
                this.isInit = true;
                if (IsThumbnailMode)//썸네일모드 요기!
                {
                    // Thumbnail mode shows a fixed 20% label instead of binding to the window's
                    // ratio text, and collapses TopGrid so no editing toolbar appears.
                    ScrapEditViewRatioText.Text = "20%";
                    // Both modes use the same window.scrapData.colScrapPage for the list and the
                    // combo box, so list indexes and collection indexes match, which the drop
                    // handler relies on when it indexes colScrapPage.
                    this.MultiPageEditList.ItemsSource = this.window.scrapData.colScrapPage;
                    this.ScrapEditCurPageComboBox.ItemsSource = this.window.scrapData.colScrapPage;
                    this.ScrapEditCurPageComboBox.DisplayMemberPath = "index";
                    // Two-way binding of the combo's SelectedItem to the list's SelectedItem:
                    // choosing a page in either control selects it in the other, and list clicks
                    // also raise the combo's SelectionChanged handler.
                    Binding binding = new Binding("SelectedItem");
                    binding.Source = this.MultiPageEditList;
                    binding.Mode = BindingMode.TwoWay;
                    this.ScrapEditCurPageComboBox.SetBinding(ComboBox.SelectedItemProperty, binding);
                    this.TopGrid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // OneWay binding to the window's strScrapEditViewRatio, so the text box
                    // follows zoom changes without writing typed text back to the window.
                    Binding binding = new Binding("strScrapEditViewRatio");
                    binding.Source = this.window;
                    binding.Mode = BindingMode.OneWay;
                    this.ScrapEditViewRatioText.SetBinding(TextBox.TextProperty, binding);
                    this.MultiPageEditList.ItemsSource = this.window.scrapData.colScrapPage;
                    this.ScrapEditCurPageComboBox.ItemsSource = this.window.scrapData.colScrapPage;
                    this.ScrapEditCurPageComboBox.DisplayMemberPath = "index";
                    binding = new Binding("SelectedItem");
                    binding.Source = this.MultiPageEditList;
                    binding.Mode = BindingMode.TwoWay;
                    this.ScrapEditCurPageComboBox.SetBinding(ComboBox.SelectedItemProperty, binding);
                    // Gives the four forward and backward buttons this control as DataContext, the
                    // object that raises PropertyChanged for IsNotFirst and IsNotLast.
                    this.ScrapEditPageForwardButton.DataContext = this;
                    this.ScrapEditPageBackwardButton.DataContext = this;
                    this.ScrapEditPageForwardButtonV.DataContext = this;
                    this.ScrapEditPageBackwardButtonV.DataContext = this;
                }
            }
            if (!IsThumbnailMode)
            {
                // A stored ratio of 0 is skipped and leaves the window's ratio unchanged;
                // IsVisible is also required, so an instance that loads while hidden does not
                // overwrite the shared zoom.
                if (this.MultiScrapEditViewRatio != 0 && IsVisible)
                {
                    window.ScrapEditViewRatio = this.MultiScrapEditViewRatio;
                }
                SetButtonIsEnabled();
                // Refreshes which paper-size indicator grids are shown, from the document's
                // current page width, each time the editor loads.
                SetState_PageSizeButton(this.CurrentSize_A4, this.CurrentSize_B4, this.CurrentSize_A3, this.CurrentSize_A4V, this.CurrentSize_B4V, this.CurrentSize_A3V);
            }
            else
            {
                // The thumbnail branch restores only the thumbnail ratio and leaves button
                // enabling and the size indicator alone, since its toolbar is collapsed.
                if (this.ThumbnailViewRatio != 0 && IsVisible)
                {
                    window.ThumbnailViewRatio = this.ThumbnailViewRatio;
                }
            }
            // Passes the mode on to contextmenuCanvas on every load so the context menu matches
            // this instance.
            this.contextmenuCanvas.IsThumbnailMode = this.IsThumbnailMode;
        }
      
        /// <summary>
        /// Detaches every article control of every page from its Canvas and calls
        /// UnInitFennevelArticle, so the same article objects can be placed in another view; a WPF
        /// element can have only one visual parent. It then clears the article selection and stores
        /// the window's current zoom in the setting for this mode.
        /// </summary>
        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            foreach (ScrapPage page in window.scrapData.colScrapPage)
            {
                if (!IsThumbnailMode)
                {
                    // Edit mode owns the controls in colScrapArticle and thumbnail mode those in
                    // colScrapArticleThumb, so each instance detaches only its own set.
                    foreach (FennevelArticle child in page.colScrapArticle)
                    {
                        // The parent is cast to Canvas without a check; any other kind of parent
                        // would make the cast throw.
                        if (child.Parent != null)
                        {
                            ((Canvas)child.Parent).Children.Remove(child);
                        }
                        child.UnInitFennevelArticle();
                    }
                }
                else
                {
                    foreach (FennevelArticle child in page.colScrapArticleThumb)
                    {
                        if (child.Parent != null)
                        {
                            ((Canvas)child.Parent).Children.Remove(child);
                        }
                        child.UnInitFennevelArticle();
                    }
                }
            }
            // Clears the article selection once all pages are detached, so no selected article
            // stays tied to a view that is gone.
            ScrapPageUtil.ClearSelectedFennevelArticle();
            if (!IsThumbnailMode)
            {
                MultiScrapEditViewRatio = window.ScrapEditViewRatio;
            }
            else
            {
                ThumbnailViewRatio = window.ThumbnailViewRatio;
            }
        }
        /// <summary>
        /// Loaded handler of the items panel: keeps the panel instance so later code can size its
        /// tiles and reach its adorner layer, then sizes the tiles at once.
        /// </summary>
        private void VirtualizingTilePanel_Loaded(object sender, RoutedEventArgs e)
        {
            MultiPageEditList_VirtualizingTilePanel = sender;
            this.SetVirtualizingTilePanelItemWidth();
        }
        /// <summary>
        /// Sets each tile to ratio * nDefaultPageSizeHeight + 10 in both width and height, so every
        /// tile is a square based on the page height. Example: ratio 0.2 and page height 1122 give
        /// 0.2 * 1122 + 10 = 234.4. Does nothing before the panel has loaded, sets only ItemWidth
        /// on a VirtualizingTilePanel, and leaves any other panel type untouched.
        /// </summary>
        public void SetVirtualizingTilePanelItemWidth()
        {
            if (MultiPageEditList_VirtualizingTilePanel != null)
            {
                // Edit mode sizes tiles with window.ScrapEditViewRatio; the else branch uses
                // window.ThumbnailViewRatio with the same formula.
                if (!IsThumbnailMode)
                {
                    if (MultiPageEditList_VirtualizingTilePanel is VirtualizingHorWrapPanel)
                    {
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).ItemWidth = window.ScrapEditViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).ItemHeight = window.ScrapEditViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                    }
                    else if (MultiPageEditList_VirtualizingTilePanel is VirtualizingTilePanel)
                    {
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingTilePanel).ItemWidth = window.ScrapEditViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                    }
                    else if (MultiPageEditList_VirtualizingTilePanel is VirtualizingWrapPanel)
                    {
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingWrapPanel).ItemWidth = window.ScrapEditViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingWrapPanel).ItemHeight = window.ScrapEditViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                    }
                }
                else
                {
                    if (MultiPageEditList_VirtualizingTilePanel is VirtualizingHorWrapPanel)
                    {
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).ItemWidth = window.ThumbnailViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).ItemHeight = window.ThumbnailViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                    }
                    else if (MultiPageEditList_VirtualizingTilePanel is VirtualizingTilePanel)
                    {
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingTilePanel).ItemWidth = window.ThumbnailViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                    }
                    else if (MultiPageEditList_VirtualizingTilePanel is VirtualizingWrapPanel)
                    {
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingWrapPanel).ItemWidth = window.ThumbnailViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                        (MultiPageEditList_VirtualizingTilePanel as VirtualizingWrapPanel).ItemHeight = window.ThumbnailViewRatio * window.scrapData.nDefaultPageSizeHeight + 10;
                    }
                }
            }
        }
        /// <summary>
        /// Neither zoom button holds zoom logic of its own; both call the window's
        /// FennevelSingleEditor, as the Ctrl+wheel handler further down does.
        /// </summary>
        private void ScrapEditExpendButton_Click(object sender, RoutedEventArgs e)
        {
            window.FennevelSingleEditor.ZoomIn_ScrapEditPage();
        }
        private void ScrapEditReduceButton_Click(object sender, RoutedEventArgs e)
        {
            window.FennevelSingleEditor.ZoomOut_ScrapEditPage();
        }
        /// <summary>
        /// Rotation works on ScrapPageUtil.CurrentEditPage_SelectedPages rather than on this list's
        /// SelectedItems directly.
        /// </summary>
        private void ScrapEditPageRotateButton_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.RotateScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
        }
        /// <summary>
        /// With nothing selected a page is added through AddScrapPage; otherwise InsertScrapPage
        /// gets the selected page, which in a multi-selection is the first one selected.
        /// </summary>
        private void ScrapEditPageAddButton_Click(object sender, RoutedEventArgs e)
        {
            if (MultiPageEditList.SelectedItem == null)
            {
                ScrapPageUtil.AddScrapPage();
            }
            else
            {
                ScrapPageUtil.InsertScrapPage((ScrapPage)MultiPageEditList.SelectedItem);
            }
        }
        /// <summary>
        /// Removes the selected pages at once, with no confirmation; the Delete and Ctrl+D keys in
        /// MultiPageEditList_KeyDown ask first.
        /// </summary>
        private void ScrapEditPageDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.RemoveScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
        }
        /// <summary>
        /// True only when the document has more than one page, exactly one page is selected and it
        /// is not at index 0. Example: with 3 pages, index 1 selected gives true, while index 0 or
        /// two selected pages give false.
        /// </summary>
        public bool IsNotFirst
        {
            get
            {
                bool ret = false;
                if (window.scrapData.colScrapPage.Count > 1 && MultiPageEditList.SelectedIndex != 0 && MultiPageEditList.SelectedItems.Count == 1)
                {
                    ret = true;
                }
                return ret;
            }
        }
        /// <summary>
        /// Same rule at the other end: true only for a single selected page that is not the last.
        /// Example: with 3 pages, index 2 gives false and index 1 gives true.
        /// </summary>
        public bool IsNotLast
        {
            get
            {
                bool ret = false;
                if (window.scrapData.colScrapPage.Count > 1 && MultiPageEditList.SelectedIndex != window.scrapData.colScrapPage.Count - 1 && MultiPageEditList.SelectedItems.Count == 1)
                {
                    ret = true;
                }
                return ret;
            }
        }
        /// <summary>
        /// Moves the selected page with MoveScrapShift(index, true); the page object is saved first
        /// so it can be selected again after the move, and exceptions are only written to Trace.
        /// </summary>
        private void ScrapEditPageForwardButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = MultiPageEditList.SelectedIndex;
                ScrapPage selected = MultiPageEditList.SelectedItem as ScrapPage;
                // After this call the collection order has changed, so SelectedIndex no longer has
                // to point at the moved page.
                ScrapPageUtil.MoveScrapShift(index, true);
                // Refreshes the list so its containers follow the new order before the selection
                // is set again.
                MultiPageEditList.Items.Refresh();
                // Selecting the saved page object, not the old index, makes the selection follow
                // the moved page.
                MultiPageEditList.SelectedItem = selected;
                // Notifies IsNotFirst so the forward buttons re-read whether the page can move
                // further.
                OnPropertyChanged("IsNotFirst");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Mirror of the forward handler: MoveScrapShift is called with false, the saved page is
        /// selected again and IsNotLast is notified.
        /// </summary>
        private void ScrapEditPageBackwardButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = MultiPageEditList.SelectedIndex;
                ScrapPage selected = MultiPageEditList.SelectedItem as ScrapPage;
                ScrapPageUtil.MoveScrapShift(index, false);
                MultiPageEditList.Items.Refresh();
                MultiPageEditList.SelectedItem = selected;
                OnPropertyChanged("IsNotLast");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Each alignment button writes its own action code through Log4NetUtil and then calls the
        /// matching ScrapPageUtil alignment on the selected articles; the five handlers below
        /// follow the same pattern.
        /// </summary>
        private void ScrapEditArticleHorAlignLeftButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0011");
            ScrapPageUtil.SelectedFennevelArticles_HorAlignLeft();
        }
        private void ScrapEditArticleHorAlignCenterButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0012");
            ScrapPageUtil.SelectedFennevelArticles_HorAlignCenter();
        }
        private void ScrapEditArticleHorAlignRightButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0013");
            ScrapPageUtil.SelectedFennevelArticles_HorAlignRight();
        }
        private void ScrapEditArticleVerAlignTopButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0014");
            ScrapPageUtil.SelectedFennevelArticles_VerAlignTop();
        }
        private void ScrapEditArticleVerAlignCenterButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0015");
            ScrapPageUtil.SelectedFennevelArticles_VerAlignCenter();
        }
        private void ScrapEditArticleVerAlignBottomButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0016");
            ScrapPageUtil.SelectedFennevelArticles_VerAlignBottom();
        }
        /// <summary>
        /// Undo and redo go through ScrapWorkUtil for the current scrap page's work, each after
        /// writing its action code.
        /// </summary>
        private void ScrapEditWorkUndoButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0017");
            ScrapWorkUtil.Undo_CurScrapPageWork();
        }
        private void ScrapEditWorkRedoButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0018");
            ScrapWorkUtil.Redo_CurScrapPageWork();
        }
        /// <summary>
        /// The cut button calls the window's CropSelectedFennevelArticle; paste below calls
        /// PasteSelectedFennevelArticle, so clipboard state belongs to the window, not to this
        /// control.
        /// </summary>
        private void ScrapEditArticleCutButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0019");
            window.CropSelectedFennevelArticle();
        }
        private void ScrapEditArticlePasteButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0020");
            window.PasteSelectedFennevelArticle();
        }
        /// <summary>
        /// Opens the page-size popup lined up with the current-size indicator. pos is TopGrid's
        /// origin in the indicator's coordinates, so -pos.X - 9 puts the popup's left edge 9 left
        /// of the indicator, and width + 18 adds 9 on each side. Example: indicator 300 from
        /// TopGrid's left and 40 wide gives a left margin of 291 and a width of 58; the top margin
        /// of -MenuPanel.Height lifts the popup by the menu panel's height.
        /// </summary>
        private void ScrapEditPageSizeButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point pos = this.TopGrid.TranslatePoint(new Point(0, 0), this.ScrapEditPageSizeGrid_CurrentState);
            this.ScrapEditPageSizeGrid.Width = this.ScrapEditPageSizeGrid_CurrentState.ActualWidth + 18;
            this.ScrapEditPageSizeGrid.Margin = new Thickness(-pos.X - 9, -this.MenuPanel.Height, 0, 0);
            if (!this.ScrapEditPageSizeGrid.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                this.ScrapEditPageSizeGrid.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Vertical counterpart: pos.Y is the overflow panel's origin in the V indicator's
        /// coordinates, so a top margin of -pos.Y moves the popup down to the indicator's row, with
        /// 2 units of right margin.
        /// </summary>
        private void ScrapEditPageSizeButtonV_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point pos = this.HideButtonExtentionPanel.TranslatePoint(new Point(0, 0), this.ScrapEditPageSizeGrid_CurrentStateV);
            this.ScrapEditPageSizeGridV.Margin = new Thickness(0, -pos.Y, 2, 0);
            if (!this.ScrapEditPageSizeGridV.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                this.ScrapEditPageSizeGridV.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Shared MouseLeave handler: collapses the Grid that raised it; a sender that is not a
        /// Grid is ignored.
        /// </summary>
        private void Grid_MouseLeave_Visibility_Collapsed(object sender, MouseEventArgs e)
        {
            Grid senderGrid = sender as Grid;
            if (senderGrid != null)
            {
                senderGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Adds a text box article to the current page, with a fixed Korean prompt as the first
        /// argument and an empty second argument; SetButtonIsEnabled enables this button only when
        /// exactly one page is selected.
        /// </summary>
        private void ScrapEditAddTextBoxButton_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.AddTextBoxOnCurrentPage("내용을 입력해주세요.", "");
        }
        /// <summary>
        /// Image articles and the extended article window below are enabled under the same one-page
        /// rule.
        /// </summary>
        private void ScrapEditAddImageArticle_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.AddImageArticleOnCurrentPage();
        }
        private void ScrapEditAddExtenedArticle_Click(object sender, RoutedEventArgs e)
        {
            ScrapPageUtil.OpenExtendedArticleEditWindow();
        }
        #region util
        /// <summary>
        /// Collapses all six indicator grids and then shows the top-bar and overflow pair for the
        /// current page width: 971 shows the B4 pair, 1122 the A3 pair, and any other width, 793
        /// included, falls back to A4. These are the widths the size buttons below pass to
        /// SetPageSize.
        /// </summary>
        public void SetState_PageSizeButton(Grid A4_State, Grid B4_State, Grid A3_State, Grid A4_StateV, Grid B4_StateV, Grid A3_StateV)
        {
            A4_State.Visibility = System.Windows.Visibility.Collapsed;
            B4_State.Visibility = System.Windows.Visibility.Collapsed;
            A3_State.Visibility = System.Windows.Visibility.Collapsed;
            A4_StateV.Visibility = System.Windows.Visibility.Collapsed;
            B4_StateV.Visibility = System.Windows.Visibility.Collapsed;
            A3_StateV.Visibility = System.Windows.Visibility.Collapsed;
            if (window.scrapData.nDefaultPageSizeWidth == 971)
            {
                B4_State.Visibility = System.Windows.Visibility.Visible;
                B4_StateV.Visibility = System.Windows.Visibility.Visible;
            }
            else if (window.scrapData.nDefaultPageSizeWidth == 1122)
            {
                A3_State.Visibility = System.Windows.Visibility.Visible;
                A3_StateV.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                A4_State.Visibility = System.Windows.Visibility.Visible;
                A4_StateV.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Runs the same refresh sequence the size buttons run after a page-size change: the single
        /// editor's view ratio, its canvas size, the tile size, and then InvalidateMeasure so the
        /// wrap panel lays its tiles out again with the new item size. Any exception is only
        /// traced.
        /// </summary>
        public void SetPaperSizeChangeApply()
        {
            try
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// The bool result of SetPageSize gates the refresh; tile sizing reads
        /// nDefaultPageSizeHeight, so it is called only after SetPageSize. The popup closes in
        /// either case.
        /// </summary>
        private void ScrapEditPageSizeA4Button_Click(object sender, RoutedEventArgs e)
        {
            if (window.scrapData.SetPageSize(793, 1122))
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            this.ScrapEditPageSizeGrid.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Same as the A4 handler with the 971 x 1375 pair; 971 is the width
        /// SetState_PageSizeButton checks for B4.
        /// </summary>
        private void ScrapEditPageSizeB4Button_Click(object sender, RoutedEventArgs e)
        {
            if (window.scrapData.SetPageSize(971, 1375))
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            this.ScrapEditPageSizeGrid.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Same pattern with the 1122 x 1587 pair; 1122 is the width SetState_PageSizeButton checks
        /// for A3.
        /// </summary>
        private void ScrapEditPageSizeA3Button_Click(object sender, RoutedEventArgs e)
        {
            if (window.scrapData.SetPageSize(1122, 1587))
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            this.ScrapEditPageSizeGrid.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// The V handlers repeat the three size changes but close ScrapEditPageSizeGridV, the popup
        /// opened from the overflow panel, instead of the top-bar popup.
        /// </summary>
        private void ScrapEditPageSizeA4ButtonV_Click(object sender, RoutedEventArgs e)
        {
            if (window.scrapData.SetPageSize(793, 1122))
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            this.ScrapEditPageSizeGridV.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void ScrapEditPageSizeB4ButtonV_Click(object sender, RoutedEventArgs e)
        {
            if (window.scrapData.SetPageSize(971, 1375))
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            this.ScrapEditPageSizeGridV.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void ScrapEditPageSizeA3ButtonV_Click(object sender, RoutedEventArgs e)
        {
            if (window.scrapData.SetPageSize(1122, 1587))
            {
                window.FennevelSingleEditor.SetScrapEditViewRatio();
                window.FennevelSingleEditor.SizeChange_ScrapCanvas_ScrapEditPage();
                SetVirtualizingTilePanelItemWidth();
                (MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel).InvalidateMeasure();
            }
            this.ScrapEditPageSizeGridV.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Preview (tunnelling) handler, so it runs before the list's ScrollViewer sees the wheel.
        /// </summary>
        private void MultiPageEditList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With Ctrl held, a negative Delta (wheel toward the user) zooms out and anything else
            // zooms in; Handled stops the list from scrolling as well. Without Ctrl the event
            // passes through and the list scrolls normally.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (e.Delta < 0) //줄이기
                {
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0027");
                    window.FennevelSingleEditor.ZoomOut_ScrapEditPage();
                }
                else//키우기
                {
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0026");
                    window.FennevelSingleEditor.ZoomIn_ScrapEditPage();
                }
                e.Handled = true;
                return;
            }
            //기존의 컨트롤+마우스 스크롤 페이지 이동 하지 않도록 추가.
        }
        #endregion
        #region DragOver
        /// <summary>
        /// Finds the list index whose layout rectangle, reported by the items panel through
        /// IChildInfo.GetChildRect, contains the pointer position measured on the
        /// VirtualizingPanel. Only indexes with a realized ListViewItem are tested, so pages
        /// scrolled out of view are skipped; -1 comes back when no tested rectangle contains the
        /// pointer. Each call walks the visual tree and loops over every item, and the drag
        /// handlers call it several times per event.
        /// </summary>
        private int IndexUnderDragCursor
        {
            get
            {
                ItemsPresenter itemspresenter = FennevelTools.FindVisualChild<ItemsPresenter>(MultiPageEditList);
                ScrollContentPresenter scrollContentPresenter = FennevelTools.FindAncestor<ScrollContentPresenter>(itemspresenter);
                VirtualizingPanel vp = FennevelTools.FindVisualChild<VirtualizingPanel>(itemspresenter);
                Point p = MouseUtilities.GetMousePosition(vp);
                for (int index = 0; index < MultiPageEditList.Items.Count; ++index)
                {
                    if (MultiPageEditList.ItemContainerGenerator.ContainerFromIndex(index) is ListViewItem)
                    {
                        // The panel under the ScrollContentPresenter is taken to be the items
                        // panel; if it does not implement IChildInfo, no index can match and the
                        // result is -1.
                        IChildInfo child = FennevelTools.FindVisualChild<Panel>(scrollContentPresenter) as IChildInfo;
                        if (child != null)
                        {
                            if (child.GetChildRect(index).Contains(p))
                            {
                                return index;
                            }
                        }
                    }
                }
                return -1;
            }
        }
        /// <summary>
        /// Returns the page's "ScrapEditPageLayout" grid only when the pointer lies inside that
        /// grid's own bounds, not merely inside the tile, so a pointer on the margin around a page
        /// counts as empty space, which the drop code treats as a request for a new page. An
        /// out-of-range index, including -1 from IndexUnderDragCursor, gives null.
        /// </summary>
        private Grid GetScrapPage(int index)
        {
            if (index < 0 || MultiPageEditList.Items.Count <= index)
                return null;
            //listview 구조 열어보기
            ItemsPresenter itempresenter = FennevelTools.FindVisualChild<ItemsPresenter>(MultiPageEditList);
            ScrollContentPresenter scrollContentPresenter = FennevelTools.FindAncestor<ScrollContentPresenter>(itempresenter);
            VirtualizingPanel vt = FennevelTools.FindVisualChild<VirtualizingPanel>(itempresenter);
            //리스트 페이지 아이템 가져오기
            var item = MultiPageEditList.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
            //리스트 페이지 아이템이 가지고있는 지면래시타 가져오기
            Grid ListviewGrid = MainWindow.FindVisualChildByNameT<Grid>(item, "ScrapEditPageLayout");


            //해당 지면레이아웃을 사각형으로 만들어서 마우스 위치와 비교하기위함.
            Rect itemRect = new Rect(0, 0, ListviewGrid.ActualWidth, ListviewGrid.ActualHeight);
            //저 지면 레이아웃과 마우스 포인터위치를 비교.
            Point p = MouseUtilities.GetMousePosition(ListviewGrid);


            // The rectangle starts at 0,0 because the mouse position was taken relative to the
            // grid itself.
            if (itemRect.Contains(p))
            {
                return ListviewGrid;
            }
            return null;
        }
        /// <summary>
        /// Works on article drops only while dragAdorner exists, that is after PreviewDragEnter has
        /// drawn the indicator, and removes the indicator first. Articles dropped on a page layout
        /// are passed on, while dropped in empty space they go into a newly inserted page; dragged
        /// FennevelArticles are moved onto the page under the pointer or onto a new page. A drop
        /// with no adorner and ScrapPage data is only logged.
        /// </summary>
        private void VirtualizingHorWrapPanel_PreviewDrop(object sender, DragEventArgs e)
        {
            if (dragAdorner != null)
            {
                AdornerLayer.GetAdornerLayer(this.MultiPageEditList_VirtualizingTilePanel as Visual).Remove(this.dragAdorner);
                this.dragAdorner = null;
                // Reports a Move effect back to the drag source before the data is handled.
                e.Effects = System.Windows.DragDropEffects.Move;
                #region 드랍데이터가 Article 일경유ㅡ
                //오른쪽의 기사탭에서 드롭했을때, ctrl+마우스로 원본fallso
                if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
                {
                    //어떠한 지면기사도 없는공간에 드랍했을경우는 예외, 그냥 가장끝에 집어 넣기. 혹은 지면넘버 170이상 되지 않도록 한개 남는쪽에 가까운쪽에 넣기등등 여러가지가 있을수있음.
                    if (GetScrapPage(IndexUnderDragCursor) != null)
                    {
                        // Handled stays false so the drop goes on along the route to other
                        // handlers; the indicator is already gone, and the cursor override is left
                        // as it is on this return.
                        e.Handled = false;
                        return; //해당 지면이 있을경우 다른 로직으로 빠진다,
                    }
                    else
                    {
                        // The same action is logged with a different code depending on whether
                        // this instance is the thumbnail view.
                        if (IsThumbnailMode)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-038-M-0008");
                        }
                        else
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-033-M-0075");
                        }
                        // The insert index comes from the pointer on the VirtualizingPanel;
                        // GetInsertIndex gets the point by ref together with the item count, and
                        // the page InsertScrapPage returns becomes CurrentEditPage before
                        // AddFennevelArticle runs.
                        Point p = MouseUtilities.GetMousePosition(FennevelTools.FindVisualChild<VirtualizingPanel>(FennevelTools.FindVisualChild<ItemsPresenter>(MultiPageEditList)));
                        ScrapPageUtil.CurrentEditPage = ScrapPageUtil.InsertScrapPage(((VirtualizingHorWrapPanel)this.MultiPageEditList_VirtualizingTilePanel).GetInsertIndex(ref p, MultiPageEditList.Items.Count));

                        // A SortedDictionary yields its values in ascending key order, so the
                        // articles are added to the new page in that order.
                        SortedDictionary<int, Article> data = e.Data.GetData(typeof(SortedDictionary<int, Article>)) as SortedDictionary<int, Article>;
                        ObservableCollection<Article> datas = new ObservableCollection<Article>();
                        foreach (Article item in data.Values)
                        {
                            datas.Add(item);
                        }
                        ScrapPageUtil.AddFennevelArticle(datas, AddArticleMode.OneArticleToThisPage);
                    }
                }
                //지면캔버스에 있는 기사를 드래그 페이지 이동의경우, ctrl + 마우스로 페이지에 복사
                else if (e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
                {
                    // Articles dragged from the page canvas. data.Values.First() assumes at least
                    // one article; an empty dictionary would make it throw.
                    SortedDictionary<int, FennevelArticle> data = e.Data.GetData(typeof(SortedDictionary<int, FennevelArticle>)) as SortedDictionary<int, FennevelArticle>;
                    bool bSameSourcePage = true;
                    // Checks whether every dragged article comes from one page; if so and the drop
                    // lands inside that page's own layout, the handler returns without moving
                    // anything, setting Handled or clearing the cursor.
                    ScrapPage sourcePage = data.Values.First().ParentScrapPage;
                    foreach (FennevelArticle item in data.Values)
                    {
                        if (item.ParentScrapPage != sourcePage)
                        {
                            bSameSourcePage = false;
                            break;
                        }
                    }
                    // The index is read once and reused below to pick the target from
                    // colScrapPage, the same collection the list shows, so the list index and the
                    // collection index refer to the same page.
                    int index = IndexUnderDragCursor;
                    if (bSameSourcePage && index != -1 && MultiPageEditList.Items[index] == sourcePage)
                    {
                        if (GetScrapPage(IndexUnderDragCursor) != null)
                        {
                            return;
                        }
                    }
                    // Logged both for a move onto an existing page and for a move into a new page.
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0074");
                    if (GetScrapPage(IndexUnderDragCursor) != null)
                    {
                        //해당 지면이 있을경우 다른 로직으로 빠진다,
                        foreach (FennevelArticle da in data.Values)
                        {
                            // Each dragged article is moved onto the page under the pointer, one
                            // call per article.
                            ScrapPageUtil.MovePageArticle(window.scrapData.colScrapPage[index], da);
                        }
                    }
                    else
                    {
                        Point p = MouseUtilities.GetMousePosition(FennevelTools.FindVisualChild<VirtualizingPanel>(FennevelTools.FindVisualChild<ItemsPresenter>(MultiPageEditList)));
                        // Dropped in empty space: the insert index from the panel decides where
                        // the new page goes, and the new page becomes CurrentEditPage before the
                        // articles move onto it.
                        index = ((VirtualizingHorWrapPanel)this.MultiPageEditList_VirtualizingTilePanel).GetInsertIndex(ref p, MultiPageEditList.Items.Count);
                        ScrapPage currentPage = ScrapPageUtil.InsertScrapPage(index);
                        ScrapPageUtil.CurrentEditPage = currentPage;
                        foreach (FennevelArticle item in data.Values)
                        {
                            ScrapPageUtil.MovePageArticle(currentPage, item);
                        }

                    }
                }
                //최종확인
                e.Handled = true;
            }
            #endregion
            #region 드랍데이터가 ScrapPage일경우
            //오른쪽의 페이지 이동의경우, 기능을 사용하지 않겠다.
            else if (e.Data.GetDataPresent(typeof(SortedDictionary<int, ScrapPage>)))
            {
                // Reached when no adorner is showing. Dragged ScrapPage data only gets a log entry
                // here, with a code per mode; this handler moves no pages.
                if (IsThumbnailMode)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-038-M-0006");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0076");
                }
            }
            #endregion
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Accepts only article drags. It draws the indicator, which creates dragAdorner, and
        /// PreviewDragOver and PreviewDrop act only once that exists; it then reports a Move effect
        /// and marks the event handled.
        /// </summary>
        private void VirtualizingHorWrapPanel_PreviewDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)) || e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
            {
                int index = IndexUnderDragCursor;
                if (e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
                {
                    SortedDictionary<int, FennevelArticle> data = e.Data.GetData(typeof(SortedDictionary<int, FennevelArticle>)) as SortedDictionary<int, FennevelArticle>;
                    bool bSameSourcePage = true;
                    ScrapPage sourcePage = data.Values.First().ParentScrapPage;
                    foreach (FennevelArticle item in data.Values)
                    {
                        if (item.ParentScrapPage != sourcePage)
                        {
                            bSameSourcePage = false;
                            break;
                        }
                    }
                    // Articles dragged from one page that are still over that same page's layout
                    // get no indicator, and the event is left unhandled, so nothing from this
                    // panel interferes with a move inside a page. Items[index] is compared to
                    // sourcePage by reference.
                    if (bSameSourcePage && index != -1 && MultiPageEditList.Items[index] == sourcePage)
                    {
                        if (GetScrapPage(index) != null)
                        {
                            return;
                        }
                    }
                }
                this.DrawRectPoint();
                e.Effects = System.Windows.DragDropEffects.Move;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Turns an insert index into a point on the items panel: the top-left of that index's
        /// tile, or, for an index at or past the end, the top-right of the last tile. An index of
        /// -1 is treated as 0.
        /// </summary>
        Point GetPoint(int insertIndex)
        {
            if (insertIndex == -1)
            {
                insertIndex = 0;
            }
            ItemsPresenter itempresenter = FennevelTools.FindVisualChild<ItemsPresenter>(MultiPageEditList);
            ScrollContentPresenter scrollContentPresenter = FennevelTools.FindAncestor<ScrollContentPresenter>(itempresenter);
            VirtualizingPanel vt = FennevelTools.FindVisualChild<VirtualizingPanel>(itempresenter);
            IChildInfo child = FennevelTools.FindVisualChild<Panel>(scrollContentPresenter) as IChildInfo;
            if (insertIndex >= MultiPageEditList.Items.Count)
            {
                Rect rectlast = child.GetChildRect(MultiPageEditList.Items.Count - 1);
                return new Point(rectlast.Right, rectlast.Top);
            }
            Rect rect = child.GetChildRect(insertIndex);
            return new Point(rect.Left, rect.Top);
        }
        /// <summary>
        /// Chooses between the two indicators on every call and replaces the previous adorner each
        /// time. Over a page layout it draws a frame; otherwise it draws a LineW-wide bar,
        /// ItemHeight tall, at the panel's insert point. The cursor switches between the
        /// CursorMovepage and CursorNewpage resources to match.
        /// </summary>
        private void DrawRectPoint()
        {
            var scrapPage = GetScrapPage(IndexUnderDragCursor);

            Rect itemRect;
            Vector gap;
            if (scrapPage != null)
            {
                // The frame is RectW larger on every side than the page layout, so it surrounds
                // the page without covering it.
                itemRect = new Rect(0, 0, scrapPage.ActualWidth + RectW * 2, scrapPage.ActualHeight + RectW * 2);

                /// 수량 = 마우스위치 - 오른쪽 페이지의 마우스위치
                gap = Mouse.GetPosition(MultiPageEditList_VirtualizingTilePanel as VirtualizingHorWrapPanel) - Mouse.GetPosition(scrapPage);
                //넣을 사이즈와, True를 넣어서 사각형 모양을 그림
                this.InitAdornerRect(itemRect.Size, true);
                //해당 사각표시기의 마우스 수량만큼 위치 설정.
                this.dragAdorner.SetOffsets(gap.X - RectW, gap.Y - RectW);
                //마우스 커서모양 변경
                Mouse.OverrideCursor = ((System.Windows.Controls.TextBlock)this.Resources["CursorMovepage"]).Cursor;

            }
            else
            {
                Point p = MouseUtilities.GetMousePosition(FennevelTools.FindVisualChild<VirtualizingPanel>(FennevelTools.FindVisualChild<ItemsPresenter>(MultiPageEditList)));
                // p is read again after GetInsertIndex, which receives it by ref, so the bar is
                // placed with whatever point that call leaves.
                int index = ((VirtualizingHorWrapPanel)this.MultiPageEditList_VirtualizingTilePanel).GetInsertIndex(ref p, MultiPageEditList.Items.Count);
                this.InitAdornerRect(new Size(LineW, ((VirtualizingHorWrapPanel)this.MultiPageEditList_VirtualizingTilePanel).ItemHeight), false);
                // Shifts the bar left by half of LineW minus the panel's margin. Example: LineW 7
                // and a margin of 3 give a shift of 2, so a point at X = 300 puts the bar's left
                // edge at 298.
                this.dragAdorner.SetOffsets(p.X - (LineW - ((VirtualizingHorWrapPanel)this.MultiPageEditList_VirtualizingTilePanel).VirtualizingHorWrapPanel_Margin) / 2, p.Y);
                Mouse.OverrideCursor = ((System.Windows.Controls.TextBlock)this.Resources["CursorNewpage"]).Cursor;
            }
        }
        /// <summary>
        /// Removes any current adorner, draws either an outline 4 units wide (iSRect true) or a
        /// filled rectangle (iSRect false) of the given size into a DrawingVisual, wraps that in a
        /// VisualBrush and adds a new DragAdorner to the items panel's adorner layer. The new
        /// adorner is stored in the public dragAdorner property, which the other drag handlers test
        /// for null.
        /// </summary>
        private void InitAdornerRect(System.Windows.Size size, bool iSRect)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.MultiPageEditList_VirtualizingTilePanel as Visual);

            //이미있으면 지워준다?
            if (dragAdorner != null)
            {
                adornerLayer.Remove(this.dragAdorner);
                this.dragAdorner = null;
            }
            //보이지 않는 그림을 그려서
            DrawingVisual drawingVisual = new DrawingVisual();
            //안에 무언가를 넣고
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // The frame is only an outline, so the page under it stays visible; the insertion
                // bar is filled because it is only LineW wide.
                if (iSRect)
                {
                   drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x59, 0xA7, 0xF5)), 4), new Rect(0, 0, size.Width, size.Height));
                }
                else
                {
                    drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x42, 0x9D, 0xF8)), null, new Rect(0, 0, size.Width, size.Height));
                }

            }
            //내용물로 브러쉬를 만든다...
            var visualBrush = new VisualBrush(drawingVisual);

            //드래그 에드온을 만듭니다, 보이지 않아욤.
            this.dragAdorner = new DragAdorner(this.MultiPageEditList_VirtualizingTilePanel as UIElement, size, new Point(0, 0), visualBrush);

            // Adding to the layer is what makes the indicator appear; SetOffsets from
            // DrawRectPoint then moves it into place.
            adornerLayer.Add(this.dragAdorner);
        }
        /// <summary>
        /// Removes the indicator and clears the cursor override when the drag leaves. Because
        /// PreviewDragOver redraws only while dragAdorner is non-null, no further redrawing happens
        /// until PreviewDragEnter creates a new adorner.
        /// </summary>
        private void VirtualizingHorWrapPanel_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (this.dragAdorner != null)
            {
                AdornerLayer.GetAdornerLayer(this.MultiPageEditList_VirtualizingTilePanel as Visual).Remove(this.dragAdorner);
                this.dragAdorner = null;
                e.Effects = System.Windows.DragDropEffects.Move;
                e.Handled = true;
            }
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Redraws the indicator on each move while one exists, then auto-scrolls for any kind of
        /// drag: within 10 units of the list's top it scrolls up by 30, and within 10 units of its
        /// bottom edge it scrolls down by 30. Example: a list 600 high with the pointer at Y = 592
        /// gives 602 &gt;= 600, so it scrolls down.
        /// </summary>
        private void VirtualizingHorWrapPanel_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)) || e.Data.GetDataPresent(typeof(SortedDictionary<int, FennevelArticle>)))
            {
                if (dragAdorner != null)
                {
                    DrawRectPoint();
                    e.Effects = System.Windows.DragDropEffects.Move; 
                    e.Handled = true;
                }
            }
            var sv = FennevelTools.FindVisualChild<ScrollViewer>(MultiPageEditList);
            if (sv != null)
            {
                Point p = MouseUtilities.GetMousePosition(MultiPageEditList);

                if (p.Y <= 10)
                {
                    sv.ScrollToVerticalOffset(sv.VerticalOffset - 30);
                    // UpdateLayout applies the new offset at once, so later hit tests in this drag
                    // see the tiles at their scrolled positions.
                    sv.UpdateLayout();
                }
                if (p.Y + 10 >= MultiPageEditList.ActualHeight)
                {
                    sv.ScrollToVerticalOffset(sv.VerticalOffset + 30);
                    sv.UpdateLayout();
                }
            }

        }
        /// <summary>
        /// While a Move is being shown and an adorner exists, the default drag cursors are turned
        /// off, so the Mouse.OverrideCursor set in DrawRectPoint is the one seen; in every other
        /// case the default cursors return.
        /// </summary>
        private void MultiPageEditList_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effects == System.Windows.DragDropEffects.Move && dragAdorner != null)
            {
                e.UseDefaultCursors = false;
            }
            else
            {
                e.UseDefaultCursors = true;
            }
            e.Handled = true;
        }
        #endregion
        /// <summary>
        /// A null selection is ignored; otherwise the chosen page becomes CurrentEditPage and
        /// MoveSelectedItem_FennevelMultiEditor is called. Because of the two-way binding with the
        /// list, list clicks also arrive here.
        /// </summary>
        private void ScrapEditCurPageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ScrapPage selectedPage = ScrapEditCurPageComboBox.SelectedItem as ScrapPage;
            if (selectedPage == null) return;
            ScrapPageUtil.CurrentEditPage = selectedPage;
            ScrapPageUtil.MoveSelectedItem_FennevelMultiEditor();
        }
        private void MultiPageEditList_MouseMove(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Disables the five buttons first and then enables them by selection count: exactly one
        /// page enables the three article-adding buttons, and one or more enables rotate and
        /// delete. Example: two selected pages leave the add buttons disabled but enable rotate and
        /// delete.
        /// </summary>
        private void SetButtonIsEnabled()
        {
            this.ScrapEditAddTextBoxButton.IsEnabled = false;
            this.ScrapEditAddImageArticle.IsEnabled = false;
            this.ScrapEditAddExtenedArticle.IsEnabled = false;
            this.ScrapEditPageRotateButton.IsEnabled = false;
            this.ScrapEditPageDeleteButton.IsEnabled = false;
            if (this.MultiPageEditList.SelectedItems.Count == 1)
            {
                this.ScrapEditAddTextBoxButton.IsEnabled = true;
                this.ScrapEditAddImageArticle.IsEnabled = true;
                this.ScrapEditAddExtenedArticle.IsEnabled = true;
            }
            if (this.MultiPageEditList.SelectedItems.Count > 0)
            {
                this.ScrapEditPageRotateButton.IsEnabled = true;
                this.ScrapEditPageDeleteButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// Recomputes button states and notifies both move-availability properties on every
        /// selection change, since both depend on the selection count and position.
        /// </summary>
        private void MultiPageEditList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SetButtonIsEnabled();
            this.OnPropertyChanged("IsNotFirst");
            this.OnPropertyChanged("IsNotLast");
        }
        /// <summary>
        /// Delete and Ctrl+D both ask for confirmation through CustomMessageBox before removing
        /// CurrentEditPage_SelectedPages. The key is marked handled whenever pages are selected,
        /// even when the answer is No, so it goes no further; with nothing selected it passes
        /// through.
        /// </summary>
        private void MultiPageEditList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    {
                        if (ScrapPageUtil.CurrentEditPage_SelectedPages.Count > 0)
                        {
                            if (CustomMessageBox.Show("선택된 용지를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                            {
                                ScrapPageUtil.RemoveScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
                            }
                            e.Handled = true;
                        }
                        break;
                    }
                //키보드 D키 => 용지삭제
                case Key.D:
                    {
                        // Plain D does nothing here; only D with Ctrl held takes the delete path.
                        if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                        {
                            if (ScrapPageUtil.CurrentEditPage_SelectedPages.Count > 0)
                            {
                                if (CustomMessageBox.Show("선택된 용지를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                                {
                                    ScrapPageUtil.RemoveScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
                                }
                                e.Handled = true;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Opens the keyword dialog modally, owned by the main window. Only when the dialog returns
        /// true is the user asked, and only on Yes does scrapData.HighlightMarkerAllApply run with
        /// the keyword string from window.setting.
        /// </summary>
        private void ScrapEditHighlightKeywordConfig_Click(object sender, RoutedEventArgs e)
        {
            if (new HighlightKeywordConfigWindow(this.window) { Owner = this.window }.ShowDialog() == true)
            {
                if (MessageBoxResult.Yes == CustomMessageBox.Show("현재 편집중인 지면기사의 형광펜을 모두 지우고 설정하신 키워드로 형광펜을 일괄 적용하시겠습니까?", "형광펜 일괄 적용", MessageBoxButton.YesNo, true))
                {
                    window.scrapData.HighlightMarkerAllApply(window.setting.strHighlightKeywordString);
                }
            }
        }
        /// <summary>
        /// hide_button_width is how far TopGrid falls short of 820. Below a width of 810, buttons
        /// are collapsed one by one as the shortfall passes 12, 42, 68, 93, 137, 183, 203, 230,
        /// 258, 302 and 324, and each change fires that button's IsVisibleChanged handler, which
        /// shows or hides its V copy. Example: a width of 750 gives 70, so the highlight, extended
        /// and image-article buttons are hidden while the text box button (limit 93) and the ones
        /// after it stay.
        /// </summary>
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double hide_button_width = 820 - this.TopGrid.ActualWidth;
            if (this.TopGrid.ActualWidth < 810)
            {
                Trace.WriteLine("hide_width : " + hide_button_width.ToString());
                // Under a shortfall of 12 nothing overflows yet, so the overflow toggle panel is
                // hidden and the highlight button stays in the top bar; from 12 on, the toggle
                // appears and the highlight button moves into the overflow panel.
                if (hide_button_width < 12)
                {
                    this.HideButtonPanel.Visibility = Visibility.Collapsed;
                    this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
                    this.ScrapEditHighlightKeywordConfig.Visibility = Visibility.Visible;
                }
                else
                {
                    this.HideButtonPanel.Visibility = Visibility.Visible;
                    this.ScrapEditHighlightKeywordConfig.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 42)
                {
                    this.ScrapEditAddExtenedArticle.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditAddExtenedArticle.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 68)
                {
                    this.ScrapEditAddImageArticle.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditAddImageArticle.Visibility = Visibility.Collapsed;
                }


                if (hide_button_width < 93)
                {
                    this.ScrapEditAddTextBoxButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditAddTextBoxButton.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 137)
                {
                    this.ScrapEditPageSizeGrid_CurrentState.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditPageSizeGrid_CurrentState.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 183)
                {
                    this.ScrapEditArticlePasteButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditArticlePasteButton.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 203)
                {
                    this.ScrapEditArticleCutButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditArticleCutButton.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 230)
                {
                    this.ScrapEditWorkRedoButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditWorkRedoButton.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 258)
                {
                    this.ScrapEditWorkUndoButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditWorkUndoButton.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 302)
                {
                    this.ScrapEditArticleVerAlignBottomButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditArticleVerAlignBottomButton.Visibility = Visibility.Collapsed;
                }

                if (hide_button_width < 324)
                {
                    this.ScrapEditArticleVerAlignCenterButton.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ScrapEditArticleVerAlignCenterButton.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // At 810 or wider, every top-bar button is shown again, including those the narrow
                // branch never touches, and both overflow panels are collapsed.
                this.ScrapEditHighlightKeywordConfig.Visibility = Visibility.Visible;
                this.ScrapEditAddExtenedArticle.Visibility = Visibility.Visible;
                this.ScrapEditAddImageArticle.Visibility = Visibility.Visible;
                this.ScrapEditAddTextBoxButton.Visibility = Visibility.Visible;
                this.ScrapEditPageSizeGrid_CurrentState.Visibility = Visibility.Visible;
                this.ScrapEditArticlePasteButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleCutButton.Visibility = Visibility.Visible;
                this.ScrapEditWorkRedoButton.Visibility = Visibility.Visible;
                this.ScrapEditWorkUndoButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleVerAlignBottomButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleVerAlignCenterButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleVerAlignTopButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleHorAlignRightButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleHorAlignCenterButton.Visibility = Visibility.Visible;
                this.ScrapEditArticleHorAlignLeftButton.Visibility = Visibility.Visible;
                this.ScrapEditPageBackwardButton.Visibility = Visibility.Visible;
                this.ScrapEditPageForwardButton.Visibility = Visibility.Visible;
                this.ScrapEditPageDeleteButton.Visibility = Visibility.Visible;
                this.ScrapEditPageAddButton.Visibility = Visibility.Visible;
                this.HideButtonPanel.Visibility = Visibility.Collapsed;
                this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Toggles the overflow panel; HideButtonExtentionPanel_MouseLeave and
        /// ScrapEditPageSizeGridV_MouseLeave close it again.
        /// </summary>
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
        /// Each IsVisibleChanged handler below keeps a top-bar button and its V copy in opposite
        /// states: a visible top-bar button collapses its V copy, and a hidden one shows it. The
        /// handler reads Visibility rather than the event value because Grid_SizeChanged drives the
        /// change through Visibility.
        /// </summary>
        private void ScrapEditHighlightKeywordConfig_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditHighlightKeywordConfig.Visibility == Visibility.Visible)
            {
                this.ScrapEditHighlightKeywordConfigV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditHighlightKeywordConfigV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Besides the V copy, this handler sets rectS01V opposite to the button and gives rectS01
        /// the button's own Visibility.
        /// </summary>
        private void ScrapEditAddExtenedArticle_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditAddExtenedArticle.Visibility == Visibility.Visible)
            {
                this.ScrapEditAddExtenedArticleV.Visibility = Visibility.Collapsed;
                this.rectS01V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditAddExtenedArticleV.Visibility = Visibility.Visible;
                this.rectS01V.Visibility = Visibility.Visible;
            }
            this.rectS01.Visibility = this.ScrapEditAddExtenedArticle.Visibility;
        }
        /// <summary>
        /// Plain mirror: only the V copy changes.
        /// </summary>
        private void ScrapEditAddImageArticle_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditAddImageArticle.Visibility == Visibility.Visible)
            {
                this.ScrapEditAddImageArticleV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditAddImageArticleV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Plain mirror for the text box button.
        /// </summary>
        private void ScrapEditAddTextBoxButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditAddTextBoxButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditAddTextBoxButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditAddTextBoxButtonV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The current-size indicator and its V copy alternate the same way, with rectS02 following
        /// the indicator and rectS02V the V copy.
        /// </summary>
        private void ScrapEditPageSizeGrid_CurrentState_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditPageSizeGrid_CurrentState.Visibility == Visibility.Visible)
            {
                this.ScrapEditPageSizeGrid_CurrentStateV.Visibility = Visibility.Collapsed;
                this.rectS02V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditPageSizeGrid_CurrentStateV.Visibility = Visibility.Visible;
                this.rectS02V.Visibility = Visibility.Visible;
            }
            this.rectS02.Visibility = this.ScrapEditPageSizeGrid_CurrentState.Visibility;
        }
        /// <summary>
        /// The paste button also drives rectS03 and rectS03V, the same way as the other paired
        /// handlers.
        /// </summary>
        private void ScrapEditArticlePasteButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticlePasteButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticlePasteButtonV.Visibility = Visibility.Collapsed;
                this.rectS03V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticlePasteButtonV.Visibility = Visibility.Visible;
                this.rectS03V.Visibility = Visibility.Visible;
            }
            this.rectS03.Visibility = this.ScrapEditArticlePasteButton.Visibility;
        }
        /// <summary>
        /// Plain mirrors follow for cut, redo, undo and the top and center vertical alignment
        /// buttons.
        /// </summary>
        private void ScrapEditArticleCutButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleCutButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleCutButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleCutButtonV.Visibility = Visibility.Visible;
            }
        }
        private void ScrapEditWorkRedoButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditWorkRedoButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditWorkRedoButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditWorkRedoButtonV.Visibility = Visibility.Visible;
            }
        }
        private void ScrapEditWorkUndoButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditWorkUndoButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditWorkUndoButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditWorkUndoButtonV.Visibility = Visibility.Visible;
            }
        }
        private void ScrapEditArticleVerAlignTopButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleVerAlignTopButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleVerAlignTopButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleVerAlignTopButtonV.Visibility = Visibility.Visible;
            }
        }
        private void ScrapEditArticleVerAlignCenterButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleVerAlignCenterButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleVerAlignCenterButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleVerAlignCenterButtonV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The bottom-alignment button also drives rectS04 and rectS04V.
        /// </summary>
        private void ScrapEditArticleVerAlignBottomButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleVerAlignBottomButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleVerAlignBottomButtonV.Visibility = Visibility.Collapsed;
                this.rectS04V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleVerAlignBottomButtonV.Visibility = Visibility.Visible;
                this.rectS04V.Visibility = Visibility.Visible;
            }
            this.rectS04.Visibility = this.ScrapEditArticleVerAlignBottomButton.Visibility;
        }
        /// <summary>
        /// Leaving the overflow panel closes it unless the pointer is now over
        /// ScrapEditPageSizeGridV, the size popup opened from that panel.
        /// </summary>
        private void HideButtonExtentionPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.ScrapEditPageSizeGridV.IsMouseOver)
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Closes the V size popup, then keeps the overflow panel open only when the pointer has
        /// gone back onto it; otherwise both close.
        /// </summary>
        private void ScrapEditPageSizeGridV_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ScrapEditPageSizeGridV.Visibility = Visibility.Collapsed;
            if (this.HideButtonExtentionPanel.IsMouseOver)
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Visible;
            }
            else
            {
                this.HideButtonExtentionPanel.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Logging only: records Ctrl-click and Shift-click with mode-specific codes, Ctrl taking
        /// precedence when both are held, and a plain click only in thumbnail mode. Handled is
        /// never set, so the click still reaches the list.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.IsThumbnailMode)
            {
                if ((e.LeftButton == MouseButtonState.Pressed) && ((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                {
                    Log4NetUtil.ActionLogWriteToFile("E-038-M-0004");
                }
                else if ((e.LeftButton == MouseButtonState.Pressed) && ((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
                {
                    Log4NetUtil.ActionLogWriteToFile("E-038-M-0005");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("E-038-M-0007");
                }
            }
            else
            {
                if ((e.LeftButton == MouseButtonState.Pressed) && ((Keyboard.Modifiers & ModifierKeys.Control) != 0))
                {
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0072");
                }
                else if ((e.LeftButton == MouseButtonState.Pressed) && ((Keyboard.Modifiers & ModifierKeys.Shift) != 0))
                {
                    Log4NetUtil.ActionLogWriteToFile("E-033-M-0073");
                }
            }
        }
        /// <summary>
        /// The page-add button has no rectS08V partner; rectS08 simply takes the button's
        /// Visibility.
        /// </summary>
        private void ScrapEditPageAddButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditPageAddButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditPageAddButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditPageAddButtonV.Visibility = Visibility.Visible;
            }
            this.rectS08.Visibility = this.ScrapEditPageAddButton.Visibility;
        }
        /// <summary>
        /// Plain mirror for the page-delete button.
        /// </summary>
        private void ScrapEditPageDeleteButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditPageDeleteButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditPageDeleteButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditPageDeleteButtonV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The forward button also drives rectS07 and rectS07V.
        /// </summary>
        private void ScrapEditPageForwardButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditPageForwardButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditPageForwardButtonV.Visibility = Visibility.Collapsed;
                this.rectS07V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditPageForwardButtonV.Visibility = Visibility.Visible;
                this.rectS07V.Visibility = Visibility.Visible;
            }
            this.rectS07.Visibility = this.ScrapEditPageForwardButton.Visibility;
        }
        /// <summary>
        /// Mirrors the backward button into its V copy and sets rectS06V and rectS06.
        /// </summary>
        private void ScrapEditPageBackwardButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditPageBackwardButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditPageBackwardButtonV.Visibility = Visibility.Collapsed;
                this.rectS06V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditPageBackwardButtonV.Visibility = Visibility.Visible;
                this.rectS06V.Visibility = Visibility.Visible;
            }
            this.rectS06.Visibility = this.ScrapEditPageForwardButton.Visibility;
        }
        /// <summary>
        /// Plain mirrors follow for the left and center horizontal alignment buttons.
        /// </summary>
        private void ScrapEditArticleHorAlignLeftButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleHorAlignLeftButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleHorAlignLeftButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleHorAlignLeftButtonV.Visibility = Visibility.Visible;
            }
        }
        private void ScrapEditArticleHorAlignCenterButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleHorAlignCenterButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleHorAlignCenterButtonV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleHorAlignCenterButtonV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Mirrors the right-alignment button into its V copy and sets rectS05V and rectS05.
        /// </summary>
        private void ScrapEditArticleHorAlignRightButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ScrapEditArticleHorAlignRightButton.Visibility == Visibility.Visible)
            {
                this.ScrapEditArticleHorAlignRightButtonV.Visibility = Visibility.Collapsed;
                this.rectS05V.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ScrapEditArticleHorAlignRightButtonV.Visibility = Visibility.Visible;
                this.rectS05V.Visibility = Visibility.Visible;
            }
            this.rectS05.Visibility = this.ScrapEditArticleHorAlignLeftButton.Visibility;

        }
        #endregion
    }
}
