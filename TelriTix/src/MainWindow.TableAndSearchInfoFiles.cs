/*
 * Keeps per-user table and search-info files in step with the SM5_SERVICE_SERVER over HTTP.
 * Downloads request a zip by query string, extract its entries through ExtractEntryWithPassword
 * into a local folder, and report success as a bool. Uploads copy an ini into a fresh temp folder,
 * zip it, post it with a checksum, and count a reply containing "true|" as success. Every method
 * except DownloadTableTemplateFile and the extraction helper returns false at once when the
 * Option/SettingUploadDisable setting is true. Exceptions are caught, traced or logged, and turned
 * into a false result, and download failures delete the local zip.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Ionic.Zip;
using TelriTix;

namespace TelriTix
{
    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region Table Release

        /// <summary>
        /// Refreshes the shared table template. It first asks sm5_file_check.php for the CRC of
        /// Table.ini and returns true at once if the local Table.ini already matches. Otherwise it
        /// downloads Table.ini as Table.ini.new and replaces Table.ini only when the CRCs match. It
        /// then downloads Table.zip, checks it the same way and extracts it into the template
        /// folder. The result is true only when the zip was verified and fully extracted; any
        /// earlier mismatch or failure returns false.
        /// </summary>
        public bool DownloadTableTemplateFile()
        {
            // serverCrc stays empty when the check call throws or the reply lacks "SUCCESS::". An
            // empty value makes the CRC comparisons after the download fail, so nothing gets
            // replaced.
            string serverCrc = "";
            string url1 = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_check.php";
            // The dummy parameter carries a new GUID on every call, so no two request URLs are the
            // same.
            string parameter1 = "name=Table.ini&dummy=" + new Util().MakeGUID();
            string returnHttp1 = "";

            try
            {
                returnHttp1 = si.GetHttpData(url1, parameter1, 1, false, 0);
                // The expected reply is "SUCCESS::" followed by the CRC text. The marker is
                // removed and whitespace trimmed, so "SUCCESS:: 1A2B \n" becomes "1A2B".
                if (returnHttp1.IndexOf("SUCCESS::") != -1)
                {
                    returnHttp1 = returnHttp1.Replace("SUCCESS::", "");
                    serverCrc = returnHttp1.Trim();
                    // The string == comparison is ordinal, so the CRC text from Util must match
                    // the server's text exactly, including letter case.
                    if (new Util().GetCRCFromFile(li.strTableTemplatePath + Path.DirectorySeparatorChar + "Table.ini") == serverCrc)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed check is only traced. Control falls through to the download, where the
                // empty serverCrc then stops the replace.
                Trace.WriteLine(ex.Message);
            }

            bool returnFlag = false;
            // Ensures the per-user table folder under the table path exists before any download.
            string path = li.strTablePath + Path.DirectorySeparatorChar + ui.strID;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The download goes to a .new name, so the current Table.ini stays in place until the
            // new copy passes the CRC check. A leftover .new file from an earlier run is removed
            // first.
            string filePath = li.strTableTemplatePath + Path.DirectorySeparatorChar + "Table.ini.new";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            bool templateIniUpdated = false, templateZipVerified = false;
            System.Net.WebClient client = new System.Net.WebClient();
            string parameter = "name=Table.ini&dummy=" + new Util().MakeGUID();
            try
            {
                client.DownloadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_out.php?" + parameter, filePath);
                if (File.Exists(filePath) && serverCrc != "" && new Util().GetCRCFromFile(filePath) == serverCrc)
                {
                    // Removing ".new" from filePath gives the Table.ini path. The old file is
                    // deleted and the verified copy put in its place, and then the .new file is
                    // removed.
                    File.Delete(filePath.Replace(".new", ""));
                    File.Copy(filePath, filePath.Replace(".new", ""));
                    File.Delete(filePath);
                    templateIniUpdated = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                // On failure the partial .new file is deleted. templateIniUpdated stays false, so
                // the method returns false below.
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }

            // Table.zip is fetched only after Table.ini was replaced, so a failed ini update
            // returns without touching the zip.
            if (!templateIniUpdated)
            {
                return false;
            }

            // The second round asks for the CRC of Table.zip. Unlike Table.ini, no local file is
            // compared here; the CRC is used only to verify the fresh download.
            serverCrc = "";
            url1 = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_check.php";
            parameter1 = "name=Table.zip&dummy=" + new Util().MakeGUID();
            returnHttp1 = "";

            try
            {
                returnHttp1 = si.GetHttpData(url1, parameter1, 1, false, 0);
                if (returnHttp1.IndexOf("SUCCESS::") != -1)
                {
                    returnHttp1 = returnHttp1.Replace("SUCCESS::", "");
                    serverCrc = returnHttp1.Trim();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Deleting any old Table.zip first means the File.Exists check below can only see this
            // download.
            filePath = li.strTableTemplatePath + Path.DirectorySeparatorChar + "Table.zip";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            parameter = "name=Table.zip&dummy=" + new Util().MakeGUID();
            try
            {
                client.DownloadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_file_out.php?" + parameter, filePath);
                // Verification needs a non-empty server CRC that equals the CRC of the downloaded
                // file. If either condition fails, templateZipVerified stays false and the archive
                // is not extracted.
                if (File.Exists(filePath) && serverCrc != "" && new Util().GetCRCFromFile(filePath) == serverCrc)
                {
                    templateZipVerified = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }

            if (templateZipVerified)
            {
                try
                {
                    // Every entry is extracted into the template folder and overwrites any
                    // existing file. The zip is deleted only after all entries are extracted. If
                    // an entry throws, the catch leaves returnFlag false.
                    using (ZipFile zip = ZipFile.Read(filePath))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            ExtractEntryWithPassword(ze, li.strTableTemplatePath, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }
                    returnFlag = true;
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            return returnFlag;
        }

        /// <summary>
        /// Downloads this user's table archive, &lt;ID&gt;_table.zip, from settingLoad.php and
        /// extracts it into the user's table folder. It returns false without contacting the server
        /// when the stale zip cannot be deleted. There is no CRC check, so a reply that is not a
        /// valid zip makes ZipFile.Read throw, which ends in the catch with false.
        /// </summary>
        public bool DownloadTableFile()
        {
            INI ss = new INI("ExSetting");

            // A missing SettingUploadDisable value defaults to false, so syncing goes ahead.
            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;
            string path = li.strTablePath + Path.DirectorySeparatorChar + ui.strID;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The zip sits beside the per-user folder, not inside it, so extracting into that
            // folder cannot overwrite the archive being read.
            string filePath = li.strTablePath + Path.DirectorySeparatorChar + ui.strID + "_table.zip";
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // If the stale zip is locked or cannot be removed, the method stops with false
                // before any network call.
                Trace.WriteLine(ex.Message);
                return returnFlag;
            }

            System.Net.WebClient client = new System.Net.WebClient();
            string parameter = "sm_id=" + ui.strID + "&fname=" + ui.strID + "_table.zip&dummy=" + new Util().MakeGUID();
            try
            {
                client.DownloadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + parameter, filePath);
                // WebClient.DownloadFile throws WebException on an HTTP error status, so reaching
                // this check means the server answered with content.
                if (File.Exists(filePath))
                {
                    using (ZipFile zip = ZipFile.Read(filePath))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            ExtractEntryWithPassword(ze, li.strTablePath + Path.DirectorySeparatorChar + ui.strID, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }
                    // After a successful extraction the zip stays on disk; the next call deletes
                    // it before downloading again.
                    returnFlag = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                // Both catch blocks remove the partial or unreadable zip and leave returnFlag
                // false.
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }

            return returnFlag;
        }

        /// <summary>
        /// Repeats DownloadTableFile step for step, with the same folder, URL, archive name and
        /// extraction target, and returns its bool wrapped in a Task.
        /// </summary>
        private async Task<bool> DownloadTableFileAsync()
        {
            INI ss = new INI("ExSetting");

            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;
            string path = li.strTablePath + Path.DirectorySeparatorChar + ui.strID;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string filePath = li.strTablePath + Path.DirectorySeparatorChar + ui.strID + "_table.zip";
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return returnFlag;
            }

            System.Net.WebClient client = new System.Net.WebClient();
            string parameter = "sm_id=" + ui.strID + "&fname=" + ui.strID + "_table.zip&dummy=" + new Util().MakeGUID();
            try
            {
                client.DownloadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php?" + parameter, filePath);
                if (File.Exists(filePath))
                {
                    using (ZipFile zip = ZipFile.Read(filePath))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            ExtractEntryWithPassword(ze, li.strTablePath + Path.DirectorySeparatorChar + ui.strID, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }
                    returnFlag = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                File.Delete(filePath);
            }

            return returnFlag;
        }

        /// <summary>
        /// Resolves where an entry would land under baseDirectory and throws IOException when that
        /// spot is outside it. For example, with base C:\data\ the entry "../x.ini" resolves to
        /// C:\x.ini, which does not start with C:\data\. Otherwise the entry is extracted. The
        /// callers' catch blocks turn the exception into a false result.
        /// </summary>
        private static void ExtractEntryWithPassword(ZipEntry ze, string baseDirectory, string password)
        {
            // A null or empty base falls back to the current directory for the path check.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // A trailing separator is appended so the prefix test compares whole folder names.
            // Without it, base C:\data would also accept C:\database\file.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            string entryPath = Path.GetFullPath(Path.Combine(basePath, ze.FileName));
            // The prefix match ignores case, as Windows paths do.
            if (!entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Zip entry is outside the target folder: " + ze.FileName);
            }

            // OverwriteSilently replaces existing files without a prompt or an error, so repeated
            // downloads refresh the same files in place.
            ze.ExtractWithPassword(baseDirectory, ExtractExistingFileAction.OverwriteSilently, password);
        }

        #endregion

        #region Search Info

        /// <summary>
        /// Downloads &lt;ID&gt;_searchinfo.zip into the application data folder and extracts it
        /// there. Before extracting, it copies SearchInfo_&lt;ID&gt;.ini to a .bak file. After
        /// extracting, if the ini size has moved by more than the 90% test below, the .bak is also
        /// kept under Backup/&lt;ID&gt;/SearchInfoBackup. Success is judged only by
        /// SearchInfo_&lt;ID&gt;.ini being present after extraction. Each step and failure is
        /// written to the log.
        /// </summary>
        public bool DownloadSearchInfoFile()
        {
            INI ss = new INI("ExSetting");

            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;
            string path = li.strApplicationDataPath + Path.DirectorySeparatorChar + ui.strID + "_searchinfo.zip";
            // copyTargetPath is the ini that extraction is expected to overwrite, and both the
            // .bak copy and the size check read it.
            string copyTargetPath = li.strApplicationDataPath + Path.DirectorySeparatorChar + "SearchInfo_" + ui.strID + ".ini";
            string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php";
            string parameter = "sm_id=" + ui.strID + "&fname=" + ui.strID + "_searchinfo.zip&dummy=" + new Util().MakeGUID();

            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                System.Net.WebClient client = new System.Net.WebClient();
                client.DownloadFile(url + "?" + parameter, path);
                if (File.Exists(path))
                {
                    // Log file information
                    FileInfo fileInfo = new FileInfo(path);
                    // Logs the downloaded zip's name and size in bytes before it is opened.
                    string strLog = "MainWindow.DownloadSearchInfoFile() FileInfo: " + fileInfo.Name + " (" + fileInfo.Length + "byte)";
                    Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);

                    // Backup existing search info file
                    try
                    {
                        if (File.Exists(copyTargetPath))
                        {
                            // The .bak is taken before extraction so the old ini can be compared
                            // afterwards. The overwrite flag replaces the previous .bak. If the
                            // copy fails, the error is only traced and extraction continues.
                            File.Copy(copyTargetPath, copyTargetPath + ".bak", true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    using (ZipFile zip = ZipFile.Read(path))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            ExtractEntryWithPassword(ze, li.strApplicationDataPath, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }

                    if (File.Exists(copyTargetPath))
                    {
                        // The backup is kept when the new size is below 90% of the old size, or
                        // when 90% of the new size exceeds the old size. With a 1000-byte .bak:
                        // 850 bytes triggers it (850 < 900), 1200 triggers it (1080 > 1000), and
                        // 1100 does not (990 ≤ 1000).
                        if (File.Exists(copyTargetPath + ".bak") && (new FileInfo(copyTargetPath).Length < new FileInfo(copyTargetPath + ".bak").Length * 0.9 || new FileInfo(copyTargetPath).Length * 0.9 > new FileInfo(copyTargetPath + ".bak").Length))
                        {
                            try
                            {
                                // Builds the path <app data>/Backup/<ID>/SearchInfoBackup one
                                // level at a time, creating each missing level.
                                string appDataPath = new Util().GetAppDataPath() + Path.DirectorySeparatorChar + "Backup";
                                DirectoryInfo di = new DirectoryInfo(appDataPath);
                                if (!di.Exists)
                                {
                                    di.Create();
                                }

                                appDataPath = appDataPath + Path.DirectorySeparatorChar + ui.strID;
                                di = new DirectoryInfo(appDataPath);
                                if (!di.Exists)
                                {
                                    di.Create();
                                }

                                appDataPath = appDataPath + Path.DirectorySeparatorChar + "SearchInfoBackup";
                                di = new DirectoryInfo(appDataPath);
                                if (!di.Exists)
                                {
                                    di.Create();
                                }

                                // The backup name is the local time in yyyyMMddHHmmss form plus
                                // .ini. A second backup within the same second deletes and
                                // rewrites that file.
                                string backupFullPath = appDataPath + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ini";
                                if (File.Exists(backupFullPath))
                                {
                                    File.Delete(backupFullPath);
                                }

                                // Copies the pre-download .bak, so the old content survives a
                                // large size change. Failures here are only traced and do not
                                // change the result.
                                File.Copy(copyTargetPath + ".bak", backupFullPath);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }

                        // Success is set whether or not the size-change backup ran.
                        returnFlag = true;
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "MainWindow.DownloadSearchInfoFile() Upload Result: Success");
                    }
                    else
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "MainWindow.DownloadSearchInfoFile() Upload Result: Fail (no ini file)");
                    }
                }
                else
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "MainWindow.DownloadSearchInfoFile() Upload Result: Fail (no zip file)");
                }
            }
            catch (System.Net.WebException ex)
            {
                Trace.WriteLine(ex.ToString());

                // HResult is written as eight hex digits after "0x".
                string strLog = "DownloadSearchInfoFile WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - WebException Status Code : " + ex.Status.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - WebException StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - Script : " + url + "?" + parameter;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                // Only for ProtocolError, where the server answered with an error status, is
                // ex.Response cast to HttpWebResponse for its status code and description.
                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    strLog = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                    strLog = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);
                }

                // File.Delete does not throw when the file is absent, so this also works when no
                // zip was written.
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());

                string strLog = "MainWindow.DownloadSearchInfoFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                File.Delete(path);
            }

            return returnFlag;
        }

        /// <summary>
        /// Does the same download and extraction as DownloadSearchInfoFile, but without the .bak
        /// copy, the size check or the info logging. It returns true once extraction finishes,
        /// without checking for the ini. The old-zip delete runs outside the try, so an exception
        /// there faults the returned Task.
        /// </summary>
        private async Task<bool> DownloadSearchInfoFileAsync()
        {
            INI ss = new INI("ExSetting");

            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;
            string path = li.strApplicationDataPath + Path.DirectorySeparatorChar + ui.strID + "_searchinfo.zip";
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            System.Net.WebClient client = new System.Net.WebClient();
            string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php";
            string parameter = "sm_id=" + ui.strID + "&fname=" + ui.strID + "_searchinfo.zip&dummy=" + new Util().MakeGUID();
            try
            {
                client.DownloadFile(url + "?" + parameter, path);
                if (File.Exists(path))
                {
                    using (ZipFile zip = ZipFile.Read(path))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            ExtractEntryWithPassword(ze, li.strApplicationDataPath, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }
                    returnFlag = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                Trace.WriteLine(ex.ToString());

                // The error logging matches the synchronous version, with this method's name as
                // the prefix.
                string strLog = "DownloadSearchInfoFileAsync WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - WebException Status Code : " + ex.Status.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - WebException StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - Script : " + url + "?" + parameter;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    strLog = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                    strLog = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);
                }

                File.Delete(path);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());

                string strLog = "MainWindow.DownloadSearchInfoFileAsync() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                File.Delete(path);
            }

            return returnFlag;
        }

        /// <summary>
        /// Copies SearchInfo_&lt;ID&gt;.ini into a new GUID-named temp folder and zips that folder
        /// into &lt;ID&gt;_searchinfo.zip in the application data folder. The zip is then posted to
        /// settingSave.php with the user ID and a checksum. The result is true only when the
        /// trimmed reply contains "true|". Any exception, such as a missing ini, is logged and
        /// gives false.
        /// </summary>
        public bool UploadSearchInfoFile()
        {
            INI ss = new INI("ExSetting");

            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;

            try
            {
                string sourcePath = li.strApplicationDataPath + Path.DirectorySeparatorChar + "SearchInfo_" + ui.strID + ".ini";
                string fileName = Path.GetFileName(sourcePath);

                // The GUID gives each call its own temp folder. If such a folder already exists,
                // it is emptied and recreated, so only this ini goes into the archive.
                string tempPath = li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                else
                {
                    Directory.Delete(tempPath, true);
                    Directory.CreateDirectory(tempPath);
                }

                // A missing source ini throws here, and the catch below turns that into false.
                File.Copy(sourcePath, tempPath + Path.DirectorySeparatorChar + fileName, true);

                string targetPath = li.strApplicationDataPath + Path.DirectorySeparatorChar + ui.strID + "_searchinfo.zip";
                if (File.Exists(targetPath))
                {
                    File.Delete(targetPath);
                }
                string targetFile = Path.GetFileName(targetPath);

                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(51949); // KS C 5601-1987 (Korean)

                // The ZipFile takes the zip's file name and the encoding for entry names.
                // AddDirectory places the temp folder's contents at the archive root, so the
                // archive holds just the ini, and downloads later extract it straight into the
                // application data folder.
                using (ZipFile zip = new ZipFile(targetFile, encoding))
                {
                    zip.AddDirectory(tempPath);
                    zip.Save(targetPath);

                    FileInfo fileInfo = new FileInfo(targetPath);
                    string strLog = "MainWindow.UploadSearchInfoFile() FileInfo: " + fileInfo.Name + " (" + fileInfo.Length + "byte)";
                    Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
                }

                Util util = new Util();
                // The checksum is read from the saved zip, so it has to come after Save.
                string parameter = "sm_id=" + ui.strID + "&dummy=" + util.MakeGUID() + "&chksum=" + util.CalculateChecksum(targetPath);
                // The zip is sent as the form field "file"; the remaining arguments are passed as
                // empty strings, null and false.
                string returnHttp = si.UploadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingSave.php", parameter, targetPath, "file", "", "", null, false);
                Trace.WriteLine(returnHttp);

                // Removes the temp copy of the ini; the zip stays in the application data folder
                // until the next upload deletes it.
                File.Delete(tempPath + Path.DirectorySeparatorChar + fileName);

                // "true|" may appear anywhere in the trimmed reply. For example, "true|ok" counts
                // as success and "false|x" does not.
                if (returnHttp.Trim().Contains("true|"))
                {
                    returnFlag = true;
                    string strLog = "MainWindow.UploadSearchInfoFile() Upload Result: Success";
                    Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
                }
                else
                {
                    string strLog = "MainWindow.UploadSearchInfoFile() Upload Result: Fail";
                    Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                string strLog = "MainWindow.UploadSearchInfoFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }

            return returnFlag;
        }

        #endregion

        #region Manual Search Info

        /// <summary>
        /// Downloads &lt;ID&gt;_manualsearchinfo.zip and extracts it into the application data
        /// folder. If the download failed or SearchInfoManual_&lt;ID&gt;.ini is still missing, it
        /// seeds that file from SearchInfo_&lt;ID&gt;.ini. It returns true when the extraction
        /// finished or the seed copy was made.
        /// </summary>
        public bool DownloadManualSearchInfoFile()
        {
            INI ss = new INI("ExSetting");

            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;
            string path = li.strApplicationDataPath + Path.DirectorySeparatorChar + ui.strID + "_manualsearchinfo.zip";
            string copyTargetPath = li.strApplicationDataPath + Path.DirectorySeparatorChar + "SearchInfoManual_" + ui.strID + ".ini";
            string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingLoad.php";
            string parameter = "sm_id=" + ui.strID + "&fname=" + ui.strID + "_manualsearchinfo.zip&dummy=" + new Util().MakeGUID();

            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                System.Net.WebClient client = new System.Net.WebClient();
                client.DownloadFile(url + "?" + parameter, path);
                if (File.Exists(path))
                {
                    using (ZipFile zip = ZipFile.Read(path))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            ExtractEntryWithPassword(ze, li.strApplicationDataPath, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }
                    returnFlag = true;
                }
            }
            catch (System.Net.WebException ex)
            {
                Trace.WriteLine(ex.ToString());

                string strLog = "DownloadManualSearchInfoFile WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - WebException Status Code : " + ex.Status.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - WebException StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                strLog = " - Script : " + url + "?" + parameter;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    strLog = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                    strLog = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);
                }

                File.Delete(path);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());

                string strLog = "MainWindow.DownloadManualSearchInfoFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                File.Delete(path);
            }

            try
            {
                // Manual search info not found.
                if (returnFlag == false || !File.Exists(copyTargetPath))
                {
                    bool copyFlag = false;
                    // This block runs only when the download failed or the manual ini is missing.
                    // A missing ini is always seeded. An existing ini is replaced only when it is
                    // zero bytes long, and it is deleted first. A non-empty ini after a failed
                    // download is kept, and the result stays false.
                    if (!File.Exists(copyTargetPath))
                    {
                        copyFlag = true;
                    }
                    else if (new FileInfo(copyTargetPath).Length == 0)
                    {
                        copyFlag = true; // Copy again.
                        File.Delete(copyTargetPath);
                    }

                    string sourcePath = li.strApplicationDataPath + Path.DirectorySeparatorChar + "SearchInfo_" + ui.strID + ".ini";
                    // With no SearchInfo_<ID>.ini to copy from, nothing is seeded and returnFlag
                    // keeps its download result.
                    if (copyFlag && File.Exists(sourcePath))
                    {
                        // Copy SearchInfo_xxx.ini to SearchInfoManual_xxx.ini
                        File.Copy(sourcePath, copyTargetPath, true);
                        returnFlag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());

                string strLog = "MainWindow.DownloadManualSearchInfoFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                // Errors while seeding are logged the same way as download errors, and the zip
                // path is deleted as well.
                File.Delete(path);
            }

            return returnFlag;
        }

        /// <summary>
        /// Works like UploadSearchInfoFile, but for SearchInfoManual_&lt;ID&gt;.ini and
        /// &lt;ID&gt;_manualsearchinfo.zip, posting to the same settingSave.php. It logs only
        /// errors: there is no size line and no result line.
        /// </summary>
        public bool UploadManualSearchInfoFile()
        {
            INI ss = new INI("ExSetting");

            if (ss.GetBoolean("Option", "SettingUploadDisable", false) == true)
                return false;

            bool returnFlag = false;

            try
            {
                string sourcePath = li.strApplicationDataPath + Path.DirectorySeparatorChar + "SearchInfoManual_" + ui.strID + ".ini";
                string fileName = Path.GetFileName(sourcePath);

                string tempPath = li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                else
                {
                    Directory.Delete(tempPath, true);
                    Directory.CreateDirectory(tempPath);
                }

                // As in the search-info upload, a missing manual ini throws here and the method
                // returns false.
                File.Copy(sourcePath, tempPath + Path.DirectorySeparatorChar + fileName, true);

                string targetPath = li.strApplicationDataPath + Path.DirectorySeparatorChar + ui.strID + "_manualsearchinfo.zip";
                if (File.Exists(targetPath))
                {
                    File.Delete(targetPath);
                }
                string targetFile = Path.GetFileName(targetPath);

                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(51949); // KS C 5601-1987 (Korean)

                // The zip holds only the manual ini at its root, named with the same code page as
                // the other upload.
                using (ZipFile zip = new ZipFile(targetFile, encoding))
                {
                    zip.AddDirectory(tempPath);
                    zip.Save(targetPath);
                }

                Util util = new Util();
                // The checksum is taken from the saved zip.
                string parameter = "sm_id=" + ui.strID + "&dummy=" + util.MakeGUID() + "&chksum=" + util.CalculateChecksum(targetPath);
                string returnHttp = si.UploadFile("http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingSave.php", parameter, targetPath, "file", "", "", null, false);
                Trace.WriteLine(returnHttp);

                File.Delete(tempPath + Path.DirectorySeparatorChar + fileName);

                // Success uses the same "true|" test on the trimmed reply; any other reply leaves
                // false.
                if (returnHttp.Trim().Contains("true|"))
                {
                    returnFlag = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                string strLog = "MainWindow.UploadManualSearchInfoFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLog);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }

            return returnFlag;
        }

        #endregion
    }
}
