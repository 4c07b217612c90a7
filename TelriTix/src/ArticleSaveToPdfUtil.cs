/*
 * Exports a list of articles for PDF conversion: while a progress window runs on its own STA
 * thread, each article's text is fetched and its image saved as a JPEG in the target folder. One
 * line per article is then written to Param.txt, and OneByOnePDFSaver.exe is started with that
 * file's path. send_param holds the progress window's handle so the calling thread can send it
 * WM_THREAD_STOP at the end. The export itself runs on the caller's thread, under the wait cursor.
 */
using log4net;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Windows.Threading;
using System.Threading;
using Spire.Pdf;

namespace TelriTix {
    public class ArticleSaveToPdfUtil  {
        /// <summary>
        /// Window whose screen rectangle and size are used to place the progress window.
        /// </summary>
        MainWindow window = null;
        /// <summary>
        /// Handle of the progress window; reset to zero on each call and set by the worker thread
        /// once that window is shown.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;
        public ArticleSaveToPdfUtil(MainWindow _window)
        {
            window = _window;
        }
        public bool ArticleSaveToPdf(List<Article> _listArticle, String _folderpath)
        {
            RECT rt_window = new RECT();
            Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(window).Handle, out rt_window);
            this.send_param = IntPtr.Zero;

            System.Windows.Point pt;
            // Centre of the main window in its own coordinates; adding it to the window's screen
            // origin centres the progress window.
            pt = new System.Windows.Point(window.ActualWidth/2,window.ActualHeight/2);

            // Boxing the RECT gives one object shared by both threads; it reaches the progress
            // window through Tag and is the monitor waited on below.
            Object _lockobj = rt_window;
            Thread t = new Thread(() =>
            {
                ProgressWindow progressWin = null;
                progressWin = new ProgressWindow(0, "파일 저장중...", "", null);
                
                progressWin.Left = rt_window.Left + (pt.X - progressWin.Width/2);
                progressWin.Top = rt_window.Top  + (pt.Y - progressWin.Height/2);
                progressWin.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                progressWin.Tag = _lockobj;
                progressWin.Show();

                this.send_param = new System.Windows.Interop.WindowInteropHelper(progressWin).Handle;
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);

                // Runs a message loop on this thread so the progress window keeps responding; WPF
                // windows need an STA thread, hence the apartment setting before Start.
                System.Windows.Threading.Dispatcher.Run();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            lock (_lockobj)
            {
                // Waits up to 2000 ms for a pulse on the shared object; on timeout it logs and
                // sends WM_THREAD_STOP to whatever handle send_param holds at that moment.
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }

            Mouse.OverrideCursor = Cursors.Wait;
            
            bool success = false;
         
            List<Article> listRemove = new List<Article>();
            String strparam = "";
            try
            {
                foreach (Article item in _listArticle)
                {
                    string strRemove = "";

                    try
                    {
                        // Text is fetched from the server only when it is empty.
                        if(item.strContents == "")
                        {
                            item.GetPaperArticlesDataFromServerNoThread_V2(0);
                        }

                        strRemove = item.strContents;

                        if (!File.Exists(item.strArticleImageLocalPath))
                        {
                            item.DownloadArticleFileNoThread();
                        }
                    
                        // Checked again after the download attempt; articles still without an
                        // image, or that throw, are skipped and get no line in Param.txt.
                        if (!File.Exists(item.strArticleImageLocalPath))
                        {
                            listRemove.Add(item);
                            continue;
                        }

                        item.SaveToSingleImageFile("", _folderpath + System.IO.Path.DirectorySeparatorChar + item.strSerial + ".jpg", ".jpg", -1, false);
                    }
                    catch(Exception ex)
                    {
                        listRemove.Add(item);
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                        continue;
                    }

                    // "\r\n" is replaced before "\n" so a Windows break becomes one marker, not a
                    // marker plus a stray "\r"; "a\r\nb\nc" becomes "a$r$nb$r$nc", keeping each
                    // article on one line.
                    strRemove = strRemove.Replace("\r\n", "$r$n");
                    strRemove = strRemove.Replace("\n", "$r$n");
                    strRemove = strRemove.Replace("^__^", "");
                    strRemove = strRemove.Replace("^__________^", "");

                    
                    String strPdfName = item.strMediaData + "_" + item.strTitle + "_" + item.strMediaDate;
                    strPdfName = new Util().CleanFileName(strPdfName);

                    // Each line is the PDF name, the JPEG path and the text, separated by "||||".
                    strparam = strparam + strPdfName + "||||" + _folderpath + System.IO.Path.DirectorySeparatorChar + item.strSerial + ".jpg" + "||||" + strRemove + "\r\n";
                }

                string param_Path = _folderpath + System.IO.Path.DirectorySeparatorChar + "Param.txt";
                if(File.Exists(param_Path))
                {
                    try
                    {
                        File.Delete(param_Path);
                    }
                    catch(Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }

                File.WriteAllText(_folderpath + System.IO.Path.DirectorySeparatorChar + "Param.txt", strparam);

                try { 
                    // Running saver processes are killed first, so only the newly started one
                    // reads Param.txt.
                    foreach (Process p in Process.GetProcessesByName("OneByOnePDFSaver"))
                    {
                        p.Kill();
                    }
                }
                catch(Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                // Set once Param.txt is written and old savers are killed, so a failed launch
                // below still returns true; an exception earlier leaves it false.
                success = true;

                try
                {

                    ProcessStartInfo startinfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + System.IO.Path.DirectorySeparatorChar + "OneByOnePDFSaver.exe");
                    // The argument is the Param.txt path followed by "||||".
                    startinfo.Arguments = _folderpath + System.IO.Path.DirectorySeparatorChar + "Param.txt||||";

                    startinfo.RedirectStandardError = false;
                    startinfo.RedirectStandardOutput = false;
                    startinfo.UseShellExecute = true;

                    Process exep = new Process();
                    exep.StartInfo = startinfo;
                    exep.Start();
                }
                catch(Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            Mouse.OverrideCursor = null;

            // Sends WM_THREAD_STOP to the progress window however the export ended.
            Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);

            return success;
        }
    }
}
