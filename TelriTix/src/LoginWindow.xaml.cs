/*
 * Runs the login dialog: it restores the saved ID and password, fetches the server list when it
 * loads, and then sends the credentials and loads the user's data before closing with DialogResult
 * true. Window_Loaded calls GetSM5ServerInfo, which fills si with server addresses, and sets
 * bServerCheck; btnLogin_Click repeats that call only if it failed, then calls LoginCheck.
 * LoginCheck makes its requests in a fixed order, and each one depends on the one before it. It
 * stores the raw responses in the public string fields, stores the outcome in nLoginState, and
 * saves the checkbox choices to application settings. Loading can also show a popup notice, show
 * the update notes, and swap in updated files left in the Update folder.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Xml;
using WpfScreenHelper;

namespace TelriTix
{
    /// <summary>
    /// LoginWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Key passed to util.Encrypt and util.Decrypt for the saved password. If it changes,
        /// values saved under the old key may fail to decrypt; when Decrypt throws, the
        /// constructor's catch clears the saved password and turns off the save flag.
        /// </summary>
        private static String pwPublicKey = "PLACEHOLDER_KEY_";

        /// <summary>
        /// Main window handed in by the caller; it is passed to the configuration dialog, and
        /// Window_Loaded resets its position and size, not this dialog's.
        /// </summary>
        private MainWindow window;

        /// <summary>
        /// Becomes true once the server list has been fetched and parsed, so that a login click
        /// does not request it again.
        /// </summary>
        private Boolean bServerCheck = false;
        /// <summary>
        /// Raw response of the login request, stored only after SetUserInfoFromXml accepts it;
        /// callers read it once the dialog returns.
        /// </summary>
        public String strLoginXMLData = "";
        public String strServicePaperXMLData = "";
        /// <summary>
        /// Response of the blocked-media request; it stays empty if that request throws, because
        /// that failure does not stop the login.
        /// </summary>
        public String strBlockPaperXMLData = "";
        public String strPaperXMLData = "";

        public ServerInfo si = new ServerInfo();
        public UserInfo ui = new UserInfo();
        private Util util = new Util();

        /// <summary>
        /// Login outcome for the caller: 1 after LoginCheck completes, -1 when server info or a
        /// login step fails, and 0 when the close button is used.
        /// </summary>
        public int nLoginState = 0;
        /// <summary>
        /// Constructor flags that tell Window_Loaded whether to show the update notes for verName
        /// and which updated files to swap in afterwards.
        /// </summary>
        private Boolean showUpdateInfo = false;
        private String verName = "";
        private Boolean changeUpdateFile;
        private Boolean changeZipDllFile;

        private string appPath = "";
        private string skinpath = "";

        /// <summary>
        /// When true, the constructor shows an extra logo and LoginCheck adds a marker field to the
        /// encoded login record.
        /// </summary>
        public Boolean IsYonhapnewsOn = false;

        /// <summary>
        /// Created on first use by ShowMultiWindowNotice, then reused; Window_Closing closes it
        /// together with this dialog.
        /// </summary>
        NoticeMultiWindow noticeWindow = null;
        public List<NoticeData> listNotice = new List<NoticeData>();

        /// <summary>
        /// Collects the startup flags, applies the theme, loads the skin images and fills the ID
        /// and password boxes from settings. The fields are assigned before InitializeComponent,
        /// and si.Init runs before any server address is read.
        /// </summary>
        public LoginWindow(MainWindow _window, Boolean _showUpdateInfo, String _verName, Boolean _changeUpdateFile, Boolean _changeZipDllFile, Boolean _IsYonhapnewsOn)
        {
            // A theme failure is only traced, so the window still opens with its default style.
            try
            {
                Theme custom = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                custom.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, custom);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
            window              = _window;
            showUpdateInfo      = _showUpdateInfo;
            verName             = _verName;
            changeUpdateFile    = _changeUpdateFile;
            changeZipDllFile    = _changeZipDllFile;
            IsYonhapnewsOn      = _IsYonhapnewsOn;

            InitializeComponent();
            si.Init();

            // 스킨 설정
            appPath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            // Skin images are loaded from a Skin folder next to the executable, not from the
            // current working directory.
            skinpath = appPath + System.IO.Path.DirectorySeparatorChar + @"Skin";
            btnClose.SetImage(0, 0, 27, 20, skinpath+System.IO.Path.DirectorySeparatorChar+@"button"+System.IO.Path.DirectorySeparatorChar+"tools_btn_close.png", 3);
            btnConfig.SetImage(0, 0, 60, 23, skinpath+System.IO.Path.DirectorySeparatorChar+@"button"+System.IO.Path.DirectorySeparatorChar+"menu_setting.png", 4);
            btnNewsbankBanner.SetImage(0, 0, 260, 90, skinpath+System.IO.Path.DirectorySeparatorChar+@"button"+System.IO.Path.DirectorySeparatorChar+"banner_newsbank.png", 1);

            if( Properties.Settings.Default.idSave )
            {
                checkIDSave.IsChecked = true;
                String id = Properties.Settings.Default.id;
                tbID.Text = id;
            }
            if( Properties.Settings.Default.pwSave )
            {
                checkPWSave.IsChecked = true;

                // Moves a password saved in plain text into the encrypted setting, decrypts an
                // existing encrypted one, or turns off password saving when neither exists. Any
                // exception clears the saved password and the save flag, so a setting that cannot
                // be decrypted does not break startup.
                try
                {
                    // 비암호화 저장본 있으면 암호화 저장본으로 변경
                    String pw_old = Properties.Settings.Default.pw;
                    String pw_enc = Properties.Settings.Default.pw_enc;

                    // If a plain-text value is present it takes priority. It is shown, blanked,
                    // and stored encrypted, so later runs take the decrypt branch.
                    if( pw_old != null && pw_old.Equals("") == false )
                    {
                        pbPW.Password = pw_old;
                        Properties.Settings.Default.pw = "";

                        pw_enc = util.Encrypt(pw_old, pwPublicKey);
                        Properties.Settings.Default.pw_enc = pw_enc;

                        Properties.Settings.Default.Save();
                    }
                    else
                    {
                        if (pw_enc != null && pw_enc.Equals("") == false)
                        {
                            // 암호화 되어 있으면 복호화
                            String pw_dec = util.Decrypt(pw_enc, pwPublicKey);
                            pbPW.Password = pw_dec;
                        }
                        else
                        {
                            // The save flag was on but nothing is stored, so the flag is turned
                            // off to keep the checkbox and the settings in agreement.
                            pbPW.Password = "";
                            checkPWSave.IsChecked = false;

                            Properties.Settings.Default.pw_enc = "";
                            Properties.Settings.Default.pwSave = false;
                            Properties.Settings.Default.Save();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);

                    pbPW.Password = "";
                    checkPWSave.IsChecked = false;

                    Properties.Settings.Default.pw_enc = "";
                    Properties.Settings.Default.pwSave = false;
                    Properties.Settings.Default.Save();
                }
            }

           // Both keyboard focus and logical focus go to the ID box, so typing can start right
           // away.
           Keyboard.Focus(tbID);
           FocusManager.SetFocusedElement(this, tbID);         // set the focus to the "Name" TextBox

           // Starts the browser on a blank page; Window_Loaded navigates it to the notice page
           // once server addresses are known.
           webBrowserNotification.Navigate("about:blank");
           
           if( IsYonhapnewsOn )
               SyvazoOnLogo.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Fetches the server list again if it failed at load time, checks that both fields are
        /// filled, and then runs LoginCheck. If the server list still cannot be fetched,
        /// nLoginState is set to -1 and the login is not attempted.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            if( bServerCheck == false )
            {
                if( GetSM5ServerInfo() )
                {
                    bServerCheck = true;
                }
                else
                {
                    nLoginState = -1;
                    CustomMessageBox.Show("서버정보를 받아오지 못했습니다. 인터넷 연결상태나 방화벽을 확인 바랍니다.\r\n\r\n(sm5.clipservice.example 서버 연결 확인 바랍니다.)", Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                    return;
                }
            }
           
            String LoginID = tbID.Text;
            String LoginPW = pbPW.Password;

            // An empty ID is reported and focused first whatever the password holds; the password
            // message appears only when the ID is filled.
            if (LoginID.Length == 0 && LoginPW.Length == 0)
            {
                CustomMessageBox.Show("사용자 아이디를 입력해 주십시오.", Properties.Default.MESSAGEBOX_HEADER, true);
                tbID.Focus();
                return;
            }
            else if (LoginID.Length == 0)
            {
                CustomMessageBox.Show("사용자 아이디를 입력해 주십시오.", Properties.Default.MESSAGEBOX_HEADER, true);
                tbID.Focus();
                return;
            }
            else if (LoginPW.Length == 0)
            {
                CustomMessageBox.Show("비밀번호를 입력해 주십시오.", Properties.Default.MESSAGEBOX_HEADER, true);
                pbPW.Focus();
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("L-001-B-0005");
            this.LoginCheck(LoginID, LoginPW);
        }

        /// <summary>
        /// Clears Topmost and opens the modal configuration dialog, owned by this window and given
        /// the main window.
        /// </summary>
        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            Topmost = false;

            LoginConfiguration lcw = new LoginConfiguration(this.window);
            lcw.Owner = this;
            lcw.ShowDialog();
        }

        private void btnJoin_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// UseShellExecute lets the system open the URL in the default browser instead of running
        /// it as a program.
        /// </summary>
        private void btnOpenHomePage_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("L-001-B-0006");
            Process browser = new Process();
            browser.StartInfo.UseShellExecute = true;
            browser.StartInfo.FileName = "http://www.clipservice.example";
            browser.Start();
        }

        private void btnOpenHelpPage_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("L-001-B-0007");
            Process browser = new Process();
            browser.StartInfo.UseShellExecute = true;
            browser.StartInfo.FileName = "http://help.clipservice.example";
            browser.Start();
        }
        /// <summary>
        /// Runs the login in order: credential check, service-paper list, code list, and then the
        /// blocked-media list. Each of the first three parses its response into ui; a parse failure
        /// sets nLoginState to -1 and returns with the dialog still open. Only the credential step
        /// shows a message, chosen by ui.strMacAgreement. On success it saves the ID and password
        /// settings and sets DialogResult, which closes the dialog.
        /// </summary>
        private void LoginCheck(String strID, String strPW)
        {
            Util util = new Util();
            String server_url = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/new_login16.php";
            // The password is URL-encoded before it goes into the comma-separated argument, and
            // rg_smstr is left empty here so the encoded record can be appended to it.
            String post_data = "arg_fromsmstr=" + strID + "," + HttpUtility.UrlEncode(strPW) + "," + util.GetMACAddressCRC() + "," + util.GetSM5Version() + "&dummy=" + util.MakeGUID() + "&rg_smstr=";

            // Builds a record whose fields are joined by "|+|": ID, IP, MAC CRC, computer name,
            // local timestamp and version, followed by a marker or "_" depending on the logo flag.
            // That gives seven fields in both cases.
            String post_data_rg_smstr_org = strID + "|+|" + util.GetIPAddress() + "|+|" + util.GetMACAddressCRC() + "|+|" + util.GetComputerName() + "|+|"
                                          + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|+|" + util.GetSM5Version();
            if( IsYonhapnewsOn )
                post_data_rg_smstr_org += "|+|SYVAZO";
            else
                post_data_rg_smstr_org += "|+|_";
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "LOGIN_LOG : [ORG]rg_smstr=" + post_data_rg_smstr_org);

            // The record is converted to bytes with Encoding.Default and then Base64-encoded. It
            // is also URL-encoded because Base64 output can contain '+', '/' and '=', which would
            // otherwise be misread in a form body.
            String post_data_rg_smstr_enc = HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.Default.GetBytes(post_data_rg_smstr_org)));
            post_data += post_data_rg_smstr_enc;
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "LOGIN_LOG : [ENC]rg_smstr=" + post_data_rg_smstr_enc);

            String data = si.GetHttpData(server_url, post_data, 1, false, 0);

            // strID is assigned before parsing, so the user's ID is stored in ui even when the
            // login is rejected.
            ui.strID = strID;
            if( ui.SetUserInfoFromXml(data, strPW) == false )
            {
                nLoginState = -1;
                // strMacAgreement carries the rejection code set during parsing; other codes close
                // no dialog and show no message, only setting the state to -1.
                if( ui.strMacAgreement == "0001" )
                {
                    CustomMessageBox.Show("등록되지 않은 아이디 입니다.", Properties.Default.MESSAGEBOX_HEADER, true);
                }
                else if( ui.strMacAgreement == "0002" )
                {
                    CustomMessageBox.Show("정상적으로 로그인되지 않았습니다.\r\n아이디와 패스워드를 다시 한번 확인해 주십시요.", Properties.Default.MESSAGEBOX_HEADER, true);
                }
                else if( ui.strMacAgreement == "0004" )
                {
                    CustomMessageBox.Show("사용 기간이 만료된 ID 입니다.\r\n사용하시려면 스크랩마스터로 연락 주시기 바랍니다", Properties.Default.MESSAGEBOX_HEADER, true);
                }
                else if(ui.strMacAgreement == "no_pay")
                {
                    CustomMessageBox.Show("결제기간이 만료되었거나 서비스 신청 내역이 없습니다", Properties.Default.MESSAGEBOX_HEADER, true);
                }

                return;
            }

            strLoginXMLData = data;

            // 서비스 신청내역
            server_url = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/login_ing_xml2.php";
            // The second request identifies the user by the member number from the login response,
            // plus the raw MAC address rather than its CRC.
            post_data = "arg_fromsmstr=" + ui.nMemberNumber.ToString() + "," + util.GetMACAddress() + "&dummy=" + util.MakeGUID();

            data = si.GetHttpData(server_url, post_data, 1, false, 0);

            if( ui.MakeServicePaperByXML(data) == false )
            {
                nLoginState = -1;
                return;
            }

            strServicePaperXMLData = data;

            // The login time is recorded before the code-list request. Its response is parsed by
            // the same MakeServicePaperByXML call, and a failure there also ends the login.
            ui.dtLogin = DateTime.Now;
            server_url = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/codelist2.php";
            post_data = "dummy=" + util.MakeGUID();
            data = si.GetHttpData(server_url, post_data, 1, false, 0);

            if (ui.MakeServicePaperByXML(data) == false)
            {
                nLoginState = -1;
                return;
            }

            strPaperXMLData = data;

            // 차단된 언론사 목록 받아오기
            try
            {
                server_url = "https://api.clipservice.example/sm5/mediaList.mediaBlock";
                post_data = "smId=" + ui.strID + "&dummy=" + util.MakeGUID();
                data = si.GetHttpData(server_url, post_data, 1, false, 0);

                strBlockPaperXMLData = data;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Copies the past-term value from the user record into the server info, where other
            // code reads it.
            if(si != null)
                si.nPastTerm = ui.nPastTerm;

            // The state is set to success before the settings are written, so a failure while
            // saving settings does not change it.
            nLoginState = 1;

            if( checkIDSave.IsChecked == true )
            {
                Properties.Settings.Default.id = tbID.Text;
                Properties.Settings.Default.idSave = true;
            }
            else
            {
                Properties.Settings.Default.id = "";
                Properties.Settings.Default.idSave = false;
            }

            // The password is saved only in encrypted form; unchecking the box blanks the stored
            // value and the flag together.
            if( checkPWSave.IsChecked == true )
            {
                String pw = pbPW.Password;
                String enc_pw = util.Encrypt(pw, pwPublicKey);

                Properties.Settings.Default.pw_enc = enc_pw;
                Properties.Settings.Default.pwSave = true;
            }
            else
            {
                Properties.Settings.Default.pw_enc = "";
                Properties.Settings.Default.pwSave = false;
            }

            Properties.Settings.Default.Save();

            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }
        
        /// <summary>
        /// Asks the configured server for the service server list and returns whether si could
        /// parse it. The "i" argument is 1 when si.UseDomainDisable is set and 0 otherwise. A new
        /// GUID in the dummy argument gives every request a distinct body.
        /// </summary>
        private bool GetSM5ServerInfo()
        {
            Util util = new Util();
            String server_url = "http://" + si.strSM5Server + "/scrapmaster/sm_service.php";
            String post_data = "i=0&dummy=" + util.MakeGUID();
            if(si.UseDomainDisable == true)
                post_data = "i=1&dummy=" + util.MakeGUID();

            String data = si.GetHttpData(server_url, post_data, 1, false, 0);

            return si.SetServerInfoFromJSONString(data);
        }

        /// <summary>
        /// Returns true only when the login server's reply contains the exact success JSON. A
        /// timeout, an exception or a null reply (whose Contains call throws) is traced and gives
        /// false. It passes 5000 as the last argument, where the login requests pass 0.
        /// </summary>
        private Boolean CheckLoginServerConnection()
        {
            Util util = new Util();
            String server_url = "http://" + si.strLoginServer + "/scrapmaster/sm_service.php";
            String post_data = "i=0&dummy=" + util.MakeGUID();

            try
            {
                String data = si.GetHttpData(server_url, post_data, 1, false, 5000);

                if (data.Contains(@"{""status"":""success""}"))
                {
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Selecting all text when a box gains focus lets typing replace the previous value.
        /// </summary>
        private void tbID_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("L-001-M-0001");
            tbID.SelectAll();
        }

        private void pbPW_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("L-001-M-0002");
            pbPW.SelectAll();
        }
        /// <summary>
        /// Closing marks the state as 0, meaning cancelled rather than failed, and makes ShowDialog
        /// return false.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            nLoginState = 0;
            this.DialogResult = false;
        }

        /// <summary>
        /// Starts a window drag from the title bar; marking the event handled keeps it from
        /// reaching other handlers.
        /// </summary>
        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 타이틀바 잡고 창 드래그
            DragMove();
            e.Handled = true;
        }

        /// <summary>
        /// Fetches the server list, shows the notice page, an optional popup image and optional
        /// update notes, and then checks that the saved window position is on a screen. The popups
        /// and update steps run only if the server list was fetched; the position check always
        /// runs.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Focus();           // force keyboard focus event to let IME work and refrash cursor blinking
            Keyboard.Focus(tbID);         // set the focus to the "Name" TextBox

            if (GetSM5ServerInfo())     // 서버 정보 받아옴
            {
                bServerCheck = true;

                // The notice page address comes from the server list, so it can only be built
                // after a successful fetch; navigation errors are traced and ignored.
                String strUrl = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/sm3_public_view2.php?id=&paper=&dummy=" + new Util().MakeGUID();
                try
                {
                    webBrowserNotification.Navigate(strUrl);
                }
                catch(Exception ex) 
                {
                    Trace.WriteLine(ex.Message);
                }

                //팝업 공지
                bool bShowing = true;
                DateTime today = DateTime.Today;
                DateTime noticeLastDay = new DateTime(2017, 10, 9);
                // The popup image is offered only up to a fixed last day, and at most once per
                // calendar day.
                if (today <= noticeLastDay)
                {
                    // The INI stores the day the popup was last shown as eight digits in the form
                    // yyyyMMdd. A value of any other length, or one that fails to parse, leaves
                    // bShowing true, so the popup appears.
                    INI ini = new INI("ExSetting");	// Execute File Name
                    String _notice = ini.GetString("Notece", "2017fall_pop01");

                    if (_notice == null)
                        _notice = "";

                    if (_notice != "")
                    {
                        try
                        {
                            if (_notice.Length == 8)
                            {
                                int year = int.Parse(_notice.Substring(0, 4));
                                int month = int.Parse(_notice.Substring(4, 2));
                                int day = int.Parse(_notice.Substring(6, 2));

                                DateTime date = new DateTime(year, month, day);

                                // If the stored day equals today the popup is skipped; on the next
                                // day the values differ and it shows again.
                                if (today == date)
                                {
                                    bShowing = false;
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    if (bShowing == true)
                    {
                        String imagePath = @skinpath + System.IO.Path.DirectorySeparatorChar + "2017fall_pop01.jpg";
                        NoticeWindow NotiWin = new NoticeWindow(0, imagePath, "", 0, 0);
                        NotiWin.Owner = this;

                        try
                        {
                            NotiWin.ShowDialog();
                            // Today is written only after the dialog closes without throwing, so a
                            // failed display is retried on the next start.
                            ini.SetString("Notece", "2017fall_pop01", today.ToString("yyyyMMdd"));
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }

                // 업데이트 상세보기
                if (showUpdateInfo)
                {
                    // The update notes come from the server for the version named by verName.
                    // Afterwards the updated files are swapped in, and ver.ini records that
                    // version as current. An exception anywhere here is traced and skips the rest,
                    // including the version write.
                    try
                    {
                        // 업데이트 정보창 보여주기
                        UpdateInfoShowWindow updateWindow = new UpdateInfoShowWindow("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") 
                            + "/update/update_notes.php?version=" + verName + "&dummy=" + new Util().MakeGUID(), this);
                        updateWindow.Owner = this;

                        updateWindow.ShowDialog();
                        // The update window takes focus while it is open, so focus is returned to
                        // the ID box when it closes.
                        Keyboard.Focus(tbID);         // set the focus to the "Name" TextBox

                        if (changeUpdateFile)
                        {
                            this.ChangeUpdateExeFile();
                        }

                        if (changeZipDllFile)
                        {
                            this.ChangeZipDllFile();
                        }

                        INI ini = new INI(System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)
                        + System.IO.Path.DirectorySeparatorChar + "Update" + System.IO.Path.DirectorySeparatorChar + "ver.ini", true);

                        ini.SetString("Update", "CurrentVersion", verName);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            else    // 서버 정보 못 받아옴
            {
                bServerCheck = false;

                CustomMessageBox.Show("서버정보를 받아오지 못했습니다. 인터넷 연결상태나 방화벽을 확인 바랍니다.\r\n\r\n(sm5.clipservice.example 서버 연결 확인 바랍니다.)", Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
            }

            // The saved left/top point counts as visible if any screen's bounds contain it. If
            // none does, the main window is moved to 0,0 and sized to the primary screen minus 50
            // pixels, so a 1920x1080 screen gives 1870x1030.
            Boolean bOnAnyScreen = false;
            System.Windows.Point windowPos = new System.Windows.Point(Properties.Settings.Default.WindowPosLeft, Properties.Settings.Default.WindowPosTop);
            foreach (Screen screen in WpfScreenHelper.Screen.AllScreens)
            {
                if( screen.Bounds.Contains(windowPos) == true )
                {
                    bOnAnyScreen = true;
                    break;
                }
            }
            if( bOnAnyScreen == false )
            {
                window.Left = 0;
                window.Top = 0;
                window.Width = SystemParameters.PrimaryScreenWidth - 50;
                window.Height = SystemParameters.PrimaryScreenHeight - 50;
            }
        }

        private void btnNewsbankBanner_Click(object sender, RoutedEventArgs e)
        {
            Process browser = new Process();
            browser.StartInfo.UseShellExecute = true;
            browser.StartInfo.FileName = "http://www.newsbank.co.kr/";
            browser.Start();
        }

        /// <summary>
        /// The hand cursor is set globally through OverrideCursor, so MouseLeave must reset it to
        /// null to restore normal cursors.
        /// </summary>
        private void btnNewsbankBanner_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void btnNewsbankBanner_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Replaces the updater executable with the copy in the Update folder and records the
        /// result in ver.ini under ChangeUpdateFile. Running updater processes are killed first so
        /// the file is not locked. A failed kill or replace records false, but the remaining steps
        /// still run.
        /// </summary>
        private void ChangeUpdateExeFile()
        {
            Boolean bChangeResult = true;

            try
            {
                foreach (Process clsProcess in Process.GetProcessesByName("SM5UpdateProgram"))
                {
                    clsProcess.Kill();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                bChangeResult = false;
            }

            String _destFile = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + System.IO.Path.DirectorySeparatorChar + "SM5UpdateProgram.exe";
            String _sourceFile = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + System.IO.Path.DirectorySeparatorChar + @"Update" + System.IO.Path.DirectorySeparatorChar + "SM5UpdateProgram.exe";
            String _backupFile = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + System.IO.Path.DirectorySeparatorChar + "SM5UpdateProgram.exe.bak";

            if (File.Exists(_sourceFile))
            {
                try
                {
                    // File.Replace moves the source over the destination and keeps the old
                    // destination as a .bak file; it throws if the destination does not exist, and
                    // that counts as a failure.
                    File.Replace(_sourceFile, _destFile, _backupFile);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    bChangeResult = false;
                }
            }

            // After a successful replace the source no longer exists; if it is still there after a
            // failure, it is deleted so the same file is not tried again.
            if (File.Exists(_sourceFile))
            {
                try
                {
                    File.Delete(_sourceFile);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            INI ini = new INI(System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)
                + System.IO.Path.DirectorySeparatorChar + "Update" + System.IO.Path.DirectorySeparatorChar + "ver.ini", true);

            ini.SetBoolean("Update", "ChangeUpdateFile", bChangeResult);
        }

        /// <summary>
        /// Does the same as ChangeUpdateExeFile for the zip library DLL, without killing any
        /// process, and records the result under ChangeZipDllFile.
        /// </summary>
        private void ChangeZipDllFile()
        {
            Boolean bChangeResult = true;

            String _destFile = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + System.IO.Path.DirectorySeparatorChar + "DotNetZip.dll";
            String _sourceFile = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + System.IO.Path.DirectorySeparatorChar + @"Update" + System.IO.Path.DirectorySeparatorChar + "DotNetZip.dll";
            String _backupFile = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + System.IO.Path.DirectorySeparatorChar + "DotNetZip.dll.bak";

            if (File.Exists(_sourceFile))
            {
                try
                {
                    File.Replace(_sourceFile, _destFile, _backupFile);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    bChangeResult = false;
                }
            }

            if (File.Exists(_sourceFile))
            {
                try
                {
                    File.Delete(_sourceFile);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            INI ini = new INI(System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)
                + System.IO.Path.DirectorySeparatorChar + "Update" + System.IO.Path.DirectorySeparatorChar + "ver.ini", true);

            ini.SetBoolean("Update", "ChangeZipDllFile", bChangeResult);
        }

        /// <summary>
        /// Focus is taken again once content has rendered, for the same IME and caret reason as in
        /// Window_Loaded.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            this.Focus();           // force keyboard focus event to let IME work and refrash cursor blinking
        }

        /// <summary>
        /// Fetches the notice list as JSON, rebuilds listNotice from it, and shows each notice
        /// whose public_area is 1 as a modal popup. The JSON is read through
        /// JsonReaderWriterFactory, which exposes it as XML with a root element, so fields are
        /// found by element name. Any exception is traced rather than rethrown.
        /// </summary>
        private void GetNotice()
        {
            Util util = new Util();
            String API_url = "http://" + si.strLoginServer + "/sm3_admin/new_notice/api/notice_list.php";
            String post_data = "service=sm&option=sm5&dummy=" + util.MakeGUID();

            try
            {
                String strReceiveData = si.GetHttpData(API_url, post_data, 1, false, 5000);

                // The list is cleared and rebuilt only when the reply contains the success marker;
                // otherwise the previous contents of listNotice are still used for the popups
                // below.
                if (strReceiveData.Contains(@"[{""status"":""success""}]"))
                {
                    try
                    {
                        listNotice.Clear();

                        byte[] byteArray = Encoding.UTF8.GetBytes(strReceiveData);

                        XmlDocument xdoc = new XmlDocument();
                        XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(byteArray, XmlDictionaryReaderQuotas.Max);
                        if (reader.IsEmptyElement == false)
                        {
                            xdoc.Load(reader);
                            reader.Close();

                            // Each child of the body element is one notice, and each grandchild is
                            // one field, matched by element name; unknown names are ignored.
                            XmlNode xnode = xdoc.SelectSingleNode("//root").SelectSingleNode("//body");
                            if (xnode != null)
                            {
                                try
                                {
                                    foreach (XmlNode xRnode in xnode.ChildNodes)
                                    {
                                        try
                                        {
                                            XmlNodeList nodeList = xnode.ChildNodes;
                                            foreach (XmlNode tNode in nodeList)
                                            {
                                                NoticeData data = new NoticeData();

                                                XmlNodeList cNodeList = tNode.ChildNodes;
                                                foreach (XmlNode cNode in cNodeList)
                                                {
                                                    switch (cNode.Name)
                                                    {
                                                        case "public_num":
                                                            data.public_num = cNode.InnerText;
                                                            break;
                                                        case "public_title":
                                                            data.public_title = cNode.InnerText;
                                                            break;
                                                        case "paper_serial":
                                                            data.paper_serial = cNode.InnerText;
                                                            break;
                                                        case "public_service":
                                                            data.public_service = cNode.InnerText;
                                                            break;
                                                        case "public_division":
                                                            // int.Parse throws on a non-numeric division or area
                                                            // value; the exception is caught by the enclosing
                                                            // try and traced.
                                                            data.public_division = int.Parse(cNode.InnerText);
                                                            break;
                                                        case "public_area":
                                                            data.public_area = int.Parse(cNode.InnerText);
                                                            break;
                                                        case "public_register_date":
                                                            data.public_register_date = cNode.InnerText;
                                                            break;
                                                        case "public_modify_date":
                                                            data.public_modify_date = cNode.InnerText;
                                                            break;
                                                        case "public_begin_date":
                                                            data.public_begin_date = cNode.InnerText;
                                                            break;
                                                        case "public_end_date":
                                                            data.public_end_date = cNode.InnerText;
                                                            break;
                                                        case "obj_seq":
                                                            data.obj_seq = cNode.InnerText;
                                                            break;
                                                        case "obj_option":
                                                            data.obj_option = cNode.InnerText;
                                                            break;
                                                        case "flag":
                                                            data.flag = cNode.InnerText;
                                                            break;
                                                    }
                                                }

                                                // Only entries with a non-empty public_num are kept,
                                                // since that number is what ShowPopupNotice
                                                // requests.
                                                if (data.public_num != "")
                                                {
                                                    listNotice.Add(data);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Trace.WriteLine(ex.Message);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }

                List<NoticeData> listPopupNotice = new List<NoticeData>();

                foreach (NoticeData noticeInfo in listNotice)
                {
                    if (noticeInfo.public_area == 1)
                    {
                        listPopupNotice.Add(noticeInfo);
                    }
                }

                // Each popup has its own try, so one failing notice does not stop the others from
                // being shown.
                foreach (NoticeData noticeInfo in listPopupNotice)
                {
                    try
                    {
                        this.ShowPopupNotice(noticeInfo.public_num);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens a modal notice window of 370 by 307 that loads the notice HTML for the given
        /// number from the login server; the query parameter name public_nu is used as is.
        /// </summary>
        private void ShowPopupNotice(String _noticeID)
        {
            Util util = new Util();
            String url = "";

            url = "http://" + si.strLoginServer + "/sm3_admin/new_notice/api/notice_html.php";
            url += "?public_nu=" + _noticeID + "&dummy=" + util.MakeGUID();

            NoticeWindow NotiWin = new NoticeWindow(1, "0", "", url, 370, 307, true, 1);
            NotiWin.Owner = this;

            try
            {
                NotiWin.ShowDialog();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Creates the multi-notice window only once. Later calls just show it again, so their JSON
        /// argument is not used after the first call.
        /// </summary>
        private void ShowMultiWindowNotice(String _jsonstring)
        {
            try
            {
                if (noticeWindow == null)
                {
                    noticeWindow = new NoticeMultiWindow(this, _jsonstring);
                }

                noticeWindow.Show();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The first left click anywhere in the window turns off Topmost, so other windows can then
        /// come in front of it.
        /// </summary>
        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if( this.Topmost == true )
            {
                this.Topmost = false;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if( noticeWindow != null )
                noticeWindow.Close();
        }

        /// <summary>
        /// Silent mode is set after every navigation because it is applied through the current
        /// document's service provider.
        /// </summary>
        private void webBrowserNotification_Navigated(object sender, NavigationEventArgs e)
        {
            SetSilent(webBrowserNotification, true); // make it silent
        }

        #region IOleServiceProvider
        /// <summary>
        /// Defines the IOleServiceProvider interface.
        /// </summary>
        [ComImport]
        [GuidAttribute("6D5140C1-7436-11CE-8034-00AA006009FA")]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        interface IOleServiceProvider
        {
            /// <summary>
            /// PreserveSig returns the COM HRESULT as an int instead of turning failures into
            /// exceptions; SetSilent ignores that value and checks the output object instead.
            /// </summary>
            [return: MarshalAs(UnmanagedType.I4)]
            [PreserveSig]
            int QueryService(
                ref Guid guidService,
                ref Guid riid,
                [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }
        #endregion
        /// <summary>
        /// Gets the native browser object through the document's IOleServiceProvider and sets its
        /// Silent property, which stops the browser control from showing its own dialog boxes. If
        /// the document is not available as that interface, or the service lookup gives no object,
        /// nothing changes. A null browser throws ArgumentNullException.
        /// </summary>
        public void SetSilent(WebBrowser browser, bool silent)
        {
            if (browser == null)
                throw new ArgumentNullException("browser");
            // get an IOleServiceProvider
            IOleServiceProvider sp = browser.Document as IOleServiceProvider;
            if (sp != null)
            {
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                if (webBrowser != null)
                {
                    // Silent is set by late binding with PutDispProperty, which writes the
                    // property through IDispatch on the returned COM object.
                    webBrowser.GetType().InvokeMember("Silent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                }
            }
        }

        private void webBrowserNotification_LoadCompleted(object sender, NavigationEventArgs e)
        {
            
        }

        /// <summary>
        /// The save checkboxes only log the click here; their state is read and saved to settings
        /// in LoginCheck after a successful login.
        /// </summary>
        private void checkIDSave_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("L-001-B-0003");
        }

        private void checkPWSave_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("L-001-B-0004");
        }
    }
}
