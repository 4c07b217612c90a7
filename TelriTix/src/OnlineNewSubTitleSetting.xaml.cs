/*
 * An editor for groups of subtitles, each group holding a list of lower subtitles, persisted in
 * OnlineScrap.xml under the application data path. The constructor parses the file into lt_data.
 * Adding a group combines the title text box with the pending lower entries gathered in
 * lt_temp_data, then rewrites the whole file from lt_data. Edits, deletions and lower-subtitle
 * additions on existing groups change only the in-memory lists, and they reach the file only the
 * next time a group is added. Because the lists are plain List<T>, which raises no change events,
 * each handler calls Items.Refresh on the affected view.
 */
namespace TelriTix {
    using DevExpress.Xpf.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml;

    /// <summary>
    /// OnlineNewSubTitleSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OnlineNewSubTitleSetting:Window {
        #region Property
        /// <summary>
        /// All groups shown in ic_main; this is also the exact content written on save.
        /// </summary>
        public List<OnlineNewSubTitle> lt_data { get; set; }
        /// <summary>
        /// Lower subtitles staged for the next new group; moved into that group and emptied when it
        /// is added.
        /// </summary>
        public List<string> lt_temp_data { get; set; }
        private MainWindow window = null;
        #endregion
        public OnlineNewSubTitleSetting(MainWindow _win) {
            Theme theme16_1;
            String strData;
            try {
                theme16_1 = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme16_1.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                Theme.RegisterTheme(theme16_1);
                ThemeManager.SetTheme(this, theme16_1);
            } catch(Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            InitializeComponent();

            window = _win;
            DataContext = this;

            lt_data = new List<OnlineNewSubTitle>();

            lt_temp_data = new List<string>();

            strData = window.li.strApplicationDataPath + Path.DirectorySeparatorChar + "OnlineScrap.xml";

            // A missing file leaves lt_data empty, and the first save creates the file.
            if(File.Exists(strData)) {
                XmlDocument docXml = new XmlDocument();
                docXml.Load(strData);

                XmlNodeList nodeListGroups = docXml.SelectNodes("/Fennevel/SubTitleGroups");
                if(nodeListGroups != null) {
                    foreach(XmlNode node in nodeListGroups) {
                        XmlNodeList nodeListGroup = node.SelectNodes("SubTitleGroup");

                        if(nodeListGroup != null) {
                            foreach(XmlNode xnGroup in nodeListGroup) {
                                XmlNode nodeGroupName = xnGroup.SelectSingleNode("Name");

                                OnlineNewSubTitle obj = new OnlineNewSubTitle();

                                // A group without a Name element keeps the default empty title.
                                if(nodeGroupName != null) {
                                    obj.strSubTitle = nodeGroupName.InnerText;
                                }

                                XmlNodeList nodeListSubCol = xnGroup.SelectNodes("SubCollection");

                                if(nodeListSubCol != null) {
                                    obj.lt_sub = new List<string>();

                                    // Sub names from several SubCollection elements in one group
                                    // are merged into a single list.
                                    foreach(XmlNode xSubCollection in nodeListSubCol) {
                                        XmlNodeList nodeListSub = xSubCollection.SelectNodes("Sub");

                                        if(nodeListSub != null) {
                                            foreach(XmlNode xnSub in nodeListSub) {
                                                XmlNode nodeSubName = xnSub.SelectSingleNode("Name");

                                                if(nodeSubName != null) {
                                                    obj.lt_sub.Add(nodeSubName.InnerText);
                                                }
                                            }
                                        }
                                    }
                                }

                                lt_data.Add(obj);
                            }
                        }

                    }
                }
            }

        }
        #region Event
        private void btn_add_lower_subtitle_Click(object sender, RoutedEventArgs e) {
            // Accepts any text, including empty strings and duplicates.
            lt_temp_data.Add(tb_lower_sub.Text);

            lv_lower_subtitle.Items.Refresh();
        }
        private void btn_del_item_Click(object sender, RoutedEventArgs e) {
            Button _btn = sender as Button;
            ListView _LV = FennevelTools.FindAncestor<ListView>(_btn);
            if(_LV != null) {
                (_LV.ItemsSource as List<string>).Remove(_btn.DataContext.ToString());
                _LV.Items.Refresh();
            }
        }
        private void btn_close_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        private void btn_add_subtitle_Click(object sender, RoutedEventArgs e) {
            OnlineNewSubTitle newNewSubTitle = new OnlineNewSubTitle();
            newNewSubTitle.strSubTitle = tb_subtitle.Text;
            newNewSubTitle.lt_sub = new List<string>();
            // Copies the staged entries, so the Clear below does not empty the new group's list.
            newNewSubTitle.lt_sub.AddRange(lt_temp_data);
            lt_temp_data.Clear();
            lv_lower_subtitle.Items.Refresh();

            lt_data.Add(newNewSubTitle);
            ic_main.Items.Refresh();

            // The document is rebuilt from scratch on each add, so whatever is in lt_data at that
            // moment, including earlier unsaved edits and deletions, replaces the file.
            XmlUtil _util = new XmlUtil();

            XmlDocument doc = new XmlDocument();
            XmlProcessingInstruction dec = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            doc.AppendChild(dec);

            XmlElement _element = doc.CreateElement("Fennevel");
            doc.AppendChild(_element);

            // The version element comes ahead of SubTitleGroups; the constructor reads only
            // SubTitleGroups and ignores it.
            _util.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", doc.DocumentElement, doc);

            // The element layout mirrors the paths the constructor reads:
            // Fennevel/SubTitleGroups/SubTitleGroup/Name and SubCollection/Sub/Name.
            XmlNode niGroups = doc.CreateNode(XmlNodeType.Element, "SubTitleGroups", null);
            doc.DocumentElement.AppendChild(niGroups);

            foreach(OnlineNewSubTitle item in lt_data) {
                XmlNode niGroup = doc.CreateNode(XmlNodeType.Element, "SubTitleGroup", null);
                niGroups.AppendChild(niGroup);

                _util.ParentNodeToAddXmlNodeElement("Name", item.strSubTitle, niGroup, doc);

                XmlNode niCollection = doc.CreateNode(XmlNodeType.Element, "SubCollection", null);
                niGroup.AppendChild(niCollection);

                foreach(string name in item.lt_sub) {
                    XmlNode nSubTitle = doc.CreateNode(XmlNodeType.Element, "Sub", null);
                    niCollection.AppendChild(nSubTitle);
                    _util.ParentNodeToAddXmlNodeElement("Name", name, nSubTitle, doc);
                }
            }

            doc.Save(window.li.strApplicationDataPath + Path.DirectorySeparatorChar + "OnlineScrap.xml");
        }
        private void btn_modify_subtitle_Click(object sender, RoutedEventArgs e) {
            Button _btn = sender as Button;
            OnlineNewSubTitle obj = _btn.DataContext as OnlineNewSubTitle;
            // The setter raises PropertyChanged, so bindings on IsEdit update for this group.
            obj.IsEdit = true;
        }
        
        private void btn_delete_subtitle_Click(object sender, RoutedEventArgs e) {
            Button _btn = sender as Button;
            OnlineNewSubTitle _obj = _btn.DataContext as OnlineNewSubTitle;
            lt_data.Remove(_obj);

            ic_main.Items.Refresh();
        }

        /// <summary>
        /// Writes the edited text back into the group's list by position: the edit text box in row
        /// i replaces _ltItem[i]. The row, its ContentPresenter and that presenter's first child
        /// Grid are looked up through the visual tree.
        /// </summary>
        private void btn_confirm_subtitle_Click(object sender, RoutedEventArgs e) {
            Button _btn = sender as Button;
            OnlineNewSubTitle _obj = _btn.DataContext as OnlineNewSubTitle;
            _obj.IsEdit = false;
            Grid _parentGrid = FennevelTools.FindAncestor<Grid>(_btn);
            ListView _LV = _parentGrid.FindName("lv_sub") as ListView;
            List<string> _ltItem = _LV.ItemsSource as List<string>;
            int nCount = _LV.Items.Count;
            for(int i = 0;i<nCount;i++) {
                ListViewItem listViewItem = _LV.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                ContentPresenter contentPresenter = FennevelTools.FindVisualChild<ContentPresenter>(listViewItem);
                Grid _tempGrid = VisualTreeHelper.GetChild(contentPresenter, 0) as Grid;
                TextBox tb = _tempGrid.FindName("tb_edit_lower_subtitle") as TextBox;
                _ltItem[i] = tb.Text;
            }
            _LV.Items.Refresh();
        }
        private void btn_add_lower_subtitle_Click_1(object sender, RoutedEventArgs e) {
            Button _btn = sender as Button;
            OnlineNewSubTitle _obj = _btn.DataContext as OnlineNewSubTitle;
            Grid _parentGrid = FennevelTools.FindAncestor<Grid>(_btn);
            TextBox tb = _parentGrid.FindName("tb_add_lower_subtitle") as TextBox;
            // Appends to the group's own list with no separate staging step; the file changes only
            // on the next group add.
            _obj.lt_sub.Add(tb.Text);
            ListView _LV = _parentGrid.FindName("lv_sub") as ListView;
            _LV.Items.Refresh();
        }

        #endregion


    }
    /// <summary>
    /// strSubTitle and IsEdit raise PropertyChanged, but lt_sub does not, so views that show it
    /// must be refreshed by hand.
    /// </summary>
    public class OnlineNewSubTitle:INotifyPropertyChanged {
        #region Property
        public string strSubTitle {
            get { return _strSubTitle; }
            set {
                _strSubTitle = value;
                OnPropertyChanged("strSubTitle");
            }
        }
        private string _strSubTitle = "";
        public bool IsEdit {
            get { return _IsEdit; }
            set {
                _IsEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }
        private bool _IsEdit = false;
        public List<string> lt_sub { get; set; }
        #endregion
        #region 멤버변수
        // 프로퍼티 변경을 처리하는 핸들러 ( 프로퍼티의 값이 변경될 때마다 반응 / 구독자 )
        public event PropertyChangedEventHandler PropertyChanged;

        // 프로퍼티에 값이 변경되는 이벤트가 발생하면 반응하여 이벤트를 뿌려
        private void OnPropertyChanged(string info) {
            if(PropertyChanged != null) {
                PropertyChanged(this,new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
