/*
 * Holds one scrapbook's identifiers and display values. Each of the four properties raises
 * PropertyChanged with its own name on every set, even when the value does not change, so bound
 * views refresh. ScrapBookKey, UserID and GroupID are plain fields and raise nothing.
 */
using System.ComponentModel;

namespace TelriTix
{
    /// <summary>
    /// A scrapbook kept on the server for the user's group. Books of other group members are
    /// listed with IsMyBook false; only own books may be changed.
    /// </summary>
    public class ScrapBook : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            // The null check skips raising the event when no view has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Changing these fields after binding does not update a bound view.
        /// </summary>
        public string ScrapBookKey = "";
        public string UserID = "";
        public string GroupID = "";

        private string _ScrapBookName = "";
        public string ScrapBookName
        {
            get
            {
                return _ScrapBookName;
            }
            set
            {
                _ScrapBookName = value;
                OnPropertyChanged("ScrapBookName");
            }
        }

        /// <summary>
        /// The count is kept as text and starts at "0", so a new book shows zero articles.
        /// </summary>
        private string _ScrapArticleCount = "0";
        public string ScrapArticleCount
        {
            get
            {
                return _ScrapArticleCount;
            }
            set
            {
                _ScrapArticleCount = value;
                OnPropertyChanged("ScrapArticleCount");
            }
        }

        private string _LastUpdateDateTime = "";
        public string LastUpdateDateTime
        {
            get
            {
                return _LastUpdateDateTime;
            }
            set
            {
                _LastUpdateDateTime = value;
                OnPropertyChanged("LastUpdateDateTime");
            }
        }

        /// <summary>
        /// Starts as true, so a book counts as the user's own until the setter is given false.
        /// </summary>
        private bool _IsMyBook = true;
        public bool IsMyBook
        {
            get
            {
                return _IsMyBook;
            }
            set
            {
                _IsMyBook = value;
                OnPropertyChanged("IsMyBook");
            }
        }
    }
}
