/*
 * Bindable record of one device entry: a user name and department, a last share registration date
 * kept as text, and two identifiers. Every setter stores the value and raises PropertyChanged for
 * its own name, so bound views refresh on each assignment, even when the value is the same.
 */
using System.ComponentModel;

namespace TelriTix
{
    public class MobileScrapDevice:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private string _userName = "";
        public string userName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                OnPropertyChanged("userName");
            }
        }

        private string _userDepart = "";
        public string userDepart
        {
            get
            {
                return _userDepart;
            }
            set
            {
                _userDepart = value;
                OnPropertyChanged("userDepart");
            }
        }

        private string _lastEditShareRegDate = "";
        public string lastEditShareRegDate
        {
            get
            {
                return _lastEditShareRegDate;
            }
            set
            {
                // Also raises a notification for lastEditDateTime, so anything bound to that name
                // reads it again whenever this date changes.
                _lastEditShareRegDate = value;
                OnPropertyChanged("lastEditShareRegDate");
                OnPropertyChanged("lastEditDateTime");
            }
        }

        private string _smId = "";
        public string smId
        {
            get
            {
                return _smId;
            }
            set
            {
                _smId = value;
                OnPropertyChanged("smId");
            }
        }

        private string _deviceKey = "";
        public string deviceKey
        {
            get
            {
                return _deviceKey;
            }
            set
            {
                _deviceKey = value;
                OnPropertyChanged("deviceKey");
            }
        }
    }
}
