using System.ComponentModel;

namespace TelriTix
{
    /// <summary>
    /// One date of a scrapbook ("yyyy-MM-dd") with its article count, and whether it is picked for
    /// download.
    /// </summary>
    public class ScrapBookDate : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private bool _IsChecked = false;
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public string datestring { get; set; } = "";
        public int articlecount { get; set; } = 0;
    }
}
