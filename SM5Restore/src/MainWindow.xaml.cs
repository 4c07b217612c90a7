/*
 * Repairs the installed program by downloading each archive the update service lists, checking its
 * CRC32, and extracting it into a Temp folder. During extraction, any entry whose installed copy
 * is missing or has a different CRC is copied into the install folder. btn_start_Click calls
 * UpdateCheckAndExecute, which gets the server info, fills colUpdateFile through CheckNewVersion,
 * stops if the main program is running, and then runs worker_DoWork on a BackgroundWorker. The
 * worker and Zip_ExtractProgress both add to ErrCount, which decides RestoreSuccess, and
 * Window_Closing uses that value to offer a relaunch.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Runtime.InteropServices;
using System.Net;
using static Ionic.Zip.ZipFile;
using System.Reflection.Emit;


namespace SM5Restore
{
	/// <summary>
	/// MainWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MainWindow : Window
    {
		ServerInfo si = new ServerInfo();

		/// <summary>
		/// This is the per-user data folder built in the constructor, and Server.ini is read from
		/// and written to it.
		/// </summary>
		string strApplicationDataPath = "";
		/// <summary>
		/// This is the install root, one folder above the executable; repaired files are written
		/// under it.
		/// </summary>
		string appPath = "";
		string updatepath = "";
		/// <summary>
		/// This holds the arguments for the relaunched main program: " -Updated:" plus Version,
		/// followed by ChangeUpExe and ChangeZipDll.
		/// </summary>
		string param = "";
		string TargetVersion = "";
		Collection<UpdateFile> colUpdateFile = new Collection<UpdateFile>();
		string Version = "";

		string ChangeUpExe = "";
		string ChangeZipDll = "";

		/// <summary>
		/// Counts extracted entries per archive and folder, using keys built in
		/// Zip_ExtractProgress.
		/// </summary>
		Dictionary<string, int> dicExtractedEntryCount = new Dictionary<string, int>();
		List<string> listFailServer = new List<string>();
		Action<string, string> navigate_dir;

		/// <summary>
		/// Failures from the version check, downloads, CRC checks and entry repair are all counted
		/// here, and only zero counts as a successful restore.
		/// </summary>
		private int ErrCount;

		/// <summary>
		/// This is set to true only in Worker_RunWorkerCompleted and is read by Window_Closing.
		/// </summary>
		private bool RestoreSuccess;

		/// <summary>
		/// It is written on the worker thread and read by the progress handler for the "n/total"
		/// text.
		/// </summary>
		private int check_count;

		public MainWindow()
		{
			InitializeComponent();

			string[] cmd = Environment.GetCommandLineArgs();
			TargetVersion = ((App)Application.Current).TargetVersion;

			strApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
										Path.DirectorySeparatorChar + "Fennevel";

			if (!Directory.Exists(strApplicationDataPath))
			{
				Directory.CreateDirectory(strApplicationDataPath);
			}

		    strApplicationDataPath = strApplicationDataPath + 
										Path.DirectorySeparatorChar + "TelriTix";

			if (!Directory.Exists(strApplicationDataPath))
			{
				Directory.CreateDirectory(strApplicationDataPath);
			}

			string strLogPath = strApplicationDataPath + Path.DirectorySeparatorChar + "Log";
			
			if (!Directory.Exists(strLogPath))
			{
				Directory.CreateDirectory(strLogPath);
			}

			// The executable's folder is taken first, then its parent. For example,
			// ...\App\Restore\tool.exe gives appPath ...\App and the Update folder ...\App\Update.
			appPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
			DirectoryInfo dirInfo = Directory.GetParent(appPath);
			appPath = dirInfo.FullName;

			updatepath = appPath + Path.DirectorySeparatorChar + "Update";
			
			if (!Directory.Exists(updatepath))
			{
				Directory.CreateDirectory(updatepath);
			}

			si.Init();

			navigate_dir = (source, target) =>
			{
				string[] dirs = Directory.GetDirectories(source);
				foreach (var dir in dirs)
				{
					navigate_dir(dir, target + dir.Substring(dir.LastIndexOf(@"\")));
				}

				string[] files = Directory.GetFiles(source);
				foreach (var file in files)
				{
					string strfile = file.Substring(file.LastIndexOf(@"\"));
					if (File.Exists(file))
					{
						string CRC_Save = GetCRCFromFile(target + strfile);
						if (!CRC_Save.Equals(""))
						{
							if (!GetCRCFromFile(file).Equals(CRC_Save))
							{
								LogUtil.LogMessageToFile("CRC 정보 불일치_" + strfile.Split(new string[] { @"\" }, StringSplitOptions.None)[1]);
								File.Copy(target + strfile, source + strfile, true);
							}
						}
					}
					else
					{
						LogUtil.LogMessageToFile("파일 없음_" + strfile.Split(new string[] { @"\" }, StringSplitOptions.None)[1]);
						File.Move(target + strfile, source + strfile);
					}
				}
			};

		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			RestoreSuccess = false;

			Close();
		}

		/// <summary>
		/// UseIP in Server.ini chooses between the server name with i=0 and the IP with i=1. A GUID
		/// is added as a dummy value so each request body differs. The JSON reply is passed to
		/// SetServerInfoFromJSONString, and its result is returned.
		/// </summary>
		private bool GetSM5ServerInfo()
		{
			Util u = new Util();

			INI ini = new INI(this.strApplicationDataPath + Path.DirectorySeparatorChar + "Server.ini");
			bool isUseIp = ini.GetBoolean("Server", "UseIP");

			this.si.UseDomainDisable = isUseIp;

			string strUrl = "http://" + si.strSM5Server + "/scrapmaster/sm_service.php";
			string strData = "i=0" + "&dummy=" + u.MakeGUID();

			if(isUseIp)
			{
				strUrl = "http://" + si.strSM5ServerIP + "/scrapmaster/sm_service.php";
				strData = "i=1" + "&dummy=" + u.MakeGUID();
			}

			string strJson = this.si.GetHttpData(strUrl, strData, 1, false, 5000);

			return si.SetServerInfoFromJSONString(strJson);
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{

		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// This runs on the UI thread up to RunWorkerAsync. A failed server-info request, or a
		/// running main program, closes the window with RestoreSuccess false, so Window_Closing
		/// does not offer a relaunch.
		/// </summary>
		private void UpdateCheckAndExecute()
		{
			bool isGetSM5ServerInfo = this.GetSM5ServerInfo();

			if (!isGetSM5ServerInfo)
			{
				MessageBox.Show("서버정보를 받아오지 못했습니다. 인터넷 연결상태나 방화벽을 확인 바랍니다.\r\n\r\n(service.example 서버 연결 확인 바랍니다.)", "스크랩마스터 5"
					, MessageBoxButton.OK, MessageBoxImage.Warning);
				LogUtil.LogMessageToFile("서버정보를 받지 못해서 프로그램 종료");
				LogUtil.LogMessageToFile("----------------------");
				RestoreSuccess = false;

				this.Close();
				return;
			}

			param = "";

			LogUtil.LogMessageToFile("업데이트 버전 체크 시작");
			// No version info or no file from the server: nothing is restored, so it can't end as a success.
			if (!CheckNewVersion())
			{
				ErrCount++;
			}

			LogUtil.LogMessageToFile("유효성 검사 프로세스 시작");

			bool isProcessOpen = false;

			// Any process with that name counts, since the loop only tests whether the array is
			// non-empty. An exception while listing processes leaves isProcessOpen false, and the
			// restore goes ahead.
			try
			{
				Process[] ps = Process.GetProcessesByName("TelriTix");

				foreach (Process p in ps)
				{
					isProcessOpen = true;
					break;
				}
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}

			if (isProcessOpen)
			{
				LogUtil.LogMessageToFile("스크랩마스터5가 실행중이어서 업데이트 진행하지 못함");
				MessageBox.Show("스크랩마스터5가 실행중이어서 복구를 진행할 수 없습니다.\r\n"
					+ "실행중인 스크랩마스터5를 종료하시고 다시 시도해주세요."
					, "스크랩마스터5 복구 프로그램"
					, MessageBoxButton.OK, MessageBoxImage.Exclamation);

				RestoreSuccess = false;

				LogUtil.LogMessageToFile("----------------------");
				this.Close();
				return;
			}

			// For example, Version "X" with both Change strings empty gives " -Updated:X".
			param += " -Updated:" + Version;
			param += ChangeUpExe;
			param += ChangeZipDll;

			// Each archive takes two progress steps: one after its download passes the CRC check
			// and one after extraction. With 3 archives the bar runs from 0 to 6.
			progressUpdate.Maximum = colUpdateFile.Count * 2;
			progressUpdate.Value = 0;

			int CountCheckSum = colUpdateFile.Count * 2;
			tbMessage.Text = "압축파일 처리 중... (0/" + CountCheckSum.ToString() + ")";

			BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
			worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
			// Because the worker is started from the UI thread, ProgressChanged and
			// RunWorkerCompleted are raised back on it, which lets those handlers touch controls.
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Any nonzero ErrCount shows an error and leaves RestoreSuccess false. Close then always
		/// runs Window_Closing.
		/// </summary>
		void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (ErrCount.Equals(0))
			{
				RestoreSuccess = true;
			}
			else
			{
				CustomMessageBox.Show("복구가 정상적으로 완료되지 않았습니다."
					, "스크랩마스터5 복구 프로그램"
					, MessageBoxButton.OK, MessageBoxImage.Error, true);
			}
			Close();
		}

		/// <summary>
		/// Returns true only when the reply lists at least one file with both a name and a CRC. An
		/// empty or non-XML reply makes LoadXml throw, and the method returns false.
		/// </summary>
		bool CheckNewVersion()
		{
			this.tbMessage.Text = "버전 확인 중입니다...";
			bool isNewVersionExist = false;

			INI ini = new INI(updatepath + Path.DirectorySeparatorChar + "ver.ini");
			string strCurrentVersion = ini.GetString("Update", "CurrentVersion");
			bool ChangeUpdateFile = ini.GetBoolean("Update", "ChangeUpdateFile");

			string server = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/update/update_info.php";
			string queryString = "dummy=" + this.MakeGUID();
			if (TargetVersion != "")
			{
				// For example, a TargetVersion of "X" gives "version=X&dummy=" followed by 32 hex
				// digits.
				queryString = "version=" + TargetVersion + "&" + queryString;
			}

			string strXml = si.GetHttpData(server, queryString, 1, false, 10000);

			// The list is cleared before parsing, so a reply that fails to load leaves it empty.
			colUpdateFile.Clear();

			XmlDocument xml = new XmlDocument();

			try
			{
				xml.LoadXml(strXml);
				XmlElement root = xml.DocumentElement;

				// Version keeps its previous value when version_name is absent, and it is later
				// used in each download URL and in the relaunch arguments.
				XmlNode node = root.SelectSingleNode("/sm5_version/version_name");
				if (node != null)
				{
					Version = node.InnerText;
				}

				XmlNode nodeUpdateFileCount = root.SelectSingleNode("/sm5_version/update_file_count");

				XmlNodeList nodeList = root.SelectNodes("/sm5_version/update_files/update_file");

				foreach (XmlNode data in nodeList)
				{
					string fileName = "";
					string fileCRC = "";

					foreach (XmlNode ch in data.ChildNodes)
					{
						if (ch.Name == "file_name")
						{
							fileName = ch.InnerText;
						}
						else if (ch.Name == "file_crc")
						{
							// Upper-cased so it can be compared with the upper-cased local CRC
							// here and in worker_DoWork.
							fileCRC = ch.InnerText.ToUpper();
						}
					}

					if (fileName != "" && fileCRC != "")
					{
						// A copy already in the Update folder is only compared and logged. The
						// entry is queued and downloaded again in either case.
						try
						{
							string strUpdateFilePath = updatepath + Path.DirectorySeparatorChar + fileName;
							if (File.Exists(strUpdateFilePath))
							{
								string strCRC = GetCRCFromFile(strUpdateFilePath);
								strCRC = strCRC.ToUpper();
								if (!strCRC.Equals(""))
								{
									if (!fileCRC.Equals(strCRC))
									{
										LogUtil.LogMessageToFile("CRC 정보 불일치_" + fileName + " 저장 CRC : " + strCRC + " 원본 CRC : " + fileCRC);
									}
									else
									{
										LogUtil.LogMessageToFile("CRC 정보 일치_" + fileName + " 저장 CRC : " + strCRC + " 원본 CRC : " + fileCRC);
									}
								}

							}
						}
						catch(Exception e)
						{
							System.Diagnostics.Trace.WriteLine(e.Message);
						}

						UpdateFile uf = new UpdateFile(fileName, fileCRC);
						colUpdateFile.Add(uf);
					}
				}

				if (colUpdateFile.Count > 0)
				{
					isNewVersionExist = true;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
				return false;
			}

			return isNewVersionExist;
		}

		/// <summary>
		/// Handles colUpdateFile in order on the worker thread. A failure on one archive is logged
		/// and counted, and the loop continues with the next archive.
		/// </summary>
		void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The count is 1-based, so archive n reports step 2n-1 after a verified download and
			// 2n after extraction. For example, the second archive reports 3 and then 4.
			int procEntryCount = 1;

			WebClient wc = new WebClient();

			foreach (UpdateFile uf in colUpdateFile)
			{
				string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/update/update_file.php?version=" + Version + "&filename=" + uf.fileName + "&dummy=" + this.MakeGUID();
				string destfile = updatepath + Path.DirectorySeparatorChar + uf.fileName;

				try
				{
					// Any earlier copy is deleted first, so DownloadFile writes a fresh file.
					if (File.Exists(destfile))
					{
						File.Delete(destfile);
						Thread.Sleep(10);
					}

					wc.DownloadFile(url, destfile);
					// GetCRCFromFile returns lower-case hex, and uf.fileCRC was upper-cased, so
					// the local value is upper-cased as well. A mismatch throws into the catch
					// below, and that archive is not extracted.
					if (!GetCRCFromFile(destfile).ToUpper().Equals(uf.fileCRC))
					{
						throw new Exception("CRC 정보 불일치_" + uf.fileName + " 원본 CRC : " + uf.fileCRC);
					}
					(sender as BackgroundWorker).ReportProgress(procEntryCount * 2 - 1);


					Thread.Sleep(10);

					string savePath = appPath;

					// These two archives are unpacked under the Update folder and all others under
					// appPath. In both cases the target is a Temp subfolder, such as appPath\Temp.
					if (uf.fileName == "UpdateProgramFile.zip")
					{
						savePath = updatepath;
					}
					else if (uf.fileName == "ZipDll.zip")
					{
						savePath = updatepath;
					}

					savePath = savePath + Path.DirectorySeparatorChar + "Temp";

					if (!Directory.Exists(savePath))
					{
						Directory.CreateDirectory(savePath);
					}
					// Extract writes only into Temp. Zip_ExtractProgress, which runs after each
					// entry, decides whether that entry replaces the file under appPath.
					using (var zip = Ionic.Zip.ZipFile.Read(destfile))
					{
						zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(Zip_ExtractProgress);

						foreach (var entry in zip)
						{
							entry.Extract(savePath, ExtractExistingFileAction.OverwriteSilently);
						}
					}

					(sender as BackgroundWorker).ReportProgress(procEntryCount * 2);
					Thread.Sleep(10);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex.Message);
					LogUtil.LogMessageToFile(ex.Message);
					ErrCount++;
				}

				procEntryCount++;
			}
		}

		/// <summary>
		/// Runs on the worker thread and acts only after an entry has been written to
		/// e.ExtractLocation. It compares the installed copy under appPath with the CRC stored in
		/// the archive. When they differ, the installed copy is overwritten; when it is missing,
		/// the extracted file is moved in after its folder is created. Errors are caught and
		/// counted, so one bad entry does not stop the extraction.
		/// </summary>
		private void Zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
		{
			try
			{
				if (e.EventType.Equals(ZipProgressEventType.Extracting_AfterExtractEntry))
				{
					string ArchiveName = e.ArchiveName;
					string separator = "◆";
					string strKey;

					int idx = e.CurrentEntry.FileName.LastIndexOf("/");

					// The key is the archive name, then ◆, then the entry's folder, or the whole
					// name when it has no slash. For example, "bin/a.dll" in "x.zip" gives
					// "x.zip◆bin". The first hit stores 0, so the stored value is one less than
					// the entries seen.
					strKey = ArchiveName + separator + (idx.Equals(-1) ? e.CurrentEntry.FileName : e.CurrentEntry.FileName.Substring(0, e.CurrentEntry.FileName.LastIndexOf("/")));

					if (!dicExtractedEntryCount.ContainsKey(strKey))
					{
						dicExtractedEntryCount.Add(strKey, 0);
					}
					else
					{
						dicExtractedEntryCount[strKey] = dicExtractedEntryCount[strKey] + 1;
					}

					// Folder entries are counted above but never copied.
					if (e.CurrentEntry.IsDirectory) return;

					// Zip paths use '/', which becomes '\' to build Windows paths. For example,
					// "bin/a.dll" maps to appPath\bin\a.dll.
					string strfile = e.CurrentEntry.FileName.Replace("/", "\\");

					string strFilePath = this.appPath + Path.DirectorySeparatorChar + strfile;

					if (File.Exists(strFilePath))
					{
						string strCRC = GetCRCFromFile(strFilePath);

						// An empty CRC means the installed file could not be read. It is counted
						// as an error and left unrepaired.
						if (strCRC.Equals(""))
						{
							LogUtil.LogMessageToFile("읽기 에러_" + strfile);
							ErrCount++;
							return;
						}
						
						// Parsing 8 hex digits into an int makes values with the top bit set
						// negative. For example, "ffffffff" gives -1, which matches the int form
						// of Crc it is compared with.
						int nCRC_Save = Convert.ToInt32(strCRC, 16);
						// The hex text has no leading zeros, so it is padded to 8 digits for the
						// log only. For example, "ab12cd" becomes "00ab12cd".
						string strCRC_Update = Convert.ToString(e.CurrentEntry.Crc, 16);
						if (strCRC_Update.Length < 8)
						{
							int LackCnt = 8 - strCRC_Update.Length;
							for (int i = 0; i < LackCnt; i++)
							{
								strCRC_Update = "0" + strCRC_Update;
							}
						}

						if (!nCRC_Save.Equals(e.CurrentEntry.Crc))
						{
							LogUtil.LogMessageToFile("CRC 정보 불일치_" + strfile + " 저장 CRC : " + strCRC.ToUpper() + " 원본 CRC : " + strCRC_Update.ToUpper());
							// Overwrites the installed copy with the file just extracted into the
							// Temp folder.
							File.Copy(e.ExtractLocation + Path.DirectorySeparatorChar + strfile, this.appPath + Path.DirectorySeparatorChar + strfile, true);
							LogUtil.LogMessageToFile("파일 " + strfile + " 가 복구 성공");
						}
						else
						{
							LogUtil.LogMessageToFile("CRC 정보 일치_" + strfile + " 저장 CRC : " + strCRC.ToUpper() + " 원본 CRC : " + strCRC_Update.ToUpper());
						}
					}
					else
					{
						LogUtil.LogMessageToFile("파일 없음_" + strfile);
						if (!Directory.Exists(Path.GetDirectoryName(this.appPath + Path.DirectorySeparatorChar + strfile)))
						{
							Directory.CreateDirectory(Path.GetDirectoryName(this.appPath + Path.DirectorySeparatorChar + strfile));
						}

						// Unlike the copy above, Move takes the file out of the Temp folder.
						File.Move(e.ExtractLocation + Path.DirectorySeparatorChar + strfile, this.appPath + Path.DirectorySeparatorChar + strfile);
						LogUtil.LogMessageToFile("파일 " + strfile + " 가 복구 성공");
					}
				}
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
				LogUtil.LogMessageToFile(ex.Message);
				ErrCount++;
			}
		}

		/// <summary>
		/// ProgressPercentage carries the step count from 1 to 2n, not a percentage. Maximum is
		/// also 2n, so Value maps directly.
		/// </summary>
		void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressUpdate.Value = e.ProgressPercentage;

			
			int tot = colUpdateFile.Count * 2;
			int cur = e.ProgressPercentage;

			this.tbMessage.Text = "복구 진행 중... (" + cur.ToString() + "/" + tot.ToString() + ")";
		}

		/// <summary>
		/// Returns 32 hex digits without dashes, used as a dummy value so that each request
		/// differs.
		/// </summary>
		public string MakeGUID()
		{
			return Guid.NewGuid().ToString().Replace("-", "");
		}

		/// <summary>
		/// Returns the CRC32 hash as lower-case hex, two digits per hash byte. It returns an empty
		/// string when the file is missing or cannot be read, and callers treat empty as unknown.
		/// </summary>
		public string GetCRCFromFile(string strPath)
		{
			try
			{
				if (File.Exists(strPath))
				{
					CRC32 crc32 = new CRC32();
					string strReturn = string.Empty;

					using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						byte[] bytCheckSum = crc32.ComputeHash(fs);
						foreach (byte chkSum in bytCheckSum)
						{
							strReturn += chkSum.ToString("x2");
						}
						fs.Close();
					}

					return strReturn;
				}
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			return "";
		}

		/// <summary>
		/// Closing this window ends the whole application.
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			Application.Current.Shutdown();
		}

		/// <summary>
		/// Every close path ends here, including the early returns in UpdateCheckAndExecute and the
		/// close button. Only a successful restore offers the relaunch, which passes param as the
		/// arguments.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (RestoreSuccess)
			{
				if (CustomMessageBox.Show("복구가 정상적으로 완료되었습니다. 스크랩마스터를 실행하시겠습니까?", "스크랩마스터5 복구 프로그램"
					, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
				{
					LogUtil.LogMessageToFile("스크랩마스터 메인 프로그램 실행");
					ProcessStartInfo psi = new ProcessStartInfo(this.appPath + Path.DirectorySeparatorChar + "TelriTix.exe");
					psi.WindowStyle = ProcessWindowStyle.Normal;
					psi.Arguments = this.param;
					Process.Start(psi);
					LogUtil.LogMessageToFile("복구 프로그램 종료");
				}
				else
				{
					LogUtil.LogMessageToFile("메인 프로그램 실행하지 않고 검사 프로그램 종료");
				}
				LogUtil.LogMessageToFile("----------------------");
			}
			else
			{
				LogUtil.LogMessageToFile("메인 프로그램 실행하지 않고 검사 프로그램 종료");
				LogUtil.LogMessageToFile("----------------------");
			}
		}

		/// <summary>
		/// When Server.ini already holds today's date in the same yyyyMMdd format, the method goes
		/// straight to UpdateCheckAndExecute. Otherwise it checks the URLs in ConCheck.ini on a
		/// worker. A CheckServerCount of 0 returns without starting the update.
		/// </summary>
		private void CheckAllServerConnection()
		{
			INI iniSM5 = new INI(this.strApplicationDataPath + Path.DirectorySeparatorChar + "Server.ini");
			string strLastCheckDate = iniSM5.GetString("ConCheck", "LastCheckDate");

			if (DateTime.Today.ToString("yyyyMMdd").Equals(strLastCheckDate))
			{
				this.UpdateCheckAndExecute();
				return;
			}

			try
			{
				INI iniConCheck = new INI(this.appPath + Path.DirectorySeparatorChar + "ConCheck.ini");
				int nCheckCont = iniConCheck.GetInteger("Check", "CheckServerCount");

				if (nCheckCont == 0)
				{
					return;
				}

				LogUtil.ConCheckLogMessageToFile("--------------------------------------------------------");
				LogUtil.ConCheckLogMessageToFile("서버 연결 테스트 시작");

				this.progressUpdate.Maximum = nCheckCont;

				this.tbMessage.Text = "서버 연결 테스트 중... (0/" + nCheckCont.ToString() + ")";

				BackgroundWorker worker = new BackgroundWorker();
				worker.WorkerReportsProgress = true;

				worker.DoWork += new DoWorkEventHandler(server_check_worker_DoWork);
				worker.ProgressChanged += new ProgressChangedEventHandler(server_check_worker_ProgressChanged);
				worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(server_check_worker_RunWorkerCompleted);
				worker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				LogUtil.ConCheckLogMessageToFile(ex.Message + " (Error Code : " + ex.HResult.ToString() + ")");
				LogUtil.ConCheckLogMessageToFile(" - HelpLink : " + ex.HelpLink);
				LogUtil.ConCheckLogMessageToFile(" - Source : " + ex.Source);
				LogUtil.ConCheckLogMessageToFile(" - StackTrace  : " + ex.StackTrace);
				LogUtil.ConCheckLogMessageToFile(" - TargetSite  : " + ex.TargetSite);

				LogUtil.ConCheckLogMessageToFile("서버 연결 테스트 종료");
				LogUtil.ConCheckLogMessageToFile("--------------------------------------------------------");
			}
		}

		/// <summary>
		/// Reads the keys CheckServerAPI_01, CheckServerAPI_02 and so on, since D2 pads to two
		/// digits. Blank keys are skipped and report no progress. A server passes only when the
		/// trimmed reply is exactly "Active"; any other reply or exception adds its host to
		/// listFailServer once.
		/// </summary>
		private void server_check_worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				INI iniConCheck = new INI(this.appPath + Path.DirectorySeparatorChar + "ConCheck.ini");
				this.check_count = iniConCheck.GetInteger("Check", "CheckServerCount");

				for (int i = 1; i <= this.check_count; i++)
				{
					string strKey = "CheckServerAPI_" + i.ToString("D2");
					string strURL = iniConCheck.GetString("Check", strKey);

					if (strURL == "")
					{
						continue;
					}

					string strDomain = strURL;
					strDomain = strDomain.Replace("http://", "");
					strDomain = strDomain.Substring(0, strDomain.IndexOf("/"));

					try
					{
						string strCheckResult = this.si.GetHttpData(strURL, "", 0, false, 2000);

						if (strCheckResult.Trim() == "Active")
						{
							LogUtil.ConCheckLogMessageToFile(strURL + " : Connection Success");
						}
						else
						{
							LogUtil.ConCheckLogMessageToFile(strURL + " : Connection Fail");
							LogUtil.ConCheckLogMessageToFile(" - Response : " + strCheckResult);

							if (!this.listFailServer.Contains(strDomain))
							{
								this.listFailServer.Add(strDomain);
							}
						}
					}
					catch (Exception ex)
					{
						if (!this.listFailServer.Contains(strDomain))
						{
							this.listFailServer.Add(strDomain);
						}

						LogUtil.ConCheckLogMessageToFile(ex.Message + " (Error Code : " + ex.HResult.ToString() + ")");
						LogUtil.ConCheckLogMessageToFile(" - CheckServerAPI : " + strURL);
						LogUtil.ConCheckLogMessageToFile(" - HelpLink : " + ex.HelpLink);
						LogUtil.ConCheckLogMessageToFile(" - Source : " + ex.Source);
						LogUtil.ConCheckLogMessageToFile(" - StackTrace  : " + ex.StackTrace);
						LogUtil.ConCheckLogMessageToFile(" - TargetSite  : " + ex.TargetSite);
					}

					(sender as BackgroundWorker).ReportProgress(i);
					Thread.Sleep(10);
				}
			}
			catch (Exception ex)
			{
				LogUtil.ConCheckLogMessageToFile(ex.Message + " (Error Code : " + ex.HResult.ToString() + ")");
				LogUtil.ConCheckLogMessageToFile(" - HelpLink : " + ex.HelpLink);
				LogUtil.ConCheckLogMessageToFile(" - Source : " + ex.Source);
				LogUtil.ConCheckLogMessageToFile(" - StackTrace  : " + ex.StackTrace);
				LogUtil.ConCheckLogMessageToFile(" - TargetSite  : " + ex.TargetSite);

				return;
			}
			finally
			{
				LogUtil.ConCheckLogMessageToFile("서버 연결 테스트 종료");
				LogUtil.ConCheckLogMessageToFile("--------------------------------------------------------");
			}
		}

		private void server_check_worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressUpdate.Value = e.ProgressPercentage;

			int nCurCheckCount = e.ProgressPercentage;

			this.tbMessage.Text = "서버 연결 테스트 중... (" + nCurCheckCount.ToString() + "/" + this.check_count.ToString() + ")";
		}

		/// <summary>
		/// Lists the unreachable hosts, one per line after three spaces. In both branches it then
		/// continues into UpdateCheckAndExecute unless an exception is thrown here first.
		/// </summary>
		private void server_check_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				INI iniSM5 = new INI(this.strApplicationDataPath + Path.DirectorySeparatorChar + "Server.ini");

				if (this.listFailServer.Count > 0)
				{
					string strMsg = "아래 서버와의 연결이 원활하지 않아서 스크랩마스터가 정상적으로 동작하지 않을 수 있습니다.";
					strMsg += "\r\n";
					strMsg += "인터넷 연결 혹은 내부 보안시스템에 의한 차단을 확인 바랍니다.";
					strMsg += "\r\n";
					strMsg += "\r\n";

					foreach (string item in this.listFailServer)
					{
						strMsg += "   " + item;
						strMsg += "\r\n";
					}

					strMsg += "\r\n";
					strMsg += "문의사항이 있으시면 02-555-0100 로 연락 부탁드립니다.";

					MessageBox.Show(strMsg, "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				else
				{
					// 정상적으로 처리된 경우에만 저장
					// 중간에 실패된 경우 다시 원함할 때까지 체크 됨
					DateTime today = DateTime.Now;
					string strCheckDate = today.ToString("yyyyMMdd");
					string strCheckTime = today.ToString("HHmmss");

					iniSM5.SetString("ConCheck", "LastCheckDate", strCheckDate);
					iniSM5.SetString("ConCheck", "LastCheckTime", strCheckTime);
				}

				this.UpdateCheckAndExecute();
			}
			catch (Exception Exc)
			{
				Trace.WriteLine(Exc.Message);
				return;
			}
		}

		private void btn_start_Click(object sender, RoutedEventArgs e)
		{
			// Disabled first, so a second click cannot start another run while this one is in
			// progress.
			this.btn_start.IsEnabled = false;

			this.UpdateCheckAndExecute();
		}
	}

	/// <summary>
	/// Describes one archive listed by the server: its name under the Update folder and its
	/// expected CRC in upper-case hex.
	/// </summary>
	public class UpdateFile
	{
		public string fileName;
		public string fileCRC;

		public UpdateFile(string _fileName, string _fileCRC)
		{
			fileName = _fileName;
			fileCRC = _fileCRC;
		}
	}
}
