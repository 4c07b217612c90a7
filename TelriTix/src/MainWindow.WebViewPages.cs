/*
 * Partial MainWindow code that manages the window's embedded web pages and a few helpers tied to
 * them. ReCrawlOnlineSearchArticles asks a crawl server to re-collect each online article. While
 * it does so, a progress window runs on its own STA thread and receives Win32 messages. On
 * success, RefreshOnlineArticle downloads the article again and deletes its cached files.
 * Assessment tabs use the WPF WebBrowser and load their page the first time each tab is shown. The
 * premium and DNAi WebView2 controls are created first and then set up asynchronously when they
 * load, and they share one download handler that asks the user where to save. DNAi search requests
 * arrive as encoded links and are handed to the search mode through a short one-shot timer. The
 * file also uploads a word-cloud XML, and has helpers that walk the visual tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Xml;
using WpfScreenHelper;

using System.Windows.Interop;
using System.ComponentModel;
using System.Web;

using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Core;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

using Spire.Pdf.Annotations;


using System.Diagnostics;

using System.Windows.Threading;

using Microsoft.Web.WebView2.Core;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Wpf;

using System.Web.UI;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Re-crawls each online article in the list and shows a summary. Progress is reported to a
        /// ProgressWindow on a separate thread through SendMessage on send_param, so the window's
        /// handle must be stored before the first progress message. Articles that are not online
        /// articles are skipped, but they still advance the progress counter. Articles whose crawl
        /// reply cannot be parsed are counted neither as success nor as failure.
        /// </summary>
        public void ReCrawlOnlineSearchArticles(List<Article> listarticle)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The main window's screen rectangle is captured here so the progress window, created
            // on another thread, can be centred over it without touching this window's properties
            // from that thread.
            RECT rt_window = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            send_param = IntPtr.Zero;
            Point ptCenter = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            // The boxed rectangle doubles as a lock object. It is passed to the progress window
            // through Tag, and the calling thread waits on it below for a pulse.
            Object _lockobj = rt_window;
            // The progress window needs its own thread with an STA apartment and its own
            // Dispatcher.Run loop. It has to stay responsive while this method blocks the UI
            // thread with synchronous HTTP calls.
            Thread t = new Thread(() =>
            {
                ProgressWindow PW;
                PW = new ProgressWindow(0, "온라인 기사 재수집 및 갱신 중...", "");
                PW.Left = rt_window.Left + (ptCenter.X - (PW.Width / 2));
                PW.Top = rt_window.Top + (ptCenter.Y - (PW.Height / 2));
                PW.WindowStartupLocation = WindowStartupLocation.Manual;
                PW.Tag = _lockobj;

                PW.Show();

                // The handle is published through the shared send_param field. Every later
                // progress and stop message from this method goes to this handle.
                send_param = new WindowInteropHelper(PW).Handle;
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);
                Dispatcher.Run();
            });

            // WPF windows can only be created on STA threads, so the apartment must be set before
            // Start.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            lock (_lockobj)
            {
                // Waits at most 2000 ms for the progress thread to pulse the lock object. On
                // timeout, the error is logged and a stop message is sent, and the crawl still
                // continues without that handshake.
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }

            List<Article> listSuccessArticle = new List<Article>();
            List<Article> listFailedArticle = new List<Article>();
            int count = 0;
            // A clone of the server info is used for the HTTP requests in the loop. The server
            // address itself is read from si.
            ServerInfo _si = si.Clone();
            foreach (Article article in listarticle)
            {
                try
                {
                    ++count;

                    // For the third of ten articles, the text ends in "(3/10)". The counter is
                    // incremented before the mode check, so skipped articles are counted too.
                    String message = "온라인 기사 재수집 및 갱신 중... (" + count.ToString() + "/" + listarticle.Count.ToString() + ")";
                    // The message text is copied to unmanaged memory as a UTF-16 string, and its
                    // pointer is passed as wParam. Because SendMessage is synchronous, the
                    // receiving window reads it before the call returns.
                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF, Marshal.StringToHGlobalUni(message), IntPtr.Zero);

                    if (article.nArticleMode != ArticleMode.OnlineArticle) continue;

                    String url = "http://" + si.GetServerAddress("ONLINE_CRAWL_SERVER") + "/API/re_crawl.php";

                    string postData = "";

                    postData += "id=" + ui.strID;
                    postData += "&media_code=" + article.strOnlineArticleMediaCode;
                    postData += "&media_name=" + HttpUtility.UrlEncode(article.strMediaData);

                    // A reference link replaces the article URL only when the reference type is 1
                    // and the link is not empty. In every other case the article's own URL is
                    // sent.
                    if (article.OnlineRefType == 1 && article.OnlineRefLink != "")
                    {
                        postData += "&url=" + HttpUtility.UrlEncode(article.OnlineRefLink);
                    }
                    else
                    {
                        postData += "&url=" + HttpUtility.UrlEncode(article.strOnlineArticleURL);
                    }

                    Util util = new Util();
                    // A fresh GUID is appended to every request. This makes each POST body differ,
                    // even for the same article.
                    postData += "&dummy=" + util.MakeGUID();

                    string response = "";

                    // POSTs the form data with a 30000 timeout argument. An empty response is
                    // treated as a failed crawl further down.
                    response = _si.GetHttpData(url, postData, 1, false, 30000);

                    if(response != "")
                    {
                        byte[] byteArray = Encoding.UTF8.GetBytes(response);

                        XmlDocument xmlDoc = new XmlDocument();
                        // JsonReaderWriterFactory presents the JSON reply as XML. The top-level
                        // object becomes a "root" element, and each property becomes a child
                        // element, which is why the result is read from root/rc.
                        XmlDictionaryReader jsonReader = JsonReaderWriterFactory.CreateJsonReader(byteArray, XmlDictionaryReaderQuotas.Max);

                        try
                        {
                            String result = "";
                            if (!jsonReader.IsEmptyElement)
                            {
                                xmlDoc.Load(jsonReader);
                                jsonReader.Close();

                                result = xmlDoc.SelectSingleNode("//root").SelectSingleNode("rc").InnerText.ToString().Trim();
                                // Only an rc of "0" counts as success. Any other value marks the
                                // article as selected in the scrap list and adds it to the
                                // failures.
                                if (result == "0")
                                {
                                    // The article is refreshed before it is added to the success
                                    // list. If RefreshOnlineArticle hits an error, it logs it
                                    // itself, so the article is still counted as a success.
                                    RefreshOnlineArticle(article);

                                    listSuccessArticle.Add(article);

                                    // 기사 재수집      
                                    foreach (FennevelArticle da in article.colFennevelArticle)
                                    {
                                        // Each linked FennevelArticle is flagged as changed, so
                                        // anything that watches the flag knows the content must be
                                        // rebuilt.
                                        da.bIsContentsChanged = true;
                                    }

                                    continue;
                                }

                                article.bIsScrapListSelected = true;
                                listFailedArticle.Add(article);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A reply that fails to parse, or has no root/rc node, only writes a
                            // trace line. The article goes into neither list.
                            Trace.WriteLine(ex.Message);
                            continue;
                        }
                    }
                    else
                    {
                        // An empty response is a failure. Marking bIsScrapListSelected lets the
                        // failed articles show up as selected in the list.
                        article.bIsScrapListSelected = true;
                        listFailedArticle.Add(article);
                        continue;
                    }
                }
                catch (Exception e)
                {
                    // Any other exception for one article is logged and the loop moves on to the
                    // next. The cursor is reset here and set again to null after the loop.
                    Mouse.OverrideCursor = null;

                    Trace.WriteLine(e.Message);

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
                    continue;
                }
            }
            // Closes the progress window's work through the same handle before the summary box is
            // shown.
            Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
            Mouse.OverrideCursor = null;

            // With failures, the summary shows success and failure counts with a warning icon.
            // Otherwise it shows only the success count with an information icon. Both messages
            // tell the user that articles already placed on a page must be removed and placed
            // again to see the update.
            if (listFailedArticle.Count > 0)
            {
                CustomMessageBox.Show("온라인 기사 재수집 및 갱신 완료 ( 성공 : " + listSuccessArticle.Count.ToString() + "건 / 실패 : " + listFailedArticle.Count.ToString() + "건 )\r\n\r\n이미 용지에서 편집중인 기사는 용지에서 삭제 후\r\n다시 용지에 올려야 갱신됩니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                CustomMessageBox.Show("온라인 기사 재수집 및 갱신 완료 ( 성공 : " + listSuccessArticle.Count.ToString() + "건 )\r\n\r\n이미 용지에서 편집중인 기사는 용지에서 삭제 후\r\n다시 용지에 올려야 갱신됩니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Downloads the article's online data again on the calling thread, then removes every
        /// locally cached copy so later views rebuild it. An error in the image-deletion steps is
        /// logged per file and does not stop the method. Any other error ends the method at that
        /// point, and it is logged in the outer handler.
        /// </summary>
        private void RefreshOnlineArticle(Article article)
        {
            try
            {
                // The in-progress download flag is cleared first, so the synchronous download
                // below is not treated as already running.
                article.bWorkingDownloadOnlineArticleData = false;

                // When the context view is enabled, the full data including text is downloaded.
                // Otherwise the text-free variant is used.
                if (article.ShowOnlineSearchArticleContextViewEnable)
                {
                    article.DownloadOnlineSearchArticleDataNoThread(true);
                }
                else
                {
                    article.DownloadOnlineSearchArticleDataNoTextNoThread();
                }

                String arr_filename = article.strArticleImageLocalPath;

                // Only the image path read after the download is used here. An empty or null path
                // fails File.Exists and also ends the variant loop at once, because it has no
                // extension.
                if (File.Exists(arr_filename))
                {
                    try
                    {
                        File.Delete(arr_filename);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);

                        Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
                    }
                }

                // Deletes up to 40 numbered variants of the cached image. For "a.jpg" these are
                // "a_cr0000.jpg" through "a_cr0039.jpg". The loop stops early only when the path
                // has no extension.
                for (int copyIndex = 0; copyIndex < 40; ++copyIndex)
                {

                    String extension = Path.GetExtension(arr_filename);
                    if (String.IsNullOrEmpty(extension)) break;
                    String arr_filename_replace = arr_filename.Replace(extension, "_cr" + copyIndex.ToString("D4") + extension);
                    if (File.Exists(arr_filename_replace))
                    {

                        try
                        {
                            File.Delete(arr_filename_replace);
                        }
                        catch(Exception e)
                        {
                            Trace.WriteLine(e.Message);

                            Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
                        }
                    }
                }
                
                // The image path is cleared after the files are deleted, so the next view does not
                // point at a file that is gone.
                article.strArticleImageLocalPath = "";  // 초기화

                // The .eaz file lives under the scrap-article path. The three HTML/RTF files live
                // in a per-serial folder under the temp path. All four are deleted if they exist,
                // and an IOException here aborts the remaining deletions.
                String filename = li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + ".eaz";
                String filename_data = li.strTempPath + Path.DirectorySeparatorChar + article.strSerial + Path.DirectorySeparatorChar + "data.html";
                String filename_dv = li.strTempPath + Path.DirectorySeparatorChar + article.strSerial + Path.DirectorySeparatorChar + "data_view.html";
                String filename_rtf = li.strTempPath + Path.DirectorySeparatorChar + article.strSerial + Path.DirectorySeparatorChar + "data.rtf";

                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                if (File.Exists(filename_data))
                {
                    File.Delete(filename_data);
                }

                if (File.Exists(filename_dv))
                {
                    File.Delete(filename_dv);
                }

                if (File.Exists(filename_rtf))
                {
                    File.Delete(filename_rtf);
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);

            }
        }

        #region ScrapMaster Local/Server DI 웹 브라우즈

        /// <summary>
        /// Each reload button navigates its browser to the stored URL again, whether or not the tab
        /// was loaded before.
        /// </summary>
        private void buttonAssessmentWebReload_Click(object sender, RoutedEventArgs e)
        {
            assessmentWebBrowser.Navigate(strAssessmentURL);
        }

        private void buttonStatisticsWebReload_Click(object sender, RoutedEventArgs e)
        {
            statisticsWebBrowser.Navigate(strStatisticsURL);
        }

        private void buttonAssessmentSearchWebReload_Click(object sender, RoutedEventArgs e)
        {
            assessmentSearchWebBrowser.Navigate(strAssessmentSearchURL);
        }

        private void buttonAssessmentSet1WebReload_Click(object sender, RoutedEventArgs e)
        {
            assessmentSet1WebBrowser.Navigate(strAssessmenSet1tURL);
        }
        
        private void buttonAssessmentPreviewWebReload_Click(object sender, RoutedEventArgs e)
        {
            assessmentPreviewWebBrowser.Navigate(strAssessmenPreviewURL);
        }

        private void buttonAssessmentEmailWebReload_Click(object sender, RoutedEventArgs e)
        {
            assessmentEmailWebBrowser.Navigate(strAssessmenEmailURL);
        }

        /// <summary>
        /// Loads each assessment tab's page lazily, the first time the tab is selected. The init
        /// flag is set only when a URL is present, so a tab chosen while its URL is still empty
        /// will load on a later visit. Script-error dialogs are suppressed before the first
        /// navigation.
        /// </summary>
        private void tabAssessment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch(tabAssessment.SelectedIndex)
            {
                case 0:
                    if (!assessmentWebBrowserInit && strAssessmentURL != "")
                    {
                        HideScriptErrors(assessmentWebBrowser, true);
                        assessmentWebBrowserInit = true;
                        assessmentWebBrowser.Navigate(strAssessmentURL);
                    }
                    break;
                case 1:
                    if (!statisticsWebBrowserInit && strStatisticsURL != "")
                    {
                        HideScriptErrors(statisticsWebBrowser, true);
                        statisticsWebBrowserInit = true;
                        statisticsWebBrowser.Navigate(strStatisticsURL);
                    }
                    break;
                case 2:
                    if (!assessmentSearchWebBrowserInit && strAssessmentSearchURL != "")
                    {
                        HideScriptErrors(assessmentSearchWebBrowser, true);
                        assessmentSearchWebBrowserInit = true;
                        assessmentSearchWebBrowser.Navigate(strAssessmentSearchURL);
                    }
                    break;
                case 3:
                    if (!assessmentSet1WebBrowserInit && strAssessmenSet1tURL != "")
                    {
                        HideScriptErrors(assessmentSet1WebBrowser, true);
                        assessmentSet1WebBrowserInit = true;
                        assessmentSet1WebBrowser.Navigate(strAssessmenSet1tURL);
                    }
                    break;
                case 4:
                    if (!assessmentPreviewWebBrowserInit && strAssessmenPreviewURL != "")
                    {
                        HideScriptErrors(assessmentPreviewWebBrowser, true);
                        assessmentPreviewWebBrowserInit = true;
                        assessmentPreviewWebBrowser.Navigate(strAssessmenPreviewURL);
                    }
                    break;
                case 5:
                    if (!assessmentEmailWebBrowserInit && strAssessmenEmailURL != "")
                    {
                        HideScriptErrors(assessmentEmailWebBrowser, true);
                        assessmentEmailWebBrowserInit = true;
                        assessmentEmailWebBrowser.Navigate(strAssessmenEmailURL);
                    }
                    break;
            }
        }
        #endregion
        #region .NET WebBrowser control 스크립트 오류 메시지 안띄움.

        /// <summary>
        /// Sets the Silent property of the ActiveX browser behind the WPF WebBrowser, which
        /// suppresses script-error dialogs. The COM object is reached through the private field
        /// _axIWebBrowser2 by reflection, and the property is set by late binding.
        /// </summary>
        public void HideScriptErrors(WebBrowser wb, bool hide)
        {
            // If the field cannot be found, the method does nothing.
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            // Before the control has created its ActiveX instance the field is null, so the call
            // is retried once the control raises Loaded. Each early call adds one more Loaded
            // handler.
            if (objComWebBrowser == null)
            {
                wb.Loaded += (o, s) => HideScriptErrors(wb, hide); //In case we are to early
                return;
            }
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
        }



        #endregion 

        #region premium WebView2 초기화 및 다운로드 처리

        /// <summary>
        /// premium Web View 2 초기화
        /// </summary>
        private void premiumWBInit()
        {
            try
            {
                // Only the control is created here. CoreWebView2 setup happens in
                // premiumWB_Loaded, after the control is loaded into the visual tree. A failure
                // clears CheckWebView.
                premiumWB = new WebView2();
                premiumWB.Loaded += premiumWB_Loaded;
            }
            catch (Exception e)
            {
                CheckWebView = false;

                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
        }

        /// <summary>
        /// Web View2 초기 로드 메서드(premiumWB)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void premiumWB_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // EnsureCoreWebView2Async must finish before CoreWebView2 can be used.
                // ConfigureAwait(true) keeps the rest of the method on the UI thread, which owns
                // the control.
                await premiumWB.EnsureCoreWebView2Async().ConfigureAwait(true);
                premiumWB.Source = new Uri(strNewPremiumURL);
                premiumWB.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;

                // 웹뷰에서 다운로드를 처리하도록 핸들러 등록
                premiumWB.CoreWebView2.DownloadStarting += WB_DownloadStarting;
            }
            catch (Exception e1)
            {
                // Any failure while creating the WebView2 runtime or navigating clears
                // CheckWebView and is logged.
                CheckWebView = false;

                Log4NetUtil.LogMessageToFile(LogLevel.Error, e1.Message + " (Error Code : 0x" + e1.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e1.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e1.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e1.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e1.TargetSite);
            }
        }

        // 저장 경로 확인
        private bool? getSaveWebFilePath(string filePath)
        {
            // Shows a Save dialog pre-filled with the file name from filePath. It returns the
            // dialog result: true, false or null. webSaveFilePath is reset to null first and is
            // set to the chosen full path only when the result is true. An exception returns
            // false.
            try
            {
                string extension = System.IO.Path.GetExtension(filePath).ToString();

                int extensionNum = extension.Length;
                webSaveFilePath = null;

                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.FileName = Path.GetFileName(filePath).ToString();
                // The filter is built from the extension without its dot. ".pdf" has length 4 and
                // gives the filter "pdf|*.pdf". When there is no extension, no filter is set.
                if (extensionNum > 1)
                    saveFileDialog.Filter = extension.Substring(1, extensionNum - 1) + "|*" + Path.GetExtension(filePath).ToString();

                bool? result = saveFileDialog.ShowDialog();
                if (result == true)
                {
                    webSaveFilePath = Path.GetFullPath(saveFileDialog.FileName).ToString();
                }
                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);

                string sLogMessage = "MainWindow.getSaveWebFilePath() Error Mgs: " + e.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, sLogMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
                return false;
            }
        }

        // 다운로드 시작하고 저장 경로 확인 후 다운로드 동작
        private void WB_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            // The deferral keeps WebView2 from continuing the download while the Save dialog is
            // open on this thread.
            var deferral = e.GetDeferral();

            var resultFilePath = e.DownloadOperation.ResultFilePath;
            bool? downloadFlg = getSaveWebFilePath(resultFilePath);
            // Cancelling the dialog, or a dialog error, cancels the download.
            if (downloadFlg == null || downloadFlg == false)
            {
                e.DownloadOperation.Cancel();
            }
            else
            {
                // The chosen path and Handled are applied in a callback posted to the current
                // synchronization context. Disposing the deferral at the end of that callback lets
                // WebView2 continue the download. Setting Handled hides WebView2's own download
                // UI.
                SynchronizationContext.Current.Post((_) =>
                {
                    using (deferral)
                    {
                        e.Handled = true;
                        e.ResultFilePath = webSaveFilePath;
                    }
                }, null);
            }
        }
        #endregion

        #region DNAi WebView2 control 초기화 & 이벤트

        /// <summary>
        /// DNAiWB(Web View 2 Control) 초기화
        /// </summary>
        private void DNAiWBInit()
        {
            try
            {                
                // The control is added to LayerDNAiView at once, so its Loaded event fires and
                // DNAiWB_Loaded runs the asynchronous setup. The DNAi layer panel starts
                // collapsed.
                DNAiWB = new WebView2();
                DNAiWB.Loaded += DNAiWB_Loaded;
                LayerDNAiView.Children.Add(DNAiWB);
                spLayerDNAi.Visibility = Visibility.Collapsed;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);

                string sLogMessage = "Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, sLogMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
        }

        private void DNAiWB_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Intercepts new-window requests from the DNAi page and turns them into searches. Setting
        /// Handled keeps WebView2 from opening a popup.
        /// </summary>
        private void DNAiWB_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            e.Handled = true;
            DNAiWB.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(e.Uri);

            // The "sm5search:" prefix is removed, the rest is URL-decoded and split on '|', with
            // empty parts dropped. For example, "sm5search:foo_bar|M1|true" gives keywords "foo
            // bar", media "M1" and head-only true. Any count other than three parts is ignored.
            string[] param = HttpUtility.UrlDecode(e.Uri.ToString().Replace("sm5search:", "")).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (param.Length != 3) return;
            DNAiSearchKeywords = param[0].Replace("_", " ");
            DNAiSearchOnlineMedias = param[1];
            // This only ever sets the head-only flag to true. The timer tick resets it to false
            // after each search.
            if (param[2] == "true")
            {
                DNAiSearchOnlyHead = true;
            }
            // Dispatcher.Invoke runs the timer start on the UI thread, which owns the
            // DispatcherTimer.
            Dispatcher.Invoke(() =>
            {
                DNAiWBSearchTimerStart();
            });
        }

        private async void DNAiWB_Loaded(object sender, RoutedEventArgs e)
        {
            // ScrapMasterDNAi 화면 로드

            try
            {
                // The rest of the setup needs the initialized CoreWebView2, and
                // ConfigureAwait(true) keeps it on the UI thread.
                await DNAiWB.EnsureCoreWebView2Async().ConfigureAwait(true);

                DNAiWB.Source = new Uri(strDNAiURL);

                // 웹뷰에서 다운로드를 처리하도록 핸들러 등록
                DNAiWB.CoreWebView2.DownloadStarting += WB_DownloadStarting;
                DNAiWB.CoreWebView2.NewWindowRequested += DNAiWB_NewWindowRequested;
                // 모드 전환 때 30분 넘게 지난 화면만 다시 읽는다 (OpenScrapMasterMode)
                DNAiWB.NavigationCompleted += (s1, e2) => dtLastDNAiPageLoaded = DateTime.Now;

                DNAiWB.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;

                // isDNAiWBInit is set only after every step above succeeds. The reload timer
                // checks it before calling Reload.
                isDNAiWBInit = true;
            }
            catch (Exception e1)
            {
                CheckWebView = false;

                Log4NetUtil.LogMessageToFile(LogLevel.Error, e1.Message + " (Error Code : 0x" + e1.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e1.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e1.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e1.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e1.TargetSite);
            }
        }

        /// <summary>
        /// Starts the two-hour reload timer, or restarts it if it is already running, so the next
        /// tick is a full interval away. The timer is created only once and then reused.
        /// </summary>
        private void DNAiWBReloadTimerStart()
        {
            if (timerDNAiWBReload == null)
            {
                timerDNAiWBReload = new DispatcherTimer();
                timerDNAiWBReload.Interval = TimeSpan.FromHours(2);  // 2 시간
                timerDNAiWBReload.Tick += new EventHandler(TimerDNAiWBReload_Tick);
            }
            else
            {
                if (timerDNAiWBReload.IsEnabled)
                {
                    timerDNAiWBReload.Stop();
                }
            }
            timerDNAiWBReload.Start();
        }

        private void DNAiWBReloadTimerStop()
        {
            if (timerDNAiWBReload != null)
            {
                timerDNAiWBReload.Stop();
            }
        }

        /// <summary>
        /// When the view is no longer in AI analysis mode, the timer stops itself instead of
        /// reloading. A reload is skipped while the WebView2 setup has not finished.
        /// </summary>
        private void TimerDNAiWBReload_Tick(object sender, EventArgs e)
        {
            if (nMode != ViewMode.AIAnalysisMode)
            {
                timerDNAiWBReload.Stop();
                return;
            }

            if (isDNAiWBInit)
            {
                DNAiWB.Reload();
            }
        }

        /// <summary>
        /// Parses a search request string in the same "sm5search:" format as
        /// DNAiWB_NewWindowRequested and schedules the search the same way.
        /// </summary>
        private void DNAiWB_SearchRequest(string request_string)
        {
            string[] param = HttpUtility.UrlDecode(request_string.Replace("sm5search:", "")).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (param.Length != 3) return;
            DNAiSearchKeywords = param[0].Replace("_", " ");
            DNAiSearchOnlineMedias = param[1];
            if (param[2] == "true")
            {
                DNAiSearchOnlyHead = true;
            }
            Dispatcher.Invoke(() =>
            {
                DNAiWBSearchTimerStart();
            });
        }

        /// <summary>
        /// Starts a one-shot 50 ms timer, or restarts it if it is running. Requests that arrive
        /// within 50 ms of each other lead to a single search, which uses the last values written
        /// to the shared DNAi fields.
        /// </summary>
        private void DNAiWBSearchTimerStart()
        {
            if (timerDNAiWBSearch == null)
            {
                timerDNAiWBSearch = new DispatcherTimer();
                timerDNAiWBSearch.Interval = TimeSpan.FromMilliseconds(50);  // 50ms 후 쿼리 수행
                timerDNAiWBSearch.Tick += new EventHandler(DNAiWBSearchTimer_Tick);
            }
            else
            {
                if (timerDNAiWBSearch.IsEnabled)
                {
                    timerDNAiWBSearch.Stop();
                }
            }
            timerDNAiWBSearch.Start();
        }

        private void DNAiWBSearchTimerStop()
        {
            if (timerDNAiWBSearch != null)
            {
                timerDNAiWBSearch.Stop();
            }
        }

        /// <summary>
        /// The timer is stopped first so it fires only once. The tick then switches to search mode
        /// and runs the query with the stored values. Finally the shared fields are cleared, so the
        /// next request starts from defaults.
        /// </summary>
        private void DNAiWBSearchTimer_Tick(object sender, EventArgs e)
        {
            timerDNAiWBSearch.Stop();
            OpenScrapMasterMode(ViewMode.SearchMode);
            SearchCustomQueryStart(DNAiSearchKeywords, "", DNAiSearchOnlineMedias, "", true, DNAiSearchOnlyHead);

            DNAiSearchKeywords = "";
            DNAiSearchOnlineMedias = "";
            DNAiSearchOnlyHead = false;
        }
        #endregion

        #region 이슈 워드클라우드 생성 및 이미지 출력

        /// <summary>
        /// Uploads the given XML file to the word-cloud service and opens the returned page in the
        /// default browser. Errors are only written to the trace.
        /// </summary>
        public void MakeWordCloudPage(String _xmlfile)
        {
            try
            {
                ServerInfo _si = si.Clone();

                String _apiurl = "http://wordcloud.example/custom/xmlUpload.jsp";

                List<String> _postParams = new List<String>();

                String _optPostData = "smID=" + ui.strID;
                _postParams.Add(_optPostData);

                // The reply is expected to be JSON. After conversion to XML, a "result" of
                // "success" means a "url" element holds the page address.
                String result = _si.UploadFile(_apiurl, "", _xmlfile, "xml", "application/file", Path.GetFileName(_xmlfile));
                result = result.Trim();

                String _url = "";

                if (result != "")
                {
                    byte[] byteArray = Encoding.UTF8.GetBytes(result);
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlDictionaryReader jsonReader = JsonReaderWriterFactory.CreateJsonReader(byteArray, XmlDictionaryReaderQuotas.Max);

                    if (!jsonReader.IsEmptyElement)
                    {
                        xmlDoc.Load(jsonReader);
                        jsonReader.Close();

                        String rc = "";
                        _url = "";

                        XmlNode node = xmlDoc.SelectSingleNode("//root");
                        // The XPath "//result" searches the whole document from its root, not just
                        // under node.
                        XmlNode node2 = node.SelectSingleNode("//result");

                        if (node2 != null)
                        {
                            rc = node2.InnerText;
                        }

                        if (rc == "success")
                        {
                            node2 = node.SelectSingleNode("//url");
                            if (node2 != null)
                            {
                                _url = node2.InnerText;
                            }
                        }
                            
                    }
                }
                Uri _wordCloudUri = null;
                // The URL is opened only when it parses as an absolute http or https address. Any
                // other value, or a missing one, shows the failure message.
                if (_url != ""
                    && Uri.TryCreate(_url.Trim(), UriKind.Absolute, out _wordCloudUri)
                    && (_wordCloudUri.Scheme == Uri.UriSchemeHttp || _wordCloudUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process p = new Process();
                    // With UseShellExecute, the URL opens in the user's default browser.
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.FileName = _wordCloudUri.AbsoluteUri;
                    p.Start();
                }
                else
                {
                    CustomMessageBox.Show("워드 클라우드를 생성하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.Message);
            }

        }

        #endregion

        #region 비쥬얼 트리 정보 얻기

        // 데이타그리드, 리스트 확장형 ViewTree 정보 얻기
        public static T FindVisualChildByNameT<T>(DependencyObject parent, string childControlName) where T : DependencyObject
        {
            // Depth-first search of the visual tree under parent. Each child is checked by its
            // Name before its own subtree is searched, and the first element whose Name matches is
            // returned after an "as T" cast. If nothing matches, the result is null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if ((child.GetValue(FrameworkElement.NameProperty) as string) == childControlName)
                { return child as T; }

                var result = FindVisualChildByNameT<T>(child, childControlName);

                if (result != null)
                { return result; }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search for the first descendant whose value for the given dependency
        /// property, turned into a string, equals value. A Tag of 5 matches "5". Elements where the
        /// property is null are skipped.
        /// </summary>
        public T FindVisualChildByDependencyProperty<T>(DependencyObject parent, String value, DependencyProperty DP) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                Object value2 = child.GetValue(DP);
                if (value2 != null && value2.ToString() == value)
                { return child as T; }

                var result = this.FindVisualChildByDependencyProperty<T>(child, value, DP);

                if (result != null)
                { return result; }
            }

            return null;
        }

        /// <summary>
        /// Returns the first descendant of type T in depth-first order. A child that matches is
        /// returned before its own children are searched, and parent itself is never tested.
        /// </summary>
        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;

                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Walks up the visual parents, starting from the child's parent, and returns the first
        /// ancestor of type T. It returns null when it reaches the top of the tree without a match.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null)
            {
                return null;
            }

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }

            return FindVisualParent<T>(parentObject);
        }
        #endregion
    }
}
