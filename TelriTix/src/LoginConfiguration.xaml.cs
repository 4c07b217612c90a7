/*
 * Shows the login screen's connection settings and writes them back on demand. The constructor
 * applies the theme and then fills the check boxes and text boxes from iniServer. The save handler
 * writes every control back, refreshes the login dialog's server info, and closes the window with
 * DialogResult true. The close button returns false without writing anything.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 로그인 창의 접속 설정. Server.ini 의 [Server] UseIP, bFroxyEnable, TimeOut,
    /// ConnectionLeaseTimeout, MaxIdleTime 과 [API] AllHttpLog 를 보여주고 저장한다.
    /// 저장하면 로그인 창의 ServerInfo 를 다시 초기화하여 다음 접속부터 적용된다.
    /// </summary>
    public partial class LoginConfiguration : Window
    {
        /// <summary>
        /// Supplies the skin folder for the close button's image and, on save, the login dialog
        /// whose server info is re-initialised.
        /// </summary>
        private MainWindow window;

        private INI iniServer = new INI("Server");

        public LoginConfiguration(MainWindow _window)
        {
            try
            {
                // A theme failure is only traced, so the constructor carries on and the window
                // keeps its default look.
                Theme custom = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                custom.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, custom);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            window = _window;

            try
            {
                // If anything in this block throws, the controls not yet filled keep their XAML
                // values, and the error is logged.
                btnClose.SetImage(0, 0, 27, 20, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "tools_btn_close.png", 3);

                // ServerInfo.Init 과 같은 기본값
                cbUseIP.IsChecked = iniServer.GetBoolean("Server", "UseIP", false);
                cbProxyEnable.IsChecked = iniServer.GetBoolean("Server", "bFroxyEnable", true);
                cbAllHttpLog.IsChecked = iniServer.GetBoolean("API", "AllHttpLog", false);
                tbTimeOut.Text = iniServer.GetInteger("Server", "TimeOut", 10000).ToString();
                tbConnectionLeaseTimeout.Text = iniServer.GetInteger("Server", "ConnectionLeaseTimeout", 10000).ToString();
                tbMaxIdleTime.Text = iniServer.GetInteger("Server", "MaxIdleTime", 10000).ToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "LoginConfiguration Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the title grid move the window; Handled stops the press from reaching other
            // handlers.
            DragMove();
            e.Handled = true;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Comparing IsChecked with true writes false for an unchecked or indeterminate
                // box.
                iniServer.SetBoolean("Server", "UseIP", cbUseIP.IsChecked == true);
                iniServer.SetBoolean("Server", "bFroxyEnable", cbProxyEnable.IsChecked == true);
                // The timeout boxes are written as trimmed text without parsing, so the file holds
                // exactly what was typed.
                iniServer.SetString("Server", "TimeOut", tbTimeOut.Text.Trim());
                iniServer.SetString("Server", "ConnectionLeaseTimeout", tbConnectionLeaseTimeout.Text.Trim());
                iniServer.SetString("Server", "MaxIdleTime", tbMaxIdleTime.Text.Trim());
                iniServer.SetBoolean("API", "AllHttpLog", cbAllHttpLog.IsChecked == true);

                // 로그인 창이 서버 정보를 다시 받을 때 바뀐 설정으로 접속한다.
                if (window.loginDialog != null)
                    window.loginDialog.si.Init();

                // Setting DialogResult closes the dialog. On an exception the window stays open
                // and shows a message box instead.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "LoginConfiguration Save Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                CustomMessageBox.Show(this, "설정을 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, true);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
