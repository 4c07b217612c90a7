/*
 * Represents one page of press release search results, holding its releases in colPressRelease.
 * Its PageIndex is kept as the page's 1-based position in the parent search's page collection,
 * worked out again each time PageIndex is set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TelriTix
{
    public class PressReleaseSearchPage : INotifyPropertyChanged
    {
        PressReleaseSearch parent;

        public ObservableCollection<PressRelease> colPressRelease;

        // Property Changed EventHandler
        public event PropertyChangedEventHandler PropertyChanged;

        // notify the property was changed
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
            // This runs after the event has fired, so listeners see the assigned value; the
            // recomputed position is then written to the field without another notification. For
            // example, setting "7" on the third page in the collection stores "3".
            if (info == "PageIndex")
            {
                // Without a parent, or when this page is not in the parent's collection, the
                // assigned value is kept as it is.
                if (parent != null)
                {
                    int i = 1;
                    foreach (PressReleaseSearchPage Page in parent.colPressReleaseSearchPage)
                    {
                        if (Page == this)
                        {
                            _PageIndex = i.ToString();
                            break;
                        }
                        i++;
                    }
                }
            }
        }

        public bool Init = false;

        private string _PageIndex = "1";

        public PressReleaseSearchPage(PressReleaseSearch _parent)
        {
            parent = _parent;
        }

        // 페이지 인덱스
        public string PageIndex
        {
            get { return _PageIndex; }
            set
            {
                _PageIndex = value;
                OnPropertyChanged("PageIndex");
            }
        }
    }
}
