/*
 * Shows a notice as a local image, a downloaded image or a web page, in a box sized by the caller,
 * and lets the user close it or suppress it. The first constructor uses mode 0 for a local image
 * file and mode 1 for a web page. The second constructor reverses that numbering: mode 0 navigates
 * to a page, and mode 1 downloads the image into a per-user Temp folder before loading it. The
 * second constructor also prepares the per-user folder that the checkbox handler writes to. Both
 * constructors apply the theme before InitializeComponent, reset the browser to a blank page, give
 * the image and the browser the same box, and for the modes they handle show one and hide the
 * other.
 */
using System;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using System.IO;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Spreadsheet;

namespace TelriTix
{
    public partial class NoticeWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Only the first constructor reads this: 0 loads NoticeImgpath as an image and 1 navigates
        /// to NoticeHTMLUri; the second constructor switches on its own parameter instead.
        /// </summary>
        private int NoticeMode;

        private string NoticeImgpath = "";
        private string NoticeHTMLUri = "";
        /// <summary>
        /// Box size in device-independent units, shared by the image and the browser; 0 in either
        /// dimension tells the image modes to take both dimensions from the loaded image.
        /// </summary>
        private int NoticeWidth = 300;
        private int NoticeHeight = 300;

        /// <summary>
        /// Stays 1 unless the checkbox is enabled, in which case it takes the caller's day count.
        /// </summary>
        private int NoShowDay = 1;

        /// <summary>
        /// Section name in Notice.ini under which the suppress date is written.
        /// </summary>
        private string NoticeID = "";

        /// <summary>
        /// Filled only by the second constructor with the roaming AppData path plus two nested
        /// folders; a window built by the first constructor keeps it empty.
        /// </summary>
        private string ApplicationDataPath = "";

        public NoticeWindow(int _NoticeMode, string _NoticeImgpath = "", string _NoticeHTMLUri = "", int _NoticeWidth = 300, int _NoticeHeight = 300)
        {
            // If the theme cannot be created or applied, the error is only traced and construction
            // continues with InitializeComponent.
            try
            {
                var Themes1 = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                Themes1.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, Themes1);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            InitializeComponent();

            // Every window starts the browser at about:blank; only the page modes navigate away
            // from it.
            wbNotice.Navigate("about:blank");

            NoticeMode = _NoticeMode;
            NoticeImgpath = _NoticeImgpath;
            NoticeHTMLUri = _NoticeHTMLUri;
            NoticeWidth = _NoticeWidth;
            NoticeHeight = _NoticeHeight;
            
            if (NoticeMode == 0)
            {
                try
                {
                    // A missing or unreadable file is traced and the image stays empty, but the
                    // box is still sized and shown below.
                    var img = (System.Windows.Media.ImageSource)ImageTools.BitmapImageFromFileNoCache(NoticeImgpath);
                    imgNotice.Source = img;
                    
                    // Example: an image whose Width and Height are 640 and 480, passed with width
                    // 0, gives a 640 by 480 box; if only one dimension is 0, both are replaced.
                    if (NoticeWidth == 0 || NoticeHeight == 0)
                    {
                        NoticeWidth = (int)img.Width;
                        NoticeHeight = (int)img.Height;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                imgNotice.Width = NoticeWidth;
                imgNotice.Height = NoticeHeight;

                wbNotice.Width = NoticeWidth;
                wbNotice.Height = NoticeHeight;

                imgNotice.Visibility = System.Windows.Visibility.Visible;
                wbNotice.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (NoticeMode == 1)
            {
                imgNotice.Width = NoticeWidth;
                imgNotice.Height = NoticeHeight;

                wbNotice.Width = NoticeWidth;
                wbNotice.Height = NoticeHeight;

                imgNotice.Visibility = System.Windows.Visibility.Hidden;
                wbNotice.Visibility = System.Windows.Visibility.Visible;
                

                try
                {
                    // Navigation errors thrown here are only traced; the browser stays visible
                    // either way.
                    wbNotice.Navigate(NoticeHTMLUri);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }
        }


        public NoticeWindow(
            int _mode,
            string _NoticeID, 
            string _NoticeImgPath = "", 
            string _NoticeHTMLUri = "",
            int _NoticeWidth = 300,
            int _NoticeHeight = 300    ,
            bool _EnableNoShowCB = false,
            int _NoShowDay = 1
            )
        {
            try
            {
                var Themes1 = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                Themes1.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, Themes1);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            InitializeComponent();


            // Builds the per-user folder one level at a time and creates each level if it is
            // absent, so Notice.ini and the Temp cache can be written later.
            ApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            ApplicationDataPath = ApplicationDataPath + Path.DirectorySeparatorChar + "Fennevel";
            if (!Directory.Exists(ApplicationDataPath))
            {
                Directory.CreateDirectory(ApplicationDataPath);
            }
            ApplicationDataPath = ApplicationDataPath + Path.DirectorySeparatorChar + "TelriTix";
            if (!Directory.Exists(ApplicationDataPath))
            {
                Directory.CreateDirectory(ApplicationDataPath);
            }



            wbNotice.Navigate("about:blank");
            
            NoticeID = _NoticeID;
            NoticeHTMLUri =_NoticeHTMLUri;
            NoticeWidth = _NoticeWidth;
            NoticeHeight = _NoticeHeight;
            

            imgNotice.Width = NoticeWidth;
            imgNotice.Height = NoticeHeight;

            wbNotice.Width = NoticeWidth;
            wbNotice.Height = NoticeHeight;

            // Without _EnableNoShowCB, the checkbox keeps its XAML visibility and NoShowDay stays
            // 1. With it, a count above 1 replaces the label with one built from that count, and 7
            // gets its own fixed label; a count of 1 or less keeps the XAML label.
            if (_EnableNoShowCB)
            {
                NoShowDay = _NoShowDay;
                cbNoShow.Visibility = System.Windows.Visibility.Visible;
                if (_NoShowDay > 1)
                {
                    var str = _NoShowDay.ToString() + "일 동안 보지 않기";
                    if (_NoShowDay == 7)
                    {
                        str = "일주일 동안 보지 않기";
                    }
                    cbNoShow.Content = str;
                }
            }

            // Here mode 0 shows a web page; any value other than 0 or 1 leaves both controls at
            // their XAML visibility.
            if (_mode == 0)
            {
                try
                {
                    wbNotice.Navigate(NoticeHTMLUri);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                imgNotice.Visibility = System.Windows.Visibility.Hidden;
                wbNotice.Visibility = System.Windows.Visibility.Visible;
            }
            else if (_mode == 1)
            {
                try
                {
                    // The downloaded image is cached under a file name derived from
                    // _NoticeImgPath, so later calls with the same address skip the download.
                    if (!Directory.Exists(ApplicationDataPath + Path.DirectorySeparatorChar + "Temp"))
                        Directory.CreateDirectory(ApplicationDataPath + Path.DirectorySeparatorChar + "Temp");

                    // The name is the uppercase hex MD5 of the address's UTF-8 bytes, 32
                    // characters plus .jpg; a null address is hashed as empty, and DownloadFile
                    // then throws into the catch below.
                    var temppath = ApplicationDataPath + Path.DirectorySeparatorChar + "Temp" + Path.DirectorySeparatorChar + BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(_NoticeImgPath ?? ""))).Replace("-", "") + ".jpg";
                    // A file from an earlier run is reused as it is, without checking it against
                    // the address again.
                    if(!File.Exists(temppath))
                    {
                        System.Net.WebClient wc = new System.Net.WebClient();
                        wc.DownloadFile(_NoticeImgPath, temppath);
                    }

                    var img = (System.Windows.Media.ImageSource)ImageTools.BitmapImageFromFileNoCache(temppath);
                    imgNotice.Source = img;

                    if (NoticeWidth == 0 || NoticeHeight == 0)
                    {
                        NoticeWidth = (int)img.Width;
                        NoticeHeight = (int)img.Height;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    // Any failure in download or decoding closes the window once it has loaded.
                    Loaded += (s, ev) => Close();
                }

                // Visibility is set after the try, so the image control is shown whether or not
                // loading succeeded.
                imgNotice.Visibility = System.Windows.Visibility.Visible;
                wbNotice.Visibility = System.Windows.Visibility.Hidden;

            }
        }

        

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes today's date as an eight-digit year-month-day string under key NoShowCheckDate in
        /// the NoticeID section of Notice.ini, then closes the window.
        /// </summary>
        private void cbNoShow_Click(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Today;// ini파일 저장
            INI ininotice = new INI(ApplicationDataPath + Path.DirectorySeparatorChar + "Notice.ini", true);
            ininotice.SetString(NoticeID, "NoShowCheckDate", dt.ToString("yyyyMMdd"));
            Close();
        }

        /// <summary>
        /// The first mouse press anywhere in the window clears Topmost, so other windows can cover
        /// it afterwards; later presses change nothing.
        /// </summary>
        private void Window_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(this.Topmost)
            {
                this.Topmost = false;
            }
        }
    }
}
