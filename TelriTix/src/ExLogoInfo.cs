/*
 * Keeps a map from media name to custom logo file name, filled from a logo INI text fetched from
 * the paper file server, and resolves logo file paths for media. GetLogoInfo and GetLogoInfoAsync
 * parse that text, replace the map and the download list, and then download into strCustomLogoPath
 * every listed logo that is missing locally or smaller than 300 bytes. GetLogoFilePath and
 * GetMediaLogoFilePath combine two sources: bundled logos in strLogoPath named by media code, and
 * custom logos from the map, which they fetch on demand when absent. Which source is tried first
 * depends on the method and the article mode. Every custom name must pass IsPlainFileName before
 * it is joined to a folder. Only the load methods fill the map, so they must run before any lookup
 * that needs a custom logo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;

namespace TelriTix
{
    public class ExLogoInfo
    {
        private MainWindow window;
        /// <summary>
        /// Maps a media name to a logo file name. For a repeated name the first entry is kept,
        /// because Add rejects later duplicates.
        /// </summary>
        private Dictionary<string, string> dicMediaNameToLogoFile;
        /// <summary>
        /// Holds the download URLs from the last parse, one per accepted line, including lines
        /// whose key was a duplicate.
        /// </summary>
        private List<string> listLogoFiles;

        /// <summary>
        /// The load and lookup methods read server, user and path settings through window, so they
        /// need it set.
        /// </summary>
        public ExLogoInfo(MainWindow _window = null)
        {
            window = _window;
            this.dicMediaNameToLogoFile = new Dictionary<string, string>();
            this.listLogoFiles = new List<string>();
        }

        /// <summary>
        /// 외부 로고 정보(서버 AEFLogo.ini)에서 로드
        /// </summary>
        /// <returns></returns>
        public bool GetLogoInfo()
        {
            bool ret = false;
            string strURL = "http://" + this.window.si.GetServerAddress("PAPER_FILE_SERVER") + "/download_ext.php";
            // The request carries the file name, the user ID, the service and a new GUID in the
            // dummy field, so no two request strings are the same.
            string strData = "f=AEFlogo.ini&uid=" + this.window.ui.strID + "&service=aef&dummy=" + new Util().MakeGUID();
            string strResult = this.window.si.GetHttpData(strURL, strData);
            this.dicMediaNameToLogoFile.Clear();
            this.listLogoFiles.Clear();
            // Section headers and lines containing HEIGHT= are skipped. Every other line must be
            // key=value with a non-empty key, and the value must split on '◆' into exactly four
            // fields: the first is the logo file name and the fourth is the download URL. Example:
            // 'K=a.png◆x◆y◆p/a.png' maps K to a.png and queues p/a.png. With three or five fields
            // the line is skipped.
            foreach (var item in strResult.Split(new char[] { '\n' }))
            {
                string line = item.Trim();
                line = line.Replace("\r", "");
                if (line == "[OPTION]")
                    continue;
                if (line.IndexOf("HEIGHT=") > -1)
                    continue;
                if (line == "[MediaLogoInfo]")
                    continue;
                int nPos = line.IndexOf("=");
                if (nPos <= 0)
                    continue;
                string key = line.Substring(0, nPos);
                string logofilename = "";
                string logodownloadpath = "";

                string[] arrValue = line.Substring(nPos + 1).Split(new char[] { '◆' });
                if (arrValue.Count() == 4)
                {
                    logofilename = arrValue[0];
                    logodownloadpath = arrValue[3];
                }
                if (key == "" || logofilename == "" || logodownloadpath == "")
                    continue;

                try
                {
                    // A duplicate key keeps its first file name, but its URL is still queued
                    // below.
                    this.dicMediaNameToLogoFile.Add(key, logofilename);
                }
                catch (ArgumentException)
                {
                    System.Diagnostics.Trace.WriteLine("An element with Key = \"txt\" already exists.");
                }

                this.listLogoFiles.Add(logodownloadpath);
            }

            var webClient = new WebClient();

            foreach (var item in listLogoFiles)
            {
                try
                {
                    // The local name is the text after the last '/'. Names containing invalid
                    // file-name characters, and '.' or '..', are skipped.
                    string filename = item.Substring(item.LastIndexOf("/") + 1);
                    if (!IsPlainFileName(filename))
                        continue;
                    string fp = this.window.li.strCustomLogoPath + Path.DirectorySeparatorChar + filename;
                    // 이미 있으면 다시 받을 필요는 없음
                    if (!File.Exists(fp)
                     || (File.Exists(fp) && new System.IO.FileInfo(fp).Length < 300))
                    {
                        if (File.Exists(fp))
                            File.Delete(fp);

                        bool bDownloaded = false;
                        try
                        {
                            webClient.DownloadFile(item, fp);

                            // A download that throws, or leaves a file of 300 bytes or less,
                            // counts as failed and is tried once more. If that retry throws, the
                            // outer catch traces it and the loop goes on to the next file.
                            if (File.Exists(fp) && new System.IO.FileInfo(fp).Length > 300)
                            {
                                bDownloaded = true;
                            }
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.Message);
                        }

                        if (!bDownloaded)
                        {
                            webClient.DownloadFile(item, fp);
                        }

                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// 외부 로고 정보(서버 AEFLogo.ini)에서 로드 Async
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> GetLogoInfoAsync()
        {
            // Parses the same way as GetLogoInfo, but the download loop tries each file only once
            // and traces any failure. The body contains no await, so all of it, including the HTTP
            // fetch, runs on the calling thread before the task completes.
            bool ret = false;
            string strURL = "http://" + this.window.si.GetServerAddress("PAPER_FILE_SERVER") + "/download_ext.php";
            string strData = "f=AEFlogo.ini&uid=" + this.window.ui.strID + "&service=aef&dummy=" + new Util().MakeGUID();
            string strResult = this.window.si.GetHttpData(strURL, strData);
            this.dicMediaNameToLogoFile.Clear();
            this.listLogoFiles.Clear();
            foreach (var item in strResult.Split(new char[] { '\n' }))
            {
                string line = item.Trim();
                line = line.Replace("\r", "");
                if (line == "[OPTION]")
                    continue;
                if (line.IndexOf("HEIGHT=") > -1)
                    continue;
                if (line == "[MediaLogoInfo]")
                    continue;
                int nPos = line.IndexOf("=");
                if (nPos <= 0)
                    continue;
                string key = line.Substring(0, nPos);
                string logofilename = "";
                string logodownloadpath = "";

                string[] arrValue = line.Substring(nPos + 1).Split(new char[] { '◆' });
                if (arrValue.Count() == 4)
                {
                    logofilename = arrValue[0];
                    logodownloadpath = arrValue[3];
                }
                if (key == "" || logofilename == "" || logodownloadpath == "")
                    continue;

                try
                {
                    this.dicMediaNameToLogoFile.Add(key, logofilename);
                }
                catch (ArgumentException)
                {
                    System.Diagnostics.Trace.WriteLine("An element with Key = \"txt\" already exists.");
                }

                this.listLogoFiles.Add(logodownloadpath);
            }

            var webClient = new WebClient();

            foreach (var item in listLogoFiles)
            {
                string filename = item.Substring(item.LastIndexOf("/") + 1);
                if (!IsPlainFileName(filename))
                    continue;
                string fp = this.window.li.strCustomLogoPath + Path.DirectorySeparatorChar + filename;
                // 이미 있으면 다시 받을 필요는 없음
                if (!File.Exists(fp)
                    || (File.Exists(fp) && new System.IO.FileInfo(fp).Length < 300))
                {
                    if (File.Exists(fp))
                        File.Delete(fp);
                    try
                    {
                        webClient.DownloadFile(item, fp);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// medianame를 받아 로고에 대한 풀 경로를 리턴
        /// </summary>
        /// <param name="medianame"></param>
        /// <returns></returns>
        public string GetLogoFilePath(string medianame, bool yhon = false)
        {
            // A null or empty name returns an empty string, the value used throughout for "no
            // logo".
            if (medianame == null || medianame == "")
                return "";

            string ret = "";
            string logofilename = "";
            bool bFind = false;
            // Unless yhon is set, a bundled logo named by media code is preferred. An empty code
            // or a missing file falls through to the custom map.
            if (window.MediaData.dicMediaNameCode.ContainsKey(medianame) && !yhon)
            {
                // 기본 설치된것부터 찾는다.
                string mediaCode = window.MediaData.dicMediaNameCode[medianame];
                if (mediaCode != "")
                {
                    ret = this.window.li.strLogoPath + Path.DirectorySeparatorChar + mediaCode + ".png";
                    if (!File.Exists(ret))
                        ret = "";
                }
            }
            if (ret != "")
                return ret;

            // An unknown name leaves logofilename null. IsPlainFileName rejects null, so the
            // method returns an empty string.
            this.dicMediaNameToLogoFile.TryGetValue(medianame, out logofilename);

            if (IsPlainFileName(logofilename))
                ret = this.window.li.strCustomLogoPath + Path.DirectorySeparatorChar + logofilename;
            else
                return ret;

            bFind = true;
            // A missing custom logo, or one under 300 bytes (which is deleted first), is fetched
            // from the server's Logo folder. The download call itself has no catch, so a network
            // error reaches the caller.
            if (!File.Exists(ret))
                bFind = false;
            else if (new System.IO.FileInfo(ret).Length < 300)// 서버에 로고 아직 없으면 파일 사이즈 보고 로고가 아니라고 판단하고 다시 다운로드 진행해보자.
            {
                try
                {
                    File.Delete(ret);
                    bFind = false;
                }
                catch (Exception e)
                {
                    bFind = false;
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }

            if (!bFind)// 로컬에 파일이 없으면 server에서 다운로드 시도
            {
                string url = "http://" + this.window.si.GetServerAddress("PAPER_FILE_SERVER") + "/" + "download_ext.php?service=aef&uid=dauth&f=Logo/" + logofilename;
                var webClient = new WebClient();
                webClient.DownloadFile(url, ret);
            }

            // The result is checked again after the download, so an absent or undersized file
            // still yields an empty string.
            if (!File.Exists(ret))
                ret = "";
            else if (new System.IO.FileInfo(ret).Length < 300)// 서버에 로고 아직 없으면 파일 사이즈 보고 로고가 아니라고 판단하고 다시 다운로드 진행해보자.
            {
                try
                {
                    File.Delete(ret);
                    ret = "";
                }
                catch (Exception e)
                {
                    ret = "";
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }

            return ret;
        }

        public string GetMediaLogoFilePath(ArticleMode mode, string medianame)
        {
            string ret = "";

            bool bIsHasYhon = false;
            // Logos for the media name compared below are allowed when the online search mode
            // setting is 4, when the user flag is on, or when that name appears in either online
            // media collection.
            if (this.window.setting.nOnlineSearchArticleEnableMode == 4 || this.window.ui.bYonhapnewsEnable)
                bIsHasYhon = true;
            else
                bIsHasYhon = false;

            if (bIsHasYhon == false)
            {
                foreach (var medium in this.window.MediaData.colServiceOnlineMedia)
                {
                    foreach (var item in medium.colServicePaper)
                    {
                        if (item.strName == "연합뉴스")
                        {
                            bIsHasYhon = true;
                            // The break leaves only the inner loop; the flag is already set, so
                            // the result does not change.
                            break;
                        }
                    }
                }
                if (!bIsHasYhon)
                {
                    foreach (var item in this.window.MediaData.colSearchServiceOnlineMedia)
                    {
                        if (item.strName == "연합뉴스")
                        {
                            bIsHasYhon = true;
                            break;
                        }
                    }
                }
            }

            if (medianame == "연합뉴스" && bIsHasYhon == false)
                return ret;

            // Online-type modes prefer the custom map. Only when no valid custom file name is
            // listed do they fall back to the bundled code logo, and that path returns without any
            // download.
            if (mode == ArticleMode.OnlineArticle || mode == ArticleMode.UserMakeArticle || mode == ArticleMode.AirNewsArticle || mode == ArticleMode.AefCompatibleArticle)
            {
                this.dicMediaNameToLogoFile.TryGetValue(medianame, out string logofilename);
                if (IsPlainFileName(logofilename))
                    ret = this.window.li.strCustomLogoPath + Path.DirectorySeparatorChar + logofilename;
                else
                {
                    string code = this.window.MediaData.GetMediaCodeByMediaName(medianame);
                    if (code != "")
                    {
                        ret = this.window.li.strLogoPath + Path.DirectorySeparatorChar + code + ".png";
                        if (!File.Exists(ret))
                        {
                            ret = "";
                        }
                    }
                    return ret;
                }

                // Applies the same size check, refetch and recheck as GetLogoFilePath, using the
                // custom file name found above.
                bool bFind = true;
                if (!File.Exists(ret))
                    bFind = false;
                else if (new System.IO.FileInfo(ret).Length < 300)// 서버에 로고 아직 없으면 파일 사이즈 보고 로고가 아니라고 판단하고 다시 다운로드 진행해보자.
                {
                    try
                    {
                        File.Delete(ret);
                        bFind = false;
                    }
                    catch (Exception e)
                    {
                        bFind = false;
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }

                if (!bFind)// 로컬에 파일이 없으면 server에서 다운로드 시도
                {
                    string url = "http://" + this.window.si.GetServerAddress("PAPER_FILE_SERVER") + "/" + "download_ext.php?service=aef&uid=dauth&f=Logo/" + logofilename;
                    var webClient = new WebClient();
                    webClient.DownloadFile(url, ret);
                }

                if (!File.Exists(ret))
                    ret = "";
                else if (new System.IO.FileInfo(ret).Length < 300)// 서버에 로고 아직 없으면 파일 사이즈 보고 로고가 아니라고 판단하고 다시 다운로드 진행해보자.
                {
                    try
                    {
                        File.Delete(ret);
                        ret = "";
                    }
                    catch (Exception e)
                    {
                        ret = "";
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }
            }
            else if (mode == ArticleMode.PaperArticle || mode == ArticleMode.CropPaperArticle)
            {
                string code = this.window.MediaData.GetMediaCodeByMediaName(medianame);
                if (code != "")
                {
                    ret = this.window.li.strLogoPath + Path.DirectorySeparatorChar + code + ".png";
                    if (!File.Exists(ret))
                    {
                        ret = "";
                    }
                }
            }
            else
            {
                // Other modes use the bundled logo whenever the name has a code, even if that file
                // is missing. The custom map is used only when there is no code.
                string code = this.window.MediaData.GetMediaCodeByMediaName(medianame);
                if (code != "")
                {
                    ret = this.window.li.strLogoPath + Path.DirectorySeparatorChar + code + ".png";
                    if (!File.Exists(ret))
                    {
                        ret = "";
                    }
                }
                else
                {
                    string strLogoFile = "";
                    this.dicMediaNameToLogoFile.TryGetValue(medianame, out strLogoFile);
                    if (IsPlainFileName(strLogoFile))
                        ret = this.window.li.strCustomLogoPath + Path.DirectorySeparatorChar + strLogoFile;
                    else
                        return ret;

                    bool bFind = true;
                    if (!File.Exists(ret))
                        bFind = false;
                    else if (new System.IO.FileInfo(ret).Length < 300)// 서버에 로고 아직 없으면 파일 사이즈 보고 로고가 아니라고 판단하고 다시 다운로드 진행해보자.
                    {
                        try
                        {
                            File.Delete(ret);
                            bFind = false;
                        }
                        catch (Exception e)
                        {
                            bFind = false;
                            System.Diagnostics.Trace.WriteLine(e.Message);
                        }
                    }

                    if (!bFind)// 로컬에 파일이 없으면 server에서 다운로드 시도
                    {
                        string url = "http://" + this.window.si.GetServerAddress("PAPER_FILE_SERVER") + "/" + "download_ext.php?service=aef&uid=dauth&f=Logo/" + strLogoFile;
                        var webClient = new WebClient();
                        webClient.DownloadFile(url, ret);
                    }

                    if (!File.Exists(ret))
                        ret = "";
                    else if (new System.IO.FileInfo(ret).Length < 300)// 서버에 로고 아직 없으면 파일 사이즈 보고 로고가 아니라고 판단하고 다시 다운로드 진행해보자.
                    {
                        try
                        {
                            File.Delete(ret);
                            ret = "";
                        }
                        catch (Exception e)
                        {
                            ret = "";
                            System.Diagnostics.Trace.WriteLine(e.Message);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Accepts only non-empty names with no invalid file-name characters, which include the '/'
        /// separator, and rejects '.' and '..'. This keeps joined paths as a single file inside the
        /// logo folder.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }
    }

}
