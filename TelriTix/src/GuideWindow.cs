/*
 * Shows a modal step-through tutorial made of numbered JPEG images in the skin folder, with
 * previous, next and close buttons. Both constructors load the button images and the first
 * tutorial image. The second constructor also sets the titles, the image name prefix, the image
 * count and the button name quoted on close. The counter count runs from 1 to max_count, and each
 * file name is the prefix plus a two-digit number, so with the defaults image 3 is
 * tutorial_img03.jpg. Next is hidden on the last image and Prev on the first.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;

namespace TelriTix
{
    public partial class GuideWindow : Window, INotifyPropertyChanged
    {
        MainWindow win;
        bool isFirst;
        System.Windows.Media.Imaging.BitmapImage _image;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Current 1-based image number; max_count is the last reachable one.
        /// </summary>
        int count = 1;
        int max_count = 4;
        string skinfilename = "tutorial_img";
        string buttonname = "스크랩마스터 버튼 설명";

        /// <summary>
        /// Uses the default prefix, image count and button name; Prev starts hidden because the
        /// first image is shown.
        /// </summary>
        public GuideWindow(MainWindow _win, bool _IsFirst)
        {
            InitializeComponent();

            win = _win;

            isFirst = _IsFirst;

            this.btnGuideClose.SetImage(0, 0, 30, 30, win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuideClose.png", 1);

            this.btnGuidePrev.SetImage(0, 0, 70, 100, win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuidePrev.png", 1);
            this.btnGuideNext.SetImage(0, 0, 70, 100, win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuideNext.png", 1);

            this.btnGuidePrev.Visibility = Visibility.Hidden;
            string borderImageURI = win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + skinfilename + count.ToString("D2") + ".jpg";
            // ToString("D2") pads to two digits, so count 1 loads the prefix followed by 01.jpg.
            this.imageGuide.Source = ImageTools.BitmapImageFromUri(new Uri(borderImageURI)); 
        }

        public GuideWindow(MainWindow _win, bool _IsFirst, string _maintitle, string _subtitle, string _skinfilename, int _skincount, string _buttonname)
        {
            InitializeComponent();

            win = _win;

            isFirst = _IsFirst;

            // The caller's count becomes the last image number that Next can reach.
            max_count = _skincount;
            skinfilename = _skinfilename;
            buttonname = _buttonname;
            this.lbMainTitle.Content = _maintitle;
            this.lbSubTitle.Content = _subtitle;

            this.btnGuideClose.SetImage(0, 0, 30, 30, win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuideClose.png", 1);

            this.btnGuidePrev.SetImage(0, 0, 70, 100, win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuidePrev.png", 1);
            this.btnGuideNext.SetImage(0, 0, 70, 100, win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuideNext.png", 1);

            this.btnGuidePrev.Visibility = Visibility.Hidden;
            string borderImageURI = win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + skinfilename + count.ToString("D2") + ".jpg";
            this.imageGuide.Source = ImageTools.BitmapImageFromUri(new Uri(borderImageURI));
        }

        private void btnGuideClose_Click(object sender, RoutedEventArgs e)
        {
            // On a first-run display the user is told which button reopens the guide.
            if (isFirst)
                CustomMessageBox.Show("프로그램 우측 상단의 [" + buttonname + "] 버튼을 이용하여 다시 볼 수 있습니다.", Default.MESSAGEBOX_HEADER, true);
            imageGuide.Source = null;
            // Setting DialogResult works only on a window opened with ShowDialog and otherwise
            // throws InvalidOperationException; it also closes the window.
            this.DialogResult = true;
            this.Close();
            // Gives focus back to the main window once the guide is gone.
            win.Activate();
        }

        public System.Windows.Media.Imaging.BitmapImage GuideImage
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                OnPropertyChanged("GuideImage");
            }
        }

        private void Storyboard1_Completed(object sender, EventArgs e)
        {

        }

        private void Storyboard3_Completed(object sender, EventArgs e)
        {

        }

        private void btnGuidePrev_Click(object sender, RoutedEventArgs e)
        {
            // Stops at the first image so count never drops below 1.
            if (count == 1)
                return;
            count--;

            string borderImageURI = win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + skinfilename + count.ToString("D2") + ".jpg";
            this.imageGuide.Source = ImageTools.BitmapImageFromUri(new Uri(borderImageURI));

            if (count == 1)
            {
                this.btnGuidePrev.Visibility = Visibility.Hidden;
            }

            // After moving back there is always a later image, so Next is shown again.
            this.btnGuideNext.Visibility = Visibility.Visible;
        }

        private void btnGuideNext_Click(object sender, RoutedEventArgs e)
        {
            // Stops at max_count so count never passes the last image.
            if (count == max_count)
                return;
            count++;

            string borderImageURI = win.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + skinfilename + count.ToString("D2") + ".jpg";
            this.imageGuide.Source = ImageTools.BitmapImageFromUri(new Uri(borderImageURI));

            if (count == max_count)
            {
                this.btnGuideNext.Visibility = Visibility.Hidden;
            }
            // After moving forward there is always an earlier image, so Prev is shown again.
            this.btnGuidePrev.Visibility = Visibility.Visible;
        }
    }
}
