/*
 * Loads a user's automatic mail search settings from the server, shows them as keyword and
 * reporter group trees with tri-state check-all boxes, and posts each key's selected flag back on
 * save. On Loaded, GetSearchKeywordDataFromServer fetches XML, XmlStringCheck strips namespace
 * prefixes, and nested loops turn group and keyword nodes into AutoMailSearchKeyGroup and
 * AutoMailSearchKey objects in listSearchKeyword and listSearchReporter. Each server round trip
 * shows a progress window on a separate STA thread, which the UI thread reaches through the shared
 * send_param handle. Save and sync both copy the two lists into the parent ConfigWindow's lists,
 * so the parent ends up holding the same group objects.
 */
using log4net;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// AutoMailSearchConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AutoMailSearchConfigWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only through OnPropertyChanged; the sync handler uses it to make the trees and
        /// check-all boxes re-read their bound properties.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name, or does nothing when no handler is
        /// attached. The check-all properties are computed on each read, so bindings see new values
        /// for them only after a call like this.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Backing field for AirNewsOn; the constructor copies the main window's AirNewsEnable flag
        /// into it.
        /// </summary>
        private bool _AirNewsOn = false;

        /// <summary>
        /// Both lists are created in Window_Loaded, so they are null until the window has loaded,
        /// and every parser here calls Clear on them and needs that to have happened first. Keyword
        /// groups go in listSearchKeyword and reporter groups in listSearchReporter.
        /// </summary>
        public ObservableCollection<AutoMailSearchKeyGroup> listSearchKeyword { get; set; }
        public ObservableCollection<AutoMailSearchKeyGroup> listSearchReporter { get; set; }

        /// <summary>
        /// window supplies the user ID (ui.strID), the server connection and the media data. parent
        /// owns the lists that save and sync overwrite, and the sync date shown in the label.
        /// </summary>
        MainWindow window = null;
        ConfigWindow parent = null;
        /// <summary>
        /// Result of window.si.Clone(), taken once in the constructor; every HTTP call in this
        /// window goes through it.
        /// </summary>
        ServerInfo si;
        /// <summary>
        /// Handle of the current progress window. It is reset to zero before each server call,
        /// written from the progress thread once that window exists, and then used by the UI thread
        /// to send the stop message.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;
        public bool AirNewsOn
        {
            get { return _AirNewsOn; }
            set { _AirNewsOn = value; }
        }
        /// <summary>
        /// The theme is set before InitializeComponent, and any exception from it is only traced,
        /// so the window still builds with its default look. _window must be non-null, because its
        /// si and MediaData are read right away.
        /// </summary>
        public AutoMailSearchConfigWindow(MainWindow _window, ConfigWindow _parent)
        {
            try
            {
                var theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
            window = _window;
            parent = _parent;
            si = window.si.Clone();
            this.AirNewsOn = window.MediaData.AirNewsEnable;
        }
        /// <summary>
        /// Guards the load in Window_Loaded: while it is false, each Loaded event recreates both
        /// lists and fetches again from the server.
        /// </summary>
        bool init = false;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The lists are created before the fetch because GetSearchKeywordDataFromServer clears
            // and fills them. DataContext is set to this window so that the bindings on the trees
            // and check-all boxes resolve against this window's properties.
            if (init == false)
            {
                listSearchKeyword = new ObservableCollection<AutoMailSearchKeyGroup>();
                listSearchReporter = new ObservableCollection<AutoMailSearchKeyGroup>();
                GetSearchKeywordDataFromServer();
                this.tvSearchKeyList.DataContext = this;
                this.tvSearchReporterList.DataContext = this;
                this.cbCheckAllKeyword.DataContext = this;
                this.cbCheckAllReporter.DataContext = this;
                //마지막 키워드 불러오기 날짜
                this.labelLastKeywordSyncDatetimeMsg.Content = "마지막으로 불러온 날짜 : " + parent.mailsetting.kwSyncDate;
            }
        }

        /// <summary>
        /// Has no body; mouse movement over the list changes nothing.
        /// </summary>
        private void listView1_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Has no body; a selection change in the group list changes nothing.
        /// </summary>
        private void lbGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Fetches the keyword settings for the current user and rebuilds both lists from the reply
        /// while a progress window is shown. The lists are cleared only after the reply contains
        /// the success marker, so a failed or empty reply leaves them as they were. Parsing stops
        /// at the first exception and keeps the groups and keys added up to that point.
        /// </summary>
        void GetSearchKeywordDataFromServer()
        {
            string url;
            string param;

            string ret;

            // Wait cursor for the whole application until the end of this method or the early
            // return below.
            Mouse.OverrideCursor = Cursors.Wait;
            // Screen rectangle of this window, used below to centre the progress window over it.
            RECT rt_window = new RECT();
            Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(this).Handle, out rt_window);
            
            // Cleared so that a handle left over from an earlier call is not used before the new
            // progress window sets it.
            send_param = IntPtr.Zero;
            // Centre of this window relative to its own top-left corner. For a window at Left 100
            // with ActualWidth 800 and a progress window 300 wide, the progress window's Left
            // becomes 100 + (400 - 150) = 350.
            Point pt = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            // Boxing the RECT struct gives a new object on each call. That object serves as the
            // lock for Monitor.Wait here and is handed to the progress window through its Tag.
            object _lockobj = (object)rt_window; 
            // The progress window lives on its own thread with its own dispatcher loop, so it
            // keeps drawing while this UI thread is blocked in the HTTP call below. The thread
            // publishes the window handle in send_param and then sends WM_THREAD_START to it.
            Thread progressThread = new Thread(() =>
            {
                ProgressWindow pw = null;
                pw = new ProgressWindow(false, "서버에서 설정 받아오는 중...");
                pw.Left = rt_window.Left + (pt.X - (pw.Width / 2));
                pw.Top = rt_window.Top + (pt.Y - (pw.Height / 2));
                pw.WindowStartupLocation = WindowStartupLocation.Manual;
                pw.Tag = _lockobj;
                pw.Show();
                send_param = new System.Windows.Interop.WindowInteropHelper(pw).Handle;
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);
                // Blocks this thread in a message loop until its dispatcher is shut down, which
                // keeps the progress window alive.
                System.Windows.Threading.Dispatcher.Run();
            });
            // WPF windows need an STA thread, and the apartment state must be set before Start.
            progressThread.SetApartmentState(ApartmentState.STA);
            progressThread.Start();
            // Blocks for up to 2000 ms waiting for a pulse on _lockobj. If no pulse arrives in
            // time, a timeout is logged and WM_THREAD_STOP is sent to whatever handle send_param
            // holds at that moment, and the fetch then goes on anyway.
            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }

            url = "https://api.newsclip.example/sm5/read.keyword.emailPush";
            // The dummy parameter carries a fresh GUID, so the query string differs on every
            // request.
            param = "smId=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();
            ret = si.GetHttpData(url, param, 1, false, 0);
            // The success marker is checked on the raw reply, before XmlStringCheck strips the
            // result: prefix, so the prefixed tag is what matches here. A null, empty or unmarked
            // reply skips parsing and goes straight to stopping the progress window.
            if (ret != null && ret != "" && ret.IndexOf("<result:result>success</result:result>") != -1)
            {
                listSearchKeyword.Clear();
                listSearchReporter.Clear();

                XmlDocument doc = new XmlDocument();

                try
                {
                    // Namespace declarations and prefixes are removed first, so the unprefixed
                    // names used in SelectSingleNode and SelectNodes below can match.
                    ret = XmlStringCheck(ret);
                    doc.LoadXml(ret);

                    // Expected layout: document element > smKeyword > keyword or reporter > groups
                    // > group > keywords > keyword. Without smKeyword, both lists stay cleared and
                    // the method returns after stopping the progress window and clearing the
                    // cursor.
                    XmlNode root = doc.DocumentElement.SelectSingleNode("smKeyword");
                    if (root == null)
                    {
                        Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // Keyword section. An absent keyword, groups or keywords node is skipped
                    // quietly. A missing required child of a group or key throws instead and ends
                    // parsing in the catch below.
                    XmlNode keyword1 = root.SelectSingleNode("keyword");
                    if (keyword1 != null)
                    {
                        XmlNode groups1 = keyword1.SelectSingleNode("groups");
                        if (groups1 != null)
                        {
                            XmlNodeList groupnodes1 = groups1.SelectNodes("group");
                            if (groupnodes1 != null)
                            {
                                foreach (XmlNode groupnode in groupnodes1)
                                {
                                    if (groupnode != null)
                                    {
                                        int sortOrder;
                                        string groupName;
                                        AutoMailSearchKeyGroup autoMailSearchKeyGroup;

                                        // sortOrder and groupName are required. A missing node
                                        // gives a NullReferenceException and non-integer text
                                        // gives a FormatException; both are caught below.
                                        sortOrder = int.Parse(groupnode.SelectSingleNode("sortOrder").InnerText);
                                        groupName = groupnode.SelectSingleNode("groupName").InnerText;

                                        autoMailSearchKeyGroup = new AutoMailSearchKeyGroup();
                                        // The group keeps a reference back to this window and is
                                        // added before its keys are parsed, so a failure inside
                                        // the key loop leaves a partly filled group in the list.
                                        autoMailSearchKeyGroup.Parent = this;
                                        autoMailSearchKeyGroup.sortOrder = sortOrder;
                                        autoMailSearchKeyGroup.groupName = groupName;
                                        listSearchKeyword.Add(autoMailSearchKeyGroup);

                                        XmlNode keywords1 = groupnode.SelectSingleNode("keywords");
                                        if (keywords1 != null)
                                        {
                                            XmlNodeList keywordnodes1 = keywords1.SelectNodes("keyword");
                                            if (keywordnodes1 != null)
                                            {
                                                foreach (XmlNode keywordnode in keywordnodes1)
                                                {
                                                    if (keywordnode != null)
                                                    {
                                                        AutoMailSearchKey autoMailSearchKey;
                                                        XmlNode tmp1;


                                                        autoMailSearchKey = new AutoMailSearchKey();

                                                        // A key's sortOrder is read from an attribute of the
                                                        // keyword element, unlike the group's, which is a
                                                        // child element.
                                                        tmp1 = keywordnode.Attributes.GetNamedItem("sortOrder");
                                                        autoMailSearchKey.sortOrder = int.Parse(tmp1.InnerText);
                                                        tmp1 = keywordnode.SelectSingleNode("customQ");
                                                        autoMailSearchKey.customQ = bool.Parse(tmp1.InnerText);

                                                        // customQ selects the form of the key. When false,
                                                        // the keyword and exclusion terms are read with
                                                        // their operators. When true, one custom query
                                                        // string is read, and each ▶"◀ sequence in it is
                                                        // turned into a plain double quote. The fields of
                                                        // the other form are not set here.
                                                        if (autoMailSearchKey.customQ == false)
                                                        {
                                                            tmp1 = keywordnode.SelectSingleNode("keyword");
                                                            autoMailSearchKey.keyword = tmp1.InnerText;
                                                            tmp1 = keywordnode.SelectSingleNode("rmKeyword");
                                                            autoMailSearchKey.rmKeyword = tmp1.InnerText;
                                                            tmp1 = keywordnode.SelectSingleNode("keywordOpr");
                                                            autoMailSearchKey.keywordOpr = tmp1.InnerText;
                                                            tmp1 = keywordnode.SelectSingleNode("rmKeywordOpr");
                                                            autoMailSearchKey.rmKeywordOpr = tmp1.InnerText;
                                                        }
                                                        else
                                                        {
                                                            tmp1 = keywordnode.SelectSingleNode("customKeyword");
                                                            autoMailSearchKey.customKeyword = tmp1.InnerText.Replace("▶\"◀", "\"");
                                                        }

                                                        // Each searchField element adds its text to
                                                        // listField in document order; with none, this node
                                                        // adds nothing to listField.
                                                        XmlNodeList fields = keywordnode.SelectNodes("searchField");
                                                        foreach (XmlNode _field in fields)
                                                        {
                                                            autoMailSearchKey.listField.Add(_field.InnerText);
                                                        }

                                                        // The boolean flags are required and parsed with
                                                        // bool.Parse, which accepts true or false in any
                                                        // letter case and throws on anything else, which
                                                        // ends the parse.
                                                        tmp1 = keywordnode.SelectSingleNode("morpMode");
                                                        autoMailSearchKey.morpMode = bool.Parse(tmp1.InnerText);

                                                        tmp1 = keywordnode.SelectSingleNode("removePartialAd");
                                                        autoMailSearchKey.removePartialAd = bool.Parse(tmp1.InnerText);

                                                        tmp1 = keywordnode.SelectSingleNode("removePageAd");
                                                        autoMailSearchKey.removePageAd = bool.Parse(tmp1.InnerText);

                                                        tmp1 = keywordnode.SelectSingleNode("invalid");
                                                        autoMailSearchKey.invalid = bool.Parse(tmp1.InnerText);

                                                        // etc1 becomes seq, the value that btnSave_Click
                                                        // sends back as etc1 to identify the key.
                                                        tmp1 = keywordnode.SelectSingleNode("etc1");
                                                        autoMailSearchKey.seq = tmp1.InnerText;

                                                        tmp1 = keywordnode.SelectSingleNode("etc2");
                                                        // etc3 is the selected flag, which btnSave_Click
                                                        // sends back as etc3 in lower case.
                                                        tmp1 = keywordnode.SelectSingleNode("etc3");
                                                        autoMailSearchKey.selected = bool.Parse(tmp1.InnerText);


                                                        // AIR 뉴스 추가
                                                        XmlNode searchMediaListNode1 = keywordnode.SelectSingleNode("searchMedia");

                                                        // searchMedia and each of its paperMedia,
                                                        // onlineMedia and broadMedia children are optional.
                                                        // For each child that is present, its mdOid count is
                                                        // stored and its disable attribute is required. For
                                                        // example, paperMedia with three mdOid children and
                                                        // disable="true" gives count_paper 3 and
                                                        // disable_paper true. Absent children leave their
                                                        // fields unset.
                                                        if (searchMediaListNode1 != null)
                                                        {
                                                            XmlNode paperNode = searchMediaListNode1.SelectSingleNode("paperMedia");

                                                            if (paperNode != null)
                                                            {
                                                                XmlNodeList paperNodeList = paperNode.SelectNodes("mdOid");

                                                                autoMailSearchKey.count_paper = paperNodeList.Count;

                                                                // GetNamedItem returns null when the attribute is
                                                                // missing, and reading Value on that null throws,
                                                                // which ends the parse.
                                                                XmlNode disableAtt = paperNode.Attributes.GetNamedItem("disable");
                                                                autoMailSearchKey.disable_paper = bool.Parse(disableAtt.Value);
                                                            }

                                                            XmlNode onlineNode = searchMediaListNode1.SelectSingleNode("onlineMedia");

                                                            if (onlineNode != null)
                                                            {
                                                                XmlNodeList onlineNodeList = onlineNode.SelectNodes("mdOid");

                                                                autoMailSearchKey.count_online = onlineNodeList.Count;

                                                                XmlNode disableAtt = onlineNode.Attributes.GetNamedItem("disable");
                                                                autoMailSearchKey.disable_online = bool.Parse(disableAtt.Value);
                                                            }

                                                            // broadMedia feeds count_board and disable_broad.
                                                            XmlNode boardNode = searchMediaListNode1.SelectSingleNode("broadMedia");
                                                            if (boardNode != null)
                                                            {
                                                                XmlNodeList boardNodeList = boardNode.SelectNodes("mdOid");
                                                                autoMailSearchKey.count_board = boardNodeList.Count;

                                                                XmlNode disableAtt = boardNode.Attributes.GetNamedItem("disable");
                                                                autoMailSearchKey.disable_broad = bool.Parse(disableAtt.Value);
                                                            }
                                                        }

                                                        // Each key points back to its group, which is
                                                        // already in the list.
                                                        autoMailSearchKey.Parent = autoMailSearchKeyGroup;
                                                        autoMailSearchKeyGroup.listAutoMailSearchKey.Add(autoMailSearchKey);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reporter section, with the same group layout as the keyword section, parsed
                    // into listSearchReporter. Reporter keys have no custom form and no exclusion
                    // terms: keyword and keywordOpr are always read, and listField gets the single
                    // fixed entry reporter instead of searchField values.
                    XmlNode reporter1 = root.SelectSingleNode("reporter");
                    if (reporter1 != null)
                    {
                        XmlNode groups2 = reporter1.SelectSingleNode("groups");
                        if (groups2 != null)
                        {
                            XmlNodeList groupnodes2 = groups2.SelectNodes("group");
                            if (groupnodes2 != null)
                            {
                                foreach (XmlNode groupnode in groupnodes2)
                                {
                                    if (groupnode != null)
                                    {
                                        int sortOrder;
                                        string groupName;
                                        AutoMailSearchKeyGroup autoMailSearchKeyGroup;

                                        sortOrder = int.Parse(groupnode.SelectSingleNode("sortOrder").InnerText);
                                        groupName = groupnode.SelectSingleNode("groupName").InnerText;

                                        autoMailSearchKeyGroup = new AutoMailSearchKeyGroup();
                                        autoMailSearchKeyGroup.Parent = this;
                                        autoMailSearchKeyGroup.sortOrder = sortOrder;
                                        autoMailSearchKeyGroup.groupName = groupName;
                                        listSearchReporter.Add(autoMailSearchKeyGroup);

                                        XmlNode keywords1 = groupnode.SelectSingleNode("keywords");
                                        if (keywords1 != null)
                                        {
                                            XmlNodeList keywordnodes1 = keywords1.SelectNodes("keyword");
                                            if (keywordnodes1 != null)
                                            {
                                                foreach (XmlNode keywordnode in keywordnodes1)
                                                {
                                                    if (keywordnode != null)
                                                    {
                                                        AutoMailSearchKey autoMailSearchKey;
                                                        XmlNode tmp1;

                                                        autoMailSearchKey = new AutoMailSearchKey();

                                                        // customQ starts as false and is then overwritten by
                                                        // the parsed customQ node, which is also required
                                                        // here.
                                                        autoMailSearchKey.customQ = false;
                                                        tmp1 = keywordnode.Attributes.GetNamedItem("sortOrder");
                                                        autoMailSearchKey.sortOrder = int.Parse(tmp1.InnerText);
                                                        tmp1 = keywordnode.SelectSingleNode("keyword");
                                                        autoMailSearchKey.keyword = tmp1.InnerText;
                                                        tmp1 = keywordnode.SelectSingleNode("keywordOpr");
                                                        autoMailSearchKey.keywordOpr = tmp1.InnerText;
                                                        autoMailSearchKey.listField.Add("reporter");
                                                        tmp1 = keywordnode.SelectSingleNode("customQ");
                                                        autoMailSearchKey.customQ = bool.Parse(tmp1.InnerText);
                                                        tmp1 = keywordnode.SelectSingleNode("morpMode");
                                                        autoMailSearchKey.morpMode = bool.Parse(tmp1.InnerText);

                                                        tmp1 = keywordnode.SelectSingleNode("removePartialAd");
                                                        tmp1 = keywordnode.SelectSingleNode("removePageAd");

                                                        tmp1 = keywordnode.SelectSingleNode("invalid");
                                                        autoMailSearchKey.invalid = bool.Parse(tmp1.InnerText);

                                                        // seq and selected come from etc1 and etc3, which
                                                        // matches what btnSave_Click sends for reporter
                                                        // keys.
                                                        tmp1 = keywordnode.SelectSingleNode("etc1");
                                                        autoMailSearchKey.seq = tmp1.InnerText;

                                                        tmp1 = keywordnode.SelectSingleNode("etc2");

                                                        tmp1 = keywordnode.SelectSingleNode("etc3");
                                                        autoMailSearchKey.selected = bool.Parse(tmp1.InnerText);


                                                        // AIR 뉴스 추가
                                                        XmlNode searchMediaListNode1 = keywordnode.SelectSingleNode("searchMedia");

                                                        // Same optional media counts as for keyword keys,
                                                        // and the disable attribute is required on each
                                                        // media child that is present.
                                                        if (searchMediaListNode1 != null)
                                                        {
                                                            XmlNode paperNode = searchMediaListNode1.SelectSingleNode("paperMedia");

                                                            if (paperNode != null)
                                                            {
                                                                XmlNodeList paperNodeList = paperNode.SelectNodes("mdOid");

                                                                autoMailSearchKey.count_paper = paperNodeList.Count;

                                                                XmlNode disableAtt = paperNode.Attributes.GetNamedItem("disable");
                                                                autoMailSearchKey.disable_paper = bool.Parse(disableAtt.Value);
                                                            }

                                                            XmlNode onlineNode = searchMediaListNode1.SelectSingleNode("onlineMedia");

                                                            if (onlineNode != null)
                                                            {
                                                                XmlNodeList onlineNodeList = onlineNode.SelectNodes("mdOid");

                                                                autoMailSearchKey.count_online = onlineNodeList.Count;

                                                                XmlNode disableAtt = onlineNode.Attributes.GetNamedItem("disable");
                                                                autoMailSearchKey.disable_online = bool.Parse(disableAtt.Value);
                                                            }

                                                            XmlNode boardNode = searchMediaListNode1.SelectSingleNode("broadMedia");
                                                            if (boardNode != null)
                                                            {
                                                                XmlNodeList boardNodeList = boardNode.SelectNodes("mdOid");
                                                                autoMailSearchKey.count_board = boardNodeList.Count;

                                                                XmlNode disableAtt = boardNode.Attributes.GetNamedItem("disable");
                                                                autoMailSearchKey.disable_broad = bool.Parse(disableAtt.Value);
                                                            }
                                                        }




                                                        // Linked to its group and added, as in the keyword
                                                        // section.
                                                        autoMailSearchKey.Parent = autoMailSearchKeyGroup;
                                                        autoMailSearchKeyGroup.listAutoMailSearchKey.Add(autoMailSearchKey);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends parsing. Only its message is traced, and the lists keep
                    // what was added before it.
                    Trace.WriteLine(ex.Message);
                }
            }
            // Stops the progress window and restores the cursor after a success, a failed reply or
            // a caught parse error alike.
            Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Rebuilds both lists from an XML string in the same layout as the server reply, with no
        /// network call, progress window or success check. The lists are cleared first, so input
        /// without smKeyword leaves both empty and a parse error leaves them partly filled.
        /// Window_Loaded must have created the lists first. No PropertyChanged is raised here, so
        /// the check-all properties are not re-read until a caller notifies.
        /// </summary>
        public void GetSearchkeywordDataFromXmlString(string xmlstring)
        {
            listSearchKeyword.Clear();
            listSearchReporter.Clear();

            XmlDocument doc = new XmlDocument();

            try
            {
                // Same namespace stripping as on the server path, so the unprefixed node names
                // below match.
                xmlstring = XmlStringCheck(xmlstring);
                doc.LoadXml(xmlstring);

                // Returns with both lists already cleared when smKeyword is missing.
                XmlNode root = doc.DocumentElement.SelectSingleNode("smKeyword");
                if (root == null)
                    return;

                // Keyword section, parsed field for field as in GetSearchKeywordDataFromServer.
                // Any missing required node, or a bad number or boolean, throws into the catch at
                // the end.
                XmlNode keyword1 = root.SelectSingleNode("keyword");
                if (keyword1 != null)
                {
                    XmlNode groups1 = keyword1.SelectSingleNode("groups");
                    if (groups1 != null)
                    {
                        XmlNodeList groupnodes1 = groups1.SelectNodes("group");
                        if (groupnodes1 != null)
                        {
                            foreach (XmlNode groupnode in groupnodes1)
                            {
                                if (groupnode != null)
                                {
                                    int sortOrder;
                                    string groupName;
                                    AutoMailSearchKeyGroup autoMailSearchKeyGroup;

                                    sortOrder = int.Parse(groupnode.SelectSingleNode("sortOrder").InnerText);
                                    groupName = groupnode.SelectSingleNode("groupName").InnerText;

                                    autoMailSearchKeyGroup = new AutoMailSearchKeyGroup();
                                    autoMailSearchKeyGroup.Parent = this;
                                    autoMailSearchKeyGroup.sortOrder = sortOrder;
                                    autoMailSearchKeyGroup.groupName = groupName;
                                    listSearchKeyword.Add(autoMailSearchKeyGroup);

                                    XmlNode keywords1 = groupnode.SelectSingleNode("keywords");
                                    if (keywords1 != null)
                                    {
                                        XmlNodeList keywordnodes1 = keywords1.SelectNodes("keyword");
                                        if (keywordnodes1 != null)
                                        {
                                            foreach (XmlNode keywordnode in keywordnodes1)
                                            {
                                                if (keywordnode != null)
                                                {
                                                    AutoMailSearchKey autoMailSearchKey;
                                                    XmlNode tmp1;


                                                    autoMailSearchKey = new AutoMailSearchKey();

                                                    tmp1 = keywordnode.Attributes.GetNamedItem("sortOrder");
                                                    autoMailSearchKey.sortOrder = int.Parse(tmp1.InnerText);
                                                    tmp1 = keywordnode.SelectSingleNode("customQ");
                                                    autoMailSearchKey.customQ = bool.Parse(tmp1.InnerText);

                                                    // customQ chooses between the keyword-and-exclusion
                                                    // form and a single custom query, in which each ▶"◀
                                                    // sequence becomes a plain double quote.
                                                    if (autoMailSearchKey.customQ == false)
                                                    {
                                                        tmp1 = keywordnode.SelectSingleNode("keyword");
                                                        autoMailSearchKey.keyword = tmp1.InnerText;
                                                        tmp1 = keywordnode.SelectSingleNode("rmKeyword");
                                                        autoMailSearchKey.rmKeyword = tmp1.InnerText;
                                                        tmp1 = keywordnode.SelectSingleNode("keywordOpr");
                                                        autoMailSearchKey.keywordOpr = tmp1.InnerText;
                                                        tmp1 = keywordnode.SelectSingleNode("rmKeywordOpr");
                                                        autoMailSearchKey.rmKeywordOpr = tmp1.InnerText;
                                                    }
                                                    else
                                                    {
                                                        tmp1 = keywordnode.SelectSingleNode("customKeyword");
                                                        autoMailSearchKey.customKeyword = (tmp1.InnerText.Replace("▶\"◀", "\""));
                                                    }

                                                    XmlNodeList fields = keywordnode.SelectNodes("searchField");
                                                    foreach (XmlNode _field in fields)
                                                    {
                                                        autoMailSearchKey.listField.Add(_field.InnerText);
                                                    }

                                                    tmp1 = keywordnode.SelectSingleNode("morpMode");
                                                    autoMailSearchKey.morpMode = bool.Parse(tmp1.InnerText);

                                                    tmp1 = keywordnode.SelectSingleNode("removePartialAd");
                                                    autoMailSearchKey.removePartialAd = bool.Parse(tmp1.InnerText);

                                                    tmp1 = keywordnode.SelectSingleNode("removePageAd");
                                                    autoMailSearchKey.removePageAd = bool.Parse(tmp1.InnerText);

                                                    tmp1 = keywordnode.SelectSingleNode("invalid");
                                                    autoMailSearchKey.invalid = bool.Parse(tmp1.InnerText);

                                                    // etc1 and etc3 fill seq and selected, the pair that
                                                    // btnSave_Click sends back.
                                                    tmp1 = keywordnode.SelectSingleNode("etc1");
                                                    autoMailSearchKey.seq = tmp1.InnerText;

                                                    tmp1 = keywordnode.SelectSingleNode("etc2");
                                                    tmp1 = keywordnode.SelectSingleNode("etc3");
                                                    autoMailSearchKey.selected = bool.Parse(tmp1.InnerText);

                                                    // AIR 뉴스 추가
                                                    XmlNode searchMediaListNode1 = keywordnode.SelectSingleNode("searchMedia");

                                                    // Optional media counts; the disable attribute is
                                                    // required on each media child that is present.
                                                    if (searchMediaListNode1 != null)
                                                    {
                                                        XmlNode paperNode = searchMediaListNode1.SelectSingleNode("paperMedia");

                                                        if (paperNode != null)
                                                        {
                                                            XmlNodeList paperNodeList = paperNode.SelectNodes("mdOid");

                                                            autoMailSearchKey.count_paper = paperNodeList.Count;

                                                            XmlNode disableAtt = paperNode.Attributes.GetNamedItem("disable");
                                                            autoMailSearchKey.disable_paper = bool.Parse(disableAtt.Value);
                                                        }

                                                        XmlNode onlineNode = searchMediaListNode1.SelectSingleNode("onlineMedia");

                                                        if (onlineNode != null)
                                                        {
                                                            XmlNodeList onlineNodeList = onlineNode.SelectNodes("mdOid");

                                                            autoMailSearchKey.count_online = onlineNodeList.Count;

                                                            XmlNode disableAtt = onlineNode.Attributes.GetNamedItem("disable");
                                                            autoMailSearchKey.disable_online = bool.Parse(disableAtt.Value);
                                                        }

                                                        XmlNode boardNode = searchMediaListNode1.SelectSingleNode("broadMedia");
                                                        if (boardNode != null)
                                                        {
                                                            XmlNodeList boardNodeList = boardNode.SelectNodes("mdOid");
                                                            autoMailSearchKey.count_board = boardNodeList.Count;

                                                            XmlNode disableAtt = boardNode.Attributes.GetNamedItem("disable");
                                                            autoMailSearchKey.disable_broad = bool.Parse(disableAtt.Value);
                                                        }
                                                    }

                                                    autoMailSearchKey.Parent = autoMailSearchKeyGroup;
                                                    autoMailSearchKeyGroup.listAutoMailSearchKey.Add(autoMailSearchKey);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Reporter section: keyword and keywordOpr are always read, listField is fixed to
                // the single entry reporter, and customQ is overwritten by the parsed node.
                XmlNode reporter1 = root.SelectSingleNode("reporter");
                if (reporter1 != null)
                {
                    XmlNode groups2 = reporter1.SelectSingleNode("groups");
                    if (groups2 != null)
                    {
                        XmlNodeList groupnodes2 = groups2.SelectNodes("group");
                        if (groupnodes2 != null)
                        {
                            foreach (XmlNode groupnode in groupnodes2)
                            {
                                if (groupnode != null)
                                {
                                    int sortOrder;
                                    string groupName;
                                    AutoMailSearchKeyGroup autoMailSearchKeyGroup;

                                    sortOrder = int.Parse(groupnode.SelectSingleNode("sortOrder").InnerText);
                                    groupName = groupnode.SelectSingleNode("groupName").InnerText;

                                    autoMailSearchKeyGroup = new AutoMailSearchKeyGroup();
                                    autoMailSearchKeyGroup.Parent = this;
                                    autoMailSearchKeyGroup.sortOrder = sortOrder;
                                    autoMailSearchKeyGroup.groupName = groupName;
                                    listSearchReporter.Add(autoMailSearchKeyGroup);

                                    XmlNode keywords1 = groupnode.SelectSingleNode("keywords");
                                    if (keywords1 != null)
                                    {
                                        XmlNodeList keywordnodes1 = keywords1.SelectNodes("keyword");
                                        if (keywordnodes1 != null)
                                        {
                                            foreach (XmlNode keywordnode in keywordnodes1)
                                            {
                                                if (keywordnode != null)
                                                {
                                                    AutoMailSearchKey autoMailSearchKey;
                                                    XmlNode tmp1;

                                                    autoMailSearchKey = new AutoMailSearchKey();

                                                    autoMailSearchKey.customQ = false;
                                                    tmp1 = keywordnode.Attributes.GetNamedItem("sortOrder");
                                                    autoMailSearchKey.sortOrder = int.Parse(tmp1.InnerText);
                                                    tmp1 = keywordnode.SelectSingleNode("keyword");
                                                    autoMailSearchKey.keyword = tmp1.InnerText;
                                                    tmp1 = keywordnode.SelectSingleNode("keywordOpr");
                                                    autoMailSearchKey.keywordOpr = tmp1.InnerText;
                                                    autoMailSearchKey.listField.Add("reporter");
                                                    tmp1 = keywordnode.SelectSingleNode("customQ");
                                                    autoMailSearchKey.customQ = bool.Parse(tmp1.InnerText);
                                                    tmp1 = keywordnode.SelectSingleNode("morpMode");
                                                    autoMailSearchKey.morpMode = bool.Parse(tmp1.InnerText);

                                                    tmp1 = keywordnode.SelectSingleNode("removePartialAd");
                                                    tmp1 = keywordnode.SelectSingleNode("removePageAd");

                                                    tmp1 = keywordnode.SelectSingleNode("invalid");
                                                    autoMailSearchKey.invalid = bool.Parse(tmp1.InnerText);

                                                    tmp1 = keywordnode.SelectSingleNode("etc1");
                                                    autoMailSearchKey.seq = tmp1.InnerText;

                                                    tmp1 = keywordnode.SelectSingleNode("etc2");

                                                    tmp1 = keywordnode.SelectSingleNode("etc3");
                                                    autoMailSearchKey.selected = bool.Parse(tmp1.InnerText);

                                                    // AIR 뉴스 추가
                                                    XmlNode searchMediaListNode1 = keywordnode.SelectSingleNode("searchMedia");

                                                    if (searchMediaListNode1 != null)
                                                    {
                                                        XmlNode paperNode = searchMediaListNode1.SelectSingleNode("paperMedia");

                                                        if (paperNode != null)
                                                        {
                                                            XmlNodeList paperNodeList = paperNode.SelectNodes("mdOid");

                                                            autoMailSearchKey.count_paper = paperNodeList.Count;

                                                            XmlNode disableAtt = paperNode.Attributes.GetNamedItem("disable");
                                                            autoMailSearchKey.disable_paper = bool.Parse(disableAtt.Value);
                                                        }

                                                        XmlNode onlineNode = searchMediaListNode1.SelectSingleNode("onlineMedia");

                                                        if (onlineNode != null)
                                                        {
                                                            XmlNodeList onlineNodeList = onlineNode.SelectNodes("mdOid");

                                                            autoMailSearchKey.count_online = onlineNodeList.Count;

                                                            XmlNode disableAtt = onlineNode.Attributes.GetNamedItem("disable");
                                                            autoMailSearchKey.disable_online = bool.Parse(disableAtt.Value);
                                                        }

                                                        XmlNode boardNode = searchMediaListNode1.SelectSingleNode("broadMedia");
                                                        if (boardNode != null)
                                                        {
                                                            XmlNodeList boardNodeList = boardNode.SelectNodes("mdOid");
                                                            autoMailSearchKey.count_board = boardNodeList.Count;

                                                            XmlNode disableAtt = boardNode.Attributes.GetNamedItem("disable");
                                                            autoMailSearchKey.disable_broad = bool.Parse(disableAtt.Value);
                                                        }
                                                    }

                                                    autoMailSearchKey.Parent = autoMailSearchKeyGroup;
                                                    autoMailSearchKeyGroup.listAutoMailSearchKey.Add(autoMailSearchKey);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is traced and no error reaches the caller, so the caller cannot
                // tell a full load from a partial one.
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Turns a server reply into XML that parses without namespaces. Whitespace is flattened,
        /// the default declaration and six named prefix declarations are removed, and those
        /// prefixes are cut from element tags, so
        /// &lt;result:result&gt;success&lt;/result:result&gt; becomes
        /// &lt;result&gt;success&lt;/result&gt;. Whitespace inside text content is flattened as
        /// well. Prefixed attribute names are left as they are.
        /// </summary>
        public string XmlStringCheck(string _xmlstring)
        {
            string retxmlstring;

            retxmlstring = _xmlstring;

            // Tabs and line breaks each become one space. CRLF is replaced before LF, so a Windows
            // line break gives one space, not two.
            retxmlstring = retxmlstring.Replace("\t", " ");
            retxmlstring = retxmlstring.Replace("\r\n", " ");
            retxmlstring = retxmlstring.Replace("\n", " ");
            // Four passes replace two spaces with one, and each pass roughly halves a run. A run
            // of 8 spaces becomes 4, 2, 1, 1, while a run of 17 becomes 9, 5, 3, 2. Runs of up to
            // 16 end as one space; longer runs keep more than one.
            retxmlstring = retxmlstring.Replace("  ", " ");
            retxmlstring = retxmlstring.Replace("  ", " ");
            retxmlstring = retxmlstring.Replace("  ", " ");
            retxmlstring = retxmlstring.Replace("  ", " ");

            // Removes default namespace declarations one at a time. Seven is the length of xmlns="
            // so the search for the closing quote starts inside the value. The whole declaration,
            // both quotes included, is then replaced everywhere it occurs; for xmlns="urn:a" the
            // substring taken is exactly those 13 characters. A declaration with no closing quote
            // makes endpos -1, and Substring then throws.
            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + 7));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            // Same removal for each named prefix declaration, with the search starting after that
            // prefix's xmlns:name=" text. Each loop ends, because every pass deletes the
            // occurrence it found.
            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns:imageUpload=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + "xmlns:imageUpload=\"".Length));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns:sendSetting=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + "xmlns:sendSetting=\"".Length));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns:result=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + "xmlns:result=\"".Length));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns:searchResult=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + "xmlns:searchResult=\"".Length));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns:smKeyword=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + "xmlns:smKeyword=\"".Length));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            while (true)
            {
                int xmlnspos = retxmlstring.IndexOf("xmlns:memberEmail=\"");
                if (xmlnspos < 0)
                    break;
                int endpos = retxmlstring.IndexOf("\"", (xmlnspos + "xmlns:memberEmail=\"".Length));
                string namespacestr = retxmlstring.Substring(xmlnspos, ((endpos - xmlnspos) + 1));
                retxmlstring = retxmlstring.Replace(namespacestr, "");
            }

            // With the declarations gone, the six known prefixes are dropped from opening and
            // closing tags. A tag with any other prefix keeps it, and LoadXml then throws on the
            // undeclared prefix.
            retxmlstring = retxmlstring.Replace("<searchResult:", "<");
            retxmlstring = retxmlstring.Replace("<imageUpload:", "<");
            retxmlstring = retxmlstring.Replace("<sendSetting:", "<");
            retxmlstring = retxmlstring.Replace("<smKeyword:", "<");
            retxmlstring = retxmlstring.Replace("<memberEmail:", "<");
            retxmlstring = retxmlstring.Replace("<result:", "<");
            retxmlstring = retxmlstring.Replace("</searchResult:", "</");
            retxmlstring = retxmlstring.Replace("</imageUpload:", "</");
            retxmlstring = retxmlstring.Replace("</sendSetting:", "</");
            retxmlstring = retxmlstring.Replace("</smKeyword:", "</");
            retxmlstring = retxmlstring.Replace("</memberEmail:", "</");
            retxmlstring = retxmlstring.Replace("</result:", "</");
            // Removing declarations leaves doubled spaces; for example, <a xmlns="x" b="1"> turns
            // into <a  b="1">. These passes collapse them again.
            retxmlstring = retxmlstring.Replace("  ", " ");
            retxmlstring = retxmlstring.Replace("  ", " ");
            retxmlstring = retxmlstring.Replace("  ", " ");
            retxmlstring = retxmlstring.Replace("  ", " ");

            return retxmlstring;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Tri-state value for the keyword check-all box. It is true when every group is selected,
        /// false when none is or the list is empty, and null when selections are mixed. For groups
        /// true, false, true, both flags end false and the result is null. A group whose selected
        /// is neither true nor false also gives null.
        /// </summary>
        public bool? AllKeywordChecked
        {
            get
            {
                bool? checkState;
                bool allChecked, allUnchecked;

                checkState = null;
                // Both flags start true only for a non-empty list, and each group can only clear
                // them.
                allChecked = (listSearchKeyword.Count > 0 ? true : false);
                allUnchecked = (listSearchKeyword.Count > 0 ? true : false);

                foreach (AutoMailSearchKeyGroup autoMailSearchKeyGroup in listSearchKeyword)
                {
                    if (autoMailSearchKeyGroup.selected == false)
                        allChecked = false;
                    else if (autoMailSearchKeyGroup.selected == true)
                        allUnchecked = false;
                    else
                    {
                        allChecked = false;
                        allUnchecked = false;
                    }
                }
                if (allChecked)
                    checkState = true;
                else if (allUnchecked)
                    checkState = false;
                if (listSearchKeyword.Count == 0)
                    checkState = false;
                return checkState;
            }
            // Setting true or false selects or clears every keyword group. Null, which a
            // three-state box can send, changes nothing.
            set
            {
                if (value == true)
                {
                    foreach (AutoMailSearchKeyGroup autoMailSearchKeyGroup in listSearchKeyword)
                    {
                        autoMailSearchKeyGroup.selected = true;
                    }
                }
                else if (value == false)
                {
                    foreach (AutoMailSearchKeyGroup autoMailSearchKeyGroup in listSearchKeyword)
                    {
                        autoMailSearchKeyGroup.selected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Same tri-state rule as AllKeywordChecked, applied to the reporter groups.
        /// </summary>
        public bool? AllReporterChecked
        {
            get
            {
                bool? checkState;
                bool allChecked, allUnchecked;

                checkState = null;
                // An empty reporter list starts both flags false and ends as false.
                allChecked = (listSearchReporter.Count > 0 ? true : false);
                allUnchecked = (listSearchReporter.Count > 0 ? true : false);

                foreach (AutoMailSearchKeyGroup autoMailSearchKeyGroup in listSearchReporter)
                {
                    if (autoMailSearchKeyGroup.selected == false)
                        allChecked = false;
                    else if (autoMailSearchKeyGroup.selected == true)
                        allUnchecked = false;
                    else
                    {
                        allChecked = false;
                        allUnchecked = false;
                    }
                }
                if (allChecked)
                    checkState = true;
                else if (allUnchecked)
                    checkState = false;
                if (listSearchReporter.Count == 0)
                    checkState = false;
                return checkState;
            }
            // true or false applies to every reporter group; null leaves them as they are.
            set
            {
                if (value == true)
                {
                    foreach (AutoMailSearchKeyGroup autoMailSearchKeyGroup in listSearchReporter)
                    {
                        autoMailSearchKeyGroup.selected = true;
                    }
                }
                else if (value == false)
                {
                    foreach (AutoMailSearchKeyGroup autoMailSearchKeyGroup in listSearchReporter)
                    {
                        autoMailSearchKeyGroup.selected = false;
                    }
                }
            }
        }

        //저장
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Sends each key's selected flag to the server, one request per key, while a progress
            // window is shown. Two keyword groups with 3 and 4 keys plus one reporter group with 2
            // keys make 9 requests.
            string url;
            string param;

            string ret;

            // Same progress-window setup as GetSearchKeywordDataFromServer, with its own lock
            // object and a 2000 ms wait.
            Mouse.OverrideCursor = Cursors.Wait;
            RECT rt_window = new RECT();
            Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(this).Handle, out rt_window);
            send_param = IntPtr.Zero;
            Point pt = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            object _lockobj = (object)rt_window;
            Thread progressThread = new Thread(() =>
            {
                ProgressWindow pw = null;
                pw = new ProgressWindow(false, "설정 서버에 전송 중...");
                pw.Left = rt_window.Left + (pt.X - (pw.Width / 2));
                pw.Top = rt_window.Top + (pt.Y - (pw.Height / 2));
                pw.WindowStartupLocation = WindowStartupLocation.Manual;
                pw.Tag = _lockobj;
                pw.Show();
                send_param = new System.Windows.Interop.WindowInteropHelper(pw).Handle;
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);
                System.Windows.Threading.Dispatcher.Run();
            });
            progressThread.SetApartmentState(ApartmentState.STA);
            progressThread.Start();
            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }

            // Every key, whether keyword or reporter, is posted to this same address.
            url = "https://api.newsclip.example/sm5/updPush.keyword.emailPush";
            bool saveFailed = false;
            // The parent's list is cleared and refilled with these same group objects before any
            // result is known, so the parent reflects this window's state even when a request
            // fails.
            parent.listSearchKeyword.Clear();
            foreach (AutoMailSearchKeyGroup grp in this.listSearchKeyword)
            {
                parent.listSearchKeyword.Add(grp);
                foreach (AutoMailSearchKey key in grp.listAutoMailSearchKey)
                {
                    // Only seq and the key's own selected flag are sent, as etc1 and etc3.
                    // selected.ToString().ToLower() gives true or false.
                    param = "smId=" + window.ui.strID
                        + "&etc1=" + key.seq
                        + "&etc3=" + key.selected.ToString().ToLower();
                    ret = si.GetHttpData(url, param, 1, false, 0);
                    // A null or empty reply, or one without the success marker, marks the save as
                    // failed. The loop keeps going, so every key is still attempted.
                    if (ret != null && ret != "")
                    {
                        if (ret.IndexOf("<result:result>success</result:result>") != -1)
                        {

                        }
                        else
                            saveFailed = true;
                    }
                    else
                        saveFailed = true;
                }
            }

            // Reporter groups go through the same copy into the parent and the same per-key
            // request.
            parent.listSearchReporter.Clear();
            foreach (AutoMailSearchKeyGroup grp in this.listSearchReporter)
            {
                parent.listSearchReporter.Add(grp);
                foreach (AutoMailSearchKey key in grp.listAutoMailSearchKey)
                {
                    param = "smId=" + window.ui.strID
                        + "&etc1=" + key.seq
                        + "&etc3=" + key.selected.ToString().ToLower();
                    ret = si.GetHttpData(url, param, 1, false, 0);
                    if (ret != null && ret != "")
                    {
                        if (ret.IndexOf("<result:result>success</result:result>") != -1)
                        {
                        }
                        else
                            saveFailed = true;
                    }
                    else
                        saveFailed = true;
                }
            }
            // The progress window and cursor are cleared before any message box, so neither stays
            // up while the result is shown.
            Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
            Mouse.OverrideCursor = null;

            // The window closes after the loops finish, unless a key could not be saved.
            if (saveFailed)
            {
                // After a failed save the window stays open with its edits, so Save can be pressed
                // again.
                CustomMessageBox.Show("자동검색 설정 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.Close();
        }

        //취소
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without sending anything; this window changes the parent's lists only in save
            // and sync.
            this.Close();
        }

        //마지막 키워드 불러오기 
        private void btnSyncAutoSearchKeyword_Click(object sender, RoutedEventArgs e)
        {
            // Asks the parent to resync, passing this window. On true, this window's current lists
            // are copied into the parent's, change notifications make the trees and check-all
            // boxes re-read, and the label shows the parent's updated sync date.
            bool ret;

            ret = parent.SyncAutoSearchKeyword(this);

            if (ret == true)
            {
                parent.listSearchKeyword.Clear();
                foreach (AutoMailSearchKeyGroup grp in this.listSearchKeyword)
                {
                    parent.listSearchKeyword.Add(grp);
                }
                parent.listSearchReporter.Clear();
                foreach (AutoMailSearchKeyGroup grp in this.listSearchReporter)
                {
                    parent.listSearchReporter.Add(grp);
                }

                // The check-all properties are computed, so their bound boxes refresh only after
                // these notifications.
                OnPropertyChanged("listSearchKeyword");
                OnPropertyChanged("listSearchReporter");
                OnPropertyChanged("AllKeywordChecked");
                OnPropertyChanged("AllReporterChecked");

                //마지막 키워드 불러오기 날짜
                this.labelLastKeywordSyncDatetimeMsg.Content = "마지막으로 불러온 날짜 : " + parent.mailsetting.kwSyncDate;
                CustomMessageBox.Show("자동검색 설정 불러오기 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // On failure nothing is copied to the parent and no notification is raised.
                CustomMessageBox.Show("자동검색 설정 불러오기 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
