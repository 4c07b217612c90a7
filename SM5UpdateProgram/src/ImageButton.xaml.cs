/*
 * A WPF button that draws itself from a sprite strip. SetImage cuts one image file into up to four
 * frames for the enabled, mouse-over, pressed and disabled looks. The dependency-property override
 * then swaps the template's Image source as those states change. When SetImage has run before the
 * template's text loads, TextContent_Loaded forces the first picture in and hides the text.
 * Without an enabled frame the button keeps its ordinary text look.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SM5UpdateProgram
{
    public partial class ImageButton : Button, INotifyPropertyChanged
    {
        /// <summary>
        /// Frames filled by SetImage. Any of them may stay null, and a null frame other than
        /// bitEnable falls back to bitEnable when shown.
        /// </summary>
        public BitmapSource bitEnable = null;
        public BitmapSource bitPressed = null;
        public BitmapSource bitOver = null;
        public BitmapSource bitDisable = null;
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public ImageButton()
        {
            InitializeComponent();

            // Template bindings resolve against the button's own properties, so its Content can
            // show as text inside the template.
            this.DataContext = this; //버튼에 텍스트 기능 적용.
        }

        /// <summary>
        /// With cut -1 the whole image becomes the enabled frame; otherwise frame i is the w-by-h
        /// rectangle at (x + w*i, y). Example: x 0, w 50, a 150-pixel-wide image and cut 4 give
        /// frames at 0, 50 and 100, and the fourth would end at 200, so it is skipped and
        /// bitDisable stays null.
        /// </summary>
        public void SetImage(int x, int y, int w, int h, string strImagePath, int cut = 4)
        {
            Util theUtil = new Util();
            // Cleared first so frames from an earlier call never mix with this image; a missing
            // file leaves all four null.
            bitEnable = bitPressed = bitOver = bitDisable = null;

            string _AbsPath = strImagePath;
            if(System.IO.File.Exists(_AbsPath) == true)
            {
                if (cut == -1)
                {
                    System.Drawing.Image m_oSrcImage = null;
                    BitmapImage bImage = null;
                    try
                    {
                        m_oSrcImage = System.Drawing.Image.FromFile(_AbsPath);
                        bImage = ImageTools.BitmapImageFromUri(new Uri(_AbsPath));
                    }
                    catch (Exception e)
                    {
                        // A load failure is only traced; bitEnable stays null and the button keeps
                        // its text look.
                        if (m_oSrcImage != null) { m_oSrcImage.Dispose(); m_oSrcImage = null; }
                        if (bImage != null) { bImage = null; }
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }

                    if (bImage != null)
                    {
                        if (w > bImage.PixelWidth)
                            w = bImage.PixelWidth;
                        if (h > bImage.PixelHeight)
                            h = bImage.PixelHeight;
                        bitEnable = bImage;
                    }
                }
                else
                {
                    // Loaded with OnLoad caching, so the file is not held open while the frames
                    // are cut.
                    BitmapImage bitImage = ImageTools.BitmapImageFromUri(new Uri(_AbsPath));
                    for (int i = 0; i < cut; i++)
                    {
                        // Only slices that lie wholly inside the image are cut. The height is
                        // clamped to the image height just below.
                        if (x + (w * (i + 1)) <= bitImage.PixelWidth)
                        {
                            if (h > bitImage.PixelHeight) { h = bitImage.PixelHeight; }
                            int ix = x + (w * i);
                            int iy = y;
                            int iw = w;
                            int ih = h;
                            // The strip's slice order is enabled, over, pressed, disabled; slices
                            // past the fourth are checked but never stored.
                            if (i == 0) //enable
                            {
                                bitEnable = new CroppedBitmap(bitImage, new Int32Rect(ix, iy, iw, ih));
                            }
                            else if (i == 1) //over
                            {
                                bitOver = new CroppedBitmap(bitImage, new Int32Rect(ix, iy, iw, ih));
                            }
                            else if(i == 2) //pressed
                            {
                                bitPressed = new CroppedBitmap(bitImage, new Int32Rect(ix, iy, iw, ih)); 
                            }
                            else if(i == 3) //disable
                            {
                                bitDisable = new CroppedBitmap(bitImage, new Int32Rect(ix, iy, iw, ih));
                            }
                        }
                    }

                    bitImage = null;

                }
            }
        }

        /// <summary>
        /// Shows the state image in the template's Image: disabled, pressed, mouse over or enabled,
        /// falling back to the enabled image where the strip has no slice for the state.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only these three state changes swap the picture, and only once an enabled frame
            // exists, so a button that never got SetImage keeps its template's look.
            if (bitEnable != null && (e.Property == IsEnabledProperty || e.Property == IsMouseOverProperty || e.Property == IsPressedProperty))
            {
                // Uses the first Image in the button's visual tree; when none is found, nothing
                // changes.
                Image image = FennevelTools.FindVisualChild<Image>(this, 0);
                if (image != null)
                {
                    image.Source = (!IsEnabled ? bitDisable : IsPressed ? bitPressed : IsMouseOver ? bitOver : null) ?? bitEnable;
                }
            }
        }

        private void TextContent_Loaded(object sender, RoutedEventArgs e)
        { //텍스트는 로딩 시점에 이미 버튼 내부 생성.이 시점을 이용해서 설정.
            if(bitEnable != null)
            {
                // Setting IsEnabled to false and back raises two IsEnabled changes, so the
                // override above sets the source for the current state.
                if(FennevelTools.FindVisualChild<Image>(this, 0).Source == null) //background 소스 없을때
                {
                    this.IsEnabled = false;
                    this.IsEnabled = true;
                }
                
                // The text is collapsed whenever an enabled frame exists, so only the picture
                // shows.
                FennevelTools.FindVisualChild<TextBlock>(this, 0).Visibility = Visibility.Collapsed; //background 텍스트
            }
        }
    }
}
