/////////////////////////////////////////////////////////////////////////////
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices; // DllImport
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;

/////////////////////////////////////////////////////////////////////////////
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Drawing;
using DevExpress.Xpf.Core;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Interop;


/////////////////////////////////////////////////////////////////////////////
namespace TelriTix
{
    public partial class ConfigWindow : System.Windows.Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Loads the automatic news-mail settings from an HTTP service, shows them in
        /// ConfigWindow's controls, checks and collects edits, saves them back, and asks the server
        /// to send a mail. ReadAutoMailSettingFromServer fills mailsetting, and
        /// ApplyAutoMailSetting then copies it into the controls, so Read must run first.
        /// btnAutoMailSettingSave_Click reads the controls back into mailsetting before
        /// SendAutoMailSettingToServer posts it as XML. The three network calls share one pattern:
        /// a progress window runs on its own STA thread and is reached through the shared
        /// send_param handle while the UI thread waits up to 2000 ms and then makes a blocking
        /// request. CheckPreviewEnable and CheckUserSendEnable are computed on demand and refreshed
        /// through OnPropertyChanged; the last few handlers write options straight into
        /// mainWindow.setting.
        /// </summary>
        public void ReadAutoMailSettingFromServer()
        {
            // The wait cursor covers both the progress-window start-up and the blocking HTTP call;
            // it is cleared once the close message has been sent.
            Mouse.OverrideCursor = Cursors.Wait;
            // The rectangle is filled with this window's screen bounds, which are then used to
            // place the progress window over the dialog.
            RECT rt_window = new RECT();

            // 대화상자 위치 가져오기
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            // send_param is a field shared with the worker thread, which writes the progress
            // window's handle into it. Clearing it first means a close message sent before the
            // worker writes it goes to a zero handle, not to a window left over from an earlier
            // call.
            send_param = IntPtr.Zero;
            // The centre is taken from ActualWidth/ActualHeight on the UI thread, because the
            // lambda below runs on another thread and must not read this window's properties.
            System.Windows.Point movCenterPos = new System.Windows.Point(this.ActualWidth / 2, this.ActualHeight / 2);

            // This object is both the monitor this thread waits on and the value handed to the
            // progress window through Tag. That is how the other thread can get hold of the same
            // reference.
            object _lockobj = rt_window;

            // The progress window gets its own thread and Dispatcher so it keeps repainting while
            // this UI thread is blocked in the HTTP request below.
            Thread thread = new Thread(() =>
            {
                // 위치 지정해서 생성하기

                ProgressWindow pw = null;
                pw = new ProgressWindow(0, "맞춤뉴스 설정 불러오는 중...", "", null);

                // The progress window is centred over the dialog. For example, with the dialog at
                // Left 100, ActualWidth 800 (centre X 400) and pw.Width 300: Left = 100 + (400 -
                // 150) = 350. Top is worked out the same way.
                pw.Left = rt_window.Left + (movCenterPos.X - pw.Width / 2);
                pw.Top = rt_window.Top + (movCenterPos.Y - pw.Height / 2);
                // Manual start-up location keeps WPF from overriding the Left/Top computed above
                // when Show is called.
                pw.WindowStartupLocation = WindowStartupLocation.Manual;

                // The progress window receives the lock object here. Wait below returns early only
                // if something pulses this same reference.
                pw.Tag = _lockobj;

                pw.Show();
                //-------------------------
                // 편집창 핸들 얻어옴
                send_param = new WindowInteropHelper(pw).Handle;
                // send_param now holds the progress window's handle, and the later CLOSE_WINODOW
                // messages from the UI thread go to it.
                Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, IntPtr.Zero, IntPtr.Zero);
                //-------------------------
                Dispatcher.Run();
            });

            // WPF windows need an STA thread; the apartment has to be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            //
            // Lock the object before we call Wait
            //
            lock (_lockobj)
            {
                //
                // Call Wait (thus releasing the lock).  When someone
                // calls Pulse we will wake up and have the lock again.
                //
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    // Wait returned false: nothing pulsed the lock within 2000 ms. The timeout is
                    // logged, a close is sent to whatever handle send_param holds at that moment,
                    // and loading carries on anyway.
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
                }
            }
            //////////////////////

            // 맞춤뉴스 설정값 읽어오기
            string urlAddress = "https://api.newsmail.example/sm5/read.setting.emailPush";
            // The form body carries the user id from mainWindow.ui and a dummy field filled with a
            // new MakeGUID value on each call.
            string postData = "smId=" + this.mainWindow.ui.strID + "&dummy=" + new  TelriTix.Util().MakeGUID();

            // Unlike the save and send calls, which use this.si, this request goes through
            // mainWindow.si.
            string rts = this.mainWindow.si.GetHttpData(urlAddress, postData, 1, false, 0);

            // Success is a plain substring test on the raw response for the prefixed result
            // element. A null, empty or non-matching reply leaves mailsetting as it was, with no
            // message shown.
            if (rts != null && rts != "" && rts.IndexOf("<result:result>success</result:result>") != -1)
            {
                // The XML parsing is left to the setting object; nothing is pushed to the controls
                // here, because ApplyAutoMailSetting does that.
                mailsetting.LoadSettingFromXmlString(rts);
            }

            // The close message is sent whether or not the load succeeded, so the progress window
            // never outlives the request.
            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Copies every field of mailsetting into the auto-mail and user-send controls; it does
        /// nothing while mailsetting is null.
        /// </summary>
        public void ApplyAutoMailSetting()
        {
            if (mailsetting == null)
                return;

            // 보내는 사람
            tbAutoMailSenderName.Text = mailsetting.SenderName;
            // The sender name and receiver list are mirrored into the user-send tab, so both tabs
            // start from the same server values.
            tbUserSenderName.Text = mailsetting.SenderName;

            // 타이틀
            tbAutoMailTitle.Text = mailsetting.MailTitle;

            // 받는 사람 메일 주소
            tbAutoMailReceiverMail.Text = mailsetting.ReceiverMailString;
            tbUserSendReceiverMails.Text = mailsetting.ReceiverMailString;

            // 송신 시간
            ccbSendTimes.SelectedItems.Clear();
            // Each stored send time is used as an index into ccbSendTimes.Items, so a value of 9
            // selects the tenth item. The save handler turns an item back into a number from the
            // first two characters of its text. A round trip therefore only holds if the item at
            // index n begins with n as two digits, such as "09" at index 9.
            foreach (int nSendTime in mailsetting.listSendTime)
            {
                ccbSendTimes.SelectedItems.Add(ccbSendTimes.Items[nSendTime]);
            }

            // 마지막으로 불러온 키워드  날짜
            string strSyncDate = "";
            // An empty sync date is shown as "-" so the label never ends with just a line break.
            if(mailsetting.kwSyncDate == "")
            {
                strSyncDate = "-";
            }
            else
            {
                strSyncDate = mailsetting.kwSyncDate;
            }
            tbLastSyncDatetime.Text = "마지막으로 불러온 날짜\r\n" + strSyncDate;

            // 키워드/출입처 선택
            cbTargetKeyword.IsChecked = mailsetting.targetKeyword;
            cbTargetReporter.IsChecked = mailsetting.targetReporter;
            cbTargeCustom.IsChecked = mailsetting.targetCustom;
            
                        
            
            // The custom search-set button is enabled only after keywords have been synced at
            // least once, which is shown by a non-empty sync date.
            if(mailsetting.kwSyncDate != "")
            {
                btnAutoMailSearchCustomSet.IsEnabled = true;
            }
            else
            {
                btnAutoMailSearchCustomSet.IsEnabled = false;
            }

            // 상단 머리글 이미지 파일
            tbTopImageFileName.Text = mailsetting.topImage;
            // This only disables the delete button for an empty name; a non-empty name leaves the
            // button in whatever state it already had.
            if (mailsetting.topImage == "")
            {
                btnTopImageFileDel.IsEnabled = false;
            }
            

            // 하단 머리글 이미지 파일
            tbBottomImageFileName.Text = mailsetting.bottomImage;
            if(mailsetting.bottomImage == "")
            {
                btnBottomImageFileDel.IsEnabled = false;
            }
            
            // 본문 보여주기 가능 여부
            cbIncContentHead.IsChecked = mailsetting.incContentHead;

            // 본문 테이블 포함 가능 여부
            cbIncContentTable.IsChecked = mailsetting.incContentTable;

            // 수신거부 전번
            tbRejectNum.Text = mailsetting.rejectNum;
            // The reject number and reject e-mail values go to both an editable text box and a
            // read-only label.
            labelRejectNum.Content = mailsetting.rejectNum;

            // 수신거부 메일
            tbRejectEmail.Text = mailsetting.rejectEmail;
            labelRejectMail.Content = mailsetting.rejectEmail;

            // 서비스 중지
            cbAutoMailServiceDisable.IsChecked = mailsetting.invalid;

            // 버튼 활성화 여부 갱신
            OnPropertyChanged("CheckPreviewEnable");
            // The two computed properties depend on mailsetting, which was just reloaded, so bound
            // controls are told to re-query them.
            OnPropertyChanged("CheckUserSendEnable");
        }

        /// <summary>
        /// Serialises mailsetting and posts it to the write endpoint under the same progress-window
        /// pattern as the read. A failure message is shown only when the post fails; success is
        /// silent.
        /// </summary>
        public void SendAutoMailSettingToServer()
        {
            if (mailsetting == null)
                return;

            // Setup matches ReadAutoMailSettingFromServer: screen rectangle, send_param reset,
            // centre taken on the UI thread.
            Mouse.OverrideCursor = Cursors.Wait;
            RECT rt_window = new RECT();

            // 대화상자 위치 가져오기
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            send_param = IntPtr.Zero;
            System.Windows.Point movCenterPos = new System.Windows.Point(this.ActualWidth / 2, this.ActualHeight / 2);

            object _lockobj = rt_window;

            Thread thread = new Thread(() =>
            {
                // 위치 지정해서 생성하기

                ProgressWindow pw = null;
                // Only the progress caption differs from the read path; placement, Tag hand-off
                // and the handle written to send_param work the same way.
                pw = new ProgressWindow(0, "맞춤뉴스 설정 저장하는 중...", "", null);

                pw.Left = rt_window.Left + (movCenterPos.X - pw.Width / 2);
                pw.Top = rt_window.Top + (movCenterPos.Y - pw.Height / 2);
                pw.WindowStartupLocation = WindowStartupLocation.Manual;

                pw.Tag = _lockobj;

                pw.Show();
                //-------------------------
                // 편집창 핸들 얻어옴
                send_param = new WindowInteropHelper(pw).Handle;
                Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, IntPtr.Zero, IntPtr.Zero);
                //-------------------------
                Dispatcher.Run();
            });

            // The worker thread is started as STA so its WPF progress window can be created.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            //
            // Lock the object before we call Wait
            //
            lock (_lockobj)
            {
                //
                // Call Wait (thus releasing the lock).  When someone
                // calls Pulse we will wake up and have the lock again.
                //
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    // On timeout the save is still attempted; only a log entry and an early close
                    // are added.
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
                }
            }
            //////////////////////


            // 맞춤뉴스 설정값 서버에 보내기
            bool bSuccess = false;
            try
            {
                // The XML is built inside the try block, so a serialisation exception also ends up
                // as a failed save.
                string xmlString = this.mailsetting.SettingToXmlString(true);

                string urlAddress = "https://api.newsmail.example/sm5/write.setting.emailPush";

                // The XML goes out as UTF-8 bytes URL-encoded, so its '&', '=' and '<' characters
                // cannot break the form body. For example, "<a>" becomes "%3ca%3e".
                xmlString = System.Web.HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetBytes(xmlString));
                
                string postData = "smId=" + this.mainWindow.ui.strID + "&xml=" + xmlString;
                postData += "&dummy=" + new TelriTix.Util().MakeGUID();

                // The response is judged by the same success-element substring test used for the
                // read.
                string rt = this.si.GetHttpData(urlAddress, postData, 0, false, 0);

                if (rt != null && rt != "" && rt.IndexOf("<result:result>success</result:result>") != -1)
                {
                    bSuccess = true;
                }
            }

            catch (Exception exc)
            {
                // Exceptions are only traced. bSuccess stays false, so the user still sees the
                // failure box below.
                Trace.WriteLine(exc.Message);
            }
            // The progress window is closed and the cursor reset before any message box, so the
            // box is not hidden behind the progress window.
            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
            Mouse.OverrideCursor = null;

            if (bSuccess == false)
            {
                CustomMessageBox.Show("맞춤뉴스 설정 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
            }
        }

        /// <summary>
        /// Flattens an XML string and strips the listed namespace declarations and element
        /// prefixes, so it can be read with plain unprefixed element names.
        /// </summary>
        public string XmlStringCheck(string _xmlstring)
        {
            // 잘못된 문자 바른 문자로 바꾸기
            string strXml = _xmlstring; ;

            // Tabs and line breaks become spaces. "\r\n" is replaced before "\n" so a CRLF turns
            // into one space instead of two.
            strXml = strXml.Replace("\t", " ");
            strXml = strXml.Replace("\r\n", " ");
            strXml = strXml.Replace("\n", " ");
            // Each pass turns a run of n spaces into ceil(n/2). Four passes bring runs of up to 16
            // down to one (16→8→4→2→1); a run of 17 ends as 2.
            strXml = strXml.Replace("  ", " ");
            strXml = strXml.Replace("  ", " ");
            strXml = strXml.Replace("  ", " ");
            strXml = strXml.Replace("  ", " ");

            //----------------------------------------
            while (true)
            {
                // The search for the closing quote starts 7 characters past the match, the length
                // of xmlns=". The Replace removes every copy of that exact declaration, and the
                // loop runs again for declarations with other URIs until none is left.
                int nPos = strXml.IndexOf("xmlns=\"");
                if (nPos < 0)
                    break;
                int nEndPos = strXml.IndexOf("\"", nPos + 7);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            while (true)
            {
                int nPos = strXml.IndexOf("xmlns:imageUpload=\"");
                if (nPos < 0)
                    break;
                // Each loop's offset must equal its own pattern's length: xmlns:imageUpload=" is 6
                // + 11 + 2 = 19 characters, so the search starts right after the opening quote.
                // The same rule gives 19, 14, 20, 17 and 19 for the loops below.
                int nEndPos = strXml.IndexOf("\"", nPos +19);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            while (true)
            {
                int nPos = strXml.IndexOf("xmlns:sendSetting=\"");
                if (nPos < 0)
                    break;
                int nEndPos = strXml.IndexOf("\"", nPos + 19);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            while (true)
            {
                int nPos = strXml.IndexOf("xmlns:result=\"");
                if (nPos < 0)
                    break;
                int nEndPos = strXml.IndexOf("\"", nPos + 14);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            while (true)
            {
                int nPos = strXml.IndexOf("xmlns:searchResult=\"");
                if (nPos < 0)
                    break;
                int nEndPos = strXml.IndexOf("\"", nPos + 20);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            while (true)
            {
                int nPos = strXml.IndexOf("xmlns:smKeyword=\"");
                if (nPos < 0)
                    break;
                int nEndPos = strXml.IndexOf("\"", nPos + 17);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            while (true)
            {
                int nPos = strXml.IndexOf("xmlns:memberEmail=\"");
                if (nPos < 0)
                    break;
                int nEndPos = strXml.IndexOf("\"", nPos + 19);
                string strXmlns = strXml.Substring(nPos, (nEndPos - nPos) + 1);

                strXml = strXml.Replace(strXmlns, "");
            }

            //----------------------------------------
            strXml = strXml.Replace("<searchResult:", "<");
            strXml = strXml.Replace("<imageUpload:", "<");
            strXml = strXml.Replace("<sendSetting:", "<");
            strXml = strXml.Replace("<smKeyword:", "<");
            strXml = strXml.Replace("<memberEmail:", "<");
            strXml = strXml.Replace("<result:", "<");

            strXml = strXml.Replace("</searchResult:", "</");
            strXml = strXml.Replace("</imageUpload:", "</");
            strXml = strXml.Replace("</sendSetting:", "</");
            strXml = strXml.Replace("</smKeyword:", "</");
            strXml = strXml.Replace("</memberEmail:", "</");
            strXml = strXml.Replace("</result:", "</");
            //----------------------------------------
            strXml = strXml.Replace("  ", " ");
            strXml = strXml.Replace("  ", " ");
            strXml = strXml.Replace("  ", " ");
            strXml = strXml.Replace("  ", " ");
            //----------------------------------------
            return strXml;
        }

        ///////////////////////////////////////////////
        private void btnSyncAutoSearchKeyword_Click(object sender, RoutedEventArgs e)
        {
            // The sync work and its return value come from SyncAutoSearchKeyword; this handler
            // only turns the bool into a success or failure message.
            bool bResult = SyncAutoSearchKeyword(null);
            if (bResult)
            {
                CustomMessageBox.Show("자동검색 설정 불러오기 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
            }
            else
            {
                CustomMessageBox.Show("자동검색 설정 불러오기 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
            }
        }

        /// <summary>
        /// Checking custom unchecks keyword and reporter, so custom is exclusive of the other two.
        /// Unchecking custom does nothing here.
        /// </summary>
        private void cbTargeCustom_Click(object sender, RoutedEventArgs e)
        {
            // 맞춤 뉴스 키워드 선택 여부
            if (cbTargeCustom.IsChecked == true)
            {
                cbTargetKeyword.IsChecked = false;
                cbTargetReporter.IsChecked = false;

                // The search-config dialog is modal and owned by this window, so the refresh below
                // runs only after it closes.
                AutoMailSearchConfigWindow win = new AutoMailSearchConfigWindow(this.mainWindow, this);
                win.Owner = this;
                win.ShowDialog();


                // 버튼 활성화 여부 갱신
                OnPropertyChanged("CheckPreviewEnable");
                OnPropertyChanged("CheckUserSendEnable");
            }
        }
        /// <summary>
        /// Keyword and reporter can both be on at once, but turning either one on clears custom.
        /// </summary>
        private void cbTargetKeyword_Click(object sender, RoutedEventArgs e)
        {
            if (cbTargetKeyword.IsChecked == true)
            {
                cbTargeCustom.IsChecked = false;
            }
        }
        private void cbTargetReporter_Click(object sender, RoutedEventArgs e)
        {
            if (cbTargetReporter.IsChecked == true)
            {
                cbTargeCustom.IsChecked = false;
            }
        }


        private void cbTargeCustom_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void cbTargeCustom_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Lets the user pick a header image and uploads it as image type 1. A cancelled dialog, or
        /// a file that no longer exists, ends with no upload.
        /// </summary>
        private void btnTopImageFileSet_Click(object sender, RoutedEventArgs e)
        {
            string strFilePath = "";

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "이미지 파일 (*.jpg, *.png,) | *.jpg; *.png";
            
            if (openFileDialog1.ShowDialog(this) == true)
            {
                strFilePath = openFileDialog1.FileName;
                if (!File.Exists(strFilePath))
                {
                    strFilePath = "";
                }
            }

            if(strFilePath == "")
            {
                return;
            }

            // 서버에 맞춤뉴스 메일 머리글 보냄
            UploadMailSettingImageFile(strFilePath, 1);
        }
        /// <summary>
        /// Uploads the file with image type 1 (top) or 2 (bottom). On success it shows the server's
        /// saved name, not the local path, in the matching text box. Any failure changes nothing
        /// and shows no message.
        /// </summary>
        private void UploadMailSettingImageFile(string _filepath, int _mode)
        {
            // URL로 POST 오브젝트 보내기
            string urlAddress = "https://api.newsmail.example/sm5/upload.image.emailPush";
            string postData = "smId="+  this.mainWindow.ui.strID +"&imageType=" + _mode.ToString();

            List<string> listHeader = new List<string>();
            string strData = "smId=" + this.mainWindow.ui.strID;
            listHeader.Add(strData);
            strData = "imageType=" + _mode.ToString();
            listHeader.Add(strData);

            string rt = this.si.UploadFile(urlAddress, postData, _filepath, "binary", "image/jpeg", "", null, false);

            if (rt != null && rt != "" && rt.IndexOf("<result:result>success</result:result>") != -1)
            {
                // 서버 저장 파일 이름 고침
                string strSaveName = "";
                int pos = rt.IndexOf("<imageUpload:saveName>");
                if (pos != -1)
                {
                    int endpos = rt.IndexOf("</imageUpload:saveName>", pos + 1);
                    // 22 is the length of "<imageUpload:saveName>" (1 + 11 + 1 + 8 + 1). So for
                    // "<imageUpload:saveName>a.png</imageUpload:saveName>" the substring is
                    // "a.png".
                    strSaveName = rt.Substring(pos + 22, endpos - pos - 22);

                }

                if (strSaveName != "")
                {
                    // A mode other than 1 or 2 uploads the file but updates no control.
                    if(_mode == 1)
                    {
                        tbTopImageFileName.Text = strSaveName;
                        btnTopImageFileDel.IsEnabled = true;
                    }
                    else if (_mode == 2)
                    {
                        tbBottomImageFileName.Text = strSaveName;
                        btnBottomImageFileDel.IsEnabled = true;
                    }
                    
                }

            }
        }

        /// <summary>
        /// Only the text box is cleared here; mailsetting.topImage changes when the save handler
        /// copies the text box into it.
        /// </summary>
        private void btnTopImageFileDel_Click(object sender, RoutedEventArgs e)
        {
            tbTopImageFileName.Text = "";
            btnTopImageFileDel.IsEnabled = false;
        }

        /// <summary>
        /// Same flow as the top image, with image type 2 for the bottom image.
        /// </summary>
        private void btnBottomImageFileSet_Click(object sender, RoutedEventArgs e)
        {
            string strFilePath = "";

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "이미지 파일 (*.jpg, *.png,) | *.jpg; *.png";

            if (openFileDialog1.ShowDialog(this) == true)
            {
                strFilePath = openFileDialog1.FileName;
                if (!File.Exists(strFilePath))
                {
                    strFilePath = "";
                }
            }

            if (strFilePath == "")
            {
                return;
            }

            // 서버에 맞춤뉴스 메일 머리글 보냄
            UploadMailSettingImageFile(strFilePath, 2);
        }

        private void btnBottomImageFileDel_Click(object sender, RoutedEventArgs e)
        {
            tbBottomImageFileName.Text = "";
            btnBottomImageFileDel.IsEnabled = false;
        }

        /// <summary>
        /// Opens the preview page in the default handler for the range from midnight today to now.
        /// For example, midnight formats as a yyyyMMdd string followed by "000000". Any failure to
        /// launch is only traced.
        /// </summary>
        private void btnAutoMailPreview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 검색 날짜 설정
                DateTime tod = DateTime.Today;
                string strBeginDate = tod.ToString("yyyyMMddHHmmss");

                DateTime now = DateTime.Now;
                string strEndDate = now.ToString("yyyyMMddHHmmss");

                // 웹 URL 을 실행
                string strUrl = "https://api.newsmail.example/sm5/preview.search.emailPush?smId=" + this.mainWindow.ui.strID 
                    + "&beginDateTime=" + strBeginDate + "&endDateTime=" + strEndDate;

                System.Diagnostics.Process.Start(strUrl);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Checks the receiver list and send times first, then copies every control into
        /// mailsetting, saves it to the server and refreshes the computed properties.
        /// </summary>
        private void btnAutoMailSettingSave_Click(object sender, RoutedEventArgs e)
        {
            // 받는사람 메일 주소 
            string[] strReceiverMailArray = tbAutoMailReceiverMail.Text.Trim().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Only the whole text is trimmed, and empty pieces are dropped, so "a,,b," gives 2
            // addresses. Each address keeps any spaces next to its comma. Between 1 and 10
            // addresses are accepted.
            if (strReceiverMailArray.Length == 0)
            {
                CustomMessageBox.Show("받는사람 메일 주소를 설정해주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                return;
            }
            else if(strReceiverMailArray.Length > 10)
            {
                CustomMessageBox.Show("받는사람 메일 주소는 최대 10개 까지 지정하실 수 있습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                return;
            }

            if (ccbSendTimes.SelectedItems.Count == 0)
            {
                CustomMessageBox.Show("수신 시간을 하나 이상 선택해주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                return;
            }

            // ---------------------------------------------------------
            // 메일 설정 변수에 반영하기
            // 보내는 사람 이름
            mailsetting.SenderName = tbAutoMailSenderName.Text.Trim();

            // 타이틀
            mailsetting.MailTitle = tbAutoMailTitle.Text;

            // 받는 사람 메일 주소
            mailsetting.listReceiverMail.Clear();
            // mailsetting is changed before the server call, so after a failed save it still holds
            // the new values.
            foreach (string str in strReceiverMailArray)
            {
                mailsetting.listReceiverMail.Add(str);
            }

            // 송신 시간
            mailsetting.listSendTime.Clear();
            foreach (object obj in ccbSendTimes.SelectedItems)
            {
                // The send time is the first two characters of the item's text: an item beginning
                // "09" gives 9. Every item must therefore start with two digits for int.Parse to
                // succeed.
                string strNum = obj.ToString().Substring(0, 2);

                int nSendTime = int.Parse(strNum);
                mailsetting.listSendTime.Add(nSendTime);
            }

            // 키워드/출입처 선택
            mailsetting.targetKeyword = (bool)cbTargetKeyword.IsChecked;
            mailsetting.targetReporter = (bool)cbTargetReporter.IsChecked;
            mailsetting.targetCustom = (bool)cbTargeCustom.IsChecked;

            // Mapping: keyword only → 1, reporter only → 2, both → 3, custom (with neither) → 4,
            // nothing → 0. Because keyword and reporter are tested first, they take precedence if
            // custom is also set.
            if (mailsetting.targetKeyword == true && mailsetting.targetReporter == false)
            {
                mailsetting.searchTarget = 1;
            }
            else if (mailsetting.targetKeyword == false && mailsetting.targetReporter == true)
            {
                mailsetting.searchTarget = 2;
            }
            else if (mailsetting.targetKeyword == true && mailsetting.targetReporter == true)
            {
                mailsetting.searchTarget = 3;
            }
            else if (mailsetting.targetCustom == true)
            {
                mailsetting.searchTarget = 4;
            }
            else
            {
                mailsetting.searchTarget = 0;
            }

            // 상단 머리글 이미지 파일
            mailsetting.topImage = tbTopImageFileName.Text;
            
            // 하단 머리글 이미지 파일
            mailsetting.bottomImage = tbBottomImageFileName.Text;
            
            // 본문 보여주기 가능 여부
            mailsetting.incContentHead = (bool)cbIncContentHead.IsChecked;

            // 본문 테이블 포함 가능 여부
            mailsetting.incContentTable = (bool)cbIncContentTable.IsChecked;

            // 수신거부 전번
            mailsetting.rejectNum = tbRejectNum.Text;

            // 수신거부 메일
            mailsetting.rejectEmail = tbRejectEmail.Text;

            // 서비스 중지
            mailsetting.invalid = (bool)cbAutoMailServiceDisable.IsChecked ;
            // ---------------------------------------------------------

            // 서버에 저장
            SendAutoMailSettingToServer();


            // 버튼 활성화 여부 갱신
            OnPropertyChanged("CheckPreviewEnable");
            OnPropertyChanged("CheckUserSendEnable");
        }

        /// <summary>
        /// True when mailsetting and both search lists exist, the service is not stopped, and at
        /// least one search key counts. In custom mode only keys marked selected count; otherwise
        /// every key in each enabled list counts. For example, keyword-only with groups of 2 and 3
        /// keys gives 5, so the result is true.
        /// </summary>
        public bool CheckPreviewEnable
        {
            get
            {
                if (mailsetting == null || listSearchKeyword == null || listSearchReporter == null)
                    return false;

                // 전송 서비스 중지
                if (mailsetting.invalid == true)
                    return false;

                // 맞춤 뉴스 선택한 경우
                int nKeywordCnt = 0;
                int nReporterCnt = 0;
                // Custom mode is tested first, so a stored keyword or reporter flag set together
                // with custom is ignored here.
                if (mailsetting.targetCustom == true)
                {
                  
                    // 키워드 선택한 키워드 개수 구하기
                    foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchKeyword)
                    {
                        foreach (AutoMailSearchKey aSearchKey in aSearchKeyGroup.listAutoMailSearchKey)
                        {
                            if (aSearchKey.selected == true)
                                nKeywordCnt++;
                        }
                    }

                    // 출입처 선택한 키워드 개수 구하기
                    foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchReporter)
                    {
                        foreach (AutoMailSearchKey aSearchKey in aSearchKeyGroup.listAutoMailSearchKey)
                        {
                            if (aSearchKey.selected == true)
                                nReporterCnt++;
                        }
                    }
                }
                else if (mailsetting.targetKeyword == true || mailsetting.targetReporter == true)
                {
                    if (mailsetting.targetKeyword == true)
                    {
                        foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchKeyword)
                        {
                            nKeywordCnt += aSearchKeyGroup.listAutoMailSearchKey.Count;
                        }
                    }
                    if (mailsetting.targetReporter == true)
                    {
                        foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchReporter)
                        {
                            nReporterCnt += aSearchKeyGroup.listAutoMailSearchKey.Count;
                        }
                    }
                }

                if (nKeywordCnt == 0 && nReporterCnt == 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Same test as CheckPreviewEnable, plus at least one receiver. The receivers are read from
        /// mailsetting, so addresses typed but not yet saved do not count.
        /// </summary>
        public bool CheckUserSendEnable
        {
            get
            {
                if (mailsetting == null || listSearchKeyword == null || listSearchReporter == null)
                    return false;

                // 전송 서비스 중지
                if (mailsetting.invalid == true)
                    return false;

                if (mailsetting.listReceiverMail.Count == 0)
                    return false;

                // 맞춤 뉴스 선택한 경우
                int nKeywordCnt = 0;
                int nReporterCnt = 0;
                if (mailsetting.targetCustom == true)
                {

                    // 키워드 선택한 키워드 개수 구하기
                    foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchKeyword)
                    {
                        foreach (AutoMailSearchKey aSearchKey in aSearchKeyGroup.listAutoMailSearchKey)
                        {
                            if (aSearchKey.selected == true)
                                nKeywordCnt++;
                        }
                    }

                    // 출입처 선택한 키워드 개수 구하기
                    foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchReporter)
                    {
                        foreach (AutoMailSearchKey aSearchKey in aSearchKeyGroup.listAutoMailSearchKey)
                        {
                            if (aSearchKey.selected == true)
                                nReporterCnt++;
                        }
                    }
                }
                else if (mailsetting.targetKeyword == true || mailsetting.targetReporter == true)
                {
                    if (mailsetting.targetKeyword == true)
                    {
                        foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchKeyword)
                        {
                            nKeywordCnt += aSearchKeyGroup.listAutoMailSearchKey.Count;
                        }
                    }
                    if (mailsetting.targetReporter == true)
                    {
                        foreach (AutoMailSearchKeyGroup aSearchKeyGroup in listSearchReporter)
                        {
                            nReporterCnt += aSearchKeyGroup.listAutoMailSearchKey.Count;
                        }
                    }
                }

                if (nKeywordCnt == 0 && nReporterCnt == 0)
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Uses the two date pickers for the range. A null picker value makes the cast throw, and
        /// that exception is only traced.
        /// </summary>
        private void btnUserSendMailPreview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 검색 날짜 설정
                DateTime dtBegin = (DateTime)dtpUserSendMailSearchStart.Value;
                string strBeginDate = dtBegin.ToString("yyyyMMddHHmmss");

                DateTime dtEnd = (DateTime)this.dtpUserSendMailSearchEnd.Value;
                string strEndDate = dtEnd.ToString("yyyyMMddHHmmss");

                // 웹 URL 을 실행
                string strUrl = "https://api.newsmail.example/sm5/preview.search.emailPush?smId=" + this.mainWindow.ui.strID
                    + "&beginDateTime=" + strBeginDate + "&endDateTime=" + strEndDate;

                System.Diagnostics.Process.Start(strUrl);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Asks the server to send the mail now for the picked range. Sending is refused early when
        /// CheckUserSendEnable is false or either date is missing, and no message is shown in that
        /// case.
        /// </summary>
        private void btnUserSendMailSend_Click(object sender, RoutedEventArgs e)
        {
            if (CheckUserSendEnable == false)
                return;
            if (dtpUserSendMailSearchStart.Value == null || dtpUserSendMailSearchEnd.Value == null)
                return;

            // 검색 날짜 설정
            DateTime dtBegin = (DateTime)dtpUserSendMailSearchStart.Value;

            DateTime dtEnd = (DateTime)this.dtpUserSendMailSearchEnd.Value;

            Mouse.OverrideCursor = Cursors.Wait;
            RECT rt_window = new RECT();

            // 대화상자 위치 가져오기
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            send_param = IntPtr.Zero;
            System.Windows.Point movCenterPos = new System.Windows.Point(this.ActualWidth / 2, this.ActualHeight / 2);

            object _lockobj = rt_window;

            Thread thread = new Thread(() =>
            {
                // 위치 지정해서 생성하기

                ProgressWindow pw = null;
                pw = new ProgressWindow(0, "맞춤뉴스 메일 전송 중...", "", null);

                pw.Left = rt_window.Left + (movCenterPos.X - pw.Width / 2);
                pw.Top = rt_window.Top + (movCenterPos.Y - pw.Height / 2);
                pw.WindowStartupLocation = WindowStartupLocation.Manual;

                pw.Tag = _lockobj;

                pw.Show();
                //-------------------------
                // 편집창 핸들 얻어옴
                send_param = new WindowInteropHelper(pw).Handle;
                Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, IntPtr.Zero, IntPtr.Zero);
                //-------------------------
                Dispatcher.Run();
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            //
            // Lock the object before we call Wait
            //
            lock (_lockobj)
            {
                //
                // Call Wait (thus releasing the lock).  When someone
                // calls Pulse we will wake up and have the lock again.
                //
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
                }
            }
            //////////////////////

            // 메일 전송 요청
            bool bSuccess = false;
            try
            {
                string urlAddress = "https://api.newsmail.example/sm5/preview.search.emailPush";
                // The preview endpoint is reused, with sendF=true added and the picked range
                // formatted as yyyyMMddHHmmss.
                string postData = "sendF=true&smId=" + this.mainWindow.ui.strID
                    + "&beginDateTime=" + dtBegin.ToString("yyyyMMddHHmmss")
                    + "&endDateTime=" + dtEnd.ToString("yyyyMMddHHmmss")
                    + "&dummy=" + new TelriTix.Util().MakeGUID();

                // This call passes 100000 as the last argument where the other requests pass 0.
                string rt = this.si.GetHttpData(urlAddress, postData, 1, false, 100000);
                if (rt != null && rt != "" && rt.IndexOf("<result:result>success</result:result>") != -1)
                {
                    bSuccess = true;
                }
            }
            catch( Exception exc )
            {
                Trace.WriteLine(exc.Message);
            }
            // The close message goes out before the result box, so the progress window is gone
            // when the outcome is shown.
            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, IntPtr.Zero, IntPtr.Zero);
            Mouse.OverrideCursor = null;

            if(bSuccess == true)
            {
                CustomMessageBox.Show("메일 전송 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
            }
            else
            {
                CustomMessageBox.Show("메일 전송 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
            }
        }

        /// <summary>
        /// These option handlers write straight into mainWindow.setting on each click, without
        /// waiting for the save button.
        /// </summary>
        private void cbPressReleaseSearchMediaFixEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PressReleaseSearchMediaFixEnable = cbPressReleaseSearchMediaFixEnable.IsChecked.Value;
        }

        private void cbRelatedArticlePlacementEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.RelatedArticlePlacementEnable = cbRelatedArticlePlacementEnable.IsChecked.Value;

            if(cbRelatedArticlePlacementEnable.IsChecked == true)
            {
                cbRelatedArticleContentsEnable.IsEnabled = true;
            }
            else
            {
                // Turning placement off disables the contents box and copies its current checked
                // state into the setting, so the stored value matches what the disabled box shows.
                cbRelatedArticleContentsEnable.IsEnabled = false;

                mainWindow.setting.RelatedArticleContentsEnable = cbRelatedArticleContentsEnable.IsChecked.Value;
            }
        }

        private void cbRelatedArticleContentsEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.RelatedArticleContentsEnable = cbRelatedArticleContentsEnable.IsChecked.Value;
        }

        private void cbSimilarRelateArticle_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.SimilarRelateArticleScrapEnable = cbSimilarRelateArticle.IsChecked.Value;
        }

        /// <summary>
        /// The radio handlers write only when their button ends up checked, storing mode 0 or 1.
        /// </summary>
        private void radioArticleMoveHotkeyMode0_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleMoveHotkeyMode0.IsChecked == true)
            {
                mainWindow.setting.nArticleMoveHotkeyMode = 0;
            }
        }

        private void radioArticleMoveHotkeyMode1_Click(object sender, RoutedEventArgs e)
        {
            if (radioArticleMoveHotkeyMode1.IsChecked == true)
            {
                mainWindow.setting.nArticleMoveHotkeyMode = 1;
            }
        }

    }

}
