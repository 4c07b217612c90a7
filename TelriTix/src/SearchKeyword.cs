/*
 * Defines a bindable keyword entry and a list of group names. SearchKeyword stores include and
 * exclude keywords, a custom query, three media selections, a date range and an and/or choice in
 * private fields. Most of its setters raise PropertyChanged after storing, so bound views pick up
 * the new value. AutoSearchGroup keeps group names in an ObservableCollection. The collection can
 * be loaded from one delimited string or added to one name at a time. A name can be looked up by
 * position, and its position maps it to a display colour string.
 */
namespace TelriTix
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// 키워드 자료형
    /// </summary>
    public class SearchKeyword : INotifyPropertyChanged
    {
        /// <summary>
        /// Public field; the constructor overwrites the empty default with a fresh GUID string, so
        /// each new instance gets its own id unless a caller replaces it.
        /// </summary>
        public string strID = "";
        private AndOr _IsAndOr;

        /// <summary>
        /// Entries start selected, so a new keyword counts as chosen until unchecked.
        /// </summary>
        private bool _bSelected = true;

        private string _strKeywordInclude = string.Empty;
        private string _strKeywordExclude = string.Empty;
        private string _strCustomQuery = string.Empty;
        private string _strSelectedMedia = string.Empty;
        private string _strSelectedOnlineMedia = string.Empty;
        private string _strSelectedAirNewsMedia = string.Empty;
        private string _strStartDate = string.Empty;
        private string _strEndDate = string.Empty;

        private string _AutoSearchGroupName = "";

        public event PropertyChangedEventHandler PropertyChanged;
        //Setter에 OnPropertyChanged를 해줘야한다.
        //NotifyPropertyChanged사용으로 바로 바인딩 할 수 있다.

        /// <summary>
        /// id
        /// </summary>
        public SearchKeyword()
        {
            this.strID = System.Guid.NewGuid().ToString();
            // Set through the property rather than the field, so the notification path runs,
            // though nothing can be subscribed yet.
            this.IsAndOr = AndOr.Or;
        }

        #region PropertyChanged 이벤트 함수
        /// <summary>
        /// Private here, unlike the other classes, so only this class's setters can raise the
        /// event.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region 바인딩 변수
        public AndOr IsAndOr
        {
            get { return _IsAndOr; }
            set
            {
                // Setters store first and then notify, so a handler reading the property already
                // sees the new value; every assignment notifies, even an unchanged one.
                _IsAndOr = value;
                OnPropertyChanged("IsAndOr");
            }
        }

        public bool bSelected
        {
            get { return _bSelected; }
            set
            {
                _bSelected = value;
                this.OnPropertyChanged("bSelected");
            }
        }

        public string strKeywordInclude
        {
            get { return _strKeywordInclude; }
            set
            {
                _strKeywordInclude = value;
                this.OnPropertyChanged("strKeywordInclude");
            }
        }

        public string strKeywordExclude
        {
            get { return _strKeywordExclude; }
            set
            {
                _strKeywordExclude = value;
                this.OnPropertyChanged("strKeywordExclude");
            }
        }

        public string strCustomQuery
        {
            get { return _strCustomQuery; }
            set
            {
                _strCustomQuery = value;
                this.OnPropertyChanged("strCustomQuery");
            }
        }

        public string strSelectedMedia
        {
            get { return _strSelectedMedia; }
            set
            {
                _strSelectedMedia = value;
                this.OnPropertyChanged("strSelectedMedia");
            }
        }
        public string strSelectedOnlineMedia
        {
            get { return _strSelectedOnlineMedia; }
            set
            {
                _strSelectedOnlineMedia = value;
                this.OnPropertyChanged("strSelectedOnlineMedia");
            }
        }
        public string strSelectedAirNewsMedia
        {
            get { return _strSelectedAirNewsMedia; }
            set
            {
                _strSelectedAirNewsMedia = value;
                this.OnPropertyChanged("strSelectedAirNewsMedia");
            }
        }

        public string strStartDate
        {
            get { return _strStartDate; }
            set
            {
                _strStartDate = value;
                this.OnPropertyChanged("strStartDate");
            }
        }

        public string strEndDate
        {
            get { return _strEndDate; }
            set
            {
                _strEndDate = value;
                this.OnPropertyChanged("strEndDate");
            }
        }



        /// <summary>
        /// The only setter here that raises no notification, so a bound view will not see changes
        /// to the group name.
        /// </summary>
        public string AutoSearchGroupName
        {
            get { return _AutoSearchGroupName; }
            set
            {
                _AutoSearchGroupName = value;
            }
        }

        /// <summary>
        /// Starts expanded, so a tree bound to this entry shows its children by default.
        /// </summary>
        private bool _IsNodeExpanded = true;
        public bool IsNodeExpanded
        {
            get { return _IsNodeExpanded; }
            set
            {
                _IsNodeExpanded = value;
                this.OnPropertyChanged("IsNodeExpanded");
            }
        }


        #endregion
    }

    public class AutoSearchGroup
    {
        /// <summary>
        /// ObservableCollection raises CollectionChanged on Add and on Clear, so views bound to it
        /// update as these methods run.
        /// </summary>
        public ObservableCollection<string> colGroup = new ObservableCollection<string>();

        #region Method
        /// <summary>
        /// Trims the whole string, splits it on '◆' and drops empty pieces, then replaces the list.
        /// For example, " A◆◆B◆" becomes the two names "A" and "B". Spaces inside pieces stay, so
        /// "A ◆ B" gives "A " and " B". Duplicates are kept, and a null argument throws at Trim.
        /// </summary>
        public void GetGroupList(string _groupstring)
        {
            _groupstring = _groupstring.Trim();
            string[] strGroup = _groupstring.Split(new char[] { '◆' }, System.StringSplitOptions.RemoveEmptyEntries);

            // The split finishes before the clear, so the old list is dropped only after the new
            // names are ready.
            colGroup.Clear();
            foreach (string sgroup in strGroup)
            {
                colGroup.Add(sgroup);
            }
        }

        /// <summary>
        /// Adds only names not already present (ordinal, case-sensitive) and returns the new
        /// position or -1. For example, with ["A"], AddGroup("B") returns 1 and AddGroup("A")
        /// returns -1.
        /// </summary>
        public int AddGroup(string _groupname)
        {
            int nResult = -1;
            if(!colGroup.Contains(_groupname))
            {
                colGroup.Add(_groupname);
                nResult = (colGroup.Count - 1);
            }
            return nResult;
        }

        /// <summary>
        /// Returns the first position holding the name, or -1 when it is absent.
        /// </summary>
        public int FindGroupIndex(string _groupname)
        {
            int nResult = -1;
            if (colGroup.Contains(_groupname))
            {
                nResult = colGroup.IndexOf(_groupname);
            }
            return nResult;
        }

        /// <summary>
        /// Any index outside 0 to Count-1 yields an empty string instead of throwing.
        /// </summary>
        public string GetGroupName(int _index)
        {
            string strResult = "";
            if (_index < colGroup.Count && _index > -1)
            {
                strResult = colGroup[_index];
            }
            return strResult;
        }

        public int GetGroupCount()
        {
            return colGroup.Count;
        }

        /// <summary>
        /// The name's position modulo 7 picks one of seven strings, so positions 2 and 9 share a
        /// colour. An unknown name keeps the initial string. The index is never negative here, so
        /// the default case is never reached.
        /// </summary>
        public string GetGroupColorString(string _groupname)
        {
            string strColor = "#00FFFFFF";
            int index = -1;

            if (colGroup.Contains(_groupname))
            {
                index = colGroup.IndexOf(_groupname);
            }
            if (index > -1)
            {
                switch (index % 7)
                {
                    case 0: strColor = "#AADFDFDF"; break;
                    case 1: strColor = "#AACEC1ED"; break;
                    case 2: strColor = "#AAA9DEDD"; break;
                    case 3: strColor = "#AAB7EFCA"; break;
                    case 4: strColor = "#AAB1EA7F"; break;
                    case 5: strColor = "#AAFFD65C"; break;
                    case 6: strColor = "#AAFD6A7A"; break;
                    default: break;
                }
            }
            return strColor;
        }

        #endregion
    }

}
