using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    /// <summary>
    /// The background of an edited page as a brush. canvas holds the page drawn white with the
    /// background image on it; visualBrush paints that canvas and is what the page and offset
    /// rectangles are filled with. SetScrapBackground ties it to a page and its background: the
    /// image follows the page's orientation through the Set...BackgroundBitmapImage converters,
    /// and the drawing follows the size, alpha and draw type of the background.
    /// </summary>
    public class ScrapEditPageBackgroundVisualBrush : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Target of the image multi-binding. Its value (whether the image changed) is not used.
        /// </summary>
        public static readonly DependencyProperty BackgroundImageChangedProperty =
            DependencyProperty.Register("BackgroundImageChanged", typeof(bool), typeof(ScrapEditPageBackgroundVisualBrush), new PropertyMetadata(false));

        public DrawingVisual canvas = new DrawingVisual();

        private VisualBrush _visualBrush;
        public VisualBrush visualBrush
        {
            get
            {
                return _visualBrush;
            }
        }

        private BitmapImage _ScrapEditPageBackgroundBitmapImage = null;
        public BitmapImage ScrapEditPageBackgroundBitmapImage
        {
            get
            {
                return _ScrapEditPageBackgroundBitmapImage;
            }
            set
            {
                _ScrapEditPageBackgroundBitmapImage = value;
                Redraw();
            }
        }

        /// <summary>
        /// The file the current image was loaded from, or "" without an image.
        /// </summary>
        public string ScrapEditPageBackgroundBitmapImageFile
        {
            get
            {
                if (_ScrapEditPageBackgroundBitmapImage == null || _ScrapEditPageBackgroundBitmapImage.UriSource == null)
                    return "";
                return _ScrapEditPageBackgroundBitmapImage.UriSource.LocalPath;
            }
        }

        private ScrapBackground scrapBackground = null;
        private INotifyPropertyChanged page = null;
        private Func<int> PageWidth = null;
        private Func<int> PageHeight = null;

        /// <summary>
        /// Scrap page: the portrait image is preferred on an unrotated page and the landscape one
        /// otherwise, each falling back to the other.
        /// </summary>
        public void SetScrapBackground(ScrapBackground bg, ScrapPage scrapPage, int nIndex)
        {
            Attach(bg, scrapPage, () => scrapPage.nPageSizeWidth, () => scrapPage.nPageSizeHeight,
                "strPageVerImagePath", "strPageHorImagePath", new SetScrapEditPageBackgroundBitmapImage());
        }

        /// <summary>
        /// Cover page: the cover image of the page's orientation, with no fallback.
        /// </summary>
        public void SetScrapBackground(ScrapBackground bg, CoverPage coverPage, CoverCanvas coverCanvas)
        {
            Attach(bg, coverPage, () => coverPage.nPageSizeWidth, () => coverPage.nPageSizeHeight,
                "strCoverVerImagePath", "strCoverHorImagePath", new SetCoverPageBackgroundBitmapImage());
        }

        /// <summary>
        /// Page template: the template image of the page's orientation, with no fallback.
        /// </summary>
        public void SetScrapBackground(ScrapBackground bg, PageTemplatePage templatePage, PageTemplateCanvas templateCanvas)
        {
            Attach(bg, templatePage, () => templatePage.nPageSizeWidth, () => templatePage.nPageSizeHeight,
                "strPageTemplateVerImagePath", "strPageTemplateHorImagePath", new SetPageTemplatePageBackgroundBitmapImage());
        }

        private void Attach(ScrapBackground bg, INotifyPropertyChanged _page, Func<int> _PageWidth, Func<int> _PageHeight, string strVerPath, string strHorPath, IMultiValueConverter converter)
        {
            if (scrapBackground != null)
                scrapBackground.PropertyChanged -= Source_PropertyChanged;
            if (page != null)
                page.PropertyChanged -= Source_PropertyChanged;

            scrapBackground = bg;
            page = _page;
            PageWidth = _PageWidth;
            PageHeight = _PageHeight;
            scrapBackground.PropertyChanged += Source_PropertyChanged;
            page.PropertyChanged += Source_PropertyChanged;

            MultiBinding mb = new MultiBinding();
            mb.Bindings.Add(new Binding() { Source = this });
            mb.Bindings.Add(new Binding(strVerPath) { Source = bg });
            mb.Bindings.Add(new Binding(strHorPath) { Source = bg });
            mb.Bindings.Add(new Binding("nRotate") { Source = _page });
            mb.Converter = converter;
            mb.Mode = BindingMode.OneWay;
            BindingOperations.SetBinding(this, BackgroundImageChangedProperty, mb);

            Redraw();
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "nPageSizeWidth":
                case "nPageSizeHeight":
                case "ImageSizeRatio":
                case "ImageAlphaRatio":
                case "ImageDrawType":
                    Redraw();
                    break;
            }
        }

        /// <summary>
        /// Draws the page white and the image on it, centred, at ImageSizeRatio percent of the
        /// page and ImageAlphaRatio percent opacity. Draw type 0 stretches the image over the page
        /// as the exports do; any other type keeps the image's aspect ratio.
        /// </summary>
        private void Redraw()
        {
            if (PageWidth == null || PageWidth() <= 0 || PageHeight() <= 0)
                return;
            double dPageWidth = PageWidth();
            double dPageHeight = PageHeight();

            using (DrawingContext dc = canvas.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, dPageWidth, dPageHeight));

                BitmapImage image = _ScrapEditPageBackgroundBitmapImage;
                if (image != null && scrapBackground != null)
                {
                    double dRatio = scrapBackground.ImageSizeRatio / 100.0;
                    double dWidth = dPageWidth;
                    double dHeight = dPageHeight;
                    if (scrapBackground.ImageDrawType != 0 && image.PixelWidth > 0 && image.PixelHeight > 0)
                    {
                        double dFit = Math.Min(dPageWidth / image.PixelWidth, dPageHeight / image.PixelHeight);
                        dWidth = image.PixelWidth * dFit;
                        dHeight = image.PixelHeight * dFit;
                    }
                    dWidth *= dRatio;
                    dHeight *= dRatio;

                    dc.PushOpacity(scrapBackground.ImageAlphaRatio / 100.0);
                    dc.DrawImage(image, new Rect((dPageWidth - dWidth) / 2, (dPageHeight - dHeight) / 2, dWidth, dHeight));
                    dc.Pop();
                }
            }

            // A new brush on every drawing makes the bound rectangles take it up.
            _visualBrush = new VisualBrush(canvas) { Stretch = Stretch.Fill };
            OnPropertyChanged("visualBrush");
        }
    }
}
