/*
 * Holds one page of a scrap: its size, margins, rotation, background settings and the articles
 * placed on it, and reports every change through PropertyChanged. Most change notices are also
 * passed up to the owning Scrap as a "colScrapPage" change, so views bound to the page list
 * refresh too. The page can be rendered in two ways: SaveAsImageFile draws it with WPF into a JPEG
 * file, and PrintScrapPage draws it with GDI+ onto a printer Graphics. Both pick the background
 * image the same way, draw articles in the order given by colSortedScrapArticles, and then add a
 * page number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using Brush = System.Drawing.Brush;
using Brushes = System.Windows.Media.Brushes;
using Size = System.Windows.Size;

namespace TelriTix
{
    public class ScrapPage : INotifyPropertyChanged
    {
        Util util = new Util();    // UTIL 함수를 import 함
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Owning scrap; set first in the constructor and read by index, OnPropertyChanged and
        /// PrintScrapPage, so the page cannot work without it.
        /// </summary>
        private Scrap scrapData = null;
        public int nMaxZorder = 0;

        ScrapBackground _scrapPageBackground = new ScrapBackground(false);

        System.Windows.Size _OffsetLeftTop = new System.Windows.Size(37, 37);
        System.Windows.Size _OffsetRightBottom = new System.Windows.Size(37, 37);

        /// <summary>
        /// Raises the event only when someone is subscribed. Changes to anything other than index
        /// and isSelected are forwarded to the owning scrap, so a selection or renumbering does not
        /// make the whole page list look changed.
        /// </summary>
        public void OnPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
                if (propName != "index" && propName != "isSelected")
                    this.scrapData.OnPropertyChanged("colScrapPage");

            }
        }

        
        public ScrapBackground scrapPageBackground
        {
            get => _scrapPageBackground;
            set
            {
                _scrapPageBackground = value;
                OnPropertyChanged("scrapPageBackground");
            }
        }
        private bool _IsPageTemplateApply;
        /// <summary>
        /// Copies the flag into the background object and raises both names, so bindings on
        /// scrapPageBackground refresh as well.
        /// </summary>
        public bool IsPageTemplateApply
        {
            get => _IsPageTemplateApply;
            set
            {
                _IsPageTemplateApply = value;
                scrapPageBackground.bPageTemplateApply = value;
                OnPropertyChanged("IsPageTemplateApply");
                OnPropertyChanged("scrapPageBackground");
            }
        }
        private bool _isSelected;
        public bool isSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("isSelected");
                
            }
        }
        
        /// <summary>
        /// Computed from the page's place in the owner's page list, so it is 1-based: the first
        /// page gives "1". A page not in the list gives "0" because IndexOf returns -1. The setter
        /// ignores assigned values.
        /// </summary>
        public String index
        {
            get => (scrapData.colScrapPage.IndexOf(this) + 1).ToString();

            set { }
        }

        BitmapSource _preview;
        public BitmapSource Preview
        {
            get => _preview;
            set
            {
                _preview = value;
                OnPropertyChanged("Preview");
            }
        }

        int _nRotate = 0;   // 0 (가로형), 90 or 270 (세로형)
        public int nRotate
        {
            get => _nRotate;
            set
            {
                _nRotate = value;
                OnPropertyChanged("nRotate");
            }
        }

        int _nPageSizeWidth = 1122;
        public int nPageSizeWidth
        {
            get => _nPageSizeWidth;
            set
            {
                _nPageSizeWidth = value;
                OnPropertyChanged("nPageSizeWidth");
            }
        }

        int _nPageSizeHeight = 792;
        public int nPageSizeHeight
        {
            get => _nPageSizeHeight;
            set
            {
                _nPageSizeHeight = value;
                OnPropertyChanged("nPageSizeHeight");
            }
        }

        public System.Windows.Size OffsetLeftTop
        {
            get => _OffsetLeftTop;
            set
            {
                _OffsetLeftTop = value;
                OnPropertyChanged("OffsetLeftTop");
            }
        }

        public System.Windows.Size OffsetRightBottom
        {
            get => _OffsetRightBottom;
            set
            {
                _OffsetRightBottom = value;
                OnPropertyChanged("OffsetRightBottom");
            }
        }

        /// <summary>
        /// Articles placed on this page; this list is the one drawn by both render methods, after
        /// filtering and sorting.
        /// </summary>
        public ObservableCollection<FennevelArticle> _colScrapArticle = new ObservableCollection<FennevelArticle>();
        /// <summary>
        /// Assigning a new collection hooks the change handler onto it before the change is
        /// announced.
        /// </summary>
        public ObservableCollection<FennevelArticle> colScrapArticle {
            get => _colScrapArticle;
            set {
                _colScrapArticle = value;
                _colScrapArticle.CollectionChanged -= _colScrapArticle_CollectionChanged;
                _colScrapArticle.CollectionChanged += _colScrapArticle_CollectionChanged;
                OnPropertyChanged("colScrapArticle");
            }
        }

        private void _colScrapArticle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action.Equals(NotifyCollectionChangedAction.Add))
            {
                var newArticle = e.NewItems[0];
            }
        }

        public ObservableCollection<FennevelArticle> _colScrapArticleThumb = new ObservableCollection<FennevelArticle>();
        public ObservableCollection<FennevelArticle> colScrapArticleThumb
        {
            get => _colScrapArticleThumb;
            set
            {
                _colScrapArticleThumb = value;
                OnPropertyChanged("colScrapArticleThumb");
            }
        }

        /// <summary>
        /// Builds a new list on each read: it leaves out articles whose parent is in SubTitle mode
        /// and sorts the rest by z-order, so later entries are drawn over earlier ones. If the
        /// comparer throws, the error is only traced and the list is still returned.
        /// </summary>
        public List<FennevelArticle> colSortedScrapArticles
        {
            get
            {
                List<FennevelArticle> cs = new List<FennevelArticle>();
                foreach (FennevelArticle da in _colScrapArticle)
                {
                    if (da.ParentArticle.nArticleMode != ArticleMode.SubTitle)
                    {
                        cs.Add(da);
                    }
                }
                try
                {
                    cs.Sort(new FennevelArticleZOrderComparer());
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                return cs;
            }
        }

        /// <summary>
        /// w and h become the page size in pixels, and the four offsets become the margin sizes.
        /// scrapData must be set before anything else, because the background is copied from the
        /// scrap's default background. The copy keeps this page's own background object, so later
        /// edits to one do not replace the other.
        /// </summary>
        public ScrapPage(int w, int h, Scrap _scrapData, 
            int offsetLeft, int offsetTop, int offsetRight, int offsetBottom)
        {
            scrapData = _scrapData;
            scrapPageBackground.CopyBackground(scrapData.scrapBackgroundDefault);
            nPageSizeWidth = w;
            nPageSizeHeight = h;
            OffsetLeftTop = new System.Windows.Size(offsetLeft, offsetTop);
            OffsetRightBottom = new System.Windows.Size(offsetRight, offsetBottom);

            _colScrapArticle.CollectionChanged += _colScrapArticle_CollectionChanged;
        }

        /// <summary>
        /// index has no stored value, so after pages are added, removed or moved, callers call this
        /// to make bindings read the new position.
        /// </summary>
        public void RefreshIndex()
        {
            OnPropertyChanged("index");
        }

        /// <summary>
        /// Renders the page at the requested dpi and writes it as a JPEG to filepath + ext.
        /// </summary>
        public void SaveAsImageFile(string filepath, string ext, bool bHighlight, bool bOutline, bool bPageIndex, int dpi = 200, int quality = 100)
        {
            // Page sizes are in 96-dpi units, so everything is scaled by dpi/96. With dpi 200 a
            // 1122 x 792 page becomes 2337 x 1650 pixels, since 2337.5 is truncated by the int
            // cast.
            double scale = ((double)dpi) / 96;

            Size backSize = new Size(nPageSizeWidth * scale, nPageSizeHeight * scale);
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)backSize.Width, (int)backSize.Height, 96, 96, PixelFormats.Pbgra32);
            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();
            // A white fill first, so areas not covered by a background or article come out white
            // rather than transparent.
            dc.DrawRectangle(new SolidColorBrush(Colors.White), null, new System.Windows.Rect(0, 0, backSize.Width, backSize.Height));

            Size szImageSize = new Size(0, 0);
            int imageDrawType = this.scrapPageBackground.ImageDrawType;

            string backgroundpath = "";

            // With nRotate 0 the vertical path is used unless it is empty and the horizontal one
            // is not; for any other rotation the horizontal path is used unless it is empty and
            // the vertical one is not. Each orientation therefore falls back to the other image.
            // If both are empty the path stays empty, File.Exists fails and no background is
            // drawn.
            if (this.nRotate == 0 ) {
                if (this.scrapPageBackground.strPageVerImagePath == "" && this.scrapPageBackground.strPageHorImagePath != "") {
                    backgroundpath = this.scrapPageBackground.strPageHorImagePath;
                } else {
                    backgroundpath = this.scrapPageBackground.strPageVerImagePath;
                }
            } else {
                if(this.scrapPageBackground.strPageHorImagePath == "" && this.scrapPageBackground.strPageVerImagePath != "") {
                    backgroundpath = this.scrapPageBackground.strPageVerImagePath;
                } else  {
                    backgroundpath = this.scrapPageBackground.strPageHorImagePath;
                }
            }
            try
            {
                if (System.IO.File.Exists(backgroundpath))
                {
                    BitmapImage bmpimg = ImageTools.BitmapImageFromUri(new System.Uri(backgroundpath));

                    // The background is stretched to the whole page, whatever the image's own
                    // aspect ratio.
                    dc.DrawImage(bmpimg, new System.Windows.Rect(0, 0, backSize.Width, backSize.Height));
                    bmpimg = null;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            // Articles are drawn after the background in z-order, each at the same scale as the
            // page.
            foreach (FennevelArticle da in this.colSortedScrapArticles)
            {
                da.DrawOnDrawingContext(ref dc, scale, bHighlight, true, bOutline);
            }

            // The number is drawn as, for example, "- 3 -" in Verdana at 12 * scale. It starts 10
            // * scale left of the centre and 25 * scale above the bottom edge.
            if (bPageIndex)
            {
                FormattedText pagenumber = new FormattedText(
                        "- " + this.index.ToString() + " -",
                        CultureInfo.GetCultureInfo("en-us"),
                        System.Windows.FlowDirection.LeftToRight,
                        new Typeface("Verdana"),
                        12 * scale,
                        Brushes.Black);

                System.Windows.Point poi = new System.Windows.Point(backSize.Width / 2 - 10 * scale, backSize.Height - 25 * scale);
                dc.DrawText(pagenumber, poi);
            }

            // The drawing context must be closed before RenderTargetBitmap.Render, or the visual
            // has no content to render.
            dc.Close();

            rtb.Render(dv);

            MemoryStream stream = new MemoryStream();

            using (stream)
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.QualityLevel = 90;
                encoder.Frames.Add(BitmapFrame.Create(rtb));

                //Save to file
                using (var fileStream = File.Create(filepath + ext))
                {
                    encoder.Save(fileStream);
                }
                stream = null;
                rtb = null;
            }
            dc = null;
            rtb = null;
        }

        /// <summary>
        /// Prints the page into a printable area. szPntbleAreaMargin is split in half to give the
        /// offset passed to each article. The page number is formatted from _setting, while the
        /// rotation direction is read from the owning window's settings.
        /// </summary>
        public void PrintScrapPage(Graphics g, Size szPntbleArea, Size szPntbleAreaMargin,
                                    bool HighlightPrintEnable, bool PageNumberPrintEnable, int PageNumberPrintStartOffset,
                                    bool bOutLineArticle, float fLeftMargin, SettingData _setting)
        {
            Size szImageSize = new Size((double)nPageSizeWidth, (double)nPageSizeHeight);

            Size szGabOffsetSize = new Size(0, 0);

            szGabOffsetSize.Width = szPntbleAreaMargin.Width / 2;
            szGabOffsetSize.Height = szPntbleAreaMargin.Height / 2;
            int imageDrawType = this.scrapPageBackground.ImageDrawType;

            string backgroundpath = "";

            if (this.nRotate == 0)
            {
                if (this.scrapPageBackground.strPageVerImagePath == "" && this.scrapPageBackground.strPageHorImagePath != "")
                {
                    backgroundpath = this.scrapPageBackground.strPageHorImagePath;
                }
                else
                {
                    backgroundpath = this.scrapPageBackground.strPageVerImagePath;
                }
            }
            else
            {
                if (this.scrapPageBackground.strPageHorImagePath == "" && this.scrapPageBackground.strPageVerImagePath != "")
                {
                    backgroundpath = this.scrapPageBackground.strPageVerImagePath;
                }
                else
                {
                    backgroundpath = this.scrapPageBackground.strPageHorImagePath;
                }
            }
            try
            {
                
                // The background is first drawn into a bitmap the size of the printable area,
                // where it can be rotated, and that bitmap is then drawn at the top left of g.
                if (System.IO.File.Exists(backgroundpath))
                {
                    BitmapImage bitmapImage = ImageTools.BitmapImageFromUri(new System.Uri(backgroundpath));

                    System.Drawing.Bitmap bmpimg = ImageTools.BitmapImage2Bitmap(bitmapImage);

                    Bitmap bmpimgRot = new Bitmap((int)szPntbleArea.Width, (int)szPntbleArea.Height);

                    using (Graphics mygr = Graphics.FromImage(bmpimgRot))
                    {
                        // For rotated pages the image is turned a quarter turn: -90 degrees when
                        // bRotatePagePrintDirectionLeft is true, +90 otherwise. The scale swaps
                        // the axis ratios so the turned image still fills the area: for an 800 x
                        // 1100 area x is scaled by 1.375 and y by about 0.727. The translate moves
                        // the turned image back into view.
                        if (nRotate!=0)
                        {
                            // 세로형이면 background 회전
                            int nRotateInversed = 0;
                            if (scrapData.window.setting.bRotatePagePrintDirectionLeft == false) nRotateInversed = 1;

                            if (nRotateInversed == 0)
                            {
                                mygr.RotateTransform(-90);
                                mygr.ScaleTransform((float)szPntbleArea.Height / (float)szPntbleArea.Width, (float)szPntbleArea.Width / (float)szPntbleArea.Height);
                                mygr.TranslateTransform(-(float)szPntbleArea.Width, 0);
                            }
                            else
                            {
                                mygr.RotateTransform(90);
                                mygr.ScaleTransform((float)szPntbleArea.Height / (float)szPntbleArea.Width, (float)szPntbleArea.Width / (float)szPntbleArea.Height);
                                mygr.TranslateTransform(0, -(float)szPntbleArea.Height);
                            }
                        }
                        mygr.DrawImage(bmpimg, new Rectangle(0, 0, (int)szPntbleArea.Width, (int)szPntbleArea.Height));
                    }

                    g.DrawImage(bmpimgRot, new PointF(0, 0));

                }
            }
            catch (Exception e)
            {
                // A failed background is logged with the HResult as eight hex digits plus the
                // exception details, and printing goes on with the articles.
                Trace.WriteLine(e.Message);

                UInt32 nErrorCode = (UInt32)e.HResult;
                string strMessage = "ScrapPage.PrintScrapPage() Error Message : " + e.Message + " (code : 0x" + nErrorCode.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());
            }
            // Articles are drawn straight onto g in z-order, on top of the background.
            foreach (FennevelArticle da in this.colSortedScrapArticles)
            {
                da.DrawOnDrawingGraphics(g, szPntbleArea, szGabOffsetSize, szImageSize, 
                                         HighlightPrintEnable, true, bOutLineArticle, fLeftMargin);
            }
            // 페이지 넘버 그리기
            int nCurPage = int.Parse(this.index) - PageNumberPrintStartOffset;
            // Pages whose position is at or below PageNumberPrintStartOffset get no number, and
            // neither page number nor total counts them. For example, index 3 with offset 1 in a
            // 10-page scrap gives current 2 and total 9. With a format "CUR / TOT" this prints "2
            // / 9".
            int nTotalPage = this.scrapData.colScrapPage.Count - PageNumberPrintStartOffset;
            if (PageNumberPrintEnable && nCurPage > 0 && nTotalPage > 0)
            {
                double fRate = 1;
                float fImageGabOffset, fActualTEXTWidth, fActualTEXTTop, fTEXTOffset;
                System.Drawing.StringFormat pageNumFormat = new System.Drawing.StringFormat();
                pageNumFormat.Alignment = StringAlignment.Center;
                pageNumFormat.LineAlignment = StringAlignment.Near;

                string pageNumText, FontName;
                int nFontSize;
                System.Drawing.Font pageNumFont;
                RectangleF pageNumRect;
                Brush pageNumBrush;
                // Unrotated pages scale the number by page height / 1122. A 792-high page gives a
                // rate of about 0.706, so a bottom margin of 50 becomes a band about 21.2 high and
                // a font size of 10 becomes about 7.06.
                if (nRotate == 0)
                {
                    fRate = (double)szImageSize.Height / (double)1122;
                    fImageGabOffset = (float)(_setting.PageNumberBottomMargin * 0.6f * fRate);  // 페이지넘버 입력구간 간격 (화면 흰색구간)
                    fActualTEXTWidth = (float)(szPntbleArea.Width - fImageGabOffset * 2 - szGabOffsetSize.Width * 2); // 페이지 폭으로 좌 우 마진 제거
                    // The text box is the band along the bottom of the printable area, one band
                    // height tall. Its width is the printable width minus one band height and the
                    // printable margin on each side, and the text is centred in it and shifted
                    // right by fLeftMargin.
                    fActualTEXTTop = (float)(szPntbleArea.Height - fImageGabOffset);  // 페이지넘버 입력위치의 진짜 상단을 구하기 위해서 필요
                    fTEXTOffset = (float)((szPntbleArea.Width - fActualTEXTWidth) / 2);

                    pageNumText = _setting.PageNumberFormat;
                    // "CUR" is replaced before "TOT", each by plain numbers, so any other text in
                    // the format is printed as written.
                    pageNumText = pageNumText.Replace("CUR", nCurPage.ToString());
                    pageNumText = pageNumText.Replace("TOT", nTotalPage.ToString());
                    FontName = _setting.PageNumberFontName;
                    nFontSize = _setting.PageNumberFontSize;

                    pageNumFont = new System.Drawing.Font(FontName, (float)((float)nFontSize * fRate));
                    pageNumRect = new RectangleF(fTEXTOffset+fLeftMargin, fActualTEXTTop, fActualTEXTWidth, fImageGabOffset);
                    pageNumBrush = new SolidBrush(_setting.PageNumberFontColor);

                    g.DrawString(pageNumText, pageNumFont, pageNumBrush, pageNumRect, pageNumFormat);
                }
                else
                {
                    // Rotated pages measure along the other axis: the rate uses page width / 1122,
                    // and the box is laid out with printable height and width swapped. The whole
                    // Graphics is then turned so the number follows the rotated page.
                    fRate = (double)szImageSize.Width / (double)1122;
                    fImageGabOffset = (float)(_setting.PageNumberBottomMargin * 0.6f * fRate);  // 페이지넘버 입력구간 간격 (화면 흰색구간)
                    fActualTEXTWidth = (float)(szPntbleArea.Height - fImageGabOffset * 2 - szGabOffsetSize.Height * 2); // 페이지 폭으로 좌 우 마진 제거
                    fActualTEXTTop = (float)(szPntbleArea.Width - fImageGabOffset);  // 페이지넘버 입력위치의 진짜 상단을 구하기 위해서 필요
                    fTEXTOffset = (float)((szPntbleArea.Height - fActualTEXTWidth) / 2);

                    pageNumText = _setting.PageNumberFormat;
                    pageNumText = pageNumText.Replace("CUR", nCurPage.ToString());
                    pageNumText = pageNumText.Replace("TOT", nTotalPage.ToString());
                    FontName = _setting.PageNumberFontName;
                    nFontSize = _setting.PageNumberFontSize;

                    pageNumFont = new System.Drawing.Font(FontName, (float)((float)nFontSize * fRate));
                    pageNumRect = new RectangleF(fTEXTOffset + fLeftMargin, fActualTEXTTop, fActualTEXTWidth, fImageGabOffset);
                    pageNumBrush = new SolidBrush(_setting.PageNumberFontColor);

                    // 세로형이면 페이지 번호 회전
                    int nRotateInversed = 0;
                    if (scrapData.window.setting.bRotatePagePrintDirectionLeft == false) nRotateInversed = 1;

                    // The turn uses the same setting and direction as the background rotation, so
                    // the number lines up with the rotated background.
                    if (nRotateInversed == 0)
                    {
                        g.RotateTransform(-90);
                        g.TranslateTransform(-(float)szPntbleArea.Height, 0);
                    }
                    else
                    {
                        g.RotateTransform(90);
                        g.TranslateTransform(0, -(float)(szPntbleArea.Width + fImageGabOffset));
                    }

                    g.DrawString(pageNumText, pageNumFont, pageNumBrush, pageNumRect, pageNumFormat);
                    // Clears every transform on g, so nothing drawn on g afterwards is rotated.
                    // Any transform g had before this call is also cleared. The unrotated branch
                    // applies no transform, so it needs no reset.
                    g.ResetTransform();
                }
            }
        }
    }
}
