/*
 * Edits the page background settings of one scrap page through a WPF grid panel.
 * SetScrapBackground binds the panel's text boxes, sliders, combo box and check box to the given
 * ScrapBackground. It also binds the enabled state of the default and reset buttons to
 * multi-bindings that pair each of six background properties with the same property on the shared
 * default background or on an empty "none" background. The choose handlers re-encode a picked
 * image as a JPEG with a fresh GUID name in the scrap article folder and store that path. The
 * other handlers copy settings between the current, default and none backgrounds. Every handler
 * except the save button's returns early until a background has been set.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Pipes;
using System.Printing;
using System.Security.Policy;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    public partial class ScrapPageBackgroundGrid : Grid
    {
        /// <summary>
        /// The background bound to the panel. It stays null until SetScrapBackground is first
        /// called, which is why the handlers check it before acting.
        /// </summary>
        public ScrapBackground scrapBackground = null;

        /// <summary>
        /// Looked up through the window on every read rather than cached, so it needs the
        /// constructor to have found a MainWindow.
        /// </summary>
        private ScrapBackground scrapBackgroundDefault
        {
            get
            {
                return window.scrapData.scrapBackgroundDefault;
            }
        }

        /// <summary>
        /// Built with the false constructor argument. It is the source that the reset button copies
        /// from, and the comparison target that decides whether the reset button is enabled.
        /// </summary>
        private ScrapBackground scrapBackgroundNone = new ScrapBackground(false);

        /// <summary>
        /// Set to the first open MainWindow found in the constructor; it stays null if no
        /// MainWindow is open at that time.
        /// </summary>
        MainWindow window;
        public ScrapPageBackgroundGrid()
        {
            InitializeComponent();

            foreach (Window tempWin in Application.Current.Windows)
            {
                if (tempWin is MainWindow)
                {
                    window = tempWin as MainWindow;
                    break;
                }
            }
            
            // These ranges limit what the sliders can write into ImageSizeRatio and
            // ImageAlphaRatio through their two-way bindings.
            this.sliderBackgroundPageSize.Minimum = 0;
            this.sliderBackgroundPageSize.Maximum = 300;

            this.sliderBackgroundPageAlpha.Minimum = 0;
            this.sliderBackgroundPageAlpha.Maximum = 100;
        }

        public void SetScrapBackground(ScrapBackground _scrapBackground)
        {
            // Passing the same background again skips all rebinding. The argument must not be
            // null, because Equals is called on it.
            if(_scrapBackground.Equals(scrapBackground))
                return;

            scrapBackground = _scrapBackground;

            this.textBoxBackgroundPageVer.SetBinding(TextBox.TextProperty, new Binding("strPageVerImagePath") { Source = scrapBackground});
            this.textBoxBackgroundPageHor.SetBinding(TextBox.TextProperty, new Binding("strPageHorImagePath") { Source = scrapBackground });
            
            // The text box and the slider are both bound two-way to the same source property, so
            // editing either one updates the other through the source.
            this.textBoxBackgroundPageSize.SetBinding(TextBox.TextProperty, new Binding("ImageSizeRatio") { Mode = BindingMode.TwoWay, Source = scrapBackground });
            this.textBoxBackgroundPageAlpha.SetBinding(TextBox.TextProperty, new Binding("ImageAlphaRatio") { Mode = BindingMode.TwoWay, Source = scrapBackground });

            this.sliderBackgroundPageSize.SetBinding(Slider.ValueProperty, new Binding("ImageSizeRatio") { Mode = BindingMode.TwoWay, Source = scrapBackground });
            this.sliderBackgroundPageAlpha.SetBinding(Slider.ValueProperty, new Binding("ImageAlphaRatio") { Mode = BindingMode.TwoWay, Source = scrapBackground });

            // The selected index is stored directly as ImageDrawType, so the order of the combo
            // box items has to follow the order of the ImageDrawType values.
            this.BackgroundDrawTypeComboBox.SetBinding(Selector.SelectedIndexProperty, new Binding("ImageDrawType") { Mode = BindingMode.TwoWay, Source = scrapBackground });
            this.OffsetBackgroundCheckBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("bOffsetBackground") { Mode = BindingMode.TwoWay, Source = scrapBackground });

            // Twelve bindings in fixed pairs: for each of six properties, the current background's
            // value comes first and the default's value second, and AllVarNoEqual receives the
            // values in this order.
            MultiBinding mb = new MultiBinding();
            mb.Bindings.Add(new Binding("strPageVerImagePath") { Source = scrapBackground });
            // The default object is captured as the Source when this call runs. If
            // window.scrapData.scrapBackgroundDefault is later replaced, this binding keeps
            // pointing at the old object until SetScrapBackground runs again with a different
            // background.
            mb.Bindings.Add(new Binding("strPageVerImagePath") { Source = scrapBackgroundDefault });
            mb.Bindings.Add(new Binding("strPageHorImagePath") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("strPageHorImagePath") { Source = scrapBackgroundDefault });
            mb.Bindings.Add(new Binding("ImageSizeRatio") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("ImageSizeRatio") { Source = scrapBackgroundDefault });
            mb.Bindings.Add(new Binding("ImageAlphaRatio") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("ImageAlphaRatio") { Source = scrapBackgroundDefault });
            mb.Bindings.Add(new Binding("ImageDrawType") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("ImageDrawType") { Source = scrapBackgroundDefault });
            mb.Bindings.Add(new Binding("bOffsetBackground") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("bOffsetBackground") { Source = scrapBackgroundDefault });

            mb.Converter = new AllVarNoEqual();

            this.BackgroundDefaultButton.SetBinding(Button.IsEnabledProperty, mb);
            
            // Same layout as the default multi-binding, but each property is compared against
            // scrapBackgroundNone to drive the reset button.
            mb = new MultiBinding();
            mb.Bindings.Add(new Binding("strPageVerImagePath") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("strPageVerImagePath") { Source = scrapBackgroundNone });
            mb.Bindings.Add(new Binding("strPageHorImagePath") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("strPageHorImagePath") { Source = scrapBackgroundNone });
            mb.Bindings.Add(new Binding("ImageSizeRatio") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("ImageSizeRatio") { Source = scrapBackgroundNone });
            mb.Bindings.Add(new Binding("ImageAlphaRatio") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("ImageAlphaRatio") { Source = scrapBackgroundNone });
            mb.Bindings.Add(new Binding("ImageDrawType") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("ImageDrawType") { Source = scrapBackgroundNone });
            mb.Bindings.Add(new Binding("bOffsetBackground") { Source = scrapBackground });
            mb.Bindings.Add(new Binding("bOffsetBackground") { Source = scrapBackgroundNone });

            mb.Converter = new AllVarNoEqual();


            this.BackgroundReSetButton.SetBinding(Button.IsEnabledProperty, mb);
        }


        /// <summary>
        /// Clears the Ver image path to an empty string; the JPEG copied earlier stays in the scrap
        /// article folder.
        /// </summary>
        private void BackgroundPageVerDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;
            
            scrapBackground.strPageVerImagePath = "";
        }

        /// <summary>
        /// Copies the chosen image into the app's own folder instead of storing the user's original
        /// path.
        /// </summary>
        private void BackgroundPageVerChooseButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;

            OpenFileDialog file_dlg = new OpenFileDialog();

            file_dlg.Filter = "각종 이미지 파일 (*.png,*.jpg,*.bmp,*.gif)|*.png;*.jpg;*.bmp;*.gif|All Files|*.*";

            bool? result = file_dlg.ShowDialog(window);

            if (result == true)
            {
                try
                {
                    // The path is the scrap article folder, a separator, MakeGUID() and ".jpg". It
                    // is regenerated until no file with that name exists, so an existing file is
                    // never overwritten.
                    string dst = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";

                    while (File.Exists(dst))
                    {
                        dst = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                    }

                    // Any format that GDI+ can load is re-encoded as a JPEG whatever its source
                    // extension, so a transparent PNG loses its alpha channel.
                    Bitmap tempBitmap = new Bitmap(file_dlg.FileName);

                    if (tempBitmap != null)
                    {
                        int nW = tempBitmap.Width, nH = tempBitmap.Height;

                        ImageCodecInfo jgpEncoder = ImageTools.GetEncoderInfo("image/jpeg");

                        // JPEG quality 90 on the 0 to 100 encoder scale.
                        System.Drawing.Imaging.EncoderParameter eQuality = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)90);
                        EncoderParameters eParams = new System.Drawing.Imaging.EncoderParameters(1);
                        eParams.Param[0] = eQuality;

                        tempBitmap.Save(dst, jgpEncoder, eParams);
                    }

                    // Reached only if loading and saving succeed. Any exception is written to
                    // Trace and leaves the stored path unchanged.
                    scrapBackground.strPageVerImagePath = dst;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Clears the Hor image path; the copied file is kept on disk.
        /// </summary>
        private void BackgroundPageHorDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;
            
            scrapBackground.strPageHorImagePath = "";
        }

        /// <summary>
        /// Same flow as the Ver choose handler, except that the result goes to strPageHorImagePath.
        /// </summary>
        private void BackgroundPageHorChooseButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;
          
            OpenFileDialog file_dlg = new OpenFileDialog();

            file_dlg.Filter = "각종 이미지 파일 (*.png,*.jpg,*.bmp,*.gif)|*.png;*.jpg;*.bmp;*.gif|All Files|*.*";

            bool? result = file_dlg.ShowDialog(window);

            if (result == true)
            {
                try
                {
                    string dst = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";

                    while (File.Exists(dst))
                    {
                        dst = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                    }

                    Bitmap tempBitmap = new Bitmap(file_dlg.FileName);

                    if (tempBitmap != null)
                    {
                        int nW = tempBitmap.Width, nH = tempBitmap.Height;
                        
                        ImageCodecInfo jgpEncoder = ImageTools.GetEncoderInfo("image/jpeg");

                        System.Drawing.Imaging.EncoderParameter eQuality = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)90);
                        EncoderParameters eParams = new System.Drawing.Imaging.EncoderParameters(1);
                        eParams.Param[0] = eQuality;

                        tempBitmap.Save(dst, jgpEncoder, eParams);
                    }

                    scrapBackground.strPageHorImagePath = dst;
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// CopyBackground is called on the background that receives the values, with the source as
        /// its argument; every handler here uses that same direction.
        /// </summary>
        private void BackgroundDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;

            scrapBackground.CopyBackground(scrapBackgroundDefault);
        }

        private void SetBackgroundDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;

            // Order matters: the shared default is updated first, and each other page then copies
            // from the updated default.
            scrapBackgroundDefault.CopyBackground(scrapBackground);

            // The page equal to ScrapPageUtil.CurrentEditPage is skipped by the empty branch;
            // every other page in colScrapPage is overwritten with the new default.
            foreach (ScrapPage item in window.scrapData.colScrapPage)
            {
                if(item.Equals(ScrapPageUtil.CurrentEditPage))
                { }
                else
                {
                    item.scrapPageBackground.CopyBackground(scrapBackgroundDefault);
                }
            }
        }

        /// <summary>
        /// Only hides the panel. Edits have already reached scrapBackground through the bindings
        /// and handlers, so nothing more is written here.
        /// </summary>
        private void BackgroundSaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Copies the empty "none" background over the current one, which clears its image paths
        /// and other settings.
        /// </summary>
        private void BackgroundReSetButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
                return;

            scrapBackground.CopyBackground(scrapBackgroundNone);
        }
    }
}
