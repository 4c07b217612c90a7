/*
 * Handles the WebView2 runtime, file opening, window messages and per-user downloads for the main
 * window. CheckWebView2RunTime and DownloadWebView2RunTime point the WebView2 environment
 * variables at a runtime folder under the application data path. mzOpenFile loads a saved scrap
 * file, either through ConverFor3mf or by unpacking a zip that holds a ScrapData.5mf document.
 * WndProc is hooked in OnSourceInitialized and handles three things: opening a file named in a
 * process-info text file, a page-by-page PDF retry, and handing temporary PDF parts to an external
 * merge program. The download helpers fetch a zip for the user ID from the service server and
 * unpack it.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using System.Drawing;

namespace TelriTix
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Returns true only when the runtime folder and its msedgewebview2.exe both exist and the
		/// two environment variables were set, and then also sets CheckWebView; in every other case
		/// it returns false and leaves CheckWebView as it was.
		/// </summary>
		public bool CheckWebView2RunTime()
        {
			string downdir = li.strApplicationDataPath + @"\Microsoft.WebView2.FixedVersionRuntime.109.0.1518.52.x86\";
			string userdir = li.strApplicationDataPath + @"\WebView2\";

			bool bIsExist = false;

			// An empty or half-extracted folder without the executable counts as missing, so the
			// caller will download the runtime again.
			if (System.IO.Directory.Exists(downdir) && System.IO.File.Exists(downdir + "msedgewebview2.exe"))
				bIsExist = true;

			if (bIsExist)
            {
				try
				{
					// WebView2 reads these variables when it creates its environment in this
					// process, so they must be set before the browser control is initialised.
					Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", downdir);
					Environment.SetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER", userdir);

					CheckWebView = true;

					return true;
                }
				catch (Exception exp)
				{
					System.Diagnostics.Trace.WriteLine(exp.Message);

					string strMsg = "MainWindow.CheckWebView2RunTime() Error Mgs: " + exp.Message + " (code : 0x" + exp.HResult.ToString("X8") + ")";

					Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
					Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + exp.HelpLink);
					Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + exp.Source);
					Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + exp.StackTrace);
					Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (exp.TargetSite == null ? null : exp.TargetSite.ToString()));
				}
			}

			// Reached when the runtime is missing or when setting the variables threw.
			return false;
		}
		/// <summary>
		/// Deletes any earlier copy, downloads and extracts the runtime zip, then sets the same
		/// environment variables as CheckWebView2RunTime. With _showprogress set, a progress window
		/// runs on its own thread while this thread blocks on the download. Errors are logged and
		/// swallowed, and CheckWebView stays unchanged, so callers test CheckWebView rather than a
		/// return value.
		/// </summary>
		public void DownloadWebView2RunTime(bool _showprogress = false)
		{
			string downdir = li.strApplicationDataPath + @"\Microsoft.WebView2.FixedVersionRuntime.109.0.1518.52.x86\";
			string userdir = li.strApplicationDataPath + @"\WebView2\";

			if (_showprogress)
			{
				// The wait cursor stays until the end of the method, and the progress window is
				// stopped there too, whether or not the download succeeded.
				Mouse.OverrideCursor = Cursors.Wait;

				RECT rt_window = new RECT();
				Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(this).Handle, out rt_window);

				// Cleared first so that the handle seen later is the progress window's own once
				// the thread has created it.
				this.send_param = IntPtr.Zero;
				System.Windows.Point _ptWindow = new System.Windows.Point(this.ActualWidth / 2, this.ActualHeight / 2);

				Object _lockobj = rt_window;
				// The progress window gets its own thread and dispatcher, because this thread is
				// about to block in a synchronous download and could not pump messages for it.
				System.Threading.Thread thread_progress_popup = new System.Threading.Thread(delegate ()
				{
					ProgressWindow progWnd = null;
					progWnd = new ProgressWindow(1, "WebView2 런타임 설치 중입니다...", "(네트워크 속도에 따라 최대 6분 정도 소요될 수 있습니다)", null);

					// Centres the popup over the main window: with Left 100, ActualWidth 800 and a
					// popup 400 wide, Left becomes 100 + 400 - 200 = 300.
					progWnd.Left = rt_window.Left + _ptWindow.X - (progWnd.Width / 2);
					progWnd.Top = rt_window.Top + _ptWindow.Y - (progWnd.Height / 2);
					progWnd.WindowStartupLocation = WindowStartupLocation.Manual;
					// The window receives the lock object through Tag, which is what the
					// Monitor.Wait below waits on.
					progWnd.Tag = _lockobj;
					progWnd.Show();

					this.send_param = new System.Windows.Interop.WindowInteropHelper(progWnd).Handle;
					Util.SendMessage(this.send_param, Default.WM_THREAD_START,
						IntPtr.Zero, IntPtr.Zero);
					// Runs a message loop on this thread so the progress window stays responsive
					// until a stop message shuts it down.
					System.Windows.Threading.Dispatcher.Run();
				});
				// WPF windows need a single-threaded apartment thread.
				thread_progress_popup.SetApartmentState(System.Threading.ApartmentState.STA);
				thread_progress_popup.Start();

				// Waits up to 2000 ms for the lock object to be pulsed. On timeout it logs an
				// error and sends WM_THREAD_STOP to whatever handle send_param holds at that
				// moment.
				lock (_lockobj)
				{
					if (!System.Threading.Monitor.Wait(_lockobj, 2000))
					{
						Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
						Util.SendMessage(this.send_param, Default.WM_THREAD_STOP,
									IntPtr.Zero, IntPtr.Zero);
					}
				}
			}

			try
			{
				// The dummy query carries a fresh GUID, so each request URL is unique and a cache
				// cannot hand back an older copy of the zip.
				string dwfile = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/ver/ScrapMaster3/WebView2Runtime/Microsoft.WebView2.FixedVersionRuntime.109.0.1518.52.x86.zip?dummy=" + new Util().MakeGUID();
				string localfile = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + @"Microsoft.WebView2.FixedVersionRuntime.109.0.1518.52.x86.zip";

				// Removes the old folder and zip first, so the extraction starts from an empty
				// folder and files left from an earlier runtime are not mixed in.
				if (System.IO.Directory.Exists(downdir))
					System.IO.Directory.Delete(downdir, true);
				if(System.IO.File.Exists(localfile))
					System.IO.File.Delete(localfile);

				System.Net.WebClient webClient = new System.Net.WebClient();
				webClient.DownloadFile(dwfile, localfile);

				if (System.IO.File.Exists(localfile))
				{
					// Every entry is extracted into the runtime folder, and any file already there
					// is overwritten.
					using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(localfile))
					{
						foreach (Ionic.Zip.ZipEntry e in zip1)
						{
							e.Extract(downdir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
						}
					}
				}

				Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", downdir);
				Environment.SetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER", userdir);

				CheckWebView = true;
			}
			catch (Exception exp)
			{
				System.Diagnostics.Trace.WriteLine(exp.Message);

				string strMsg = "MainWindow.DownloadWebView2RunTime() Error Mgs: " + exp.Message + " (code : 0x" + exp.HResult.ToString("X8") + ")";

				Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + exp.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + exp.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + exp.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (exp.TargetSite == null ? null : exp.TargetSite.ToString()));
			}

			// Ends the progress window's thread and restores the normal cursor; this runs even
			// after a logged failure.
			if (_showprogress)
			{
				Util.SendMessage(this.send_param, Default.WM_THREAD_STOP,
						IntPtr.Zero, IntPtr.Zero);

				Mouse.OverrideCursor = null;
			}
		}

        /// <summary>
        /// Downloads the runtime with a progress window, then initialises the browser only if the
        /// download set CheckWebView.
        /// </summary>
        private void btnLayerDNAiWebView2RuntimeDown_Click(object sender, RoutedEventArgs e)
        {
			DownloadWebView2RunTime(true);

			if(CheckWebView)
            {
				DNAiWBInit();
			}
		}

		/// <summary>
		/// Raises a change notification for dic_current_search_item so that bindings re-read the
		/// current search entry.
		/// </summary>
		void SearchData_NotifyChanged()
		{
			OnPropertyChanged("dic_current_search_item");
		}

		/// <summary>
		/// A null argument reuses the path already held in str5mzParam; an empty path does nothing.
		/// Once the load starts, str5mzParam is replaced by the file's directory. Any exception
		/// shows a failure message box and stops the progress window.
		/// </summary>
		private void mzOpenFile(string strFileFullPath)
		{
			if (strFileFullPath != null)
				this.str5mzParam = strFileFullPath;

			if (this.str5mzParam.Length > 0)
			{
				this.setting.nStartupMode = 2;

				try
				{
					string strFilePath = this.str5mzParam;
					string strFilename = System.IO.Path.GetFileName(strFilePath);
					// From here on, str5mzParam holds the folder rather than the file, and that
					// folder is also saved as the last open path.
					this.str5mzParam = System.IO.Path.GetDirectoryName(strFilePath);

					Properties.Settings.Default.LastFileOpenPath = this.str5mzParam;
					Properties.Settings.Default.Save();
					string strExt = System.IO.Path.GetExtension(strFilename);
					// The extension test is case-sensitive, so ".3MF" does not match here and goes
					// down the zip path below.
					if (strExt == ".3mf" || strExt == ".vmf")
					{
						// A loaded document with any scrap, page or canvas article must be reset
						// first; if the user answers No, nothing is loaded.
						if (scrapData.colScrapArticle.Count > 0 || scrapData.colOnScrapPageArticle.Count > 0 || scrapData.colOnScrapCanvasArticle.Count > 0)
						{
							if (MessageBox.Show("현재 스크랩 상태를 모두 초기화 하고 저장 파일을 불러오시겠습니까?", TelriTix.Properties.Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
								this.ScrapEditNewScrap(false, false, false);
							else
								return;
						}
						// The progress thread starts after this flag is set. The finally block
						// clears it even if Open3mf throws.
						IsLoading3mf = true;
						System.Threading.Thread thread3mfWait = new System.Threading.Thread
						         (new System.Threading.ThreadStart(this.ProgressBarShow));
						         thread3mfWait.Start();
						try
						{
							ConverFor3mf c3f = new ConverFor3mf(this);
							c3f.Open3mf(strFilePath,false);
						}
						finally
						{
							IsLoading3mf = false;
						}

						return;
					}

					// A fresh GUID folder under the temp path keeps each open separate from
					// earlier extractions.
					string strTempDir = li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID();
					string strTempArticlePath = strTempDir + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";

					if (System.IO.Directory.Exists(strTempDir))
						System.IO.Directory.Delete(strTempDir, true);
					System.IO.Directory.CreateDirectory(strTempDir);

					using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(strFilePath))
					{
						foreach (Ionic.Zip.ZipEntry e in zip1)
						{
							// Each entry is extracted with a password and overwrites any
							// same-named file in the temp folder.
							e.ExtractWithPassword(strTempDir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
						}
					}

					string strScrapDataPath = strTempDir + System.IO.Path.DirectorySeparatorChar + "ScrapData.5mf";
					// The archive must contain ScrapData.5mf at its root; without it the open
					// fails with a message and nothing is copied.
					if (!System.IO.File.Exists(strScrapDataPath))
					{
						MessageBox.Show("파일 열기 실패", TelriTix.Properties.Default.MESSAGEBOX_HEADER);
						return;
					}

					if (System.IO.Directory.Exists(strTempArticlePath))
					{
						string[] files = System.IO.Directory.GetFiles(strTempArticlePath);
						foreach (string strAriticlePath in files)
						{
							string strArticlePath = li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(strAriticlePath);
							// Article files are copied into the shared article folder only when no
							// file of that name is there yet, so existing copies are never
							// overwritten.
							if (!System.IO.File.Exists(strArticlePath))
								System.IO.File.Copy(strAriticlePath, strArticlePath, false);
						}
					}
					// The article files are copied before this call, so they are already in place
					// when the document is parsed.
					this.XmlOpenTo5mf(strScrapDataPath, false, false, false, false);
					
					Util.SendMessage(this.send_param, Default.WM_THREAD_STOP,
										IntPtr.Zero, IntPtr.Zero);

					// After loading, an optional check for updated bound-product articles shows a
					// warning only when it returns a non-empty message.
					if (this.setting.EnablePaperArticleUpdateCheck)	//제본상품 신규판 체크
					{
						string strMessage = this.scrapData.CheckPaperArticleUpdated(0);

						if (strMessage != "")
							CustomMessageBox.Show(strMessage, TelriTix.Properties.Default.MESSAGEBOX_HEADER,
													MessageBoxButton.OK, MessageBoxImage.Warning, true);
					}
				}
				catch (Exception exp)
				{
					Util.SendMessage(this.send_param, Default.WM_THREAD_STOP,
										IntPtr.Zero, IntPtr.Zero);

					MessageBox.Show("열기 실패 " + exp.Message, TelriTix.Properties.Default.MESSAGEBOX_HEADER);
				}
			}
		}

		/// <summary>
		/// Runs once the window has its native handle, which both the updater swap and the message
		/// hook below need.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			try
			{
				// A staged updater named with the _b4 suffix replaces the current updater by
				// copying over it and then deleting the staged file. Failures are only traced, so
				// window start-up continues.
				string verb4_file = System.IO.Path.Combine(li.strAppPath, "SM5UpdateProgram_b4.exe");
				string verb5_file = System.IO.Path.Combine(li.strAppPath, "SM5UpdateProgram.exe");

				if (System.IO.File.Exists(verb4_file))
				{
					System.IO.File.Copy(verb4_file, verb5_file, true);
					System.IO.File.Delete(verb4_file);
				}
			}
			catch (System.Exception exp)
			{
				System.Diagnostics.Trace.WriteLine(exp.Message);
			}

			// Hooks WndProc into this window's message loop; this cannot be done before the HWND
			// exists.
			System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
			System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(helper.Handle);
			source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
		}

		/// <summary>
		/// Always returns zero and never sets Handled, so every message also reaches the default
		/// processing.
		/// </summary>
		IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lparam,
						ref bool Handled)
		{
			IntPtr intRetVal = IntPtr.Zero;

			if (msg == WM_DRAWCLIPBOARD)
			{
				try
				{
					// The flag blocks a second clipboard message from starting a nested open while
					// mzOpenFile is still running, for example while its message boxes pump
					// messages.
					if (!bOpeningPassedFile)
					{
						bOpeningPassedFile = true;

						int nLineCount = 0;
						string strProcessInfoPath, strMainWindowHandle;
						IntPtr intMainWindowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;

						strMainWindowHandle = intMainWindowHandle.ToString();
						// The info file sits in a folder named after this process's main window
						// handle, so another process can address this instance by writing there
						// and then triggering this message.
						strProcessInfoPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
										+ System.IO.Path.DirectorySeparatorChar + "Fennevel"
										+ System.IO.Path.DirectorySeparatorChar + "TelriTix"
										+ System.IO.Path.DirectorySeparatorChar + "Temp"
										+ System.IO.Path.DirectorySeparatorChar + strMainWindowHandle
										+ System.IO.Path.DirectorySeparatorChar + "Processinfo.txt";

						string[] processInfoLines = new string[3];
						string line;
						using (System.IO.StreamReader file = new System.IO.StreamReader(strProcessInfoPath, Encoding.Default))
						{
							while ((line = file.ReadLine()) != null)
							{
								processInfoLines[nLineCount] = line;
								nLineCount++;
							}
						}

						// Only the first line of the info file is used, as the path of the file to
						// open.
						this.mzOpenFile(processInfoLines[0]);
						bOpeningPassedFile = false;
					}
				}
				catch (Exception e)
				{
					bOpeningPassedFile = false;
					MessageBox.Show(e.ToString());
				}
			}
			else
			{
				// PDF Retry
				if (msg.Equals(WM_USER_PDF_RETRY))
				{
					// PDF 생성 Retry
					System.GC.Collect();
					// Collects garbage and waits for finalizers before rebuilding pages, then logs
					// memory, since the retry follows a run that failed part way.
					System.GC.WaitForPendingFinalizers();
					Log4NetUtil.LogMessageToFile(LogLevel.Info, "now Memory is " + GC.GetTotalMemory(false));

					// These are the same per-user save options the PDF export reads, with the same
					// defaults.
					INI ini = new INI("Setting", this.ui.strID);
					bool ePrintHighlight = ini.GetBoolean("SaveOption", "EnableHighlight", true);
					bool ePrintOutline = ini.GetBoolean("SaveOption", "EnableArticleOutline", true);
					bool ePrintCover = ini.GetBoolean("SaveOption", "EnableSaveCover", true);
					bool ePrintTable = ini.GetBoolean("SaveOption", "EnableSaveTable", true);
					bool ePrintPageNumber = ini.GetBoolean("SaveOption", "EnablePageNumber", true);
					int nPdfPaperSizeMode = ini.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
					bool ePaperRotateUseAPI = ini.GetBoolean("SaveOption", "PaperRotateUseAPI", true);
					bool ePrintTextBoxToImage = ini.GetBoolean("SaveOption", "EnableTextBoxToImage", false);	// default를 false로
					int nCompressRatio = ini.GetInteger("SaveOption", "PDFCompressRatio", 100);
					bool bPdfUseOrgImageFile = ini.GetBoolean("SaveOption", "PDFUseOrgImageFile", true);
					bool bPdfHeaderMerge = ini.GetBoolean("SaveOption", "PDFHeaderMerge", false);
					bool bPdfBookmarkMake = ini.GetBoolean("SaveOption", "PDFBookmarkMake", false);
					bool ePDFUseHighResImage = ini.GetBoolean("SaveOption", "PDFUseHighResImage", false);
					bool bPdfMoveToTableEnable = ini.GetBoolean("SaveOption", "PDFMoveToTableEnable", false);
					bool bOpenFile = ini.GetBoolean("SaveOption", "OpenFile", false);

					// The paper-size setting is used only when PaperRotateUseAPI is on: 1 gives
					// B4, 2 gives A3, and 0 or any other value gives A4.
					int nPaperSize = 0;
					if (ePaperRotateUseAPI == true)
						nPaperSize = nPdfPaperSizeMode;

					SizeF pageSizeFind = Spire.Pdf.PdfPageSize.A4;
					switch (nPaperSize)
					{
						case 1: pageSizeFind = Spire.Pdf.PdfPageSize.B4; break;
						case 2: pageSizeFind = Spire.Pdf.PdfPageSize.A3; break;
					}

					// nPageFlag is -1 unless moving to the table is enabled. Then it is 1 when
					// both cover and table are printed, 0 when there is no cover but there is a
					// table, and -1 otherwise.
					int nPageFlag = -1;
					if (bPdfMoveToTableEnable)
					{
						if (ePrintCover == true && ePrintTable == true)
							nPageFlag = 1;
						else if (ePrintCover == false)
						{
							if (ePrintTable == true)
								nPageFlag = 0;
						}
					}

					// wParam must point to a PDFInfo that stays valid, because the same pointer is
					// posted on to the merge step.
					PDFInfo _info = (PDFInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(wParam, typeof(PDFInfo));

					PDFGenerator pdfGenerator = new PDFGenerator(this, pageSizeFind);
					// nPdfPagecount is the 1-based number of the page being visited, and
					// nArticleCount is the running 1-based article number across the whole
					// document.
					int nPdfPagecount = 1;
					int nTotalPage = scrapData.colScrapPage.Count;
					bool isBroke = false;

					int nArticleCount = 1;
					// The page that ran out of memory was taken out of the saved part, so the
					// retry starts again at that page, and counts pages from there.
					pdfState.PDFPageCount = _info.PDFpagecount;
					try
					{
						foreach (var page in this.scrapData.colScrapPage)
						{
							if (isBroke) break;

							// Pages before the restart page are skipped but still counted. With
							// PDFpagecount 3 and earlier pages holding 4 and 2 articles, page 3
							// starts with nArticleCount = 1 + 4 + 2 = 7.
							if (_info.PDFpagecount <= nPdfPagecount)
								pdfGenerator.AddPage(page);
							else
							{
								nArticleCount += page.colScrapArticle.Count;
								nPdfPagecount++;
								continue;
							}

							int nPageArticleCount = 0;
							foreach (var item in page.colSortedScrapArticles)
							{
								// With header merge on, text-box articles use the normal placement
								// method and all other articles use the direct-draw variant; with
								// it off, every article uses the normal one.
								if (bPdfHeaderMerge)
								{
									if (item.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
									{
										bool bPlaced = pdfGenerator.PlaceFennevelArticleOnPage(item, page, ePrintHighlight, ePrintOutline, ePrintPageNumber,
																		ePrintTextBoxToImage, bPdfBookmarkMake, setting, _info.PDFFilePath, _info.nAttempt, 
																		nArticleCount, nTotalPage, ePDFUseHighResImage, nPageFlag);

										// A false result stops this page's loop and, through
										// isBroke, the page loop as well, and the save is skipped.
										if (!bPlaced)
										{
											isBroke = true;
											Log4NetUtil.LogMessageToFile(LogLevel.Info, "PDF가 정상적으로 저장되지 않았습니다.");
											break;
										}

									}
									else
									{
										if (!pdfGenerator.PlaceFennevelArticleOnPageDirectDraw(item, page, ePrintHighlight, ePrintOutline, ePrintPageNumber,
																		ePrintTextBoxToImage, bPdfBookmarkMake, setting, _info.PDFFilePath, _info.nAttempt,
																		nArticleCount, nTotalPage, ePDFUseHighResImage, nPageFlag))
										{
											isBroke = true;
											Log4NetUtil.LogMessageToFile(LogLevel.Info, "PDF가 정상적으로 저장되지 않았습니다.");
											break;
										}
									}
								}
								else
								{
									if (!pdfGenerator.PlaceFennevelArticleOnPage(item, page, ePrintHighlight, ePrintOutline, ePrintPageNumber,
																	ePrintTextBoxToImage, bPdfBookmarkMake, setting, _info.PDFFilePath, _info.nAttempt,
																	nArticleCount, nTotalPage, ePDFUseHighResImage, nPageFlag))
									{
										isBroke = true;
										Log4NetUtil.LogMessageToFile(LogLevel.Info, "PDF가 정상적으로 저장되지 않았습니다.");
										break;
									}

								}

								nPageArticleCount++;
								nArticleCount++;
							}
							// Progress is reported for each page that is processed, including a
							// page whose placement failed.
							Util.SendMessage(this.send_param_pdf, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR,
												new System.IntPtr(nPdfPagecount), new System.IntPtr(nTotalPage));

							pdfState.PDFPageCount++;
							nPdfPagecount++;
						}

						// Saves only when every page was placed. The attempt number is raised,
						// then the merge step is queued with the same wParam.
						if (!isBroke)
						{
							pdfGenerator.SavePDF(_info.PDFFilePath, ++_info.nAttempt);
							Util.PostMessage(hwnd, WM_USER_PDF_RETRY_SAVE, wParam, IntPtr.Zero);
						}
					}
					catch (Exception exp)
					{
						CustomMessageBox.Show("PDF를 정상적으로 저장하지 못했습니다.", TelriTix.Properties.Default.MESSAGEBOX_HEADER,
													MessageBoxButton.OK, MessageBoxImage.Stop, true);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, exp.Message + " (Error Code : 0x" + exp.HResult.ToString("X8") + ")");
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + exp.HelpLink);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + exp.Source);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + exp.StackTrace);
						Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (exp.TargetSite == null ? null : exp.TargetSite.ToString()));

					}
				}
				// PDF 합치기 Retry
				if (msg.Equals(WM_USER_PDF_RETRY_SAVE))
				{
					// The merge step runs as its own message after the retry has saved its part.
					System.GC.Collect();
					System.GC.WaitForPendingFinalizers();
					INI ini = new INI("Setting", this.ui.strID);
					int nRateJpegQuality = ini.GetInteger("SaveOption", "PDFCompressRatio", 100);
					bool bPdfUseOrgImageFile = ini.GetBoolean("SaveOption", "PDFUseOrgImageFile", true);
					string strBasePath = System.AppDomain.CurrentDomain.BaseDirectory;

					PDFInfo _info = (PDFInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(wParam, typeof(PDFInfo));

					System.IO.FileInfo fi = new System.IO.FileInfo(_info.PDFFilePath);
					// Collects every temp part named after the target file: for a target
					// report.pdf this matches report_*.pdf in the temp path.
					string[] fileEntries = System.IO.Directory.GetFiles(li.strTempPath, fi.Name.Replace(".pdf", "") + "_*.pdf");

					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					foreach (string tempFile in fileEntries)
						sb.Append(tempFile + System.Environment.NewLine);

					sb.Append(_info.PDFFilePath + System.Environment.NewLine);

					// The last line of the list tells the merge tool either to keep the original
					// JPEGs or which quality to compress them to.
					if (bPdfUseOrgImageFile)
						sb.Append("CompressJPG:FALSE");
					else
						sb.Append("CompressJPG:" + nRateJpegQuality.ToString());

					string fn = "filelist.txt";
					System.IO.File.WriteAllText(strBasePath + fn, sb.ToString());

					// The list file and the merge program both sit in the application base
					// directory, and the merge program is given this process's ID and the list
					// file name.
					string exefn = strBasePath + "MergePDF_WPF.exe";
					int ProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;

					System.Diagnostics.Process.Start(exefn, ProcessID.ToString() + " " + fn);
				}
				// PDF 합치기 Finish
				if (msg.Equals(1094))
				{
					// On message 1094, answers the window whose handle is in wParam with message
					// 1095, stops the PDF progress window, and then reports that the PDF was
					// saved.
					Util.SendMessage(wParam, 1095u,
													IntPtr.Zero, IntPtr.Zero);
					Util.SendMessage(this.send_param_pdf, Default.WM_THREAD_STOP,
										IntPtr.Zero, IntPtr.Zero);

					CustomMessageBox.Show("PDF가 저장되었습니다.", TelriTix.Properties.Default.MESSAGEBOX_HEADER,
																MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
				}
			}

			return intRetVal;
		}

		/// <summary>
		/// Returns false at once when ExSetting disables setting upload. Otherwise it downloads the
		/// user's cover zip and unpacks it into a per-user folder, returning true only when the zip
		/// existed after download and every entry was extracted.
		/// </summary>
		public bool DownloadCoverFile()
		{
			INI ini = new INI("ExSetting");
			if (ini.GetBoolean("Option", "SettingUploadDisable", false))
				return false;

			bool bCheck = false;

			// Makes sure the per-user extraction folder exists before any entry is written into
			// it.
			string foldername = li.strCoverPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID;
			if (!System.IO.Directory.Exists(foldername))
			{
				System.IO.Directory.CreateDirectory(foldername);
			}

			string LocalFileFullPath = li.strCoverPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID + "_cover.zip";

			// Deleting an old zip first means a zip found after the download can only be the new
			// one.
			if (System.IO.File.Exists(LocalFileFullPath))
			{
				System.IO.File.Delete(LocalFileFullPath);
			}

			System.Net.WebClient wc = new System.Net.WebClient();
			// The server takes the user ID and the file name; the dummy GUID keeps each request
			// URL unique.
			string strCoverFileQueryKey = "sm_id=" + this.ui.strID + "&fname=" + this.ui.strID + "_cover.zip" + "&dummy=" + new Util().MakeGUID();

			try
			{
				wc.DownloadFile(

					"http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + strCoverFileQueryKey,
					LocalFileFullPath);

				// After a successful run the zip is left in place; it is removed only on failure,
				// or by the deletion at the start of the next call.
				if (System.IO.File.Exists(LocalFileFullPath))
				{
					using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(LocalFileFullPath))
					{
						foreach (Ionic.Zip.ZipEntry e in zip1)
						{
							e.ExtractWithPassword(li.strCoverPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
						}
					}

					bCheck = true;
				}
			}
			catch (System.Net.WebException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				// A failed download or extraction removes the partial zip, and the method returns
				// false.
				System.IO.File.Delete(LocalFileFullPath);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}

			return bCheck;
		}
		/// <summary>
		/// Has the same body as DownloadCoverFile. It contains no await, so all of its work runs
		/// synchronously on the calling thread before the returned task completes.
		/// </summary>
		private async System.Threading.Tasks.Task<bool> DownloadCoverFileAsync()
		{
			INI ini = new INI("ExSetting");
			if (ini.GetBoolean("Option", "SettingUploadDisable", false))
				return false;

			bool bCheck = false;

			string foldername = li.strCoverPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID;
			if (!System.IO.Directory.Exists(foldername))
			{
				System.IO.Directory.CreateDirectory(foldername);
			}

			string LocalFileFullPath = li.strCoverPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID + "_cover.zip";

			if (System.IO.File.Exists(LocalFileFullPath))
			{
				System.IO.File.Delete(LocalFileFullPath);
			}

			System.Net.WebClient wc = new System.Net.WebClient();
			string strCoverFileQueryKey = "sm_id=" + this.ui.strID + "&fname=" + this.ui.strID + "_cover.zip" + "&dummy=" + new Util().MakeGUID();

			try
			{
				wc.DownloadFile(

					"http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + strCoverFileQueryKey,
					LocalFileFullPath);

				if (System.IO.File.Exists(LocalFileFullPath))
				{
					using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(LocalFileFullPath))
					{
						foreach (Ionic.Zip.ZipEntry e in zip1)
						{
							e.ExtractWithPassword(li.strCoverPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
						}
					}

					bCheck = true;
				}
			}
			catch (System.Net.WebException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}

			return bCheck;
		}
		/// <summary>
		/// Same sequence as DownloadCoverFile, but it fetches the page-template zip into a per-user
		/// folder under the page-template path.
		/// </summary>
		public bool DownloadPageTemplateFile()
		{
			INI ini = new INI("ExSetting");
			if (ini.GetBoolean("Option", "SettingUploadDisable", false))
				return false;

			bool bCheck = false;

			string foldername = li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + this.ui.strID;
			if (!System.IO.Directory.Exists(foldername))
			{
				System.IO.Directory.CreateDirectory(foldername);
			}

			string LocalFileFullPath = li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + this.ui.strID + "_pagetemplate.zip";

			if (System.IO.File.Exists(LocalFileFullPath))
			{
				System.IO.File.Delete(LocalFileFullPath);
			}

			System.Net.WebClient wc = new System.Net.WebClient();
			string strPageTemplateFileQueryKey = "sm_id=" + this.ui.strID + "&fname=" + this.ui.strID + "_pagetemplate.zip" + "&dummy=" + new Util().MakeGUID();

			try
			{
				wc.DownloadFile(

					"http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + strPageTemplateFileQueryKey,
					LocalFileFullPath);

				if (System.IO.File.Exists(LocalFileFullPath))
				{
					using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(LocalFileFullPath))
					{
						foreach (Ionic.Zip.ZipEntry e in zip1)
						{
							e.ExtractWithPassword(li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + this.ui.strID, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
						}
					}

					bCheck = true;
				}
			}
			catch (System.Net.WebException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}

			return bCheck;
		}
		/// <summary>
		/// Same body as DownloadPageTemplateFile; with no await inside, it finishes synchronously
		/// before the task is returned.
		/// </summary>
		private async System.Threading.Tasks.Task<bool> DownloadPageTemplateFileAsync()
		{
			INI ini = new INI("ExSetting");
			if (ini.GetBoolean("Option", "SettingUploadDisable", false))
				return false;

			bool bCheck = false;

			string foldername = li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + this.ui.strID;
			if (!System.IO.Directory.Exists(foldername))
			{
				System.IO.Directory.CreateDirectory(foldername);
			}

			string LocalFileFullPath = li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + this.ui.strID + "_pagetemplate.zip";

			if (System.IO.File.Exists(LocalFileFullPath))
			{
				System.IO.File.Delete(LocalFileFullPath);
			}

			System.Net.WebClient wc = new System.Net.WebClient();
			string strPageTemplateFileQueryKey = "sm_id=" + this.ui.strID + "&fname=" + this.ui.strID + "_pagetemplate.zip" + "&dummy=" + new Util().MakeGUID();

			try
			{
				wc.DownloadFile(

					"http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + strPageTemplateFileQueryKey,
					LocalFileFullPath);

				if (System.IO.File.Exists(LocalFileFullPath))
				{
					using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(LocalFileFullPath))
					{
						foreach (Ionic.Zip.ZipEntry e in zip1)
						{
							e.ExtractWithPassword(li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + this.ui.strID, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
						}
					}

					bCheck = true;
				}
			}
			catch (System.Net.WebException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				System.IO.File.Delete(LocalFileFullPath);
			}

			return bCheck;
		}
		/// <summary>
		/// Same download sequence for the user's settings zip, except that the entries are
		/// extracted straight into the application data root rather than into the per-user folder
		/// it creates.
		/// </summary>
		private bool DownloadSetting()
        {
			INI ini = new INI("ExSetting");
			if (ini.GetBoolean("Option", "SettingUploadDisable", false))
				return false;

            bool bCheck = false;

            string foldername = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID;
            if (!System.IO.Directory.Exists(foldername))
            {
                System.IO.Directory.CreateDirectory(foldername);
            }
            
            string LocalFileFullPath = li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + this.ui.strID + "_Setting.zip";

            if (System.IO.File.Exists(LocalFileFullPath))
            {
                System.IO.File.Delete(LocalFileFullPath);
            }

            System.Net.WebClient wc = new System.Net.WebClient();
            string strSETTINGFileQueryKey = "sm_id=" + this.ui.strID + "&fname=" + this.ui.strID + "_Setting.zip" + "&dummy=" + new Util().MakeGUID();

            try
            {
                wc.DownloadFile(
                    
                    "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + strSETTINGFileQueryKey,
                    LocalFileFullPath);

                if (System.IO.File.Exists(LocalFileFullPath))
                {
                    using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(LocalFileFullPath))
                    {
                        foreach (Ionic.Zip.ZipEntry e in zip1)
                        {
                            // Entries overwrite existing files in the application data folder, so
                            // any stored setting files there are replaced by the server copy.
                            e.ExtractWithPassword(li.strApplicationDataPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }

					bCheck = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                System.IO.File.Delete(LocalFileFullPath);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                System.IO.File.Delete(LocalFileFullPath);
            }

			return bCheck;
		}

		/// <summary>
		/// Always returns true. Failures, including ones thrown from the setting objects, are only
		/// traced.
		/// </summary>
		public bool InitSetting()
		{
			try
			{
				// Runs first, and its result is ignored, so any settings it extracts are already
				// on disk before the setting objects below are built.
				DownloadSetting();

				//premium information
				if (ui.strPremiumID != "")
				{
					// Premium media information is loaded only for users with a non-empty premium
					// ID.
					pi = new PremiumUserInfo(this);
					pi.GetMediaInfo_New();
				}

				//scrapmaster setting
				setting = new SettingData(this);
				setting.GetSettingData();
			}
			catch (Exception exp)
			{
				System.Diagnostics.Trace.WriteLine(exp.Message);
			}

			return true;
		}
	}
}
