/*
 * Lets the user file a correction request about one online article and shows any request already
 * on record for it. The constructor copies the main window's server connection, fills in the saved
 * requester name and phone, and then queries the server for the article's request status. The user
 * can attach at most one image, picks one of four reasons, and presses the request button. That
 * handler checks the inputs, writes the name and phone back to the main window's settings, and
 * passes the fields to RequestSend. RequestSend uploads them and closes the dialog with
 * DialogResult true only when the server replies with exactly "success".
 */
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using TelriTix.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

namespace TelriTix
{
    public partial class OnlineArticleErrorCorrectionWindow : Window
    {
        /// <summary>
        /// Owner window. It supplies the member ID (ui.strID), the settings that remember the
        /// requester's name and phone, and the server connection that is cloned into si.
        /// </summary>
        private MainWindow window;

        /// <summary>
        /// Article being reported. Its serial, title, media name and date, URL and media code fill
        /// both the display and the request fields.
        /// </summary>
        private Article ar;

        /// <summary>
        /// Result of Clone on the owner's connection. Both the status query and the upload go
        /// through this instance.
        /// </summary>
        private ServerInfo si;

        /// <summary>
        /// Status label from the last status query. Together with state_datetime it is reset before
        /// each parse, and the status panel is shown only when both end up non-empty.
        /// </summary>
        private string state_text = "";

        private string state_datetime = "";

        public OnlineArticleErrorCorrectionWindow(MainWindow _window, Article _ar)
        {
            try
            {
                // A theme failure is only traced, so construction continues and the window still
                // opens.
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            this.InitializeComponent();
            this.window = _window;
            this.ar = _ar;
            // GetArticleState reads si and ar, so it must run after these fields are set, as it
            // does at the end of the constructor.
            this.si = this.window.si.Clone();
            this.tbArticleTitle.Text = this.ar.strTitle;
            this.tbArticleMediaDate.Text = this.ar.strMediaData + " / " + this.ar.strMediaDate;
            this.tbUserName.Text = this.window.setting.strErrorCorrectionUserName;
            this.tbUserPhone.Text = this.window.setting.strErrorCorrectionUserPhone;
            this.GetArticleState();
        }

        /// <summary>
        /// Queries the server for this member's request status on the article and shows it in
        /// panelProcessState. The JSON reply is read through JsonReaderWriterFactory, which maps
        /// the top-level object to a root element whose children are the JSON properties. If the
        /// reply is empty, contains "not exists", or causes an exception (which is only traced),
        /// the panel is left as it was.
        /// </summary>
        private void GetArticleState()
        {
            string http_url = "https://api.clipservice.example/oac/api/status";
            string http_parameter = "searchMemberId=" + this.window.ui.strID + "&searchArticleSerial=" + this.ar.strSerial;
            try
            {
                string reply = this.si.GetHttpData(http_url, http_parameter, 0, false, 0);
                if (reply != "" && reply.IndexOf("not exists") == -1)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    XmlDocument xmlDocument = new XmlDocument();
                    XmlDictionaryReader xmlDictionaryReader = JsonReaderWriterFactory.CreateJsonReader(bytes, XmlDictionaryReaderQuotas.Max);
                    // An empty root element has nothing to load, so the panel keeps its XAML
                    // state.
                    if (!xmlDictionaryReader.IsEmptyElement)
                    {
                        xmlDocument.Load(xmlDictionaryReader);
                        xmlDictionaryReader.Close();
                        XmlNode xmlNode = xmlDocument.SelectSingleNode("//root");
                        string receivedAt = "";
                        string processingAt = "";
                        string completedAt = "";
                        string status = "";
                        // Only these four properties are read. Other properties are ignored, and a
                        // missing one stays empty.
                        foreach (XmlNode childNode in xmlNode.ChildNodes)
                        {
                            if (childNode.Name == "status")
                            {
                                status = childNode.InnerText;
                            }
                            else if (childNode.Name == "status0Dt")
                            {
                                receivedAt = childNode.InnerText;
                            }
                            else if (childNode.Name == "status1Dt")
                            {
                                processingAt = childNode.InnerText;
                            }
                            else if (childNode.Name == "status2Dt")
                            {
                                completedAt = childNode.InnerText;
                            }
                        }
                        this.state_text = "";
                        this.state_datetime = "";
                        // Status 0, 1 and 2 select the received, processing and completed
                        // timestamps. Each timestamp must be exactly 14 characters and is sliced
                        // as YYYYMMDDhhmmss into YYYY-MM-DD hh:mm:ss. Any other status, or a
                        // timestamp of any other length, leaves both strings empty.
                        if (status != "" && (receivedAt != "" || processingAt != "" || completedAt != "") && status == "0" && receivedAt.Length == 14)
                        {
                            this.state_text = "[요청접수]";
                            this.state_datetime = receivedAt.Substring(0, 4) + "-" + receivedAt.Substring(4, 2) + "-" + receivedAt.Substring(6, 2) + " " + receivedAt.Substring(8, 2) + ":" + receivedAt.Substring(10, 2) + ":" + receivedAt.Substring(12, 2);
                        }
                        else if (status == "1" && processingAt.Length == 14)
                        {
                            this.state_text = "[처리중]";
                            this.state_datetime = processingAt.Substring(0, 4) + "-" + processingAt.Substring(4, 2) + "-" + processingAt.Substring(6, 2) + " " + processingAt.Substring(8, 2) + ":" + processingAt.Substring(10, 2) + ":" + processingAt.Substring(12, 2);
                        }
                        else if (status == "2" && completedAt.Length == 14)
                        {
                            this.state_text = "[처리완료]";
                            this.state_datetime = completedAt.Substring(0, 4) + "-" + completedAt.Substring(4, 2) + "-" + completedAt.Substring(6, 2) + " " + completedAt.Substring(8, 2) + ":" + completedAt.Substring(10, 2) + ":" + completedAt.Substring(12, 2);
                        }
                        // Hidden, rather than Collapsed, keeps the panel's layout space when no
                        // status applies.
                        if (this.state_text != "" && this.state_datetime != "")
                        {
                            this.panelProcessState.Visibility = System.Windows.Visibility.Visible;
                            this.tbProcessState.Text = this.state_text;
                            this.tbProcessDateTime.Text = this.state_datetime;
                        }
                        else
                        {
                            this.panelProcessState.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Remove button inside a list entry. The entry's DataContext is the FileInfo it displays.
        /// Once the list is empty, the add button is enabled again.
        /// </summary>
        private void btnFileDel_Click(object sender, RoutedEventArgs e)
        {
            FileInfo item = (FileInfo)(sender as Button).DataContext;
            this.lbFile.Items.Remove(item);
            if (this.lbFile.Items.Count == 0)
            {
                this.btnFileAdd.IsEnabled = true;
            }
        }

        /// <summary>
        /// Enforces a single attachment: the handler returns at once if a file is already listed
        /// and disables its button after adding one. If the user cancels the dialog or picks a path
        /// that no longer exists, nothing is added.
        /// </summary>
        private void btnFileAdd_Click(object sender, RoutedEventArgs e)
        {
            if (this.lbFile.Items.Count > 0)
            {
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "Image files (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
            openFileDialog.Title = "이미지 파일 선택";
            FileInfo item;
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            string fileName = openFileDialog.FileName;
            item = new FileInfo(fileName);
            if (!File.Exists(fileName))
            {
                return;
            }
            this.lbFile.Items.Add(item);
            this.btnFileAdd.IsEnabled = false;
        }

        /// <summary>
        /// Opens the member's request history page with the shell's default handler for the
        /// address.
        /// </summary>
        private void btnViewRequestLog_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://api.clipservice.example/oac/list?searchMemberId=" + this.window.ui.strID);
        }

        /// <summary>
        /// A non-empty name and phone are saved to the owner's settings before validation, so they
        /// are kept even when a later check stops the request.
        /// </summary>
        private void btnRequest_Click(object sender, RoutedEventArgs e)
        {
            string userName = this.tbUserName.Text.Trim();
            string userPhone = this.tbUserPhone.Text.Trim();
            if (userName != "")
            {
                this.window.setting.strErrorCorrectionUserName = userName;
            }
            if (userPhone != "")
            {
                this.window.setting.strErrorCorrectionUserPhone = userPhone;
            }
            // The radio buttons map in order to reason codes 0 to 3. If none is checked, the code
            // stays 0.
            int errormode = 0;
            if (this.radioErrorSelect1.IsChecked == true)
            {
                errormode = 0;
            }
            else
            {
                if (this.radioErrorSelect2.IsChecked == true)
                {
                    errormode = 1;
                }
                else
                {
                    if (this.radioErrorSelect3.IsChecked == true)
                    {
                        errormode = 2;
                    }
                    else
                    {
                        if (this.radioErrorSelect4.IsChecked == true)
                        {
                            errormode = 3;
                        }
                    }
                }
            }
            string explanation = this.tbErrorExplanation.Text.Trim();
            // Duplicate paths are dropped. Only the first path is sent, in the filepath step
            // below.
            List<string> filePaths = new List<string>();
            foreach (FileInfo fileInfo in this.lbFile.Items)
            {
                if (!filePaths.Contains(fileInfo.FullName))
                {
                    filePaths.Add(fileInfo.FullName);
                }
            }
            if (userName == "")
            {
                CustomMessageBox.Show("이름을 입력해 주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                this.tbUserName.SelectAll();
                this.tbUserName.Focus();
                Keyboard.Focus(this.tbUserName);
                return;
            }
            if (userPhone == "")
            {
                CustomMessageBox.Show("연락처을 입력해 주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                this.tbUserPhone.SelectAll();
                this.tbUserPhone.Focus();
                Keyboard.Focus(this.tbUserPhone);
                return;
            }
            // Only reason 3 (the fourth radio button) requires an explanation. It is also the
            // choice that swaps the two explanation hint texts.
            if (errormode == 3 && explanation == "")
            {
                CustomMessageBox.Show("추가 내용을 입력해 주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                this.tbErrorExplanation.SelectAll();
                this.tbErrorExplanation.Focus();
                Keyboard.Focus(this.tbErrorExplanation);
                return;
            }
            string filepath = "";
            if (filePaths.Count > 0)
            {
                filepath = filePaths[0];
            }
            // The wait cursor is cleared inside RequestSend once the upload call returns or fails.
            Mouse.OverrideCursor = Cursors.Wait;
            // RequestSend is async void, so this call returns before the upload finishes. The
            // dialog stays open until RequestSend closes it.
            this.RequestSend(userName, userPhone, errormode, explanation, filepath);
        }

        /// <summary>
        /// Sends the claim as name=value strings through UploadFileWithParamAsync, with or without
        /// the attachment. Any reply other than exactly "success", and any exception, shows a
        /// failure box and leaves the dialog open for another try. Only a success sets DialogResult
        /// true and closes the window.
        /// </summary>
        private async void RequestSend(string name, string phone, int errormode, string explanation, string filepath)
        {
            bool succeeded = false;
            try
            {
                string url = "https://api.clipservice.example/oac/api/claims";
                List<string> parameters = new List<string>();
                string param = "memberId=" + this.window.ui.strID;
                parameters.Add(param);
                param = "articleSerial=" + this.ar.strSerial;
                parameters.Add(param);
                param = "articleUrl=" + this.ar.strOnlineArticleURL;
                parameters.Add(param);
                param = "newsTitle=" + this.ar.strTitle;
                parameters.Add(param);
                param = "mediaId=" + this.ar.strOnlineArticleMediaCode;
                parameters.Add(param);
                param = "mediaName=" + this.ar.strMediaData;
                parameters.Add(param);
                param = "writerName=" + name;
                parameters.Add(param);
                param = "writerContact=" + phone;
                parameters.Add(param);
                param = "reason=" + errormode.ToString();
                parameters.Add(param);
                param = "explanation=" + explanation;
                parameters.Add(param);
                string reply = "";
                // With no attachment, the file path, file name and form field name are all passed
                // as empty strings.
                if (filepath != "")
                {
                    reply = await this.si.UploadFileWithParamAsync(url, parameters, filepath, System.IO.Path.GetFileName(filepath), "file", "image/jpeg", null);
                }
                else
                {
                    reply = await this.si.UploadFileWithParamAsync(url, parameters, "", "", "", "application/file", null);
                }
                // The cursor is reset right after the await, so it is cleared before either result
                // message can appear.
                Mouse.OverrideCursor = null;
                if (reply == "" || reply != "success")
                {
                    CustomMessageBox.Show("요청 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    return;
                }
                succeeded = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Mouse.OverrideCursor = null;
                CustomMessageBox.Show("요청 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                succeeded = false;
            }
            // This check sits outside the try, so an exception from Close is not caught and
            // reported as a failed request.
            if (succeeded)
            {
                base.DialogResult = true;
                base.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Shows the explanation hint for the fourth reason. The Unchecked handler below switches
        /// back when another reason is chosen.
        /// </summary>
        private void radioErrorSelect4_Checked(object sender, RoutedEventArgs e)
        {
            this.tbExplanationMode1.Visibility = System.Windows.Visibility.Hidden;
            this.tbExplanationMode2.Visibility = System.Windows.Visibility.Visible;
        }

        private void radioErrorSelect4_Unchecked(object sender, RoutedEventArgs e)
        {
            this.tbExplanationMode2.Visibility = System.Windows.Visibility.Hidden;
            this.tbExplanationMode1.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
