/*
 * Holds one search keyword with flags for whether it is active and whether matches must contain or
 * exclude it, all bound to checkboxes and raising PropertyChanged on every set.
 */
using System;
using System.ComponentModel;

namespace TelriTix
{
    public class PressReleaseSearchKeyword : INotifyPropertyChanged
    {
        // Property Changed EventHandler
        public event PropertyChangedEventHandler PropertyChanged;

        // notify the property was changed
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// New keywords start enabled.
        /// </summary>
        private bool _IsEnabled = true;
        private bool _isAnd = true;
        private string _keyword = "";

        public PressReleaseSearchKeyword(string _keyword, bool _isAnd)
        {
            // Assigns through the properties, so notifications fire, but no handler can be
            // attached yet, so they have no effect.
            this.keyword = _keyword;
            this.isAnd = _isAnd;
        }

        // 활성화 상태 ( checkbox에서 바인딩 ) 
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        // 포함, 불포함 상태 ( checkbox에서 바인딩 ) 
        public bool isAnd
        {
            get { return _isAnd; }
            set
            {
                _isAnd = value;
                OnPropertyChanged("isAnd");
            }
        }

        // 키워드
        public string keyword
        {
            get { return _keyword; }
            set
            {
                _keyword = value;
                OnPropertyChanged("keyword");
            }
        }
    }
}
