/*
 * Shows a notice page in a popup and, when the "don't show today" box is ticked on close, records
 * the notice ID under today's date in an INI built from the owner's ui.strID. The constructor
 * themes the window, keeps the owner, ID and URL, hides the checkbox on request, opens the INI and
 * sets the close button image from the owner's skin path. Loading sends the embedded browser to
 * the URL. Once a page completes, each of its links is hooked so that web links open outside the
 * popup.
 */
using System;
using System.Windows.Controls;

using System.Diagnostics;


namespace TelriTix
{
    /// <summary>
    /// PopupNotiWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupNotiWindow : System.Windows.Window
    {
        MainWindow window;
        string notiID = "";
        string notiurl = "";
        INI iniExSettingID = null;

        public PopupNotiWindow(MainWindow _window, string _notiID, string _notiurl, bool _bShowTodayButton)
        {
            try
            {
                DevExpress.Xpf.Core.Theme th = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                th.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, th);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            this.InitializeComponent();

            this.window = _window;
            this.notiID = _notiID;
            this.notiurl = _notiurl;
            
            if (!_bShowTodayButton)
            {
                cbNoShowToday.Visibility = System.Windows.Visibility.Hidden;
            }

            // Built from the "ExSetting" name and window.ui.strID, so the owner's ui must be set
            // before this window is created.
            iniExSettingID = new INI("ExSetting", window.ui.strID);
            CloseButton.SetImage(0, 0, 27, 20, this.window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "tools_btn_close.png", 3);
        }

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (cbNoShowToday.IsChecked.Value)
            {
                // The record is CheckDate as yyyyMMdd plus CheckNotice, an underscore-joined list
                // of notice IDs dismissed on that date. Only a parsable CheckDate equal to today
                // extends the list. An empty, wrong-length, unparsable or other date restarts the
                // list with today's date and this ID.
                string strCheckDate = iniExSettingID.GetString("Notice", "CheckDate");

                if (strCheckDate == null || strCheckDate == "")
                {
                    iniExSettingID.SetString("Notice", "CheckDate", System.DateTime.Today.ToString("yyyyMMdd"));
                    iniExSettingID.SetString("Notice", "CheckNotice", notiID);
                }
                else if (strCheckDate.Length == 8)
                {
                    DateTime tryResult;

                    if (DateTime.TryParseExact(strCheckDate, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out tryResult))
                    {
                        if (tryResult == System.DateTime.Today)
                        {
                            string strCheckNotice = iniExSettingID.GetString("Notice", "CheckNotice");

                            if (strCheckNotice == null || strCheckNotice == "")
                            {
                                iniExSettingID.SetString("Notice", "CheckNotice", notiID);
                            }
                            else
                            {
                                // Today's list "A" becomes "A_B" when notice B is dismissed; an ID
                                // already in the list is appended again.
                                iniExSettingID.SetString("Notice", "CheckNotice", strCheckNotice + "_" + notiID);
                            }
                        }
                        else
                        {
                            iniExSettingID.SetString("Notice", "CheckDate", System.DateTime.Today.ToString("yyyyMMdd"));
                            iniExSettingID.SetString("Notice", "CheckNotice", notiID);
                        }
                    }
                    else
                    {
                        iniExSettingID.SetString("Notice", "CheckDate", System.DateTime.Today.ToString("yyyyMMdd"));
                        iniExSettingID.SetString("Notice", "CheckNotice", notiID);
                    }
                }
                else
                {
                    iniExSettingID.SetString("Notice", "CheckDate", System.DateTime.Today.ToString("yyyyMMdd"));
                    iniExSettingID.SetString("Notice", "CheckNotice", notiID);
                }
            }

            // The window closes whether or not the box was ticked.
            this.Close();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            wbNoti.Navigate(notiurl);
        }

        private void TitleBarGrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            this.DragMove();
            // Marking the event handled keeps it from reaching parent elements after the drag.
            e.Handled = true;
        }

        private void wbNoti_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            for (int i = 0; i < wbNoti.Document.Links.Count; i++)
            {
                // Handlers go onto the links present when each document completes, so links the
                // page adds later get none.
                wbNoti.Document.Links[i].Click += new System.Windows.Forms.HtmlElementEventHandler(LinkClick);
            }
        }
        void LinkClick(object sender, EventArgs e)
        {

            System.Windows.Forms.HtmlElement link = (System.Windows.Forms.HtmlElement)sender;
            // Only anchors whose href begins with "http" in any case, which includes "https", go
            // to the default handler through Process.Start. Other links keep navigating inside the
            // popup.
            if (link.TagName == "A")
            {
                string URL = link.GetAttribute("href");
                if (URL.ToUpper().IndexOf("HTTP")==0)
                {
                    // Topmost is dropped so the newly opened browser can come in front of the
                    // popup.
                    Topmost = false;
                    // After the start, ReturnValue is set to false to cancel the click, so the
                    // embedded browser does not load the page as well.
                    Process.Start(URL);
                    ((System.Windows.Forms.HtmlElementEventArgs)e).ReturnValue = false;
                    return;
                }
            }
        }
    }
}
