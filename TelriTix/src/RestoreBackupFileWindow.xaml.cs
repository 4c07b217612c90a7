/*
 * Lists the backup files in ScrapBackUpUtil.BackupFolder and lets the user either delete one from
 * a context menu or restore the selected one. The constructor applies the theme, builds the
 * controls and then calls GetFileList, which needs lvBackupFiles to exist because it sets its
 * ItemsSource. Restore asks for confirmation before it calls ScrapBackUpUtil.RestoreBackup.
 * Failures go to the trace, and load and restore failures also go to the log file with the HRESULT
 * in hex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// ScrapBackUpUtil 이 사용자별 Backup 폴더에 yyyyMMddHHmmss 이름으로 남긴 작업 백업을 보여주고,
    /// 고른 백업을 ScrapBackUpUtil.RestoreBackup 으로 연다. 복구하면 DialogResult 가 true.
    /// </summary>
    public partial class RestoreBackupFileWindow : Window
    {
        MainWindow mainWindow;

        /// <summary>
        /// GetFileList clears and refills this one list instance, so lvBackupFiles always shows
        /// this list.
        /// </summary>
        List<SearchInfoBackupFileData> lstBackupFileData = new List<SearchInfoBackupFileData>();

        public RestoreBackupFileWindow(MainWindow _mainWindow)
        {
            // If the theme fails to load, the error is only traced and the window still opens with
            // its default look.
            try
            {
                DevExpress.Xpf.Core.Theme myTheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                myTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, myTheme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            mainWindow = _mainWindow;

            // If reading the folder fails, the list is left empty or partly filled, but the window
            // still opens.
            try
            {
                GetFileList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "RestoreBackupFileWindow Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        /// <summary>
        /// 이름이 저장 시각(14자리)인 파일만, 최근 것부터
        /// </summary>
        private void GetFileList()
        {
            // Clearing first stops entries from being doubled when the list is rebuilt after a
            // delete.
            lstBackupFileData.Clear();

            if (Directory.Exists(ScrapBackUpUtil.BackupFolder))
            {
                foreach (string filepath in Directory.GetFiles(ScrapBackUpUtil.BackupFolder))
                {
                    // Only names exactly 14 characters long pass this check, so a name that has an
                    // extension is skipped.
                    if (Path.GetFileName(filepath).Length == 14)
                    {
                        SearchInfoBackupFileData backupFile = new SearchInfoBackupFileData(filepath);
                        // An entry whose FilePath comes back empty is left out of the list.
                        if (backupFile.FilePath != "")
                            lstBackupFileData.Add(backupFile);
                    }
                }
            }

            lstBackupFileData.Sort(new SearchInfoBackupFileDataDateTimeComparer());

            // Setting ItemsSource to null first makes the list view read the same List instance
            // again, since a plain List raises no change notifications.
            lvBackupFiles.ItemsSource = null;
            lvBackupFiles.ItemsSource = lstBackupFileData;
        }

        private void DelFile_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu item's DataContext is the backup row that the context menu was opened
                // on.
                var clickedItem = ((MenuItem)e.OriginalSource).DataContext;
                if (clickedItem is SearchInfoBackupFileData)
                {
                    // The list is reloaded only after the delete succeeds; a failed delete is
                    // traced and the list stays as it was.
                    File.Delete(((SearchInfoBackupFileData)clickedItem).FilePath);
                    GetFileList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void Restore()
        {
            SearchInfoBackupFileData backup = lvBackupFiles.SelectedItem as SearchInfoBackupFileData;
            if (backup == null)
            {
                CustomMessageBox.Show("복구 대상을 선택해 주시기 바랍니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            if (MessageBoxResult.Yes != CustomMessageBox.Show(backup.OldSearchInfoDateTimeString + " 작업으로 복구하시겠습니까?\r\n현재 작업 내용은 초기화됩니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo))
                return;

            // DialogResult is set, which closes the dialog, only when RestoreBackup reports
            // success; otherwise the window stays open.
            if (ScrapBackUpUtil.RestoreBackup(backup.FilePath))
            {
                DialogResult = true;
            }
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Restore();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "RestoreBackupFileWindow Restore Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void lvBackupFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click takes the same path as the button, including the confirmation and the
            // error logging.
            btnRestore_Click(sender, e);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
