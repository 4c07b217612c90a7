/*
 * Holds the program's server endpoints, timeouts and proxy choice, and carries out its HTTP
 * requests, file uploads and downloads. Init must run first: it fixes the login and API hosts,
 * builds the application-data path, reads timeouts and flags from Server.ini there, and loads the
 * address-rewrite table kept in listAPITestChange and dicAPITestChange.
 * SetServerInfoFromJSONString then fills the named address list that GetServerAddress and the
 * page-view log senders read. Several request methods first rewrite their URL through that table,
 * and most report failure by logging through Log4NetUtil and returning an empty string or "FAIL"
 * rather than throwing. GetHttpDataAsync sets LoadingGetHttpData true for the length of a call and
 * announces each change through PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Windows.Controls;
using System.ComponentModel;

using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace TelriTix
{
    /// <summary>
    /// Implements INotifyPropertyChanged only for LoadingGetHttpData; the other public fields are
    /// plain fields and raise no change events when assigned.
    /// </summary>
    public class ServerInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Chooses between the system proxy captured in Init (true) and a direct connection (false)
        /// in GetHttpData and GetHttpDataAsync; Init overwrites the default from the "bFroxyEnable"
        /// key of Server.ini.
        /// </summary>
        private bool bProxyEnable = true;
        /// <summary>
        /// Backing store for LoadingGetHttpData; assign through the property so that listeners are
        /// notified.
        /// </summary>
        private bool _LoadingGetHttpData;

        /// <summary>
        /// 서버 주소 리스트 - http://server.sc/ScriptName
        /// </summary>
        private List<ServerAddress> _colServerAddress;

        /// <summary>
        /// 서버 IP Dictionary - <"ServerName", "IP">
        /// </summary>
        private Dictionary<string, string> dicServerIP;

        /// <summary>
        /// 서버 Script Dic - <"ServerName", "Script">
        /// </summary>
        private Dictionary<string, string> dicScript;

        /// <summary>
        /// Login Server IP - NCloud
        /// </summary>
        public string strLoginServer;

        /// <summary>
        /// Login Server IP - old
        /// </summary>
        public string strLoginServerOld;


        /// <summary>
        /// SM5 서버 주소 
        /// </summary>
        public string strSM5Server;

        /// <summary>
        /// SM5 서버(API 서버) IP - NCloud
        /// </summary>
        public string strSM5ServerIP;

        /// <summary>
        /// Empty until Init runs; every Server.ini lookup in this class is built from it, so Init
        /// has to come before LoadAPITestChangeSetting or SetServerInfoFromJSONString.
        /// </summary>
        private string strApplicationDataPath = "";

        /// <summary>
        /// Read once in Init with WebRequest.GetSystemWebProxy, so proxy changes made in the system
        /// afterwards are not seen by this instance.
        /// </summary>
        private IWebProxy wpProxyInfo;

        public int nPastTerm = 0;

        /// <summary>
        /// 통신 주소 변경 리스트
        /// </summary>
        List<string> listAPITestChange = new List<string>();
        /// <summary>
        /// 통신 주소 변경 Dictionary
        /// </summary>
        private Dictionary<string, string> dicAPITestChange;
        /// <summary>
        /// When true, each of GetHttpData, GetHttpDataAsync and GetHttpDataAndDecrypt writes the
        /// full URL with query and the whole response body to the log at Info level, whether the
        /// call succeeded or not.
        /// </summary>
        public bool bAllHttpLog;

        /// <summary>
        /// The three values are in milliseconds; a request method uses them only when its own
        /// timeout argument is zero or negative.
        /// </summary>
        public int TimeOut = 10000;
        public int ConnectionLeaseTimeout = 10000;
        public int MaxIdleTime = 10000;


        //문제 발생 시 도메인 or IP 사용 설정
        public bool UseDomainDisable;

        #region INotifyPropertyChanged 멤버
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property; the null check skips the call when
        /// nothing has subscribed.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            // Testing the event field directly avoids a NullReferenceException when there are no
            // handlers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        /// <summary>
        /// Makes a new instance that shares, not copies, the server address list and both server
        /// dictionaries, because the initializer assigns references; changes made through
        /// SetServerInfoFromJSONString or AddServerIP on either instance are therefore seen by
        /// both. The proxy object and the rewrite table are not carried over by the initializer.
        /// </summary>
        public ServerInfo Clone()
        {
            ServerInfo cloned = new ServerInfo()
            {
                _LoadingGetHttpData = _LoadingGetHttpData,
                _colServerAddress = _colServerAddress,
                dicServerIP = dicServerIP,
                dicScript = dicScript,

                strLoginServer = strLoginServer,
                strLoginServerOld = strLoginServerOld,
                strSM5Server = strSM5Server,
                strSM5ServerIP = strSM5ServerIP,
                bProxyEnable = bProxyEnable,
                nPastTerm = nPastTerm,
                UseDomainDisable = UseDomainDisable,
                strApplicationDataPath = strApplicationDataPath,
                TimeOut = TimeOut,
                ConnectionLeaseTimeout = ConnectionLeaseTimeout,
                MaxIdleTime = MaxIdleTime
            };
            // bAllHttpLog and the rewrite table are not copied above, so the clone rebuilds them
            // from Server.ini; this relies on strApplicationDataPath having been copied just
            // before.
            cloned.LoadAPITestChangeSetting();
            return cloned;
        }

        /// <summary>
        /// Set true at the start of GetHttpDataAsync and false at its end, raising PropertyChanged
        /// each time. With overlapping async calls the first one to finish sets it false while
        /// others are still running.
        /// </summary>
        public bool LoadingGetHttpData 
        { 
            get
            {
                return _LoadingGetHttpData;
            }
            set
            {
                _LoadingGetHttpData = value;
                OnPropertyChanged("LoadingGetHttpData");
            }
        }

        /// <summary>
        /// Sets the fixed hosts and the settings read from Server.ini and must be called before any
        /// request method. The order matters: the UseIP flag has to be read before strSM5Server is
        /// swapped, and the path has to be built before LoadAPITestChangeSetting opens the same
        /// file.
        /// </summary>
        public void Init()
        {
            
            // A process-wide ServicePointManager setting: connections made after this point do not
            // send "Expect: 100-continue" and wait for an interim reply before the body.
            ServicePointManager.Expect100Continue = false;

            // Captured once here; GetHttpData and GetHttpDataAsync attach this object to each
            // request when bProxyEnable is true.
            wpProxyInfo = WebRequest.GetSystemWebProxy();

            strLoginServer = "203.0.113.2";
            strLoginServerOld = "203.0.113.135";
            strSM5Server = "api.service.example";
            strSM5ServerIP = "203.0.113.21"; //// NCloud

            //사용 폴더 설정: UserProfile/ApplicationData
            strApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Two nested folders under the roaming application-data folder; Server.ini is looked
            // up there, and the folders are not created by this code.
            strApplicationDataPath = strApplicationDataPath + Path.DirectorySeparatorChar + "Fennevel";
            strApplicationDataPath = strApplicationDataPath + Path.DirectorySeparatorChar + "TelriTix";

            // Each setting below falls back to its given default when the key is absent, so
            // without Server.ini the instance keeps 10000 ms timeouts, the proxy enabled and
            // domain use on.
            INI iniServer = new INI(strApplicationDataPath + Path.DirectorySeparatorChar + "Server.ini", true);
            if (iniServer != null)
            {
                //도메인 관련 사용 안함 설정.
                bool bUseDomainDisable = iniServer.GetBoolean("Server", "UseIP", false);
                UseDomainDisable = bUseDomainDisable;

                // These three replace the defaults that GetHttpData and GetHttpDataAsync use when
                // their timeout argument is not positive.
                TimeOut = iniServer.GetInteger("Server", "TimeOut", 10000);
                ConnectionLeaseTimeout = iniServer.GetInteger("Server", "ConnectionLeaseTimeout", 10000);
                MaxIdleTime = iniServer.GetInteger("Server", "MaxIdleTime", 10000);
                // The key name is read exactly as spelled here; a file that uses another spelling
                // leaves bProxyEnable at true.
                bProxyEnable = iniServer.GetBoolean("Server", "bFroxyEnable", true);
            }

            // With UseIP set, the API server is addressed by its fixed IP instead of its host
            // name; any caller building URLs from strSM5Server then gets the IP form.
            if(UseDomainDisable)
                strSM5Server = strSM5ServerIP;

            // Loads bAllHttpLog and the rewrite table from the [API] section of the same
            // Server.ini.
            LoadAPITestChangeSetting();
        }

        /// <summary>
        /// Reads bAllHttpLog and the "Change" entry of the [API] section into the rewrite table.
        /// The entry is a list of pairs separated by '+', each pair a key and a replacement
        /// separated by '|'. Both list and dictionary are rebuilt only when the entry is non-empty;
        /// an empty or missing entry leaves the previous table in place, and on a first load leaves
        /// the dictionary null with an empty list.
        /// </summary>
        public void LoadAPITestChangeSetting()
        {
            INI iniServer = new INI(strApplicationDataPath + Path.DirectorySeparatorChar + "Server.ini", true);
            if (iniServer != null)
            {
                //기존 http 통신 로그 전체 작성
                bAllHttpLog = iniServer.GetBoolean("API", "AllHttpLog", false);

                //__serverSwitch__.php||/api/__serverSwitch__.php+__eventList__.php||/api/__eventList__.php
                string strChange = iniServer.GetString("API", "Change");
                // Only a non-empty entry clears and refills the table, so deleting the entry from
                // Server.ini and reloading does not remove old rewrites from a running instance.
                if(strChange != null && strChange != "")
                {
                    // The dictionary is created lazily; request methods consult it only after
                    // finding the key in listAPITestChange, so a null dictionary is never read
                    // while the list is empty.
                    if (dicAPITestChange == null)
                        dicAPITestChange = new Dictionary<string, string>();
                    else
                        dicAPITestChange.Clear();
                    // The list keeps the keys in file order; request methods walk it in this order
                    // and apply only the first key found in the URL.
                    listAPITestChange.Clear();

                    // RemoveEmptyEntries drops empty pairs: "a|b++c|d" gives the two pairs "a|b"
                    // and "c|d".
                    string[] strChangePairs = strChange.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach(string strNow in strChangePairs)
                    {
                        // Empty pieces are removed here too, so "a||b" and "a|b" both give key "a"
                        // and value "b".
                        string[] strNowList = strNow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        // Pairs that do not split into exactly two parts are skipped silently: "a"
                        // gives one part, and "a|b|c" gives three.
                        if(strNowList.Length == 2)
                        {
                            string skey = strNowList[0];
                            string sval = strNowList[1];
                            listAPITestChange.Add(skey);
                            // A repeated key makes Dictionary.Add throw ArgumentException after
                            // the key was already appended to the list; nothing here catches it,
                            // so it reaches Init or Clone.
                            dicAPITestChange.Add(skey, sval);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// JSON String으로 서버 주소 설정.
        /// </summary>
        /// <param name="_strData"></param>
        /// <returns></returns>
        public bool SetServerInfoFromJSONString(string _strData)
        {
            // Parses the server-list JSON and rebuilds the named address list from it. Returns
            // true only when the text contains the literal success status, converts to XML, has a
            // status element reading "success" and a data element with children; each child of
            // data becomes one ServerAddress named after its element. A [UserServer] entry in
            // Server.ini with the same name replaces the addresses sent by the server.
            if (_colServerAddress == null)
                _colServerAddress = new List<ServerAddress>();
            
            // The list is emptied before parsing, so a failed parse leaves it empty or only partly
            // filled rather than holding the previous servers.
            _colServerAddress.Clear();

            Util sumFunc = new Util();
            INI iniServer = new INI(strApplicationDataPath + Path.DirectorySeparatorChar + "Server.ini", true);

            string strOriginal = _strData;

            // A quick substring test on the raw text; the exact character sequence must appear, so
            // a reply that writes the status with spaces, such as "status": "success", is rejected
            // before any parsing.
            if (strOriginal.Contains("{\"status\":\"success\"}"))
            {
                try
                {
                    //JSON To Xml
                    strOriginal = strOriginal.Trim();
                    // JsonReaderWriterFactory reads the UTF-8 bytes and exposes the JSON as XML:
                    // the top value becomes the element "root", each object member becomes an
                    // element named after its key, and each array element becomes a child element
                    // named "item".
                    byte[] json = Encoding.UTF8.GetBytes(strOriginal);
                    XmlDocument xmlDoc = new XmlDocument();

                    using (var reader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(json, System.Xml.XmlDictionaryReaderQuotas.Max))
                    {
                        // An empty root element is not loaded; the method then goes on to return
                        // true with the address list empty.
                        if (!reader.IsEmptyElement)
                        {
                            xmlDoc.Load(reader);
                            reader.Close();

                            // Because every path below starts with "//", each search runs from the
                            // document root rather than from the node it is called on.
                            XmlNode saveroot = xmlDoc.SelectSingleNode("//root");

                            //Header 확인
                            XmlNode headerChk = saveroot.SelectSingleNode("//header").SelectSingleNode("//status");
                            // The status test uses the first "status" element anywhere in the
                            // document, not only one under header. A reply with no header element
                            // makes the chained SelectSingleNode throw NullReferenceException,
                            // which the catch below turns into false.
                            if (headerChk != null)
                            {
                                if (headerChk.InnerText != "success")
                                    return false;
                            }
                            else
                                return false;


                            //Body/data 확인
                            XmlNode dataNode = saveroot.SelectSingleNode("//body").SelectSingleNode("//data");
                            // Like the status lookup, this takes the first "data" element anywhere
                            // in the document; a missing body element throws and ends in the catch
                            // below with false.
                            if (dataNode != null)
                            {
                                //json format : {"status":"success"} 케이스 (데이터 없음)
                                if (dataNode.ChildNodes.Count == 0)
                                    return false;


                                //UserServer.ini 파일 정보(아래 코드로 설정에 등록되어 있으면 user 설정값으로 용한다.)

                                //root/data/iqc -> root/data/data = array
                                foreach (XmlNode itemNode in dataNode.ChildNodes)
                                {
                                    // The element name is the server key that GetServerAddress
                                    // later matches on; JSON keys that are not valid XML names are
                                    // carried by the reader in an encoded form.
                                    string serverName = itemNode.Name;
                                    ServerAddress sav = new ServerAddress(serverName);

                                    //UserServer.ini 사용 - user 설정값 여부
                                    string strUserServer = iniServer.GetString("UserServer", serverName);
                                    // A user override wins completely: the server's own addresses
                                    // for that name are not added, and the override is stored as a
                                    // single address.
                                    if (strUserServer != null && strUserServer != "")
                                    {
                                        sav.AddServerAddress(strUserServer, false);

                                        _colServerAddress.Add(sav);
                                        continue;
                                    }

                                    // More than one child means a JSON array. A single-element
                                    // array has one "item" child, so it takes the else branch,
                                    // where the element's InnerText equals that one item's text; a
                                    // plain string value has one text child and also ends there.
                                    if (itemNode.ChildNodes.Count > 1)
                                    {
                                        //설정값이 array인 경우
                                        foreach (XmlNode addressNode in itemNode.ChildNodes)
                                        {
                                            string address = addressNode.InnerText;
                                            //서버 주소 추가
                                            sav.AddServerAddress(address, false);
                                        }
                                    }
                                    else
                                    {
                                        //설정값이 string인 경우
                                        string address = itemNode.InnerText;
                                        //서버 주소 추가
                                        sav.AddServerAddress(address, false);
                                    }
                                    // Names are not deduplicated; when a name appears twice,
                                    // GetServerAddress returns the entry added first.
                                    _colServerAddress.Add(sav);
                                }
                            }
                            else
                                return false;

                        }
                    }
                }
                catch(Exception ex)
                {
                    // Any parsing failure, including a malformed JSON body, is logged only to
                    // Trace and reported as false.
                    Trace.WriteLine(ex.Message);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the address of the first entry whose name equals strName, or an empty string
        /// when none matches. The list must already exist, as SetServerInfoFromJSONString creates
        /// it; what address comes back from an entry is decided by ServerAddress.GetServerAddress.
        /// </summary>
        public string GetServerAddress(string strName)
        {
            string strAddress = "";

            try
            {
                foreach (ServerAddress data in _colServerAddress)
                {
                    // Names are compared with ordinal, case-sensitive string equality, so
                    // "sm_server" does not match "SM_SERVER".
                    if (data.strName == strName)
                    {
                        strAddress = data.GetServerAddress();
                        break;
                    }
                }
            }
            catch (ArgumentException)
            {
                // Only ArgumentException is caught, and it turns into an empty string after a
                // console message.
                Console.WriteLine("\"" + strName + "\" is not found.");
                return "";
            }

            return strAddress;
        }

        /// <summary>
        /// Same name search as the overload above, but asks the matching entry for the address at
        /// the given index; a name that is not found still gives an empty string.
        /// </summary>
        public string GetServerAddress(string strName, int index)
        {
            string strAddress = "";

            try
            {
                foreach (ServerAddress data in _colServerAddress)
                {
                    if (data.strName == strName)
                    {
                        strAddress = data.GetServerAddress(index);
                        break;
                    }
                }
            }
            catch (ArgumentException)
            {
                Console.WriteLine("\"" + strName + "\" is not found.");
                return "";
            }

            return strAddress;
        }

        /// <summary>
        /// Returns how many addresses the named entry holds, and 0 when the name is absent; because
        /// every exception is swallowed, a list that was never created also gives 0 instead of
        /// throwing.
        /// </summary>
        public int GetServerAddressCount(string strName)
        {
            int nCount = 0;

            try
            {
                foreach (ServerAddress data in _colServerAddress)
                {
                    if (data.strName == strName)
                    {
                        nCount = data.GetServerCount();
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Zero therefore means either no addresses, no such name, or a failure during the
            // lookup.
            return nCount;
        }

        /// <summary>
        /// 기존 IP 설정 : 도메인 기본 사용함.(Xml 파싱 오류 발생으로 사용 배제)
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public bool SetServerInfoFromXml(string strData)
        {
            // Parses an XML reply of the form Server/Result plus Server/IP_LIST/IP and adds each
            // "name|ip" entry to dicServerIP. Returns false when Result is not 1 or the XML is
            // malformed. The dictionary is not cleared, so repeated calls accumulate entries and
            // the first value for a name stays.
            if (dicServerIP == null)
                dicServerIP = new Dictionary<string, string>();

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, a DOCTYPE or external entity in the reply is not fetched from
            // anywhere while loading.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(strData);

                // Only XmlException is caught below, so a missing Result element
                // (NullReferenceException) or a non-numeric result (FormatException) reaches the
                // caller.
                int nResult = int.Parse(xmlDoc.DocumentElement.SelectSingleNode("/Server/Result").InnerText);
                if (nResult != 1)
                    return false;

                else
                {
                    XmlNodeList xmlListIP = xmlDoc.SelectNodes("/Server/IP_LIST/IP");

                    foreach (XmlNode xmlIP in xmlListIP)
                    {
                        // Split keeps empty parts here, so "a|" gives two parts and is stored with
                        // an empty IP, while "a|b|c" gives three parts and is skipped.
                        string[] texts = xmlIP.InnerText.Split(new char[] { '|' });
                        if (texts.Count() == 2)
                        {
                            string strKey = texts[0];
                            string strValue = texts[1];

                            try
                            {
                                // A duplicate name throws ArgumentException, which the inner catch
                                // swallows, so the first IP stored for a name is kept.
                                dicServerIP.Add(strKey, strValue);

                            }
                            catch (ArgumentException ex)
                            {
                                string str = ex.Message;
                            }
                        }
                    }

                    return true;
                }
            }
            catch (XmlException ex)
            {
                string str = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Adds one name-to-IP pair and returns false with a console message when the name is
        /// already present. The dictionary must have been created by SetServerInfoFromXml
        /// beforehand.
        /// </summary>
        public bool AddServerIP(string strName, string strIP)
        {
            try
            {
                dicServerIP.Add(strName, strIP);
            }
            catch (ArgumentException)
            {
                Console.WriteLine("An element with Key = \"" + strName + "\" already exists.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one name-to-script pair and returns false with a console message when the name is
        /// already present.
        /// </summary>
        public bool AddScript(string strName, string strScript)
        {
            try
            {
                dicScript.Add(strName, strScript);
            }
            catch (ArgumentException)
            {
                Console.WriteLine("An element with Key = \"" + strName + "\" already exists.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks the name up directly in the dictionary; a missing key raises KeyNotFoundException,
        /// which becomes an empty string.
        /// </summary>
        public string GetScriptByName(string strName)
        {
            string strScript = null;
            
            try
            {
                strScript = dicScript[strName];                
            }
            catch (KeyNotFoundException)
            {
                Console.WriteLine("Key = \"" + strName + "\" is not found.");
                return "";
            }

            return strScript;
        }

        /// <summary>
        /// WebRequest 사용 시 - 비동기 통신
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strQuery"></param>
        /// <param name="nMethod"></param>
        /// <param name="convert"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public async Task<string> GetHttpDataAsync(string strServer, string strQuery, int nMethod = 1, bool convert = false, int timeout = 0)
        {
            // Sends one request without blocking the caller and returns the body, or an empty
            // string on failure. nMethod 0 sends GET with the query appended to the URL; any other
            // value POSTs the query as a form body. Unlike GetHttpData, the URL is not rewritten
            // through the change table.
            LoadingGetHttpData = true;

            string strResult = "";
           
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                byte[] byteParam = encoding.GetBytes(strQuery);

                // For GET the query is appended after "?", so strQuery must already be
                // URL-encoded; for POST the URL is used as given.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strServer + (nMethod == 0 ? "?" + strQuery : ""));
                //GET / POST 처리
                request.KeepAlive = false;
                // A positive timeout replaces all three stored values: for example timeout 3000
                // gives a 3-second request timeout, lease timeout and idle time. ServicePoint
                // objects are shared per host, so the lease and idle values also apply to other
                // requests to the same host.
                if (timeout > 0)
                {
                    request.Timeout = timeout;
                    request.ServicePoint.ConnectionLeaseTimeout = timeout;
                    request.ServicePoint.MaxIdleTime = timeout;
                }
                else
                {
                    request.Timeout = this.TimeOut;
                    request.ServicePoint.ConnectionLeaseTimeout = this.ConnectionLeaseTimeout;
                    request.ServicePoint.MaxIdleTime = this.MaxIdleTime;
                }

                if (nMethod == 0)
                {
                    request.Method = "GET";
                }
                else
                {
                    request.Method = "POST";
                }
                // With the proxy disabled, setting Proxy to null makes the request connect
                // directly instead of using the system proxy.
                if (this.bProxyEnable)
                {
                    request.Proxy = wpProxyInfo;
                }
                else
                {
                    request.Proxy = null;
                }

                //Note to others: if you need to send data with GET method, RFC says you are allowed to add Content-Length,
                //however .Net's HttpWebRequest won't allow GET requests to set the ContentLength property (It will throw a ProtocolViolationException).
                request.ServicePoint.Expect100Continue = false;
                request.KeepAlive = false;
             
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is set only for POST, because HttpWebRequest refuses a content
                // length on GET, as the note above says. The length is the UTF-8 byte count of the
                // query, not its character count.
                if (nMethod != 0)
                    request.ContentLength = byteParam.Length;

                

                try
                {
                    // The body is written before asking for the response; for GET there is nothing
                    // to send.
                    if (nMethod != 0)
                    {
                        System.IO.Stream httpStream = await request.GetRequestStreamAsync();
                        httpStream.Write(byteParam, 0, byteParam.Length);
                        httpStream.Flush();
                        httpStream.Close();
                    }

                    // The using blocks dispose the response and its stream even when reading fails
                    // partway.
                    using (HttpWebResponse response = (await request.GetResponseAsync()) as HttpWebResponse)
                    {
                        using (System.IO.Stream rstm = response.GetResponseStream())
                        {

                            // With convert set, the body is first read with the system default
                            // code page, and StreamReader may switch to another encoding if the
                            // body starts with a byte-order mark; CurrentEncoding records which
                            // one was used.
                            if (convert)
                            {
                                Encoding current = Encoding.Default;
                                string text = string.Empty;
                                using (var sr = new StreamReader(rstm, System.Text.Encoding.Default))
                                {
                                    text = sr.ReadToEnd();
                                    current = sr.CurrentEncoding;
                                    sr.Close();
                                }

                                // When the encoding used is not UTF-8, the decoded text is encoded
                                // back with that encoding, converted to UTF-8 bytes and decoded
                                // again as UTF-8 to give strResult.
                                if (current != Encoding.UTF8)
                                {
                                    byte[] bytes = current.GetBytes(text);
                                    byte[] utf8bytes = Encoding.Convert(current, System.Text.Encoding.UTF8, bytes);

                                    strResult = Encoding.UTF8.GetString(utf8bytes);
                                }
                                else
                                {
                                    strResult = text;
                                }
                            }
                            else
                                strResult = new StreamReader(rstm, System.Text.Encoding.GetEncoding("utf-8")).ReadToEnd();

                            rstm.Flush();
                            rstm.Close();
                        }
                        response.Close();
                    }
                }
                catch (WebException ex)
                {
                    Trace.WriteLine(ex.Message);
                    string strMsg;
                    strMsg = "GetHttpDataAsync WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - WebException Status Code : " + ex.Status.ToString();
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - Script : " + strServer + "?" + strQuery;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    // Only a ProtocolError carries a server response, an HTTP status such as 404
                    // or 500; the cast then reads its status code and description for the log.
                    if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                    {
                        strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    }
                    // A network or HTTP failure is reported to the caller as an empty string, the
                    // same value as an empty successful body.
                    strResult = "";
                }
                finally
                {
                    // Abort runs after both success and failure and releases whatever connection
                    // the request still holds.
                    request.Abort();
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the network call, such as an invalid URL in
                // WebRequest.Create; since both handlers swallow the exception, control normally
                // reaches the logging and the flag reset below.
                Trace.WriteLine(ex.Message);
                string strMsg;
                strMsg = "GetHttpDataAsync Exception (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - Script : " + strServer + "?" + strQuery;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strResult = "";
            }
        //strServer - http://server.sc/ScriptName
        //strQuery - 통신 Parameter
        
        //통신 테스트 로그
        if (bAllHttpLog)
        {
                //기록
            string strLog;
            // The logged line joins the server and query with "?" for both GET and POST, so it
            // reads like a GET URL even for POST requests.
            strLog = "GetHttpDataAsync Log (Script) : " + strServer + "?" + strQuery;
            Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
            strLog = " - result : " + strResult;
            Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);

        }

        // Ends the busy state set at the start; PropertyChanged is raised again from whatever
        // thread the awaits resumed on.
        LoadingGetHttpData = false;

        return strResult;
    }

        /// <summary>
        /// WebRequest 사용 시 - 주력 통신 방법
        /// </summary>
        /// <param name="strScript"></param>
        /// <param name="strQuery"></param>
        /// <param name="nMethod"></param>
        /// <param name="convert"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public string GetHttpData(string strScript, string strQuery, int nMethod = 1, bool convert = false, int timeout = 0)
        {
            // Blocking request: returns the response body, or an empty string on failure. Before
            // sending it rewrites the script URL through the change table. nMethod 1, the default,
            // POSTs the query as a form body; every other value, such as 0 or 2, sends GET with
            // the query appended to the URL.
            string strResult = "";
            
            try
            {
                foreach (string str in listAPITestChange)
                {
                    if (strScript.IndexOf(str) != -1 && dicAPITestChange.ContainsKey(str))
                    {
                        string val = dicAPITestChange[str];
                        strScript = strScript.Replace(str, val);
                        break;
                    }
                }
                // Only the exact value 1 selects POST here, whereas GetHttpDataAsync sends POST
                // for every value except 0.
                if (nMethod == 1)	// Post 방식을 default로 적용
                {
                    
                    System.Text.StringBuilder sbParam = new System.Text.StringBuilder();
                    
                    sbParam = new System.Text.StringBuilder();
                    sbParam.Append(strQuery);

                    System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                    byte[] byteParam = encoding.GetBytes(sbParam.ToString());

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strScript);
                    try
                    {
                        //GET / POST 처리
                        request.KeepAlive = false;
                        // A positive timeout overrides all three stored values, and since the
                        // ServicePoint is shared per host, the lease and idle settings persist for
                        // later requests to the same host.
                        if (timeout > 0)
                        {
                            request.Timeout = timeout;
                            request.ServicePoint.ConnectionLeaseTimeout = timeout;
                            request.ServicePoint.MaxIdleTime = timeout;
                        }
                        else
                        {
                            request.Timeout = this.TimeOut;
                            request.ServicePoint.ConnectionLeaseTimeout = this.ConnectionLeaseTimeout;
                            request.ServicePoint.MaxIdleTime = this.MaxIdleTime;
                        }
                        
                        if (this.bProxyEnable)
                        {
                            request.Proxy = wpProxyInfo;
                        }
                        else
                        {
                            request.Proxy = null;
                        }
                        request.Method = "POST";

                        //Note to others: if you need to send data with GET method, RFC says you are allowed to add Content-Length, 
                        //however .Net's HttpWebRequest won't allow GET requests to set the ContentLength property (It will throw a ProtocolViolationException).
                        request.ServicePoint.Expect100Continue = false;
                        request.KeepAlive = false;
                        request.ContentType = "application/x-www-form-urlencoded";
                        // The length must equal the bytes written below, the UTF-8 encoding of the
                        // query; a mismatch makes the write or the request fail.
                        request.ContentLength = byteParam.Length;

                        //★ 동기 처리
                        Stream dataStream = request.GetRequestStream();
                        // The body is fully written and the stream closed before GetResponse,
                        // which sends the request and waits for the reply.
                        dataStream.Write(byteParam, 0, byteParam.Length);
                        dataStream.Flush();
                        dataStream.Close();

                        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        {
                            using (System.IO.Stream responseStream = response.GetResponseStream())
                            {
                                if (convert)
                                {
                                    System.Text.Encoding current = System.Text.Encoding.Default;
                                    string text = string.Empty;
                                    using (var sr = new StreamReader(responseStream, System.Text.Encoding.Default))
                                    {
                                        text = sr.ReadToEnd();
                                        current = sr.CurrentEncoding;
                                        sr.Close();
                                    }

                                    if (current != System.Text.Encoding.UTF8)
                                    {
                                        byte[] bytes = current.GetBytes(text);
                                        byte[] utf8bytes = System.Text.Encoding.Convert(current, System.Text.Encoding.UTF8, bytes);

                                        strResult = System.Text.Encoding.UTF8.GetString(utf8bytes);
                                    }
                                    else
                                    {
                                        strResult = text;
                                    }
                                }
                                else
                                    strResult = new StreamReader(responseStream, System.Text.Encoding.GetEncoding("utf-8")).ReadToEnd();

                                responseStream.Flush();
                                responseStream.Close();
                            }
                            response.Close();
                        }
                    }
                    catch (WebException ex)
                    {
                        Trace.WriteLine(ex.Message);
                        string strMsg;
                        strMsg = "GetHttpData WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException Status Code : " + ex.Status.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - Script : " + strScript + "?" + strQuery;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                        {
                            strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                            strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        }
                        strResult = "";
                    }
                    finally
                    {
                        // Abort after the response has been read releases the connection; it also
                        // ends any request left open after a failure.
                        request.Abort();
                    }
                }
                else
                {
                    // GET branch: the query is placed in the URL after "?", so an empty query
                    // still produces a trailing "?", and the query must already be URL-encoded.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strScript + "?" + strQuery);
                    //timeout 관련
                    if (timeout > 0)
                    {
                        request.Timeout = timeout;
                        request.ServicePoint.ConnectionLeaseTimeout = timeout;
                        request.ServicePoint.MaxIdleTime = timeout;
                    }
                    else
                    {
                        request.Timeout = this.TimeOut;
                        request.ServicePoint.ConnectionLeaseTimeout = this.ConnectionLeaseTimeout;
                        request.ServicePoint.MaxIdleTime = this.MaxIdleTime;
                    }
                    if (this.bProxyEnable)
                    {
                        request.Proxy = wpProxyInfo;
                    }
                    else
                    {
                        request.Proxy = null;
                    }
                    //GET 처리
                    request.Method = "GET";

                    ////Note to others: if you need to send data with GET method, RFC says you are allowed to add Content-Length, 
                    ////however .Net's HttpWebRequest won't allow GET requests to set the ContentLength property (It will throw a ProtocolViolationException).
                    request.ServicePoint.Expect100Continue = false;
                    request.KeepAlive = false;
                    //GET 방법으로 향후 200자 정도 까지만 사용!
                    try
                    {
                        // The GET branch sends the current Windows credentials when the server
                        // asks for authentication; the POST branch does not set credentials.
                        request.Credentials = System.Net.CredentialCache.DefaultCredentials;

                        WebResponse webResponse = request.GetResponse();

                        Stream dataStream = webResponse.GetResponseStream();
                        // The convert flag has no effect on GET: the reader uses its default UTF-8
                        // decoding and switches only if a byte-order mark is present.
                        StreamReader readerResponse = new StreamReader(dataStream);
                        strResult = readerResponse.ReadToEnd();

                        dataStream.Close();
                        webResponse.Close();
                    }
                    catch (WebException ex)
                    {
                        Trace.WriteLine(ex.Message);
                        string strMsg;
                        strMsg = "GetHttpData WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException Status Code : " + ex.Status.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - Script : " + strScript + "?" + strQuery;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                        {
                            strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                            strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        }
                        // As in the POST branch, a failure becomes an empty string after logging,
                        // so callers cannot tell a failed GET from an empty reply.
                        strResult = "";
                    }
                    finally
                    {
                        request.Abort();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                string strMsg;
                strMsg = "GetHttpData Exception (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - Script : " + strScript + "?" + strQuery;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strResult = "";
            }

            //strServer - http://server.sc/ScriptName
            //strQuery - 통신 Parameter

            //통신 테스트 로그
            if (bAllHttpLog)
            {
                //기록
                string strLog;
                strLog = "GetHttpData Log (Script) : " + strScript + "?" + strQuery;
                Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
                strLog = " - result : " + strResult;
                Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
                
            }

            return strResult;
        }

        /// <summary>
        /// WebRequest 사용 시 - 오류 시 yy3 로직 사용 (웹 메일등 커스텀 로직 사용 시 사용 중임.)
        /// </summary>
        /// <param name="strScript"></param>
        /// <param name="strQuery"></param>
        /// <param name="nMethod"></param>
        /// <returns></returns>
        public string GetHttpDataAndDecrypt(string strScript, string strQuery, int nMethod = 1)
        {
            // Sends a request like GetHttpData, then passes the response body through
            // Util.TripleDES_Decrypt with a fixed key and returns the decrypted text, or an empty
            // string on any failure. nMethod 0 sends GET and every other value POST. No timeout is
            // set, so HttpWebRequest's default of 100 seconds applies.
            string strResult = "";

            try
            {
                foreach (string str in listAPITestChange)
                {
                    if (strScript.IndexOf(str) != -1 && dicAPITestChange.ContainsKey(str))
                    {
                        string val = dicAPITestChange[str];
                        strScript = strScript.Replace(str, val);
                        break;
                    }
                }
                {
                    
                    System.Text.StringBuilder sbParam = new System.Text.StringBuilder();
                    sbParam = new System.Text.StringBuilder();
                    sbParam.Append(strQuery);

                    System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                    byte[] byteParam = encoding.GetBytes(sbParam.ToString());

                    // The query goes into the URL only for GET; for POST it is written as the body
                    // below.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strScript + (nMethod == 0 ? "?" + strQuery : ""));

                    //GET / POST 처리
                    if (nMethod == 0)
                    {
                        request.Method = "GET";
                    }
                    else
                    {
                        request.Method = "POST";
                    }
                    // When the proxy is disabled, Proxy is left as the request's default rather
                    // than set to null, so this method still uses the default proxy, unlike
                    // GetHttpData.
                    if (this.bProxyEnable)
                    {
                        request.Proxy = wpProxyInfo;
                    }
                    request.ContentType = "application/x-www-form-urlencoded";

                    request.ServicePoint.Expect100Continue = false;
                    request.KeepAlive = false;

                    // POST sets the length and writes the body before the response is requested;
                    // GET sends no body.
                    if (nMethod != 0)
                    {
                        request.ContentLength = byteParam.Length;
                        Stream dataStream = request.GetRequestStream();
                        dataStream.Write(byteParam, 0, byteParam.Length);
                        dataStream.Close();
                    }

                    // The reply is read as UTF-8 text before decryption, so the server must send
                    // the ciphertext in a text form that TripleDES_Decrypt accepts.
                    strResult = new StreamReader(request.GetResponse().GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8")).ReadToEnd();
                    // An exception from decryption is caught by the general handler below and also
                    // results in an empty string.
                    strResult = (new Util()).TripleDES_Decrypt(strResult, "REPLACE_WITH_KEY");
                    
                }
            }
            catch (WebException ex)
            {
                string ese = ex.Message;
                strResult = "";
                string strMsg;
                strMsg = "GetHttpDataAndDecrypt WebException (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - WebException Status Code : " + ex.Status.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - Script : " + strScript + "?" + strQuery;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                string strMsg;
                strMsg = "GetHttpDataAndDecrypt Exception (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - StackTrace : " + ex.StackTrace.ToString();
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - Script : " + strScript + "?" + strQuery;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strResult = "";
            }

            //strServer - http://server.sc/ScriptName
            //strQuery - 통신 Parameter

            //통신 테스트 로그
            if (bAllHttpLog)
            {
                //기록
                string strLog;
                strLog = "GetHttpDataAndDecrypt Log (Script) : " + strScript + "?" + strQuery;
                Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
                strLog = " - result : " + strResult;
                Log4NetUtil.LogMessageToFile(LogLevel.Info, strLog);
            }

            return strResult;
        }

        /// <summary>
        /// Downloads the response to a GET of server plus "?" plus query as a string. There is no
        /// error handling, so network and HTTP failures reach the caller as WebException, and no
        /// rewrite table, timeout or proxy setting from this class is applied.
        /// </summary>
        public string GetHttpDataWC(string strServer, string strQuery)
        {
            string strResult = "";

            using (WebClient wc = new WebClient())
            {
                strResult = wc.DownloadString(strServer + "?" + strQuery);
            }
            return strResult;
        }

        /// <summary>
        /// WebClient로 업로드 - <오류 일부 발생>
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strQuery"></param>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public string UploadFileWC(string strServer, string strQuery, string filepath)
        {
            // Uploads a file with WebClient.UploadFile as a multipart POST and returns the reply
            // decoded with the system default code page, or "FAIL" after a WebException. Only
            // WebException is caught, so a missing file or other error reaches the caller.
            string strResult = "";
            
            using (WebClient wc = new WebClient())
            {
                //통신 주소
                if (strQuery != "")
                {
                    try
                    {
                        foreach (string str in listAPITestChange)
                        {
                            if (strServer.IndexOf(str) != -1 && dicAPITestChange.ContainsKey(str))
                            {
                                string val = dicAPITestChange[str];
                                strServer = strServer.Replace(str, val);
                                break;
                            }
                        }
                        // The rewrite table is applied only when a query is given; the empty-query
                        // branch below posts to strServer as passed.
                        byte[] bRet = wc.UploadFile(strServer + "?" + strQuery, "POST", filepath);
                        strResult = System.Text.Encoding.Default.GetString(bRet);
                    }
                    catch (WebException ex)
                    {
                        Trace.WriteLine(ex.Message);
                        string strMsg;
                        strMsg = "UploadFile WebException (Error Code : 0x" + ex.HResult.ToString("X8") + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException Message : " + ex.Message + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException Status Code : " + ex.Status.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - Script : " + strServer;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - uploadfile : " + filepath;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                        {
                            strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                            strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        }

                        
                        // The early return inside the using block still disposes the WebClient.
                        return "FAIL";
                    }
                }
                else
                {
                    try
                    {
                        // Without a query the URL is used as given, so no trailing "?" is added.
                        byte[] bRet = wc.UploadFile(strServer, "POST", filepath);
                        strResult = System.Text.Encoding.Default.GetString(bRet);
                    }
                    catch (WebException ex)
                    {
                        Trace.WriteLine(ex.Message);
                        string strMsg;
                        strMsg = "UploadFile WebException (Error Code : 0x" + ex.HResult.ToString("X8") + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException Message : " + ex.Message + ")";
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException Status Code : " + ex.Status.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - Script : " + strServer;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - uploadfile : " + filepath;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                        {
                            strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                            strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        }

                        return "FAIL";
                    }
                }
            }

            return strResult;
        }
        
        /// <summary>
        /// WebRequest 사용 시 - 파일 업로드 : <사이즈가 큰 파일 업로드 시 자주 오류 발생>
        /// </summary>
        /// <param name="script"></param>
        /// <param name="query"></param>
        /// <param name="uploadfile"></param>
        /// <param name="fileFormName"></param>
        /// <param name="contenttype"></param>
        /// <param name="upfilename"></param>
        /// <param name="cookies"></param>
        /// <param name="notimeout"></param>
        /// <returns></returns>
        public string UploadFile(string script, string query, string uploadfile, string fileFormName = "", string contenttype = "", string upfilename = "", CookieContainer cookies = null, bool notimeout = false)
        {
            // Uploads one file as a hand-built multipart/form-data POST and returns the server's
            // reply, or "FAIL" when anything goes wrong. The body is written as part header, file
            // bytes and closing boundary, and ContentLength is set to their exact total before the
            // request stream is opened. The cookies argument is not used.
            try
            {
                foreach (string str in listAPITestChange)
                {
                    if (script.IndexOf(str) != -1 && dicAPITestChange.ContainsKey(str))
                    {
                        string val = dicAPITestChange[str];
                        script = script.Replace(str, val);
                        break;
                    }
                }
                // Empty or null part name and content type fall back to "binary" and "image/png".
                if (fileFormName == null || fileFormName.Length == 0)
                {
                    fileFormName = "binary";
                }

                if (contenttype == null || contenttype.Length == 0)
                {
                    contenttype = "image/png";
                }

                // The Uri with "?" is built first and replaced when the query is empty, so an
                // invalid script throws here in both cases and ends in the outer catch with
                // "FAIL".
                Uri address = new Uri(script + "?" + query);
                if (query == "")
                {
                    address = new Uri(script);
                }

                DateTime dtTemp = System.DateTime.Now;
                // The boundary is the hexadecimal form of the current tick count, so each upload
                // gets a different one; its length feeds into the ContentLength computed below.
                long lBoundary = dtTemp.Ticks;
                string boundary = lBoundary.ToString("x");

                // Create web request
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "POST";
                // notimeout removes both the request and read/write timeouts; otherwise waits are
                // allowed up to 500 and 1000 seconds.
                if (notimeout)
                {
                    request.Timeout = System.Threading.Timeout.Infinite;
                    request.ReadWriteTimeout = System.Threading.Timeout.Infinite;
                }
                else
                {
                    request.Timeout = 500000;         // 업로드기간 길어질때를 고려해 넉넉하게 Timeout을 설정해둔다. 모바일은 업로드시간이 오래걸림
                    request.ReadWriteTimeout = 1000000;// 업로드기간 길어질때를 고려해 넉넉하게 Read/Write 지연을 설정해둔다. 모바일은 업로드시간이 오래걸림
                }
                request.ServicePoint.Expect100Continue = false;      
                request.KeepAlive = false;

                // Build up the post message header
                string filename = upfilename;
                if (filename == "")
                {
                    // With no explicit name, only the file part of the local path is sent, so
                    // "C:\\tmp\\a.png" is sent as "a.png".
                    filename = Path.GetFileName(uploadfile);
                }

                //Content-Type: image/png
                StringBuilder sb = new StringBuilder();
                sb.Append("--");
                sb.Append(boundary);
                sb.Append("\r\n");
                sb.Append("Content-Disposition: form-data; name=\"");
                sb.Append(fileFormName);
                sb.Append("\"; filename=\"");
                sb.Append(filename);
                sb.Append("\"");
                sb.Append("\r\n");
                sb.Append("Content-Type: ");
                sb.Append(contenttype);
                sb.Append("\r\n");
                sb.Append("\r\n");

                string postHeader = sb.ToString();

                // The header is encoded as UTF-8, so a non-ASCII filename adds more bytes than
                // characters; the byte array's length, not the string's, is used for
                // ContentLength.
                byte[] postHeaderBytes = Encoding.UTF8.GetBytes(postHeader);

                // Build the trailing boundary string as a byte array
                // ensuring the boundary appears on a line by itself
                byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");

                // The file is opened before the request stream so its length can be included in
                // ContentLength.
                FileStream fileStream = new FileStream(uploadfile, FileMode.Open, FileAccess.Read);

                // For example, a 150-byte header, a 10000-byte file and a 15-character boundary
                // give a trailer of 4 + 15 + 4 = 23 bytes, so ContentLength is 10173.
                long length = postHeaderBytes.Length + fileStream.Length + boundaryBytes.Length;
                request.ContentLength = length;

                Stream requestStream = request.GetRequestStream();

                // Write out our post header
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // Write out the file contents
                byte[] buffer = new Byte[checked((uint)Math.Min(4096, (int)fileStream.Length))];
                // The buffer is at most 4096 bytes and smaller for small files; an empty file
                // gives a zero-length buffer, Read returns 0 and the loop ends at once. A file
                // longer than int.MaxValue bytes makes the checked conversion throw
                // OverflowException, which the outer catch turns into "FAIL".
                int bytesRead = 0;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                }
                fileStream.Close();

                // Write out the trailing boundary
                requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                try
                {
                    // GetResponse sends the completed body and waits for the reply; the reply is
                    // decoded with StreamReader's default UTF-8 handling.
                    WebResponse response = request.GetResponse();
                    Stream s = response.GetResponseStream();

                    StreamReader sr = new StreamReader(s);


                    return sr.ReadToEnd();
                }
                catch (WebException ex)
                {
                    Trace.WriteLine(ex.Message);
                    string strMsg;
                    strMsg = "UploadFile WebException (Error Code : 0x" + ex.HResult.ToString("X8") + ")";
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - WebException Message : " + ex.Message + ")";
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - WebException Status Code : " + ex.Status.ToString();
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - WebException StackTrace : " + ex.StackTrace.ToString();
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - Script : " + script;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    strMsg = " - uploadfile : " + uploadfile;
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                    {
                        strMsg = " - Response Status Code : " + ((System.Net.HttpWebResponse)ex.Response).StatusCode.ToString();
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                        strMsg = " - Response Status Description : " + ((System.Net.HttpWebResponse)ex.Response).StatusDescription;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                    }

                    // A failure while sending or receiving is reported as "FAIL" after logging;
                    // any text the server returned with an error status is not passed to the
                    // caller.
                    return "FAIL";
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                string strErrMsg = "UploadFile Exception Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strErrMsg);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Script : " + script);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - uploadfile : " + uploadfile);
               
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + (ex.TargetSite == null ? "" : ex.TargetSite.ToString()));
            }

            // Reached only after the general handler; errors such as a missing file or an invalid
            // URL end here.
            return "FAIL";
        }

        /// <summary>
        /// HttpClient - 파일 업로드 : <사이즈가 큰 파일 업로드 시 자주 오류 발생>
        /// </summary>
        /// <param name="script"></param>
        /// <param name="listparam"></param>
        /// <param name="uploadfile"></param>
        /// <param name="filename"></param>
        /// <param name="fileFormName"></param>
        /// <param name="contenttype"></param>
        /// <param name="cookies"></param>
        /// <returns></returns>
        public async Task<string> UploadFileWithParamAsync(string script, List<string> listparam, string uploadfile, string filename = "", string fileFormName = "", string contenttype = "application/file", CookieContainer cookies = null)
        {
            // Posts text fields and an optional file as multipart form data with HttpClient and
            // returns the reply body, or an empty string on any failure. Each listparam entry is
            // "key=value"; the URL is first rewritten through the change table. The cookies
            // argument is not used.
            string ret = "";
            try
            {
                foreach (string str in listAPITestChange)
                {
                    if (script.IndexOf(str) != -1 && dicAPITestChange.ContainsKey(str))
                    {
                        string val = dicAPITestChange[str];
                        script = script.Replace(str, val);
                        break;
                    }
                }

                // A new HttpClient is created per call; it is disposed only on the success path
                // after the status check.
                HttpClient httpClient = new HttpClient();

                MultipartFormDataContent formData = new MultipartFormDataContent();

                foreach (string strParam in listparam)
                {
                    //key=value
                    int nIdx = strParam.IndexOf("=");
                    // The split is at the first '=', so "memo=a=b" gives key "memo" and value
                    // "a=b"; an entry without '=' makes Substring throw
                    // ArgumentOutOfRangeException, and the whole upload ends with an empty string.
                    string strKey = strParam.Substring(0, nIdx);
                    string strValue = strParam.Substring(nIdx + 1);

                    var stringContent = new StringContent(strValue);
                    formData.Add(stringContent, strKey);
                }
                // An empty path sends only the text fields; the file is otherwise read into memory
                // in full before sending.
                if (uploadfile != "")
                {
                    FileStream fst = File.OpenRead(uploadfile);
                    Byte[] fibuffer = new Byte[fst.Length];
                    fst.Read(fibuffer, 0, fibuffer.Length);
                    fst.Close();
                    fst.Dispose();

                    ByteArrayContent fileContent = new ByteArrayContent(fibuffer, 0, fibuffer.Length);

                    fileContent.Headers.ContentType = new MediaTypeHeaderValue(contenttype);
                    // The part name and file name come from the caller unchanged; the content type
                    // defaults to "application/file".
                    formData.Add(fileContent, fileFormName, filename);
                }

                HttpResponseMessage response = await httpClient.PostAsync(script, formData);
                // A non-success status such as 404 throws HttpRequestException here, which the
                // catch turns into an empty string.
                response.EnsureSuccessStatusCode();
                httpClient.Dispose();

                ret = response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                string strMsg;
                strMsg = "UploadFileWithParamAsync Exception (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - Script : " + script;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - uploadfile : " + uploadfile;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
            }
            return ret;
        }

        /// <summary>
        /// HttpClient 방식으로 파일 첨부
        /// </summary>
        /// <param name="server">Server URL</param>
        /// <param name="script">Server Script</param>
        /// <param name="listparam">파라메타 Param="Val"</param>
        /// <param name="listFiles">Full Path 목록</param>
        public async Task<string> UploadFilesWithParamAsyncForHelpMail(string server, string script, List<string> listparam, List<string> listFiles)
        {
            // Posts text fields and several files as multipart form data with HttpClient and
            // returns the reply body, or an empty string on any failure. server is rewritten
            // through the change table and, when not empty, becomes the base address against which
            // script is resolved, so script can be a relative path.
            string ret = "";
            try
            {
                foreach (string str in listAPITestChange)
                {
                    if (server.IndexOf(str) != -1 && dicAPITestChange.ContainsKey(str))
                    {
                        string val = dicAPITestChange[str];
                        server = server.Replace(str, val);
                        break;
                    }
                }

                HttpClient httpClient = new HttpClient();

                // With an empty server, script must be an absolute URL, because PostAsync has no
                // base address to resolve against.
                if(server!="")
                    httpClient.BaseAddress = new Uri(server);

                MultipartFormDataContent formData = new MultipartFormDataContent();

                foreach (string strParam in listparam)
                {
                    //key=value
                    int nIdx = strParam.IndexOf("=");
                    string strKey = strParam.Substring(0, nIdx);
                    string strValue = strParam.Substring(nIdx + 1);

                    var stringContent = new StringContent(strValue);
                    formData.Add(stringContent, strKey);
                }

                int idx = 1;
                // Paths that do not exist are skipped, and idx advances only for files actually
                // added, so the parts are always numbered attach1, attach2 and so on without gaps:
                // for the list missing.png, b.jpg, c.txt, b.jpg becomes attach1 and c.txt attach2.
                foreach (string File in listFiles)
                {
                    if (System.IO.File.Exists(File))
                    {
                        //파일명
                        string filename = System.IO.Path.GetFileName(File);

                        //확장자
                        string fileExtension = System.IO.Path.GetExtension(File).ToLower();
                        string mimeType = "image/jpeg";
                        // The extension is lowercased first, so ".JPG" and ".jpeg" give
                        // image/jpeg, ".png" gives image/png, and every other extension gives
                        // application/binary; the initial "image/jpeg" is always overwritten.
                        if (fileExtension == ".jpg" || fileExtension == ".jpeg")
                        {
                            mimeType = "image/jpeg";
                        }
                        else
                        {
                            if (fileExtension == ".png")
                            {
                                mimeType = "image/png";
                            }
                            else
                            {
                                mimeType = "application/binary";
                            }
                        }

                        //파일 읽기
                        FileStream fst = System.IO.File.OpenRead(File);
                        Byte[] fibuffer = new Byte[fst.Length];
                        fst.Read(fibuffer, 0, fibuffer.Length);
                        fst.Close();
                        fst.Dispose();

                        ByteArrayContent fileContent = new ByteArrayContent(fibuffer);
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                        // The part name and file name are wrapped in quote characters here, so the
                        // Content-Disposition header carries them in quoted form.
                        formData.Add(fileContent, "\"attach" + idx.ToString() + "\"", "\"" + filename + "\"");
                        idx += 1;
                    }
                }

                HttpResponseMessage response = await httpClient.PostAsync(script, formData);
                response.EnsureSuccessStatusCode();
                httpClient.Dispose();

                ret =  response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                string strMsg;
                strMsg = "UploadFilesWithParamAsyncForHelpMail Exception (Error Code : 0x" + ex.HResult.ToString("X8") + "): " + ex.Message;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
                strMsg = " - Script : " + script;
                Log4NetUtil.LogMessageToFile(LogLevel.Error, strMsg);
            }
            return ret;
        }

        /// <summary>
        /// Uploads one file as multipart form data through GetPostStream and returns the reply
        /// text. Nothing is caught, so a missing file, a network error or an HTTP error status
        /// reaches the caller as an exception; the URL always gets "?" plus the query.
        /// </summary>
        public string UploadHTTPFile(string strScript, string strQuery, string filepath)
        {
            string strUrl = strScript + "?" + strQuery;

            WebClient wc = new WebClient();

            // The boundary is the current tick count in hexadecimal and must be the same one
            // GetPostStream writes into the body.
            var boundary = DateTime.Now.Ticks.ToString("x");

            var request = WebRequest.Create(strUrl);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;

            var postStream = GetPostStream(filepath, boundary);

            request.ContentLength = postStream.Length;

            var requestStream = request.GetRequestStream();

            // Writing the body left the memory stream positioned at its end; without rewinding,
            // the copy loop would read nothing and send an empty body against a non-zero
            // ContentLength.
            postStream.Position = 0;
            byte[] buffer = new byte[1024];
            int bytesRead = 0;
            while ((bytesRead = postStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                requestStream.Write(buffer, 0, bytesRead);
            }

            postStream.Close();
            requestStream.Close();

            // GetResponse sends the finished body and waits; the reply is decoded with
            // StreamReader's default UTF-8 handling.
            return new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
        }

        /// <summary>
        /// Builds the complete multipart body in a MemoryStream: one file part with field name
        /// "UploadCSVFile", the file's full path as filename and an Excel content type, followed by
        /// the closing boundary. The caller owns the returned stream, which is left positioned at
        /// its end.
        /// </summary>
        private static Stream GetPostStream(string filePath, string boundary)
        {
            var resultStream = new MemoryStream();

            var formDataHeaderTemplate = Environment.NewLine + "--" + boundary + Environment.NewLine +
                                         "Content-Disposition: form-data; name=\"{0}\";" + Environment.NewLine + Environment.NewLine
                                         + "{1}";

            var fileInfo = new FileInfo(filePath);

            var fileHeaderTemplate = Environment.NewLine + "--" + boundary + Environment.NewLine +
                                        "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"" + Environment.NewLine +
                                        "Content-Type: application/vnd.ms-excel" + Environment.NewLine + Environment.NewLine;

            // Set file
            var header = string.Format(fileHeaderTemplate, "UploadCSVFile", fileInfo.FullName);
            // Each part begins with Environment.NewLine before the boundary line, so the body
            // starts with a line break, which multipart parsers treat as preamble.
            var headerbytes = Encoding.UTF8.GetBytes(header);
            resultStream.Write(headerbytes, 0, headerbytes.Length);

            using (var fileStream = fileInfo.OpenRead())
            {
                var buffer = new byte[1024];

                int bytesRead = 0;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    resultStream.Write(buffer, 0, bytesRead);
                }

                fileStream.Close();
            }

            // The closing boundary ends with "--" and no trailing line break.
            var footer = Encoding.UTF8.GetBytes(Environment.NewLine + "--" + boundary + "--");
            resultStream.Write(footer, 0, footer.Length);

            // Not rewound here; UploadHTTPFile sets Position to 0 before copying.
            return resultStream;
        }

        /// <summary>
        /// Copies a remote resource to a local file and returns the number of bytes written. On any
        /// error the message goes to the console and the count written so far is returned, so a
        /// partial file can remain on disk; 0 can mean either an empty resource or a failure before
        /// the first read.
        /// </summary>
        public int DownloadFile(string remoteFilename, string localFilename)
        {
            // Function will return the number of bytes processed
            // to the caller. Initialize to 0 here.
            int bytesProcessed = 0;

            // Assign values to these objects here so that they can
            // be referenced in the finally block
            Stream remoteStream = null;
            Stream localStream = null;
            WebResponse response = null;

            // Use a try/catch/finally block as both the WebRequest and Stream
            // classes throw exceptions upon error
            try
            {
                // Create a request for the specified remote file name
                WebRequest request = WebRequest.Create(remoteFilename);
                if (request != null)
                {
                    // Send the request to the server and retrieve the
                    // WebResponse object 
                    response = request.GetResponse();
                    if (response != null)
                    {
                        // Once the WebResponse object has been retrieved,
                        // get the stream object associated with the response's data
                        remoteStream = response.GetResponseStream();

                        // Create the local file
                        localStream = File.Create(localFilename);

                        // Allocate a 1k buffer
                        byte[] buffer = new byte[1024];
                        // The loop body runs once more after the last data: the final Read returns
                        // 0, the Write of 0 bytes does nothing, and the loop ends.
                        int bytesRead;

                        // Simple do/while loop to read from stream until
                        // no bytes are returned
                        do
                        {
                            // Read data (up to 1k) from the stream
                            bytesRead = remoteStream.Read(buffer, 0, buffer.Length);

                            // Write the data to the local file
                            localStream.Write(buffer, 0, bytesRead);

                            // Increment total bytes processed
                            bytesProcessed += bytesRead;
                        } while (bytesRead > 0);

                    }
                }
            }
            catch (Exception e)
            {
                // All exceptions, including a local file that cannot be created, end here and are
                // not passed on.
                Console.WriteLine(e.Message);
            }
            finally
            {
                // Close the response and streams objects here 
                // to make sure they're closed even if an exception
                // is thrown at some point
                if (response != null) 
                    response.Close();
                if (remoteStream != null) 
                    remoteStream.Close();
                if (localStream != null) 
                    localStream.Close();
            }

            // Return total bytes processed to caller.
            return bytesProcessed;
        }

        /// <summary>
        /// 인쇄물 인쇄 수량 포인팅 의뢰
        /// </summary>
        /// <param name="member_num"></param>
        /// <param name="userid"></param>
        /// <param name="media_code"></param>
        /// <param name="serial"></param>
        /// <param name="sm_ver"></param>
        /// <param name="mode">1: 스크랩 페이지, 0 : 열람</param>
        /// <returns></returns>
        public async Task<bool> SendScrapNPageViewLog(string member_num, string userid, string media_code, string serial, string sm_ver, int mode)
        {
            // Reports a page view or a scrap to the log server without blocking, and returns true
            // only when the trimmed reply is exactly "success". mode 1 sends type "scrap"; every
            // other value sends "page".
            bool ret = false;

            // Local time as 14 digits, year to second, with no time zone information.
            string strNow = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string strMode = "page";
            if (mode == 1)
                strMode = "scrap";

            // The host comes from the server list loaded by SetServerInfoFromJSONString; if the
            // name is missing, GetServerAddress gives "" and the request fails, so the method
            // returns false.
            string strSendScript = "http://" + this.GetServerAddress("SM_SERVICE_DB_SERVER") + "/member_log/user_connection.php";
            // Values are concatenated without URL encoding, so an '&' or '=' inside one of them
            // splits or shifts the fields the server receives.
            string strSendQuery = "member_num=" + member_num + "&userid=" + userid + "&userid=" + userid + "&media_code=" + media_code +
                "&page_serial=" + serial + "&datetime=" + strNow + "&type=" + strMode + "&sm_ver=" + sm_ver +
                "&dummy=" + (new Util()).MakeGUID();

            string strResult = await GetHttpDataAsync(strSendScript, strSendQuery);

            // The comparison is case-sensitive after Trim: "success\n" counts, "Success" does not,
            // and the empty string from a failed request leads to the warning below.
            if (strResult.Trim() == "success")
                ret = true;

            else
            {
                // 실패 로그
                Log4NetUtil.LogMessageToFile(LogLevel.Warn, "SendPageViewLog - FAIL | " + strSendQuery);
            }

            return ret;
        }

        public bool SendScrapNPageViewLogNoThread(string member_num, string userid, string media_code, string serial, string sm_ver, int mode)
        {
            // Same report as SendScrapNPageViewLog but through GetHttpData, so the calling thread
            // blocks until the reply or timeout, and the URL passes through the rewrite table.
            bool ret = false;

            string strNow = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string strMode = "page";
            if (mode == 1)
                strMode = "scrap";

            string strSendScript = "http://" + this.GetServerAddress("SM_SERVICE_DB_SERVER") + "/member_log/user_connection.php";
            string strSendQuery = "member_num=" + member_num + "&userid=" + userid + "&userid=" + userid + "&media_code=" + media_code +
                "&page_serial=" + serial + "&datetime=" + strNow + "&type=" + strMode + "&sm_ver=" + sm_ver +
                "&dummy=" + (new Util()).MakeGUID();
            
            //서버 통신
            string strResult = GetHttpData(strSendScript, strSendQuery);

            // The same exact, case-sensitive "success" test as the async version decides the
            // result; any other reply is logged as a warning with the full query.
            if (strResult.Trim() == "success")
                ret = true;

            else
            {
                Log4NetUtil.LogMessageToFile(LogLevel.Warn, "SendPageViewLog - FAIL | " + strSendQuery);
            }

            return ret;
        }
    }
}
