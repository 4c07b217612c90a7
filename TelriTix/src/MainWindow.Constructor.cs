/*
 * Builds the whole main window at startup in one long constructor that runs strictly from top to
 * bottom. It applies a theme, loads the XAML, reads flags from the App's command-line list, logs a
 * machine spec string gathered from WMI, the registry and DriveInfo, and may warn about low memory
 * or disk. It then chains modal dialogs (login, logo download, initialization), where a false
 * result stops startup. It copies the login dialog's XML strings and its si and ui objects into
 * fields, and switches features on by substring tests against ui.strCutomizationInfo. After that
 * it assigns skin images, bindings, media, search and scrap state, restores the last manual search
 * from per-user INI files, and builds web view addresses before the window is made visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using Microsoft.Win32;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {

        /// <summary>
        /// Every dialog below is opened with ShowDialog, which blocks this constructor until it
        /// closes. Later blocks read fields that earlier blocks set, so a step cannot be moved
        /// above the dialog or loader it depends on.
        /// </summary>
        public MainWindow()
        {

            // The theme is applied to this window before InitializeComponent runs. Any exception
            // from creating or setting the theme is only written to the trace, and startup carries
            // on without the theme.
            try
            {
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);

            }

            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

            }

            // A failure while loading the XAML is also only traced. The steps after this use named
            // controls from the XAML and take for granted that this call created them.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

            }


            // The argument list comes from the running App instance and is read once here. If it
            // were null, the foreach below would throw inside its try, the exception would only be
            // traced, and every flag would keep its default.
            listCmdParams = ((App)Application.Current).listCmdParams;
            
            // Resets the assessment web view flag before any later step can read it.
            bAssessmentWebViewInit = false;

            // These locals collect what the arguments ask for and are handed to LoginWindow after
            // the spec logging. They start false or empty, so a missing argument means the option
            // was not requested.
            bool bUpdatedRun = false;

            bool bChangeUpExe = false;
            bool bChangeZipDll = false;
            bool bYonhapness = false;

            string strUpdatedVersion = "";

            int nParamIndex = 0;
            try
            {
                // Each argument is tested with IndexOf, so a marker matches anywhere in the
                // string, not only as a prefix. The else-if chain lets one argument set at most
                // one flag, tested in the order shown. For example, "-Updated: 1.2.0 " sets
                // bUpdatedRun and, after Replace and Trim, leaves strUpdatedVersion as "1.2.0". An
                // argument containing both "-Updated:" and "-5mz:" counts only as the update
                // marker. For repeated markers, the later value overwrites the earlier one.
                foreach (string listCmdString in listCmdParams)
                {

                    // Every raw argument is logged before matching, so arguments that match no
                    // marker still appear in the log.
                    Log4NetUtil.LogMessageToFile(LogLevel.Info, listCmdString);

                    if (listCmdString.IndexOf("-Updated:") > -1)
                    {
                        bUpdatedRun = true;
                        strUpdatedVersion = listCmdString;
                        strUpdatedVersion = strUpdatedVersion.Replace("-Updated:", "");
                        strUpdatedVersion = strUpdatedVersion.Trim();
                    }
                else if (listCmdString.IndexOf("-ChangeUpExe") > -1)
                {
                    bChangeUpExe = true;                   
                }
                else if (listCmdString.IndexOf("-ChangeZipDll") > -1)
                {
                    bChangeZipDll = true;
                }
                else if (listCmdString.IndexOf("-5mz:") > -1)
                {
                    // Unlike the other results, str5mzParam is a field of the class, so its value
                    // stays available after the constructor returns. "-5mz:abc " becomes "abc",
                    // and Replace removes every occurrence of the marker, not just the first.
                    str5mzParam = listCmdString;
                    str5mzParam = str5mzParam.Replace("-5mz:", "");
                    str5mzParam = str5mzParam.Trim();

                    Log4NetUtil.LogMessageToFile(LogLevel.Info, str5mzParam);
                }
                else if (listCmdString.IndexOf("-ynl") > -1)
                {
                    // This flag is only a request from the command line. Further down it is
                    // combined with ui.bYonhapnewsEnable, and both must be true for the feature to
                    // stay on.
                    bYonhapness = true;
                }



                nParamIndex++;
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            Log4NetUtil.LogMessageToFile(LogLevel.Info, "----------------------------------------------------------");

            // The spec string is built from "Label : value" pairs separated by the ◆ character. It
            // is logged once and then discarded.
            StringBuilder sb = new StringBuilder();

            // Only the first Win32_Processor instance is used: its Name is appended and the loop
            // breaks, so a machine with several processor instances reports just one.
            ManagementObjectCollection manaCpuClass = new ManagementObjectSearcher(
             new ObjectQuery("SELECT * FROM Win32_Processor")).Get();
            string CPUArch = "";

            foreach (ManagementObject obj in manaCpuClass)
            {
                CPUArch = obj.Properties["Architecture"].Value.ToString();
                switch (CPUArch)
                {
                    case "0":
                        CPUArch = "x86";
                        break;
                    case "6":
                        CPUArch = "ia64";
                        break;
                    case "9":
                        CPUArch = "x64";
                        break;
                }
                CPUArch = CPUArch + "기반 프로세서";

                sb.Append("CPU : ");
                sb.Append(obj.Properties["Name"].Value.ToString());
                sb.Append("◆");

                break;
            }
            

            // Win32_OperatingSystem supplies the OS caption, computer name, visible memory and OS
            // bitness. Its SystemDrive value, such as "C:", is collected so that only that drive's
            // storage is reported below.
            ManagementObjectCollection manaOsClass = new ManagementObjectSearcher(
            new ObjectQuery("SELECT * FROM Win32_OperatingSystem")).Get();
            List<string> listDrive = new List<string>(); ;

            foreach (ManagementObject obj in manaOsClass)
            {
                string strDisk = obj.Properties["SystemDrive"].Value.ToString();

                sb.Append("WinVer : ");
                sb.Append(obj.Properties["Caption"].Value.ToString());
                sb.Append("◆");
                sb.Append("ComputerName : ");
                sb.Append(obj.Properties["CSName"].Value.ToString());
                sb.Append("◆");
                sb.Append("RAM : ");
                // WMI reports TotalVisibleMemorySize in kilobytes, so dividing by 1048576 gives
                // gigabytes, and Math.Round makes it a whole number. For 16,663,000 KB the
                // quotient is about 15.89, written as "16GB".
                sb.Append(Math.Round(Convert.ToUInt64(obj.Properties["TotalVisibleMemorySize"].Value) / 1048576.0) + "GB");
                sb.Append("◆");
                sb.Append("OSArchitecture : ");
                sb.Append(obj.Properties["OSArchitecture"].Value.ToString());
                sb.Append("◆");
                listDrive.Add(strDisk);
            }

            // Duplicates are dropped first. Then everything from the colon on is cut off, so "C:"
            // becomes "C", the form the drive loop compares against.
            listDrive = listDrive.Distinct().ToList();
            listDrive = listDrive.Select(x => x.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]).ToList();


            RegistryKey winOsRegKey;
            // CurrentBuild and ReleaseId are read from this key as strings. A missing value gives
            // null, and StringBuilder.Append with a null string adds nothing, so the label is
            // still written with an empty value.
            winOsRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");

            sb.Append("OS Build : ");
            sb.Append((string)winOsRegKey.GetValue("CurrentBuild"));
            sb.Append("◆");
            sb.Append("OS Version : ");
            sb.Append((string)winOsRegKey.GetValue("ReleaseId"));
            sb.Append("◆");

            // Each drive whose letter is in listDrive adds a free/total line. Free space in
            // gigabytes is bytes / 1048576 / 1024; it is multiplied by 10, truncated and divided
            // by 10, keeping one decimal without rounding up. For 1,900,000,000 bytes that is
            // 1.7695, shown as 1.7 GB. nFreeDriveSpace keeps the last matching value and stays 0.0
            // if nothing matches, which the low-resource check below treats as under 2 GB.
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            double nFreeDriveSpace = 0.0;

            foreach (DriveInfo drive in allDrives)
            {


                // A drive name such as "C:\" splits at the colon into "C" and "\", and the first
                // part is the letter looked up in listDrive.
                if (listDrive.Contains(drive.Name.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]))
                {
                    nFreeDriveSpace = Math.Truncate(((double)drive.AvailableFreeSpace / 1048576.0) / 1024 * 10) / 10;
                    sb.Append("Storage(Free/Total) : ");
                    sb.Append(Math.Truncate(((double)drive.AvailableFreeSpace / 1048576.0) / 1024 * 10) / 10 + "GB" + " / " + Math.Truncate(((double)drive.TotalSize / 1048576.0) / 1024 * 10) / 10 + "GB");
                    sb.Append("◆");
                }
            }
            
            // The MAC address, IP address and .NET version finish the string, and the last field
            // gets no trailing ◆.
            Util utils = new Util();
            sb.Append("MAC Address : ");
            sb.Append(utils.GetMACAddress());
            sb.Append("◆");
            sb.Append("IP Address : ");
            sb.Append(utils.GetIPAddress());
            sb.Append("◆");
            sb.Append(".NET Framework : ");
            sb.Append(NetUtil.GetNETVersionFromRegistry());

            // The same text goes to the general log and to the separate spec file. The builder is
            // then cleared and released, since nothing later reads it.
            Log4NetUtil.LogMessageToFile(LogLevel.Info, sb.ToString());
            Log4NetUtil.SpecInfoWriteToFile(sb.ToString());
            sb.Clear();
            sb = null;

            // Memory is read again here for the free-memory check. Both WMI values are in
            // kilobytes and are parsed into int, and the loop keeps the values of the last
            // instance. The integer divisions below turn them into megabytes, so 409,600 KB
            // becomes 400. A WMI, parse or INI failure goes to the catch below and skips the
            // notice entirely.
            try
            {
                // 전체 : totalVisibleMemoryMB / 실제 가용 : freePhysicalMemoryMB
                System.Management.ManagementObjectCollection moc = new System.Management.ManagementClass("Win32_OperatingSystem").GetInstances();

                int totalVisibleMemoryMB;
                int freePhysicalMemoryMB;

                totalVisibleMemoryMB = 0;
                freePhysicalMemoryMB = 0;

                foreach (System.Management.ManagementObject mo in moc)
                {
                    totalVisibleMemoryMB = int.Parse(mo["TotalVisibleMemorySize"].ToString());
                    freePhysicalMemoryMB = int.Parse(mo["FreePhysicalMemory"].ToString());
                }

                totalVisibleMemoryMB /= 1024;
                freePhysicalMemoryMB /= 1024;

                //설정에 날짜정보가 없는 경우 or 날짜가 다른경우
                INI iniFile = new INI("ExSetting");

                bool bMemoryNoticeShow = true;
                // The notice is suppressed only when the stored NotShowDate equals today in
                // yyyyMMdd form. A null, empty or different stored value means it is shown.
                string strStoredDate = iniFile.GetString("Infomation", "NotShowDate");

                if (strStoredDate == null)
                {
                    bMemoryNoticeShow = true;
                }
                else
                {
                    if (strStoredDate == "")
                    {
                        bMemoryNoticeShow = true;
                    }
                    else
                    {
                        if (strStoredDate != DateTime.Today.ToString("yyyyMMdd"))
                        {
                            bMemoryNoticeShow = true;
                        }
                        else
                        {
                            bMemoryNoticeShow = false;
                        }

                    }
                }

                // The thresholds are under 2 GB free on the system drive and under 500 MB free
                // memory. When both are low, both values are passed. When only one is low, 0 is
                // passed in place of the other, and when neither is low no dialog opens. For
                // example, 5.3 GB free with 320 MB of memory takes the middle branch and passes 0
                // and 320.
                if (bMemoryNoticeShow)
                {
                    if (nFreeDriveSpace < 2 && freePhysicalMemoryMB < 500)
                    {
                        MemoryNoticeWindow memoryNoticeWindow_dialog = new MemoryNoticeWindow(this, nFreeDriveSpace, freePhysicalMemoryMB);
                        memoryNoticeWindow_dialog.ShowDialog();
                    }
                    else if (nFreeDriveSpace >= 2 && freePhysicalMemoryMB < 500)
                    {
                        MemoryNoticeWindow memoryNoticeWindow_dialog = new MemoryNoticeWindow(this, 0, freePhysicalMemoryMB);
                        memoryNoticeWindow_dialog.ShowDialog();
                    }
                    else if (nFreeDriveSpace < 2 && freePhysicalMemoryMB >= 500)
                    {
                        MemoryNoticeWindow memoryNoticeWindow_dialog = new MemoryNoticeWindow(this, nFreeDriveSpace, 0);
                        memoryNoticeWindow_dialog.ShowDialog();
                    }
                }



            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                // HResult is printed as eight uppercase hex digits, so a value of 5 appears as
                // "0x00000005". The following lines add the exception's help link, source, stack
                // trace and failing method.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "MainWindow Memory and Drive Free Space Check Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }



            

            // The update flags, update version and bYonhapness from the arguments all go to
            // LoginWindow. Only an explicit false from ShowDialog ends startup, and it does so by
            // killing the current process rather than closing the window.
            loginDialog = new LoginWindow(this, bUpdatedRun, strUpdatedVersion, bChangeUpExe, bChangeZipDll,bYonhapness);

            // Display LoginWindow
            if (loginDialog.ShowDialog() == false)
            {
                Process.GetCurrentProcess().Kill();
                return;
            }

            // These calls run only after a successful login. The skin image paths below are built
            // from li.strSkinPath, and the login results copied next are read by every feature
            // check that follows.
            li.FolderCheck();
            SettingCodeList();

            // The four XML strings produced by the login dialog are kept as fields. The block
            // paper, paper and service paper strings are later loaded into mediaData.
            strLoginXMLData = loginDialog.strLoginXMLData;
            strServicePaperXMLData = loginDialog.strServicePaperXMLData;
            strPaperXMLData = loginDialog.strPaperXMLData;
            strBlockPaperXMLData = loginDialog.strBlockPaperXMLData;

            // si and ui are taken from the dialog here. Every later use of them depends on this
            // assignment, so no step that reads ui can move above this point.
            si = loginDialog.si;
            ui = loginDialog.ui;

            // ui.strID is written to the login log as soon as login has succeeded.
            Log4NetUtil.LoginInfoWriteToFile(ui.strID);

            //신문로고파일 다운로드
            LogoCheckWindow logoCheckWindow_dialog = new LogoCheckWindow(this);

            // A failed logo download ends startup differently from a failed login: a message is
            // shown and the window is closed with Close instead of the process being killed.
            if (logoCheckWindow_dialog.ShowDialog() == false)
            {
                CustomMessageBox.Show("신문 로고파일 다운로드 실패", Default.MESSAGEBOX_HEADER, true);
                Close();
                return;
            }

                // exlogoinfo is created only after the logo dialog has returned successfully, and
                // pi is created right after it.
                exlogoinfo = new ExLogoInfo(this);
            // 프리미엄 ID가 없어도 프리미엄 매체 정보는 이 창의 서버 정보로 묻는다 (InitSetting은 ID가 있을 때만 다시 만든다)
            pi = new PremiumUserInfo(this);



            // 초기화 및 스캔 업데이트 작업 진행
            InitProgressWindow initProgressWindow_dialog = new InitProgressWindow(this);

            // Initialization follows the same pattern: a false result shows a message, closes the
            // window and returns before any feature setup.
            if (initProgressWindow_dialog.ShowDialog() == false)
            {
                CustomMessageBox.Show("프로그램 초기화 실패", Default.MESSAGEBOX_HEADER, true);
                Close();
                return;
            }
            // Feature switches are substring tests on ui.strCutomizationInfo, so a token matches
            // wherever it appears, including inside a longer token. This one also shows
            // pressreleaseButton and loads the press-release category list immediately.
            if (ui.strCutomizationInfo.IndexOf("BodoAdminEnable") != -1)
            {
                setting.PressReleaseEnable = true;
                pressreleaseButton.Visibility = Visibility.Visible;
                GetPressReleaseCategoryList();
            }

            if (ui.strCutomizationInfo.IndexOf("SearchVideoFilterEnable") != -1)
            {
                setting.IsSearchVideoFilterEnable = true;
            }

            // setting.IsYonhapnewsOn first copies the argument flag. It is then forced off,
            // together with ui.bYonhapnewsEnable, unless both were true, and only in that case
            // does SyvazoOnLogo become visible.
            setting.IsYonhapnewsOn = bYonhapness;
            if (bYonhapness == false || ui.bYonhapnewsEnable == false)
            {
                ui.bYonhapnewsEnable = false;
                setting.IsYonhapnewsOn = false; // syvazo is disabled
            }
            else
            {
                SyvazoOnLogo.Visibility = System.Windows.Visibility.Visible;
            }
            
            // The per-user ExSetting INI picks the scrap paper size, and an empty value becomes
            // A4. Any value other than B4 or A3, including a null return, also takes the A4
            // branch. scrapData must exist before the scrap group setup further down uses it.
            String strDefaultPaperSize = new INI("ExSetting", ui.strID).GetString("ScrapPage", "DefaultPaperSize");
            if (strDefaultPaperSize == "") strDefaultPaperSize = "A4";

            string strPaperSize = strDefaultPaperSize;

            if (strPaperSize == "B4")
            {
                scrapData = new Scrap(this, PaperSize.B4);
            }
            else if (strPaperSize == "A3")
            {
                scrapData = new Scrap(this, PaperSize.A3);
            }
            else
            {
                scrapData = new Scrap(this, PaperSize.A4);
            }

            /*아래부분은 기사보기 관련 코드*/
            articleViewGrid = new ArticleViewGrid(this, newspaperArticleView, searchArticleView, scrapeditArticleView);
            // Every skin image path in this block is li.strSkinPath, a directory separator, the
            // folder "button", another separator and a PNG file name. Sizes differ by control,
            // such as 27 by 20 for the window buttons and 90 by 34 for the main menu, and several
            // controls share one file.
            MinimizeButton.SetImage(0, 0, 27, 20, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "tools_btn_disable.png",3);
            MaximizeButton.SetImage(0, 0, 27, 20, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "tools_btn_big.png",3);
            RestoreButton.SetImage(0, 0, 27, 20, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "tools_btn_small.png",3);
            CloseButton.SetImage(0, 0, 27, 20, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "tools_btn_close.png",3);

            // The menu buttons all get images here, whatever features are enabled. Whether
            // pressreleaseButton, dnaiviewButton, assessmentButton and premiumButton are visible
            // is decided by the feature checks elsewhere in this constructor.
            newspaperButton.SetImage(0, 0, 90, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_news.png",4);
            newssearchButton.SetImage(0, 0, 90, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_search.png",4);
            newseditButton.SetImage(0, 0, 90, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_edit.png",4);
            assessmentButton.SetImage(0, 0, 102, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_assessment.png",4);
            // premiumButton reuses the assessment menu image instead of a file of its own.
            premiumButton.SetImage(0, 0, 102, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_assessment.png",4);
            dnaiviewButton.SetImage(0, 0, 90, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_dnai.png", 4);
            pressreleaseButton.SetImage(0, 0, 102, 34, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_bodo.png", 4);
      

            btnShowGuideMenu.SetImage(0, 0, 25, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_GuideOpen.png",1);
            configButton.SetImage(0, 0, 60, 23, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_setting.png",4);
            linkChopanButton.SetImage(0, 0, 48, 23, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "menu_chopan.png",4);
            btnHelpMail.SetImage(0, 0, 60, 23, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_helpmail.png",4);

            scrapbooksButton.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scraplist_open.png",4);
            scrapbooksCloseButton.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scraplist_close.png",4);

            buttonScrapGroupAdd.SetImage(0, 0, 28, 28, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_add.png",4);
            buttonScrapGroupSet.SetImage(0, 0, 28, 28, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_set.png",4);
            buttonScrapGroupTabScrollUp.SetImage(0, 0, 25, 17, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_fold_prev.png",4);
            buttonScrapGroupTabScrollDown.SetImage(0, 0, 25, 17, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_fold_next.png",4);
            buttonScrapGroupExpand.SetImage(0, 0, 28, 28, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_group.png",4);
            // The expand and fold buttons share btn_scrap_group.png, and the E variants reuse the
            // same set, add and list images as their plain counterparts.
            buttonScrapGroupFold.SetImage(0, 0, 28, 28, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_group.png",4);
            buttonScrapGroupSetE.SetImage(0, 0, 28, 28, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_set.png",4);
            btnAddScrapGroup.SetImage(0, 0, 28, 28, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scrap_add.png",4);
            scrapbooksButtonE.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scraplist_open.png",4);
            scrapbooksCloseButtonE.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_scraplist_close.png",4);

            newspaperExpendButton.SetImage(0, 0, 18, 12, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_zoom_up.png",4);
            newspaperReduceButton.SetImage(0, 0, 18, 12, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_zoom_down.png",4);

            btnPageViewArticleListExpand.SetImage(0, 0, 70, 23, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_allopen.png",1);
            btnPageViewArticleListCollapse.SetImage(0, 0, 60, 23, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_allclose.png",1);
            btnPageViewArticleListScrap.SetImage(0, 0, 70, 23, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_list_scrap.png",4);

            newspaperFirstButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_first.png",3);
            newspaperPrevButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_prev.png",3);
            newspaperNextButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_next.png",3);
            newspaperEndButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_end.png",3);

            newspaperWidthButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_width.png",3);
            newspaperHeightButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_height.png",3);
            newspaperRefreshButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png",3);
            newspaperScrapButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_scrap.png",4);
            newspaperLineButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_line.png",4);
            newspaperSideButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_side.png",4);
            newspaperLayerButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_layer.png",4);
            newspaperSelectallButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_selectall.png",4);
            newspaperBrightnessButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_brightness.png",4);
            newspaperHighlightKeywordSetButton.SetImage(0, 0, 31, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_highlight1.png",4);



            btnPaperViewPreviousPage.SetImage(0, 0, 48, 70, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_page_prev.png",3);
            btnPaperViewNextPage.SetImage(0, 0, 48, 70, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_page_next.png",3);

            btnPaperViewOverMenuScrap.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_mini_scrap.png",3);
            btnPaperViewOverMenuArticleView.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_mini_prev.png",3);
            btnPaperViewOverMenuArticlePrint.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_mini_print.png",3);
            btnPaperViewOverMenuArticleClip.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_mini_clipboard.png",3);
            btnPaperViewOverMenuArticleImageSave.SetImage(0, 0, 32, 32, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_mini_save.png",3);

            AirNewsArticleListViewScrollToTopHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_top.png", 1);
            AirNewsArticleViewCloseHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_back.png",1);
            AirNewsArticleViewScrollToTopHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_top.png",1);

            AirNewsArticleDownListViewCloseHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_back.png",1);
            AirNewsArticleDownListViewScrollToTopHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_top.png",1);

            AirNewsRefreshButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png",3);
            OpenAirNewsDownloadListViewButton.SetImage(0, 0, 92, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_downlist.png", 4);
            AirNewsArticleViewCloseButton.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_online_list.png", 4);
            AirNewsArticleRefreshButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png",3);
            AirNewsArticleOpenURLButton.SetImage(0, 0, 67, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_origin.png", 4);

            AirNewsDownloadViewCloseButton.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_online_list.png",4);

            OnlineArticleListViewScrollToTopHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_top.png", 1);
            OnlineArticleViewCloseHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_back.png",1);
            OnlineArticleViewScrollToTopHoverButton.SetImage(0, 0, 48, 48, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_top.png",1);

            OnlineRefreshButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png",3);
            OnlineArticleViewCloseButton.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_online_list.png", 4);
            OnlineArticleRefreshButton.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png",3);
            OnlineArticleOpenURLButton.SetImage(0, 0, 67, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_origin.png", 4);
            btnAutoSeaechConfig.SetImage(0, 0, 95, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_auto_search.png", 4);
            btnAutoSeaechRefresh.SetImage(0, 0, 47, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_auto_refresh.png", 3);

            btnKeywordsSet.SetImage(0, 0, 37, 27, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_key.png",4);
            btnSearchResultOrder.SetImage(0, 0, 65, 24, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search_top_order.png",4);
            btnSearchResultFilter.SetImage(0, 0, 65, 24, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search_top_filter_off.png",4);
            btnSearchResultFilterE.SetImage(0, 0, 65, 24, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search_top_filter_on.png",4);
            btnSearchResultGroupSet.SetImage(0, 0, 65, 24, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search_top_same.png",4);
            btnSearchResultGroupSetE.SetImage(0, 0, 65, 24, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search_top_same_on.png",4);
            RepeatSearchButton.SetImage(0, 0, 79, 24, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search_top_subkey.png",4);
            btnSearchResultHelp.SetImage(0, 0, 20, 20, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_exp.png",4);

            butonSelectedSearchResultGroupDelete.SetImage(0, 0, 63, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_select_del.png",4);
            butonSearchResultGroupReset.SetImage(0, 0, 52, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_initialization.png",4);
            butonSelectedSearchResultRefresh.SetImage(0, 0, 63, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_select_renew.png",4);

            btnShowSearchAdvanceGuide.SetImage(0, 0, 16, 16, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_smart_search_help_on.png",4);
            btnShowSearchAdvanceGuide_on.SetImage(0, 0, 16, 16, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_smart_search_help.png",4);

            TextSearchButton.SetImage(0, 0, 16, 16, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_search.png",1);
            btnSearchNGramUseEnableHelp.SetImage(0, 0, 16, 16, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_smart_search_help.png",4);
            btnSearchNGramUseEnableHelp_on.SetImage(0, 0, 16, 16, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_smart_search_help_on.png",4);

            ScrapEditNewScrapButton.SetImage(0, 0, 80, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_new.png", 4);
            ScrapEditOpenButton.SetImage(0, 0, 54, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_open.png",4);
            ScrapEditSaveScrapButton.SetImage(0, 0, 55, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_save.png",4);
            ScrapEditPrintScrapButton.SetImage(0, 0, 51, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_print.png",4);

            ShareWorkFileWindowOpen.SetImage(0, 0, 77, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_share.png",4);
            ScrapEditUploadWindowOpen.SetImage(0, 0, 74, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_upload.png",4);
            PremiumDownloadWindowOpen.SetImage(0, 0, 123, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_edit_download.png",4);

            btnSetPaperTemplate.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_form.png", 4);
            btnSetCover.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_cover.png",4);
            btnSetTable.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_list.png",4);

            btnSetPaperTemplate2.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_form.png",4);
            btnSetCover2.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_cover.png",4);
            btnSetTable2.SetImage(0, 0, 82, 26, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_list.png",4);

            // All six web view reload buttons use the same refresh image as the newspaper refresh
            // button.
            buttonAssessmentWebReload.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", 4);
            buttonStatisticsWebReload.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", 4);
            buttonAssessmentSearchWebReload.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", 4);

            buttonAssessmentSet1WebReload.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", 4);
            buttonAssessmentPreviewWebReload.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", 4);
            buttonAssessmentEmailWebReload.SetImage(0, 0, 26, 25, li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_newspaper_refresh.png", 4);

            // This is the same substring test, written with > -1, which is equivalent to != -1.
            if (ui.strCutomizationInfo.IndexOf("SearchPDFSave") > -1)
            {
                setting.SearchPDFSaveEnable = true;
            }

            // The custom Excel format needs both the token and an existing file named
            // CustomExcelFormat_ followed by the ID and .xml in li.strApplicationDataPath; for ID
            // "abc" that is CustomExcelFormat_abc.xml. With the token but no file, the setting is
            // left unchanged.
            if (ui.strCutomizationInfo.IndexOf("SM5UserExcelFormatEnable") != -1)
            {
                string strCustomExcelFormat = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "CustomExcelFormat_" + ui.strID + ".xml";
                if (File.Exists(strCustomExcelFormat))
                {
                    setting.bEnableCustomExcelFormat = true;
                }
            }


            // A non-empty strPremiumID turns on the DNAi view. With CheckWebView, the web view is
            // created once while DNAiWB is still null; without it, spLayerDNAi is shown instead.
            // Near the end, the DNAi address is loaded into that web view under the same
            // conditions.
            if (ui.strPremiumID != "")
            {
                setting.DNAiEnable = true;
                dnaiviewButton.Visibility = Visibility.Visible;

                if (CheckWebView)
                {
                    if (DNAiWB == null)
                    {
                        DNAiWBInit();
                    }
                }
                else
                {
                    spLayerDNAi.Visibility = Visibility.Visible;
                }
            }
            else
            {
                setting.DNAiEnable = false;
                dnaiviewButton.Visibility = Visibility.Hidden;
            }


            if (ui.strCutomizationInfo.IndexOf("MailServiceEnable") != -1)
            {
                setting.AutoMailServiceEnable = true;
            }

            if (ui.strCutomizationInfo.IndexOf("EnableArticleListToWordCloud") != -1)
            {
                setting.EnableArticleListToWordCloud = true;
            }

            if (ui.strCutomizationInfo.IndexOf("EnablePaperArticleUpdateCheck") != -1)
            {
                setting.EnablePaperArticleUpdateCheck = true;
            }


            // divideCnt is reset to 0 before the feature checks, whatever value it held before.
            setting.divideCnt = 0;
            // With time search enabled, the hour lists get "00" to "23" and the minute lists "00"
            // to "59" through the D2 format, so 7 becomes "07". The begin fields are selected by
            // index and start at 00:00. The end fields are set through SelectedText to 23 and 59,
            // so the default range spans the whole day.
            if (ui.strCutomizationInfo.IndexOf("SearchTimeEnable") != -1)
            {
                setting.EnableTimeSearch = true;

                for (int i = 0; i < 24; i++)
                {
                    beginHour.Items.Add(i.ToString("D2"));
                }
                for (int i = 0; i < 60; i++)
                {
                    beginMin.Items.Add(i.ToString("D2"));
                }

                for (int i = 0; i < 24; i++)
                {
                    endHour.Items.Add(i.ToString("D2"));
                }
                for (int i = 0; i < 60; i++)
                {
                    endMin.Items.Add(i.ToString("D2"));
                }

                beginHour.SelectedIndex = 0;
                beginMin.SelectedIndex = 0;
                endHour.SelectedText ="23";
                endMin.SelectedText = "59";
            }

            if (ui.strCutomizationInfo.IndexOf("AdArticleSearch") != -1)
            {
                setting.EnableSearchAdArticleFilter = true;
            }

            if (ui.strCutomizationInfo.IndexOf("PdfSearch") != -1)
            {
                setting.EnablePDFArticleTextSearchEnable = true;
            }

            if (ui.strCutomizationInfo.IndexOf("CopyText") != -1)
            {
                setting.EnablePaperArticleCopyText = true;
            }

            // Without the OrgImgUse token, a stored true for PaperViewUseOgnImageDefault is turned
            // off. With the token, the stored value is left alone.
            if(ui.strCutomizationInfo.IndexOf("OrgImgUse") == -1)
            {
                if (setting.PaperViewUseOgnImageDefault == true)
                {
                    setting.PaperViewUseOgnImageDefault = false;
                }
            }

            // The five bindings here all watch nCustomCut on this window. Each passes it through a
            // different converter to drive the polygon's visibility and the enabled state of four
            // toolbar buttons. They update only when nCustomCut raises PropertyChanged through the
            // INotifyPropertyChanged this class implements.
            Binding showPolygonbinding = new Binding("nCustomCut")
            {
                Source = this,
                Converter = new ShowPaperViewPagePolygon()
            };
            PaperViewPagePolygon.SetBinding(UIElement.VisibilityProperty, showPolygonbinding);

            Binding newspaperScrapbinding = new Binding("nCustomCut")
            {
                Source = this,
                Converter = new EnablenewspaperScrapButton()
            };
            newspaperScrapButton.SetBinding(UIElement.IsEnabledProperty, newspaperScrapbinding);

            Binding newspaperLinebinding = new Binding("nCustomCut")
            {
                Source = this,
                Converter = new EnablenewspaperLineButton()
            };
            newspaperLineButton.SetBinding(UIElement.IsEnabledProperty, newspaperLinebinding);

            Binding newspaperSidebinding = new Binding("nCustomCut")
            {
                Source = this,
                Converter = new EnablenewspaperSideButton()
            };
            newspaperSideButton.SetBinding(UIElement.IsEnabledProperty, newspaperSidebinding);

            Binding newspaperLayerbinding = new Binding("nCustomCut")
            {
                Source = this,
                Converter = new EnablenewspaperLayerButton()
            };
            newspaperLayerButton.SetBinding(UIElement.IsEnabledProperty, newspaperLayerbinding);

            // The image effect is computed from three inputs: nPageSharpen, the image's current
            // Source and the image element itself. It is therefore recalculated when either the
            // sharpen level or the displayed picture changes.
            MultiBinding sharpenBinding = new MultiBinding { Converter = new PaperViewPageImageSharpen() };
            sharpenBinding.Bindings.Add(new Binding("nPageSharpen") { Source = this });
            sharpenBinding.Bindings.Add(new Binding("Source") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) }); // Image 자체의 소스에 접근하기 위해 Source 바인딩 추가
            sharpenBinding.Bindings.Add(new Binding() { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            PaperViewPageImage.SetBinding(UIElement.EffectProperty, sharpenBinding);

            Binding sharpenSliderBinding = new Binding("nPageSharpen")
            {
                Source = this,
            };
            // RangeBase.Value binds two-way by default, so moving the slider writes back to
            // nPageSharpen, which in turn re-evaluates the image's effect binding.
            PaperViewSharpenEffectSlider.SetBinding(RangeBase.ValueProperty, sharpenSliderBinding);

            // Bindings on tbMediaListFilterCount resolve against this window.
            tbMediaListFilterCount.DataContext = this;

            //갭란 선택 시 선택된 날짜에 데이터 들 넣어줌
            dnPaperViewDate.FocusedDate = System.DateTime.Now;

            //갭란 선택 시 노출 정보창 안보임
            gridPaperViewDateSet.Visibility = Visibility.Hidden;
            //갭란 선택 창 date 버튼에 현재 날짜 보여주기
            btnSetDate.Content = DateTime.Now.ToString("yyyy년 M월 d일");

            // Mode 1 is set only by this token. In that mode, the block paper data is loaded into
            // mediaData before the media code and service paper lists.
            if (ui.strCutomizationInfo.IndexOf("NoServicePaerSearchEnable") != -1)
            {
                setting.nPaperSearchArticleEnableMode = 1;
            }

            // mediaData is created after login because all three XML loaders read strings taken
            // from the login dialog.
            mediaData = new Media(this);
            if (setting.nPaperSearchArticleEnableMode == 1)
            {
                //백지면만
                mediaData.SetBlockPaperDataFromXML(strBlockPaperXMLData);
            }
            mediaData.SetMediaCodeDataFromXml(strPaperXMLData);

            //원래 서비스 되는 거에 대한 전체 뉴스_매체 리스트
            mediaData.SetPaperMediaDataFromXML(strServicePaperXMLData);

            //네이버 매체 활성화 (페이지뷰 기능 등은 안됨)
            if (ui.strCutomizationInfo.IndexOf("NaverMediaEnable") != -1)
            {
                // A failure fetching the online search media info is only traced, and
                // setting.NaverMediaEnable stays true.
                setting.NaverMediaEnable = true;
                try
                {
                    mediaData.GetOnlineSearchMediaInfo();
                }                
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            if (ui.strCutomizationInfo.IndexOf("UseSameArticleFiltering") != -1)
            {
                setting.UseSearchResultSameArticleFilteringDisable = true;
            }
            if (ui.strCutomizationInfo.IndexOf("FennevelInside") != -1)
            {
                setting.HiddenFunctionEnable = true;
            }
            
            if (ui.strCutomizationInfo.IndexOf("StockImgEnable") != -1)
            {
                setting.AddStockImageEnable = true;
            }

            if (ui.strCutomizationInfo.IndexOf("OnlineImageProxyUse") != -1)
            {
                setting.UseOnlineArticleImageProxy = true;
            }

            // new Uri requires li.strSkinPath to be an absolute path and throws on a relative one.
            // The help image variant is chosen by setting.NaverMediaEnable.
            im_advance.Source = ImageTools.BitmapImageFromUri(new Uri(li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "example_search_template_img.png"));
            im_smartsearch.Source = ImageTools.BitmapImageFromUri(new Uri(li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "example_smartsearch_img.png"));
            if (setting.NaverMediaEnable)
            {
                im_help.Source = ImageTools.BitmapImageFromUri(new Uri(li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "help_img_n.png"));
            }
            else
            {
                im_help.Source = ImageTools.BitmapImageFromUri(new Uri(li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "help_img.png"));
            }

            // [Json 형태로 Web에서 조회해온 정보를 저장하는 코드]
            string strMediaData = mediaData.GetOnlineMediaData();
            // The online media data is fetched as JSON text and then parsed into mediaData in a
            // separate step.
            mediaData.SetOnlineMediaDataFromJSON(strMediaData);


            // These loaders run after the online media JSON has been parsed, and
            // mediaData.GetMediaInfo runs last.
            GetWMPaperList();
            GetAirNewsMediaData();
            GetOnlineMediaData();

            mediaData.GetMediaInfo();


            // The tree's item style depends on setting.bCollapseAllPaperGroup. FindResource throws
            // if the key is missing, and the as cast yields null if the resource is not a Style.
            Style treeViewItemStyle = null;
            if (!setting.bCollapseAllPaperGroup)
            {
                treeViewItemStyle = this.FindResource("AllExpendTreeViewItemStyle") as Style;
            }
            else
            {
                treeViewItemStyle = this.FindResource("AllCollapseTreeViewItemStyle") as Style;
            }

            treeMediumList.ItemContainerStyle = treeViewItemStyle;
            treeMediumList.ItemsSource = mediaData.colServiceMediumInNewsView;

            //검색서버 상태 체크
            setting.nOnlineSearchArticleEnableMode = CheckOnlineSearchDisable();

            // The online service media list is loaded only for modes 0, 2 and 3 returned by
            // CheckOnlineSearchDisable; mode 1 and any other value skip it.
            if (setting.nOnlineSearchArticleEnableMode == 0 || setting.nOnlineSearchArticleEnableMode == 2 || setting.nOnlineSearchArticleEnableMode == 3)
            {
                GetOnlineServiceMediaList();
            }

            cbSearchNGramUseEnable.IsChecked = setting.bSearchNGramUseEnable;

            // Search 관련 초기화 부분 시작
            searchData = new Search(this);
            // si is handed to searchData right after it is created and before the folders are
            // built, and the NotifyChanged handler is attached next.
            searchData.si = si;
            searchData.NotifyChanged += SearchData_NotifyChanged;

            // 검색 그룹 관련 초기화

            SearchGroupFolder rootSearchGroupFolder = new SearchGroupFolder("관심 키워드", searchData);
            // The three root folders are added in this order, which is the order the tree shows
            // them, and each receives searchData when it is created.
            SearchGroupFolder rootSearchReporterGroupFolder = new SearchGroupFolder("관심 기자", searchData);
            SearchGroupFolder rootManualSearchGroupFolder = new SearchGroupFolder("수동 검색", searchData);

            searchData.colSearchGroupFolder.Add(rootSearchGroupFolder);
            searchData.colSearchGroupFolder.Add(rootSearchReporterGroupFolder);
            searchData.colSearchGroupFolder.Add(rootManualSearchGroupFolder);


            treeSearchResultGroups.ItemsSource = searchData.colSearchGroupFolder;


            // 수동 검색 관련 초기화 
            nSearchPeriodMode = 0;
            // For these controls, the button of the active period is disabled, the other period
            // buttons are enabled, and the date editors are enabled only for a user-defined range.
            // This starting pattern is the same as the TODAY case of the restore switch below.
            btnToday.IsEnabled = false;
            btn3Day.IsEnabled = true;
            btn7Day.IsEnabled = true;
            btnGapan.IsEnabled = true;
            btnUserPeriod.IsEnabled = true;
            deStart.IsEnabled = false;
            deEnd.IsEnabled = false;


            // Both dates start at today, so switching to a user-defined range begins with a
            // one-day span.
            deStart.EditValue = DateTime.Today;
            deEnd.EditValue = DateTime.Today;

            // OR starts checked, and a restored backup may switch it further down.
            radioSearchOptionOR.IsChecked = true;


            top = new Topic(this);

            // 스크랩 관련 초기화 부분 시작
            string strScrapGroupList = new INI("Setting", ui.strID).GetString("Scrap", "GroupList");
            // 2023-09-12 ScrapGroupList 서버에서 받아오기 비활성화 (동기화 기능 정상동작 전)
            if(!setting.ScrapListCloudSyncEnable)
            scrapData.ResetScrapGroup(strScrapGroupList, ui.strID);
            // When setting.ScrapListCloudSyncEnable is true, the ResetScrapGroup call above is
            // skipped, and the tab binds to whatever colScrapGroup the Scrap instance already
            // holds. Selecting index 0 next opens the first group.
            ScrapGroupTab.ItemsSource = scrapData.colScrapGroup;

            ScrapGroupTab.SelectedIndex = 0;
            //스크랩 페이지 보기에서 사용되는 데이터
            GroupedScrapArticles = new ListCollectionView(scrapData.colScrapArticle);
            // The scrap page view groups colScrapArticle by strGroupName. Because it is a view
            // over that collection, later changes to the collection show up in the grouping.
            GroupedScrapArticles.GroupDescriptions.Add(new PropertyGroupDescription("strGroupName"));

            dragMgr_lvOnPageArticleListView = new DragDropAndDragSelectionManager_Codex<FennevelArticle>(lvOnPageArticleListView, this, true, true);
            lvOnPageArticleListView.ItemsSource = scrapData.colOnScrapPageArticle;

            NewspaperCustomCutGrid ncg = new NewspaperCustomCutGrid(this);
            // The custom cut grid is created with this window and added to the page canvas's
            // children.
            PaperViewPageCanvas.Children.Add(ncg);
            // 조회검색에 사용하던 파라매터 값 전역 변수에 저장
            strSelectedSearchMediaCodes = mediaData.GetSeletedPaperCodeOnSearch();
            // These selections and disable flags are defaults taken from mediaData. If a manual
            // search backup exists, they are replaced further down.
            strSelectedOnlineSearchMediaCodes = mediaData.GetSeletedOnlineMediaCodeOnSearch();
            strSelectedAirNewsSearchMediaCodes = mediaData.GetSeletedAirNewsMediaCodeOnSearch();

            bPaperMediaSearchDisable = mediaData.bPaperMediaDisable;
            bOnlineMediaSearchDisable = mediaData.bOnlineMediaDisable;
            bAirNewsMediaSearchDisable = mediaData.bAirNewsMediaDisable;

            // 수동검색부분의 매체선택부의 신문매체 갯수 표시
            if (mediaData.GetSeletedPaperCountOnSearch() > -1)
                buttonMediaSelect_Sub1TB.Text = mediaData.GetSeletedPaperCountOnSearch().ToString();
            else
                buttonMediaSelect_Sub1TB.Text = "-";

            // 수동검색부분의 매체선택부의 온라인매체 갯수 표시
            if (mediaData.GetSeletedOnlineMediaCountOnSearch() > -1)
                buttonMediaSelect_Sub2TB.Text = mediaData.GetSeletedOnlineMediaCountOnSearch().ToString();
            else
                buttonMediaSelect_Sub2TB.Text = "-";

            // 수동검색부분의 매체선택부의 방송매체 갯수 표시
            if (mediaData.GetSeletedAirNewsMediaCountOnSearch() > -1)
                buttonMediaSelect_Sub3TB.Text = mediaData.GetSeletedAirNewsMediaCountOnSearch().ToString();
            else
                buttonMediaSelect_Sub3TB.Text = "-";

            // 매체 가짓수에 기반해 컬럼 크기를 조절함

            if (mediaData.AirNewsEnable==false)
            {
                // The count labels above show "-" when a count method returns -1 or less. A zero
                // width hides the third media column when AirNewsEnable is false, and Auto lets it
                // size to its content otherwise.
                buttonMediaSelect_SubCol.Width = new GridLength(0);
            }
            else
            {
                buttonMediaSelect_SubCol.Width = GridLength.Auto;
            }

            // AutoStart/AutoSearch defaults to true, so an automatic search runs at startup unless
            // the per-user SearchInfo INI stores false.
            INI AutoSearchInfo = new INI("SearchInfo", ui.strID);

            if(AutoSearchInfo.GetBoolean("AutoStart", "AutoSearch", true))
            {
                AutoSearchRightNow("", "");
            }


            // Keywords come from keys built as "Keyword" plus the two digits of i, so i = 7 reads
            // Keyword07 and adds "[07] " followed by the stored value without its first character.
            // Empty entries are not added. After each step a second key is read, and an empty
            // value there ends the loop; for i = 3 that key is Keyword04. Otherwise the loop ends
            // at nLimit.
            for (int i = 0; i < nLimit; i++)
            {
                string szSearchKeyword = "";

                // [자동검색 관련 정보를 담아오는 코드]
                szSearchKeyword = AutoSearchInfo.GetString("Search", "Keyword" + (i / 10).ToString() + (i % 10).ToString());

                if (szSearchKeyword != "")
                {
                    cbSearchKeywords.Items.Add("[" + (i / 10).ToString() + (i % 10).ToString() + "] " + szSearchKeyword.Substring(1));
                }
                if (AutoSearchInfo.GetString("Search", "Keyword" + ((i + 1) / 10).ToString() + (i % 10 + 1).ToString()) == "")
                {
                    break;
                }
            }

            // The manual search backup lives in the per-user SearchInfoManual INI. Its
            // SearchKeyword entry goes into the keyword box first, and the rest is restored only
            // when that text is not empty.
            INI SearchBackupInfo = new INI("SearchInfoManual", ui.strID);

            // [텍스필드의 1)SearchKeyword 값에 검색필드에 대한 정보를 조회해오는 코드]
            cbSearchKeywords.Text = SearchBackupInfo.GetString("ManualSearchInfoBackup", "SearchKeyword");

            // [ 검색 실행시 전부 공란이면 스킵, 무언가라도 들어가있어야 검색 실행됨.
            if (cbSearchKeywords.Text != "")
            {
                // Restoring a backup sets nAllSelectMedia to 1 before the saved options are
                // applied.
                nAllSelectMedia = 1;    

                
                // A stored mode outside the five cases matches nothing, so the enable pattern set
                // earlier stays, while nSearchPeriodMode still takes the stored number.
                int nSearchMode = SearchBackupInfo.GetInteger("ManualSearchInfoBackup", "SearchMode", 0);
                nSearchPeriodMode = nSearchMode;

                switch (nSearchPeriodMode)
                {
                    case (int)SearchFilterPeriod.TODAY:
                        btnToday.IsEnabled = false;
                        btn3Day.IsEnabled = true;
                        btn7Day.IsEnabled = true;
                        btnGapan.IsEnabled = true;
                        btnUserPeriod.IsEnabled = true;
                        deStart.IsEnabled = false;
                        deEnd.IsEnabled = false;
                        break;
                    case (int)SearchFilterPeriod.OVER_3DAY:
                        btnToday.IsEnabled = true;
                        btn3Day.IsEnabled = false;
                        btn7Day.IsEnabled = true;
                        btnGapan.IsEnabled = true;
                        btnUserPeriod.IsEnabled = true;
                        deStart.IsEnabled = false;
                        deEnd.IsEnabled = false;
                        break;
                    case (int)SearchFilterPeriod.OVER_1WEEK:
                        btnToday.IsEnabled = true;
                        btn3Day.IsEnabled = true;
                        btn7Day.IsEnabled = false;
                        btnGapan.IsEnabled = true;
                        btnUserPeriod.IsEnabled = true;
                        deStart.IsEnabled = false;
                        deEnd.IsEnabled = false;

                        break;
                    case (int)SearchFilterPeriod.GAPAN:
                        btnToday.IsEnabled = true;
                        btn3Day.IsEnabled = true;
                        btn7Day.IsEnabled = true;
                        btnGapan.IsEnabled = false;
                        btnUserPeriod.IsEnabled = true;
                        deStart.IsEnabled = false;
                        deEnd.IsEnabled = false;
                        break;
                    case (int)SearchFilterPeriod.USER_DEFINED:
                        btnToday.IsEnabled = true;
                        btn3Day.IsEnabled = true;
                        btn7Day.IsEnabled = true;
                        btnGapan.IsEnabled = true;
                        btnUserPeriod.IsEnabled = false;
                        deStart.IsEnabled = true;
                        deEnd.IsEnabled = true;
                        // For a user-defined range, the time pickers are shown only when time
                        // search was enabled by its token.
                        if (setting.EnableTimeSearch)
                        {
                            timeStack.Visibility = Visibility.Visible;
                        }
                        break;
                }

                // [ 전체검색 OR_AND 여부 검색조건 부분 enable/Disable 처리
                textboxSearchExKeywords.Text = SearchBackupInfo.GetString("ManualSearchInfoBackup", "SearchKeyword2");
                // The AND/OR group for the second keyword box is enabled only when SearchKeyword2
                // restored some text.
                if (string.IsNullOrEmpty(textboxSearchExKeywords.Text))
                {
                    SearchOptionRadioGroupRM.IsEnabled = false;
                }
                else
                {
                    SearchOptionRadioGroupRM.IsEnabled = true;
                }

                string SearchInfoBackup_TitleCheckValue = SearchBackupInfo.GetString("ManualSearchInfoBackup", "CheckFieldTitle");
                string SearchInfoBackup_ContentCheckValue = SearchBackupInfo.GetString("ManualSearchInfoBackup", "CheckFieldContents");
                string SearchInfoBackup_ReporterCheckValue = SearchBackupInfo.GetString("ManualSearchInfoBackup", "CheckFieldReporter");

                // When none of the three field checks has a stored value, the defaults are title
                // and contents on and reporter off. Otherwise each check is read as a boolean with
                // those same defaults.
                if (SearchInfoBackup_TitleCheckValue == "" && SearchInfoBackup_ContentCheckValue == "" && SearchInfoBackup_ReporterCheckValue == "")
                {
                    cbSearchFieldTitleCheck.IsChecked = true;
                    cbSearchFieldContentsCheck.IsChecked = true;
                    cbSearchFieldReporterCheck.IsChecked = false;
                }
                else
                {
                    cbSearchFieldTitleCheck.IsChecked = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "CheckFieldTitle", true);
                    cbSearchFieldContentsCheck.IsChecked = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "CheckFieldContents", true);
                    cbSearchFieldReporterCheck.IsChecked = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "CheckFieldReporter", false);
                }

                // Both ad exclusions stay off unless the backup stored true.
                cbCheckFieldExceptTitleAd.IsChecked = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "CheckFieldExceptTitleAd", false);
                cbCheckFieldExceptPageAd.IsChecked = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "CheckFieldExceptPageAd", false);

                // [ 검색조건 OR 기본 ]
                if (SearchBackupInfo.GetString("ManualSearchInfoBackup", "SearchOption") == "0")
                {
                    // A stored SearchOption of "0" selects AND; any other text, including empty,
                    // selects OR.
                    radioSearchOptionAND.IsChecked = true;
                }
                else
                {
                    radioSearchOptionOR.IsChecked = true;
                }


                // [검색조건 OR_AND 라디오 그룹 버튼]
                string SearchInfoOption = SearchBackupInfo.GetString("ManualSearchInfoBackup", "SearchOptionRM");

                // (1=OR검색, 0=AND검색)
                if (SearchInfoOption == "1" || SearchInfoOption == "")
                {
                    radioSearchOptionOR_RM.IsChecked = true;
                }
                else
                {
                    // Any value other than "1" or empty selects AND, not only "0".
                    radioSearchOptionAND_RM.IsChecked = true;
                }


                // The restored codes and disable flags replace the defaults taken from mediaData
                // earlier.
                strSelectedSearchMediaCodes = SearchBackupInfo.GetString("ManualSearchInfoBackup", "MediaList");
                strSelectedOnlineSearchMediaCodes = SearchBackupInfo.GetString("ManualSearchInfoBackup", "MediaListOnline");
                strSelectedAirNewsSearchMediaCodes = SearchBackupInfo.GetString("ManualSearchInfoBackup", "MediaListAirNews");

                bPaperMediaSearchDisable = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "PaperMediaDisable", false);
                bOnlineMediaSearchDisable = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "OnlineMediaDisable", false);
                bAirNewsMediaSearchDisable = SearchBackupInfo.GetBoolean("ManualSearchInfoBackup", "AirNewsMediaDisable", false);

                // Codes are separated by '_' and empty pieces are dropped. A paper code must be
                // four characters long and pass IsServicePaper. For example, "1234__AB_5678" gives
                // 1234, AB and 5678: AB is dropped for its length, and the others are kept only if
                // they are still served. A code that is no longer served disappears without
                // notice.
                string[] listPaperCode = strSelectedSearchMediaCodes.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                ObservableCollection<string> colTemp = new ObservableCollection<string>();
                foreach (string strCode in listPaperCode)
                {
                    if (strCode.Length == 4 && mediaData.IsServicePaper(strCode))
                    {
                        colTemp.Add(strCode);
                    }
                }

                // The filtered list replaces the previous collection object rather than being
                // merged into it.
                mediaData.colSeletedPaperCodeOnSearch = colTemp;


                // Online codes are checked only against the service list, with no length rule;
                // broadcast codes below are handled the same way.
                string[] listOnlineMediaCode = strSelectedOnlineSearchMediaCodes.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                ObservableCollection<string> colTempOnlineMedia = new ObservableCollection<string>();
                foreach (string strCode in listOnlineMediaCode)
                {
                    if (mediaData.IsServiceOnlineMedia(strCode))
                    {
                        colTempOnlineMedia.Add(strCode);
                    }
                }
                mediaData.colSeletedOnlineMediaCodeOnSearch = colTempOnlineMedia;


                string[] listAirNewsMediaCode = strSelectedAirNewsSearchMediaCodes.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                ObservableCollection<string> colTempAirNewsMedia = new ObservableCollection<string>();
                foreach (string strCode in listAirNewsMediaCode)
                {
                    if (mediaData.IsServiceAirNews(strCode))
                    {
                        colTempAirNewsMedia.Add(strCode);
                    }
                }
                mediaData.colSeletedAirNewsCodeOnSearch = colTempAirNewsMedia;

                // The disable flags are pushed into mediaData before the counts are recomputed, so
                // the labels reflect the restored selection.
                mediaData.bPaperMediaDisable = bPaperMediaSearchDisable;
                mediaData.bOnlineMediaDisable = bOnlineMediaSearchDisable;
                mediaData.bAirNewsMediaDisable = bAirNewsMediaSearchDisable;

                // This repeats the earlier count and column logic because the selection has just
                // changed.
                if (mediaData.GetSeletedPaperCountOnSearch() > -1)
                    buttonMediaSelect_Sub1TB.Text = mediaData.GetSeletedPaperCountOnSearch().ToString();
                else
                    buttonMediaSelect_Sub1TB.Text = "-";

                if (mediaData.GetSeletedOnlineMediaCountOnSearch() > -1)
                    buttonMediaSelect_Sub2TB.Text = mediaData.GetSeletedOnlineMediaCountOnSearch().ToString();
                else
                    buttonMediaSelect_Sub2TB.Text = "-";

                if (mediaData.GetSeletedAirNewsMediaCountOnSearch() > -1)
                    buttonMediaSelect_Sub3TB.Text = mediaData.GetSeletedAirNewsMediaCountOnSearch().ToString();
                else
                    buttonMediaSelect_Sub3TB.Text = "-";

                if (mediaData.AirNewsEnable == false)
                {
                    buttonMediaSelect_SubCol.Width = new GridLength(0);
                }
                else
                {
                    buttonMediaSelect_SubCol.Width = GridLength.Auto;
                }

            }

            // The word-cloud address carries ui.strID as a query value, and the WCloudEdit token
            // adds editValid=true. The result is kept in strDNAiURL and loaded into DNAiWB only
            // when DNAi is enabled and CheckWebView holds, the same conditions under which that
            // web view was created earlier.
            string dnaiURL = "http://dnai.newsclip.example/dnai/DNA_wordcloud.jsp?sm3ID="+ ui.strID;
            if (ui.strCutomizationInfo.IndexOf("WCloudEdit") != -1)
            {
                dnaiURL += "&editValid=true";
            }
            strDNAiURL = dnaiURL;
            if (setting.DNAiEnable && CheckWebView)
            {
                DNAiWB.Source = new Uri(strDNAiURL);
            }

            // sm4 평가 화면
            strAssessmentURL = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/server/vm_premium3/eval_v2.php?userinfo=" + ui.strPremiumID;

            // The premium addresses are built from si.GetServerAddress with the PREMIUM_SERVER
            // key, or PREMIUM_MAIL_SERVER for mail, plus ui.strPremiumID. They are built even when
            // that ID is empty.
            strStatisticsURL = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/server/stat/item1_statMain.php?userinfo=" + ui.strPremiumID;



            // sm4 검색 화면
            strAssessmentSearchURL = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/server/vm_premium/search.php?userinfo=" + ui.strPremiumID;
                                                                                                                
            // sm4 설정
            strAssessmenSet1tURL = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/server/vm_premium/evalConfig1.php?txtID=" + ui.strID + "&txtPass=" + HttpUtility.UrlEncode(ui.strPW) + "&userinfo=" + ui.strPremiumID;

            // sm4 미리보기
            strAssessmenPreviewURL = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/server/vm_login.php?url=board/showAll.php&txtID=" + ui.strID + "&txtPass=" + HttpUtility.UrlEncode(ui.strPW) + "&userinfo=" + ui.strPremiumID;

            // sm4 메일&PDF보내기
            strAssessmenEmailURL = "http://" + si.GetServerAddress("PREMIUM_MAIL_SERVER") + "/mail/email_form.php?userinfo=" + ui.strPremiumID;

            // This address is fixed and carries no user values.
            strAssessmenSocialURL = "http://biz.socialwatch.example/realtime/socialMonitoring.html";


            // The new premium login address is built only when UseNewPremiumTab is set and a
            // premium ID exists. The token joins a 14-digit yyyyMMddHHmmss timestamp, the ID and
            // the password with '#'. It is encrypted by Util.TripleDES_Encrypt and then
            // URL-encoded for use as a query value. If anything throws, strNewPremiumURL keeps its
            // previous value.
            if (ui.UseNewPremiumTab && ui.strPremiumID != "")
            {
                try {
                    string strToken = DateTime.Now.ToString("yyyyMMddHHmmss") + "#" + ui.strID + "#" + ui.strPW;
                    string enStrToken = new Util().TripleDES_Encrypt(strToken, "PLACEHOLDER_KEY_24_CHARS");
                    enStrToken = HttpUtility.UrlEncode(enStrToken); //Url Encoding
                
                    strNewPremiumURL = "http://eval.newsclip.example/loginAuto?ev=" + enStrToken;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            // gridScrapTempBox may be null here. ModeChange receives the saved position mode from
            // the application settings.
            if (gridScrapTempBox != null) gridScrapTempBox.ModeChange(Properties.Settings.Default.ScrapTempBoxPositionMode, true);

            // The window becomes visible only now, after every dialog and setup step above has
            // finished.
            this.Visibility = System.Windows.Visibility.Visible;
            try
            {
                // The status bar shows the ID, followed by " / " and the premium ID when one
                // exists; "abc" and "p01" give "abc / p01".
                string tbStatus = ui.strID;
                if (ui.strPremiumID != "")
                {
                    tbStatus = tbStatus + " / " + ui.strPremiumID;
                }
                tbStatusBarID.Text = tbStatus;
                // Without a premium ID, the four premium-only controls are hidden. With one,
                // assessmentButton stays only for the old tab and premiumButton only for the new
                // tab. For the new tab with CheckWebView, premiumWB is created once if null and
                // added to LayerPremiumWebView.
                if (ui.strPremiumID == "")
                {
                    assessmentButton.Visibility = Visibility.Hidden;
                    premiumButton.Visibility = Visibility.Hidden;
                    ScrapEditUploadWindowOpen.Visibility = Visibility.Hidden;
                    PremiumDownloadWindowOpen.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (!ui.UseOldPremiumTab)
                    {
                        assessmentButton.Visibility = Visibility.Hidden;
                    }
                    
                    if (!ui.UseNewPremiumTab)
                    {
                        premiumButton.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        if (CheckWebView)
                        {
                            if (premiumWB == null)
                            {
                                premiumWBInit();
                            }
                            LayerPremiumWebView.Children.Add(premiumWB);
                        }
                    }
                    
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

            }


            // The InspectionMode token makes the three inspection controls visible.
            if (ui.strCutomizationInfo.IndexOf("InspectionMode") > -1)
            {
                btnPaperInspectionModeOn.Visibility = Visibility.Visible;
                btnTemp.Visibility = Visibility.Visible;
                gridPaperArticleInspect.Visibility = Visibility.Visible;
            }

            // This block pairs with the earlier branch that skips ResetScrapGroup under the same
            // flag.
            if (setting.ScrapListCloudSyncEnable)
            {
                // 검색결과 및 사용자 스크랩 리스트 전체보기 버튼 활성화
                buttonScrapGroupExpand.Visibility = Visibility.Visible;
                // 스크랩리스트 추가버튼 비활성화 (동기화 기능 정상동작 전)
                buttonScrapGroupAdd.Visibility = Visibility.Hidden;
                // 스크랩리스트 설정버튼 활성화
                buttonScrapGroupSet.Visibility = Visibility.Visible;
            }


            // 공유 네트워크폴더를 사용하는 경우 경로 체크
            if (setting.UseSharedNetworkFolder) CheckNetFolder();

        }

    }
}
