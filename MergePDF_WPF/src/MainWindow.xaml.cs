/*
 * Runs as a helper window started by another process: it reads a file list, merges the listed PDFs
 * on a background thread with Spire.Pdf, and can then write a copy of the result with its images
 * re-encoded at a chosen JPEG quality. Window_Loaded parses the command line and the list, fills
 * split_files and compress, and starts the worker with the output path. Bgw_DoWork reads those
 * fields, and when it ends a message goes to the parent's main window. The WndProc hook waits for
 * message 1095, deletes the input files and kills the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Spire.License;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using LicenseProvider = Spire.License.LicenseProvider;

namespace MergePDF_WPF
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Win32 SendMessage blocks until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// DataContext is the window itself, so bindings reach these values through this public
        /// property.
        /// </summary>
        private ProgressViewModel _viewmodel = new ProgressViewModel();
        public ProgressViewModel viewmodel { get => _viewmodel; set => _viewmodel = value; }

        /// <summary>
        /// Input PDF paths, which are every line of the list except the last two. These are also
        /// the files deleted when the close message arrives.
        /// </summary>
        private string[] split_files;
        /// <summary>
        /// Last line of the list, either exactly "CompressJPG:FALSE" or "CompressJPG:" followed by
        /// a quality number.
        /// </summary>
        private string compress = "";

        /// <summary>
        /// Main window of the parent process and the target of the completion message.
        /// </summary>
        private IntPtr owner_handle = IntPtr.Zero;
        /// <summary>
        /// This window's Win32 handle, passed as wParam of the completion message.
        /// </summary>
        private IntPtr this_handle = IntPtr.Zero;
        public MainWindow()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The Win32 handle exists only once the source is initialized, so the hook is
            // installed here rather than in the constructor.
            WindowInteropHelper helper = new WindowInteropHelper(this);
            this_handle = helper.Handle;
            HwndSource source = HwndSource.FromHwnd(this_handle);
            source.AddHook(WndProc);
        }

        /// <summary>
        /// Sees every message sent to this window. Handled is never set, so other messages still go
        /// on to normal WPF processing.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lparam, ref bool Handled)
        {
            if (msg.Equals(1095)) // 닫기 신호 수신
            {
                // split_files is null until Window_Loaded has read the list, so a close before
                // that deletes nothing.
                if (split_files != null)
                {
                    foreach (var file in split_files)
                    {
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                        }
                    }
                }

                // 닫기
                Process.GetCurrentProcess().Kill();
            }


            return IntPtr.Zero;
        }




        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 라이선스 셋팅
            LicenseProvider.SetLicenseKey("SPIRE-LICENSE-KEY-PLACEHOLDER");


            int parentProcessId; // 부모 팝업창 id
            string param2; // 파일 목록

            // Fewer than two arguments or a non-numeric id throws here, and App's
            // unhandled-exception handler reports it.
            parentProcessId = int.Parse((Application.Current as App).listCmdParams[0]);
            param2 = (Application.Current as App).listCmdParams[1];

            Process process = Process.GetProcessById(parentProcessId);
            owner_handle = process.MainWindowHandle;

            
            // The name is joined to the application's base directory by plain concatenation, so
            // the list is read relative to that folder.
            string[] filelist = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + param2);
            
            this.DataContext = this;

            viewmodel.ProgressMode = 0;
            viewmodel.WaitingMsg1 = "PDF 처리중입니다.";
            viewmodel.WaitingMsg2 = "";

            // ProgressMode was just set to 0, so the first case is the one taken here. Each case
            // shows exactly one of the three busy indicators and marks only that one busy.
            switch (viewmodel.ProgressMode)
            {
                case 0:
                    busyWaiting.Visibility = Visibility.Visible;
                    busyWaitingTwoLine.Visibility = Visibility.Collapsed;
                    busyProgressWithButton.Visibility = Visibility.Collapsed;

                    busyWaiting.IsBusy = true;
                    busyWaitingTwoLine.IsBusy = false;
                    busyProgressWithButton.IsBusy = false;
                    break;
                case 1:
                    busyWaiting.Visibility = Visibility.Collapsed;
                    busyWaitingTwoLine.Visibility = Visibility.Visible;
                    busyProgressWithButton.Visibility = Visibility.Collapsed;

                    busyWaiting.IsBusy = false;
                    busyWaitingTwoLine.IsBusy = true;
                    busyProgressWithButton.IsBusy = false;
                    break;
                case 2:
                    busyWaiting.Visibility = Visibility.Collapsed;
                    busyWaitingTwoLine.Visibility = Visibility.Collapsed;
                    busyProgressWithButton.Visibility = Visibility.Visible;

                    busyWaiting.IsBusy = false;
                    busyWaitingTwoLine.IsBusy = false;
                    busyProgressWithButton.IsBusy = true;
                    break;
            }
           
            // For the lines a.pdf, b.pdf, C:\out\x.temp.pdf, CompressJPG:60 this gives split_files
            // {a.pdf, b.pdf}, compress "CompressJPG:60" and the .temp.pdf path as the worker
            // argument. A list with fewer than two lines throws before the worker starts.
            split_files = filelist.Take(filelist.Count() - 2).ToArray();
            compress = filelist[filelist.Count() - 1];
            BackgroundWorker bgw = new BackgroundWorker();
            bgw.DoWork += Bgw_DoWork;
            bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
            bgw.RunWorkerAsync(filelist[filelist.Count() - 2]);            
        }

        /// <summary>
        /// Runs on the UI thread once DoWork ends, whether it finished, returned early or threw.
        /// The window stays open until the close message arrives.
        /// </summary>
        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            SendMessage(owner_handle, 1094, this_handle, IntPtr.Zero);
        }

        /// <summary>
        /// Runs on a worker thread and reads split_files and compress, which Window_Loaded set
        /// before starting it.
        /// </summary>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            string save_file = e.Argument.ToString();
            var merger = PdfDocument.MergeFiles(split_files);            
            merger.Save(save_file, FileFormat.PDF);

            // Only an output path containing ".temp.pdf" goes on to compression. Any other path
            // keeps the merged file exactly as saved.
            if (save_file.IndexOf(".temp.pdf") != -1)
            {
                if (compress != "CompressJPG:FALSE")
                {
                    

                    int quality = 100;
                    try
                    {
                        // "CompressJPG:60" yields 60. A value that isn't a number ends the work
                        // here, leaving only the .temp.pdf file.
                        quality = int.Parse(compress.Replace("CompressJPG:", ""));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        return;
                    }



                    #region 파일처리 JPG 품질 낮추기(이미지 PDF로 생성되는 문서만...)

                    // x.temp.pdf becomes x.pdf. An existing file at that path is removed first,
                    // and if that fails the work stops with the temporary file left in place.
                    string compress_doc = save_file.Replace(".temp.pdf", ".pdf");
                    try
                    {
                        if (File.Exists(compress_doc))
                        {
                            File.Delete(compress_doc);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        return;
                    }

                    // Reopens the merged temporary file, replaces each image on each page with a
                    // copy re-encoded at the chosen quality, and writes the result to
                    // compress_doc.
                    PdfDocument doc = new PdfDocument(save_file);
                    doc.FileInfo.IncrementalUpdate = false;

                    foreach (PdfPageBase page in doc.Pages)
                    {
                        // A page whose images can't be extracted is logged and skipped, so its
                        // images stay as they were.
                        try
                        {
                            Image[] imageInfos = page.ExtractImages();
                            if (imageInfos == null || imageInfos.Length == 0)
                                continue;


                            // The index passed to ReplaceImage follows the extraction order, so
                            // each image is replaced by its own re-encoded copy. A failure on one
                            // image is logged and the remaining images are still processed.
                            for (int i = 0; i < imageInfos.Length; i++)
                            {
                                try
                                {
                                    System.Drawing.Image image = imageInfos[i];
                                    PdfBitmap pdfImage = new PdfBitmap(image);
                                    pdfImage.Quality = quality;
                                    page.ReplaceImage(i, pdfImage);

                                    //기본 PDF 문서에서 추출된 이미지 삭제
                                    image.Dispose();
                                    pdfImage.Dispose();
                                    pdfImage = null;
                                }
                                catch(Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                                
                            }
                        }
                        catch(Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }                        
                    }
                    // The compressed file is saved and closed before the temporary file is
                    // deleted. A failed delete is only logged.
                    doc.SaveToFile(compress_doc);
                    doc.Close();
                    #endregion
                    try
                    {
                        File.Delete(save_file);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
        }
    }
}
