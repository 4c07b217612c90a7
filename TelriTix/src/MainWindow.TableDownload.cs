/*
 * Keeps a local table template set in step with a server and opens zipped scrap files in the
 * background. DownloadData asks the server for the CRC of Table.ini and stops early if the local
 * copy matches. Otherwise it downloads Table.ini and then Table.zip, checks each against a server
 * CRC, and extracts the verified zip into the template folder. XmlOpenBackground unpacks a scrap
 * archive into a new temp folder, copies missing images into the scrap article folder, opens the
 * extracted ScrapData.5mf and posts a WM_USER message. Both extraction loops pass every entry
 * through IsEntryInsideFolder and skip any entry that resolves outside the target folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Net;
using Ionic.Zip;
using System.Windows.Forms.Integration;
using Spire.Pdf;
using Microsoft.Web.WebView2.Core;
using System.Net.Http;
using System.Windows.Media.TextFormatting;

namespace TelriTix
{
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        public class SearchTitleTemplate
        {
            public string strA { get; set; } // 검색기사제목 형식 1번의 첫번째 줄
            public string strB { get; set; } // 검색기사제목 형식 1번의 두번째 줄
            public string strC { get; set; } // 검색기사제목 형식 2번의 첫번째 줄 (두번째줄 약식임)
        }
        public delegate bool OnKeyUpSignalInputHandler(bool bSignal);
        public enum OfficeComponent { Word, Excel, PowerPoint, Outlook };

        private static string webSaveFilePath = "";

        /// <summary>
        /// Returns true only when the entry, with '/' turned into the platform separator, resolves
        /// under the base folder. For example, base "C:\T" and entry "../x.ini" resolve to
        /// "C:\x.ini", so the result is false. Any exception, such as invalid path characters, also
        /// yields false, so callers skip that entry.
        /// </summary>
        private static bool IsEntryInsideFolder(string baseFolder, string entryName)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                // Adding the trailing separator stops a sibling folder such as "C:\T2\a" from
                // matching base "C:\T" in the StartsWith check.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
                string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName.Replace('/', Path.DirectorySeparatorChar)));
                return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the local Table.ini CRC already matches the server, or after Table.zip
        /// is verified and fully extracted. Otherwise it returns false; if only the zip step fails,
        /// the new Table.ini is already in place. The method contains no await, so it runs
        /// synchronously on the caller's thread.
        /// </summary>
        async Task<bool> DownloadData()
        {
            bool bResult = false;
            string server_crc = "";
            // The check endpoint answers with text containing "SUCCESS::" followed by the CRC. The
            // GUID parameter gives every request a different body.
            string serverAddress = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_check.php";
            string downloadDataString = "name=Table.ini&dummy=" + new Util().MakeGUID();
            string checkServerData, tempFolder;
            try
            {
                checkServerData = "";
                checkServerData = si.GetHttpData(serverAddress, downloadDataString, 1, false, 0);
                // If the marker is missing or the call throws, server_crc stays empty, and the
                // Table.ini download below then fails its CRC test.
                if (checkServerData.IndexOf("SUCCESS::") != -1)
                {
                    checkServerData = checkServerData.Replace("SUCCESS::", "");
                    server_crc = checkServerData.Trim();
                    if (new Util().GetCRCFromFile(li.strTableTemplatePath + Path.DirectorySeparatorChar + "Table.ini") == server_crc) return true;
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
            bool bReturn = false;
            // Recreates the per-user folder under the table path if it is missing.
            tempFolder = li.strTablePath + Path.DirectorySeparatorChar + ui.strID;
            if (!Directory.Exists(tempFolder)) Directory.CreateDirectory(tempFolder); //해당 임시폴더 없어진 경우 생성

            // Table.ini is first downloaded under a ".new" name, so the current file is replaced
            // only after the CRC check passes.
            string downloadZipFineName = li.strTableTemplatePath + Path.DirectorySeparatorChar + "Table.ini.new";
            if (File.Exists(downloadZipFineName)) File.Delete(downloadZipFineName);
            bool bTableDataZipDownloaded = false;
            bool bTableDataDownloaded = false;

            WebClient webClient = new WebClient();
            downloadDataString = "name=Table.ini&dummy=" + new Util().MakeGUID();
            try
            {
                webClient.DownloadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_out.php?" + downloadDataString, downloadZipFineName);
                // All three must hold: the file exists, a server CRC was received, and the CRCs
                // match.
                if (File.Exists(downloadZipFineName) && server_crc != "" && new Util().GetCRCFromFile(downloadZipFineName) == server_crc)
                {
                    // Removing ".new" gives the live Table.ini path. The old file is deleted first
                    // because File.Copy without the overwrite flag throws if the target exists.
                    File.Delete(downloadZipFineName.Replace(".new", ""));
                    File.Copy(downloadZipFineName, downloadZipFineName.Replace(".new", ""));
                    File.Delete(downloadZipFineName);
                    bTableDataZipDownloaded = true;
                }
            }
            catch (System.Net.WebException exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
                // Removes any partial download so the next run starts clean.
                File.Delete(downloadZipFineName);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
                File.Delete(downloadZipFineName);
            }
            // Stops before touching Table.zip when the Table.ini download could not be verified.
            if (bTableDataZipDownloaded == false) return false;
            // The CRC is cleared so that a failed Table.zip check leaves it empty and fails the
            // comparison below.
            server_crc = "";
            serverAddress = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_check.php";
            downloadDataString = "name=Table.zip&dummy=" + new Util().MakeGUID();
            checkServerData = "";
            try
            {
                checkServerData = si.GetHttpData(serverAddress, downloadDataString, 1, false, 0);
                if (checkServerData.IndexOf("SUCCESS::") != -1)
                {
                    checkServerData = checkServerData.Replace("SUCCESS::", "");
                    server_crc = checkServerData.Trim();
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }

            // Table.zip is downloaded straight to its final name, after any old copy is deleted.
            downloadZipFineName = li.strTableTemplatePath + Path.DirectorySeparatorChar + "Table.zip";
            if (File.Exists(downloadZipFineName)) File.Delete(downloadZipFineName);

            downloadDataString = "name=Table.zip&dummy=" + new Util().MakeGUID();
            try
            {
                webClient.DownloadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_out.php?" + downloadDataString, downloadZipFineName);
                if (File.Exists(downloadZipFineName) && server_crc != "" && new Util().GetCRCFromFile(downloadZipFineName) == server_crc)
                {
                    bTableDataDownloaded = true;
                }
            }
            catch (System.Net.WebException exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
                File.Delete(downloadZipFineName);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
                File.Delete(downloadZipFineName);
            }
            // Only a zip whose CRC matched the server is extracted.
            if (bTableDataDownloaded)
            {
                try
                {
                    using (var zipFile = ZipFile.Read(downloadZipFineName))
                    {
                        foreach (var e in zipFile)
                        {
                            if (!IsEntryInsideFolder(li.strTableTemplatePath, e.FileName)) continue;
                            // Entries overwrite existing files in the template folder without
                            // prompting.
                            e.ExtractWithPassword(li.strTableTemplatePath, ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                        }
                    }
                    // Success is set only after every entry has been processed. If extraction
                    // throws, the method returns false and the zip file stays on disk.
                    bReturn = true;
                    File.Delete(downloadZipFineName);
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine(exc.Message);
                }
            }

            return bReturn;
        }
        /// <summary>
        /// As an async void method, any exception it throws cannot reach the caller, so all of its
        /// work sits inside the try block. If the archive or ScrapData.5mf is absent, nothing is
        /// opened and no message is sent.
        /// </summary>
        private async void XmlOpenBackground(string filepath)
        {
            try
            {
                if (File.Exists(filepath))
                {
                    // The GUID names make each extraction folder unique. dummyPath2 is the
                    // ScrapArticle subfolder that the archive may contain.
                    string dummyPath1 = li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID(); string dummyPath2 = dummyPath1 + Path.DirectorySeparatorChar + "ScrapArticle";
                    //1. temp폴더에 압축 해제
                    if (Directory.Exists(dummyPath1)) Directory.Delete(dummyPath1, true);
                    Directory.CreateDirectory(dummyPath1);

                    using (var zipFile = ZipFile.Read(filepath))
                    {
                        foreach (var e in zipFile)
                        {
                            if (!IsEntryInsideFolder(dummyPath1, e.FileName)) continue;
                            e.ExtractWithPassword(dummyPath1, ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                        }
                    }
                    //2. temp폴더의 ScrapData읽기
                    string dummyXmlFilePath = dummyPath1 + Path.DirectorySeparatorChar + "ScrapData.5mf";
                    if (File.Exists(dummyXmlFilePath))
                    {
                        //2-1. 기존 ScrapArticle폴더의 파일 확인 후 ScrapData에 담긴 이미지가 없으면 추가
                        if (Directory.Exists(dummyPath2))
                        {
                            // Copies only images not already in the scrap article folder. Existing
                            // files with the same name are kept, since overwrite is false.
                            string[] imgFiles = Directory.GetFiles(dummyPath2);
                            foreach (string imgFile in imgFiles)
                            {
                                string curImgFile = Path.GetFileName(imgFile);
                                string tempPathStr = li.strScrapArticlePath + Path.DirectorySeparatorChar + curImgFile;
                                if (!File.Exists(tempPathStr))
                                {
                                    File.Copy(imgFile, tempPathStr, false);
                                }
                            }
                        }
                        //3. 파일열기
                        XmlOpenTo5mf(dummyXmlFilePath, false, false, false, false);

                        // Posts WM_USER to send_param after the file is opened, signalling that
                        // background loading has finished.
                        Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                        if (setting.EnablePaperArticleUpdateCheck)
                        {
                            // A non-empty result is shown to the user as a warning box, while an
                            // empty string means nothing is reported.
                            string strChanged = scrapData.CheckPaperArticleUpdated(0);
                            if (strChanged != "")
                            {
                                CustomMessageBox.Show(strChanged, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The same WM_USER message is sent on failure, so a receiver waiting on it is
                // still notified.
                Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
        }
    }
}
