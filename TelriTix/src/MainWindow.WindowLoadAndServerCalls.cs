/*
 * Handles the main window's exchanges with the service servers and its one-time setup when it
 * loads. Each server method builds its request from the user data in ui, the paths in li and the
 * flags in setting, sends it through si, and catches every exception, logging it to Trace and
 * sometimes to the error log. UploadSettingToServer is the only one that reports success, and
 * CheckOnlineSearchDisable is the only one that returns the server's answer. The media-list
 * methods store the parsed replies in mediaData. Window_Loaded runs a fixed sequence of setup
 * steps; the first opens the start mode, later ones wire up the bindings, and the last ones write
 * a process info file and pop up account notices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using WinForms = System.Windows.Forms;
using Settings = TelriTix.Properties.Settings;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Zips the user's settings and sends them to the server, returning true only on a success
        /// reply. It returns false when uploads are switched off, when the reply lacks the marker,
        /// or when any step throws, for example because the settings file is missing.
        /// </summary>
        public bool UploadSettingToServer()
        {
            // The per-machine option file can switch uploads off; the default of false means
            // uploads are on when the key is absent.
            INI iniExSetting = new INI("ExSetting");
            bool bDisableSettingUpload = iniExSetting.GetBoolean("Option", "SettingUploadDisable", false);
            if (bDisableSettingUpload)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                // All three candidate files are named after the user ID, so user "abc" gives
                // Setting_abc.ini, Default_abc.5mz and CustomExcelFormat_abc.xml in the
                // application data folder.
                string settingFile = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Setting_" + ui.strID + ".ini";
                string default5mzFile = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Default_" + ui.strID + ".5mz";
                string customExcelFormatFile = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "CustomExcelFormat_" + ui.strID + ".xml";
                string settingUploadFile = System.IO.Path.GetFileName(settingFile);
                // A fresh GUID-named staging folder gathers exactly the files to zip, because the
                // whole folder is added to the archive.
                string uploadTempFolder = li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID());
                if (!Directory.Exists(uploadTempFolder))
                {
                    Directory.CreateDirectory(uploadTempFolder);
                }
                else
                {
                    // If the GUID folder somehow already exists, it is emptied so leftover files
                    // cannot end up in the archive.
                    Directory.Delete(uploadTempFolder, true);
                    Directory.CreateDirectory(uploadTempFolder);
                }

                // The settings file is copied unconditionally; if it is absent, Copy throws and
                // the method ends up returning false.
                System.IO.File.Copy(settingFile, uploadTempFolder + System.IO.Path.DirectorySeparatorChar + settingUploadFile, true);
                // The default 5mz file is bundled only when loading it is enabled and the file
                // exists; otherwise it is silently skipped.
                if (setting.bLoadDefault5mzFileEnable && System.IO.File.Exists(default5mzFile))
                {
                    string upload5mzFile = System.IO.Path.GetFileName(default5mzFile);
                    System.IO.File.Copy(default5mzFile, uploadTempFolder + System.IO.Path.DirectorySeparatorChar + upload5mzFile, true);
                }

                // The custom Excel format file follows the same rule, keyed on its own setting
                // flag.
                if (setting.bEnableCustomExcelFormat && System.IO.File.Exists(customExcelFormatFile))
                {
                    string uploadCustomExcelFormatFile = System.IO.Path.GetFileName(customExcelFormatFile);
                    File.Copy(customExcelFormatFile, uploadTempFolder + System.IO.Path.DirectorySeparatorChar + uploadCustomExcelFormatFile, true);
                }

                // The archive is written beside the settings as <ID>_Setting.zip, and any earlier
                // archive is deleted first so Save produces a fresh file.
                string strZipFile = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + ui.strID + "_Setting.zip";
                if (System.IO.File.Exists(strZipFile))
                {
                    System.IO.File.Delete(strZipFile);
                }
                string strZipFilename = System.IO.Path.GetFileName(strZipFile);
                // The zip is created with the encoding of code page 51949, which governs how entry
                // names are stored.
                Encoding _korEncoding = Encoding.GetEncoding(51949);
                using (var zip = new Ionic.Zip.ZipFile(strZipFilename, _korEncoding))
                {
                    // AddDirectory places the staging folder's files in the archive; Save then
                    // writes it to the full path, while the constructor only received the bare
                    // file name.
                    zip.AddDirectory(uploadTempFolder);
                    zip.Save(strZipFile);
                }

                Util u = new Util();
                // The checksum is calculated from the zip saved just above, so this line has to
                // come after Save. The dummy GUID makes every request string unique.
                string strPostParam = "sm_id=" + ui.strID + "&dummy=" + u.MakeGUID() + "&chksum=" + u.CalculateChecksum(strZipFile);

                // The archive goes up as the form field "file" together with the parameters above,
                // and the raw reply is traced.
                string uloadRetMsg = si.UploadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingSave.php", strPostParam, strZipFile
                    , "file", "", "", null
                    , false);
                Trace.WriteLine(uloadRetMsg);

                // Only the copied settings file is removed from the staging folder after the
                // upload.
                System.IO.File.Delete(uploadTempFolder + System.IO.Path.DirectorySeparatorChar + settingUploadFile);

                // Success means the trimmed reply contains "true|" anywhere, not only at the
                // start.
                if (uloadRetMsg.Trim().Contains("true|"))//서버 응답 중에 앞쪽 공란이/0x0a 줄바꿈이 있어서 Trim 처리 반드시 사용
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                // The HResult is shown as eight uppercase hex digits after "0x"; the lines below
                // log the remaining exception details, one per line.
                string strErrMsg = "MainWindow.UploadSettingToServer() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, strErrMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// Sends one scrap log request per scraped article serial, taken in list order,
        /// synchronously on the calling thread.
        /// </summary>
        public void SendScrapLogToServer()
        {
            try
            {
                foreach (string strArticleSerial in listScrapedArticle)
                {
                    // Sleeps one millisecond before each request, spacing out consecutive sends.
                    Thread.Sleep(1);
                    // The media code is the four characters at positions 8 to 11 of the serial. A
                    // serial shorter than 12 characters throws here, and the catch then ends the
                    // loop, so the remaining serials are not sent.
                    string media_code = strArticleSerial.Substring(8, 4);
                    si.SendScrapNPageViewLogNoThread(ui.nMemberNumber.ToString(), ui.strID, media_code, strArticleSerial, ApplicationVersionInfo, 1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                string strErrMsg = "MainWindow.SendScrapLogToServer() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, strErrMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }
        }

        /// <summary>
        /// Writes the session's login, logout, scrap and page-view records into one XML file and
        /// uploads it as a log. The root is &lt;log&gt;, and each record is a &lt;rows&gt; element
        /// whose "table" child names its kind.
        /// </summary>
        public void SendLogXMLToServer()
        {
            try
            {
                Util u = new Util();
                string tempPath = li.strTempPath;

                // A GUID file name in the temp folder keeps each log file separate from earlier
                // ones.
                string xmlPath = tempPath + Path.DirectorySeparatorChar + u.MakeGUID() + ".xml";

                XmlUtil xmlUtil = new XmlUtil();
                XmlDocument doc = new XmlDocument();
                // The processing instruction declares UTF-8, matching the encoding
                // XmlDocument.Save writes by default.
                XmlProcessingInstruction xmlProcessingInstruction = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                doc.AppendChild(xmlProcessingInstruction);

                XmlNode rootNode = doc.AppendChild(doc.CreateElement("log"));
                #region login log
                // The machine details are gathered once here and reused in the login and logout
                // rows; the scrap and page rows use only the version and IP.
                string mac_address = u.GetMACAddress();
                string device_info = u.GetComputerName();
                string ver_info = u.GetSM5Version();
                string uip = u.GetIPAddress();

                XmlNode rows = doc.CreateNode(XmlNodeType.Element, "rows", null);
                xmlUtil.ParentNodeToAddXmlNodeElement("table", "login", rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("id", ui.strID, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mac", mac_address, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("device_info", device_info, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("ver_info", ver_info, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("uip", uip, rows, doc);
                // Times use the fixed 14-digit format yyyyMMddHHmmss in 24-hour time.
                xmlUtil.ParentNodeToAddXmlNodeElement("login_time", ui.dtLogin.ToString("yyyyMMddHHmmss"), rows, doc);

                rootNode.AppendChild(rows);
                #endregion
                #region logout log
                // The rows variable is reused for a new element; the login element is already
                // attached to the root, so it is unaffected.
                rows = doc.CreateNode(XmlNodeType.Element, "rows", null);
                xmlUtil.ParentNodeToAddXmlNodeElement("table", "logout", rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("id", ui.strID, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mac", mac_address, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("device_info", device_info, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("ver_info", ver_info, rows, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("uip", uip, rows, doc);
                // The logout time is the moment this method runs, not a stored value.
                xmlUtil.ParentNodeToAddXmlNodeElement("logout_time", DateTime.Now.ToString("yyyyMMddHHmmss"), rows, doc);

                rootNode.AppendChild(rows);
                #endregion
                #region scrap year month day log
                // One scrap row per entry in listScrapedArticle; an empty list adds no rows, and
                // the login and logout rows are still sent.
                foreach (string serial in listScrapedArticle)
                {
                    rows = doc.CreateNode(XmlNodeType.Element, "rows", null);
                    xmlUtil.ParentNodeToAddXmlNodeElement("table", "scrap", rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("id", ui.strID, rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("ver_info", ver_info, rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("uip", uip, rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("serial", serial, rows, doc);

                    rootNode.AppendChild(rows);
                }
                #endregion
                #region page year month day log
                // One page row per entry in listViewedPaperPage, built the same way as the scrap
                // rows.
                foreach (string serial in listViewedPaperPage)
                {
                    rows = doc.CreateNode(XmlNodeType.Element, "rows", null);
                    xmlUtil.ParentNodeToAddXmlNodeElement("table", "page", rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("id", ui.strID, rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("ver_info", ver_info, rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("uip", uip, rows, doc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("serial", serial, rows, doc);

                    rootNode.AppendChild(rows);
                }
                #endregion

                // The document is saved to disk first because UploadFile takes a file path.
                doc.Save(xmlPath);

                // 2023-04-27 - Scrap log POST 방식으로 전송 API 변경 

                string strLogURL = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/api/log.php";
                // The parameter type=xml describes the payload, and the GUID dummy makes every
                // request unique.
                string postParam = "type=xml" + "&dummy=" + u.MakeGUID();

                // The saved file is posted as the form field "file".
                string strResult = si.UploadFile(strLogURL, postParam, xmlPath, "file", "xml", "", null, false);
            }

            catch (Exception ex)
            {
                string strErrMsg = "SendScrapLogXMLToServer() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, strErrMsg);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Reports the logout to the server in a single encoded field; failures are only traced.
        /// </summary>
        public void SendLogoutInfoToServer()
        {
            try
            {
                Util u = new Util();
                // The fields are joined with "|+|": ID, IP, MAC, computer name, the current time
                // as yyyy-MM-dd HH:mm:ss, and the version.
                string strUserInfo =
                    ui.strID + "|+|" +
                    u.GetIPAddress() + "|+|" +
                    u.GetMACAddress() + "|+|" +
                    u.GetComputerName() + "|+|" +
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|+|" +
                    u.GetSM5Version();

                // The joined string is turned into bytes with the default encoding and then Base64
                // encoded. Base64 output can contain '+', '/' and '=', so it is URL-encoded below
                // before going into the form body.
                string strData = Convert.ToBase64String(System.Text.ASCIIEncoding.Default.GetBytes(strUserInfo));

                string strReqURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/logout.php";
                string strPostParam = "member_num=" + ui.nMemberNumber.ToString()
                                    + "&userid=" + ui.strID
                                    + "&rg_smstr=" + System.Web.HttpUtility.UrlEncode(strData)
                                    + "&dummy=" + new Util().MakeGUID();

                // The response is requested but not examined, so this call has no visible effect
                // on the client.
                string strResponse = si.GetHttpData(strReqURL, strPostParam, 1, false, 5000);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Asks the server whether online search is allowed for this user. The result is 1 unless
        /// the server replies with another integer.
        /// </summary>
        public int CheckOnlineSearchDisable()
        {
            int nResult = 1; // 1 = enable, 0 = disable
            try
            {
                // The user ID is sent Base64 encoded as the single query value q.
                string enc_userid_online = Convert.ToBase64String(System.Text.ASCIIEncoding.Default.GetBytes(ui.strID));
                string strReqURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/scrapmaster/check_on.php";
                string strPostParam = "q=" + enc_userid_online
                                    + "&dummy=" + new Util().MakeGUID();

                // An empty or null reply leaves the default of 1 in place.
                string strResponse = si.GetHttpData(strReqURL, strPostParam, 1, false, 0);
                if (strResponse != null && strResponse != "")
                {
                    strResponse = strResponse.Trim();
                    // A non-numeric reply makes Parse throw before the assignment, so the catch
                    // returns the default of 1. The same happens when the request itself fails.
                    nResult = Int32.Parse(strResponse);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return nResult;
        }

        /// <summary>
        /// Downloads the online media list for the current online search mode and passes the JSON
        /// reply to mediaData.
        /// </summary>
        public void GetOnlineServiceMediaList()
        {
            try
            {
                string strURL = "", strPostParam = "";
                // Mode 2 uses paper_online.php with mode=1; modes 0 and 3 use
                // paper_service_online.php. Any other mode returns before a request is made.
                if (setting.nOnlineSearchArticleEnableMode == 2)
                {
                    strURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/sm3_admin/paper_online.php";
                    strPostParam = "id=" + ui.strID
                                 + "&dummy=" + new Util().MakeGUID()
                                 + "&mode=1";
                }
                else if (setting.nOnlineSearchArticleEnableMode == 0 || setting.nOnlineSearchArticleEnableMode == 3)
                {
                    strURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/sm3_admin/paper_service_online.php";
                    strPostParam = "id=" + ui.strID
                                 + "&dummy=" + new Util().MakeGUID();
                }
                else return; // 말도 안되는 상황

                // A null or empty reply leaves mediaData unchanged.
                string strResponse = si.GetHttpData(strURL, strPostParam, 1, false, 0);
                if (strResponse != null && strResponse != "")
                {
                    strResponse = strResponse.Trim();
                    mediaData.SetOnlineMediaDataFromJSONString(strResponse);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Downloads a list from wm_paper.php and hands the trimmed reply text to mediaData. A null
        /// or empty reply changes nothing.
        /// </summary>
        public void GetWMPaperList()
        {
            try
            {
                string strURL = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/wm_paper.php";
                string strPostParam = "dummy=" + new Util().MakeGUID();

                string strResponse = si.GetHttpData(strURL, strPostParam, 1, false, 5000);
                if (strResponse != null && strResponse != "")
                {
                    strResponse = strResponse.Trim();
                    mediaData.SetWMPaperSetFromString(strResponse);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Fetches the broadcast media list from the search API and loads the XML reply into
        /// mediaData.
        /// </summary>
        private void GetAirNewsMediaData() //  방송 미디어 리스트 다운 받기
        {
            try
            {
                Util util = new Util();
                string paramString = "mode=lic";
                // The fixed parameter "mode=lic" is encrypted with the user ID and sent as ev2; an
                // empty result skips the request entirely.
                string encAPIParamString = util.AirNewsAPIParamEncrypt(paramString, ui.strID);
                if (encAPIParamString == "") return;

                string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/broad/broadInfo";
                string strPostParam = "smId=" + ui.strID
                                    + "&ev2=" + encAPIParamString
                                    + "&dummy=" + util.MakeGUID();

                // The reply is trimmed before parsing, and a null or empty reply leaves mediaData
                // untouched.
                string strResponse = si.GetHttpData(strURL, strPostParam, 1, false, 0);
                if (strResponse != null && strResponse != "")
                {
                    strResponse = strResponse.Trim();
                    mediaData.SetAirNewsMediaDataFromXML(strResponse);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same request pattern as GetAirNewsMediaData, but it calls /online/onlineInfo and stores
        /// the result with SetOnlineMediaDataFromXML.
        /// </summary>
        private void GetOnlineMediaData() //  온라인 미디어 리스트 다운 받기
        {
            try
            {
                Util util = new Util();
                string paramString = "mode=lic";
                string encAPIParamString = util.AirNewsAPIParamEncrypt(paramString, ui.strID);
                if (encAPIParamString == "") return;

                string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/online/onlineInfo";
                string strPostParam = "smId=" + ui.strID
                                    + "&ev2=" + encAPIParamString
                                    + "&dummy=" + util.MakeGUID();

                string strResponse = si.GetHttpData(strURL, strPostParam, 1, false, 0);
                if (strResponse != null && strResponse != "")
                {
                    strResponse = strResponse.Trim();
                    mediaData.SetOnlineMediaDataFromXML(strResponse);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs the window's startup sequence in a fixed order. Several steps have their own
        /// try/catch, so a failure in one does not stop the rest; steps without one, such as the
        /// screen fit and the process file, can abort what follows.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            #region 메인 윈도우 화면 위치 및 Dpi 설정
            try
            {
                double dpiX = 1, dpiY = 1;
                // The horizontal DPI is stored as an int, so the fraction is truncated, for
                // example 144.0 becomes 144.
                ScreenInfoTools.GetScreenDpi(this, out dpiX, out dpiY);
                li.WindowDPI = (int)dpiX;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            double dpiRatioX = 1, dpiRatioY = 1;
            ScreenInfoTools.GetScreenDpiRatio(this, out dpiRatioX, out dpiRatioY);
            // Fits the window to the screen under the mouse cursor, whose working area is scaled
            // by the DPI ratio before it is compared with Left, Top, Width and Height.
            WinForms.Screen curScreen = WinForms.Screen.FromPoint(WinForms.Cursor.Position);
            // If Left lies outside the scaled horizontal bounds, the window moves 10 units inside.
            // For example, with a ratio of 1.25 and a working area from 1920 to 3840, the bounds
            // are 2400 to 4800, so a Left of 100 becomes 2410.
            if ((curScreen.WorkingArea.X * dpiRatioX) > Left || (curScreen.WorkingArea.Right * dpiRatioX) < Left)
            {
                Left = (curScreen.WorkingArea.X * dpiRatioX) + 10;
            }
            if ((curScreen.WorkingArea.Y * dpiRatioY) > Top || (curScreen.WorkingArea.Bottom * dpiRatioY) < Top)
            {
                Top = (curScreen.WorkingArea.Y * dpiRatioY) + 10;
            }
            // The size is capped at the scaled working area minus 20. With a ratio of 1 and a
            // working width of 1920, a width of 2000 becomes 1900.
            if (curScreen.WorkingArea.Width * dpiRatioX - 20 < Width)
            {
                Width = (curScreen.WorkingArea.Width * dpiRatioX) - 20;
            }
            if (curScreen.WorkingArea.Height * dpiRatioY - 20 < Height)
            {
                Height = (curScreen.WorkingArea.Height * dpiRatioY) - 20;
            }
            #endregion

            #region IsFirstExecution, IsFirstV5.1 관련
            // The first-run guide is shown modally while the guide panel is visible. The flag is
            // cleared after the dialog closes, even if showing it threw, so the guide appears at
            // most once.
            INI iniExSetting = new INI("ExSetting");
            bool bIsFirstExecution = iniExSetting.GetBoolean("Status", "IsFirstExecution", true);
            if (bIsFirstExecution == true)
            {
                gridGuidePanel.Visibility = Visibility.Visible;
                try
                {
                    GuideWindow dlg = new GuideWindow(this, true);
                    dlg.Owner = this;
                    dlg.ShowDialog();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                iniExSetting.SetBoolean("Status", "IsFirstExecution", false);
                gridGuidePanel.Visibility = Visibility.Hidden;
            }
            // A second, separately flagged guide follows; on a first start both dialogs appear,
            // one after the other.
            bool bIsFirstV51 = iniExSetting.GetBoolean("Status", "IsFirstV5.1", true);
            if (bIsFirstV51 == true)
            {
                gridGuidePanel.Visibility = Visibility.Visible;
                try
                {
                    GuideWindow dlg = new GuideWindow(this, true, "스크랩마스터 5.1", "신기능 안내", "new_search_guide_", 5, "5.1 신기능 안내");
                    dlg.Owner = this;
                    dlg.ShowDialog();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                iniExSetting.SetBoolean("Status", "IsFirstV5.1", false);
                gridGuidePanel.Visibility = Visibility.Hidden;
            }
            #endregion

            #region 비정상 종료 상황에 대한 복구 모델 - IsPerfectCompleteClose 변수 사용
            // If the saved flag is false, the user is offered a restore of the last backup.
            bool bRecoverdByUser = false;
            if (Settings.Default.IsPerfectCompleteClose == false)
            {
                if (CustomMessageBox.Show("이전 작업 시 저장되지 않은 작업내역이 존재합니다.\r\n복구 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                {
                    ScrapBackUpUtil.RestoreLastBackup();

                    bRecoverdByUser = true;
                }
            }
            // The flag is set to false and saved right away, so the next start sees false and
            // offers recovery unless something sets the flag back to true first.
            Settings.Default.IsPerfectCompleteClose = false;

            Settings.Default.Save();
            #endregion

            #region Default 5mz 로드
            // The default 5mz file is loaded only when the option is on and the user did not just
            // restore a backup.
            if (setting.bLoadDefault5mzFileEnable == true)
            {
                if (bRecoverdByUser == false)
                {
                    LoadDefault5mzFile();
                }
            }
            #endregion

            #region 고급사용자 모드(프로그램 시작 모드) 적용
            // Opens the view chosen by the startup mode and disables that view's own button. Mode
            // 3 falls back to the paper view when DNAi is off or CheckWebView is false. Any other
            // value opens no view.
            nTempStartupMode = setting.nStartupMode;
            switch (setting.nStartupMode)
            {
                case 0:
                    OpenScrapMasterMode(ViewMode.PaperViewMode, true);
                    newspaperButton.IsEnabled = false;
                    break;
                case 1:
                    OpenScrapMasterMode(ViewMode.SearchMode, true);
                    newssearchButton.IsEnabled = false;
                    break;

                case 2:
                    OpenScrapMasterMode(ViewMode.ScrapEditMode, true);
                    newseditButton.IsEnabled = false;

                    break;
                case 3:
                    if ((setting.DNAiEnable == false) || (CheckWebView == false))
                    {
                        OpenScrapMasterMode(ViewMode.PaperViewMode, true);
                        newspaperButton.IsEnabled = false;
                    }
                    else
                    {
                        OpenScrapMasterMode(ViewMode.AIAnalysisMode, true); //DNAi API
                        dnaiviewButton.IsEnabled = false;
                    }
                    break;
            }
            #endregion

            #region 검색된 검색 그룹 정보
            // Four text blocks follow the selected search group through converters.
            try
            {
                Binding searchGroupBinding;

                searchGroupBinding = new Binding("SelectedItem");
                searchGroupBinding.Source = treeSearchResultGroups;
                searchGroupBinding.Converter = new SearchGroupToSearchKeyGroup();
                tbCurrentSearchResultGroup.SetBinding(TextBlock.TextProperty, searchGroupBinding);

                searchGroupBinding = new Binding("SelectedItem");
                searchGroupBinding.Source = treeSearchResultGroups;
                searchGroupBinding.Converter = new SearchGroupToSearchKeyInfo1();
                tbCurrentSearchResultKeywordInfo1.SetBinding(TextBlock.TextProperty, searchGroupBinding);

                searchGroupBinding = new Binding("SelectedItem");
                searchGroupBinding.Source = treeSearchResultGroups;
                searchGroupBinding.Converter = new SearchGroupToSearchKeyOption();
                tbCurrentSearchResultKeywordOption.SetBinding(TextBlock.TextProperty, searchGroupBinding);

                // The result count uses a MultiBinding over the selected group and
                // searchData.colSearchGroupFolder, so it is recomputed when either one changes.
                MultiBinding myBinding = new MultiBinding();

                searchGroupBinding = new Binding("SelectedItem");
                searchGroupBinding.Source = treeSearchResultGroups;
                myBinding.Bindings.Add(searchGroupBinding);

                searchGroupBinding = new Binding("colSearchGroupFolder");
                searchGroupBinding.Source = searchData;
                myBinding.Bindings.Add(searchGroupBinding);

                myBinding.Converter = new SearchGroupToSearchKeyResultCount();
                tbCurrentSearchResultCount.SetBinding(TextBlock.TextProperty, myBinding);

                searchGroupBinding = new Binding("SelectedItem");
                searchGroupBinding.Source = treeSearchResultGroups;
                searchGroupBinding.Converter = new SearchGroupToSearchKeyInfo2();
                tbCurrentSearchResultKeywordInfo2.SetBinding(TextBlock.TextProperty, searchGroupBinding);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            #endregion

            #region MainWindow의 Grid 설정
            try
            {
                // The stored ratio sets the star widths of the two search result columns. A ratio
                // below 1 is inverted onto the center column instead: 0.5 gives center 2* and
                // right 1*, while 2 gives right 2* and leaves the center column as it is.
                double gridWidthRatioSearch = Settings.Default.ArticleViewGridRatioSearch;
                double gridWidthRatio = 1;

                // 검색결과
                if (gridWidthRatioSearch < 1)
                {
                    // A stored ratio of 0 makes this 1/0, which is positive infinity; GridLength
                    // then throws, and the catch leaves the column widths unchanged.
                    gridWidthRatio = 1 / gridWidthRatioSearch;
                    gridWidthRatioSearch = 1;
                    SearchViewColumnCenter.Width = new GridLength(gridWidthRatio, GridUnitType.Star);
                }
                SearchViewRight.Width = new GridLength(gridWidthRatioSearch, GridUnitType.Star);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            #endregion

            #region 메뉴바 미디어 리스트
            // Setting ItemsSource to null first means the next assignment is a real change, even
            // when the same collection object is assigned again.
            cbMenuBarPaperMedia.ItemsSource = null;
            cbMenuBarPaperMedia.ItemsSource = mediaData.GroupedServicePaper;

            cbMenuBarAirNewsMedia.ItemsSource = null;
            cbMenuBarAirNewsMedia.ItemsSource = mediaData.GroupedServiceAirNews;

            cbMenuBarOnlineMedia.ItemsSource = null;
            cbMenuBarOnlineMedia.ItemsSource = mediaData.GroupedServiceOnline;
            #endregion

            #region 컨트롤 좌표 보정용
            // The three menu-bar date pickers start at the paper view's focused date.
            dePaperViewDateMenuBar.SelectedDate = dnPaperViewDate.FocusedDate;
            // The template part PART_TextBox can be looked up once the picker has loaded; its
            // background is set to match the picker's. A missing part makes the cast fail or
            // returns null, and the resulting exception is only traced.
            dePaperViewDateMenuBar.Loaded += (a, b) => {
                try
                {
                    ((TextBox)this.dePaperViewDateMenuBar.Template.FindName("PART_TextBox", this.dePaperViewDateMenuBar)).Background = this.dePaperViewDateMenuBar.Background;

                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            };

            deAirNewsViewDateMenuBar.SelectedDate = dnPaperViewDate.FocusedDate;
            deAirNewsViewDateMenuBar.Loaded += (a, b) =>
            {
                try
                {
                    ((TextBox)this.deAirNewsViewDateMenuBar.Template.FindName("PART_TextBox", this.deAirNewsViewDateMenuBar)).Background = this.deAirNewsViewDateMenuBar.Background;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            };

            deOnlineViewDateMenuBar.SelectedDate = dnPaperViewDate.FocusedDate;
            deOnlineViewDateMenuBar.Loaded += (a, b) =>
            {
                try
                {
                    ((TextBox)this.deOnlineViewDateMenuBar.Template.FindName("PART_TextBox", this.deOnlineViewDateMenuBar)).Background = this.deOnlineViewDateMenuBar.Background;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            };
            #endregion

            // A 5mz path received at startup is opened only after the views and bindings above are
            // in place.
            if (str5mzParam != null)
            {
                mzOpenFile(null);
            }

            #region 프로세스 정보 파일
            // A per-window folder named after the process's main window handle is created under
            // the application data Temp folder if it is missing.
            Process p = Process.GetCurrentProcess();
            handle = p.MainWindowHandle; // windows handle
            string windowHandleString = handle.ToString();
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            appDataPath = appDataPath + System.IO.Path.DirectorySeparatorChar + "Fennevel" + System.IO.Path.DirectorySeparatorChar + "TelriTix";
            appDataPath = appDataPath + System.IO.Path.DirectorySeparatorChar + "Temp";
            string appTempPath = appDataPath + System.IO.Path.DirectorySeparatorChar + windowHandleString;
            DirectoryInfo info = new DirectoryInfo(appTempPath);
            if (info.Exists == false)
            {
                info.Create();
            }

            // The process info file is created empty if it is absent, then appended to on every
            // load. The ID line ends with a newline; the time after it uses 12-hour hh:mm:ss and
            // has no trailing newline.
            string processPath = appTempPath + System.IO.Path.DirectorySeparatorChar + "Processinfo.txt";
            FileInfo fileinfo = new FileInfo(processPath);
            if (fileinfo.Exists == false)
            {
                fileinfo.Create().Close();
            }

            File.AppendAllText(processPath, ui.strID + Environment.NewLine);
            File.AppendAllText(processPath, DateTime.Now.ToString("hh:mm:ss"));
            #endregion

            #region 스크랩마스터 버전 정보 표시
            try
            {
                // The version shown in the status bar is the file version of the executing
                // assembly; it is also the value the scrap log methods send.
                var fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                ApplicationVersionInfo = fileVersionInfo.FileVersion;
                tbStatusBarVersionInfo.Text = ApplicationVersionInfo;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            #endregion

            #region 로그 오버랩 체크
            // The login overlap timer starts only when the customization info contains neither
            // "EnableOverlap" nor "NoCheckOverlap".
            if ((ui.strCutomizationInfo.IndexOf("EnableOverlap") == -1) && (ui.strCutomizationInfo.IndexOf("NoCheckOverlap") == -1))
            {
                StartLoginOverlapCheckTimer();
            }
            #endregion

            #region 계정 공지사항 to 공지사항 view
            // Fetches the account notices as XML and opens a popup for each one not yet dismissed
            // today.
            try
            {
                string strReqURL = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/sm_noticeToAccount_api_v1.php";

                string strPostParam = "uid=" + ui.strID
                                    + "&service=sm5"
                                    + "&wt=xml"
                                    + "&dummy=" + new Util().MakeGUID();

                string strResponse = si.GetHttpData(strReqURL, strPostParam, 1, false, 0);
                if (strResponse != null && strResponse != "")
                {
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        doc.LoadXml(strResponse);
                        XmlElement element = doc.DocumentElement;
                        XmlNode nodeResult = element.SelectSingleNode("result");
                        XmlNode nodeNotices = element.SelectSingleNode("notices");

                        // Notices are processed only when the reply's result element reads
                        // SUCCESS.
                        if (nodeResult != null && nodeResult.InnerText == "SUCCESS")
                        {
                            INI iniPerUserSetting = new INI("ExSetting", ui.strID);

                            List<string> checkedNotice = new List<string>();
                            // Dismissed notices count only if the stored check date is exactly 8
                            // characters and parses as today. Otherwise the list stays empty and
                            // every notice is shown.
                            string strCheckDate = iniPerUserSetting.GetString("Notice", "CheckDate");
                            if (strCheckDate != null && strCheckDate != "" && strCheckDate.Length == 8)
                            {
                                DateTime dt;
                                if (DateTime.TryParseExact(strCheckDate, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dt)
                                    && dt == DateTime.Today)
                                {
                                    string strCheckNotice = iniPerUserSetting.GetString("Notice", "CheckNotice");
                                    if (strCheckNotice != null && strCheckNotice != "")
                                    {
                                        // CheckNotice holds sequence numbers separated by
                                        // underscores, so "12_15" yields 12 and 15, and empty
                                        // segments are dropped.
                                        string[] noticeSeqs = strCheckNotice.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string noticeSeq in noticeSeqs)
                                        {
                                            checkedNotice.Add(noticeSeq);
                                        }
                                    }
                                }
                            }

                            XmlNodeList noticeList = nodeNotices.SelectNodes("notice");
                            if (noticeList != null)
                            {
                                foreach (XmlNode nodeNotice in noticeList)
                                {
                                    XmlNode nodeSeq = nodeNotice.SelectSingleNode("seq");
                                    XmlNode nodeNoticeUrl = nodeNotice.SelectSingleNode("noticeUrl");
                                    XmlNode nodewatchToday = nodeNotice.SelectSingleNode("watchToday");

                                    if (nodeSeq != null && nodeNoticeUrl != null)
                                    {
                                        string notiID = nodeSeq.InnerText;
                                        string noticeUrl = nodeNoticeUrl.InnerText;
                                        bool bWatchTodayEnable = true;
                                        // Only an explicit watchToday value of "0" turns the
                                        // option off; a missing node or any other value leaves it
                                        // on.
                                        if (nodewatchToday != null && nodewatchToday.InnerText == "0")
                                        {
                                            bWatchTodayEnable = false;
                                        }
                                        // A popup opens for each notice that has a non-empty seq
                                        // and URL and whose seq is not in the dismissed list. Show
                                        // is non-modal, so several notices can be open at once.
                                        if (notiID != "" && noticeUrl != ""
                                            && checkedNotice.Exists(delegate (string x) { return x == notiID; }) == false)
                                        {
                                            PopupNotiWindow ntfyWindow = new PopupNotiWindow(this, notiID, noticeUrl, bWatchTodayEnable);
                                            ntfyWindow.Show();
                                        }
                                    }
                                }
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
            #endregion
        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }
    }
}
