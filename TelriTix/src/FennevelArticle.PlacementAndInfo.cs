/*
 * Holds the on-page placement, cut margins, rotation and article-info values of one scrap article
 * tile, and builds the tile in its constructor. Most setters first record the old value with
 * ScrapWorkUtil.AddScrapFennevelArticleWork, then store the new one. A main tile and its thumbnail
 * copy point at each other through ThumbnailArticle and ThumbnailParentArticle, and a change on
 * either side is pushed to the other, with equality checks ending the round trip. Moving a
 * top-level tile also moves it between a page's colScrapArticle and the main window's
 * colOnScrapCanvasArticle, depending on whether it still lies on the page. The constructor must
 * set mainWindow, ParentArticle and IsThumbMode before anything reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Drawing.Printing;
using System.Drawing;
using System.Printing;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using System.Windows.Documents;
using DevExpress.Office.Utils;
using System.Collections.ObjectModel;
using Spire.Pdf;

namespace TelriTix
{
    /// <summary>
    /// FennevelArticle.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelArticle : Grid , INotifyPropertyChanged
    {
        /// <summary>
        /// Name of the main-window zoom ratio this tile follows. The constructor switches it to
        /// "ThumbnailViewRatio" for thumbnail tiles.
        /// </summary>
        public string EditRatioString = "ScrapEditViewRatio";

        public bool bAddScrapPageWork = true;

        /// <summary>
        /// Child tiles of a grouped article. The sizeOnPagePixel setter rescales every child by the
        /// same ratio, and IsHideInPremiumViewer is pushed down to each of them.
        /// </summary>
        public ObservableCollection<FennevelArticle> colFennevelArticle = new ObservableCollection<FennevelArticle>();        

        float _fGammaValue = -1;
        double _HeaderHeightPixel = -1f;

        /// <summary>
        /// Each instance gets its own GUID from Util.MakeGUID when it is created.
        /// </summary>
        string _strGUID = new Util().MakeGUID();
        string _strScrapImageFilePath = "";
        public string strScrapImageFilePathX2 = "";

        bool _bShowFennevelArticleData = true;

        /// <summary>
        /// 이 기사의 헤더를 설정할 종류의 표현을 정한다.
        /// -1 : 기사 원본의 설정을 따른다.
        /// 0 : 단독 표제 라인1줄로 기본 헤더 포맷
        /// </summary>
        int _nSetHeaderMode = -1;
        bool _bShowHighlight = true;

        /// <summary>
        /// 표시되는 형광펜 객체의 리스트
        /// </summary>
        ObservableCollection<Marker> _colMarker = new ObservableCollection<Marker>();

        #region Left, Top

        /// <summary>
        /// Starts at (0,0). The setter below treats a zero X or Y as "not yet placed" and records
        /// no undo entry for it.
        /// </summary>
        System.Windows.Point _pointOnPagePixel= new System.Windows.Point(0, 0);
        /// <summary>
        /// 기사 부모 컨테이너 대비 이 기사의 좌표정보를 px로 계산하여 저장한다.
        /// </summary>        
        public System.Windows.Point pointOnPagePixel
        {
            get {
                return _pointOnPagePixel;
            }
            set {
                ////같은 값이면 무시
                if (_pointOnPagePixel == value) return;

                // The old position is recorded only if both coordinates are nonzero and the tile
                // is top-level. A tile at (0,50) therefore moves without an entry, and a child
                // that has a ParentFennevelArticle never adds one of its own.
                if (_pointOnPagePixel.X != 0 && _pointOnPagePixel.Y != 0 && ParentFennevelArticle == null)
                {
                    ScrapWorkUtil.AddScrapFennevelArticleWork(this, null, null,
                        _pointOnPagePixel, null, null, null, null, null, null, null, null);
                    _pointOnPagePixel = value;
                }
                else
                {
                    _pointOnPagePixel = value;
                }

                // A thumbnail forwards the value to its main tile only when the two differ. The
                // main tile forwards it down unconditionally, and the equality return at the top
                // of this setter stops the echo.
                if (IsThumbMode == true)
                {
                    if (ThumbnailParentArticle != null)
                    {
                        if (ThumbnailParentArticle.pointOnPagePixel != value)
                        {
                            ThumbnailParentArticle.pointOnPagePixel = value;
                        }
                    }
                }
                else
                {
                    if (ThumbnailArticle != null)
                    {
                        ThumbnailArticle.pointOnPagePixel = value;
                    }
                }

                //Left와 Top 값에 따라 원점부터의 거리를 계산한다.
                if (IsThumbMode == false)
                {
                    // The distance from the page origin weights Y by 1.2. For example, (300,400)
                    // gives sqrt(300² + 480²) = sqrt(320400) ≈ 566.04, stored as 566. Thumbnails
                    // skip this step.
                    double dLeftTop = Math.Sqrt(Math.Pow(_pointOnPagePixel.X, 2) + Math.Pow(_pointOnPagePixel.Y * 1.2f, 2));
                    nDistanceFromZeroPoint = (int)(dLeftTop);
                }

                // Only top-level tiles update their container. Cover and page-template tiles only
                // ask their editor canvas to remeasure. Ordinary tiles go through the
                // page-membership checks below.
                if (ParentFennevelArticle == null)
                {
                    if (IsCoverArticle)
                    {
                        if (CoverEditWnd != null)
                            CoverEditWnd.dCanvas.InvalidateMeasure();
                    }
                    else if (IsPageTemplateArticle)
                    {
                        if(PageTemplateSetWnd != null)
                        PageTemplateSetWnd.dCanvas.InvalidateMeasure();
                    }
                    else if (IsThumbMode == false)
                    {
                        // The page tested is the one the tile already belongs to. If it belongs to
                        // none, the page currently being edited is used.
                        ScrapPage sp;
                        if (ParentScrapPage != null)
                        {
                            sp = ParentScrapPage;
                        }
                        else
                        {
                            sp = ScrapPageUtil.CurrentEditPage;
                        }

                        if (sp != null)
                        {
                            // The tile's left or top edge lies beyond the page's right or bottom
                            // edge. In the single editor the tile is taken off its page and placed
                            // on the scrap canvas. In the multi editor it is pulled back 20 px
                            // inside the edge: on an 800 px wide page, X = 850 becomes 780.
                            if (_pointOnPagePixel.X > sp.nPageSizeWidth ||
                            _pointOnPagePixel.Y > sp.nPageSizeHeight)
                            {
                                if (ScrapPageUtil.IsVisibleSingleEditor)
                                {
                                    /// 한 장씩 크롭 기능에서 이동, 복제, 붙여넣기 하면 스크랩 보드로 이동해버림 ㅠㅡㅠ
                                    //일단, UI, Data에서 삭제
                                    if (ParentScrapPage != null)
                                    {
                                        ParentScrapPage.colScrapArticle.Remove(this);
                                        if (ThumbnailArticle != null)
                                        {
                                            ParentScrapPage.colScrapArticleThumb.Remove(ThumbnailArticle);
                                        }
                                        mainWindow.scrapData.colOnScrapCanvasArticle.Add(this);

                                        ParentScrapPage.OnPropertyChanged("colScrapArticle");
                                        ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");
                                        mainWindow.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
                                        ParentScrapPage = null;
                                    }
                                }
                                else if (ScrapPageUtil.IsVisibleMultiEditor)
                                {
                                    if (_pointOnPagePixel.X > sp.nPageSizeWidth)
                                    {
                                        _pointOnPagePixel.X = sp.nPageSizeWidth - 20;
                                    }
                                    if (_pointOnPagePixel.Y > sp.nPageSizeHeight)
                                    {
                                        _pointOnPagePixel.Y = sp.nPageSizeHeight - 20;
                                    }
                                }
                            }
                            else if (_pointOnPagePixel.X + sizeOnPagePixel.Width < 0 || _pointOnPagePixel.Y + sizeOnPagePixel.Height < 0)
                            {
                                if (ParentScrapPage != null)
                                {
                                    ParentScrapPage.colScrapArticle.Remove(this);
                                    if (ThumbnailArticle != null)
                                    {
                                        ParentScrapPage.colScrapArticleThumb.Remove(ThumbnailArticle);
                                    }
                                    mainWindow.scrapData.colOnScrapCanvasArticle.Add(this);

                                    ParentScrapPage.OnPropertyChanged("colScrapArticle");
                                    ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");
                                    mainWindow.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
                                    ParentScrapPage = null;
                                }
                            }
                            else
                            {

                                ///프리미엄 에디터에서 모든 기사의 위치를 동시에 이동하면서 발생할 수 있는 문제 해소 코드 부분임

                                if (ParentScrapPage == null)
                                {
                                    mainWindow.scrapData.colOnScrapCanvasArticle.Remove(this);
                                    sp.colScrapArticle.Add(this);
                                    if (ThumbnailArticle != null)
                                    {
                                        sp.colScrapArticleThumb.Add(ThumbnailArticle);
                                    }

                                    ParentScrapPage = sp;
                                    ParentScrapPage.OnPropertyChanged("colScrapArticle");
                                    ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");
                                    mainWindow.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");

                                    // A newly attached tile takes the page's next z-order value,
                                    // which puts it on top, and the counter is advanced for the
                                    // next one.
                                    this.nZOrder = ParentScrapPage.nMaxZorder;
                                    ParentScrapPage.nMaxZorder++;
                                }
                            }

                            if (mainWindow.FennevelSingleEditor.SingleEidtTap.IsVisible == true) //Single Edit 중이면
                            {
                                mainWindow.FennevelSingleEditor.ScrapScrollViewerReDraw();
                            }
                        }
                        // Runs for every top-level, non-thumbnail move, including when no page was
                        // found.
                        ParentArticle.window.OnPageArticleListViewRefresh();
                    }
                }

                // Raised on every path except the early return for an unchanged value.
                OnPropertyChanged("pointOnPagePixel");
            }
        }



        //Fennevel 기사 이미지를 표출하는 컨테이너의 크기
        System.Windows.Size _sizeOnPagePixel = new System.Windows.Size(0,0);
        /// <summary>
        /// Size of the container that shows the tile on the page, in page pixels. Cut margins and
        /// the ratio text are derived from it.
        /// </summary>
        public System.Windows.Size sizeOnPagePixel
        {
            get { return _sizeOnPagePixel; }
            set
            {
                if (value == _sizeOnPagePixel)
                    return;

                //썸네일 기사이면
                if (IsThumbMode == true)
                {
                    // A thumbnail only stores the size, forwards it to its main tile and notifies.
                    // It returns before undo recording, child scaling, the ratio text and the
                    // image reset.
                    _sizeOnPagePixel = value;
                    if (ThumbnailParentArticle != null)
                    {
                        if (ThumbnailParentArticle.sizeOnPagePixel != value)
                        {
                            ThumbnailParentArticle.sizeOnPagePixel = value;
                        }
                    }
                    OnPropertyChanged("sizeOnPagePixel");
                    return;
                }
                else
                {
                    if (ThumbnailArticle != null)
                    {
                        ThumbnailArticle.sizeOnPagePixel = value;
                    }
                }

                // Grouped tile: the old size is recorded, and every child's position and size are
                // scaled by the change ratio.
                if (colFennevelArticle.Count > 0)
                {
                    // A zero old width or height means the size was never set. Scaling is then
                    // skipped, which also avoids dividing by zero.
                    if (_sizeOnPagePixel.Width != 0 && _sizeOnPagePixel.Height != 0)
                    {
                        ScrapWorkUtil.AddScrapFennevelArticleWork(this, null, _sizeOnPagePixel,
                            null, null, null, null, null, null, null, null, null);

                        //Fennevel 기사가 여러개의 기사로 이루어졌다면.. 각 기사의 사이즈 변화 비율만큼 개당 기사의 사이즈도 변화시킨다.
                        double dRatioW = (value.Width / _sizeOnPagePixel.Width);
                        double dRatioH = (value.Height / _sizeOnPagePixel.Height);

                        // Example: the group goes from 400x300 to 600x300, so dRatioW = 1.5 and
                        // dRatioH = 1. A child at (100,50) sized 200x100 becomes (150,50) sized
                        // 300x100. Each child runs its own setters, including thumbnail mirroring
                        // and page checks.
                        foreach (var da in colFennevelArticle)
                        {
                            da.pointOnPagePixel = new System.Windows.Point(da.pointOnPagePixel.X * dRatioW, da.pointOnPagePixel.Y * dRatioH);
                            da.sizeOnPagePixel = new System.Windows.Size(da.sizeOnPagePixel.Width * dRatioW, da.sizeOnPagePixel.Height * dRatioH);
                        }
                    }

                    _sizeOnPagePixel = value;
                }
                else
                {
                    // A text-box article keeps its original article size equal to the size shown
                    // on the page.
                    if (ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        ParentArticle.sizeOrgArticlePixel = value;
                    }

                    // Single tile: the old size is recorded only if it was set before and the tile
                    // is top-level.
                    if (_sizeOnPagePixel.Width != 0 && _sizeOnPagePixel.Height != 0 && ParentFennevelArticle == null)
                    {
                        ScrapWorkUtil.AddScrapFennevelArticleWork(this, null, _sizeOnPagePixel,
                            null, null, null, null, null, null, null, null, null);
                    }
                    _sizeOnPagePixel = value;

                    // 크기 비율 보여주는 기능 추가.
                    string strWidthRatio = (_sizeOnPagePixel.Width / ParentArticle.sizeOrgPixel.Width * 100).ToString("F1");
                    string strHeightRatio = (_sizeOnPagePixel.Height / ParentArticle.sizeOrgPixel.Height * 100).ToString("F1");

                    if (strWidthRatio == strHeightRatio)
                    {
                        SizeimageOnPageText = strWidthRatio + "%";
                    }
                    else
                    {
                        SizeimageOnPageText = strWidthRatio + "%/\n" + strHeightRatio + "%";
                    }

                    if (IsCoverArticle || IsPageTemplateArticle)
                        SizeimageOnPageText = "";
                }
                OnPropertyChanged("sizeOnPagePixel");

                // Thumbnails have already returned above, so only main tiles reset their scrap
                // image file after a size change.
                if(IsThumbMode == false)
                {
                    ResetScrapImageFile();
                }
            }
        }

        string _SizeimageOnPageText = "";
        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public string SizeimageOnPageText
        {
            get
            {
                return _SizeimageOnPageText;
            }
            set
            {
                _SizeimageOnPageText = value;
                OnPropertyChanged("SizeimageOnPageText");
            }
        }
        #endregion

        #region Article™ Cut
        /// <summary>
        /// 자른 기사 상태 유/무 반환해줌
        /// </summary>

        public bool IsSplitted
        {
            // True when any cut margin is nonzero or more than one cut rectangle exists. All-zero
            // margins with a single CuttedRect count as not split.
            get
            {
                if ( rectArticleCut.X != 0 || rectArticleCut.Y != 0 || rectArticleCut.Width != 0 ||
                    rectArticleCut.Height != 0 || colCuttedRect.Count > 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 기사 자르기 정보
        /// 페이지에 컨테이노로 표시되므로 페이지 해상도 기준임.
        /// </summary>
        System.Windows.Rect _rectArticleCut = new System.Windows.Rect(0, 0, 0, 0);
        /// <summary>
        /// Cut margins in the original article's pixel scale (sizeOrgArticlePixel). X is the left
        /// margin, Y the top, Width the right margin and Height the bottom, as the
        /// ArticleWidthOnPage and ArticleHeightOnPage formulas show.
        /// </summary>
        public System.Windows.Rect rectArticleCut
        {
            get { return _rectArticleCut; }
            set
            {
                if (_rectArticleCut == value) return;

                if (IsThumbMode == false)
                {
                    if (ThumbnailArticle != null)
                    {
                        // The old cut is recorded only for a main tile that has a thumbnail. Any
                        // cut change also turns AutoCut off.
                        ScrapWorkUtil.AddScrapFennevelArticleWork(this, null
                            , null, null, _rectArticleCut, null, null, null, null, null, null, null);
                    }
                }

                _rectArticleCut = value;

                //기사자르기 값이 변경되면 articleXXX 처리도 변경해 주어야 한다.
                AutoCut = false;

                if (IsThumbMode == false)
                {
                    if (ThumbnailArticle != null)
                    {
                        ThumbnailArticle.rectArticleCut = value;
                    }
                }

                OnPropertyChanged("rectArticleCut");
            }
        }
        /// <summary>
        /// Converts the cut margins from article-pixel scale to the original image's pixel scale.
        /// If sizeOrgPixel is 2000 wide and sizeOrgArticlePixel is 1000, a left margin of 50
        /// becomes 100.
        /// </summary>
        public System.Windows.Rect rectArticleCut_For_sizeOrgPixel
        {
            get
            {
                double widthRatio = ParentArticle.sizeOrgPixel.Width / ParentArticle.sizeOrgArticlePixel.Width;
                double heightRatio = ParentArticle.sizeOrgPixel.Height / ParentArticle.sizeOrgArticlePixel.Height;

                return new System.Windows.Rect(_rectArticleCut.X * widthRatio, _rectArticleCut.Y * heightRatio, _rectArticleCut.Width * widthRatio, _rectArticleCut.Height * heightRatio);
            }
        }

        #region ColCuttedRect
        /// <summary>
        /// 기사자르기 정보 목록
        /// Right와  Bottom 기준 인식하에 저장이 되며 Rect.Size.Width, Height 가 아님. 이후 Rect.Size.Width, Height를 Right, Bottom과 같게 조정해야 함
        /// </summary>
        ObservableCollection<CuttedRect> _colCuttedRect = new ObservableCollection<CuttedRect>();        
        public ObservableCollection<CuttedRect> colCuttedRect
        {
            get { return _colCuttedRect; }
            set
            {
                _colCuttedRect = value;
                OnPropertyChanged("colCuttedRect");

                ////썸네일
                if (ThumbnailArticle != null)
                {
                    ThumbnailArticle.colCuttedRect = value;
                }
            }
        }

        /// <summary>
        /// Wraps the rectangle in a CuttedRect and adds it to this tile and its thumbnail. It
        /// records an "added" work entry (flag true) holding the same object and turns AutoCut off.
        /// </summary>
        public void AddColCuttedRect(System.Drawing.Rectangle rect)
        {
            CuttedRect addRect = new CuttedRect(rect);
            colCuttedRect.Add(addRect);

            OnPropertyChanged("colCuttedRect");

            if (ThumbnailArticle != null)
            {
                ThumbnailArticle.colCuttedRect.Add(addRect);
                ThumbnailArticle.OnPropertyChanged("colCuttedRect");
            }
            
            ScrapWorkUtil.AddScrapFennevelArticleWork(this, null
                , null, null, null, null, null, null, true, addRect, null, null);

            AutoCut = false;
        }

        /// <summary>
        /// Removes the most recently added cut rectangle, recording a "removed" entry (flag false)
        /// before the removal. Returns false on a null or empty list so that callers can loop until
        /// it fails.
        /// </summary>
        public bool DeleteColCuttedRect()
        {
            if (colCuttedRect == null || colCuttedRect.Count == 0)
            {
                return false;
            }
            CuttedRect lastitem = colCuttedRect.Last();

            ScrapWorkUtil.AddScrapFennevelArticleWork(this, null
                , null, null, null, null, null, null, false, lastitem, null, null);

            colCuttedRect.Remove(lastitem);

            OnPropertyChanged("colCuttedRect");

            if (ThumbnailArticle != null)
            {
                ThumbnailArticle.colCuttedRect.Remove(lastitem);
                ThumbnailArticle.OnPropertyChanged("colCuttedRect");
            }
            return true;
        }

        /// <summary>
        /// Removes entries one at a time, so each removal gets its own work entry, then clears the
        /// thumbnail's list the same way.
        /// </summary>
        public void ClearColCuttedRect()
        {
            while (true)
            {
                if (DeleteColCuttedRect() == false)
                    break;
            }

            if (ThumbnailArticle != null)
            {
                ThumbnailArticle.ClearColCuttedRect();
            }
        }

        /// <summary>
        /// colCuttedRect 정보를 문자열 형태로 표출 또는 저장하기 위해 사용한다.
        /// </summary>
        public string CuttedRect_String_Convertor
        {
            // Joins each CuttedRect.ToString() with '|' and drops the trailing separator. An empty
            // list gives "".
            get
            {
                string strResult = "";
                foreach (var item in colCuttedRect)
                {
                    string get = item.ToString();
                    strResult += get + "|";
                }

                return strResult.TrimEnd('|');
            }
            // Parses the text back into cut rectangles on the backing list directly. The
            // thumbnail, the work history and AutoCut are not touched here. Empty pieces from
            // doubled or trailing '|' are skipped, so "" leaves an empty list.
            set
            {

                //문자열을 파싱해서 colCuttedRect을 채운다.
                var split = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                _colCuttedRect.Clear();

                foreach (var rectString in split)
                {
                    _colCuttedRect.Add(new CuttedRect(rectString));
                }
                OnPropertyChanged("colCuttedRect");
            }
        }

        #endregion ColCuttedRect

        /// <summary>
        /// 다하미 기사가 연결된 컨테이너의 인덱스 정보
        /// 
        /// 연결되어진 컨테이너의 인덱스 정보
        /// 0부터 시작한다.
        /// </summary>
        int _nSplitIndex = -1;

        /// <summary>
        /// -1 means the tile is not linked to a split position. Otherwise it is zero-based;
        /// split_index shows it plus one.
        /// </summary>
        public int nSplitIndex
        {
            get { return _nSplitIndex; }
            set
            {
                _nSplitIndex = value;
                if (IsThumbMode == false)
                {
                    if (ThumbnailArticle != null)
                    {
                        ThumbnailArticle.nSplitIndex = value; ;
                    }
                }
                OnPropertyChanged("nSplitIndex");
            }
        }

        /// <summary>
        /// 분리했던 기사가 원래 원본인 "정상 기사"와 같은 기사임을 비교처리하기 위해 사용한다.
        /// 
        /// FennevelArticle이 인스턴스를 가질 때 생성되는 SplitID
        /// Data 비교는 정상기사리스트.FennevelArticle( SplitID ).cuttedrange 정보로 원본 기사 판단한다.
        /// </summary>
        string _strSplitGUID = "";
        /// <summary>
        /// Shared by the pieces of one split article, and copied to the thumbnail on every set.
        /// </summary>
        public string strSplitGUID
        {
            get { return _strSplitGUID; }
            set
            {
                _strSplitGUID = value;
                if (IsThumbMode == false)
                {
                    if (ThumbnailArticle != null)
                    {
                        ThumbnailArticle.strSplitGUID = value;
                    }
                }
                OnPropertyChanged("strSplitGUID");
            }
        }
        #endregion

        #region 이전 조각 기사 복제

        /// <summary>
        /// 위치와 사이즈에 대한 정보만 복제
        /// </summary>
        public void CopySizeAndPositionData(FennevelArticle da)
        {
            // Copies the values through the target's public setters, so the target runs its own
            // undo, thumbnail and page-membership logic. Position is set first, so its off-page
            // test uses the target's old size.
            da.pointOnPagePixel = pointOnPagePixel;
            da.sizeOnPagePixel = sizeOnPagePixel;
            da.rectArticleCut = rectArticleCut;
        }

        #endregion 이전 조각 기사 복제

        #region ColElementData
        /// <summary>
        /// 화면상 원고지 표출 순서.
        /// 로고 - 헤더 - 기사 - 푸터
        /// 하드 코딩보다는 컨테이너에 대한 순서 리스트로 구성하여 보여준다.
        /// </summary>
        ObservableCollection<ArticleData> _colArticleData = new ObservableCollection<ArticleData>();
        /// <summary>
        /// 새 창으로 이 클래스 데이터를 열었을 때, ObserverableCollection인 colArticleData는 데이터 바인딩이 제대로 되지 않음
        /// colElementData에 등록되는 데이터에 대한 추가, 삭제 등에 대한 이벤트 처리를 할 함수가 필요함.
        /// </summary>
        public ObservableCollection<ArticleData> colArticleData
        {
            // Display order of the tile's element blocks. The constructor adds the logo block
            // before the info block.
            get { return _colArticleData; }
            set
            {
                _colArticleData = value;
                OnPropertyChanged("colArticleData");
            }
        }

        #endregion ColElementData

        #region 페이지 상에서의 크기
        /// <summary>
        /// 기사의 페이지 기사화면에 표시되는 상하, 좌우 연관 기사화면의 크기를 픽셀 단위로 계산한다.
        /// </summary>

        public double ArticleCutLeftOnPage
        {
            // Scales the left cut margin from article pixels to page pixels. A 500 px tile of a
            // 1000 px article with X = 100 gives 50. The next three properties do the same for the
            // other margins.
            get
            {
                //기사의 위치/크기는 페이지 결과물 Scrap(sizeOnPagePixel) 기준으로 동작한다.
                return sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width * rectArticleCut.X;
            }
        }
        public double ArticleCutRightOnPage
        {
            get
            {
                //기사의 위치/크기는 페이지 결과물 Scrap(sizeOnPagePixel) 기준으로 동작한다.
                return sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width * rectArticleCut.Width;
            }
        }
        public double ArticleCutTopOnPage
        {
            get
            {
                //기사의 위치/크기는 페이지 결과물 Scrap(sizeOnPagePixel) 기준으로 동작한다.
                return sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height * rectArticleCut.Y;
            }
        }
        public double ArticleCutBottomOnPage
        {
            get
            {
                //기사의 위치/크기는 페이지 결과물 Scrap(sizeOnPagePixel) 기준으로 동작한다.
                return sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height * rectArticleCut.Height;
            }
        }

        /// <summary>
        /// Visible width once both side margins are removed: 500/1000 × (1000 − 100 − 200) = 350.
        /// With no left or right margin it is the full container width.
        /// </summary>
        public double ArticleWidthOnPage
        {
            get
            {
                if (rectArticleCut.X == 0 && rectArticleCut.Width == 0)
                {
                    return sizeOnPagePixel.Width;
                }
                //기사의 위치/크기는 페이지 결과물 Scrap(sizeOnPagePixel) 기준으로 동작한다.
                return sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width * (ParentArticle.sizeOrgArticlePixel.Width - rectArticleCut.X - rectArticleCut.Width);

            }
        }
        /// <summary>
        /// Same as the width above, using the top and bottom margins.
        /// </summary>
        public double ArticleHeightOnPage
        {
            get {
                if (rectArticleCut.Y == 0 && rectArticleCut.Height == 0)
                {
                    return sizeOnPagePixel.Height;
                }
                //기사의 위치/크기는 페이지 결과물 Scrap(sizeOnPagePixel) 기준으로 동작한다.
                return sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height
                    * (ParentArticle.sizeOrgArticlePixel.Height - rectArticleCut.Y - rectArticleCut.Height);
            }
        }
        /// <summary>
        /// 이 설정은 기사가 아닌 게 fitting이 되어야 한다.
        /// ResizeThumb에 대한 처리
        /// </summary>
        public System.Windows.Size sizeArticleOnPagePixel
        {
            // Inverse of ArticleWidthOnPage and ArticleHeightOnPage: turns a wanted visible size
            // into the full container size. For a visible width of 350 with margins 100 and 200 on
            // a 1000 px article, dRatioW = 350/700 = 0.5 and the width becomes 350 + 300 × 0.5 =
            // 500.
            set
            {
                double dRatioW = value.Width / (ParentArticle.sizeOrgArticlePixel.Width - rectArticleCut.X - rectArticleCut.Width);
                double dRatioH= value.Height/ (ParentArticle.sizeOrgArticlePixel.Height - rectArticleCut.Y - rectArticleCut.Height);
                sizeOnPagePixel = new System.Windows.Size(value.Width+(rectArticleCut.X+ rectArticleCut.Width) *dRatioW, 
                    value.Height + (rectArticleCut.Y + rectArticleCut.Height) * dRatioH);
            }
        }
        #endregion 페이지 상에서의 크기

        #region index
        /// <summary>
        /// The owning page's index, or "-" while the tile is on the scrap canvas. Writes are
        /// ignored.
        /// </summary>
        public string index
        {
            get {
                string strResult = "-";
                if (ParentScrapPage != null)
                {
                    strResult = ParentScrapPage.index;
                }
                return strResult;
            }
            set {}
        }

        #endregion index

        #region 기사정보

        /// <summary>
        /// This and the following info properties read from ParentArticle and return "" when there
        /// is none. Their setters ignore writes.
        /// </summary>
        public string title
        {
            get {
                if (ParentArticle == null) return "";

                return ParentArticle.strTitle;
            }
            set {
            }
        }
        public string subtitle
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strSubTitle;
            }
            set
            {

            }
        }
        public string medianame
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strMediaData;
            }
            set
            {

            }
        }
        public string date
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strMediaDate;
            }
            set
            {

            }
        }
        public string pagename
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strPageName;
            }
            set
            {

            }
        }
        public string reporter
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strReporter;
            }
            set
            {

            }
        }
        public string category
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strCategory;
            }
            set
            {

            }
        }
        public string serial
        {
            get
            {
                if (ParentArticle == null) return "";

                return ParentArticle.strSerial;
            }
            set
            {

            }
        }

        /// <summary>
        /// 업데이트가 된 기사인지 표현(TreeView에 표시될 때, 다른 색상으로 표시되게 사용될 예정)
        /// </summary>
        public bool IsUpdatedPaperArticle
        {
            get { return _IsUpdatedPaperArticle; }
            set
            {
                _IsUpdatedPaperArticle = value;
                OnPropertyChanged("IsUpdatedPaperArticle");
            }
        }

        #region 2. 구독자(Premium Viewer) 에서 기사 숨김

        /// <summary>
        /// 해당 기사는 구독자(Premium Viewer) 에서 보이지 않도록 설정.
        /// 기본 값 : false 
        /// </summary>
        public bool IsHideInPremiumViewer
        {
            // Pushed down to every child tile and to the thumbnail, each of which pushes it
            // further through its own setter.
            get { return _IsHideInPremiumViewer; }
            set
            {
                _IsHideInPremiumViewer = value;
                OnPropertyChanged("IsHideInPremiumViewer");

                //다하미 기사를 여러개로 분리한 경우
                foreach (FennevelArticle da in this.colFennevelArticle)
                {
                    da.IsHideInPremiumViewer = value;
                }

                //썸네일
                if (ThumbnailArticle != null)
                {
                    ThumbnailArticle.IsHideInPremiumViewer = value;
                }
            }
        }
        #endregion 2. 

        #region 3. 테이블에서 기사정보숨김


        /// <summary>
        /// 해당 기사는 구독자(Table) 에서 보이지 않도록 설정.
        /// 기본 값 : false 
        /// </summary>
        public bool IsHideInTable
        {
            get { return _IsHideInTable; }
            set
            {
                _IsHideInTable = value;
                OnPropertyChanged("IsHideInTable");
            }
        }
        #endregion

        #region 4. 테이블에서 기사하이라이트


        /// <summary>
        /// 해당 기사를 테이블에서 강조 표시하도록 설정.
        /// 기본 값 : false 
        /// </summary>
        public bool IsHighlightInTable
        {
            get { return _IsHighlightInTable; }
            set
            {
                _IsHighlightInTable = value;
                OnPropertyChanged("IsHighlightInTable");
            }
        }
        #endregion

        #region 5. 90도 회전 기능.
        /// <summary>
        /// 기사의 회전 상태.
        /// 0 : 기본
        /// 1 : 90도 회전
        /// 2 : 180도 회전
        /// 3 : 270도 회전
        /// </summary>
        public int nRotateArticle
        {
            // The old rotation is recorded only for a main tile that has a thumbnail. The value is
            // a quarter-turn count from 0 to 3.
            get { return _nRotateArticle; }
            set
            {
                if (IsThumbMode == false)
                {
                    if (ThumbnailArticle != null)
                    {
                        ScrapWorkUtil.AddScrapFennevelArticleWork(this, null
                            , null, null, null, 
                            null, null, null, null, null, null, null, _nRotateArticle);
                    }
                }

                _nRotateArticle = value;

                try
                {
                    // Thumbnails rotate at the thumbnail zoom, main tiles at the edit-view zoom.
                    double dZoomRatio = mainWindow.ScrapEditViewRatio;
                    if(IsThumbMode == true)
                    {
                        dZoomRatio = mainWindow.ThumbnailViewRatio;
                    }

                    TransformGroup _tg = new TransformGroup();
                    _tg.Children.Clear();

                    RotateTransform _RotateMatrix = null;

                    if (_nRotateArticle != 0)
                    {
                        if (_nRotateArticle == 1)
                        {
                            // Rotating 90° clockwise about the origin maps (x,y) to (−y,x), so the
                            // content moves left of the origin. It is shifted back by its height
                            // plus header: 300 px high with a 30 px header at zoom 0.5 moves 165
                            // px.
                            _RotateMatrix = new RotateTransform(90);
                            _tg.Children.Add(_RotateMatrix);

                            double MoveX = (sizeOnPagePixel.Height + dHeadHeightPixel) * dZoomRatio;
                            double MoveY = (0);
                            _tg.Children.Add(new TranslateTransform(MoveX, MoveY));
                        }
                        else if (_nRotateArticle == 2)
                        {
                            // 180° flips both axes, so the content is shifted right by the width
                            // and down by the height plus header.
                            _RotateMatrix = new RotateTransform(180);
                            _tg.Children.Add(_RotateMatrix);

                            double MoveX = (sizeOnPagePixel.Width) * dZoomRatio;
                            double MoveY = (sizeOnPagePixel.Height + dHeadHeightPixel) * dZoomRatio;
                            _tg.Children.Add(new TranslateTransform(MoveX, MoveY));
                        }
                        else if (_nRotateArticle == 3)
                        {
                            // 270° maps (x,y) to (y,−x), so the content is shifted down by the
                            // width.
                            _RotateMatrix = new RotateTransform(270);
                            _tg.Children.Add(_RotateMatrix);

                            double MoveX = (0);
                            double MoveY = (sizeOnPagePixel.Width) * dZoomRatio;
                            _tg.Children.Add(new TranslateTransform(MoveX, MoveY));
                        }
                    }
                    
                    // The transform is applied only through the resizing adorner when one exists.
                    // Any failure here is only traced, and the new value stays stored.
                    if (_resizingAdorner != null)
                    {
                        _resizingAdorner.RotateRenderTransform = _tg;
                        _resizingAdorner.nArticleRotateMode = _nRotateArticle;
                        _resizingAdorner.UpdateLocation();
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }

                OnPropertyChanged("nRotateArticle");

                ////썸네일
                if (ThumbnailArticle != null)
                {
                    ThumbnailArticle.nRotateArticle = value;
                }
            }
        }
        #endregion

        #region 6. 분류기사정보


        string _title_table = "";
        /// <summary>
        /// An empty override falls back to ParentArticle's title, so assigning "" restores that
        /// value; a blank override cannot be kept. The other *_table properties below work the same
        /// way.
        /// </summary>
        public string title_table
        {
            get { if (_title_table == "")
                    return title;
                else
                    return _title_table ; }
            set
            {
                _title_table = value;
                OnPropertyChanged("title_table");
            }
        }


        string _subtitle_table = "";
        public string subtitle_table
        {
            get {
                if (_subtitle_table == "")
                    return subtitle;
                else
                    return _subtitle_table;
            }
            set
            {
                _subtitle_table = value;
                OnPropertyChanged("subtitle_table");
            }
        }


        string _medianame_table = "";
        public string medianame_table
        {
            get {
                if (_medianame_table == "")
                    return medianame;
                else
                    return _medianame_table;
            }
            set
            {
                _medianame_table = value;
                OnPropertyChanged("medianame_table");
            }
        }


        string _date_table = "";
        public string date_table
        {
            get {
                if (_date_table == "")
                    return date;
                else
                    return _date_table;
            }
            set
            {
                _date_table = value;
                OnPropertyChanged("date_table");
            }
        }


        string _pagename_table = "";
        public string pagename_table
        {
            get {
                if (_pagename_table == "")
                    return pagename;
                else
                    return _pagename_table;
            }
            set
            {
                _pagename_table = value;
                OnPropertyChanged("pagename_table");
            }
        }


        string _reporter_table = "";
        public string reporter_table
        {
            get {
                if (_reporter_table == "")
                    return reporter;
                else
                    return _reporter_table;
            }
            set
            {
                _reporter_table = value;
                OnPropertyChanged("reporter_table");
            }
        }


        string _category_table = "";
        public string category_table
        {
            get {
                if (_category_table == "")
                    return category;
                else
                    return _category_table;
            }
            set
            {
                _category_table = value;
                OnPropertyChanged("category_table");
            }
        }

        string _UserMediaCategory = "";
        public string UserMediaCategory
        {
            get {
                return _UserMediaCategory;
            }
            set
            {
                _UserMediaCategory = value;

                OnPropertyChanged("UserMediaCategory");
            }
        }

        string _MediaType_Alias = "";
        /// <summary>
        /// Caches the first non-empty alias looked up from medianame_table and the article mode. An
        /// empty result is not cached, so the lookup repeats on every read.
        /// </summary>
        public string MediaType_Alias
        {
            get
            {
                if (_MediaType_Alias != "")
                    return _MediaType_Alias;

                string strGet = "";
                strGet = mainWindow.MediaData.GetMediaAliasName("",this.medianame_table, ParentArticle.nArticleMode);
                if (strGet != "")
                {
                    _MediaType_Alias = strGet;
                }
                return strGet;
            }
        }

        string _subinfo1_table = "";
        public string subinfo1_table
        {
            get { return _subinfo1_table; }
            set
            {
                _subinfo1_table = value;
                OnPropertyChanged("subinfo1_table");
            }
        }

        string _subinfo2_table = "";
        public string subinfo2_table
        {
            get { return _subinfo2_table; }
            set
            {
                _subinfo2_table = value;
                OnPropertyChanged("subinfo2_table");
            }
        }

        public int SubtitleIndex = -1;
        /// <summary>
        /// Gives " [3/5]" for nSplitIndex 2 when the parent article has 5 tiles, including the
        /// leading space. It is empty for a single tile or an unset index.
        /// </summary>
        public string split_index
        {
            get {
                string strGet = "";
                if (ParentArticle.colFennevelArticle.Count > 1 && nSplitIndex > -1)
                {
                    //[1/17] 형식 표현
                    strGet = " [" + (nSplitIndex + 1).ToString() + "/" + ParentArticle.colFennevelArticle.Count.ToString() + "]";
                }

                return strGet;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Opens the info editor modally, owned by the main window. Only an OK result raises
        /// "ArticleDataChanged"; exceptions are traced.
        /// </summary>
        public void EditFennevelArticleData()
        {
            var newwin = new FennevelArticleInfoEditWindow(mainWindow, this, null, ArticleInfoViewMode.Modify);

            try
            {
                newwin.Owner = mainWindow;
                bool? result = newwin.ShowDialog();
                if (result == true)
                {
                    OnPropertyChanged("ArticleDataChanged");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 전체신문 끌 때, 전체신문 단일편집에서 화면 갱신하지 않고 종료하는 경우 사진 불러 오지 못할 때 있어서 변수 만듦.
        /// 화면 갱신 시 보여줄 수 있도록 로드할 때만 세팅
        /// </summary>
        bool _LoadThumbImage = true;

        public System.Windows.Size ScrapImageSize = new System.Windows.Size(0, 0);
        public System.Windows.Size ScrapImageSizeX2 = new System.Windows.Size(0, 0);
        public string ArticleInfoHeaderImagFilePath = "";
        public string HeaderInfoString = "";
        public string ArticleTempImagFilePath = "";

        /// <summary>
        /// Subscribes to colArticleData changes first, so the logo and info blocks added below
        /// already reach the handler.
        /// </summary>
        public FennevelArticle(MainWindow _mainWindow, Article _article, bool _IsThumbMode)
        {
            colArticleData.CollectionChanged += ColArticleData_CollectionChanged;

            try
            {
                // A theme failure is only traced, and construction continues with the default
                // theme.
                var theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            InitializeComponent();

            // Later steps, such as the context menu, element blocks and table flags, read these
            // three values, so they must be set first.
            mainWindow = _mainWindow;
            ParentArticle = _article;
            IsThumbMode = _IsThumbMode;

            if (IsThumbMode)
            {
                EditRatioString = "ThumbnailViewRatio";
            }

            // Markers come from the article's temporary box if it exists, otherwise from its saved
            // list. Nothing is loaded when the setting disables saving highlight data.
            colMarker.Clear();
            if (_mainWindow.setting.bDisableSaveScrapArticleHighlightData == false)
            {
                if (_article.colMarkerTempBox != null)
                {
                    foreach (Marker marker in _article.colMarkerTempBox)
                    {
                        colMarker.Add(marker);
                    }
                }
                else
                {
                    foreach (Marker marker in _article.colMarker)
                    {
                        colMarker.Add(marker);
                    }
                }
            }

            // Frame sizes start at zero around the article body.
            dHeadHeightPixel = 0;
            dTailHeightPixel = 0;
            dLeftWidthPixel = 0;
            dRightWidthPixel = 0;

            this.KeyDown += FennevelGrid_KeyDown;
            // Keeps the tile at least 10 px in each direction while it is being resized.
            this.MinHeight = 10;
            this.MinWidth = 10;
            this.Cursor = System.Windows.Input.Cursors.Hand;

            this.ContextMenu = new FennevelArticleContextMenu(mainWindow, this);
            this.ContextMenu.Opened += ContextMenu_Opened;

            // Paper, cropped-paper and image articles get a logo block, then an info block that
            // takes its font from the settings.
            if (ParentArticle.nArticleMode == ArticleMode.PaperArticle ||
                ParentArticle.nArticleMode == ArticleMode.CropPaperArticle ||
                ParentArticle.nArticleMode == ArticleMode.ImageArticle)
            {
                articleLogoData = new ArticleLogoData(this);
                articleLogoData.dImageHeightRatio = mainWindow.setting.dImageHeightRatio;
                colArticleData.Add(articleLogoData);

                articleInfoData = new ArticleInfoData(this);
                articleInfoData.dShowArticleInfoFontSize = mainWindow.setting.dShowArticleInfoFontSize;
                articleInfoData.strShowArticleInfoFontName = mainWindow.setting.strShowArticleInfoFontName;
                articleInfoData.bShowArticleInfoFontBold = mainWindow.setting.bShowArticleInfoFontBold;
                colArticleData.Add(articleInfoData);
            }

            // Image, text-box, line and rectangle articles start hidden in the table.
            if (ParentArticle.nArticleMode == ArticleMode.ImageArticle ||
                ParentArticle.nArticleMode == ArticleMode.TextBoxArticle ||
                ParentArticle.nArticleMode == ArticleMode.LineArticle ||
                ParentArticle.nArticleMode == ArticleMode.RectArticle)
            {
                IsHideInTable = true;
            }

            // With user media categories enabled, the media name is looked up in the current
            // user's INI under UserMediaCategoryDic. An empty result leaves the category blank.
            if (ParentArticle.strMediaData != "" && mainWindow != null && mainWindow.setting.bEnableUserMediaCategory)
            {
                INI ini = new INI("Setting", mainWindow.ui.strID);
                string strCategory = ini.GetString("UserMediaCategoryDic", ParentArticle.strMediaData);
                if (strCategory != "")
                {
                    _UserMediaCategory = strCategory;
                }
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }
    }
}
