/*
 * A notice panel that shows either an image file or a web page in an embedded browser, with a
 * close button and an optional check box for hiding the notice for some days. The hide choice is
 * stored per notice ID in Notice.ini, in a folder under the roaming ApplicationData folder.
 * Clicking the check box saves today's date. On Loaded, the panel hides itself if fewer than
 * NoShowDay days have passed since that date. Whenever the panel hides, it asks its parent
 * NoticeMultiWindow, if one was given, to drop it, so the parent can close once no panels remain.
 */
using DevExpress.Xpf.Core;
using log4net;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    /// <summary>
    /// NoticeGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticeGrid : Grid
    {
        /// <summary>
        /// 0 shows the image and 1 shows the HTML page. Any other value leaves both controls with
        /// their XAML visibility.
        /// </summary>
        private int NoticeMode;
        /// <summary>
        /// Used as the section name in Notice.ini, so each notice ID keeps its own saved date.
        /// </summary>
        private string NoticeID = "";
        private string NoticeImgpath = "";
        private string NoticeHTMLUri = "";
        /// <summary>
        /// Days a checked notice stays hidden. It stays 1 unless the check box is enabled.
        /// </summary>
        private int NoShowDay = 1;
        private ColumnDefinition ParentGridColumn;
        private NoticeMultiWindow ParentWindow;
        private String ApplicationDataPath = "";

        public NoticeGrid(int _NoticeMode, string _NoticeID, string _NoticeHTMLUri, string _NoticeImgpath, Boolean _EnableNoShowCB = false, int _NoShowDay = 1, NoticeMultiWindow _ParentWindow = null)
        {
            InitializeComponent();

            // Both folder levels are created if missing, so the Notice.ini path built from
            // ApplicationDataPath points into an existing directory.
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

            wbNotice.Navigate("about:blank"); //한글입력 안되는 문제 해결방안

            this.NoticeMode = _NoticeMode;
            this.NoticeID = _NoticeID;
            this.NoticeImgpath = _NoticeImgpath;
            this.NoticeHTMLUri = _NoticeHTMLUri;
            this.ParentWindow = _ParentWindow;

            if (_EnableNoShowCB == true)
            {
                this.NoShowDay = _NoShowDay;
                cbNoShow.Visibility = System.Windows.Visibility.Visible;
                // With the default of 1, the XAML caption is kept. 7 gets a one-week caption. Any
                // other count above 1 gets the number followed by a days suffix.
                if (_NoShowDay > 1)
                {
                    String cbStr = _NoShowDay.ToString() + "일 동안 보지 않기";
                    if (_NoShowDay == 7)
                        cbStr = "일주일 동안 보지 않기";
                    cbNoShow.Content = cbStr;
                }
            }

            if (NoticeMode == 0) //이미지 표시
            {
                try
                {
                    // If the image fails to load, the error is traced and the image control is
                    // still shown, empty.
                    var imageSource = ImageTools.BitmapImageFromFileNoCache(NoticeImgpath);
                    imgNotice.Source = imageSource;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                imgNotice.Visibility = System.Windows.Visibility.Visible;
                wbNotice.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (NoticeMode == 1) // HTML 표시
            {
                imgNotice.Visibility = System.Windows.Visibility.Collapsed;
                wbNotice.Visibility = System.Windows.Visibility.Visible;
                try
                {
                    // If Navigate throws for this URI, the error is only traced.
                    wbNotice.Navigate(NoticeHTMLUri);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs on every click, whether the click checks or unchecks the box. It saves today's date
        /// as yyyyMMdd under this notice's section and hides the panel at once, without waiting for
        /// the next load.
        /// </summary>
        private void cbNoShow_Click(object sender, RoutedEventArgs e)
        {
            DateTime cbdate = DateTime.Today;
            INI ini = new INI(ApplicationDataPath + Path.DirectorySeparatorChar + "Notice.ini", true);
            ini.SetString(NoticeID, "NoShowCheckDate", cbdate.ToString("yyyyMMdd"));
            this.Visibility = System.Windows.Visibility.Collapsed;

            if (ParentWindow != null)
            {
                ParentWindow.CloseNoticeGrid(this);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;

            if (ParentWindow != null)
            {
                ParentWindow.CloseNoticeGrid(this);
            }
        }

        /// <summary>
        /// Decides on each load whether the notice is still inside its hide period.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                INI ini = new INI(ApplicationDataPath+Path.DirectorySeparatorChar+"Notice.ini", true);
                string savedCbDateStr = ini.GetString(NoticeID, "NoShowCheckDate");
                if (savedCbDateStr != null && savedCbDateStr != "")
                {
                    DateTime cbdate = DateTime.Today;
                    var culture = System.Globalization.CultureInfo.InvariantCulture;
                    // Only the first eight characters are parsed, so any text after the date is
                    // ignored. A value shorter than eight characters, or one that is not a valid
                    // date, throws; the error is traced and the panel is shown.
                    DateTime savedCbdate = DateTime.ParseExact(savedCbDateStr.Substring(0, 8), "yyyyMMdd", culture);
                    // Example: with NoShowDay 3 and a date saved two days ago, diffDay is 2, below
                    // 3, so the panel hides. A day later diffDay is 3 and the panel shows again. A
                    // date saved today gives 0, so even NoShowDay 1 hides the notice for the rest
                    // of that day.
                    int diffDay = (cbdate - savedCbdate).Days;
                    if (diffDay < this.NoShowDay)
                    {
                        this.Visibility = System.Windows.Visibility.Collapsed;

                        if (ParentWindow != null)
                        {
                            ParentWindow.CloseNoticeGrid(this);
                        }
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Reached when no date is saved, the hide period has passed, or reading the file
            // failed.
            this.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
