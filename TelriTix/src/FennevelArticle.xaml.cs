/*
 * Represents one article placed on a scrap, cover or page-template canvas as a WPF Grid, and turns
 * its state changes into notifications and follow-up effects. Several setters mirror their value
 * between a full article and its thumbnail copy through ThumbnailArticle and
 * ThumbnailParentArticle. The field is written before the partner is updated, so the partner's
 * inequality check stops the mirroring after one hop. Selection attaches or removes the resizing
 * adorner that fits where the article lives, and shows or hides the main window's text-box font
 * panel. OnPropertyChanged dispatches on the property name: some names refresh the on-page article
 * list, and others call ResetScrapImageFile, but only on the non-thumbnail instance. Some setters
 * pass the prior value to ScrapWorkUtil.AddScrapFennevelArticleWork before changing it.
 */
namespace TelriTix
{
    #region using

    using DevExpress.Xpf.RichEdit;
    using log4net;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Threading;
    
    #endregion using

    public partial class FennevelArticle : Grid, INotifyPropertyChanged
    {
        #region public

        #region public field
        /// <summary>
        /// Subtitle link record whose da_parent and da_child are read and rewritten by LinkingSubs
        /// to chain neighbouring subtitle areas. LinkingSubs treats null as this article carrying
        /// no link record of its own.
        /// </summary>
        public SubtitleExp_DIV se_subtitle = null;
        /// <summary>
        /// True for the thumbnail copy. Thumbnail instances skip scrap-image resets, gamma storage
        /// and some ScrapWorkUtil recording, and they forward shared values to
        /// ThumbnailParentArticle instead of ThumbnailArticle.
        /// </summary>
        public bool IsThumbMode = false;
        /// <summary>
        /// Link from a full article to its thumbnail copy; ParentScrapPage, Selected, nZOrder and
        /// bShowFennevelArticleData push their new values across it.
        /// </summary>
        public FennevelArticle ThumbnailArticle = null;
        /// <summary>
        /// Reverse link from a thumbnail to the full article it mirrors.
        /// </summary>
        public FennevelArticle ThumbnailParentArticle = null;
        public double dAccumulateTop = 0;
        public MainWindow mainWindow = null;
        public Grid gridOnPage = null;
        public ScrapPage ParentScrapPage
        {
            get
            {
                return _ParentScrapPage;
            }
            set
            {
                // Recorded before the field is overwritten. Nothing is recorded on the first
                // assignment, when the field is still null, or for thumbnail copies.
                if (_ParentScrapPage != null && !IsThumbMode)
                {
                    ScrapWorkUtil.AddScrapFennevelArticleWork(this, null, null, null, null, null, value);
                }
                _ParentScrapPage = value;
                if (IsThumbMode == false)
                {
                    // The field was already assigned above, so when the thumbnail's setter runs,
                    // its ReferenceEquals check against this article matches and it does not
                    // assign back.
                    if (ThumbnailArticle != null && !object.ReferenceEquals(ThumbnailArticle.ParentScrapPage, value)) ThumbnailArticle.ParentScrapPage = value;
                    // Only the full article's scrap image is reset when its page changes.
                    ResetScrapImageFile();
                }
                else
                {
                    if (ThumbnailParentArticle != null && !object.ReferenceEquals(ThumbnailParentArticle.ParentScrapPage, value)) ThumbnailParentArticle.ParentScrapPage = value;
                }
            }
        }
        private ScrapPage _ParentScrapPage = null;
        public CoverPage ParentCoverPage = null;
        public PageTemplatePage ParentPageTemplatePage = null;
        public Article ParentArticle = null;
        public FennevelArticle ParentFennevelArticle = null;
        /// <summary>
        /// List box that displays colMarker. OnPropertyChanged rebinds it, and skips marker
        /// handling entirely while it is null.
        /// </summary>
        private DrawRectListBox Maker = null;
        public bool bisDummy = false;
        public bool bInitFennevelArticle = false;
        public bool bSetArticleDataGrid = false;
        /// <summary>
        /// Cover articles need CoverEditWnd, and page-template articles need PageTemplateSetWnd, to
        /// be set before Selected is assigned, because that setter reads these windows directly.
        /// </summary>
        public bool IsCoverArticle = false;
        public CoverEditWindow CoverEditWnd = null;
        public bool IsPageTemplateArticle = false;
        public PageTemplateSetWindow PageTemplateSetWnd = null;

        public bool LogoExMode = false;
        private bool _Selected = false;
        private bool _Cutted = false;
        private bool _bGammaChanged = false;
        private int _nZOrder = 0;
        public int nDistanceFromZeroPoint = -1;
        public bool AutoCut=false;
        public bool bIsContentsChanged = false;
        /// <summary>
        /// One adorner slot per hosting context. Selected creates and uses only the slot that
        /// matches IsCoverArticle and IsPageTemplateArticle, and the ordinary-page adorner is used
        /// when both are false.
        /// </summary>
        public ResizingAdorner _resizingAdorner = null;
        public ResizingCoverAdorner _resizingCoverAdorner = null;
        public ResizingPageTemplateAdorner _resizingPageTemplateAdorner = null;
        
        private ArticleInfoData articleInfoData = null;
        private ArticleLogoData articleLogoData = null;
        private bool _IsUpdatedPaperArticle = false;
        private bool _IsHideInPremiumViewer = false;
        private bool _IsHideInTable = false;
        private bool _IsHighlightInTable = false;
        private int _nRotateArticle = 0;

        private DispatcherTimer ScrapArticleInitSingleTimer = null;
        private DispatcherTimer ScrapArticleInitMultiTimer = null;
        public bool ServerMakeEnable = false;
        public int HeaderHeightImgPixel = 0;
        public double HeadHeightPixel = 0;
        private DispatcherTimer ScrapArticleImageSaveTimer = null;
        public bool IsGroupProcessing = false;
        public bool IsPageMoveProcessing = false;
        private BackgroundWorker backgroundSaveWorker = null;

        #endregion public field

        #region public property

        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                if (IsCoverArticle == false && IsPageTemplateArticle == false)
                {
                    // The article view opens only on a false-to-true transition while that grid is
                    // visible, so reselecting an already selected article does not reopen it.
                    if (value == true && _Selected == false && mainWindow.articleViewGrid.IsVisible)
                    {
                        mainWindow.articleViewGrid.OpenArticle(this.ParentArticle, mainWindow.nMode, this, false);
                    }
                }

                // Stored before mirroring. The partner's setter then finds that this article
                // already holds the value and does not push it back.
                _Selected = value;
                if (IsThumbMode == false)
                {
                    if (ThumbnailArticle != null && ThumbnailArticle.Selected != value) ThumbnailArticle.Selected = value;
                }
                else
                {
                    if (ThumbnailParentArticle != null && ThumbnailParentArticle.Selected != value) ThumbnailParentArticle.Selected = value;
                }

                if (IsCoverArticle == false && IsPageTemplateArticle == false)
                {
                    // Created lazily on the first assignment. Its Visibility is bound to Selected
                    // through BoolToVisibilityConverter, so it hides itself on deselection even if
                    // it stays in the layer.
                    if (_resizingAdorner == null)
                    {
                        Binding binding = new Binding("Selected");
                        binding.Source = this;
                        binding.Converter = new BoolToVisibilityConverter();

                        _resizingAdorner = new ResizingAdorner(this);
                        _resizingAdorner.SetBinding(Adorner.VisibilityProperty, binding);
                        // The rotation mode is copied only when the adorner is created; this
                        // setter does not refresh it afterwards.
                        _resizingAdorner.nArticleRotateMode = _nRotateArticle;
                    }
                    if (value == true && _resizingAdorner != null)
                    {
                        try
                        {
                            // The layer is looked up from the parent visual. With no parent, or no
                            // layer above it, the call or the next line throws; the exception is
                            // only traced, and _Selected keeps the new value.
                            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.Parent as Visual);  // draw adorners to adorner layer
                            // GetAdorners returns null when nothing is attached to this element
                            // yet, and that case counts as not added.
                            Adorner[] adorners = layer.GetAdorners(this);
                            if (adorners == null || adorners.Contains(_resizingAdorner) == false) layer.Add(_resizingAdorner);    //이미 추가되어진 경우, Adorner LayoutChange에 의해 또 자동으로 추가되는 경우가 발생시, Adorner가 두개 리턴됨(하나는 Visibility Collapse상태)
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    else if (value == false && _resizingAdorner != null)
                    {
                        try
                        {
                            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.Parent as Visual);  // draw adorners to adorner layer
                            Adorner[] adorners = layer.GetAdorners(this);
                            // Removes the adorner only when it is actually attached, so
                            // deselecting an article whose adorner was never shown does nothing
                            // here.
                            if (adorners != null && adorners.Contains(_resizingAdorner)) layer.Remove(_resizingAdorner);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    
                    // Raising the notification here also updates the adorner's Visibility binding
                    // before UpdateLocation repositions it.
                    OnPropertyChanged("Selected");
                    _resizingAdorner.UpdateLocation();

                    //Rich Text Box, TextBoxArticle로 Set
                    if (this.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        // The font panel appears only when exactly one article is selected, and
                        // only in whichever editor (single or multi) is visible. Every other case
                        // collapses the panel in both editors.
                        if (ScrapPageUtil.colSelectedFennevelArticles.Count == 1)
                        {
                            // With one article selected, deselecting or selecting a thumbnail
                            // leaves both panels as they were.
                            if (IsThumbMode == false && _Selected == true)
                            {
                                if (mainWindow.FennevelSingleEditor.IsVisible == true)
                                {
                                    mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Visible;
                                    mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;

                                    // SetArticle is skipped when the panel already holds this
                                    // article.
                                    if (mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.da != this)
                                        mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.SetArticle(this);
                                }

                                else if (mainWindow.FennevelMultiEditor.IsVisible == true)
                                {
                                    mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                                    mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Visible;

                                    if (mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.da != this)
                                        mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.SetArticle(this);
                                }

                                else
                                {
                                    mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                                    mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                        else
                        {
                            mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                            mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        mainWindow.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                        mainWindow.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                    }
                }

                else if (IsCoverArticle == true)
                {
                    // The cover adorner is built against the scrap canvas of the cover entry
                    // selected in CoverEditWnd at creation time, not against this article's
                    // parent.
                    if (_resizingCoverAdorner == null)
                    {
                        Binding binding = new Binding("Selected");
                        binding.Source = this;
                        binding.Converter = new BoolToVisibilityConverter();

                        _resizingCoverAdorner = new ResizingCoverAdorner(this, CoverEditWnd.colCoverScrap[CoverEditWnd.nCurSelectIndex].sp.scrapCanvas);
                        _resizingCoverAdorner.SetBinding(Adorner.VisibilityProperty, binding);
                    }
                    
                    if (value == true && _resizingCoverAdorner != null)
                    {
                        // The adorner layer comes from the canvas of the cover entry selected now,
                        // read through nCurSelectIndex on every call.
                        AdornerLayer layer = AdornerLayer.GetAdornerLayer(CoverEditWnd.colCoverScrap[CoverEditWnd.nCurSelectIndex].sp.scrapCanvas);  // draw adorners to adorner layer
                        try
                        {
                            Adorner[] adorners = layer.GetAdorners(this);
                            if (adorners == null || adorners.Contains(_resizingCoverAdorner) == false) layer.Add(_resizingCoverAdorner);    //이미 추가되어진 경우, Adorner LayoutChange에 의해 또 자동으로 추가되는 경우가 발생시, Adorner가 두개 리턴됨(하나는 Visibility Collapse상태)
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    else if (value == false && _resizingCoverAdorner != null)
                    {
                        AdornerLayer layer = AdornerLayer.GetAdornerLayer(CoverEditWnd.colCoverScrap[CoverEditWnd.nCurSelectIndex].sp.scrapCanvas);  // draw adorners to adorner layer
                        try
                        {
                            Adorner[] adorners = layer.GetAdorners(this);
                            if (adorners != null && adorners.Contains(_resizingCoverAdorner)) layer.Remove(_resizingCoverAdorner);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    
                    OnPropertyChanged("Selected");
                    _resizingCoverAdorner.UpdateLocation();
                }

                else if (IsPageTemplateArticle == true)
                {
                    if (_resizingPageTemplateAdorner == null)
                    {
                        // Without a current template, no adorner is created. UpdateLocation below
                        // is then skipped.
                        if (PageTemplateSetWnd.CurPageTemplate != null)
                        {
                            Binding binding = new Binding("Selected");
                            binding.Source = this;
                            binding.Converter = new BoolToVisibilityConverter();

                            _resizingPageTemplateAdorner = new ResizingPageTemplateAdorner(this, PageTemplateSetWnd.CurPageTemplate.sp.scrapCanvas);
                            _resizingPageTemplateAdorner.SetBinding(Adorner.VisibilityProperty, binding);
                        }
                    }

                    // Attach and detach both need a current template as well; while there is none,
                    // both are skipped and the adorner stays as it was.
                    if (value == true && _resizingPageTemplateAdorner != null)
                    {
                        if (PageTemplateSetWnd.CurPageTemplate != null)
                        {
                            AdornerLayer layer = AdornerLayer.GetAdornerLayer(PageTemplateSetWnd.CurPageTemplate.sp.scrapCanvas);  // draw adorners to adorner layer
                            try
                            {
                                Adorner[] adorners = layer.GetAdorners(this);
                                if (adorners == null || adorners.Contains(_resizingPageTemplateAdorner) == false) layer.Add(_resizingPageTemplateAdorner);    //이미 추가되어진 경우, Adorner LayoutChange에 의해 또 자동으로 추가되는 경우가 발생시, Adorner가 두개 리턴됨(하나는 Visibility Collapse상태)
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                    }
                    else if (value == false && _resizingPageTemplateAdorner != null)
                    {
                        if (PageTemplateSetWnd.CurPageTemplate != null)
                        {
                            AdornerLayer layer = AdornerLayer.GetAdornerLayer(PageTemplateSetWnd.CurPageTemplate.sp.scrapCanvas);  // draw adorners to adorner layer
                            try
                            {
                                Adorner[] adorners = layer.GetAdorners(this);
                                if (adorners != null && adorners.Contains(_resizingPageTemplateAdorner)) layer.Remove(_resizingPageTemplateAdorner);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                    }

                    OnPropertyChanged("Selected");
                    if (_resizingPageTemplateAdorner != null) _resizingPageTemplateAdorner.UpdateLocation();
                }
            }
        }
        /// <summary>
        /// Plain flag with change notification. OnPropertyChanged has no branch for this name, so
        /// only bound listeners react to it.
        /// </summary>
        public bool Cutted
        {
            get
            {
                return _Cutted;
            }
            set
            {
                _Cutted = value;
                OnPropertyChanged("Cutted");
            }
        }
        public float fGammaValue
        {
            get
            {
                // Thumbnails always report a neutral 1, whatever is stored.
                if (IsThumbMode)
                {
                    return 1;
                }

                if (ParentArticle != null)
                {
                    // Only image and crop-paper articles carry a real gamma; other modes, and
                    // articles without ParentArticle, report 1.
                    if (ParentArticle.nArticleMode == ArticleMode.ImageArticle || ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                    {
                        // -1 marks a value not yet loaded. The setting is keyed by the four
                        // characters starting at index 8 of the serial: for example, serial
                        // "ABCDEFGH1234XY" gives key "1234". A serial shorter than 12 characters
                        // makes Substring throw; the exception is traced and -1 stays.
                        if (_fGammaValue == -1)
                        {
                            try
                            {
                                _fGammaValue = mainWindow.setting.GetPaperGamma(ParentArticle.strSerial.Substring(8, 4));
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }

                        if (_fGammaValue == -1) return 0;   //Paper에서 Crop으로 들어온 Article이면 기본 감마는 Zero로 설정
                        return _fGammaValue;
                    }
                    return 1;
                }
                
                return 1;
            }
            set
            {
                // A changed value deletes the ".gamma" file next to the article image path.
                // File.Delete does not throw for a missing file, and any other failure, such as a
                // null ParentArticle, is only traced.
                if (_fGammaValue != value)
                {
                    if (IsThumbMode == false)
                    {
                        try
                        {
                            File.Delete(ParentArticle.strArticleImageLocalPath + ".gamma");
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
                
                // Thumbnails ignore the assignment entirely. On the full article, even an
                // unchanged value still raises the notification and resets the scrap image.
                if (IsThumbMode == false)
                {
                    _fGammaValue = value;
                    OnPropertyChanged("fGammaValue");

                    ResetScrapImageFile();
                }
            }
        }
        /// <summary>
        /// Returns the raw backing value, including the -1 not-loaded marker, without the 0 and 1
        /// defaults that the fGammaValue getter substitutes.
        /// </summary>
        public float GetRealGamma()
        {
            return _fGammaValue;
        }
        public bool bGammaChanged
        {
            get
            {
                return _bGammaChanged;
            }
            set
            {
                // Assignments on thumbnails are dropped, so a thumbnail keeps the field's initial
                // false.
                if (IsThumbMode == false) _bGammaChanged = value;
            }
        }

        public bool bIsSubtitle;
        private string _SubtitleChildGUID = null;

        /// <summary>
        /// Repairs the subtitle chain around this article after it moves or is removed. parent_da
        /// is the subtitle whose da_child is this article, and child_da the one whose da_parent is
        /// this article. With da_target, bUp inserts da_target between parent_da and this article,
        /// while !bUp inserts it between this article and child_da. Example: ColDa [A,B,C], this=B,
        /// A.da_child=B, no child, B.se_subtitle null, no target: A.da_child becomes C. With
        /// ColExcept [C], colTmp is [A,B], next_da is null, and A.da_child becomes null.
        /// </summary>
        public void LinkingSubs(FennevelArticle da_target, bool bUp, List<FennevelArticle> ColDa, IList<FennevelArticle> ColExcept = null)
        {
            // 이전, 다음 자막영역을 찾음
            FennevelArticle parent_da = mainWindow.scrapData.colSubtitle.FirstOrDefault(x => (x.se_subtitle.da_child != null && x.se_subtitle.da_child.Equals(this)));
            FennevelArticle child_da = mainWindow.scrapData.colSubtitle.FirstOrDefault(x => (x.se_subtitle.da_parent != null && x.se_subtitle.da_parent.Equals(this)));

            // Works on a copy, so ColDa itself is never changed. nIndex is -1 when this article is
            // not in the list.
            List<FennevelArticle> colTmp = ColDa.ToList();
            int nIndex = colTmp.IndexOf(this);

            if (ColExcept != null)
            {
                colTmp = colTmp.Except(ColExcept).ToList();
                // The index is recomputed because Except removes the excluded articles and also
                // drops duplicates, which can shift positions; an excluded article gets -1.
                nIndex = colTmp.IndexOf(this);
            }

            // 이전, 다음 자막영역 지정
            // 뒤에서 앞으로 가면서
            if (parent_da != null && parent_da.se_subtitle != null)
            {
                // When nIndex is -1, nIndex + 1 is 0 and next_da would be the first element. That
                // is why the branch below tests nIndex again before using it.
                FennevelArticle next_da = (nIndex + 1 < colTmp.Count) ? colTmp[nIndex + 1] : null;

                if (child_da == null && se_subtitle == null && da_target == null)   // 자동으로 finding(this가 이전 영역임). da_target이 있으면 let me be!
                    parent_da.se_subtitle.da_child = nIndex.Equals(-1) ? null : next_da;
                else if (da_target == null)
                    parent_da.se_subtitle.da_child = (child_da != null) ? child_da : se_subtitle.da_child;    // 명시적 finding(this가 이전영역이 아님), 이전, 다음 다 없어도 이전 영역의 se_subtitle을 null로 하고 싶지 않음. let me be!
                else if (bUp == true)   // da_target이 있으면 override me!
                    parent_da.se_subtitle.da_child = da_target;

            }

            // 앞에서 뒤로 가면서
            if (child_da != null && child_da.se_subtitle != null)
            {
                // prev_da is null both for the first position and for nIndex -1, because -2 fails
                // the bound check.
                FennevelArticle prev_da = (nIndex - 1 >= 0) ? colTmp[nIndex - 1] : null;

                if (parent_da == null && se_subtitle == null && da_target == null)   // 자동으로 finding(this가 다음 영역임). da_target이 있으면 let me be!
                    child_da.se_subtitle.da_parent = nIndex.Equals(-1) ? null : prev_da;
                else if (da_target == null)
                    child_da.se_subtitle.da_parent = (parent_da != null) ? parent_da : se_subtitle.da_parent;     // 명시적 finding(this가 다음영역이 아님), 이전, 다음 다 없어도 다음 영역의 se_subtitle을 null로 하고 싶지 않음. let me be!
                else if (bUp == false)   // da_target이 있으면 override me!
                    child_da.se_subtitle.da_parent = da_target;
            }

            // 새로 Create된 곳에서 처리함
            // 새로 Create된 영역에 대해서 이전, 다음 영역의 se_subtitle을 변경해줌
            if (da_target != null && se_subtitle != null)
            {
                // Completes the insertion on this article's side, pointing its own link at
                // da_target. da_target's own links are not changed in this method.
                if (bUp == true)
                    se_subtitle.da_parent = da_target;
                else
                    se_subtitle.da_child = da_target;
            }
        }
        #endregion public property
        #endregion public

        #region Set except public Area
        #region Property

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// PropertyChanged is raised first, then side effects keyed by the name run. Names with no
        /// branch below only notify.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }

            // These names only refresh the on-page article list, and only once mainWindow and that
            // list view exist.
            if (info == "IsHideInTable" || info == "IsHighlightInTable")
            {
                if (mainWindow != null && mainWindow.lvOnPageArticleListView != null)
                {
                    mainWindow.OnPageArticleListViewRefresh();
                }
            }
            else if (info == "EnableContentsHighlightBackground")
            {
                if (mainWindow != null && mainWindow.lvOnPageArticleListView != null)
                {
                    mainWindow.OnPageArticleListViewRefresh();
                }
            }
            else if (info == "ArticleDataChanged")
            {
                if (mainWindow != null && mainWindow.lvOnPageArticleListView != null)
                {
                    mainWindow.OnPageArticleListViewRefresh();
                }

                // Article data changes affect both the list and, for the full article, the
                // rendered scrap image.
                if (IsThumbMode == false)
                {
                    ResetScrapImageFile();
                }
            }
            else if (info == "colMarker" && Maker != null)
            {
                Maker.ItemsSource = null;
                Maker.ItemsSource = colMarker;
                Maker.UpdateLayout();
                // A new INI reader for the current user is opened on each call. The image is reset
                // only if the SaveOption EnableHighlight setting is on, with true used when it is
                // missing.
                if (IsThumbMode == false && new INI("Setting", mainWindow.ui.strID).GetBoolean("SaveOption", "EnableHighlight", true) == true)
                {
                    ResetScrapImageFile();
                }
            }
            else if (info == "rectArticleCut" || info == "colCuttedRect")
            {
                if (IsThumbMode == false)
                {
                    ResetScrapImageFile();
                }
            }
            else if (info == "bShowFennevelArticleData")
            {
                if (IsThumbMode == false)
                {
                    ResetScrapImageFile();
                }
            }
            else if (info == "dHeadHeightPixel")
            {
                // Copies the dependency property into HeaderHeightPixel's backing field. A failed
                // read stores 0, which the HeaderHeightPixel getter treats as unset.
                try
                {
                    HeaderHeightPixel = (double)this.GetValue(FennevelArticle.dHeadHeightPixelProperty);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    HeaderHeightPixel = 0.0f;
                }
            }
        }
        #endregion Property

        #region method
        /// <summary>
        /// Static dependency-property callback that hands the change to the instance, so the change
        /// flows through OnPropertyChanged like other properties. Senders that are not a
        /// FennevelArticle are ignored.
        /// </summary>
        private static void OnHeadHeightPixelPropertyChanged(
            DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            FennevelArticle pCtrl = sender as FennevelArticle;
            if (pCtrl != null)
                pCtrl.OnHeadHeightPixelChanged();
        }

        /// <summary>
        /// Virtual, so a derived type can add handling. The base routes the change through the
        /// dHeadHeightPixel branch of OnPropertyChanged.
        /// </summary>
        protected virtual void OnHeadHeightPixelChanged()
        {
            OnPropertyChanged("dHeadHeightPixel");
        }
        #endregion method
        #endregion Set except public Area

        #region Protected

        /// <summary>
        /// CLR wrapper over dHeadHeightPixelProperty; OnPropertyChanged copies its value into
        /// HeaderHeightPixel.
        /// </summary>
        public double dHeadHeightPixel
        {
            get
            {
                return (double)this.GetValue(dHeadHeightPixelProperty);
            }
            set
            {
                this.SetValue(dHeadHeightPixelProperty, value);
            }
        }
        public double HeaderHeightPixel
        {
            get
            {
                // 0 and -1 both count as unset and fall back to dHeadHeightPixel, and a failed
                // read returns 0. Example: with backing 0 and dHeadHeightPixel 35 the result is
                // 35, while backing 12 returns 12 whatever the dependency property holds.
                if (_HeaderHeightPixel == -1 || _HeaderHeightPixel == 0)
                {
                    try
                    {
                        return dHeadHeightPixel;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                    return 0;
                }

                return _HeaderHeightPixel;
            }
            set
            {
                _HeaderHeightPixel = value;
            }
        }
        /// <summary>
        /// Thin wrapper like dHeadHeightPixel, but no OnPropertyChanged branch reacts to this name
        /// or to the two width properties below.
        /// </summary>
        public double dTailHeightPixel
        {
            get
            {
                return (double)this.GetValue(dTailHeightPixelProperty);
            }
            set
            {
                this.SetValue(dTailHeightPixelProperty, value);
            }
        }
        public double dLeftWidthPixel
        {
            get
            {
                return (double)this.GetValue(dLeftWidthPixelProperty);
            }
            set
            {
                this.SetValue(dLeftWidthPixelProperty, value);
            }
        }
        public double dRightWidthPixel
        {
            get
            {
                return (double)this.GetValue(dRightWidthPixelProperty);
            }
            set
            {
                this.SetValue(dRightWidthPixelProperty, value);
            }
        }
        public int nZOrder
        {
            get
            {
                return _nZOrder;
            }
            set
            {
                // The full article stores the value and pushes it to its thumbnail. A thumbnail
                // does not write its own _nZOrder; it forwards the value to the full article,
                // which pushes it back once. The thumbnail's check then finds the full article
                // already equal and stops.
                if (IsThumbMode == false)
                {
                    _nZOrder = value;
                    if (ThumbnailArticle != null && ThumbnailArticle.nZOrder != value) ThumbnailArticle.nZOrder = value;
                }
                else
                {
                    if (ThumbnailParentArticle != null && ThumbnailParentArticle.nZOrder != value) ThumbnailParentArticle.nZOrder = value;
                }
                // Applied on every instance, thumbnails included, so each panel stacks the element
                // by this value.
                Panel.SetZIndex(this, value);
                OnPropertyChanged("nZOrder");
            }
        }

        public string strGUID
        {
            get
            {
                return _strGUID;
            }
            set
            {
                _strGUID = value;
                OnPropertyChanged("strGUID");
            }
        }
        public string strScrapImageFilePath
        {
            get
            {
                return _strScrapImageFilePath;
            }
            set
            {
                _strScrapImageFilePath = value;
                OnPropertyChanged("strScrapArticlePath");
            }
        }
        public bool bShowFennevelArticleData
        {
            get
            {
                return _bShowFennevelArticleData;
            }
            set
            {
                // An unchanged assignment returns early, with no work entry, no notification and
                // no image reset.
                if (_bShowFennevelArticleData == value) return;

                // The old value is passed to ScrapWorkUtil before it is replaced.
                ScrapWorkUtil.AddScrapFennevelArticleWork(this, _bShowFennevelArticleData);
                _bShowFennevelArticleData = value;
                OnPropertyChanged("bShowFennevelArticleData");

                //썸네일이 있으면 동기화 시킴
                if (ThumbnailArticle != null)
                {
                    // The thumbnail's own setter runs its recording and notification for the
                    // thumbnail instance. OnPropertyChanged skips the image reset there because
                    // IsThumbMode is true.
                    ThumbnailArticle.bShowFennevelArticleData = value;
                }
            }
        }

        public int nSetHeaderMode
        {
            get
            {
                return _nSetHeaderMode;
            }
            set
            {
                bool changed = false;
                // While the backing field is -1, the first assignment counts as unchanged, so
                // initial setup does not reset the image. After that, only a differing value
                // counts: -1→1 is false, 1→0 is true, and 0→0 is false. The header layout is
                // re-applied on every assignment.
                if (_nSetHeaderMode == -1)
                {
                    changed = false;
                }
                else if (_nSetHeaderMode != value)
                {
                    changed = true;
                }

                _nSetHeaderMode = value;

                SetFennevelArticleHeaderMode(changed);
            }
        }
        public void SetFennevelArticleHeaderMode(bool _changed)
        {
            // Mode 0 shows the single text block and hides the header panel. The text block is
            // hidden when its text is a lone underscore. Modes other than 0 and 1 change no
            // visibility.
            if(nSetHeaderMode == 0)
            {
                foreach (ArticleData articleData in this.colArticleData)
                {
                    var tmpArticleInfoData = articleData as ArticleInfoData;
                    if (tmpArticleInfoData != null)
                    {
                        if (tmpArticleInfoData.textBlock.Text == "_")
                        {
                            tmpArticleInfoData.textBlock.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            tmpArticleInfoData.textBlock.Visibility = Visibility.Visible;
                        }
                        tmpArticleInfoData.headerTextPanel.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else if (nSetHeaderMode == 1)
            {
                // Mode 1 hides the single text block and rebuilds the two header lines from the
                // separate date, page, category and size texts. Entries that are not
                // ArticleInfoData are skipped.
                foreach (ArticleData articleData in this.colArticleData)
                {
                    var tmpArticleInfoData = articleData as ArticleInfoData;
                    if (tmpArticleInfoData != null)
                    {
                        tmpArticleInfoData.textBlock.Visibility = Visibility.Collapsed;
                        tmpArticleInfoData.headerTextPanel.Visibility = Visibility.Visible;

                        // Normalises each show flag to 0 or 1: any value other than 1, such as -1
                        // or 2, becomes 0.
                        tmpArticleInfoData.nShowArticleInfoDate = tmpArticleInfoData.nShowArticleInfoDate.Equals(1) ? 1:0;
                        tmpArticleInfoData.nShowArticleInfoPage = tmpArticleInfoData.nShowArticleInfoPage.Equals(1) ? 1 : 0;
                        tmpArticleInfoData.nShowArticleInfoCategory = tmpArticleInfoData.nShowArticleInfoCategory.Equals(1) ? 1 : 0;
                        tmpArticleInfoData.nShowArticleInfoSize = tmpArticleInfoData.nShowArticleInfoSize.Equals(1) ? 1 : 0;

                        // Both lines are cleared first, so repeated calls do not pile up text
                        // through the appends below.
                        tmpArticleInfoData.headerDatePage.Text = "";
                        tmpArticleInfoData.headerCategorySize.Text = "";

                        if (tmpArticleInfoData.nShowArticleInfoDate != 0)
                        {
                            tmpArticleInfoData.headerDatePage.Text = tmpArticleInfoData.dateTextEdited.Text;
                        }
                        if (tmpArticleInfoData.nShowArticleInfoPage != 0)
                        {
                            // The page text is appended after a space. With the date hidden and
                            // the page shown, the line becomes " 12", which counts as non-empty
                            // and stays visible.
                            tmpArticleInfoData.headerDatePage.Text += " " + tmpArticleInfoData.pageText.Text;
                        }

                        if (tmpArticleInfoData.nShowArticleInfoCategory != 0)
                        {
                            tmpArticleInfoData.headerCategorySize.Text = tmpArticleInfoData.categoryText.Text;
                        }
                        if (tmpArticleInfoData.nShowArticleInfoSize != 0)
                        {
                            tmpArticleInfoData.headerCategorySize.Text += " " + tmpArticleInfoData.sizeText.Text;
                        }

                        // Each header line is collapsed exactly when its built text is empty, so a
                        // header with no enabled fields takes no space.
                        if (tmpArticleInfoData.headerDatePage.Text == "")
                        {
                            tmpArticleInfoData.headerDatePage.Visibility = Visibility.Collapsed;
                        }
                        else if (tmpArticleInfoData.headerDatePage.Text != "")
                        {
                            tmpArticleInfoData.headerDatePage.Visibility = Visibility.Visible;
                        }
                        if (tmpArticleInfoData.headerCategorySize.Text == "")
                        {
                            tmpArticleInfoData.headerCategorySize.Visibility = Visibility.Collapsed;
                        }
                        else if (tmpArticleInfoData.headerCategorySize.Text != "")
                        {
                            tmpArticleInfoData.headerCategorySize.Visibility = Visibility.Visible;
                        }

                    }
                }
            }


            // The image is reset only when the caller reports a real change, and never for
            // thumbnails.
            if (IsThumbMode == false)
            {
                if (_changed == true)
                {
                    ResetScrapImageFile();
                }
            }
        }
        public bool bShowHighlight
        {
            get
            {
                // Thumbnails always read false, whatever was stored.
                if (IsThumbMode == true)
                {
                    return false;
                }

                return _bShowHighlight;
            }
            set
            {
                // An unchanged assignment returns early. Otherwise the old value is passed to
                // ScrapWorkUtil before the change. No OnPropertyChanged branch handles this name,
                // so no image reset follows.
                if (_bShowHighlight == value)
                    return;

                ScrapWorkUtil.AddScrapFennevelArticleWork(this, null, null, null, null, null, null, _bShowHighlight);
                _bShowHighlight = value;
                OnPropertyChanged("bShowHighlight");
            }
        }
        public ObservableCollection<Marker> colMarker
        {
            get
            {
                return _colMarker;
            }
            set
            {
                // Any assignment, even of the same instance, raises "colMarker", which rebinds
                // Maker and may reset the scrap image. Adding or removing markers inside the
                // collection does not go through this setter.
                _colMarker = value;

                OnPropertyChanged("colMarker");
            }
        }
        #endregion Protected
    }
}
