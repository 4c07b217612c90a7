/*
 * Observable tree node for a subtitle, holding a name, an edit flag and child nodes whose depth is
 * one more than the parent's.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TelriTix
{
    public class SubtitleExp :INotifyPropertyChanged
    {
        ObservableCollection<SubtitleExp> _lt_subtitle = new ObservableCollection<SubtitleExp>();
        private bool _bIsEdit = false;
        private string _str_Name = "";

        public SubtitleExp(bool bCreate = false)
        {
            bIsCreate = bCreate;
        }
        /// <summary>
        /// Depth is set on direct children only when a new collection is assigned. Items added
        /// later with Add, deeper descendants and later changes to this node's nDepth are not
        /// updated. The value must not be null, since it is enumerated.
        /// </summary>
        public ObservableCollection<SubtitleExp> lt_subtitle { get { return _lt_subtitle; } set {
            _lt_subtitle = value;
                foreach (SubtitleExp sub in _lt_subtitle)
                {
                    sub.nDepth = this.nDepth+1;
                }
                OnPropertyChanged("lt_subtitle");
            } }

        public string str_Name
        {
            get { return _str_Name; }
            set
            {
                _str_Name = value;
                OnPropertyChanged("str_Name");
            }
        }

        public bool bIsEdit
        {
            get { return _bIsEdit; }
            set
            {
                _bIsEdit = value;
                OnPropertyChanged("bIsEdit");
            }
        }

        /// <summary>
        /// bIsCreate, bIsLoaded and nDepth raise no PropertyChanged, unlike str_Name, bIsEdit and
        /// lt_subtitle.
        /// </summary>
        public bool bIsCreate { get; set; }
        public bool bIsLoaded { get; set; }

        public int nDepth { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
