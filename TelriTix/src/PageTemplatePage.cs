/*
 * Models one page of a template scrap: its pixel size, rotation, background, the articles placed
 * on it and a log of edits to those articles. A page built with a PageTemplateCanvas is edited
 * there, and DrawPreview renders that canvas into a thumbnail kept in Preview. A page built from
 * width and height alone has no canvas. SaveAsImageFile renders the background and colScrapArticle
 * at a chosen DPI into a JPEG file, and PrintImageFile draws the same articles onto a
 * System.Drawing Graphics. Property changes go to this page's listeners and, in edit mode 0, are
 * also forwarded to scrapData.
 */
using TelriTix.Data;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace TelriTix
{
    // WorkingScrap > PageTemplatePage (워킹 스크랩판 한페이지 --> 캔버스 페이지 관리)
    public class PageTemplatePage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
       
        Scrap scrapData;
        Util util = new Util();
        /// <summary>
        /// Only OnPropertyChanged reads this: 0 forwards changes to scrapData, and any other value
        /// keeps them on this page.
        /// </summary>
        int nPageTemplateEditMode = 1;   // // 일단은 스크랩에 대한 수정 as Default로 가야 스크랩 수정 화면에서 선택한 페이지 백그라운드 이미지는 수정이 안됨

        ScrapBackground _PageTemplatePageBackground = new ScrapBackground(false);
        public ScrapBackground PageTemplatePageBackground         // 페이지 배경
        {
            get { return _PageTemplatePageBackground; }
            set { _PageTemplatePageBackground = value; OnPropertyChanged("PageTemplatePageBackground"); }
        }

        public PageTemplateCanvas scrapCanvas;                  // 하나의 Page가 하나의 scrapcaps을 가진다.

        Size _OffsetLeftTop = new Size(37, 37);
        public Size OffsetLeftTop        // 파일묶음때 필요했는데 지금은 고려하지 않는다.
        {
            get { return _OffsetLeftTop; }
            set { _OffsetLeftTop = value; OnPropertyChanged("OffsetLeftTop"); }
        }

        Size _OffsetRightBottom = new Size(37, 37);
        public Size OffsetRightBottom       // 파일묶음때 필요했는데 지금은 고려하지 않는다.
        {
            get { return _OffsetRightBottom; }
            set { _OffsetRightBottom = value; OnPropertyChanged("OffsetRightBottom"); }
        }

        public int nMaxZorder;
        /// <summary>
        /// AddPageTemplatePageWork appends to colPageTemplatePageWork and empties this collection
        /// every time, so entries here never outlive a newly recorded action.
        /// </summary>
        public ObservableCollection<ScrapPageWork> colPageTemplatePageWork_Cancel = new ObservableCollection<ScrapPageWork>(); // 액션하나씩 지우는용 스택구조
        public ObservableCollection<ScrapPageWork> colPageTemplatePageWork = new ObservableCollection<ScrapPageWork>();
        /// <summary>
        /// The articles drawn by SaveAsImageFile and PrintImageFile, in collection order, so later
        /// items paint over earlier ones.
        /// </summary>
        public ObservableCollection<FennevelArticle> colScrapArticle = new ObservableCollection<FennevelArticle>();        
        bool _isSelected;
        public bool isSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("isSelected"); }
        }

        BitmapSource _preview;
        public BitmapSource Preview
        {
            get { return _preview; }
            set { _preview = value; OnPropertyChanged("Preview"); }
        }

        int _nRotate;
        public int nRotate
        {
            get { return _nRotate; }
            set { _nRotate = value; OnPropertyChanged("nRotate"); }
        }

        int _nPageSizeWidth;
        public int nPageSizeWidth
        {
            get { return _nPageSizeWidth; }
            set { _nPageSizeWidth = value; OnPropertyChanged("nPageSizeWidth"); }
        }

        int _nPageSizeHeight;
        public int nPageSizeHeight
        {
            get { return _nPageSizeHeight; }
            set { _nPageSizeHeight = value; OnPropertyChanged("nPageSizeHeight"); }
        }

        /// <summary>
        /// Records one article edit. Each b flag says whether the matching _Prev field holds a
        /// saved value, so a default Size, Point or Rect is never mistaken for a recorded one. bAdd
        /// and bDelete are both false when the edit was neither an add nor a delete.
        /// </summary>
        public class ScrapPageWork
        {
            public FennevelArticle fennevelArticle { get; private set; }
            public bool bAdd;
            public bool bDelete;
            public bool bShowFennevelArticleData;
            public bool bShowFennevelArticleData_Prev;

            public bool bsizeOnPagePixel;
            public Size sizeOnPagePixel_Prev;
            public bool bpointOnPagePixel;
            public Point pointOnPagePixel_Prev;
            public bool brectArticleCut;
            public Rect rectArticleCut_Prev;

            public ScrapPageWork(FennevelArticle _fennevelArticle)
            {
                fennevelArticle = _fennevelArticle;
            }
        }

        public void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
                // Forwarding to scrapData happens only when this page has subscribers of its own,
                // and never for index, which RefreshIndex raises.
                if (nPageTemplateEditMode == 0 && propName != "index")          // 스크랩 페이지를 수정하는 모드
                        scrapData.OnPropertyChanged("colPageTemplatePage");  // 스크랩 페이지를 수정하는 모드
            }
        }

        /// <summary>
        /// The page's own background object receives the scrap's scrapBackgroundDefault through
        /// CopyBackground, and the size setters raise their changes.
        /// </summary>
        public PageTemplatePage(int w, int h, PageTemplateCanvas _canvas, PageTemplateScrap _ptScrap)
        {
            this.scrapCanvas = _canvas;
            this.PageTemplatePageBackground.CopyBackground(_ptScrap.scrapBackgroundDefault);
            this.nPageSizeWidth = w;
            this.nPageSizeHeight = h;

        }
        /// <summary>
        /// With scrapCanvas null, DrawPreview cannot be used on this page, because it reads
        /// scrapCanvas.CurPage first.
        /// </summary>
        public PageTemplatePage(int w, int h)  // 이미지만들때용 draw전용생성자
        {
            this.scrapCanvas = null;
            this.drawmode = true;
            this.nPageSizeWidth = w;
            this.nPageSizeHeight = h;
        }

        bool drawmode;

        public void RefreshIndex()
        {
            this.OnPropertyChanged("index");
        }

        /// <summary>
        /// A null argument means that value is not recorded; a non-null one is stored as the
        /// previous value with its flag set. Nothing is recorded when the article's
        /// bAddScrapPageWork is false.
        /// </summary>
        public void AddPageTemplatePageWork(FennevelArticle fennevelArticle, bool? bShowFennevelArticleData, Size? sizeOnPagePixel, Point? pointOnPagePixel, Rect? rectArticleCut, bool? bAddorDelete)
        {
            if (!fennevelArticle.bAddScrapPageWork)
                return;


            ScrapPageWork action = new ScrapPageWork(fennevelArticle);
            if (bShowFennevelArticleData != null)
            {
                action.bShowFennevelArticleData = true;
                action.bShowFennevelArticleData_Prev = bShowFennevelArticleData.Value;
            }

            if (sizeOnPagePixel != null)
            {
                action.bsizeOnPagePixel = true;
                action.sizeOnPagePixel_Prev = sizeOnPagePixel.Value;
            }

            if (pointOnPagePixel != null)
            {
                action.bpointOnPagePixel = true;
                action.pointOnPagePixel_Prev = pointOnPagePixel.Value;
            }

            if (rectArticleCut != null)
            {
                action.brectArticleCut = true;
                action.rectArticleCut_Prev = rectArticleCut.Value;
            }


            // True marks an add, false a delete and null neither.
            if (bAddorDelete != null)
            {
                if(bAddorDelete == true)    // 추가 액션이면..
                    action.bAdd = true;
                else
                    action.bDelete = true; // 삭제 액션이면..
            }
            this.colPageTemplatePageWork.Add(action);
            this.colPageTemplatePageWork_Cancel.Clear();
        }


        public void DrawPreview(Size? finalSize = null)
        {

            // Pages other than the canvas's CurPage keep their existing Preview.
            if (!this.Equals(this.scrapCanvas.CurPage))
                return;

            if (finalSize == null)
                finalSize = new Size(this.scrapCanvas.ActualWidth, this.scrapCanvas.ActualHeight);

            if (finalSize.Value.Height == 0 || finalSize.Value.Width == 0)    // 캔버스 사이즈가 0 떄는 미리보기가 깨진다.. 리턴!!
                return;

            Size imageSize = new Size(160, 160);


            double ex = 0;
            double ey = 0;
            // iw is the page's width-to-height ratio and cw the box's, which is 1 for 160x160. The
            // page's longer side fills the box and the other side gets an equal margin on each
            // end.
            double iw = (double)nPageSizeWidth / (double)nPageSizeHeight;
            double cw = imageSize.Width / imageSize.Height;

            // imageSize is in double, so the margin is not truncated; a zero nPageSizeHeight
            // makes iw infinite.
            if (iw > cw)
                ey = (imageSize.Height - nPageSizeHeight * imageSize.Width / nPageSizeWidth) / 2;
            else
                ex = (imageSize.Width - nPageSizeWidth * imageSize.Height / nPageSizeHeight) / 2;

            // For example, an 800x600 page gives iw 1.33 > 1, ey = (160 - 600*160/800)/2 = 20, and
            // a 160x120 bitmap. A 600x800 page gives ex = 20 and a 120x160 bitmap.
            imageSize.Width -= ex * 2;
            imageSize.Height -= ey * 2;

            RenderTargetBitmap bmp = new RenderTargetBitmap(
                                             (int)imageSize.Width,
                                             (int)imageSize.Height,
                                             96, 96,
                                             PixelFormats.Pbgra32
                                             );
            DrawingVisual drawingvisual = new DrawingVisual();
            using (DrawingContext drawingcontext = drawingvisual.RenderOpen())
            {
                // The whole canvas is painted through a VisualBrush into a rectangle scaled by
                // ratX and ratY. These are the thumbnail size over ScrapEditPage's actual size,
                // and the rectangle is shifted by the field offset scaled the same way.
                VisualBrush visualbrush = new VisualBrush(this.scrapCanvas);
                double fieldOffsetX = this.scrapCanvas.dMinusFieldX - scrapCanvas.dCanvasMargin;
                double fieldOffsetY = this.scrapCanvas.dMinusFieldY - scrapCanvas.dCanvasMargin;
                double realWidth = this.scrapCanvas.ScrapEditPage.ActualWidth;
                double realHeight = this.scrapCanvas.ScrapEditPage.ActualHeight;
                double ratX = imageSize.Width / realWidth;
                double ratY = imageSize.Height / realHeight;
                drawingcontext.DrawRectangle(visualbrush, null, 
                    new Rect(fieldOffsetX * ratX, fieldOffsetY * ratY, 
                              finalSize.Value.Width*ratX, 
                              finalSize.Value.Height*ratY));
                // A DrawingVisual's content is committed only when its context closes, so Close
                // must come before Render.
                drawingcontext.Close();
                bmp.Render(drawingvisual);
            }
            this.Preview = BitmapFrame.Create(bmp);
        }


        public void SaveAsImageFile(string filepath, string ext, int dpi = 300, int quality = 100)
        {
            // Pixel size scales with dpi against WPF's 96. At the default 300, dxdy is 3.125 and
            // an 800x600 page becomes a 2500x1875 bitmap, which is still tagged 96 DPI.
            double dxdy = dpi / 96.0;
            Size canvaSize = new Size(this.nPageSizeWidth * dxdy , this.nPageSizeHeight * dxdy );

            RenderTargetBitmap bmp = new RenderTargetBitmap((int)canvaSize.Width, (int)canvaSize.Height, 96, 96, PixelFormats.Pbgra32);
            DrawingVisual drawingvisualPage = new DrawingVisual();
            DrawingContext drawingcontext = drawingvisualPage.RenderOpen();

            // White goes down first so areas left bare by the background and articles come out
            // white in the JPEG. The vertical background image is used when nRotate is 0 and the
            // horizontal one when it is 1; any other rotation or an empty path draws none.
            drawingcontext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(0, 0, canvaSize.Width, canvaSize.Height));


            // background 그리기
            if (this.nRotate == 0 && this.PageTemplatePageBackground.strPageTemplateVerImagePath != "")
                drawingcontext.DrawImage(ImageTools.BitmapImageFromFileNoCache(this.PageTemplatePageBackground.strPageTemplateVerImagePath), new Rect(0, 0, canvaSize.Width, canvaSize.Height));
            else if (this.nRotate == 1 && this.PageTemplatePageBackground.strPageTemplateHorImagePath != "")
                drawingcontext.DrawImage(ImageTools.BitmapImageFromFileNoCache(this.PageTemplatePageBackground.strPageTemplateHorImagePath), new Rect(0, 0, canvaSize.Width, canvaSize.Height));

            // Articles are drawn over the background in collection order, each scaled by dxdy.
            foreach (FennevelArticle dArticle in colScrapArticle)
            {
                dArticle.DrawOnDrawingContext(ref drawingcontext, dxdy, false, false, false);
            }

            drawingcontext.Close();
            bmp.Render(drawingvisualPage);

            using (MemoryStream stream = new MemoryStream())
            {
                // Output is always JPEG at quality 90, whatever ext says. ext is appended directly
                // to filepath, so it must carry its own dot, and File.Create replaces any existing
                // file.
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.QualityLevel = 90;
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                using (Stream s = File.Create(filepath + ext))
                {
                    encoder.Save(s);
                }
                bmp = null;
            }
        }

        

        /// <summary>
        /// Only the articles are drawn here, not the background. Each one receives the printable
        /// area, its margin and the page's pixel size and does its own scaling onto g.
        /// </summary>
        public void PrintImageFile(System.Drawing.Graphics g, Size szPntbleArea, Size szPntbleAreaMargine)
        {
            // 원본이미지 사이즈
            Size pageWorkSizePx = new Size(nPageSizeWidth, nPageSizeHeight); 



            foreach (FennevelArticle dArticle in colScrapArticle)
            {
                dArticle.DrawOnDrawingGraphics(g, szPntbleArea, szPntbleAreaMargine,
                    pageWorkSizePx, true, true, false, 0f);
            }
        }
    }
}
