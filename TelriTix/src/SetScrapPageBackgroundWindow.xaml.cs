/*
 * Lets the user choose or clear the vertical and horizontal background image paths for a scrap
 * page, or for the default that settings supply. The constructor fills a working ScrapBackground,
 * either from the page being edited or from the setting's default paths. Init then binds two text
 * boxes to that object's two path properties. The choose handlers re-encode a picked image as a
 * JPEG in the scrap article folder and store the new path, while the delete handlers store an
 * empty path. After the dialog closes, the caller reads scrapBackground, ApplyAllPages and
 * DialogResult.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using DevExpress.Xpf.Core;
using Microsoft.Win32;

namespace TelriTix
{
    public partial class SetScrapPageBackgroundWindow : Window
    {
        /// <summary>
        /// This is the working object the dialog edits. It is public so the caller can read the
        /// chosen paths once the dialog returns true.
        /// </summary>
        public ScrapBackground scrapBackground;
        MainWindow window;
        /// <summary>
        /// True when editing the default background from settings rather than the current edit
        /// page. It decides where the starting paths come from and whether Apply asks about
        /// applying to all pages.
        /// </summary>
        bool defaultmode;

        /// <summary>
        /// Set to true only by Apply in page mode when the user answers Yes. It stays false in
        /// default mode.
        /// </summary>
        public Boolean ApplyAllPages;

        public SetScrapPageBackgroundWindow(MainWindow _window, bool _defaultmode)
        {
            // A theme failure is only traced, so the window still opens, just without this theme.
            try
            {
                var newTheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                newTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, newTheme);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            InitializeComponent();

            window = _window;
            defaultmode = _defaultmode;

            // A separate object is edited rather than the page's own. In page mode the page's
            // values are passed into it through CopyBackground.
            scrapBackground = new ScrapBackground(false);

            if (defaultmode == false)
            {
                // A page with no background object skips the copy, so the working object keeps the
                // state it was constructed with.
                if (ScrapPageUtil.CurrentEditPage.scrapPageBackground != null)
                {
                    scrapBackground.CopyBackground(ScrapPageUtil.CurrentEditPage.scrapPageBackground);
                }
            }
            else
            {
                //세팅에서 기본값 가져오기
                scrapBackground.strPageHorImagePath = window.setting.DefaultScrapPageHorBackgroundImagePath;
                scrapBackground.strPageVerImagePath = window.setting.DefaultScrapPageVerBackgroundImagePath;
            }



            // Init must run after scrapBackground is assigned, because the bindings take it as
            // their source; assigning a new object later would leave the text boxes bound to the
            // old one.
            Init();
        }

        private void btnSetDefault_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-020-B-0005");

            // Resets both paths to the setting's defaults at once. Nothing is handed back until
            // Apply closes the dialog with true.
            scrapBackground.strPageHorImagePath = window.setting.DefaultScrapPageHorBackgroundImagePath;
            scrapBackground.strPageVerImagePath = window.setting.DefaultScrapPageVerBackgroundImagePath;
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-020-B-0006");

            // Only page mode asks the question. Default mode closes directly with ApplyAllPages
            // left false.
            if (defaultmode == false)
            {
                if (MessageBoxResult.Yes == CustomMessageBox.Show("모든 페이지에 적용하시겠습니까? \r\n 현재 페이지에만 적용하시려면 '아니오'를 눌러주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                {
                    ApplyAllPages = true;
                }
            }

            // For a window opened with ShowDialog, setting DialogResult ends the modal loop, and
            // that value is what ShowDialog returns to the caller.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void BackgroundPageVerChooseButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "각종 이미지 파일 (*.png,*.jpg,*.bmp,*.gif)|*.png;*.jpg;*.bmp;*.gif|All Files|*.*";
            bool? result = ofd.ShowDialog(window); //창주인줘야 가운데에뜸 
            if (result == true)
            {
                try
                {
                    // The output name is a GUID plus .jpg inside the scrap article folder. The
                    // loop draws new names until one is unused, so an existing file is never
                    // overwritten.
                    string _filepath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                    while (File.Exists(_filepath))
                        _filepath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";

                    Bitmap bitmap = new Bitmap(ofd.FileName);
                    if (bitmap != null)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-020-B-0001");

                        // Forces 96 DPI so the saved copy has the same resolution whatever the
                        // source file declared.
                        if (bitmap.HorizontalResolution != 96.0F || bitmap.VerticalResolution != 96.0F)
                        {
                            // Image has non-default resolution; set to default
                            bitmap.SetResolution(96.0F, 96.0F);
                        }

                        System.Drawing.Imaging.ImageCodecInfo ici = ImageTools.GetEncoderInfo("image/jpeg");
                        // Quality 90 JPEG. PNG, GIF and BMP sources are all re-encoded to JPEG, so
                        // any transparency is lost.
                        EncoderParameter ep = new EncoderParameter(Encoder.Quality, ((long)90));
                        System.Drawing.Imaging.EncoderParameters eps = new System.Drawing.Imaging.EncoderParameters(1);
                        eps.Param[0] = ep;
                        bitmap.Save(_filepath, ici, eps);
                    }
                    // The path is stored only if loading and saving both succeed. On an exception
                    // the message is traced and the previous path stays.
                    scrapBackground.strPageVerImagePath = _filepath;
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.Message);
                }
            }
        }

        private void BackgroundPageVerDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
            {
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("E-020-B-0002");
            // Clearing stores an empty string. The JPEG written earlier stays on disk.
            scrapBackground.strPageVerImagePath = "";
        }

        private void BackgroundPageHorChooseButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "각종 이미지 파일 (*.png,*.jpg,*.bmp,*.gif)|*.png;*.jpg;*.bmp;*.gif|All Files|*.*";
            bool? result = ofd.ShowDialog(window); //창주인줘야 가운데에뜸 
            if (result == true)
            {
                try
                {
                    // Same steps as the vertical handler, but the result goes into the horizontal
                    // path.
                    string _filepath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";

                    Log4NetUtil.ActionLogWriteToFile("E-020-B-0003");
                    while (File.Exists(_filepath))
                        _filepath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";

                    Bitmap bitmap = new Bitmap(ofd.FileName);
                    if (bitmap != null)
                    {
                        if (bitmap.HorizontalResolution != 96.0F || bitmap.VerticalResolution != 96.0F)
                        {
                            // Image has non-default resolution; set to default
                            bitmap.SetResolution(96.0F, 96.0F);
                        }

                        System.Drawing.Imaging.ImageCodecInfo ici = ImageTools.GetEncoderInfo("image/jpeg");
                        EncoderParameter ep = new EncoderParameter(Encoder.Quality, ((long)90));
                        System.Drawing.Imaging.EncoderParameters eps = new System.Drawing.Imaging.EncoderParameters(1);
                        eps.Param[0] = ep;
                        bitmap.Save(_filepath, ici, eps);
                    }
                    scrapBackground.strPageHorImagePath = _filepath;
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.Message);
                }
            }
        }

        private void BackgroundPageHorDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
            {
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("E-020-B-0004");
            // Empty string clears the horizontal image. The bound text box shows the change
            // through the binding.
            scrapBackground.strPageHorImagePath = "";
        }

        public void Init()
        {
            // Binds by property name with the working object as source. TextBox.Text binds two-way
            // by default, so text typed into the box also updates the path when the box loses
            // focus.
            System.Windows.Data.Binding bindBackground = new System.Windows.Data.Binding("strPageVerImagePath");
            bindBackground.Source = scrapBackground;
            textBoxBackgroundPageVer.SetBinding(System.Windows.Controls.TextBox.TextProperty, bindBackground);

            bindBackground = new System.Windows.Data.Binding("strPageHorImagePath");
            bindBackground.Source = scrapBackground;
            textBoxBackgroundPageHor.SetBinding(System.Windows.Controls.TextBox.TextProperty, bindBackground);
        }
    }
}
