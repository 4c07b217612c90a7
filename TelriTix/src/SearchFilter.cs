/*
 * Holds search filter settings and the sub-keywords that go with them. SearchFilter keeps its
 * settings in public fields: boolean flags, a character-count pair, three media strings, mdOid and
 * lists of categories, article kinds and sub-keywords. Writing those fields raises no
 * PropertyChanged event. A caller has to invoke OnPropertyChanged itself if bound views should
 * refresh. In SearchSubKeyword, only the IsEnabled setter raises a notification.
 */
namespace TelriTix
{
    using System.Collections.Generic;
    using System.ComponentModel;

    public class SearchFilter : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // The null check skips raising when no handler is attached, because invoking a null
            // delegate would throw NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public bool removeNoKwTitle = false;
        public bool removeNoKwLead = false;
        public bool removeNoKwReporter = false;
        public bool removeNoKwContent = false;
        public bool removePageAd = false;
        public bool removePartAd = false;
        public bool includePageAd = false;
        public bool includePartAd = false;
        public bool removePapered = false;
        public bool removeNoPhoto = false;
        public bool removeNoVideo = false;
        public bool removeNoGif = false;

        public int minCharNum = 0;
        /// <summary>
        /// Starts at -1 while minCharNum starts at 0.
        /// </summary>
        public int maxCharNum = -1;

        public string papermedia = "";
        public string onlinemedia = "";
        public string airmedia = "";

        public string mdOid = "";

        public List<string> listCategoryMd = new List<string>();
        public List<string> listCategorySec = new List<string>();
        public List<string> listArticleKinds = new List<string>();
        public List<SearchSubKeyword> listSubKeyword = new List<SearchSubKeyword>();
    }

    public class SearchSubKeyword : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public string id = "";
        /// <summary>
        /// keyword and isAnd are auto-properties, so changing them raises no notification.
        /// </summary>
        public string keyword { get; set; }
        public bool isAnd { get; set; }
        
        /// <summary>
        /// This backing field is public, so writing it directly changes IsEnabled without raising
        /// the IsEnabled notification.
        /// </summary>
        public bool _IsEnabled = true;

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // The event is raised on every assignment, even when the new value equals the old
                // one.
                _IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// No handler can be attached yet during construction, so these assignments raise nothing.
        /// </summary>
        public SearchSubKeyword(string _id, string _keyword, bool _isAnd)
        {
            this.id = _id;
            this.keyword = _keyword;
            this.isAnd = _isAnd;
        }
    }
}
