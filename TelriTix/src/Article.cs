/*
 * Holds the state of one item shown in the program's lists and views. The item can be a paper page
 * article, a crop, an online or broadcast news item, a drawn shape, a subtitle or an
 * AEF-compatible entry. Many setters raise PropertyChanged so bound views refresh. Constructors
 * choose the ArticleMode, store a cloned ServerInfo, generate a serial and, for some modes, attach
 * the background worker handlers. AefConvertToHtml builds the HTML kept in strOnlineArticleHTML
 * and strOnlineArticleViewHTML under the busy and end flags, and the two Download methods send an
 * encrypted request through si and pass the reply to SetMediumFromString. Several display and font
 * getters fall back to window.setting or skin files while their own field holds its empty default.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Interop;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Design;
using System.Net;
using System.Xml.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using System.Web;
namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {
        //PropertyChagned Event Handler
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name when anyone is subscribed. Only for the name
        /// colMarker does it also reach the owning grid and large view window, where each one that
        /// is set gets MarkerCount zeroed and raises its own change notice for article. Any other
        /// name goes only to this object's subscribers.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }

            if (info == "colMarker")
            {
                if (parentViewGrid != null)
                {          
                    // The count is zeroed before the notice, so handlers of article on the parent
                    // already see 0.
                    parentViewGrid.MarkerCount = 0;
                    parentViewGrid.OnPropertyChanged("article");
                }

                if (parentViewWindow != null)
                {                    
                    parentViewWindow.MarkerCount = 0;
                    parentViewWindow.OnPropertyChanged("article");
                }
            }
        }
      

        /// <summary>
        /// Starts true, so a new item counts as visible until something sets it false.
        /// </summary>
        private bool _visible = true;
        public bool IsVisible
        {
            get
            {
                return _visible;
            }

            set
            {
                _visible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Holds -1 until a key is assigned.
        /// </summary>
        private int _uniqKey = -1;
        public int uniqKey
        {
            get
            {
                return _uniqKey;
            }

            set
            {
                _uniqKey = value;
                OnPropertyChanged("uniqKey");
            }
        }
        private int _index;
        public int Index
        {
            get
            {
                return _index;
            }

            set
            {
                _index = value;
                OnPropertyChanged("Index");
            }
        }
        /// <summary>
        /// Public backing field defaulting to -1; writing it directly skips the ParentIdx change
        /// notice that the property setter raises.
        /// </summary>
        public int _parentIdx = -1;
        public int ParentIdx
        {
            get
            {
                return _parentIdx;
            }

            set
            {
                _parentIdx = value;
                OnPropertyChanged("ParentIdx");
            }
        }
      
        private int _ChildCount;
        public int ChildCount
        {
            get
            {
                return _ChildCount;
            }

            set
            {
                _ChildCount = value;
                OnPropertyChanged("ChildCount");
            }
        }
        private string _geometry = "";
        public string GeometryData
        {
            get
            {
                return _geometry;
            }

            set
            {
                _geometry = value;
                OnPropertyChanged("GeometryData");
            }
        }
        public int nMakerCnt = -1;
        public ServerInfo si;
        /// <summary>
        /// Each constructor here assigns it. The setting, skin-path and user-id reads below all go
        /// through it, so they need a non-null window.
        /// </summary>
        public MainWindow window { get; private set; }
        public List<int> SplitHeightList = new List<int>();
        private DispatcherTimer timerFocus;
        public bool isCover = false;
        public bool isPageTemplate = false;
        /// <summary>
        /// The first constructor writes this field directly, so no nArticleMode notice is raised
        /// there, while the other constructors go through the property and do raise one.
        /// </summary>
        private ArticleMode _nArticleMode;
        public ArticleMode nArticleMode
        {
            get
            {
                return _nArticleMode;
            }

            set
            {
                _nArticleMode = value;
                OnPropertyChanged("nArticleMode");
            }
        }

        /// <summary>
        /// True for PaperArticle and CropPaperArticle only; every other mode gives false.
        /// </summary>
        public bool IsPaperArticle
        {
            get
            {
                if (_nArticleMode == ArticleMode.PaperArticle || _nArticleMode == ArticleMode.CropPaperArticle)
                    return true;

                return false;
            }
        }
        private string _strGroupName = "";
        public string strGroupName
        {
            get
            {
                return _strGroupName;
            }

            set
            {
                _strGroupName = value;
                OnPropertyChanged("strGroupName");
            }
        }
        private bool _IsLineArranged = false;
        public bool IsLineArranged
        {
            get
            {
                return _IsLineArranged;
            }

            set
            {
                _IsLineArranged = value;
                OnPropertyChanged("IsLineArranged");
            }
        }        
        public string strAefCompatibleArticleGUID = "";
        /// <summary>
        /// Stays -1 until the AEF-compatible constructor stores the sub-index passed to it.
        /// </summary>
        public int strAefCompatibleArticleSubIndex = -1;
        public string strAefCompatibleArticleContentsString = "";
        /// <summary>
        /// Pipe-separated image file names read by AefConvertToHtml, each resolved under
        /// window.li.strScrapArticlePath; an empty string means the HTML gets no images.
        /// </summary>
        public string strAefCompatibleArticleImageFileList = "";
        public string strOnlineArticleURL = "";
        public string strOnlineArticleDateTime = "";
        public string strOnlineArticleMediaCode = "";
        public string strOnlineArticleContents = "";
        public string strOnlineArticleSummaryContents = "";
        /// <summary>
        /// Backing fields for the two HTML properties; reads of the main one may come back
        /// filtered, see the strOnlineArticleHTML getter.
        /// </summary>
        private string _strOnlineArticleHTML = "";
        private string _strOnlineArticleViewHTML = "";
        public string strUserMakeArticleLinkURL = "";
        public string strOnlineArticleCrawlTime = "";
        public string strOnlineArticleCrawlTimeOrg = "";

        /// <summary>
        /// Builds the HTML view for an AEF-compatible item from its stored contents, title, media
        /// name or logo and image list. An already-filled strOnlineArticleHTML makes it return
        /// early, and the busy flag keeps out a second call while one runs.
        /// </summary>
        public void AefConvertToHtml()
        {
            // A call that arrives while another is still running returns at once and leaves every
            // flag as the running call set it.
            if (bWorkingDownloadOnlineArticleData)
                return;

            // Every return below clears the busy flag again.
            bWorkingDownloadOnlineArticleData = true;

            // With bDownSate set nothing is built, and bDownloadSearchArticleEnd keeps whatever
            // value it had.
            if (bDownSate)
            {
                bWorkingDownloadOnlineArticleData = false;
                return;
            }

            // This test reads through the strOnlineArticleHTML getter. When highlight stripping is
            // switched on, it therefore sees the result of RemoveKeywordHighlight and not the raw
            // field. Empty HTML means there is work to do; anything else marks the item finished
            // and returns.
            if (strOnlineArticleHTML == "")
            {
                // Cleared first so that anyone reading the end flag sees the build as unfinished
                // until it succeeds.
                bDownloadSearchArticleEnd = false;
            }
            else
            {
                bDownloadSearchArticleEnd = true;
                bWorkingDownloadOnlineArticleData = false;
                return;
            }


            try
            {
                string contentsString = strAefCompatibleArticleContentsString;
                // The order matters: trim, then HTML-encode, then turn newlines into <BR>.
                // Encoding after the swap would escape the <BR> tags into visible text. For
                // example, "a<b\r\nc" becomes "a&lt;b<BR>c".
                contentsString = StringUtil.StringTrimEx(contentsString);
                contentsString = System.Net.WebUtility.HtmlEncode(contentsString);
                contentsString = contentsString.Replace("\n", "<BR>");
                contentsString = contentsString.Replace("\r", "");
                
                bool useLogo = false;
                string mediaLogoFilePath = "";

                // An empty path from the logo lookup means no logo for this mode and media, and
                // the header then shows the media name as text.
                mediaLogoFilePath = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);
                if (mediaLogoFilePath != "")
                    useLogo = true;

                // The date is HTML-encoded like every other value inserted into the page, so
                // characters such as < or & in it appear as text.
                string strMediaDateKor = System.Net.WebUtility.HtmlEncode(strMediaDate);

                // The default tag asks the browser control for its newest rendering mode.
                string compatibilityMode = @"<meta http-equiv=""X-UA-Compatible"" content=""IE=edge""/>";
                // With the compatibility setting off, no X-UA-Compatible tag is written at all.
                // With it on and a detected IE major version below 11, the tag pins that version,
                // so 9 gives content="IE=IE9". Version 11 or higher keeps IE=edge.
                if (window.setting.bCompatibleUse == false)
                {
                    compatibilityMode = "";
                }
                else
                {
                    if (window.li.IEMajorVersion < 11)
                    {
                        compatibilityMode = @"<meta http-equiv=""X-UA-Compatible"" content=""IE=IE" + window.li.IEMajorVersion.ToString() + @"""/>";                        
                    }
                }

                // Fixed page head with a 590px body and the CSS classes that the header, title and
                // body paragraphs below refer to.
                string aefhtml = @"<html xmlns=""http://www.w3.org/1999/xhtml"">
<head>
" + compatibilityMode + @"
<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8""/>
<title></title>
<style type=""text/css"">
body{width:590px; margin:0; padding:10; }
.cs95E872D0{text-align:left;text-indent:0pt;margin:0pt 0pt 0pt 0pt}
.cs1157FFE2{text-align:right;text-indent:0pt;margin: 0pt 0pt 0pt 0pt}
.cs9974A64D{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:15pt;font-weight:bold;font-style:normal;}
.cs42333350{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:10pt;font-weight:normal;font-style:normal;}
.cs4F3668CB{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:2pt;font-weight:normal;font-style:normal;}
.cs3A447A38{text-align:left;text-indent:0pt;margin: 0pt 0pt 10pt 0pt}
.cs7473EB8D{color:#000000;background-color:transparent;font-family:맑은 고딕;font-size:17pt;font-weight:bold;font-style:normal;}
.cs8F36C2BE{text-align:center;text-indent:0pt;margin: 0pt 0pt 10pt 0pt}
</style>
</head>
<body>
";
                string aefCompatibleMediaArticleStringExt = "";
                // Without a logo the header shows the encoded media name in the bold 15pt class,
                // and with one it shows the logo file as a 93 by 26 image. Both branches then add
                // the right-aligned date line and a tiny spacer line.
                if (!useLogo)
                {
                    aefCompatibleMediaArticleStringExt = "<h1 class=\"cs95E872D0\"><span class=\"cs9974A64D\">" + System.Net.WebUtility.HtmlEncode(strMediaData) + @"</span></h1>
<h1 class=""cs1157FFE2""><span class=""cs42333350"">" + strMediaDateKor + @"</span></h1>
<h1 class=""cs1157FFE2""><span class=""cs4F3668CB"">&nbsp;</span></h1>
";
                }
                else
                {
                    aefCompatibleMediaArticleStringExt = "<h1 class=\"cs95E872D0\"><span><img id=\"logoimage\" src=\"" + System.Net.WebUtility.HtmlEncode(mediaLogoFilePath) + @""" width=""93"" height=""26"" alt="""" style=""border-width:0px;"" /></span></h1>
<h1 class=""cs1157FFE2""><span class=""cs42333350"">" + strMediaDateKor + @"</span></h1>
<h1 class=""cs1157FFE2""><span class=""cs4F3668CB"">&nbsp;</span></h1>
";
                }

                // The title is HTML-encoded and set in the 17pt bold class.
                string aefCompatibleTitleString = "<h1 class=\"cs3A447A38\"><span class=\"cs7473EB8D\">" + System.Net.WebUtility.HtmlEncode(strTitle) + @"</span></h1>
";

                string aefCompatibleDataString = "";
                // With no image list, the encoded contents fill one paragraph and the document is
                // closed.
                if (strAefCompatibleArticleImageFileList == "")
                {
                    aefCompatibleDataString = "<p class=\"cs3A447A38\"><span class=\"cs42333350\">" + contentsString + @"</span></p>
</body>
</html>";
                }
                else
                {
                    aefCompatibleDataString = @"<p class=""cs3A447A38""><span class=""cs42333350"">";

                    // Empty entries are dropped, so "a.jpg||b.jpg|" gives two images. A list made
                    // only of pipes gives none, and the result then matches the no-image case
                    // apart from the empty paragraph opened above.
                    string[] ImageFileList = strAefCompatibleArticleImageFileList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string s in ImageFileList)
                    {
                        // Each name is joined to the scrap article folder with the platform
                        // separator and used as given, without checking that the file exists.
                        string imagepath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + s;

                        // Each image closes the current text paragraph, adds a centred paragraph
                        // holding the image capped at 300 by 600 pixels with a fallback source on
                        // load error, and reopens a text paragraph. All images therefore come
                        // first, in list order, and the contents follow; an empty text paragraph
                        // precedes the first image.
                        aefCompatibleDataString += @"</span></p>
<p class=""cs8F36C2BE""><span class=""cs42333350""><img src =""" + System.Net.WebUtility.HtmlEncode(imagepath) + @"""style=""display:inline-block;max-width:300px;max-height:600px;"" onError=""this.src='http://203.0.113.10/AEF/Logo/messages/default.jpg'""></span></p>
<p class=""cs3A447A38""><span class=""cs42333350"">";

                    }

                    aefCompatibleDataString += contentsString + @"</span></p>
</body>
</html>";

                }

                // Both properties receive the same string. The view copy is set first, and each
                // setter raises its own change notice.
                strOnlineArticleViewHTML = aefhtml + aefCompatibleMediaArticleStringExt + aefCompatibleTitleString + aefCompatibleDataString;

                strOnlineArticleHTML = aefhtml + aefCompatibleMediaArticleStringExt + aefCompatibleTitleString + aefCompatibleDataString;

            }
            catch (Exception e)
            {
                // On failure the end flag stays as it was and the busy flag is cleared, so a later
                // call tries again.
                System.Diagnostics.Trace.WriteLine(e.Message);
                bWorkingDownloadOnlineArticleData = false;
                return;
            }

            // The timestamp and the end flag are set only when the build got through without an
            // exception.
            timeImageDown = System.DateTime.Now;
            bDownloadSearchArticleEnd = true;
            bWorkingDownloadOnlineArticleData = false;
        }
        
        /// <summary>
        /// While window.setting.bDisableSaveScrapOnlineArticleHighlightData is on, every read
        /// returns RemoveKeywordHighlight() instead of the stored field, and the stored value
        /// itself is not changed. The setter always stores the value as given and raises the
        /// notice.
        /// </summary>
        public string strOnlineArticleHTML
        {
            get
            {
                if (window.setting.bDisableSaveScrapOnlineArticleHighlightData)
                {
                    return RemoveKeywordHighlight();
                }
                else
                    return _strOnlineArticleHTML;
            }
            set
            {
                _strOnlineArticleHTML = value;
                OnPropertyChanged("strOnlineArticleHTML");
            }
        }    

        public string strOnlineArticleViewHTML
        {
            get
            {
                return _strOnlineArticleViewHTML;
            }
            set
            {
                _strOnlineArticleViewHTML = value;
                OnPropertyChanged("strOnlineArticleViewHTML");
            }
        }

        public ObservableCollection<string> colOnlineArticleViewContents = new ObservableCollection<string>();

        private string _strExtentedArticleTitleDefaultFontName = "";
        /// <summary>
        /// Each extended title and contents default below uses a sentinel to mean not set: an empty
        /// string, -1 or Color.Empty. While the sentinel is stored, the getter returns the matching
        /// window.setting value at read time. Assigning the sentinel again restores the fallback,
        /// and none of these setters raise PropertyChanged.
        /// </summary>
        public string strExtentedArticleTitleDefaultFontName
        {
            get
            {
                if (_strExtentedArticleTitleDefaultFontName == "")
                {
                    return window.setting.strExtentedArticleTitleDefaultFontName;
                }
                else
                {
                    return _strExtentedArticleTitleDefaultFontName;
                }
            }

            set
            {
                _strExtentedArticleTitleDefaultFontName = value;
            }
        }
     
        private int _nExtentedArticleTitleDefaultFontSize = -1;
        /// <summary>
        /// A stored size of 12 reads back as 12, while the -1 default reads back as whatever
        /// window.setting.nExtentedArticleTitleDefaultFontSize holds at that moment.
        /// </summary>
        public int nExtentedArticleTitleDefaultFontSize
        {
            get
            {
                if (_nExtentedArticleTitleDefaultFontSize == -1)
                {
                    return window.setting.nExtentedArticleTitleDefaultFontSize;
                }
                else
                {
                    return _nExtentedArticleTitleDefaultFontSize;
                }
            }

            set
            {
                _nExtentedArticleTitleDefaultFontSize = value;
            }
        }

        /// <summary>
        /// System.Drawing.Color equality also compares how the colour was made. A fully transparent
        /// colour built with FromArgb is therefore not equal to Color.Empty and is returned as set,
        /// not replaced by the setting.
        /// </summary>
        private System.Drawing.Color _colExtentedArticleTitleDefaultFontColor = System.Drawing.Color.Empty;
        public System.Drawing.Color colExtentedArticleTitleDefaultFontColor
        {
            get
            {
                if (_colExtentedArticleTitleDefaultFontColor == System.Drawing.Color.Empty)
                {
                    return window.setting.colExtentedArticleTitleDefaultFontColor;
                }
                else
                {
                    return _colExtentedArticleTitleDefaultFontColor;
                }
            }

            set
            {
                _colExtentedArticleTitleDefaultFontColor = value;
            }
        }

        private string _strExtentedArticleContentsDefaultFontName = "";        
        public string strExtentedArticleContentsDefaultFontName
        {
            get
            {
                if (_strExtentedArticleContentsDefaultFontName == "")
                {
                    return window.setting.strExtentedArticleContentsDefaultFontName;
                }
                else
                {
                    return _strExtentedArticleContentsDefaultFontName;
                }
            }

            set
            {
                _strExtentedArticleContentsDefaultFontName = value;
            }
        }

        private int _nExtentedArticleContentsDefaultFontSize = -1;
        public int nExtentedArticleContentsDefaultFontSize
        {
            get
            {
                if (_nExtentedArticleContentsDefaultFontSize == -1)
                {
                    return window.setting.nExtentedArticleContentsDefaultFontSize;
                }
                else
                {
                    return _nExtentedArticleContentsDefaultFontSize;
                }
            }

            set
            {
                _nExtentedArticleContentsDefaultFontSize = value;
            }
        }

        private System.Drawing.Color _colExtentedArticleContentsDefaultFontColor = System.Drawing.Color.Empty;
        public System.Drawing.Color colExtentedArticleContentsDefaultFontColor
        {
            get
            {
                if (_colExtentedArticleContentsDefaultFontColor == System.Drawing.Color.Empty)
                {
                    return window.setting.colExtentedArticleContentsDefaultFontColor;
                }
                else
                {
                    return _colExtentedArticleContentsDefaultFontColor;
                }
            }

            set
            {
                _colExtentedArticleContentsDefaultFontColor = value;
            }
        }

        private int _nExtentedArticleContentsDefaultParagraphLineSpace = -1;
        /// <summary>
        /// While the field is -1 this reads
        /// window.setting.nExtentedArticleContentsDefaultLineSpace.
        /// </summary>
        public int nExtentedArticleContentsDefaultParagraphLineSpace
        {
            get
            {
                if (_nExtentedArticleContentsDefaultParagraphLineSpace == -1)
                {
                    return window.setting.nExtentedArticleContentsDefaultLineSpace;
                }
                else
                {
                    return _nExtentedArticleContentsDefaultParagraphLineSpace;
                }
            }

            set
            {
                _nExtentedArticleContentsDefaultParagraphLineSpace = value;
            }
        }

        private int _nExtentedArticleContentsDefaultParagraphSpace = -1;
        /// <summary>
        /// While the field is -1 this reads
        /// window.setting.nExtentedArticleContentsDefaultParagraphSpace.
        /// </summary>
        public int nExtentedArticleContentsDefaultParagraphSpace
        {
            get
            {
                if (_nExtentedArticleContentsDefaultParagraphSpace == -1)
                {
                    return window.setting.nExtentedArticleContentsDefaultParagraphSpace;
                }
                else
                {
                    return _nExtentedArticleContentsDefaultParagraphSpace;
                }
            }

            set
            {
                _nExtentedArticleContentsDefaultParagraphSpace = value;
            }
        }        

        // 방송 뉴스용        
        private string _strAirNewsProgram = "";
        public string strAirNewsProgram
        {
            get
            {
                return _strAirNewsProgram;
            }

            set
            {
                _strAirNewsProgram = value;
                OnPropertyChanged("strAirNewsProgram");
            }
        }
       
        private string _strAirNewsImageUrl = "";
        public string strAirNewsImageUrl
        {
            get
            {
                return _strAirNewsImageUrl;
            }

            set
            {
                _strAirNewsImageUrl = value;
                OnPropertyChanged("strAirNewsImageUrl");
            }
        }

        
        /// <summary>
        /// Picks the list thumbnail in order: strAirNewsImageUrl if set, else strAirNewsCutImageURL
        /// if set, else noimage.png in the skin folder. For example, an empty image URL with a cut
        /// image URL set returns the cut URL.
        /// </summary>
        public string strAirNewsImageInList
        {
            get
            {
                if (_strAirNewsImageUrl == "" && _strAirNewsCutImageURL == "")
                {
                    return window.li.strSkinPath + Path.DirectorySeparatorChar + "noimage.png";
                }
                else if (_strAirNewsImageUrl == "")
                {
                    return _strAirNewsCutImageURL;
                }
                else
                {
                    return _strAirNewsImageUrl; 
                }
            }
        }

        /// <summary>
        /// Unlike strAirNewsImageInList, this ignores the cut image URL and gives either
        /// strAirNewsImageUrl or the skin placeholder.
        /// </summary>
        public string strOnlineImageInList
        {
            get
            {
                if (_strAirNewsImageUrl == "")
                {
                    return window.li.strSkinPath + Path.DirectorySeparatorChar + "noimage.png";
                }

                return _strAirNewsImageUrl;
            }
        }

        private bool _bCanDownload = false;
        /// <summary>
        /// Reads false whenever strAirNewsMP4Url is empty, whatever was stored; with a URL present
        /// it returns the stored flag.
        /// </summary>
        public bool bCanDownload
        {
            get
            {
                if (_strAirNewsMP4Url == "")
                    return false;

                return _bCanDownload;
            }

            set
            {
                _bCanDownload = value;
                OnPropertyChanged("bCanDownload");
            }
        }

        private bool _bDownloaded = false;
        public bool bDownloaded
        {
            get
            {
                return _bDownloaded;
            }

            set
            {
                _bDownloaded = value;
                OnPropertyChanged("bDownloaded");
            }
        }

        private string _strAirNewsMP4Url = "";
        public string strAirNewsMP4Url
        {
            get
            {
                return _strAirNewsMP4Url;
            }

            set
            {
                _strAirNewsMP4Url = value;
                OnPropertyChanged("strAirNewsMP4Url");
            }
        }

        private string _strAirNewsCutImageURL = "";
        public string strAirNewsCutImageURL
        {
            get
            {
                return _strAirNewsCutImageURL;
            }

            set
            {
                _strAirNewsCutImageURL = value;
                OnPropertyChanged("strAirNewsCutImageURL");
            }
        }

        /// <summary>
        /// Both icon paths are built from the skin folder on every read, so a change to
        /// window.li.strSkinPath shows up at once.
        /// </summary>
        public string strAirNewsCutImageOnPlay
        {
            get
            {                
                return window.li.strSkinPath + Path.DirectorySeparatorChar + "mov_play_icon.png";
            }
        }

        public string strAirNewsCutImageOnPause
        {
            get
            {
                
                return window.li.strSkinPath + Path.DirectorySeparatorChar + "mov_pause_icon.png";
            }
        }

        private bool _bEnableInList = true;
        public bool bEnableInList
        {
            get
            {
                return _bEnableInList;
            }

            set
            {
                _bEnableInList = value;
                OnPropertyChanged("bEnableInList");
            }
        }

        private bool _isFilterInList = true;
        public bool isFilterInList
        {
            get
            {
                return _isFilterInList;
            }

            set
            {
                _isFilterInList = value;
                OnPropertyChanged("isFilterInList");
            }
        }

        public string strMatchingOnlineArticleSerial = "";
        public string strMatchingOnlineArticleURL = "";
        public string strMatchingPaperArticleSerial = "";

        public string strPaperArticleLastUpdateDateTime = "";

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool bPaperArticleUpdated = false;

        public string strArticleImageServerPath;
        public string strPageImageServerPath;

        public string strPageImageLocalPath;

        public string strArticleImageLocalTempPath;
        public string strPageImageLocalTempPath;

        private string _strAirNewsID = "";

        public string strAirNewsID
        {
            get
            {
                return _strAirNewsID;
            }

            set
            {
                _strAirNewsID = value;
                OnPropertyChanged("strAirNewsID");
            }
        }



        /// <summary>
        /// Fetches broadcast news details for strSerial. Without a ServerInfo, as after the
        /// subtitle constructor, it returns false at once. The query "mode=content&amp;newsId="
        /// plus the serial is encrypted with the user id from window.ui.strID, and an empty result
        /// also gives false. Otherwise the id, the encrypted text and a fresh GUID go to
        /// /broad/broadInfo on the SEARCH_API_SERVER address, and the bool from SetMediumFromString
        /// on the reply is returned.
        /// </summary>
        public bool DownloadAirNewsArticleData()
        {
            if (si == null)
            {

                return false;
            }

            string id = window.ui.strID;

            Util util = new Util();
            string pardata = "mode=content&newsId=" + strSerial;

            string encpardata = util.AirNewsAPIParamEncrypt(pardata, id);
            if (encpardata == "")
                return false;

            string url = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/broad/broadInfo";
            // The dummy value is a new GUID on each call, so no two requests carry the same
            // parameter string.
            string data = "smId=" + id + "&ev2=" + encpardata + "&dummy=" + util.MakeGUID();

            string strBroadInfo = si.GetHttpData(url, data, 1, false);

            return SetMediumFromString(strBroadInfo);
        }        
        

        /// <summary>
        /// Same flow and same mode=content query as DownloadAirNewsArticleData, but sent to
        /// /online/onlineInfo; the reply is handed to the same SetMediumFromString.
        /// </summary>
        public bool DownloadOnlineArticleViewData()
        {
            if (si == null)
            {
                return false;
            }

            string id = window.ui.strID;

            Util util = new Util();
            string pardata = "mode=content&newsId=" + strSerial;

            string encpardata = util.AirNewsAPIParamEncrypt(pardata, id);
            if (encpardata == "")
                return false;

            string url = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/online/onlineInfo";
            string data = "smId=" + id + "&ev2=" + encpardata + "&dummy=" + util.MakeGUID();

            string strOnlineInfo = si.GetHttpData(url, data, 1, false);

            return SetMediumFromString(strOnlineInfo);

        }       

        private bool _IsSearchDouble = false;
        public string strArticleUserURLLink = "";

        private string _strUserArticleEAZFilePath = "";

        private bool _IsSearchAdd = false;
        private bool _IsHideInSearchList = false;        

        public string strTBText;
        public System.Drawing.Font ftTBFont = null;
        /// <summary>
        /// Layout of a text box item. The background defaults to white, the border to black and the
        /// thickness to 0. colTBText starts as the default Color struct, with all four channels
        /// zero.
        /// </summary>
        public System.Windows.Size szTB = new System.Windows.Size();
        public System.Windows.Point ptTBPosition = new System.Windows.Point(0, 0);
        public System.Windows.Media.Color colTBText = new System.Windows.Media.Color();
        public System.Windows.Media.Color colTBTextBackground = System.Windows.Media.Colors.White;
        public System.Windows.Media.Color colTBBorder = System.Windows.Media.Colors.Black;        
        public HorizontalAlignment alignHorTBTextBox = new HorizontalAlignment();
        public VerticalAlignment alignVerTBTextBox = new VerticalAlignment();
        public bool isTBBackgroundTransparent = false;
        public double dTBBorderLineThickness = 0.0f;
        
        private int _OnlineRefType = 0;
        
        /// <summary>
        /// Owning views notified by OnPropertyChanged when colMarker changes; either or both may
        /// stay null.
        /// </summary>
        public ArticleViewGrid parentViewGrid = null;
        public ArticleLargeViewWindow parentViewWindow = null;

        /// <summary>
        /// Created for every instance, but its handlers are attached only by the first constructor
        /// and by the dated constructor for OnlineArticle and AirNewsArticle.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundWorker = new System.ComponentModel.BackgroundWorker();

        public ObservableCollection<Marker> colMarkerTempBox;
        private bool _bHideMarker = false;

        private string _strTitleThumnail;

        /// <summary>
        /// Paper article constructor. It stores _si.Clone(), not _si itself, so a null _si throws
        /// here. It attaches the DoWork, RunWorkerCompleted and ProgressChanged handlers and turns
        /// on progress reporting; RunWorkerCompleted is attached through the backgroundWorker
        /// member.
        /// </summary>
        public Article(ServerInfo _si, MainWindow _window)
        {
            _nArticleMode = ArticleMode.PaperArticle;

            si = _si.Clone();
            window = _window;

            _backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
        }

        /// <summary>
        /// Crop constructor; no worker handlers are attached. The serial is the page serial, then
        /// "000", then an uppercase GUID, so every crop of a page starts with that page's serial.
        /// </summary>
        public Article(ServerInfo _si, MainWindow _window, string strPageSerial, string coordinate)
        {
            nArticleMode = ArticleMode.CropPaperArticle;

            si = _si.Clone();
            window = _window;
            strSerial = strPageSerial + "000" + new Util().MakeGUID().ToUpper();
        }

        /// <summary>
        /// Constructor for created items. Hyphens are stripped from date, an eight-character
        /// remainder is reformatted as yyyy-MM-dd, and anything else, including an empty string,
        /// falls back to today. The serial joins the yyyyMMdd digits, a two-digit number with a
        /// two-letter tag, the current HHmmss and an uppercase GUID. For ImageArticle that is the
        /// date digits, then 03IA, then the time and the GUID.
        /// </summary>
        public Article(ServerInfo _si, MainWindow _window, ArticleMode _mode, string date, string media)
        {
            nArticleMode = _mode;
            si = _si.Clone();
            window = _window;

            date = date.Replace("-", "");

            // The clock is read once, so the fallback date and the HHmmss part of the serial come
            // from the same moment.
            DateTime dt = DateTime.Now;
            string gen_serial = "";

            // Only the length is tested, not whether the characters are digits.
            if (date.Length == 8)
                date = date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-" + date.Substring(6, 2);
            else
                date = dt.ToString("yyyy-MM-dd");

            // Modes not listed leave gen_serial empty, so strSerial becomes "" and strTitle keeps
            // its default. Only OnlineArticle and AirNewsArticle attach the worker handlers, and
            // TextBox, Rect and Line items get no strMediaDate.
            switch (nArticleMode)
            {
                case ArticleMode.OnlineArticle:
                    gen_serial = date.Replace("-", "") + "01EA" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "인터넷기사";
                    strMediaDate = date;
                    _backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWork);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
                    _backgroundWorker.WorkerReportsProgress = true;
                    _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
                    break;
                case ArticleMode.UserMakeArticle:
                    gen_serial = date.Replace("-", "") + "02UM" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "가공기사";
                    strMediaDate = date;
                    break;
                case ArticleMode.ImageArticle:
                    gen_serial = date.Replace("-", "") + "03IA" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "이미지";
                    strMediaDate = date;
                    break;
                case ArticleMode.TextBoxArticle:
                    gen_serial = date.Replace("-", "") + "04TB" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "글상자";
                    break;
                case ArticleMode.RectArticle:
                    gen_serial = date.Replace("-", "") + "05RA" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "사각형";
                    break;
                case ArticleMode.LineArticle:
                    gen_serial = date.Replace("-", "") + "06LA" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "직선";
                    break;
                case ArticleMode.AirNewsArticle:
                    gen_serial = date.Replace("-", "") + "07AN" + dt.ToString("HHmmss") + new Util().MakeGUID().ToUpper();
                    strTitle = "방송뉴스 기사";
                    strMediaDate = date;
                    _backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWork);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
                    _backgroundWorker.WorkerReportsProgress = true;
                    _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
                    break;
            }

            // The media name is stored for every mode, shapes included.
            strMediaData = media;
            strSerial = gen_serial;
        }

        /// <summary>
        /// Subtitle rows keep si null, so both Download methods return false for them; the given
        /// text becomes the title.
        /// </summary>
        public Article(MainWindow _window, string _subtitle)
        {
            nArticleMode = ArticleMode.SubTitle;

            window = _window;
            strTitle = _subtitle;
        }

        /// <summary>
        /// AEF-compatible constructor. si is cloned from window.si, so _window must already hold
        /// one. The serial, GUID, sub-index and image path are stored as passed.
        /// </summary>
        public Article(MainWindow _window, string _serial, string _guid, int _index, string _imgfilepath)
        {
            nArticleMode = ArticleMode.AefCompatibleArticle;

            window = _window;
            si = window.si.Clone();

            strSerial = _serial;
            strAefCompatibleArticleGUID = _guid;
            strAefCompatibleArticleSubIndex = _index;
            strArticleImageLocalPath = _imgfilepath;
        }

        //기사간 그룹 추가 정보
        private bool _bIsFolded = true;
        

              
        public string _strAllText = "";
        public ObservableCollection<System.Drawing.Rectangle> colTextRegion = new ObservableCollection<System.Drawing.Rectangle>();

        /// <summary>
        /// Marker list; a change notice named colMarker resets marker counts on the parent views,
        /// see OnPropertyChanged.
        /// </summary>
        private ObservableCollection<Marker> _colMarker = new ObservableCollection<Marker>();

        private string _strCoordinate = "";
        

        private string _SearchDoubleInfo = "";
        private string _OnlineRefName = "";
        private string _OnlineRefLink = "";
        
        private string _strSerial = "";

        private string _strTitle = "";
        private string _strPageName = "";
        private string _strKeyword = "";
        private string _strSearchResultKeywords = "";
        private string _strHighlightTitleKeyword = "";
        private string _strHighlightContentsKeyword = "";
        

        private string _strMediaData = "";
        
        private string _strMediaDate = "";
        private List<String> _listExMediaOnlineArticle = new List<string>();

        private string _strArticleImageLocalPath = "";

        private string _strCategory = "";
        private string _strReporter = "";
        private string _strSubTitle = "";

        public string _strTempBoxGUID = "";

        public string _strContents = "";
        /// <summary>
        /// Walks x for items whose strSerial equals the given serial and sets bIsSelected on the
        /// first one whose current value differs, then stops. Matches that already hold the value
        /// are skipped, so if the first of two matches is already selected, the second gets
        /// changed. A value that is not a bool makes the cast throw.
        /// </summary>
        private Action<ObservableCollection<Article>, string, object> SelectAction = (x, strSerial, value) => {

            foreach (Article a in x)
            {
                if (a.strSerial == strSerial)
                {                    
                    if (!a.bIsSelected.Equals(value))
                    {
                        a.bIsSelected = (bool)value;
                        return;
                    }
                }
            }
        };

        private bool _IsSelected=true;
   
        public string _strNaverCommentCount = "";
        private ObservableCollection<FennevelArticle> _colFennevelArticle = new ObservableCollection<FennevelArticle>();
        /// <summary>
        /// Default content view style kept as strings: colour 000000, the named font, size 10, line
        /// space 180, paragraph space 10, margin 10 and indent 0.
        /// </summary>
        public string contentviewcolorstring = "000000";
        public string contentviewfontname = "맑은 고딕";
        public string contentviewfontsize = "10";
        public string contentviewlinespace = "180";
        public string contentviewparagraphspace = "10";
        public string contentviewmargin = "10";
        public string contentvieparagraphindent = "0";
        private string _PaperArticleSizeString = "";
        /// <summary>
        /// Starts at -2, while the size string starts empty.
        /// </summary>
        private double _PaperArticleAreaSize = -2;
        
        public bool bIsCheckedMatchingAndSubtitle = false;
        
        private System.Windows.Size _sizeOrgPixel = new System.Windows.Size(0, 0);
        
        private System.Windows.Size _sizeOrgArticlePixel = new System.Windows.Size(0, 0);

      
        private ObservableCollection<Article> _colScrapArticle = new ObservableCollection<Article>();
        private ObservableCollection<Article> subArticle;

        /// <summary>
        /// Sentiment starts at 99 and the three rates at -1f until they are assigned.
        /// </summary>
        private int _Sentiment = 99;

        private float _SentimentRatePos = -1f;
        private float _SentimentRateNeu = -1f;
        private float _SentimentRateNeg = -1f;

        public Page Parent_Page = null;

        private bool _bPrintTime = true;

        private bool _bIsSelected;
        private bool _bIsScrapListSelected;
        private int _nArticleGammaVal;
        private bool _bIsPaperKeywordExist;

        private bool _bTreeSelected = false;

        private bool _bArticleFocus = false;

        private bool _bIsExistVideoClipOnNews = false;

        private string _strPrimaryArticleSerial = "";

        private string _strThmImageLocalPath;
        private string _strArticleLogoImageLocalPath;

        ScrapGroup _Parent_ScrapGroup = null;
        ScrapGroup _Temp_ScrapGroup = null;
        /// <summary>
        /// Busy guard for AefConvertToHtml. It is set on entry and cleared on every exit after
        /// that, so a second call during a build returns without doing anything.
        /// </summary>
        public bool bWorkingDownloadOnlineArticleData = false;
        public bool UserEditedOnlineArticle = false;

        private bool _OnlineHtmlViewCSSChanged = false;


        /// <summary>
        /// When set, AefConvertToHtml skips the build. bDownloadSearchArticleEnd becomes true after
        /// a build finishes or when HTML is already present.
        /// </summary>
        public bool bDownSate = false;
        public bool bTreeCheckWait = false;
        public bool bDownloadSearchArticleEnd = false;

        

        /// <summary>
        /// Both millisecond values start at 0.
        /// </summary>
        private long lStartMilliseconds = 0;

        

        public bool bLoop = false;
        private long lEndMilliseconds = 0;
        private bool _IsGroupSubArticle = false;        
        private bool _IsNegativeArticle = false;

        private Article topArticle;

        // 이미지 다운로드 시간
        public DateTime timeImageDown;
 
        /// <summary>
        /// Starts false.
        /// </summary>
        bool _bIncGif = false;

    }
}
