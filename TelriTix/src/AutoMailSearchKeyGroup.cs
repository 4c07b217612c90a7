/*
 * Holds keyword search settings as groups of keys for data binding, where each group's check state
 * sums up the state of its keys. A group owns an ObservableCollection of AutoMailSearchKey items.
 * Each key carries its search terms, operator strings, target fields, filter flags and per-media
 * result counts. Checking a key raises change notifications up a chain of Parent links: first on
 * the key, then on its group, then on the group's AutoMailSearchConfigWindow, whose tab index
 * decides which all-checked property is announced. These links are plain public fields, so
 * notifications only travel up once the caller assigns Parent on keys and groups. Apart from
 * selected, the setters in this file raise no notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Ionic.Zip;
using TelriTix;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Net.Http;

namespace TelriTix
{
    public class AutoMailSearchKeyGroup : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public so that keys can raise notifications on their group; it does nothing while no
        /// handler is attached.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Back-reference to the owning config window. Keys reach it through Parent.Parent to
        /// announce AllKeywordChecked or AllReporterChecked, and it stays null unless assigned.
        /// </summary>
        public AutoMailSearchConfigWindow Parent;

        private int _sortOrder;
        public int sortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }

        private String _groupName = "";
        public String groupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
            }
        }

        /// <summary>
        /// Three-state check box value: true when every key is selected, false when none is or the
        /// list is empty, and null for a mix. For example, keys [selected, unselected] clear both
        /// flags below, so neither branch runs and null is returned.
        /// </summary>
        public bool? selected
        {
            get
            {
                bool? checkedState = null;

                bool bAllSelected = true;
                bool bNoneSelected = true;

                // A single pass sets bAllSelected false on any unselected key and bNoneSelected
                // false on any selected key, so both stay true only for an empty list.
                foreach (AutoMailSearchKey k in listAutoMailSearchKey)
                {
                    if (!(k.selected))
                    {
                        bAllSelected = false;
                    }
                    else if (k.selected)
                    {
                        bNoneSelected = false;
                    }
                }

                if (bAllSelected)
                {
                    checkedState = true;
                }
                else if (bNoneSelected)
                {
                    checkedState = false;
                }
                // This overrides the all-selected result above, because an empty list leaves
                // bAllSelected true.
                if(listAutoMailSearchKey.Count == 0)
                {
                    checkedState = false;
                }
                return checkedState;
            }
            // Writing true or false pushes that value onto every key, and each key's own setter
            // then re-notifies the group and the window. Writing null leaves the keys untouched
            // but still raises the group's notification.
            set
            {
                bool? b = value;
                if (b == true)
                {
                    foreach (AutoMailSearchKey k in listAutoMailSearchKey)
                    {
                        k.selected = true;
                    }
                }
                else if (b == false)
                {
                    foreach (AutoMailSearchKey k in listAutoMailSearchKey)
                    {
                        k.selected = false;
                    }
                }
                OnPropertyChanged("selected");
            }
        }

        private ObservableCollection<AutoMailSearchKey> _listAutoMailSearchKey;
        /// <summary>
        /// The constructor starts this list empty. Assigning a new collection raises no
        /// notification, so a bound tree or check box is not refreshed by the assignment alone.
        /// </summary>
        public ObservableCollection<AutoMailSearchKey> listAutoMailSearchKey { get { return _listAutoMailSearchKey; } set { _listAutoMailSearchKey = value; } }

        public AutoMailSearchKeyGroup()
        {
            _listAutoMailSearchKey = new ObservableCollection<AutoMailSearchKey>();
          
        }
    }
    public class AutoMailSearchKey : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Set by the caller. While it is null, a change of selected notifies only this key.
        /// </summary>
        public AutoMailSearchKeyGroup Parent;
        #region property
        private int _sortOrder;
        public int sortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }
        private String _keyword = "";
        public String keyword
        {
            get
            {
                return _keyword;
            }
            set
            {
                _keyword = value;
            }
        }
        private String _customKeyword = "";
        public String customKeyword
        {
            get
            {
                return _customKeyword;
            }
            set
            {
                _customKeyword = value;
            }
        }
        private String _rmKeyword = "";
        public String rmKeyword
        {
            get
            {
                return _rmKeyword;
            }
            set
            {
                _rmKeyword = value;
            }
        }
        /// <summary>
        /// Stored as given but always read back in upper case, e.g. "and" is returned as "AND", so
        /// code reading the getter sees one case; the same holds for rmKeywordOpr.
        /// </summary>
        private String _keywordOpr = "";
        public String keywordOpr
        {
            get
            {
                return _keywordOpr.ToUpper();
            }
            set
            {
                _keywordOpr = value;
            }
        }
        private String _rmKeywordOpr = "";
        public String rmKeywordOpr
        {
            get
            {
                return _rmKeywordOpr.ToUpper();
            }
            set
            {
                _rmKeywordOpr = value;
            }
        }

        /// <summary>
        /// Names of the fields this key searches. The three Check properties below test for the
        /// exact lowercase entries "title", "content" and "reporter", so any other spelling counts
        /// as unchecked. The constructor starts the list empty.
        /// </summary>
        public List<string> listField { get; set; }
        public bool CheckFieldTitle
        {
            get
            {
                return listField.Contains("title");
            }
        }
        public bool CheckFieldContents
        {
            get
            {
                return listField.Contains("content");
            }
        }
        public bool CheckFieldReporter
        {
            get
            {
                return listField.Contains("reporter");
            }
        }

        private Boolean _removePartialAd;
        public Boolean removePartialAd
        {
            get
            {
                return _removePartialAd;
            }
            set
            {
                _removePartialAd = value;
            }
        }
        private Boolean _removePageAd;
        public Boolean removePageAd
        {
            get
            {
                return _removePageAd;
            }
            set
            {
                _removePageAd = value;
            }
        }
        private Boolean _customQ;
        public Boolean customQ
        {
            get
            {
                return _customQ;
            }
            set
            {
                _customQ = value;
            }
        }
        private Boolean _morpMode;
        public Boolean morpMode
        {
            get
            {
                return _morpMode;
            }
            set
            {
                _morpMode = value;
            }
        }
        private Boolean _invalid;
        public Boolean invalid
        {
            get
            {
                return _invalid;
            }
            set
            {
                _invalid = value;
            }
        }
        private string _seq = "";
        public string seq
        {
            get
            {
                return _seq;
            }
            set
            {
                _seq = value;
            }
        }

        private bool _selected;
        public bool selected
        {
            get
            {
                return _selected;
            }
            // Raises change events on this key, then on the group so its derived three-state value
            // is read again, then on the config window. Tab index 0 announces AllKeywordChecked
            // and any other index announces AllReporterChecked. The window step is skipped when
            // either Parent link or the window's tcMain is null.
            set
            {
                _selected = value;
                OnPropertyChanged("selected");

                if(Parent != null)
                {
                    Parent.OnPropertyChanged("selected");

                    if(Parent.Parent != null && Parent.Parent.tcMain != null)
                    {
                        if (Parent.Parent.tcMain.SelectedIndex == 0)
                        {
                            Parent.Parent.OnPropertyChanged("AllKeywordChecked");
                        }
                        else
                        {
                            Parent.Parent.OnPropertyChanged("AllReporterChecked");
                        }
                    }
                }
            }
        }

        private int _count_paper;
        public int count_paper
        {
            get
            {
                return _count_paper;
            }
            set
            {
                _count_paper = value;
            }
        }
        /// <summary>
        /// Display text for the paper count: "-" while disable_paper is set, otherwise the number,
        /// so 12 becomes "12". Setting count_paper or disable_paper raises no notification, so a
        /// bound display is not refreshed by those setters alone.
        /// </summary>
        public string PaperCount
        {
            get
            {
                if (_disable_paper) {
                    return "-";
                }else
                {
                    return _count_paper.ToString();
                }
            }
        }
        private bool _disable_paper;
        public bool disable_paper
        {
            get
            {
                return _disable_paper;
            }
            set
            {
                _disable_paper = value;
            }
        }

        private int _count_online;
        public int count_online
        {
            get
            {
                return _count_online;
            }
            set
            {
                _count_online = value;
            }
        }
        public string OnlineCount
        {
            get
            {
                if (_disable_online)
                {
                    return "-";
                }
                else
                {
                    return _count_online.ToString();
                }
            }
        }
        private bool _disable_online;
        public bool disable_online
        {
            get
            {
                return _disable_online;
            }
            set
            {
                _disable_online = value;
            }
        }

        private int _count_board;
        public int count_board
        {
            get
            {
                return _count_board;
            }
            set
            {
                _count_board = value;
            }
        }
        /// <summary>
        /// Built from count_board and disable_broad. Because disable_broad starts true, a new key
        /// shows "-" here until it is cleared, while the paper and online counts start enabled and
        /// show "0".
        /// </summary>
        public string AirNewsCount
        {
            get
            {
                if (_disable_broad)
                {
                    return "-";
                }
                else
                {
                    return _count_board.ToString();
                }
            }
        }
        private bool _disable_broad = true;
        public bool disable_broad
        {
            get
            {
                return _disable_broad;
            }
            set
            {
                _disable_broad = value;
            }
        }
        #endregion
        /// <summary>
        /// Only listField needs creating here. The strings start empty and the flags false, except
        /// disable_broad.
        /// </summary>
        public AutoMailSearchKey()
        {
            listField = new List<string>();
        }
    }
}
