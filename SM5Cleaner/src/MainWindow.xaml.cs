/*
 * Deletes aged files under the per-user application data folder and then closes the window, all
 * from the constructor on the UI thread. The constructor first kills other running instances of
 * this program, then parses one pipe-separated command-line argument into target folders and
 * retention periods. Each folder is walked recursively by GetSubDir, which handles subfolders
 * before the folder's own files and hands each file to CleanOldFile for the age or extension
 * check. A folder is then removed if it has become empty, unless its path contains a Log segment.
 * Retention thresholds are instance fields that the constructor sets before any walk starts.
 */
namespace SM5Cleaner
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Diagnostics;
    using System.Windows.Threading;
    using System.Runtime.InteropServices;
    using System.Collections.ObjectModel;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Captured once, at midnight of the current day, so file ages are measured from midnight
        /// rather than from the current time.
        /// </summary>
        DateTime dateToday = DateTime.Today;
        string strParam = "";
        int nDelayTime = 10;   //<== 10 msec
        /// <summary>
        /// Retention for files outside Log folders; CleanOldFile deletes a file when its whole-day
        /// age reaches this value minus one.
        /// </summary>
        int nDelTerm = 10;
        int nLogDelTerm = 30;
        /// <summary>
        /// When non-empty, a folder with this name is also cleaned, using the same rules as the
        /// fixed folders.
        /// </summary>
        string userID = "";

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentProcessId();

        public MainWindow()
        {
            InitializeComponent();

            // Kills other instances before any folder is touched, so only this instance walks the
            // folders.
            ResetProcess("SM5Cleaner");

            string[] arguments = Environment.GetCommandLineArgs();
            if (arguments.Length > 1)
            {
                // Only the first argument is read; any later ones are ignored.
                strParam = arguments[1];
            }

            string strTargetDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar +
                "Fennevel" + Path.DirectorySeparatorChar + "TelriTix" + Path.DirectorySeparatorChar;

            ObservableCollection<string> lstTargetDir = new ObservableCollection<string>();
            // RemoveEmptyEntries drops empty segments, so "7||abc" yields two parts and takes the
            // single-folder branch below, with "7" read as a folder name.
            string[] splitParam = strParam.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            if (splitParam.Length == 2)
            {
                strTargetDir = strTargetDir + splitParam[0] + Path.DirectorySeparatorChar;
                // Convert.ToInt32 throws on non-numeric text, and nothing here catches it, so the
                // constructor fails.
                nDelTerm = Convert.ToInt32(splitParam[1]);

                lstTargetDir.Clear();
                lstTargetDir.Add(strTargetDir);

                foreach (var item in lstTargetDir)
                {
                    GetSubDir(item);
                }
            }
            else
            {
				// With one part, only nDelTerm is set; with three or more, the second part sets
				// the log term and the third names a user folder.
				if (splitParam.Length > 0)
				{
					nDelTerm = Convert.ToInt32(splitParam[0]);
				}

				if (splitParam.Count() > 2)
				{
					nLogDelTerm = Convert.ToInt32(splitParam[1]);
					userID = splitParam[2];
				}

				string strTargetDir1 = strTargetDir + "Article" + Path.DirectorySeparatorChar;
                string strTargetDir2 = strTargetDir + "Backup" + Path.DirectorySeparatorChar;
                string strTargetDir3 = strTargetDir + "Page" + Path.DirectorySeparatorChar;
                string strTargetDir4 = strTargetDir + "ScrapArticle" + Path.DirectorySeparatorChar;
                string strTargetDir5 = strTargetDir + "Temp" + Path.DirectorySeparatorChar;
                string strTargetDir6 = strTargetDir + "Log" + Path.DirectorySeparatorChar;

                lstTargetDir.Add(strTargetDir1);
                lstTargetDir.Add(strTargetDir2);
                lstTargetDir.Add(strTargetDir3);
                lstTargetDir.Add(strTargetDir4);
                lstTargetDir.Add(strTargetDir5);
                lstTargetDir.Add(strTargetDir6);

                if (userID != "")
                {
                    string strTargetDir7 = strTargetDir + userID + Path.DirectorySeparatorChar;
                    lstTargetDir.Add(strTargetDir7);
                }

                // Folders that do not exist are skipped by the Exists check in GetSubDir.
                foreach (var item in lstTargetDir)
                {
                    GetSubDir(item);
                }
            }

            this.Close();
        }

        /// <summary>
        /// Recurses into children first, so subfolders emptied by the walk are already gone when
        /// this folder's emptiness is checked.
        /// </summary>
        private void GetSubDir(string targetDir)
        {
            if (Directory.Exists(targetDir))
            {
                string[] dirs = Directory.GetDirectories(targetDir);

                if (dirs.Count() != 0)
                {
                    foreach (string dir in dirs)
                    {
                        if (Directory.Exists(dir))
                        {
                            GetSubDir(dir);
                        }
                    }
                }

                DirectoryInfo dInfo = new DirectoryInfo(targetDir);

                FileInfo[] fInfoes = dInfo.GetFiles("*.*");
                if (fInfoes.Count() != 0)
                {
                    foreach (FileInfo fInfo in fInfoes)
                    {
                        if (fInfo.Exists)
                        {
                            CleanOldFile(fInfo);
                        }
                    }
                }

                // Listings are read again after the deletions above, so the emptiness test
                // reflects the current state of the folder.
                FileInfo[] fInfoes2 = dInfo.GetFiles("*.*");
                DirectoryInfo[] dInfoes = dInfo.GetDirectories();
                // The backslash-delimited match keeps any folder whose path contains a Log
                // segment.
                if (fInfoes2.Count() == 0 && dInfoes.Count() == 0 && dInfo.FullName.IndexOf("\\Log\\") == -1)
                {
                    try
                    {
                        dInfo.Delete();
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Example with the default term 10: a file written ten calendar days ago at 15:00 is 9
        /// days 9 hours old, so Days is 9 and it is deleted. A file written nine days ago has Days
        /// 8 and is kept.
        /// </summary>
        private void CleanOldFile(FileInfo fInfo)
        {
            TimeSpan timeGap = dateToday - fInfo.LastWriteTime;

            if (fInfo.FullName.IndexOf("\\Log\\") == -1)
            {
                // Outside Log folders, .gamma files are deleted regardless of age.
                if (fInfo.Extension == ".gamma")
                {
                    try
                    {
                        Console.WriteLine("FILE : " + fInfo.FullName);

                        fInfo.Delete();
                        // Runs an empty delegate at idle priority, which first lets pending
                        // higher-priority dispatcher work run.
                        this.Dispatcher.Invoke(delegate { }, DispatcherPriority.ApplicationIdle);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    // Waits nDelayTime milliseconds after every attempt, including failed ones.
                    Thread.Sleep(nDelayTime);
                }
                else if (timeGap.Days >= nDelTerm - 1)
                {
                    try
                    {
                        Console.WriteLine("FILE : " + fInfo.FullName);

                        fInfo.Delete();
                        this.Dispatcher.Invoke(delegate { }, DispatcherPriority.ApplicationIdle);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    Thread.Sleep(nDelayTime);
                }
            }
            else
            {
                // Inside Log folders, only age counts, judged against nLogDelTerm; .gamma files
                // get no special handling there.
                if (timeGap.Days >= nLogDelTerm - 1)
                {
                    try
                    {
                        Console.WriteLine("FILE : " + fInfo.FullName);

                        fInfo.Delete();
                        this.Dispatcher.Invoke(delegate { }, DispatcherPriority.ApplicationIdle);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    Thread.Sleep(nDelayTime);
                }
            }
        }

        /// <summary>
        /// Matches the exact process name, without extension. The catch wraps the whole loop, so
        /// one failed Kill stops the remaining matches from being killed.
        /// </summary>
        private void ResetProcess(string strProcessName)
        {
            try
            {
                Process[] process_list = Process.GetProcesses();
                foreach (Process process in process_list)
                {
                    if (process.ProcessName == strProcessName)
                    {
                        if(process.Id != GetCurrentProcessId())
                        {
                            process.Kill();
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
}
