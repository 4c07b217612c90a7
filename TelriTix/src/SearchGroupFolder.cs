/*
 * A tree node that holds child folders and search groups, tells bound WPF views of changes through
 * INotifyPropertyChanged, and works out display values from its children. Setting the check state
 * passes it down to child folders and groups. Article counts are summed from the groups'
 * result-count strings, and a "TotalArticleCountString" notice travels up the parent chain and on
 * to the owning Search. Expanding or collapsing a named folder rewrites a '◆'-separated list in
 * the window setting once bIsInit is true. The folder named "수동 검색" gets no type totals and an
 * empty count string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// 검색 그룹 폴더
    /// </summary>
    public class SearchGroupFolder : System.ComponentModel.INotifyPropertyChanged
    {
        private string _strFolderName;          // 폴더명
        public string strID;                    // 폴더아이디

        /// <summary>
        /// The owning Search. The constructor reads its type order, IsNodeExpanded writes its
        /// window settings, and OnPropertyChanged and ChildGroupChanged notify it.
        /// </summary>
        public Search searchdata;

        private ObservableCollection<SearchGroup> _colSearchGroup;      // 자식 그룹
        private ObservableCollection<SearchGroupFolder> _colSearchGroupFolder;                      // 자식 폴더

        private bool _bIsChecked;

        /// <summary>
        /// Null for a top-level folder. Background, OnPropertyChanged and every count notice depend
        /// on this being set for nested folders.
        /// </summary>
        private SearchGroupFolder _parentFolder; // 부모폴더

        /// <summary>
        /// While false, IsNodeExpanded still updates and notifies but does not write to the saved
        /// fold list, so restoring the saved state does not write it back.
        /// </summary>
        public bool bIsInit;


        /// <summary>
        /// Top-level folders with no parent get a light grey fill (244,244,244) and nested folders
        /// get white. A new brush is built on every read.
        /// </summary>
        public System.Windows.Media.Brush Background
        {
            get
            {
                if (parentFolder == null)
                {
                    return new SolidColorBrush(new Color { A = 255, R = 244, G = 244, B = 244 });
                }
                else
                {
                    return new SolidColorBrush(new Color { A = 255, R = 255, G = 255, B = 255 });
                }
            }
        }

        public System.Windows.Media.Brush BorderBrush

        {
            get
            {
                return new SolidColorBrush(new Color { A = 255, R = 200, G = 200, B = 200 });
            }
        }

        /// <summary>
        /// Stays null for the "수동 검색" folder, because the constructor builds it only for other
        /// names.
        /// </summary>
        public ObservableCollection<SearchGroupTypeTotal> _colSearchGroupTypeTotal;
        int _SearchGroupTypeIndex;

        public string strFolderName
        {
            get { return _strFolderName; }
            set
            {
                _strFolderName = value;
                OnPropertyChanged("strFolderName");
            }
        }
        /// <summary>
        /// Defaults to expanded, so any folder whose name is not in the saved fold list shows open.
        /// </summary>
        bool _IsNodeExpanded = true;
        public SearchGroupFolder(string name, Search _parent)
        {
            _strFolderName = name;
            this.searchdata = _parent;
            this._colSearchGroup = new ObservableCollection<SearchGroup>();
            _colSearchGroupFolder = new ObservableCollection<SearchGroupFolder>();
            bool bIsData = false;
            // Every name except "수동 검색" gets one SearchGroupTypeTotal per entry of
            // searchdata.listSearchTypeOrder, in that order. For those names _parent must be
            // non-null.
            if (_strFolderName != "수동 검색")
            {
                bIsData = true;
            }

            if (bIsData == true)
            {

                this._colSearchGroupTypeTotal = new ObservableCollection<SearchGroupTypeTotal>();

                foreach (var searchType in searchdata.listSearchTypeOrder)
                {
                    SearchGroupTypeTotal sgpt = new SearchGroupTypeTotal(this, searchType);
                    this._colSearchGroupTypeTotal.Add(sgpt);

                }
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

            // A count change is passed up to the parent, which runs this same method again. So a
            // notice from a folder two levels deep reaches the root, and RaiseNotify runs once at
            // each level that has a searchdata.
            if (propertyName == "TotalArticleCountString" && parentFolder != null)
            {
                parentFolder.OnPropertyChanged(propertyName);
            }

            if (propertyName == "TotalArticleCountString" && searchdata != null)
            {
                searchdata.RaiseNotify();
            }
        }

        public ObservableCollection<SearchGroup> colSearchGroup
        {
            get { return _colSearchGroup; }
            set
            {
                _colSearchGroup = value;
                OnPropertyChanged("colSearchGroup");
            }
        }

        public ObservableCollection<SearchGroupFolder> colSearchGroupFolder
        {
            get { return _colSearchGroupFolder; }
            set
            {
                _colSearchGroupFolder = value;
                OnPropertyChanged("colSearchGroupFolder");
            }
        }


        /// <summary>
        /// Builds a new list on each read, with child folders first and then this folder's own
        /// groups. Adding to the returned list does not change the folder.
        /// </summary>
        public IList<object> Items
        {
            get
            {
                IList<object> items = new List<object>();

                foreach (SearchGroupFolder folder in colSearchGroupFolder)
                    items.Add(folder);

                foreach (SearchGroup file in colSearchGroup)
                    items.Add(file);

                return items;
            }
        }

        

        /// <summary>
        /// Raises the property name exactly as written, then asks the owning Search to refresh its
        /// folder collection. It needs searchdata to be non-null.
        /// </summary>
        public void ChildGroupChanged()
        {
            OnPropertyChanged("ChlidGroupChanged");
            searchdata.OnPropertyChanged("colSearchGroupFolder");
        }

        public bool bIsChecked
        {
            get { return _bIsChecked; }
            set
            {
                _bIsChecked = value;
                OnPropertyChanged("bIsChecked");

                // Setting a child folder's bIsChecked runs this setter on that child too, so the
                // value reaches every level below. Each child folder's own groups are also set
                // directly here.
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        SearchGroupFolder folder = item as SearchGroupFolder;

                        if (folder != null)
                        {
                            folder.bIsChecked = bIsChecked;

                            foreach (SearchGroup searchgroup in folder.colSearchGroup)
                            {
                                searchgroup.bIsChecked = bIsChecked;
                            }
                        }
                        else
                        {
                            SearchGroup group = item as SearchGroup;
                            if (group != null)
                            {
                                if (group.parentFolder != null)
                                {
                                    // For a group item, the switch on its parent folder's name
                                    // sets the group either always ("수동 검색") or only when its
                                    // strAutoSearchGroupName equals this folder's name. Names not
                                    // listed in the switch do nothing here.
                                    switch (group.parentFolder.strFolderName)
                                    {
                                        case "수동 검색":
                                            group.bIsChecked = bIsChecked;
                                            break;

                                        case "관심 키워드":
                                            if (group.strAutoSearchGroupName.Equals(strFolderName))
                                            {
                                                group.bIsChecked = bIsChecked;
                                            }
                                            break;

                                        case "관심 기자":
                                            if (group.strAutoSearchGroupName.Equals(strFolderName))
                                            {
                                                group.bIsChecked = bIsChecked;
                                            }

                                            break;
                                    }
                                    // After the switch, every group in the item's parent folder is
                                    // set to the same value, whatever the switch decided.
                                    foreach (SearchGroup subgroup in group.parentFolder.colSearchGroup)
                                    {
                                        subgroup.bIsChecked = bIsChecked;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public SearchGroupFolder parentFolder
        {
            get { return _parentFolder; }
            set
            {
                _parentFolder = value;
                OnPropertyChanged("parentFolder");
            }
        }


        public bool IsNodeExpanded
        {
            get { return _IsNodeExpanded; }
            set
            {
                _IsNodeExpanded = value;
                OnPropertyChanged("IsNodeExpanded");
                if (bIsInit == false)
                {
                    #region it is not setting saved expand data.
                    return;
                    #endregion
                }

                // Built-in folders and an empty name are never written to the saved list, so their
                // expand state is not kept between sessions.
                if (_strFolderName == "" || _strFolderName == "관심 키워드" || _strFolderName == "관심 기자" || _strFolderName == "수동 검색")
                {
                    return;
                }
                #region save expand data.

                // The setting keeps the names of collapsed folders, each followed by '◆'. Empty
                // entries are dropped when it is split.
                var splitData = searchdata.window.setting.AutoSearchGroupFoldList.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);

                List<string> exCheckData = new List<string>();
                foreach (var str in splitData)
                {
                    exCheckData.Add(str);
                }

                // Expanding removes the name and collapsing adds it if missing. For example,
                // "A◆B◆" becomes "A◆B◆C◆" when C collapses, and then "B◆C◆" when A expands.
                if (_IsNodeExpanded)
                {
                    if (exCheckData.IndexOf(_strFolderName) != -1)
                    {
                        exCheckData.Remove(_strFolderName);
                    }
                }
                else
                {
                    if (exCheckData.IndexOf(_strFolderName) == -1)
                    {
                        exCheckData.Add(_strFolderName);
                    }
                }

                // Rebuilds the list with a trailing '◆' after every name and writes it back. An
                // empty list gives an empty string.
                var _strCheckData = "";
                foreach (var strFolderName in exCheckData)
                {
                    _strCheckData += strFolderName + "◆";
                }

                searchdata.window.setting.AutoSearchGroupFoldList = _strCheckData;
                #endregion

            }
        }

        public ObservableCollection<SearchGroupTypeTotal> colSearchGroupTypeTotal
        {
            get { return _colSearchGroupTypeTotal; }
        }

        public int SearchGroupTypeIndex
        {
            get { return _SearchGroupTypeIndex; }
            set
            {
                // A value of -1 is ignored, so the stored index keeps its last value and no notice
                // is raised.
                if (value == -1)
                    return;

                _SearchGroupTypeIndex = value;
                OnPropertyChanged("SearchGroupTypeIndex");
            }
        }


        /// <summary>
        /// Sums the paper counts of this folder's own groups and the groups of its direct child
        /// folders only. Groups in deeper folders are not counted. Values of "-" or "" are skipped,
        /// and any other value that is not an integer makes int.Parse throw. For example, child
        /// groups "3" and "-" plus an own group "5" give 8.
        /// </summary>
        public int TotalPaperArticleCount
        {
            get
            {
                int _TotalPaperArticleCount = 0;

                if (colSearchGroupFolder.Count > 0)
                {
                    foreach (var childFolder in colSearchGroupFolder)
                    {
                        foreach (var searchGroup in childFolder.colSearchGroup)
                        {
                            if (searchGroup.strSearchResultAllCount_Paper != "-" && searchGroup.strSearchResultAllCount_Paper != "")
                            {

                                var totalPaperCount = int.Parse(searchGroup.strSearchResultAllCount_Paper);
                                _TotalPaperArticleCount += totalPaperCount;
                            }
                        }
                    }
                }

                if (colSearchGroup.Count > 0)
                {
                    foreach (var ownGroup in colSearchGroup)
                    {
                        if (ownGroup.strSearchResultAllCount_Paper != "-" && ownGroup.strSearchResultAllCount_Paper != "")
                        {
                            var totalPaperCount = int.Parse(ownGroup.strSearchResultAllCount_Paper);
                            _TotalPaperArticleCount += totalPaperCount;
                        }
                    }
                }

                return _TotalPaperArticleCount;
            }
        }

        /// <summary>
        /// Online counts are summed the same way as the paper total, from direct child folders'
        /// groups and this folder's own groups, skipping "-" and "".
        /// </summary>
        public int TotalOnlineArticleCount
        {
            get
            {
                int _TotalOnlineArticleCount = 0;

                if (colSearchGroupFolder.Count > 0)
                {
                    foreach (var childFolder in colSearchGroupFolder)
                    {
                        foreach (var searchGroup in childFolder.colSearchGroup)
                        {
                            if (searchGroup.strSearchResultAllCount_Online != "-" && searchGroup.strSearchResultAllCount_Online != "")
                            {
                                var onlineCount = int.Parse(searchGroup.strSearchResultAllCount_Online);
                                _TotalOnlineArticleCount += onlineCount;
                            }
                        }
                    }
                }

                if (colSearchGroup.Count > 0)
                {
                    foreach (var ownGroup in colSearchGroup)
                    {
                        if (ownGroup.strSearchResultAllCount_Online != "-" && ownGroup.strSearchResultAllCount_Online != "")
                        {
                            var onlineCount = int.Parse(ownGroup.strSearchResultAllCount_Online);
                            _TotalOnlineArticleCount += onlineCount;
                        }
                    }
                }
                return _TotalOnlineArticleCount;
            }
        }

        /// <summary>
        /// Air-news counts are summed the same way as the other totals. The result is shown only
        /// when the window's media data has AirNewsEnable set.
        /// </summary>
        public int TotalAirnewsArticleCount
        {
            get
            {
                int _TotalAirnewsArticleCount = 0;

                if (colSearchGroupFolder.Count > 0)
                {
                    foreach (var childFolder in colSearchGroupFolder)
                    {
                        foreach (var searchGroup in childFolder.colSearchGroup)
                        {
                            if (searchGroup.strSearchResultAllCount_AirNews != "-" && searchGroup.strSearchResultAllCount_AirNews != "")
                            {
                                var airNewsCount = int.Parse(searchGroup.strSearchResultAllCount_AirNews);
                                _TotalAirnewsArticleCount += airNewsCount;
                            }
                        }
                    }
                }

                if (colSearchGroup.Count > 0)
                {
                    foreach (var ownGroup in colSearchGroup)
                    {
                        if (ownGroup.strSearchResultAllCount_AirNews != "-" && ownGroup.strSearchResultAllCount_AirNews != "")
                        {
                            var airNewsCount = int.Parse(ownGroup.strSearchResultAllCount_AirNews);
                            _TotalAirnewsArticleCount += airNewsCount;
                        }
                    }
                }
                return _TotalAirnewsArticleCount;
            }
        }

        /// <summary>
        /// Returns "" for the "수동 검색" folder. Otherwise it returns "(paper/online)", or
        /// "(paper/online/airnews)" when air news is enabled; for example, totals 8, 12 and 4 give
        /// "(8/12/4)". It reads searchdata.window, so searchdata must be set.
        /// </summary>
        public string TotalArticleCountString
        {
            get
            {
                string str = "";
                if (strFolderName == "수동 검색")
                {
                    return str;
                }

                if (searchdata.window.MediaData.AirNewsEnable == false)
                {
                    str = "(" + TotalPaperArticleCount.ToString() + "/" + TotalOnlineArticleCount.ToString() + ")";
                }
                else
                {
                    str = "(" + TotalPaperArticleCount.ToString() + "/" + TotalOnlineArticleCount.ToString() + "/" + TotalAirnewsArticleCount.ToString() + ")";
                }

                return str;

            }
        }
    }
}
