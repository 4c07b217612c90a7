/*
 * Lists backup copies of the search info file and restores a chosen one. The constructor derives
 * the backup folder from window.li.strBackupPath and window.ui.strID and the live file path from
 * the app data folder. It creates the folder if needed and fills lstBackupFileData through
 * GetFileList, which binds the list to the list view. The context-menu delete and the restore
 * button then act on items of that list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Effects;
using System.Diagnostics;

namespace TelriTix
{
    public partial class SearchInfoBackupFileWindow : Window
    {
        MainWindow window;

        string BackupFolder = "";
        string oldSearchinfoFile = "";

        List<SearchInfoBackupFileData> lstBackupFileData = new List<SearchInfoBackupFileData>();

        public SearchInfoBackupFileWindow(MainWindow _window)
        {
            try
            {
                DevExpress.Xpf.Core.Theme myTheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                myTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, myTheme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            string appDataPath = new Util().GetAppDataPath();

            window = _window;
            this.BackupFolder = window.li.strBackupPath + System.IO.Path.DirectorySeparatorChar + window.ui.strID + System.IO.Path.DirectorySeparatorChar + "SearchInfoBackup";
            this.oldSearchinfoFile = appDataPath + System.IO.Path.DirectorySeparatorChar + "SearchInfo_" + window.ui.strID + ".ini";
    

            // Creating a missing folder lets Directory.GetFiles in GetFileList run without
            // throwing on first use.
            DirectoryInfo di = new DirectoryInfo(BackupFolder);
            if (!di.Exists)
            {
                di.Create();
            }

            this.GetFileList();

        }

        
        private void GetFileList()
        {
            foreach(string filepath in Directory.GetFiles(BackupFolder))
            {
                // Only names exactly 18 characters long are considered. SearchInfoBackupFileData
                // reads a timestamp from the first 14 characters and marks a bad name with an
                // empty FilePath, and such entries are dropped here.
                if(System.IO.Path.GetFileName(filepath).Length == 18)
                {
                    SearchInfoBackupFileData backupFile = new SearchInfoBackupFileData(filepath);
                    if(backupFile.FilePath != "")
                    {
                        lstBackupFileData.Add(backupFile);
                    }
                }
            }

            lstBackupFileData.Sort(new SearchInfoBackupFileDataDateTimeComparer());

            this.lvSearchInfoBackupFiles.ItemsSource = lstBackupFileData;
        }


        private void DelFile_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked menu item's DataContext is the row it was opened on; anything other
                // than a SearchInfoBackupFileData is ignored.
                var row = ((MenuItem)e.OriginalSource).DataContext;
                if (row == null)
                    return;

                if (row is SearchInfoBackupFileData)
                {
                    // The file is deleted before the list entry is removed, so if the delete
                    // throws, the entry stays listed.
                    File.Delete(((SearchInfoBackupFileData)row).FilePath);
                    lstBackupFileData.Remove((SearchInfoBackupFileData)row);

                    // List<T> raises no change notifications, so ItemsSource is cleared and
                    // reassigned to make the view show the removal.
                    this.lvSearchInfoBackupFiles.ItemsSource = null;
                    this.lvSearchInfoBackupFiles.ItemsSource = lstBackupFileData;
                }


            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            try
            { 
                SearchInfoBackupFileData backup = (SearchInfoBackupFileData)lvSearchInfoBackupFiles.SelectedItem;
                if (backup != null)
                {
                    // Overwrites the live search info file with the selected backup; if the copy
                    // fails, the catch only traces and the dialog stays open with no result.
                    File.Copy(backup.FilePath, this.oldSearchinfoFile, true);
                    this.DialogResult = true;
                    CustomMessageBox.Show(backup.OldSearchInfoDateTimeString + "로 복구가 완료되었습니다.", Default.MESSAGEBOX_HEADER, true);
                    this.Close();
                }
                else
                {
                    CustomMessageBox.Show("복구 대상을 선택해 주시기 바랍니다.", Default.MESSAGEBOX_HEADER, true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = false;
        }

    }
}
