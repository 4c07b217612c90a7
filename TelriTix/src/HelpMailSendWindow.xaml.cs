/*
 * Collects a support inquiry (a category, a phone number or mail address, free text and up to
 * three attachments totalling at most 100 MB) and uploads it through the server-info object taken
 * from the main window. The send button validates the inputs, raises the busy indicator and starts
 * the async send. The send rebuilds the message from the controls and treats the reply as success
 * only if it contains the success result tag. On success it closes with DialogResult true;
 * otherwise it shows an error box. Attachments live as FileInfo items in the list box, which both
 * the size check and the upload read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace TelriTix
{
    public partial class HelpMailSendWindow : Window
	{
		private MainWindow win;
	    /// <summary>
	    /// Obtained through Clone() on the main window's server info in the constructor; the upload
	    /// call goes through this field.
	    /// </summary>
	    private ServerInfo si;
		
		public HelpMailSendWindow(MainWindow _win)
		{
		    try
		    {
		        // Theme setup sits in try so that any failure only writes a trace line and the
		        // window still opens.
		        var theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
		        theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
		        DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
		    }
		    catch (Exception e)
		    {
		        System.Diagnostics.Trace.WriteLine(e.Message);
            }
            InitializeComponent();
			
			win = _win;

		    si = _win.si.Clone();

            // SelectedIndex stays -1 until the user picks one of these items, which
            // btnMailSend_Click checks first.
            cbCategory.Items.Add("기능개선");
            cbCategory.Items.Add("오류 및 장애");
            cbCategory.Items.Add("불만사항");
            cbCategory.Items.Add("매체변경");
            cbCategory.Items.Add("비밀번호");
            cbCategory.Items.Add("계산서");
            cbCategory.Items.Add("기타");
		}

        private void btnMailSend_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in the order category, contact, contents; the first failure shows a
            // message, focuses the matching control and stops. Either a phone number or a mail
            // address alone is enough.
            if (cbCategory.SelectedIndex == -1)
            {
                CustomMessageBox.Show("구분을 선택해 주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Keyboard.Focus(cbCategory);
                return;
            }

            if (tbPhoneNo.Text.Trim() == "" && tbMailAddr.Text.Trim() == "")
            {
                CustomMessageBox.Show("연락처나 메일주소 중 하나 이상 입력해주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Keyboard.Focus(tbPhoneNo);
                return;
            }

            if (tbContents.Text.Trim() == "")
            {
                CustomMessageBox.Show("문의할 내용을 입력해주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Keyboard.Focus(tbContents);
                return;
            }

            // Cleared again in SendHelpMail once the upload finishes or fails.
            busySend.IsBusy = true;

            // SendHelpMail is async void, so this returns at its first await and the outcome is
            // handled inside it.
            SendHelpMail();
        }

		
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();	 
		}

        /// <summary>
        /// ret stays false unless the reply holds the success tag, so a null or empty reply, a
        /// reply without the tag, or a caught exception all end in the failure message box.
        /// </summary>
        private async void SendHelpMail()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            bool ret = false;

            try
            {
                string category = cbCategory.SelectedItem.ToString();
                string phoneNo = tbPhoneNo.Text.Trim();
                string mailAddr = tbMailAddr.Text.Trim();
                string contents = tbContents.Text.Trim();
                string title = "[" + category + "] 스크랩마스터 문의";
                // The body lists the user ID, contact number and mail address, a blank line, then
                // the inquiry text, separated by CRLF.
                string content = "스크랩마스터 ID : " + win.ui.strID + "\r\n" +
                                    "연락처 : " + phoneNo + "\r\n" +
                                    "메일주소 : " + mailAddr + "\r\n\r\n" +
                                    "문의 내용 : \r\n" + contents;
                var domain = "https://api.inquiry-service.example";
                // A new GUID is added as a dummy query value on each call, so every request URL
                // differs.
                var script = domain + "/sm5/send.helpEmail?dummy=" + new Util().MakeGUID();
                // Each entry is a name=value string with the values concatenated exactly as built,
                // without encoding here.
                var paramList = new List<string>();
                paramList.Add("smId=" + win.ui.strID);
                paramList.Add("senderName=helpdesk");
                paramList.Add("senderEmail=helpdesk@support-desk.example");
                paramList.Add("receiver=helpdesk@support-desk.example");
                paramList.Add("isHtml=false");
                paramList.Add("title=" + title);
                paramList.Add("content=" + content);

                var fileList = new List<string>();
                // The items are the FileInfo objects added by btnAddFile_Click; only their full
                // paths are passed on.
                foreach (FileInfo fi in lbFiles.Items)
                {
                    fileList.Add(fi.FullName);
                }

                var response = await si.UploadFilesWithParamAsyncForHelpMail(domain, script, paramList, fileList);
                if (response != null && response != "")
                {
                    // Success is a plain substring search for the result element, not an XML
                    // parse; any other reply is logged with the request URL and the full reply.
                    if (response.IndexOf("<result:result>success</result:result>") != -1)
                    {
                        ret = true;
                    }
                    else
                    {
                        var logMessage = "SendHelpMail Fail";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, logMessage);
                        logMessage = " - script : " + script;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, logMessage);
                        logMessage = " - response : " + response;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, logMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // HResult is written as eight hex digits, e.g. -2147024894 becomes 80070002.
                var logMessage = "HelpMailSendWindow.SendHelpMail() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, logMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }

            // Reached after both a completed upload and a caught exception, so the busy indicator
            // and wait cursor are cleared either way.
            busySend.IsBusy = false;
            Mouse.OverrideCursor = null;

            if (ret)
            {
                // Setting DialogResult requires the window to have been opened with ShowDialog;
                // the caller reads true as a sent inquiry.
                DialogResult = true;
                this.Close();
            }
            else
            {
                CustomMessageBox.Show("문의 전송 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

		
        private void btnAddFile_Click(object sender, RoutedEventArgs e)
        {
            // Attachments are capped at three; this guard matches the button being disabled at
            // that count.
            if (lbFiles.Items.Count == 3)
            {
                return;
            }

            var dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Filter = "All files (*.*) | *.*";
            dlg.Title = "첨부 파일 선택";

            if (dlg.ShowDialog() != true)
            {
                return;
            }
            
            var fileName = dlg.FileName;
            var fileInfo = new FileInfo(fileName);
            // The existence check is needed because constructing a FileInfo does not require the
            // file to exist.
            if (!File.Exists(fileName))
            {
                return;
            }

            // 총 첨부 파일 크기가 100MB를 초과할 수 없음
            long lTotalSize = 0;
            foreach (FileInfo fi in lbFiles.Items)
            {
                lTotalSize += fi.Length;
            }
            lTotalSize += fileInfo.Length;
            // The limit is 104,857,600 bytes. For example, 40 MB + 40 MB already listed plus a new
            // 30 MB file gives 110 MB, which is rejected and leaves the list unchanged.
            if (lTotalSize > 100 * 1024 * 1024)
            {
                CustomMessageBox.Show("첨부파일은 100MB를 초과할 수 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            lbFiles.Items.Add(fileInfo);
            // Keeps the add button in step with the cap; btnFileDel_Click re-enables it.
            if (lbFiles.Items.Count == 3)
            {
                btnAddFile.IsEnabled = false;
            }
        }

        private void btnFileDel_Click(object sender, RoutedEventArgs e)
        {
            // Each item's delete button carries its FileInfo as DataContext, so the item is
            // removed by reference.
            FileInfo fileInfo = (FileInfo)((Button)sender).DataContext;
            lbFiles.Items.Remove(fileInfo);
            if (lbFiles.Items.Count < 3)
            {
                btnAddFile.IsEnabled = true;
            }
        }
	}
}
