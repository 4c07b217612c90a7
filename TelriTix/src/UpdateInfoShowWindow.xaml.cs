/*
 * Shows the web page at a given URL in an embedded browser control, styled with a DevExpress
 * theme, and hands focus back to a LoginWindow when closed. The constructor stores the URL and the
 * window, and the page is only requested once the Loaded event runs.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for UpdateInfoShowWindow.xaml
    /// </summary>
    public partial class UpdateInfoShowWindow : Window
    {
        private string url = "";
        private LoginWindow win;
        public UpdateInfoShowWindow(string _url, LoginWindow _win)
        {
            #region -- 설정된 테마로 초기화 --
            try
            {
                // A theme failure is only traced, so the window still opens with its default look.
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            #endregion

            InitializeComponent();
            // Starts blank, so nothing shows until Loaded navigates to the stored URL.
            wbUpdateInfo.Navigate("about:blank");

            url = _url;
            win = _win;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Navigation errors are traced and leave the blank page showing.
                wbUpdateInfo.Navigate(url);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns focus to the window given to the constructor as this one closes.
            win.Focus();
        }

    }
}
