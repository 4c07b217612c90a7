/*
 * Loads the log4net settings and keeps the start-up arguments when the application starts, and
 * holds the premium media catalog for a MainWindow. PremiumUserInfo builds a request to the
 * list.premiumMedia endpoint of the PREMIUM_SERVER address with the premium ID. It strips default
 * namespace declarations from the XML reply and parses each categoryType into a PremiumMediaType
 * that holds PremiumMedia entries, remembering the entry with the lowest numeric categoryId as
 * FirstMediaCategoryID and FirstMediaCategoryName. FindPremiumMediaID searches that loaded list,
 * and the two Add methods send a media name under FirstMediaCategoryName and reload the list on
 * success, so a load has to run before lookups or additions give meaningful results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Xml;
using System.Printing;

using System.Windows.Interop;

using DevExpress.Xpf.Core;

using log4net;
using log4net.Config;

namespace TelriTix
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Start-up arguments in order. MainWindow's constructor matches each one with IndexOf:
        /// -Updated:ver, -ChangeUpExe, -ChangeZipDll, -5mz:path and -ynl.
        /// </summary>
        public List<string> listCmdParams = new List<string>();

        /// <summary>
        /// Startup runs before the StartupUri window is created, so the log4net section of
        /// TelriTix.exe.config is loaded before MainWindow's first log line.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            XmlConfigurator.Configure();
            Log4NetUtil.ActionLogInit();

            listCmdParams.Clear();
            // Arguments are copied in the order given; with no arguments the list stays empty.
            foreach (var item in e.Args)
            {
                listCmdParams.Add(item);
            }
        }
    }

    /// <summary>
    /// Per-window cache of the premium media catalog, shared by the synchronous and async load and
    /// add methods, which repeat the same steps.
    /// </summary>
    public class PremiumUserInfo
    {
        private MainWindow window;
        /// <summary>
        /// Filled by GetMediaInfo_New or GetMediaInfo_NewAsync, each of which clears it first;
        /// FindPremiumMediaID reads it.
        /// </summary>
        public List<PremiumMediaType> listPremiumMediaType = new List<PremiumMediaType>();
        /// <summary>
        /// Category of the entry with the smallest numeric categoryId seen by a load. The loads
        /// never reset these two fields, so a load in which no categoryId parses keeps the earlier
        /// values, or "" if none ever parsed.
        /// </summary>
        public string FirstMediaCategoryID = "";
        public string FirstMediaCategoryName = "";

        /// <summary>
        /// The window is stored without a check, and every method below dereferences it through
        /// window.ui, window.si or window.pi, so the default null only suits an instance on which
        /// none of them is called.
        /// </summary>
        public PremiumUserInfo(MainWindow _window = null)
        {
            window = _window;
        }

        /// <summary>
        /// Synchronous load of the catalog with no return value, so the list and the two
        /// FirstMediaCategory fields are its only visible outcome.
        /// </summary>
        public void GetMediaInfo_New()
        {
            // Cleared up front, so an empty premium ID or a reply that fails to parse leaves no
            // stale entries behind.
            listPremiumMediaType.Clear();

            // An empty premium ID skips the request entirely and leaves the list empty.
            if(window.ui.strPremiumID != "")
            {
                Util util = new Util();

                string strURL;
                strURL = "http://" + window.si.GetServerAddress("PREMIUM_SERVER") + "/jApi/list.premiumMedia";
                string strXML;

                string strPostText;
                // Form body: userinfo carries the premium ID as is, and dummy a value from
                // Util.MakeGUID made on each call.
                strPostText = "userinfo=" + window.ui.strPremiumID + "&dummy=" + util.MakeGUID();
                strXML = window.si.GetHttpData(strURL, strPostText, 1, false, 0);

                System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                try
                {
                    int s;
                    // Removes every default namespace declaration so that unprefixed XPath names
                    // such as "categoryType" match; with a default namespace left in place,
                    // SelectNodes would find nothing. s + 7 skips the seven characters of xmlns="
                    // to reach the URI, e is the closing quote, and the substring runs through it,
                    // so <list xmlns="urn:a"> becomes <list >. Replace drops every copy of that
                    // exact declaration, and the loop repeats until none is left.
                    while (true)
                    {
                        s = strXML.IndexOf("xmlns=\"");
                        if (s < 0)
                            break;

                        var e = strXML.IndexOf("\"", s + 7);

                        string linktext = strXML.Substring(s, (e - s + 1));
                        strXML = strXML.Replace(linktext, "");
                    }

                    // LoadXml raises XmlException on a malformed reply; the catch at the end
                    // traces it and returns before any entry is added.
                    xmldoc.LoadXml(strXML);

                    listPremiumMediaType.Clear();

                    // Starting bound for the smallest categoryId; only IDs below 66535 can become
                    // FirstMediaCategoryID. It restarts on each load because it is a local.
                    var minval = 66535;

                    // Only categoryType children of the root element are read; any other element
                    // is ignored.
                    foreach (XmlNode xmlnode in xmldoc.DocumentElement.SelectNodes("categoryType"))
                    {
                        string id = "";
                        string value = "";
                        foreach (XmlAttribute att in xmlnode.Attributes)
                        {
                            if (att.Name == "id")
                                id = att.Value;
                            else if (att.Name == "value")
                                value = att.Value;
                        }

                        string alias = "";
                        XmlNode xmlnodealias = xmlnode.SelectSingleNode("alias");
                        if (xmlnodealias != null)
                        {
                            alias = xmlnodealias.InnerText;
                        }

                        // A categoryType without a non-empty id attribute, value attribute and
                        // alias child is skipped together with all of its hnpCategory entries.
                        if (id != "" && value != "" && alias != "")
                        {
                            PremiumMediaType element = new PremiumMediaType(id, value, alias);

                            // Each kept categoryType is expected to carry an hnpCategoryList
                            // child; every hnpCategory under it is a candidate PremiumMedia entry.
                            var xmlnodeHngCategoryList = xmlnode.SelectSingleNode("hnpCategoryList");
                            var xmlnodelistHngCategoryList = xmlnodeHngCategoryList.SelectNodes("hnpCategory");

                            foreach (XmlNode xmlnodeHngCategory in xmlnodelistHngCategoryList)
                            {
                                string mediaid = "";
                                XmlNode xmlnodemediaid = xmlnodeHngCategory.SelectSingleNode("mediaId");
                                if (xmlnodemediaid != null)
                                {
                                    mediaid = xmlnodemediaid.InnerText;
                                }

                                string medianame = "";
                                XmlNode xmlnodemedianame = xmlnodeHngCategory.SelectSingleNode("mediaName");
                                if (xmlnodemedianame != null)
                                {
                                    medianame = xmlnodemedianame.InnerText;
                                }

                                string categoryid = "";
                                XmlNode xmlnodecategoryid = xmlnodeHngCategory.SelectSingleNode("categoryId");
                                if (xmlnodecategoryid != null)
                                {
                                    categoryid = xmlnodecategoryid.InnerText;
                                }

                                string categoryname = "";
                                XmlNode xmlnodecategoryname = xmlnodeHngCategory.SelectSingleNode("categoryName");
                                if (xmlnodecategoryname != null)
                                {
                                    categoryname = xmlnodecategoryname.InnerText;
                                }

                                // Every hnpCategory takes part in the minimum search, even one
                                // later dropped for lacking mediaId or mediaName. Example:
                                // categoryIds "12", "3" and "" make 12 and then 3 the minimum,
                                // while int.Parse("") throws FormatException, which is traced and
                                // skipped, so FirstMediaCategoryID ends as "3". Ties keep the
                                // earlier entry because the test is strictly less than.
                                try
                                {
                                    if (int.Parse(categoryid) < minval)
                                    {
                                        minval = int.Parse(categoryid);
                                        FirstMediaCategoryID = categoryid;
                                        FirstMediaCategoryName = categoryname;
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.Message);
                                }

                                string categoryoutput = "";
                                XmlNode xmlnodecategoryoutput = xmlnodeHngCategory.SelectSingleNode("categoryOutput");
                                if (xmlnodecategoryoutput != null)
                                {
                                    categoryoutput = xmlnodecategoryoutput.InnerText;
                                }

                                string papercode = "";
                                XmlNode xmlnodepapercode = xmlnodeHngCategory.SelectSingleNode("paperCode");
                                if (xmlnodepapercode != null)
                                {
                                    papercode = xmlnodepapercode.InnerText;
                                }

                                string papercategory = "";
                                XmlNode xmlnodepapercategory = xmlnodeHngCategory.SelectSingleNode("paperCategory");
                                if (xmlnodepapercategory != null)
                                {
                                    papercategory = xmlnodepapercategory.InnerText;
                                }
                                string papercategorycode = "";
                                XmlNode xmlnodepapercategorycode = xmlnodeHngCategory.SelectSingleNode("paperCategoryCode");
                                if (xmlnodepapercategorycode != null)
                                {
                                    papercategorycode = xmlnodepapercategorycode.InnerText;
                                }

                                string evalvalueapply = "";
                                XmlNode xmlnodeevalvalueapply = xmlnodeHngCategory.SelectSingleNode("evalValueApply");
                                if (xmlnodeevalvalueapply != null)
                                {
                                    evalvalueapply = xmlnodeevalvalueapply.InnerText;
                                }

                                string evalvalue = "";
                                XmlNode xmlnodeevalvalue = xmlnodeHngCategory.SelectSingleNode("evalValue");
                                if (xmlnodeevalvalue != null)
                                {
                                    evalvalue = xmlnodeevalvalue.InnerText;
                                }

                                // An entry needs both mediaId and mediaName; every other field
                                // stays "" when its element is absent.
                                if (mediaid != "" && medianame != "")
                                {
                                    PremiumMedia tmpmedia = new PremiumMedia(mediaid, medianame);
                                    tmpmedia.CategoryId = categoryid;
                                    tmpmedia.CategoryName = categoryname;
                                    tmpmedia.CategoryOutput = categoryoutput;
                                    tmpmedia.PaperCode = papercode;
                                    tmpmedia.PaperCategory = papercategory;
                                    tmpmedia.PaperCategoryCode = papercategorycode;
                                    tmpmedia.EvalValueApply = evalvalueapply;
                                    tmpmedia.EvalValue = evalvalue;

                                    element.listlPremiumMedia.Add(tmpmedia);
                                }
                            }

                            // The type is added even when none of its hnpCategory entries
                            // qualified, in which case its listlPremiumMedia is empty.
                            listPremiumMediaType.Add(element);
                        }
                    }
                }
                catch(System.Xml.XmlException e)
                {
                    // The trace is the only trace of the failure; the list stays empty because it
                    // was cleared before parsing.
                    System.Diagnostics.Trace.WriteLine("XML Load Error Message : " + e.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Same fetch and parse as GetMediaInfo_New, awaiting GetHttpDataAsync instead. Returns
        /// true once parsing completes, even when no entry qualified, and false when the premium ID
        /// is empty or LoadXml throws XmlException; exceptions of other types reach the awaiting
        /// caller through the task.
        /// </summary>
        public async Task<bool> GetMediaInfo_NewAsync()
        {
            listPremiumMediaType.Clear();

            if (window.ui.strPremiumID != "")
            {
                Util util = new Util();

                string strURL;
                strURL = "http://" + window.si.GetServerAddress("PREMIUM_SERVER") + "/jApi/list.premiumMedia";
                string strXML;

                string strPostText;
                strPostText = "userinfo=" + window.ui.strPremiumID + "&dummy=" + util.MakeGUID();
                // The list was already cleared above, so while this request is pending any reader
                // of listPremiumMediaType sees no entries.
                strXML = await window.si.GetHttpDataAsync(strURL, strPostText, 1, false, 0);

                System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                try
                {
                    int s;
                    while (true)
                    {
                        s = strXML.IndexOf("xmlns=\"");
                        if (s < 0)
                            break;

                        var e = strXML.IndexOf("\"", s + 7);

                        string linktext = strXML.Substring(s, (e - s + 1));
                        strXML = strXML.Replace(linktext, "");
                    }

                    xmldoc.LoadXml(strXML);

                    listPremiumMediaType.Clear();

                    // Same minimum rule and bound as in the synchronous load; FirstMediaCategoryID
                    // and FirstMediaCategoryName are again only overwritten, never reset.
                    var minval = 66535;

                    foreach (XmlNode xmlnode in xmldoc.DocumentElement.SelectNodes("categoryType"))
                    {
                        string id = "";
                        string value = "";
                        foreach (XmlAttribute att in xmlnode.Attributes)
                        {
                            if (att.Name == "id")
                                id = att.Value;
                            else if (att.Name == "value")
                                value = att.Value;
                        }

                        string alias = "";
                        XmlNode xmlnodealias = xmlnode.SelectSingleNode("alias");
                        if (xmlnodealias != null)
                        {
                            alias = xmlnodealias.InnerText;
                        }

                        if (id != "" && value != "" && alias != "")
                        {
                            PremiumMediaType element = new PremiumMediaType(id, value, alias);

                            var xmlnodeHngCategoryList = xmlnode.SelectSingleNode("hnpCategoryList");
                            var xmlnodelistHngCategoryList = xmlnodeHngCategoryList.SelectNodes("hnpCategory");

                            foreach (XmlNode xmlnodeHngCategory in xmlnodelistHngCategoryList)
                            {
                                string mediaid = "";
                                XmlNode xmlnodemediaid = xmlnodeHngCategory.SelectSingleNode("mediaId");
                                if (xmlnodemediaid != null)
                                {
                                    mediaid = xmlnodemediaid.InnerText;
                                }

                                string medianame = "";
                                XmlNode xmlnodemedianame = xmlnodeHngCategory.SelectSingleNode("mediaName");
                                if (xmlnodemedianame != null)
                                {
                                    medianame = xmlnodemedianame.InnerText;
                                }

                                string categoryid = "";
                                XmlNode xmlnodecategoryid = xmlnodeHngCategory.SelectSingleNode("categoryId");
                                if (xmlnodecategoryid != null)
                                {
                                    categoryid = xmlnodecategoryid.InnerText;
                                }

                                string categoryname = "";
                                XmlNode xmlnodecategoryname = xmlnodeHngCategory.SelectSingleNode("categoryName");
                                if (xmlnodecategoryname != null)
                                {
                                    categoryname = xmlnodecategoryname.InnerText;
                                }

                                try
                                {
                                    if (int.Parse(categoryid) < minval)
                                    {
                                        minval = int.Parse(categoryid);
                                        FirstMediaCategoryID = categoryid;
                                        FirstMediaCategoryName = categoryname;
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.Message);
                                }

                                string categoryoutput = "";
                                XmlNode xmlnodecategoryoutput = xmlnodeHngCategory.SelectSingleNode("categoryOutput");
                                if (xmlnodecategoryoutput != null)
                                {
                                    categoryoutput = xmlnodecategoryoutput.InnerText;
                                }

                                string papercode = "";
                                XmlNode xmlnodepapercode = xmlnodeHngCategory.SelectSingleNode("paperCode");
                                if (xmlnodepapercode != null)
                                {
                                    papercode = xmlnodepapercode.InnerText;
                                }

                                string papercategory = "";
                                XmlNode xmlnodepapercategory = xmlnodeHngCategory.SelectSingleNode("paperCategory");
                                if (xmlnodepapercategory != null)
                                {
                                    papercategory = xmlnodepapercategory.InnerText;
                                }
                                string papercategorycode = "";
                                XmlNode xmlnodepapercategorycode = xmlnodeHngCategory.SelectSingleNode("paperCategoryCode");
                                if (xmlnodepapercategorycode != null)
                                {
                                    papercategorycode = xmlnodepapercategorycode.InnerText;
                                }

                                string evalvalueapply = "";
                                XmlNode xmlnodeevalvalueapply = xmlnodeHngCategory.SelectSingleNode("evalValueApply");
                                if (xmlnodeevalvalueapply != null)
                                {
                                    evalvalueapply = xmlnodeevalvalueapply.InnerText;
                                }

                                string evalvalue = "";
                                XmlNode xmlnodeevalvalue = xmlnodeHngCategory.SelectSingleNode("evalValue");
                                if (xmlnodeevalvalue != null)
                                {
                                    evalvalue = xmlnodeevalvalue.InnerText;
                                }

                                if (mediaid != "" && medianame != "")
                                {
                                    PremiumMedia tmpmedia = new PremiumMedia(mediaid, medianame);
                                    tmpmedia.CategoryId = categoryid;
                                    tmpmedia.CategoryName = categoryname;
                                    tmpmedia.CategoryOutput = categoryoutput;
                                    tmpmedia.PaperCode = papercode;
                                    tmpmedia.PaperCategory = papercategory;
                                    tmpmedia.PaperCategoryCode = papercategorycode;
                                    tmpmedia.EvalValueApply = evalvalueapply;
                                    tmpmedia.EvalValue = evalvalue;

                                    element.listlPremiumMedia.Add(tmpmedia);
                                }
                            }

                            listPremiumMediaType.Add(element);
                        }
                    }
                }
                catch (System.Xml.XmlException e)
                {
                    System.Diagnostics.Trace.WriteLine("XML Load Error Message : " + e.Message);
                    return false;
                }
                return true;
            }
            return false;
        }



        /// <summary>
        /// Looks up a MediaID in the loaded catalog and returns "0" when nothing matches; the image
        /// window treats "0" as the cue to register the media name. Only entries whose CategoryId
        /// is exactly "0" are candidates, and the first match in list order wins.
        /// </summary>
        public string FindPremiumMediaID(string _name, string _code)
        {
            string strMediaID = "0";
            bool bfind = false;
            foreach (PremiumMediaType element in listPremiumMediaType)
            {
                foreach (PremiumMedia selement in element.listlPremiumMedia)
                {
                    if (selement.CategoryId == "0")
                    {
                        // A non-empty code decides alone: the name is ignored and PaperCode must
                        // equal the code exactly. Example: _code "ABCD" matches an entry with
                        // PaperCode "ABCD" whatever its MediaName.
                        if (_code != "")
                        {
                            if (selement.PaperCode == _code)
                            {
                                strMediaID = selement.MediaID;
                                bfind = true;
                                break;
                            }
                        }
                        else
                        {
                            // With an empty code, the name must match exactly and the entry's
                            // PaperCode must be "ZZZZ", "mydu" or empty; a name match with any
                            // other PaperCode is passed over.
                            if (selement.MediaName == _name)
                            {
                                if (selement.PaperCode == "ZZZZ" || selement.PaperCode == "mydu" || selement.PaperCode == "")
                                {
                                    strMediaID = selement.MediaID;
                                    bfind = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // The inner break only leaves the media loop; bfind stops the loop over types as
                // well.
                if (bfind)
                    break;
            }

            return strMediaID;

        }

        /// <summary>
        /// Registers a media name under FirstMediaCategoryName with a synchronous request and
        /// returns true only when the reply is accepted and the list was reloaded. The media and
        /// category names are URL-encoded, and the premium ID is appended as is. If no load has set
        /// FirstMediaCategoryName, category_name is sent empty.
        /// </summary>
        public bool AddMediaNameToMediaClassNoAsync(string media, bool showmsg = false)
        {
            bool bRet = false;

            string strURL;
            // Same server address as the list endpoint, with a different path.
            strURL = "http://" + window.si.GetServerAddress("PREMIUM_SERVER") + "/server/create_dup_media.php";
            string strXML;

            string strPostText;
            // Body fields in order: media_name, a fixed article_serial value, category_name,
            // premiumID, gubun=1 and dummy.
            strPostText = "media_name=";
            strPostText += System.Web.HttpUtility.UrlEncode(media);
            strPostText += "&article_serial=dummydummydummy&category_name=";
            strPostText += System.Web.HttpUtility.UrlEncode(FirstMediaCategoryName);
            strPostText += "&premiumID=";
            strPostText += window.ui.strPremiumID;
            strPostText = strPostText + "&gubun=1&dummy=" + new Util().MakeGUID();

            try
            {
                strXML = window.si.GetHttpData(strURL, strPostText, 1, false, 0);

                // A null or empty reply counts as failure; the message box appears only when
                // showmsg is true, which it is not by default.
                if (strXML == null || strXML == "")
                {
                    if (showmsg == true)
                    {
                        CustomMessageBox.Show(media + " 매체를 추가하지 못하였습니다.\r\n" + "돌아온 값이 없습니다.",
                            Default.MESSAGEBOX_HEADER, true);
                    }
                }
                else if (strXML.Contains("succes") || strXML.Contains("media dup :"))
                {
                    // A reply containing "succes" (which "success" also contains) or "media dup :"
                    // is accepted, so a name already on the server counts as added. The reload
                    // lets FindPremiumMediaID see the new entry; when window.pi is null there is
                    // no reload and false is returned even though the server accepted the name.
                    if (window.pi != null)
                    {
                        GetMediaInfo_New();
                        System.Diagnostics.Trace.WriteLine(media + " 추가됨");
                        bRet = true;
                    }
                }
                else
                {
                    // Any other reply is shown verbatim in the message when showmsg is set.
                    if (showmsg == true)
                    {
                        CustomMessageBox.Show(media + " 매체를 추가하지 못하였습니다.\r\n" + strXML,
                            Default.MESSAGEBOX_HEADER, true);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the request or from the reload end here, and the method returns
                // false.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return bRet;
        }


        /// <summary>
        /// Async counterpart of AddMediaNameToMediaClassNoAsync with the same body and the same
        /// reply rules.
        /// </summary>
        public async Task<bool> AddMediaNameToMediaClass(string media, string mediaclass = "", bool showmsg = false)
        {
            bool bRet = false;

            // The mediaclass argument is overwritten here, so the request always uses
            // FirstMediaCategoryName whatever the caller passes.
            mediaclass = FirstMediaCategoryName;


            string strURL;
            strURL = "http://" + window.si.GetServerAddress("PREMIUM_SERVER") + "/server/create_dup_media.php";
            string strXML;

            string strPostText;
            strPostText = "media_name=";
            strPostText += System.Web.HttpUtility.UrlEncode(media);
            strPostText += "&article_serial=dummydummydummy&category_name=";
            strPostText += System.Web.HttpUtility.UrlEncode(mediaclass);
            strPostText += "&premiumID=";
            strPostText += window.ui.strPremiumID;
            strPostText = strPostText + "&gubun=1&dummy=" + new Util().MakeGUID();
            try
            {
                strXML = await window.si.GetHttpDataAsync(strURL, strPostText, 1, false, 0);

                if (strXML == null || strXML == "")
                {
                    if (showmsg == true)
                    {
                        CustomMessageBox.Show(media + " 매체를 추가하지 못하였습니다.\r\n" + "돌아온 값이 없습니다.",
                            Default.MESSAGEBOX_HEADER, true);
                    }
                }
                else if (strXML.Contains("succes") || strXML.Contains("media dup :"))
                {
                    if (window.pi != null)
                    {
                        // Awaiting the reload means FindPremiumMediaID sees the new entry once
                        // this task completes.
                        await GetMediaInfo_NewAsync();
                        System.Diagnostics.Trace.WriteLine(media + " 추가됨");
                        bRet = true;
                    }
                }
                else
                {
                    if (showmsg == true)
                    {
                        CustomMessageBox.Show(media + " 매체를 추가하지 못하였습니다.\r\n" + strXML,
                            Default.MESSAGEBOX_HEADER, true);
                    }
                }
            }
            catch (Exception e)
            {
                // As in the synchronous version, any exception yields false after being traced.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return bRet;
        }
    }

    /// <summary>
    /// One categoryType from the catalog: its id, value and alias plus the media listed under it.
    /// Each setter raises PropertyChanged with its property name; adding to listlPremiumMedia
    /// raises nothing, only assigning a new list does.
    /// </summary>
    public class PremiumMediaType : INotifyPropertyChanged
    {
        private string _MediaTypeID = "";
        private string _MediaTypeValue = "";
        private string _MediaTypeAlias = "";
        /// <summary>
        /// Starts as an empty list; the catalog loads add entries to it directly.
        /// </summary>
        private List<PremiumMedia> _listlPremiumMedia = new List<PremiumMedia>();

        public PremiumMediaType(string _id, string _value, string _alias)
        {
            _MediaTypeID = _id;
            _MediaTypeValue = _value;
            _MediaTypeAlias = _alias;
            listlPremiumMedia.Clear();
        }

        /// <summary>
        /// Raised only through the setters below.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public string MediaTypeID
        {
            get
            {
                return _MediaTypeID;
            }
            set
            {
                _MediaTypeID = value;
                OnPropertyChanged("MediaTypeID");
            }
        }

        public string MediaTypeValue
        {
            get
            {
                return _MediaTypeValue;
            }
            set
            {
                _MediaTypeValue = value;
                OnPropertyChanged("MediaTypeValue");
            }
        }

        public string MediaTypeAlias
        {
            get
            {
                return _MediaTypeAlias;
            }
            set
            {
                _MediaTypeAlias = value;
                OnPropertyChanged("MediaTypeAlias");
            }
        }

        public List<PremiumMedia> listlPremiumMedia
        {
            get
            {
                return _listlPremiumMedia;
            }
            set
            {
                _listlPremiumMedia = value;
                OnPropertyChanged("listlPremiumMedia");
            }
        }
    }

    /// <summary>
    /// One hnpCategory entry. All values are public fields filled after construction by the catalog
    /// loads; entries those loads create always have a non-empty MediaID and MediaName, while the
    /// other fields may be "".
    /// </summary>
    public class PremiumMedia : INotifyPropertyChanged
    {
        public string MediaID = "";
        public string MediaName = "";

        public string CategoryId = "";
        public string CategoryName = "";
        public string CategoryOutput = "";
        public string PaperCode = "";
        public string PaperCategory = "";
        public string PaperCategoryCode = "";
        public string EvalValueApply = "";
        public string EvalValue = "";


        public PremiumMedia(string _id, string _name)
        {
            MediaID = _id;
            MediaName = _name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
