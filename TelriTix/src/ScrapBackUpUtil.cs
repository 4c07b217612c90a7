/*
 * Keeps timestamped backups of the scrap data in a per-user folder and reopens them on request.
 * AddBackup records a pending save and its time, and on first use it creates the folder and a
 * one-second DispatcherTimer. Each tick writes one file once the latest request is at least two
 * seconds old. The two restore methods open a file into the main window, post WM_THREAD_STOP and
 * optionally report updated paper articles. The static fields SaveTime, AddMessage and the timer
 * link AddBackup, the tick and the Start/Stop methods.
 */
using log4net.Repository.Hierarchy;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Threading;

namespace TelriTix
{
    public static class ScrapBackUpUtil
    {
        #region property
        public static bool bAddScrapBackup { get; private set; } = true;
        /// <summary>
        /// Rescans the application's open windows on every access and returns the first MainWindow,
        /// or null if none is open.
        /// </summary>
        static MainWindow window
        {
            get
            {
                foreach (object obj in System.Windows.Application.Current.Windows)
                {
                    if (obj is MainWindow)
                    {
                        return obj as MainWindow;
                    }
                }
                return null;
            }
        }
        public static string BackupFolder { get { return window.li.strBackupPath + @"\" + window.ui.strID + @"\"; } }
        #endregion
        public static void RestoreLastBackup()
        {
            try
            {
                // A missing folder throws here, and an empty one makes Last throw; both end in the
                // catch below.
                string[] aFile = Directory.GetFiles(BackupFolder);
                // Opens whichever entry comes last in the GetFiles result.
                window.XmlOpenTo5mf(Enumerable.Last(aFile), true, false, false, false);
                // Posted only after the open succeeds; the catch posts it as well, so the stop
                // message goes out on either path.
                Util.SendMessage(window.send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);

                if (window.setting.EnablePaperArticleUpdateCheck)
                {
                    string sMsg = window.scrapData.CheckPaperArticleUpdated(0);
                    if (sMsg != "")
                        CustomMessageBox.Show(sMsg, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                }
            }
            catch (Exception ex)
            {
                Util.SendMessage(window.send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                CustomMessageBox.Show("복구 파일을 찾지 못하였습니다.\r\n" + BackupFolder, Default.MESSAGEBOX_HEADER, true);
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Opens the backup file chosen in RestoreBackupFileWindow as RestoreLastBackup opens the
        /// newest one; false when it could not be opened.
        /// </summary>
        public static bool RestoreBackup(string strFilePath)
        {
            try
            {
                window.XmlOpenTo5mf(strFilePath, true, false, false, false);
                Util.SendMessage(window.send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);

                if (window.setting.EnablePaperArticleUpdateCheck)
                {
                    string sMsg = window.scrapData.CheckPaperArticleUpdated(0);
                    if (sMsg != "")
                        CustomMessageBox.Show(sMsg, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                Util.SendMessage(window.send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                CustomMessageBox.Show("복구 파일을 열지 못하였습니다.\r\n" + strFilePath, Default.MESSAGEBOX_HEADER, true);
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }
        public static void AddBackup()
        {
            try
            {
                // Skips the backup when nothing needs saving. The page, temp box and canvas must
                // all be empty, and the scrap list must be empty or cloud sync must be on. For
                // example, with sync on and five list articles but nothing else, the method
                // returns.
                if (window.scrapData.colOnScrapPageArticle.Count == 0)
                {
                    if (window.scrapData.colScrapArticle.Count == 0 || window.setting.ScrapListCloudSyncEnable)
                    {
                        if (window.scrapData.colScrapTempBoxArticle.Count == 0 && window.scrapData.colOnScrapCanvasArticle.Count == 0)
                        {
                            return;
                        }
                    }
                }
                // Each call resets SaveTime, so rapid calls merge into one save made two seconds
                // after the last of them.
                AddMessage = true;
                SaveTime = DateTime.Now;
                // The folder and timer are created only once; later calls just renew the pending
                // request.
                if (timerSaveBackupFile == null)
                {
                    if (!Directory.Exists(BackupFolder))
                    {
                        Directory.CreateDirectory(BackupFolder);
                    }
                    timerSaveBackupFile = new DispatcherTimer();
                    timerSaveBackupFile.Interval = TimeSpan.FromMilliseconds(1000d);
                    timerSaveBackupFile.Tick += new EventHandler((s, e) =>
                    {
                        if (!bAddScrapBackup || !AddMessage)
                        {
                            return;
                        }
                        if (ScrapPageUtil.IsLoadingWindow)
                        {
                            // Leaves the request pending while the loading window is shown, so a
                            // later tick saves it.
                            AddMessage = true;
                            return;
                        }
                        // Checks again at save time, because the collections may have emptied
                        // since the request was made.
                        if (window.scrapData.colOnScrapPageArticle.Count == 0 && window.scrapData.colScrapArticle.Count == 0 && window.scrapData.colScrapTempBoxArticle.Count == 0 && window.scrapData.colOnScrapCanvasArticle.Count == 0)
                        {
                            return;
                        }
                        // Example: calls at 10:00:00 and 10:00:01.5, then a tick at 10:00:03 sees
                        // 1.5 s and waits. A tick at 10:00:04 saves a file named from 10:00:01.
                        if ((DateTime.Now - SaveTime).TotalSeconds < 2.0)
                        {
                            return;
                        }
                        // The name comes from the request time, not the save time, at one-second
                        // resolution.
                        string fileName = SaveTime.ToString("yyyyMMddHHmmss");

                        // When saving fails, AddMessage stays true, so the next tick tries again.
                        if (!FileSaveWindow.XmlSaveTo5mf(BackupFolder + fileName, true))
                        {
                            return;
                        }
                        AddMessage = false;
                        return;
                    });
                    timerSaveBackupFile.Start();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Does nothing until AddBackup has created the timer.
        /// </summary>
        public static void StopBackupTimer()
        {
            if (timerSaveBackupFile != null && timerSaveBackupFile.IsEnabled)
            {
                timerSaveBackupFile.Stop();
            }
        }
        public static void StartBackupTimer()
        {
            if (timerSaveBackupFile != null && !timerSaveBackupFile.IsEnabled)
            {
                timerSaveBackupFile.Start();
            }
        }
        /// <summary>
        /// Time of the latest AddBackup request; the tick measures the two-second wait from it.
        /// </summary>
        private static DateTime SaveTime = DateTime.Now;
        private static DispatcherTimer timerSaveBackupFile = null;
        /// <summary>
        /// True while a backup request is waiting to be written.
        /// </summary>
        private static bool AddMessage = false;
    }
}
