/*
 * Models one editable cover page: its pixel size, rotation, selection, background, margins and the
 * articles placed on it, raising a change notification whenever a bound property is set. Article
 * edits are recorded as ScrapPageWork entries in colCoverPageWork through AddCoverPageWork, which
 * also empties colCoverPageWork_Cancel. The page renders itself three ways. DrawPreview snapshots
 * the live CoverCanvas into a thumbnail no larger than 160 by 160. SaveAsImageFile redraws every
 * article into a JPEG at a chosen DPI, and PrintImageFile draws every article onto a GDI+
 * Graphics.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using TelriTix.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    public class CoverPage : INotifyPropertyChanged
    {
        private Util util = new Util();
        private Scrap scrapData;

        /// <summary>
        /// 속성 변경 시 발생하는 이벤트
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 속성이 변경될 때 발생하는 이벤트 핸들러 함수
        /// </summary>
        /// <param name="propName"></param>
        public void OnPropertyChanged(string propName)
        {
            // With no subscribers the method does nothing, including the forwarding below, so sets
            // made before any binding attaches, such as those in the constructor, are silent.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
                // Forwarding to the owning scrap happens only in edit mode 0 and never for
                // "index", so RefreshIndex refreshes this page's bindings without signalling a
                // change to the scrap's colCoverPage.
                if (nCoverEditMode == 0)
                {
                    if (propName != "index")
                    {
                        this.scrapData.OnPropertyChanged("colCoverPage");
                    }
                }
            }
        }
        public ScrapBackground CoverPageBackground {
            get
            {
                return _CoverPageBackground;
            }
            set
            {
                _CoverPageBackground = value;
                this.OnPropertyChanged("CoverPageBackground");
            }
        }
        bool _isSelected;
        public bool isSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; this.OnPropertyChanged("isSelected"); }
        }
        BitmapSource _preview;
        public BitmapSource Preview
        {
            get { return _preview; }
            set { _preview = value; this.OnPropertyChanged("Preview"); }
        }
        int _nRotate;
        public int nRotate
        {
            get { return _nRotate; }
            set { _nRotate = value; this.OnPropertyChanged("nRotate"); }
        }
        int _nPageSizeWidth;
        public int nPageSizeWidth
        {
            get { return _nPageSizeWidth; }
            set { _nPageSizeWidth = value; this.OnPropertyChanged("nPageSizeWidth"); }
        }

        int _nPageSizeHeight;
        public int nPageSizeHeight
        {
            get { return _nPageSizeHeight; }
            set { _nPageSizeHeight = value; this.OnPropertyChanged("nPageSizeHeight"); }
        }

        /// <summary>
        /// One recorded edit of an article: each b-prefixed flag says whether the matching _Prev
        /// value was captured, and a false flag means that aspect was not part of the edit and its
        /// _Prev field keeps its default.
        /// </summary>
        public class ScrapPageWork
        {
            public ScrapPageWork(FennevelArticle _fennevelArticle)
            {
                fennevelArticle = _fennevelArticle;
            }
            public FennevelArticle fennevelArticle { get; private set; }

            /// <summary>
            /// bAdd and bDelete record whether the article was added to or removed from the page;
            /// both stay false for a plain property edit.
            /// </summary>
            public bool bDelete = false;
            public bool bAdd = false;

            public bool bShowFennevelArticleData = false;
            public bool bShowFennevelArticleData_Prev = false;

            public bool bsizeOnPagePixel = false;
            public System.Windows.Size sizeOnPagePixel_Prev;

            public bool bpointOnPagePixel = false;
            public System.Windows.Point pointOnPagePixel_Prev;

            public bool brectArticleCut = false;
            public System.Windows.Rect rectArticleCut_Prev;
        }
        /// <summary>
        /// Recorded edits, oldest first; the _Cancel collection is emptied each time
        /// AddCoverPageWork records a new entry.
        /// </summary>
        public ObservableCollection<ScrapPageWork> colCoverPageWork_Cancel = new ObservableCollection<ScrapPageWork>();
        public ObservableCollection<ScrapPageWork> colCoverPageWork = new ObservableCollection<ScrapPageWork>();

        public ObservableCollection<FennevelArticle> colScrapArticle = new ObservableCollection<FennevelArticle>();
        public int nMaxZorder = 0;
        public System.Windows.Size OffsetLeftTop
        {
            get
            {
                return _OffsetLeftTop;
            }
            set
            {
                _OffsetLeftTop = value;
                this.OnPropertyChanged("OffsetLeftTop");
            }
        }

        public System.Windows.Size OffsetRightBottom
        {
            get
            {
                return _OffsetRightBottom;
            }
            set
            {
                _OffsetRightBottom = value;
                this.OnPropertyChanged("OffsetRightBottom");
            }
        }

        public CoverCanvas scrapCanvas;
        /// <summary>
        /// Checked by OnPropertyChanged, where only 0 forwards notices to scrapData; it starts at
        /// 1.
        /// </summary>
        private int nCoverEditMode = 1;

        private ScrapBackground _CoverPageBackground = new ScrapBackground(false);
        private System.Windows.Size _OffsetLeftTop = new System.Windows.Size(37, 37);
        private System.Windows.Size _OffsetRightBottom = new System.Windows.Size(37, 37);

        /// <summary>
        /// Field initializers run before this body, so _CoverPageBackground already exists when
        /// CopyBackground fills it from the cover scrap's default background.
        /// </summary>
        public CoverPage(int w, int h, CoverCanvas _canvas, CoverScrap _coverScrap)
        {
            scrapCanvas = _canvas;
            this.CoverPageBackground.CopyBackground(_coverScrap.scrapBackgroundDefault);
            nPageSizeWidth = w;
            nPageSizeHeight = h;
        }

        public void AddCoverPageWork(FennevelArticle fennevelArticle, bool? bShowFennevelArticleData, System.Windows.Size? sizeOnPagePixel, System.Windows.Point? pointOnPagePixel, System.Windows.Rect? rectArticleCut, bool? bAddorDelete)
        {
            // Articles whose bAddScrapPageWork is false are not recorded at all.
            if (!fennevelArticle.bAddScrapPageWork)
                return;
            ScrapPageWork scrapPageWork = new ScrapPageWork(fennevelArticle);
            // A null argument means that aspect is not part of the edit; a given value is stored
            // as the previous state and its flag is set.
            if (bShowFennevelArticleData != null)
            {
                scrapPageWork.bShowFennevelArticleData = true;
                scrapPageWork.bShowFennevelArticleData_Prev = (bool)bShowFennevelArticleData;
            }
            if (sizeOnPagePixel != null)
            {
                scrapPageWork.bsizeOnPagePixel = true;
                scrapPageWork.sizeOnPagePixel_Prev = (System.Windows.Size)sizeOnPagePixel;
            }
            if (pointOnPagePixel != null)
            {
                scrapPageWork.bpointOnPagePixel = true;
                scrapPageWork.pointOnPagePixel_Prev = (System.Windows.Point)pointOnPagePixel;
            }
            if (rectArticleCut != null)
            {
                scrapPageWork.brectArticleCut = true;
                scrapPageWork.rectArticleCut_Prev = (System.Windows.Rect)rectArticleCut;
            }
            // true marks an add, false a delete, null neither.
            if (bAddorDelete != null)
            {
                if ((bool)bAddorDelete)
                    scrapPageWork.bAdd = true;
                else
                    scrapPageWork.bDelete = true;
            }
            colCoverPageWork.Add(scrapPageWork);
            // Any entries waiting in colCoverPageWork_Cancel are dropped once a new edit is
            // recorded.
            colCoverPageWork_Cancel.Clear();
        }

        public void RefreshIndex()
        {
            this.OnPropertyChanged("index");
        }

        /// <summary>
        /// 스크랩 트리뷰 목록에 표시될 스크랩북의 요약 이미지 그려주는 함수
        /// </summary>
        /// <param name="finalSize"></param>
        public void DrawPreview(System.Windows.Size? finalSize = null)
        {
            // The snapshot is taken from the canvas visual itself, so only the page the canvas
            // currently shows can be captured; CoverPage does not override Equals, so this is a
            // reference check against CurPage.
            if (!Equals(scrapCanvas.CurPage))
                return;
            if(finalSize == null)
                finalSize = new System.Windows.Size(scrapCanvas.ActualWidth, scrapCanvas.ActualHeight);
            // A canvas with zero ActualWidth or ActualHeight makes the method return and leaves
            // Preview as it was.
            if (finalSize.Value.Height == 0 || finalSize.Value.Width == 0)
                return;
            System.Windows.Size cutSize = new System.Windows.Size(160, 160);
            double xOffset = 0, yOffset = 0;
            double dScarpRatio = (double)nPageSizeWidth / (double)nPageSizeHeight;
            double dCutSizeRatio = cutSize.Width / cutSize.Height;
            // Fits the page's aspect into the 160 square: for an 800 by 600 page the ratio 1.33
            // exceeds 1, so yOffset = (160 - 600*160/800)/2 = 20 and the bitmap becomes 160 by
            // 120; a taller page trims the width instead.
            if (dScarpRatio > dCutSizeRatio)
                yOffset = (cutSize.Height - nPageSizeHeight * cutSize.Width / nPageSizeWidth) / 2;
            else
                xOffset = (cutSize.Width - nPageSizeWidth * cutSize.Height / nPageSizeHeight) / 2;
            cutSize.Width -= xOffset * 2;
            cutSize.Height -= yOffset * 2;
            RenderTargetBitmap rtBmp = new RenderTargetBitmap((int)cutSize.Width, (int)cutSize.Height, 96, 96, PixelFormats.Pbgra32);
            DrawingVisual dvPreview = new DrawingVisual();

            using (DrawingContext dc = dvPreview.RenderOpen())
            {
                VisualBrush vbScrap = new VisualBrush(scrapCanvas);
                // The brush paints the whole canvas, so the rectangle's origin is set at
                // dMinusField less dCanvasMargin and everything is scaled by the ratios that map
                // ScrapEditPage's size onto the thumbnail.
                double targetx = scrapCanvas.dMinusFieldX - scrapCanvas.dCanvasMargin;
                double targety = scrapCanvas.dMinusFieldY - scrapCanvas.dCanvasMargin;
                double targetwidth = scrapCanvas.ScrapEditPage.ActualWidth;
                double targetheight = scrapCanvas.ScrapEditPage.ActualHeight;
                double ratiox = cutSize.Width / targetwidth;
                double ratioy = cutSize.Height / targetheight;
                dc.DrawRectangle(vbScrap, null, new Rect(targetx * ratiox, targety * ratioy, finalSize.Value.Width * ratiox, finalSize.Value.Height * ratioy));
                // The drawing is committed only when the context closes, so Close must come before
                // Render; the using block then disposes an already closed context.
                dc.Close();
                rtBmp.Render(dvPreview);
            }
            this.Preview = BitmapFrame.Create(rtBmp);
        }

        public void SaveAsImageFile(string filepath, string ext, int dpi = 300, int quality = 100)
        {
            // Scales from 96-DPI page units: at 300 DPI an 800 by 600 page gives ratio 3.125 and a
            // 2500 by 1875 bitmap, though the bitmap itself is still tagged 96 DPI.
            double ratio = dpi / 96d;
            System.Windows.Size cutSize = new System.Windows.Size(nPageSizeWidth * ratio, nPageSizeHeight * ratio);
            RenderTargetBitmap rtBmp = new RenderTargetBitmap((int)cutSize.Width, (int)cutSize.Height, 96, 96, PixelFormats.Pbgra32);
            DrawingVisual dvPreview = new DrawingVisual();
            DrawingContext dc = dvPreview.RenderOpen();
            // Fills the whole bitmap white first, so areas no article covers come out white.
            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, cutSize.Width, cutSize.Height));
            // Articles draw in collection order, so later ones paint over earlier ones.
            foreach (FennevelArticle art in this.colScrapArticle)
            {
                art.DrawOnDrawingContext(ref dc, ratio, false, false, false);
            }
            dc.Close();

            rtBmp.Render(dvPreview);
            using (var ds = new MemoryStream())
            {
                // Output is always JPEG at quality level 90 whatever ext holds; ext is only
                // appended to filepath, and File.Create overwrites an existing file.
                var encoder = new JpegBitmapEncoder();
                encoder.QualityLevel = 90;
                encoder.Frames.Add(BitmapFrame.Create(rtBmp));
                using (var fileStream = File.Create(filepath + ext))
                    encoder.Save(fileStream);

                rtBmp = null;
            }
        }

        public void PrintImageFile(System.Drawing.Graphics g, System.Windows.Size szPntbleArea, System.Windows.Size szPntbleAreaMargine)
        {
            // The page size is passed in unscaled page units so each article can map itself into
            // the printable area and margin of the GDI+ surface.
            System.Windows.Size pageSize = new System.Windows.Size(nPageSizeWidth, nPageSizeHeight);
            foreach (FennevelArticle art in this.colScrapArticle)
            {
                art.DrawOnDrawingGraphics(g, szPntbleArea, szPntbleAreaMargine, pageSize, true, true, false, 0f);
            }
        }
    }

}
