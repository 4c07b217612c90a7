/*
 * Extends Article with sentiment, print and hierarchy properties and with two fetch routines for
 * paper articles. MatchAndGetSerial asks the search API's paperView endpoint about the current
 * serial and parses the XML reply. It copies the serial-derived page and date, the texts, the
 * matching online article, the sentiment rates and the update stamp into the article's fields.
 * With _MatchOnly set, only the online match, media name, sentiment and update stamp are
 * refreshed. DownloadSearchArticle gets a local article image, trying in turn the existing file, a
 * shared network folder copy, a direct server download and a cut from a page image, then builds
 * the thumbnail. Both methods act only in PaperArticle or CropPaperArticle mode, and
 * bDownloadSearchArticleEnd marks when the download path has ended.
 */
#define TRACE
using System;
using System.Net;
using System.Linq;
using System.Windows;
using System.Xml;
using System.IO;

using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;

using System.Threading.Tasks;


namespace TelriTix 
{
    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// Each rate setter also raises IsSentimentRateInfoExist, so bindings on that derived flag
        /// refresh whenever any of the three rates changes.
        /// </summary>
        public float SentimentRatePos { get { return _SentimentRatePos; } set { _SentimentRatePos = value; OnPropertyChanged("SentimentRatePos"); OnPropertyChanged("IsSentimentRateInfoExist"); } }
        public float SentimentRateNeu { get { return _SentimentRateNeu; } set { _SentimentRateNeu = value; OnPropertyChanged("SentimentRateNeu"); OnPropertyChanged("IsSentimentRateInfoExist"); } }
        public float SentimentRateNeg { get { return _SentimentRateNeg; } set { _SentimentRateNeg = value; OnPropertyChanged("SentimentRateNeg"); OnPropertyChanged("IsSentimentRateInfoExist"); } }

        /// <summary>
        /// True only when the sentiment is not 99, the rates are neither all zero nor exactly
        /// 0/100/0, and none of them is -1; for example 30/50/20 gives true, while 0/100/0 gives
        /// false.
        /// </summary>
        public bool IsSentimentRateInfoExist
        {
            get
            {
                if (_Sentiment == 99) return false;
                if (_SentimentRatePos == 0 && _SentimentRateNeu == 0 && _SentimentRateNeg == 0) return false;
                if (_SentimentRatePos == 0 && _SentimentRateNeu == 100 && _SentimentRateNeg == 0) return false;
                // Reaching here, a -1 in any single rate still marks the info as missing; any
                // other split, such as 40/60/0, counts as present.
                if (_SentimentRatePos != -1 && _SentimentRateNeu != -1 && _SentimentRateNeg != -1) return true;
                return false;
            }
        }

        public bool bPrintTime { get { return _bPrintTime; } set { _bPrintTime = value; OnPropertyChanged("bPrintTime"); } }
        public string strPrimaryArticleSerial { get { return _strPrimaryArticleSerial; } set { _strPrimaryArticleSerial = value; OnPropertyChanged("strPrimaryArticleSerial"); } }

        /// <summary>
        /// TopArticle and SubArticle raise no PropertyChanged, so replacing them does not refresh
        /// bindings on these properties.
        /// </summary>
        public Article TopArticle
        {
            get { return topArticle; }
            set { topArticle = value; }
        }

        public ObservableCollection<Article> SubArticle
        {
            get { return subArticle; }
            set { subArticle = value; }
        }

        /// <summary>
        /// Unlike the properties above, bIncGif raises no change notification.
        /// </summary>
        public bool bIncGif
        {
            get { return _bIncGif; }
            set { _bIncGif = value; }
        }
    }


    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true once a /response root has been parsed, and false for other modes, for
        /// serials containing "_UC", for a reply without that root, or for any exception, which is
        /// logged. The request is made synchronously inside the method.
        /// </summary>
        public async Task<bool> MatchAndGetSerial(Article article, bool _MatchOnly)
        {
            try
            {
                if (_nArticleMode != ArticleMode.PaperArticle && _nArticleMode != ArticleMode.CropPaperArticle)
                    return false;

                // Serials containing "_UC" are never looked up and the method returns false
                // without a request.
                if (strSerial.IndexOf("_UC") != -1)
                {
                    return false;
                }

                string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperView";
                // A fresh GUID in the dummy parameter gives each request a distinct query string.
                string strParams = $"article_serial={strSerial}&incContent=true&dummy={(new Util()).MakeGUID()}";
                string response = "";

                response = window.si.GetHttpData(strURL, strParams);

                XmlDocument xmlDoc = new XmlDocument();
                // LoadXml throws on an empty or malformed reply; the catch below logs it and the
                // method returns false.
                xmlDoc.LoadXml(response);
                var docEle = xmlDoc.DocumentElement;

                // Only a document element named response qualifies; otherwise nothing is updated
                // and the method falls through to return false.
                XmlNode rootNode = xmlDoc.SelectSingleNode("/response");


                if (rootNode != null)
                {
                    //serial
                    XmlNode sernode = rootNode.Attributes.GetNamedItem("id");
                    if ((sernode != null) && (!_MatchOnly))
                    {
                        // The serial is replaced by the server's id attribute, so every substring
                        // taken below comes from the server's value.
                        strSerial = sernode.InnerText;
                        // Characters 12 to 14 are upper-cased and followed by 면, so a serial with
                        // "a01" there gives "A01면". A serial shorter than 15 characters throws
                        // here, after strSerial has already been overwritten.
                        strPageName = $"{strSerial.Substring(12, 3).ToUpper()}면";
                        //strMediaDate
                        string strYear = strSerial.Substring(0, 4);
                        string strMon = strSerial.Substring(4, 2);
                        string strDay = strSerial.Substring(6, 2);
                        // The first eight characters are read as yyyyMMdd and written as
                        // yyyy-MM-dd.
                        strMediaDate = $"{strYear}-{strMon}-{strDay}";
                    }

                    // The XPath "//title" searches the whole document, not only below rootNode,
                    // and takes the first match in document order; the same holds for every lookup
                    // below.
                    XmlNode node = rootNode.SelectSingleNode("//title");
                    if ((node != null) && (!_MatchOnly))
                        strTitle = node.InnerText;

                    node = rootNode.SelectSingleNode("//titleSub");
                    if ((node != null) && (!_MatchOnly))
                        strSubTitle = node.InnerText;

                    //매체명             
                    if (strMediaData == "")
                    {
                        try
                        {
                            // Looks up the media name by serial characters 8 to 11, even in
                            // match-only mode. A missing code throws, which is traced, and
                            // strMediaData stays empty, so the next call tries again.
                            strMediaData = window.MediaData.dicCodeMediaName[strSerial.Substring(8, 4)];
                        }
                        catch (Exception ex) { Trace.WriteLine(ex.Message); }
                    } //end of 매체명
                    
                    node = rootNode.SelectSingleNode("//category");
                    if ((node != null) && (!_MatchOnly))
                        strCategory = node.InnerText;

                    node = rootNode.SelectSingleNode("//text");
                    if ((node != null) && (!_MatchOnly))
                        strContents = node.InnerText;

                    node = rootNode.SelectSingleNode("//author");
                    if ((node != null) && (!_MatchOnly))
                        strReporter = node.InnerText;

                    node = rootNode.SelectSingleNode("//coordinate");
                    if ((node != null) && (!_MatchOnly))
                        strCoordinate = node.InnerText;

                    node = rootNode.SelectSingleNode("//mapSerialOnline");
                    // The online match fields are written whether or not _MatchOnly is set.
                    if (node != null)
                        strMatchingOnlineArticleSerial = node.InnerText;

                    node = rootNode.SelectSingleNode("//mapUrlOnline");
                    if (node != null)
                            strMatchingOnlineArticleURL = node.InnerText;

                    node = rootNode.SelectSingleNode("//sentiment");  //감성정보 추가
                    // The sentiment values are parsed whenever present and non-empty, regardless
                    // of _MatchOnly. A non-numeric value throws, skips every later field and makes
                    // the method return false.
                    if (node != null && node.InnerText != "")
                        Sentiment = int.Parse(node.InnerText);
                    node = rootNode.SelectSingleNode("//posRate");
                    if (node != null && node.InnerText != "")
                        SentimentRatePos = float.Parse(node.InnerText);
                    node = rootNode.SelectSingleNode("//midRate");
                    if (node != null && node.InnerText != "")
                        SentimentRateNeu = float.Parse(node.InnerText);
                    node = rootNode.SelectSingleNode("//negRate");
                    if (node != null && node.InnerText != "")
                        SentimentRateNeg = float.Parse(node.InnerText);

                    node = rootNode.SelectSingleNode("//update");
                    // Only 14-character stamps are used. The first one is simply stored, and a
                    // later different one sets bPaperArticleUpdated, which this method never
                    // clears.
                    if (node != null && node.InnerText.Length == 14)
                    {
                        if (strPaperArticleLastUpdateDateTime == "")
                        {
                            strPaperArticleLastUpdateDateTime = node.InnerText;
                        }
                        else
                        {
                            if (strPaperArticleLastUpdateDateTime != node.InnerText)
                            {
                                bPaperArticleUpdated = true;
                            }
                            strPaperArticleLastUpdateDateTime = node.InnerText;
                        }
                    }




                    // Set only after a successful parse, just before returning true.
                    bIsCheckedMatchingAndSubtitle = true;

                    return true;

                }//end of if (rootNode != null)


            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // HResult is written as eight hex digits, for example -2146233088 becomes
                // 0x80131500.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, string.Concat(ex.Message, " (Error Code : 0x", ex.HResult.ToString("X8"), ")"));
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - HelpLink : {ex.HelpLink}");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - Source : {ex.Source}");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - StackTrace  : {ex.StackTrace}");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, $" - TargetSite  : {ex.TargetSite}");
            }
            // Reached when the reply has no /response root or after an exception has been logged.
            return false;
        }
    }


    public partial class Article : INotifyPropertyChanged
    {


        /// <summary>
        /// Returns MakeThumbnail's result once an article image exists. It returns false for other
        /// modes, when bDownSate is set, or when neither a download nor a page cut produced the
        /// image. The sources are tried in order: the local file, the shared folder, the server,
        /// then the page image.
        /// </summary>
        public async Task<bool> DownloadSearchArticle()
        {
            // The loop runs only while bLoop is true. If bLoop is false on entry, nothing is done
            // and true is returned.
            while (bLoop)
            {
                // bDownSate aborts the pass before any file work.
                if (bDownSate)
                   return false;

                try
                {
                    // Clearing bLoop first limits the work to one pass, unless something sets it
                    // again. An exception then returns false instead of retrying.
                    bLoop = false;

                    if (_nArticleMode != ArticleMode.PaperArticle && _nArticleMode != ArticleMode.CropPaperArticle)
                        return false;

                    // Stays false while the download is in progress, and also stays false on the
                    // final return when there is no page image.
                    bDownloadSearchArticleEnd = false;
                    if (File.Exists(strArticleImageLocalPath))
                    {
                        FileInfo fiArticleImage = new FileInfo(strArticleImageLocalPath);

                        // An existing file of 1000 bytes or less is deleted below and fetched
                        // again.
                        if (fiArticleImage.Length > 1000)
                        {
                            // While window.LoadingProcessing is set, the local file is accepted
                            // without the server CRC check.
                            if (window.LoadingProcessing)
                            { //CRC 체크 스킵.
                                bDownloadSearchArticleEnd = true;
                                return MakeThumbnail();//썸네일 추가.
                            }


                            // A -1 result discards the image together with its thumbnail and its
                            // ".gamma" sibling, so the steps below fetch it anew. Any other result
                            // accepts the file.
                            if (CheckCRCToServer(strArticleImageLocalPath) == -1)
                            {
                                File.Delete(strArticleImageLocalPath);

                                if (File.Exists(strThmImageLocalPath))
                                {
                                    try { File.Delete(strThmImageLocalPath); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                }

                                if (File.Exists(strArticleImageLocalPath + ".gamma"))
                                {
                                    try { File.Delete(strArticleImageLocalPath + ".gamma"); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                }

                                //삭제후 아래에서 다시 서버로부터 다운 시작
                            }
                            else //캡쳐된 경우.
                            {
                                bDownloadSearchArticleEnd = true;

                                return MakeThumbnail();//썸네일 확인.
                            }

                        }
                        else
                        {
                            File.Delete(strArticleImageLocalPath);
                        }

                    }

                    #region [..........On Shared Folder ver ..........]

                    
                    // The shared folder is tried only when it is enabled and connected, the mode
                    // is exactly PaperArticle and not CropPaperArticle, the serial has 18
                    // characters and its first eight match today's date as yyyyMMdd.
                    if (window.setting.UseSharedNetworkFolder && window.SharedNetworkFolderConnection == true && (_nArticleMode == ArticleMode.PaperArticle))
                    {
                    
                        if (strSerial.Length == 18)
                        {
                            if (DateTime.Today.ToString("yyyyMMdd") == strSerial.Substring(0, 8))
                            {                                
                                try
                                {                                    

                                    // The path is the shared folder, then the serial's date, then
                                    // characters 8 to 11 of the serial, joined with the platform
                                    // separator.
                                    string strPath = $"{window.SharedNetworkFolderPath}{Path.DirectorySeparatorChar.ToString()}{strSerial.Substring(0, 8)}{Path.DirectorySeparatorChar.ToString()}{strSerial.Substring(8, 4)}";
                                    DirectoryInfo di = new DirectoryInfo(strPath);
                                    // GetFiles throws if the folder is missing; the catch below
                                    // traces it and control continues to the server download.
                                    FileInfo[] fi = di.GetFiles();

                                    foreach (var file in fi)
                                    {
                                        // The name must equal the serial plus ".png" exactly, with
                                        // ordinal case-sensitive comparison.
                                        if (file.Name == $"{strSerial}.png")
                                        {                                            
                                            try
                                            {
                                                // The local image was deleted or absent above, so
                                                // the copy needs no overwrite. The ".gamma" file is
                                                // not copied.
                                                File.Copy(file.FullName, strArticleImageLocalPath);

                                                //gamma 이미지는 복사 하지 않음.

                                                if (File.Exists(strArticleImageLocalPath))
                                                {
                                                    #region CRC비교
                                                    // The copy gets the same CRC check as a cached file.
                                                    // On failure it is deleted and the server download
                                                    // below runs.
                                                    if (CheckCRCToServer(strArticleImageLocalPath) == -1)
                                                    {
                                                        File.Delete(strArticleImageLocalPath);

                                                        if (File.Exists(strThmImageLocalPath))
                                                        {
                                                            try { File.Delete(strThmImageLocalPath); }
                                                            catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                                        }

                                                        if (File.Exists(strArticleImageLocalPath + ".gamma"))
                                                        {
                                                            try { File.Delete(strArticleImageLocalPath + ".gamma"); }
                                                            catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // timeImageDown is set on this path and the server
                                                        // path below, but not when a cached local file is
                                                        // accepted.
                                                        timeImageDown = DateTime.Now;
                                                        bDownloadSearchArticleEnd = true;

                                                        return MakeThumbnail();//썸네일
                                                    }

                                                    #endregion

                                                }

                                                // Only the first matching file is tried, whether or
                                                // not it passed the check.
                                                break;
                                            }
                                            catch (Exception ex) { Trace.WriteLine(ex.Message); break; }

                                        }
                                    }
                                }
                                catch (Exception ex) { Trace.WriteLine(ex.Message); }

                            }
                        }
                    }
                    

                    #endregion

                    // One WebClient serves both downloads, so its ResponseHeaders come from the
                    // most recent request.
                    WebClient wcClient = new WebClient();

                    // The server download runs only when no local image exists yet and a server
                    // path is known.
                    if (!File.Exists(strArticleImageLocalPath) && !strArticleImageServerPath.Equals(""))
                    {
                        try
                        {
                            // Clears any leftover temp file; File.Delete does not throw for a
                            // missing file.
                            File.Delete(strArticleImageLocalTempPath);
                            wcClient.DownloadFile(strArticleImageServerPath, strArticleImageLocalTempPath);

                            FileInfo fiArticleImage = new FileInfo(strArticleImageLocalTempPath);
                            // Downloads under 1000 bytes are discarded.
                            if (fiArticleImage.Length < 1000)
                            {
                                File.Delete(strArticleImageLocalTempPath);
                            }
                            else
                            {
                                string headCRC = "";
                                string localCRC = "";
                                string[] arrHeaderCRCs = wcClient.ResponseHeaders.GetValues("Content-CRC");
                                if (arrHeaderCRCs.Length > 0)
                                {
                                    headCRC = arrHeaderCRCs[0];
                                }

                                Util util = new Util();
                                localCRC = util.GetCRCFromFile(strArticleImageLocalTempPath);
                                // The temp file becomes the article image only when the
                                // Content-CRC header and the local CRC are both non-empty and
                                // equal ignoring case. Otherwise it stays at the temp path and the
                                // page-image route runs.
                                if (headCRC != "" && localCRC != "" && headCRC.ToUpper() == localCRC.ToUpper() && File.Exists(strArticleImageLocalTempPath))
                                {
                                    File.Move(strArticleImageLocalTempPath, strArticleImageLocalPath);
                                }
                            }
                        }
                        catch (WebException exWeb)
                        {
                            // Download errors are swallowed; the existence check below decides
                            // what happens next.
                            string strMessage = exWeb.Message;
                        }
                        catch (Exception ex)
                        {
                            string strMessage = ex.Message;
                        }
                    }

                    // Fallback when the article image is still missing: get the page image, then
                    // cut the article from it.
                    if (!File.Exists(strArticleImageLocalPath))
                    {
                        // An undersized cached page image is deleted so it is fetched again.
                        if (File.Exists(strPageImageLocalPath) && (new FileInfo(strPageImageLocalPath).Length < 1000))
                        {
                            File.Delete(strPageImageLocalPath);
                        }

                        if (!File.Exists(strPageImageLocalPath) && strPageImageServerPath != "")
                        {
                            try
                            {
                                File.Delete(strPageImageLocalTempPath);
                                wcClient.DownloadFile( strPageImageServerPath, strPageImageLocalTempPath);

                                FileInfo fiPageImage = new FileInfo(strPageImageLocalTempPath);
                                // Page images get only the size check, no CRC check; a temp file
                                // under 1000 bytes is deleted and so is not moved.
                                if (fiPageImage.Length < 1000)
                                {
                                    File.Delete(strPageImageLocalTempPath);
                                }

                                if (File.Exists(strPageImageLocalTempPath))
                                {
                                    // The destination was checked absent above, so the move does
                                    // not collide with an existing page image.
                                    File.Move(strPageImageLocalTempPath, strPageImageLocalPath);
                                }

                            }
                            catch (WebException exWeb)
                            {
                                string strMessage = exWeb.Message;
                            }
                            catch (Exception ex)
                            {
                                string strMessage = ex.Message;
                            }


                        }
                        if (File.Exists(strPageImageLocalPath))
                        {
                            // On failure the end flag is set and false is returned; on success
                            // control falls through to the thumbnail step.
                            if (!CutArticleImageFromPage())
                            {
                                bDownloadSearchArticleEnd = true;
                                return false;
                            }
                        }
                        else
                        {
                            // Without a page image the method returns false and
                            // bDownloadSearchArticleEnd stays false.
                            return false;
                        }
                    }

                    timeImageDown = DateTime.Now;
                    bDownloadSearchArticleEnd = true;
                    return MakeThumbnail();//썸네일
                }
                catch (Exception ex)
                {
                    // After a trace, the method returns false when bLoop is clear; otherwise the
                    // loop runs another pass.
                    Trace.WriteLine(ex.Message);
                    if (!bLoop)
                        return false;
                }
            }

            // Reached only when bLoop is false at the loop check, for instance on entry.
            return true;
        }





    }

    
}
