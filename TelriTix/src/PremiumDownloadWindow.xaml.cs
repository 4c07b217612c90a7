/*
 * A dialog that lets the user pick a date and a scrapbook category, then downloads the file
 * registered for that pair from the server in mainWindow.ui.strFtpAddr. On load it fills the
 * category combo from a server XML list and marks days that have uploads on the date navigator,
 * caching each queried month in listPremiumData. A download lands in the temp folder, and a reply
 * under 1000 bytes is read as a server text message instead of content. The "3mf::Logic" reply
 * hands off to an external downloader whose output folder is polled while a progress window runs
 * on its own STA thread. On success the public result fields are set and the dialog closes with
 * DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.DateNavigator;

namespace TelriTix
{
	/// <summary>
	/// Interaction logic for PremiumDownloadWindow.xaml
	/// </summary>
	public partial class PremiumDownloadWindow : System.Windows.Window
	{
		/// <summary>
		/// Custom window messages posted to the progress window's handle: 0x400 is WM_USER, and the
		/// start message is WM_USER + 2.
		/// </summary>
		private const uint PROGRESS_CLOSE_MESSAGE = 0x400;
		private const uint PROGRESS_START_MESSAGE = 0x402;
		
		private MainWindow mainWindow;
		List<string> listCategory;
		/// <summary>
		/// Maps a category display name (SNAME) to its server code (LVALUE). The code is appended
		/// to the date to form the download's scrapinfo value.
		/// </summary>
		private Dictionary<string, string> dicCategoryID = new Dictionary<string, string>();
		
		/// <summary>
		/// Result of a normal download: the temp .5mz path and the date and category code it was
		/// fetched for. It is set just before the dialog closes with true.
		/// </summary>
		public string strDownloadFilePath = "";
		public string strDownDate = "";
		public string strDownIndex = "";
		/// <summary>
		/// Set with OutputFolder when the 3mf path succeeds. The downloaded a.3mf then sits in
		/// OutputFolder instead of strDownloadFilePath.
		/// </summary>
		public bool Open3mfMode = false;
		public string OutputFolder = "";
		
		/// <summary>
		/// Starts as today, is replaced by the constructor argument, and is written back in
		/// Window_Closing.
		/// </summary>
		public DateTime CurPremiumDate = DateTime.Today;
		public string CurPremiumScrapBook = "";
		
		private DispatcherTimer PremiumDataRefreshTimer;
		/// <summary>
		/// Handle of the progress window. It is assigned on the progress thread and read on the UI
		/// thread to send the start and close messages.
		/// </summary>
		public IntPtr send_param = IntPtr.Zero;
		/// <summary>
		/// Filled by GetPremiumData: the first 32 characters of an article field mapped to a count
		/// string, keeping the first value for each key.
		/// </summary>
		public Dictionary<string, string> dicPremiumData = new Dictionary<string, string>();
		
		/// <summary>
		/// One entry per month already fetched by GetUploadedDate, so returning to that month makes
		/// no new request.
		/// </summary>
		List<PremiumMonthData> listPremiumData = new List<PremiumMonthData>();
		
		/// <summary>
		/// 생성자
		/// </summary>
		public PremiumDownloadWindow(MainWindow _window, DateTime _curdate, string _curbook)
		{
			try
			{
				// Theme setup is wrapped in try so a missing theme assembly is only traced and the
				// window still opens.
				Theme sm5theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
				sm5theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
				
				ThemeManager.SetTheme(this, sm5theme);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
			}
			
			InitializeComponent();
			
			mainWindow = _window;
			// The chained assignment sets the navigator's focused date and CurPremiumDate to the
			// same value.
			dnSelectedDate.FocusedDate = CurPremiumDate = _curdate;
			CurPremiumScrapBook = _curbook;
		}
		
		void buttonDownload_Click(object sender, RoutedEventArgs e)
		{
			// scrapinfo is the eight-digit yyyyMMdd date followed directly by the category code,
			// with no separator.
			string date =  dnSelectedDate.FocusedDate.ToString("yyyyMMdd");
			string scrapbook = comboScrapBook.SelectedItem.ToString();	
			string index = dicCategoryID[scrapbook];
			
			string sendURL = "http://" + mainWindow.ui.strFtpAddr + "/server/file/API/download_rev.php?id=" + mainWindow.ui.strPremiumID 
				+ "&scrapinfo=" + date + index + "&dummy=" + new Util().MakeGUID();
			
			// A GUID file name under the temp path keeps repeated downloads from overwriting each
			// other.
			string strLocalTempPath = mainWindow.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".5mz";
			try
			{
				System.Net.WebClient webclient = new System.Net.WebClient();
				webclient.DownloadFile(sendURL, strLocalTempPath);
				
				if(File.Exists(strLocalTempPath))
				{
					var fi =  new FileInfo(strLocalTempPath);
					Log4NetUtil.ActionLogWriteToFile("E-009-B-0007");
					
					// A reply under 1000 bytes is taken as a server text status. "no file" means
					// nothing is registered for the date, and "3mf::Logic" switches to the
					// external 3mf downloader.
					if(fi.Length < 1000)
					{
						string downres = File.ReadAllText(strLocalTempPath);
						if(downres.IndexOf("no file") > -1)
						{
							CustomMessageBox.Show("선택한 날짜에 뷰어등록된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, true);	
						}
						else if(downres.IndexOf("3mf::Logic") > -1)
						{
							CustomMessageBox.Show("스크랩마스터 3버전에 등록한 기사를 다운로드 합니다.\r\n일부 기사가 정상적으로 표시되지 않거나 배치가 조금 다를수 있습니다.", Default.MESSAGEBOX_HEADER, true);	
							Download3mfAndOpen(date, index);
							return;
						}
						else
						{
							CustomMessageBox.Show("업로드 파일 다운로드 실패", Default.MESSAGEBOX_HEADER, true);	
						}
						
						try
						{
							File.Delete(strLocalTempPath);
						}
						catch(Exception dele)
						{
							Trace.WriteLine(dele.Message);
						}
						return;
					}
					
					// Refreshes dicPremiumData for the same date and category before the dialog
					// closes, so both results describe one selection.
					GetPremiumData();
					
					strDownloadFilePath = strLocalTempPath;
					strDownDate = date;
					strDownIndex = index;
					DialogResult = true;
					Close();
				}
			}
			catch(Exception err)
			{
				Trace.WriteLine(err.Message);
				CustomMessageBox.Show(err.Message, Default.MESSAGEBOX_HEADER, true);	
			}	
		}
		
		/// <summary>
		/// Creates a fresh GUID folder and gives up silently if it cannot exist. It shows a
		/// progress window, starts the external downloader, then waits on DownloadCheck and closes
		/// the dialog with the outcome.
		/// </summary>
		void Download3mfAndOpen(string date, string index)
		{
			string exepath = mainWindow.li.strAppPath + Path.DirectorySeparatorChar + "Download3MFScrapMBCS.exe";
			
			string outfolder = mainWindow.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
			try
			{
				if(Directory.Exists(outfolder))
				{
					Directory.Delete(outfolder);
				}
				Directory.CreateDirectory(outfolder);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
			}
			
			if(!Directory.Exists(outfolder))
			{
				return;
			}
			
			RECT rt_window = new RECT();
			Util.GetWindowRect(new WindowInteropHelper(mainWindow).Handle, out rt_window);
			
			string msg = "등록파일 다운로드 및 변환 중..";
			Point pt = new Point(mainWindow.ActualWidth / 2, mainWindow.ActualHeight / 2);
			// One shared object is both waited on here and placed in the progress window's Tag.
			// The 2 s wait below ends early only if something pulses it.
			object _lockobj = rt_window;
			
			Thread thr = new Thread(new ThreadStart(() =>
			                                        {
			                                        	
			                                        	ProgressWindow progress = null;
			                                        	progress =  new ProgressWindow(0, msg, "", null);
			                                        	// Centres the progress window on the main window.
			                                        	// For example, a left edge of 100, main width 800
			                                        	// and progress width 300 give 100 + (400 − 150) =
			                                        	// 350.
			                                        	progress.Left = rt_window.Left + (pt.X - (progress.Width / 2));
			                                        	progress.Top = rt_window.Top + (pt.Y - (progress.Height / 2));
			                                        	progress.WindowStartupLocation = WindowStartupLocation.Manual;
			                                        	progress.Tag = _lockobj;
			                                        	progress.Show();
			                                        	send_param = new WindowInteropHelper(progress).Handle;
			                                        	Util.SendMessage(send_param, PROGRESS_START_MESSAGE, (IntPtr)0, (IntPtr)0);
			                                        	// Runs a message loop on this STA thread so the
			                                        	// progress window keeps painting while the UI thread
			                                        	// is busy.
			                                        	Dispatcher.Run();
			                                        	
			                                        	return;
			                                        }));
			
			thr.SetApartmentState(ApartmentState.STA);
			thr.Start();
			lock(_lockobj)
			{
				// Monitor.Wait returns false if no pulse arrives within 2000 ms. The timeout is
				// logged and the close message is sent to whatever handle send_param holds.
				if(!System.Threading.Monitor.Wait(_lockobj, 2000))
				{
					Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
					Util.SendMessage(send_param, PROGRESS_CLOSE_MESSAGE, (IntPtr)0, (IntPtr)0);	
				}
			}			
			
			
			// All values are joined with underscores into a single argument string:
			// date_index_premiumID_outfolder.
			Process.Start(exepath, date + "_" + index + "_" + mainWindow.ui.strPremiumID + "_" + outfolder);		
			
			// DownloadCheck has no await, so it completes synchronously. The whole polling loop
			// and the Close call run on the UI thread before act() returns and the progress close
			// message is sent.
			Action act = new Action(async () => 
			                        {
			                        	if(await DownloadCheck(exepath, outfolder))
			                        	{
			                        		Open3mfMode = true;
			                        		OutputFolder = outfolder;
			                        		DialogResult = true;
							        		Close();
			                        	}
			                        	else
			                        	{
							        		DialogResult = false;
							        		Close();
			                        	}
			                        });
			act();
			
			Util.SendMessage(send_param, PROGRESS_CLOSE_MESSAGE, (IntPtr)0, (IntPtr)0);
		}
		
		/// <summary>
		/// Polls every 10 ms until no process named Download3MFScrapMBCS is running and a.3mf
		/// exists in outfolder. It returns false if that never happens within the loop limit. Any
		/// process with that name keeps it waiting, not only the one just started.
		/// </summary>
		async Task<bool> DownloadCheck(string exepath, string outfolder)
		{
			bool ret = false;
			
			int cnt = 0;
			bool bDownFinish = false;
			
			while(true)
			{
				// The limit is 100001 passes, which means at least about 1000 s of 10 ms sleeps,
				// plus 200 ms for each pass made after the process is gone.
				if(cnt > 100000)
				{
					break;
				}
				
				Thread.Sleep(10);
				Process[] pro = Process.GetProcessesByName("Download3MFScrapMBCS");
				if(pro.Length == 0)
				{
					Thread.Sleep(200);
					// If the process is gone but the file is absent, the loop keeps going until
					// the limit rather than failing at once.
					if(File.Exists(outfolder + Path.DirectorySeparatorChar + "a.3mf"))
					{
						bDownFinish = true;
						break;
					}
				}
				cnt++;
			}
			
			if(!bDownFinish)
			{
				return ret;
			}
			
			if(File.Exists(outfolder + Path.DirectorySeparatorChar + "a.3mf"))
			{
				ret = true;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Kills every running smConvert, starts a new one to turn a.3mf into a GUID-named .5tz in
		/// the same folder, and polls for it. It returns the .5tz path, or "" on timeout or
		/// exception.
		/// </summary>
		async Task<string> Convert3mf(string folder)
		{
			string src3mf = folder + Path.DirectorySeparatorChar + "a.3mf";
			string dst5tz = folder + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".5tz";
			
			try
			{
				Process[] prs = Process.GetProcessesByName("smConvert");
				foreach(var pr in prs)
				{
					pr.Kill();
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
			}
			
			string converterPath = mainWindow.li.strAppPath + Path.DirectorySeparatorChar + "Converter" + Path.DirectorySeparatorChar + "smConvert.exe";
			
			// Gives the killed converter processes 500 ms to exit before the new one starts, so
			// the name-based poll does not see them.
			Thread.Sleep(500);
			System.Diagnostics.Process.Start(converterPath, src3mf + " " + dst5tz + " aef");			
			
			int idx = 0;
			bool bfinish = false;
			try
			{
				while(true)
				{
					// At most 1001 passes with a 100 ms sleep each. Once the process is gone, the
					// output is checked at 200, 700 and 1200 ms before polling resumes.
					if(idx > 1000)
					{
						break;
					}
					
					Thread.Sleep(100);
					Process[] pro = Process.GetProcessesByName("smConvert");
					if(pro.Length == 0)
					{
						Thread.Sleep(200);
						if(File.Exists(dst5tz))
						{
							bfinish = true;
							break;
						}
						
						Thread.Sleep(500);
						if(File.Exists(dst5tz))
						{
							bfinish = true;
							break;
						}
						
						Thread.Sleep(500);
						if(File.Exists(dst5tz))
						{
							bfinish = true;
							break;
						}
					}
					
					idx++;
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
				return "";
			}
			
			if(!bfinish)
			{
				return "";
			}
			
			return dst5tz;
		}
		
		void GetPremiumData()
		{
			string date =  dnSelectedDate.FocusedDate.ToString("yyyyMMdd");
			string scrapbook = comboScrapBook.SelectedItem.ToString();	
			string index = dicCategoryID[scrapbook];
			
			dicPremiumData.Clear();
			
			// Sends the same date and category as the download and reads a decrypted reply. Only
			// replies containing "success" are parsed, one line per '\n'.
			string sendURL = "http://" + mainWindow.ui.strFtpAddr + "/server/viewer_call/viewer_call04z_enc.php";
			string sendParam = "scrapDate=" + date + "&newsMe=" + index + "&viewerVer=3&premiumID=" + mainWindow.ui.strPremiumID
				+ "&dummy=" + new Util().MakeGUID();
			try
			{
				string ret = mainWindow.si.GetHttpDataAndDecrypt(sendURL, sendParam, 1);
				 
				if(ret.IndexOf("success") > -1)
				{
					string[] lines = ret.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
					foreach(var line in lines)
					{
						if(line.IndexOf("::article") > -1)
						{
							// Splitting on ':' with empty entries removed makes "::" act as a
							// single separator. At least ten fields are needed.
							string[] first_split = line.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);

							if(first_split.Length > 9)
							{
								string downsource = first_split[4];
								// Substring throws if the field is shorter than 32 characters. The
								// outer catch then ends parsing, and entries already added stay in
								// the dictionary.
								downsource = downsource.Substring(0, 32);
								
								string downcount = first_split[8];
								// The count comes from field 8 when it has at least 5 characters,
								// otherwise from field 6. It is stored only if the chosen value
								// has 5 or more characters.
								if(downcount.Length < 5)
									downcount = first_split[6];
								
								if(downcount.Length >= 5)
								{
									if(!this.dicPremiumData.ContainsKey(downsource))
									{
										this.dicPremiumData.Add(downsource, downcount);
									}
								}
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.Message);
			}
		}
		
		void buttonClose_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
		
		void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Categories are loaded first, because setting the combo's SelectedIndex fires
			// SelectionChanged, which also reads the cache. The task from GetUploadedDate is not
			// awaited.
			GetNewsCategoty();
			GetUploadedDate();
		}
		
		/// <summary>
		/// Rebuilds listCategory from the server's DISPLAY_INFO nodes, keeping the first node for
		/// each SNAME. dicCategoryID is never cleared, so a code added in an earlier call stays.
		/// </summary>
		void GetNewsCategoty()
		{
			if(listCategory == null)
			{
				listCategory = new List<string>();
			}
			else
			{
				listCategory.Clear();
			}
			
			string url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_v2/vm_newsMe.php";
			string param = "userinfo="+ mainWindow.ui.strPremiumID + "&dummy=" + new Util().MakeGUID();
			
			string results = mainWindow.si.GetHttpData(url, param, 1, false, 0);
			
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.LoadXml(results);				
				XmlNodeList list = xmlDoc.DocumentElement.SelectNodes("/viewer_manager/DISPLAY_INFO");
				
				foreach(XmlNode node in list)
				{
					XmlNode lvalue = node.SelectSingleNode("LVALUE");

					string sname = node.SelectSingleNode("SNAME").InnerText;
					string _lvalue = lvalue.InnerText;
					if(!listCategory.Contains(sname))
					{
						listCategory.Add(sname);
						
						if(!dicCategoryID.ContainsKey(sname))
						{
							dicCategoryID.Add(sname, _lvalue);
						}
					}
				}
			}
			catch(System.Xml.XmlException err)
			{
				// On malformed XML the combo is left without an ItemsSource.
				Trace.WriteLine("XML Load Error Message : " + err.Message);
				return;
			}
			
			comboScrapBook.ItemsSource = listCategory;
			
			// Reselects the scrapbook passed to the constructor if it is still listed, otherwise
			// the first entry. An empty list leaves nothing selected.
			int index = 0;
			if(CurPremiumScrapBook != "" && listCategory.Contains(CurPremiumScrapBook))
			{
				index = listCategory.IndexOf(CurPremiumScrapBook);
			}
			if(listCategory.Count > index)
			{
				comboScrapBook.SelectedIndex = index;
			}
		}
		
		/// <summary>
		/// Finds the month shown in the navigator and, if it is not cached, fetches that month's
		/// upload dates for every category. It marks the dates of the selected category as special
		/// dates. It returns true only when the month was already cached.
		/// </summary>
		async Task<bool> GetUploadedDate()
		{
			bool ret = false;
			
			string month = "";
			Button button = MainWindow.FindVisualChildByNameT<Button>(dnSelectedDate, "PART_CurrentDateButton");
			if(button == null)
			{
				month = dnSelectedDate.FocusedDate.ToString("yyyy-MM");
			}
			else
			{
				DateTime shownMonth = DateTime.MinValue;
				// The header text has spaces removed, 년 and 월 turned into '-', and "1" appended.
				// For example "YYYY년 M월" becomes "YYYY-M-1", which parses to the first of that
				// month.
				if(DateTime.TryParse(button.Content.ToString().Trim().Replace(" ", "").Replace("년", "-").Replace("월", "-") + "1", out shownMonth))
				{
					month = shownMonth.ToString("yyyy-MM");
				}
			}
			
			if(month == "")
			{
				return false;
			}
			
			foreach(var pmd in this.listPremiumData)
			{
				if(pmd.YearMonth == month)
				{
					return true;
				}
			}
			
			PremiumMonthData new_pmd = new PremiumMonthData(month);
			
			string url = "http://" + mainWindow.ui.strFtpAddr + "/server/viewer_call/viewer_exist.php";
			string param = "premiumID="+ mainWindow.ui.strPremiumID + "&year_month=" + month + "&dummy=" + new Util().MakeGUID();
			
			string results = await mainWindow.si.GetHttpDataAsync(url, param, 1, false, 0);
			// The reply must begin with exactly this declaration, otherwise nothing is cached and
			// the month is requested again next time.
			if(results.IndexOf("<?xml version='1.0' encoding='UTF-8'?>") == 0)
			{
				XmlDocument xmlDoc = new XmlDocument();
				try
				{
					xmlDoc.LoadXml(results);				
					XmlNodeList list = xmlDoc.DocumentElement.SelectNodes("/Exist/Scrap");
					
					foreach(XmlNode node in list)
					{
						// Each Scrap node holds "name|code|date". Dashes are removed from the date
						// and its first eight characters are read as yyyy, MM and dd.
						string[] fields = node.InnerText.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
						string catename = fields[0];
						int catecode = int.Parse(fields[1]);
						string update = fields[2];
						
						PremiumData curr_pd = null;
						
						bool bAddData = false;
						
						// Entries are grouped by both name and code, so one name sent with two
						// codes gives two PremiumData objects.
						foreach(var item in new_pmd.listUpCategory)
						{
							if(item.NewsCategoryName == catename && item.NewsCategoryCode == catecode)
							{
								curr_pd = item;
								bAddData = true;
								break;
							}
						}
						
						if(curr_pd == null)
						{
							curr_pd = new PremiumData(catename, catecode);
						}
						
						update = update.Replace("-", "");
						string y = update.Substring(0, 4);
						string m = update.Substring(4, 2);
						string d = update.Substring(6, 2);
						
						DateTime nd = new DateTime(int.Parse(y), int.Parse(m), int.Parse(d));
						if((string)comboScrapBook.SelectedItem == catename)
						{
							if(!this.dnSelectedDate.SpecialDates.Contains(nd))
							{
								this.dnSelectedDate.SpecialDates.Add(nd);
							}
						}
						if(!curr_pd.listUpDate.Contains(nd))
						{
							curr_pd.listUpDate.Add(nd);
						}
						
						if(!bAddData)
						{
							new_pmd.listUpCategory.Add(curr_pd);
						}
					}
					
					// The month is cached only after the whole reply parses. On an XmlException it
					// is not added and will be fetched again.
					this.listPremiumData.Add(new_pmd);
					dnSelectedDate.UpdateLayout();
				}
				catch(System.Xml.XmlException err)
				{
					Trace.WriteLine(err.Message);
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Rebuilds the navigator's special dates from every cached month for the newly selected
		/// name, matching by name only. It fetches the shown month if that month is not cached yet.
		/// </summary>
		void comboScrapBook_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			string selbook = (string)comboScrapBook.SelectedItem;
			bool bGetUpdateMonth = false;
			
			string month = "";
			Button button = MainWindow.FindVisualChildByNameT<Button>(dnSelectedDate, "PART_CurrentDateButton");
			if(button == null)
			{
				month = dnSelectedDate.FocusedDate.ToString("yyyy-MM");
			}
			else
			{
				DateTime shownMonth = DateTime.MinValue;
				if(DateTime.TryParse(button.Content.ToString().Trim().Replace(" ", "").Replace("년", "-").Replace("월", "-") + "1", out shownMonth))
				{
					month = shownMonth.ToString("yyyy-MM");
				}
			}
			
			if(month == "")
			{
				return;
			}
			
			this.dnSelectedDate.SpecialDates.Clear();
			Log4NetUtil.ActionLogWriteToFile("E-009-M-0006");
			
			foreach(var pmd in this.listPremiumData)
			{
				if(pmd.YearMonth == month)
				{
					bGetUpdateMonth = true;
				}
				
				foreach(var data in pmd.listUpCategory)
				{
					if(data.NewsCategoryName == selbook)
					{
						foreach(var update in data.listUpDate)
						{
							if(!this.dnSelectedDate.SpecialDates.Contains(update))
							{
								this.dnSelectedDate.SpecialDates.Add(update);
							}
						}
					}
				}
			}
			if(!bGetUpdateMonth)
			{
				GetUploadedDate();
			}
		}
		
		/// <summary>
		/// Decides from the clicked element whether the click may have changed the shown month.
		/// Navigation buttons, non-day borders, named text blocks and text that is not a day from 1
		/// to 31 trigger a refresh in Month view. Clicks on a day number or today's marks fall
		/// through to the action log.
		/// </summary>
		void dnSelectedDate_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if(e.OriginalSource.GetType() == typeof(System.Windows.Controls.Button))
			{
				if((e.OriginalSource as System.Windows.Controls.Button).Name != "PART_TodayButton")
				{
					if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Month)
					{
						GetUploadedDate();
					}
					return;
				}
			}
			else if(e.OriginalSource.GetType() == typeof(System.Windows.Controls.Border))
			{
				if((e.OriginalSource as System.Windows.Controls.Border).Name != "BorderToday" 
				   	&& (e.OriginalSource as System.Windows.Controls.Border).Name != "BorderFocused" 
				   	&& (e.OriginalSource as System.Windows.Controls.Border).Name != "BorderSelected")
				{
					if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Month)
					{
						GetUploadedDate();
					}
					return;
				}
			}
			else if(e.OriginalSource.GetType() == typeof(System.Windows.Controls.TextBlock))
			{
				if((e.OriginalSource as System.Windows.Controls.TextBlock).Name != "")
				{
					if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Month)
					{
						GetUploadedDate();
					}
					return;
				}
				else
				{
					int day = 0;
					if(!int.TryParse((e.OriginalSource as System.Windows.Controls.TextBlock).Text, out day) || day < 1 || day > 31)
					{
						if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Month)
						{
							GetUploadedDate();
						}
						return;
					}
				}
			}
			else
			{
				if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Month)
				{
					GetUploadedDate();
				}
				else if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Year)
				{
					// In Year view the month is not chosen yet. A 1 ms timer defers the check
					// until after the navigator has handled this click.
					if(PremiumDataRefreshTimer == null)
					{
						PremiumDataRefreshTimer = new DispatcherTimer();
						PremiumDataRefreshTimer.Interval = TimeSpan.FromMilliseconds(1);
						PremiumDataRefreshTimer.Tick += PremiumDataRefreshTimer_Tick;
					}
					if(PremiumDataRefreshTimer.IsEnabled)
					{
						PremiumDataRefreshTimer.Stop();
					}
					
					PremiumDataRefreshTimer.Start();
				}
				return;
			}
			
			Log4NetUtil.ActionLogWriteToFile("E-009-B-0005");
		}
		/// <summary>
		/// One-shot handler: it stops the timer, then loops up to 101 times with 10 ms sleeps. It
		/// refreshes once the navigator is in Month view and stops on Decade view or a collapsed
		/// navigator.
		/// </summary>
		void PremiumDataRefreshTimer_Tick(object sender, EventArgs e)
		{
			PremiumDataRefreshTimer.Stop();
			
			try
			{
				if(dnSelectedDate.Visibility == Visibility.Collapsed)
				{
					return;
				}
				int count = 0;
				while(true)
				{
					if(count > 100)
					{
						break;
					}
					count++;
					if(dnSelectedDate.Visibility == Visibility.Collapsed)
					{
						break;
					}
					
					if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Month)
					{
						GetUploadedDate();
						break;
					}
					else if(dnSelectedDate.CalendarView == DateNavigatorCalendarView.Decade)
					{
						break;
					}
					Thread.Sleep(10);
				}
			}
			catch(Exception err)
			{
				Trace.WriteLine(err.Message);
			}
		}
		
		void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves the last date and scrapbook so they stay readable on the window after it
			// closes.
			CurPremiumDate = dnSelectedDate.FocusedDate;
			CurPremiumScrapBook = comboScrapBook.SelectedItem.ToString();
		}
		
	}
	
	/// <summary>
	/// Cache entry for one "yyyy-MM" month, holding each category that had uploads in it.
	/// </summary>
	public class PremiumMonthData
	{
		public string YearMonth = "";
		public List<PremiumData> listUpCategory = new List<PremiumData>();
		
		public PremiumMonthData(string _yearmonth)
		{
			this.YearMonth = _yearmonth;
		}
	}
	
	/// <summary>
	/// One category (name and server code, -1 until set) with the distinct dates it had uploads,
	/// added in the order the server reply lists them.
	/// </summary>
	public class PremiumData
	{
		public string NewsCategoryName = "";
		public int NewsCategoryCode = -1;
		public List<DateTime> listUpDate = new List<DateTime>();
		
		public PremiumData(string _NewsCategoryName, int _NewsCategoryCode)
		{
			this.NewsCategoryName = _NewsCategoryName;
			this.NewsCategoryCode = _NewsCategoryCode;
		}
	}
}
